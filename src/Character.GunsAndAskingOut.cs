/*
 * Handles the character's guns (aiming, firing, shell ejection, dropping), decides which nearby
 * objects can be picked up, runs a scripted jump, and plays out the two social exchanges.
 * AimWeaponOn caches the muzzle transform gunfire and loads the reload and magazine counters. fire
 * and heliFire then spend those counters, and AimWeaponOff or gunDrop clear the animator aim
 * flags. GetEmail and LoveYou are coroutines that freeze both characters, roll a chance from the
 * target's reputation toward this character, and unfreeze both at the end. Other characters live
 * in the static Main.chcc array, indexed by character number, and no is this character's own
 * index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		/// <summary>
		/// Returns false only when pickupItemObj is in the list of blocked names or is tagged
		/// CafeFood, and returns true both for a null object and for any other name.
		/// </summary>
		private bool canPickup()
		{
			if (pickupItemObj == null)
			{
				return true;
			}
			// Names are compared exactly and case-sensitively, so "chair01" and "Chair" need
			// separate entries, and an instance whose name still carries a "(Clone)" suffix will
			// not match.
			if (pickupItemObj.name == "chair01" || pickupItemObj.name == "pianoChair" || pickupItemObj.name == "chair01_2" || pickupItemObj.name == "typingChair" || pickupItemObj.name == "loungeChair" || pickupItemObj.name == "bench01_red" || pickupItemObj.name == "arbor_bench" || pickupItemObj.name == "wct" || pickupItemObj.name == "toilet02" || pickupItemObj.name == "item" || pickupItemObj.tag == "CafeFood" || pickupItemObj.name == "Chair" || pickupItemObj.name == "Ski" || pickupItemObj.name == "Bench" || pickupItemObj.name == "schoolDesk" || pickupItemObj.name == "0door" || pickupItemObj.name == "0bed" || pickupItemObj.name == "0sofa" || pickupItemObj.name == "swing" || pickupItemObj.name == "swing2" || pickupItemObj.name == "precra" || pickupItemObj.name == "toycraw" || pickupItemObj.name == "toycraw2" || pickupItemObj.name == "toycraw3" || pickupItemObj.name == "trashbox2" || pickupItemObj.name == "tail" || pickupItemObj.name == "BarberChair" || pickupItemObj.name == "wait3")
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// The reload counter is copied from weapon.bullets, so the counter for this aim starts
		/// equal to the rounds left in the held weapon.
		/// </summary>
		private void AimWeaponOn()
		{
			Main.isGunUse = true;
			// When mobileNo is 4 and isMobile is set, the counts are fixed at 300 and 10 and the
			// animator flags are never touched, because there may be no holdItem.
			if (isMobile && mobileNo == 4)
			{
				gunfire = FindDeep(Mobile, "gunFire").transform;
				reload = 300;
				magazine = 10;
				crosshair.enabled = true;
				crosshair2.enabled = true;
				return;
			}
			// Exactly one of Aim and AimP ends up true: AimP for the names listed in isPistol, and
			// Aim for every other gun.
			if (isPistol())
			{
				anim.SetBool("Aim", false);
				anim.SetBool("AimP", true);
			}
			else
			{
				anim.SetBool("Aim", true);
				anim.SetBool("AimP", false);
			}
			// Assumes holdItem is non-null, has a child named "gunFire" and has a weapon
			// component.
			gunfire = holdItem.transform.Find("gunFire");
			reload = holdItem.GetComponent<weapon>().bullets;
			magazine = holdItem.GetComponent<weapon>().magazine;
			crosshair.enabled = true;
			crosshair2.enabled = true;
		}
		/// <summary>
		/// Clears both aim flags whichever one AimWeaponOn set.
		/// </summary>
		public void AimWeaponOff()
		{
			Main.isGunUse = false;
			anim.SetBool("Aim", false);
			anim.SetBool("AimP", false);
			gunLine(Vector3.zero, Vector3.zero);
			crosshair.enabled = false;
			crosshair2.enabled = false;
		}
		/// <summary>
		/// Builds a status suffix for target no2. It returns an empty string in zombie mode, for a
		/// negative index, or when the target is missing, has a nonzero type, is dead, is frozen or
		/// has exited.
		/// </summary>
		private string KissAskOutInterval(int no2)
		{
			if (main.isZombie)
			{
				return string.Empty;
			}
			if (no2 < 0)
			{
				return string.Empty;
			}
			if (Main.chcc[no2] == null)
			{
				return string.Empty;
			}
			if (Main.chcc[no2].type != 0)
			{
				return string.Empty;
			}
			if (Main.chcc[no2].isDead)
			{
				return string.Empty;
			}
			if (Main.chcc[no2].freeze)
			{
				return string.Empty;
			}
			if (Main.chcc[no2].isExit)
			{
				return string.Empty;
			}
			string hintJ = string.Empty;
			string hintE = string.Empty;
			// Two different arrays are read here: this character's reputation[no2] gates the
			// ask-out hint, while the target's reputation[no] sets the shown chance.
			if (Main.chcc[no2].lover != no && reputation[no2] >= 50f)
			{
				if (Main.chcc[no2].kissTimer <= 0f)
				{
					// The chance is truncated to an int; for example, a target reputation of 90
					// gives 22, which matches LoveYou's roll of 90*25 = 2250 out of 10000, or
					// 22.5%.
					hintJ = " 告白可能 (確率" + (int)(Main.chcc[no2].reputation[no] / 4f) + "%)";
					hintE = " AskOut possible (success" + (int)(Main.chcc[no2].reputation[no] / 4f) + "%)";
				}
				else
				{
					// kissTimer.ToString("0") rounds to whole seconds, so 3.6 shows as 4.
					hintJ = " 告白可能まで" + Main.chcc[no2].kissTimer.ToString("0") + "秒";
					hintE = " AskOut interval " + Main.chcc[no2].kissTimer.ToString("0") + "sec";
				}
			}
			else if (Main.chcc[no2].lover == no)
			{
				if (Main.chcc[no2].kissTimer <= 0f)
				{
					hintJ = " キス可能";
					hintE = " kiss possible";
				}
				else
				{
					hintJ = " キス可能まで" + Main.chcc[no2].kissTimer.ToString("0") + "秒";
					hintE = " kiss interval " + Main.chcc[no2].kissTimer.ToString("0") + "sec";
				}
			}
			// Both languages are always built, and one is picked only here. When neither case
			// applies, for example reputation below 50 and not the lover, the result is an empty
			// string.
			if (Main.English)
			{
				return hintE;
			}
			return hintJ;
		}
		/// <summary>
		/// Polls Main.chcc[2].isBath once per frame. Once it is false, the coroutine rebuilds the
		/// lover's hair from that character's stored appearance fields, clears the Bath animator
		/// bool and releases their freeze.
		/// </summary>
		private IEnumerator loverAfterBath(int lover)
		{
			while (true)
			{
				if (!Main.chcc[2].isBath)
				{
					break;
				}
				yield return null;
			}
			if (Main.chcc[lover].sex == 1)
			{
				this.main.setupHair(lover, Main.chcc[lover].hairNo, Main.chcc[lover].rev, Main.chcc[lover].hairColor, Main.chcc[lover].eyeColor, Main.chcc[lover].megane, Main.chcc[lover].cosNo);
			}
			else
			{
				this.main.setupHair(lover, Main.chcc[lover].hairNo, Main.chcc[lover].rev, Main.chcc[lover].hairColor, Main.chcc[lover].eyeColor, Main.chcc[lover].megane, Main.chcc[lover].cosNo);
			}
			Main.chcc[lover].anim.SetBool("Bath", false);
			Main.chcc[lover].freeze = false;
		}
		/// <summary>
		/// Snaps the character 1 unit behind pickupItemObj with its rotation, then moves it frame
		/// by frame along an arc. Because the phases count frames, not seconds, the jump's length
		/// depends on frame rate. At 60 fps the first 45 frames take 0.75 s, travel about 1.1 units
		/// forward, and bring the vertical speed from 1.15 down to about 0.18.
		/// </summary>
		private IEnumerator tobibako()
		{
			// Zeroes the fields ax and ay; the local ay declared below shadows the field for the
			// rest of the coroutine.
			this.ax = 0f;
			this.ay = 0f;
			this.playSound(this.main.se27);
			this.freeze = true;
			base.transform.rotation = this.pickupItemObj.transform.rotation;
			base.transform.position = this.pickupItemObj.transform.position - base.transform.forward * 1f;
			this.anim.SetTrigger("Tobibako");
			// Vertical speed starts at 1.15 and falls by 1.3 per second.
			float ay = 1.15f;
			int i = 0;
			while (i < 45)
			{
				ay -= Time.deltaTime * 1.3f;
				base.transform.position += base.transform.forward * Time.deltaTime * 1.5f;
				base.transform.position += ay * Vector3.up * Time.deltaTime;
				// In this phase the height is floored at 0.9 and the motion continues.
				if (base.transform.position.y < 0.9f)
				{
					base.transform.position = new Vector3(base.transform.position.x, 0.9f, base.transform.position.z);
				}
				yield return null;
				i++;
			}
			i = 45;
			// The second phase moves forward slightly faster, at 1.6, for at most 10 more frames.
			while (i < 55)
			{
				ay -= Time.deltaTime * 1.3f;
				base.transform.position += base.transform.forward * Time.deltaTime * 1.6f;
				base.transform.position += ay * Vector3.up * Time.deltaTime;
				if (base.transform.position.y < 0.9f)
				{
					base.transform.position = new Vector3(base.transform.position.x, 0.9f, base.transform.position.z);
					break;
				}
				yield return null;
				i++;
			}
			this.freeze = false;
		}
		/// <summary>
		/// Has three outcomes. If env1.email already holds 1 for this target, the target repeats
		/// the earlier answer. If the roll succeeds, the exchange is recorded, saved and rewarded.
		/// Otherwise this character loses 30 emotion.
		/// </summary>
		public IEnumerator GetEmail(int no2)
		{
			// Conversation state is stopped before both characters are frozen.
			this.stopTalkingEachOther();
			this.freeze = true;
			Main.chcc[no2].freeze = true;
			Main.chcc[no2].showTalkText(string.Empty);
			Main.chcc[no2].LookAtNow(no);
			this.main.SetMissionComplete(18);
			this.LookAtNow(no2);
			if (Main.English)
			{
				this.showTalkText("Can I have\nyour sns acount?");
			}
			else
			{
				this.showTalkText("SNSのID交換しよう");
			}
			Main.chcc[no2].LookAtNow(no);
			if (this.main.env1.email[no2] == 1)
			{
				yield return new WaitForSeconds(2f);
				Main.chcc[no2].LookAtNow(no);
				if (Main.English)
				{
					Main.chcc[no2].showTalkText("I already told you\nDid you forget?");
				}
				else
				{
					Main.chcc[no2].showTalkText("もう教えたよ\n忘れたの？");
				}
			}
			else if (this.reputation[no2] >= 20f && ((Main.chcc[no2].type >= 0 && Main.chcc[no2].type <= 5) || Main.chcc[no2].type == 46 || Main.chcc[no2].type == 48) && UnityEngine.Random.Range(0, 10000) < Main.chcc[no2].reputation[no] * 200f)
			{
				// Success requires this.reputation[no2] >= 20, a target type of 0 to 5, 46 or 48,
				// and Random.Range(0, 10000) below the target's reputation[no]*200. A reputation
				// of 30 gives 6000, a 60% chance, and 50 or more always succeeds.
				yield return new WaitForSeconds(2f);
				Main.chcc[no2].LookAtNow(no);
				// The flag is set before envSave runs, so the save includes it.
				this.main.env1.email[no2] = 1;
				if (Main.English)
				{
					Main.chcc[no2].showTalkText("Of Course!");
				}
				else
				{
					Main.chcc[no2].showTalkText("いいよ");
				}
				Main.chcc[no2].anim.SetTrigger("Greet2");
				yield return new WaitForSeconds(2f);
				// Adds 15 emotion to both characters.
				this.GetEmotionTogether(no2, 15);
				if (Main.English)
				{
					this.showMessage(this.getName(this.no) + " and " + this.getName(no2) + " exchanged their SNS acounts.");
				}
				else
				{
					this.showMessage(this.getName(this.no) + "と" + this.getName(no2) + "はSNSアカウント交換した");
				}
				this.main.envSave();
			}
			else
			{
				// Refusal waits longer than the other branches (4 s plus 5 s), so both characters
				// stay frozen for about 9 s.
				yield return new WaitForSeconds(4f);
				Main.chcc[no2].LookAtNow(no);
				if (Main.English)
				{
					Main.chcc[no2].showTalkText("I’m sorry");
				}
				else
				{
					Main.chcc[no2].showTalkText("うーん\nどうしようかな");
				}
				Main.chcc[no2].anim.SetTrigger("Greet");
				this.LookAtNow(no2);
				this.showTalkText(".....");
				this.anim.SetTrigger("Sad");
				this.emotion -= 30f;
				this.pointText("-30emotion", Color.blue);
				yield return new WaitForSeconds(5f);
			}
			this.freeze = false;
			Main.chcc[no2].freeze = false;
		}
		/// <summary>
		/// Adds the same pts to both characters and shows it with a "+" prefix in pink.
		/// </summary>
		private void GetEmotionTogether(int no2, int pts)
		{
			this.emotion += pts;
			this.pointText("+" + pts + "emotion", new Color(1f, 0.5f, 0.5f));
			Main.chcc[no2].emotion += pts;
			Main.chcc[no2].pointText("+" + pts + "emotion", new Color(1f, 0.5f, 0.5f));
		}
		/// <summary>
		/// Makes every other character who can see this one react. Eligible characters are
		/// non-null, have a type below 50, are alive and present, are not isRocked, isSleep, sleep
		/// or isIced, are not teachers, and pass lookable(no, 13f). When flag is set, this
		/// character's lover answers angrily instead of with "wow".
		/// </summary>
		public void wow(bool flag)
		{
			for (int i = 0; i < Main.ch.Count; i++)
			{
				if (i != no)
				{
					if (!(Main.chcc[i] == null))
					{
						if (Main.chcc[i].type < 50)
						{
							if (!Main.chcc[i].isDead && !Main.chcc[i].isExit)
							{
								if (!Main.chcc[i].isRocked && !Main.chcc[i].isSleep && !Main.chcc[i].sleep && !Main.chcc[i].isIced)
								{
									if (!isTeacher(Main.chcc[i].type))
									{
										if (Main.chcc[i].lookable(no, 13f))
										{
											Main.chcc[i].LookAtNow(no);
											if (flag && Main.chcc[i].lover == no)
											{
												if (Main.English)
												{
													Main.chcc[i].showTalkText("drop dead!");
												}
												else
												{
													Main.chcc[i].showTalkText("ふざけんな");
												}
											}
											else if (Main.English)
											{
												Main.chcc[i].showTalkText("wow");
											}
											else
											{
												Main.chcc[i].showTalkText("わお");
											}
											// The character whose index equals
											// Main.chcc[playerNo].isDakko still speaks but keeps
											// its state. Every other reacting character switches
											// to state 21, with reportNo set to this character and
											// goalPos set to this character's position at that
											// moment.
											if (Main.chcc[this.playerNo].isDakko != i)
											{
												Main.chcc[i].state = 21;
												Main.chcc[i].goal = null;
												Main.chcc[i].reportNo = no;
												Main.chcc[i].goalPos = base.transform.position;
												Main.chcc[i].goalNo = -1;
												Main.chcc[i].newGoal();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Runs a confession to no2 in front of witnesses. Bystanders use the same eligibility
		/// gates as wow, except that no2 is skipped.
		/// </summary>
		public IEnumerator LoveYou(int no2)
		{
			this.freeze = true;
			Main.chcc[no2].freeze = true;
			Main.chcc[no2].showTalkText(string.Empty);
			Main.chcc[no2].LookAtNow(no);
			this.main.SetMissionComplete(18);
			this.LookAtNow(no2);
			if (Main.English)
			{
				this.showTalkText("I love you");
			}
			else
			{
				this.showTalkText("好きです");
			}
			for (int i = 0; i < Main.ch.Count; i++)
			{
				if (i != no)
				{
					if (i != no2)
					{
						if (!(Main.chcc[i] == null))
						{
							if (Main.chcc[i].type < 50)
							{
								if (!Main.chcc[i].isDead && !Main.chcc[i].isExit)
								{
									if (!Main.chcc[i].isRocked && !Main.chcc[i].isSleep && !Main.chcc[i].sleep && !Main.chcc[i].isIced)
									{
										if (!isTeacher(Main.chcc[i].type))
										{
											if (Main.chcc[i].lookable(no, 13f))
											{
												Main.chcc[i].LookAtNow(no);
												// A witness whose lover is this character completes
												// mission 22 and gets a negative sendEval0 of 40 to
												// 99, since the integer Range excludes 100.
												if (Main.chcc[i].lover == no)
												{
													this.main.SetMissionComplete(22);
													Main.chcc[i].sendEval0(no, -UnityEngine.Random.Range(40, 100));
													if (Main.English)
													{
														Main.chcc[i].showTalkText("drop dead!");
													}
													else
													{
														Main.chcc[i].showTalkText("ふざけんな");
													}
													// Reputation is read after sendEval0 has run. Only
													// the witness's lover field is cleared; this
													// character's own lover is left unchanged.
													if (Main.chcc[i].reputation[no] <= 0f)
													{
														Main.chcc[i].lover = -1;
														if (Main.English)
														{
															this.showMessage(this.getName(i) + " does't love you any more");
														}
														else
														{
															this.showMessage(this.getName(i) + "はあなたと別れました");
														}
													}
												}
												else
												{
													if (Main.English)
													{
														Main.chcc[i].showTalkText("wow");
													}
													else
													{
														Main.chcc[i].showTalkText("わお");
													}
													if (Main.chcc[this.playerNo].isDakko != i)
													{
														Main.chcc[i].state = 21;
														Main.chcc[i].goal = null;
														Main.chcc[i].reportNo = no;
														Main.chcc[i].goalPos = base.transform.position;
														Main.chcc[i].goalNo = -1;
														Main.chcc[i].newGoal();
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			Main.chcc[no2].LookAtNow(no);
			// Requires a target type of 0 or above 4, this.reputation[no2] >= 50, and
			// Random.Range(0, 10000) below the target's reputation[no]*25. For example, a
			// reputation of 80 gives 2000, a 20% chance, and even 100 gives only 25%.
			if ((Main.chcc[no2].type == 0 || Main.chcc[no2].type > 4) && this.reputation[no2] >= 50f && UnityEngine.Random.Range(0, 10000) < Main.chcc[no2].reputation[no] * 25f)
			{
				yield return new WaitForSeconds(2f);
				Main.chcc[no2].LookAtNow(no);
				// Both sides are overwritten, so any earlier lover value on either character is
				// replaced without being cleared on the other party.
				this.lover = no2;
				Main.chcc[no2].lover = no;
				this.main.SetMissionComplete(21);
				if (Main.English)
				{
					Main.chcc[no2].showTalkText("Of Course!");
				}
				else
				{
					Main.chcc[no2].showTalkText("ありがとう");
				}
				Main.chcc[no2].anim.SetTrigger("Greet2");
				// With both timers at zero, KissAskOutInterval reports a kiss as possible right
				// away.
				Main.chcc[no2].kissTimer = 0f;
				this.kissTimer = 0f;
				yield return new WaitForSeconds(2f);
				// Points the new lover's goal at this character by index, through state 20.
				Main.chcc[no2].state = 20;
				Main.chcc[no2].goal = null;
				Main.chcc[no2].goalNo = no;
				Main.chcc[no2].newGoal();
				this.emotion += 30f;
				this.pointText("+30emotion", new Color(1f, 0.5f, 0.5f));
				Main.chcc[no2].emotion += 30f;
				Main.chcc[no2].pointText("+30emotion", new Color(1f, 0.5f, 0.5f));
				if (Main.English)
				{
					this.showMessage(this.getName(no) + " and " + this.getName(no2) + " have become lovers");
				}
				else
				{
					this.showMessage(this.getName(no) + "と" + this.getName(no2) + "は恋人になりました");
				}
			}
			else
			{
				yield return new WaitForSeconds(4f);
				Main.chcc[no2].LookAtNow(no);
				if (Main.English)
				{
					Main.chcc[no2].showTalkText("I’m sorry");
				}
				else
				{
					Main.chcc[no2].showTalkText("ごめんなさい");
				}
				Main.chcc[no2].anim.SetTrigger("Greet");
				this.LookAtNow(no2);
				this.showTalkText(".....");
				this.anim.SetTrigger("Sad");
				this.emotion -= 30f;
				this.pointText("-30emotion", Color.blue);
				yield return new WaitForSeconds(5f);
			}
			// Unlike GetEmail, this stops conversation state only at the end, after the outcome
			// has played.
			this.stopTalkingEachOther();
			this.freeze = false;
			Main.chcc[no2].freeze = false;
		}
		/// <summary>
		/// Caches the glasses and hair renderers found under playerHead. It returns without changes
		/// when playerHead is null or model is 2 or 3.
		/// </summary>
		public void myHairMeganeSetup()
		{
			if (this.playerHead == null)
			{
				return;
			}
			if (this.model == 2 || this.model == 3)
			{
				return;
			}
			// Reset first, so a megane value outside 1 to 4 leaves myMegane null.
			this.myMegane = null;
			if (this.megane == 1)
			{
				this.myMegane = this.FindDeep(this.playerHead, "megane").GetComponent<MeshRenderer>();
			}
			if (this.megane == 2)
			{
				this.myMegane = this.FindDeep(this.playerHead, "megane2").GetComponent<MeshRenderer>();
			}
			if (this.megane == 3)
			{
				this.myMegane = this.FindDeep(this.playerHead, "megane3").GetComponent<MeshRenderer>();
			}
			if (this.megane == 4)
			{
				this.myMegane = this.FindDeep(this.playerHead, "megane4").GetComponent<MeshRenderer>();
			}
			if (this.sex == 0)
			{
				// The number is appended without padding: hairNo 3 gives "Hair003" and hairNo 12
				// gives "Hair0012". If no child has that name, myHair keeps its previous value,
				// and for sex other than 0 it is never touched.
				string hairName = "Hair00" + this.hairNo.ToString();
				if (this.FindDeep(this.playerHead, hairName) == null)
				{
					return;
				}
				this.myHair = this.FindDeep(this.playerHead, hairName).GetComponent<MeshRenderer>();
			}
		}
		/// <summary>
		/// Returns true in mobile mode 4 even when holdItem is null; otherwise the result depends
		/// only on the held item's name.
		/// </summary>
		public bool isAimWeapon()
		{
			if (this.mobileNo == 4 && this.isMobile)
			{
				return true;
			}
			return !(this.holdItem == null) && (this.holdItem.name == "Mk98" || this.holdItem.name == "flamegun" || this.holdItem.name == "Pistol" || this.holdItem.name == "Revolver" || this.holdItem.name == "UZI" || this.holdItem.name == "Ak-47" || this.holdItem.name == "Shotgun" || this.holdItem.name == "M4_Rifle" || this.holdItem.name == "Pistol" || this.holdItem.name == "RocketLauncher");
		}
		/// <summary>
		/// These are the names that use the AimP animation in AimWeaponOn.
		/// </summary>
		private bool isPistol()
		{
			return !(this.holdItem == null) && (this.holdItem.name == "flamegun" || this.holdItem.name == "Pistol" || this.holdItem.name == "Revolver" || this.holdItem.name == "UZI");
		}
		private bool isSwingWeapon()
		{
			return !(this.holdItem == null) && (this.holdItem.name == "Flail" || this.holdItem.name == "Halberd" || this.holdItem.name == "Bat" || this.holdItem.name == "Bat2" || this.holdItem.name == "TeddyBear" || this.holdItem.name == "Shovel" || this.holdItem.name == "Knife" || this.holdItem.name == "tacticKnife" || this.holdItem.name == "Sword" || this.holdItem.name == "chair" || this.holdItem.name == "Axe" || this.holdItem.name == "katana" || this.holdItem.name == "Claymore" || this.holdItem.name == "trashbox" || this.holdItem.name == "notepc");
		}
		/// <summary>
		/// Does nothing unless a held item is one of the aim weapons. Otherwise it plays se22,
		/// starts ItemDrop(false) and clears both aim flags.
		/// </summary>
		private void gunDrop()
		{
			if (this.holdItem == null)
			{
				return;
			}
			if (this.isAimWeapon())
			{
				this.playSound(this.main.se22);
				base.StartCoroutine(this.ItemDrop(false));
				this.anim.SetBool("Aim", false);
				this.anim.SetBool("AimP", false);
			}
		}
		private void resetMurderSwingFlag()
		{
			this.nowMurder = false;
			this.nowSwing = false;
		}
		/// <summary>
		/// Spawns an ejected shell, except for the Revolver. The shell starts behind the muzzle
		/// (0.15 back for Pistol and UZI, 0.5 for other guns) and 0.05 to the right. An impulse of
		/// 0.3 to 0.5 then pushes it up and right with a small forward jitter, and the shell is
		/// destroyed after 6 s.
		/// </summary>
		private void cartridge(Transform gun)
		{
			if (this.holdItem && this.holdItem.name == "Revolver")
			{
				return;
			}
			Vector3 spawnPos = Vector3.zero;
			if (this.holdItem && (this.holdItem.name == "Pistol" || this.holdItem.name == "UZI"))
			{
				spawnPos = gun.position - gun.forward * 0.15f + gun.right * 0.05f;
			}
			else
			{
				spawnPos = gun.position - gun.forward * 0.5f + gun.right * 0.05f;
			}
			GameObject shell = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("cartridge"), spawnPos, gun.rotation);
			// Removing "(Clone)" makes the instance's name equal the resource name.
			shell.name = shell.name.Replace("(Clone)", string.Empty);
			Vector3 force = (gun.up + gun.right + gun.forward * UnityEngine.Random.Range(-0.1f, 0.1f)) * UnityEngine.Random.Range(0.3f, 0.5f);
			shell.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
			UnityEngine.Object.Destroy(shell, 6f);
		}
		/// <summary>
		/// Fires only when an aim weapon is held and both reload and the weapon's own bullets are
		/// above zero. Each call spends exactly one round from each, even for the Shotgun's four
		/// pellets.
		/// </summary>
		private void fire()
		{
			if (!this.isAimWeapon())
			{
				return;
			}
			if (this.reload <= 0)
			{
				return;
			}
			if (this.holdItem.GetComponent<weapon>().bullets <= 0)
			{
				return;
			}
			// This ±0.1 offset is used only by the UZI's spawn point; the Shotgun replaces it for
			// each pellet.
			Vector3 spread = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
			// When the character faces away from the camera (negative dot product, for example -1
			// when the camera looks at the character's front), shots follow the muzzle's own
			// forward. Otherwise they head toward gunTarget.
			float dot = Vector3.Dot(base.transform.forward, this.cameraTransform.forward);
			Vector3 forward;
			if (dot < 0f)
			{
				forward = this.gunfire.forward;
			}
			else
			{
				forward = (this.gunTarget.position - this.gunfire.position).normalized;
			}
			if (this.holdItem.name == "RocketLauncher")
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Rocket"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				projectile.GetComponent<Rocket>().fw = forward;
				projectile.GetComponent<Rocket>().owner = this.no;
			}
			else if (this.holdItem.name == "Shotgun")
			{
				// Four pellets with a wider spread, each dealing 20 damage and ejecting its own
				// shell.
				for (int i = 0; i < 4; i++)
				{
					spread = new Vector3(UnityEngine.Random.Range(-0.35f, 0.35f), UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f));
					GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position + spread, this.gunfire.rotation);
					projectile.name = projectile.name.Replace("(Clone)", string.Empty);
					bullet shot = projectile.GetComponent<bullet>();
					shot.fw = forward;
					shot.owner = this.no;
					shot.damage = 20f;
					shot.speed = 25f;
					this.cartridge(this.gunfire);
				}
			}
			else if (this.holdItem.name == "UZI")
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position + spread, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				bullet shot = projectile.GetComponent<bullet>();
				shot.fw = forward;
				shot.owner = this.no;
				shot.damage = 16f;
				shot.speed = 30f;
				this.cartridge(this.gunfire);
			}
			else if (this.holdItem.name == "Pistol")
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				bullet shot = projectile.GetComponent<bullet>();
				shot.fw = forward;
				shot.owner = this.no;
				shot.damage = 20f;
				shot.speed = 25f;
				this.cartridge(this.gunfire);
			}
			else if (this.holdItem.name == "Revolver")
			{
				// No cartridge call here; cartridge would also return early for this name.
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				bullet shot = projectile.GetComponent<bullet>();
				shot.fw = forward;
				shot.owner = this.no;
				shot.damage = 45f;
				shot.speed = 30f;
			}
			else if (this.holdItem.name == "flamegun")
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("FireBullet"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				projectile.GetComponent<FireBullet>().fw = forward;
				projectile.GetComponent<FireBullet>().owner = this.no;
			}
			else if (this.holdItem.name == "Mk98")
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				bullet shot = projectile.GetComponent<bullet>();
				shot.fw = forward;
				shot.owner = this.no;
				shot.damage = 50f;
				shot.speed = 45f;
				this.cartridge(this.gunfire);
			}
			else
			{
				// Guns not named above, such as Ak-47 and M4_Rifle, fall through to 50 damage at
				// speed 40.
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				bullet shot = projectile.GetComponent<bullet>();
				shot.fw = forward;
				shot.owner = this.no;
				shot.damage = 50f;
				shot.speed = 40f;
				this.cartridge(this.gunfire);
			}
			// weapon.bullets stays with the item across drops, while reload is the copy taken in
			// AimWeaponOn; firing stops when either reaches zero.
			this.holdItem.GetComponent<weapon>().bullets--;
			this.reload--;
			// The ps3 effect appears 1 unit ahead of the muzzle along the shot direction and is
			// removed after 0.6 s.
			GameObject flash = UnityEngine.Object.Instantiate<GameObject>(this.ps3, this.gunfire.position + forward * 1f, Quaternion.identity);
			UnityEngine.Object.Destroy(flash, 0.6f);
		}
		/// <summary>
		/// Selects the projectile by weaponNo rather than by held item. 2 drops a TimeBomb with
		/// trigger set, and 1 fires a Rocket; both spend magazine. Any other value fires a
		/// 50-damage bullet at speed 60 and spends reload. No counter is checked before firing.
		/// </summary>
		private void heliFire()
		{
			// Scaling by 5 widens the random spawn offset to ±0.5 on each axis.
			Vector3 spread = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)) * 5f;
			if (this.weaponNo == 2)
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("TimeBomb"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				projectile.GetComponent<TimeBomb>().trigger = true;
				this.magazine--;
				return;
			}
			if (this.weaponNo == 1)
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Rocket"), this.gunfire.position, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				projectile.GetComponent<Rocket>().fw = this.gunfire.forward;
				projectile.GetComponent<Rocket>().owner = this.no;
				this.magazine--;
			}
			else
			{
				GameObject projectile = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("Bullet"), this.gunfire.position + spread, this.gunfire.rotation);
				projectile.name = projectile.name.Replace("(Clone)", string.Empty);
				bullet shot = projectile.GetComponent<bullet>();
				shot.fw = this.gunfire.forward;
				shot.owner = this.no;
				shot.damage = 50f;
				shot.speed = 60f;
				this.reload--;
			}
		}
	}
}
