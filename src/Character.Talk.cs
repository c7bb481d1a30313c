/*
 * Runs conversations once they have started, and the effects around them. startTalk sets
 * isCommunicate and talkingNo, then starts stateTalk. After a delay, stateTalk resolves the talk
 * as a kiss, a confession, a passed-on rumor, or a good or bad remark whose odds come from
 * reputation. The remark paths call sendEval and can give the listener a new rumor. stopTalking
 * and stopTalkingEachOther undo the talk state, and an NPC holding a ticket item gets a new goal.
 * The group commands, report handling and game-over routines change other characters by index
 * through Main.chcc.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		/// <summary>
		/// Coroutine for one conversation with character no2. Most lookups use talkingNo and some
		/// use no2; they agree because startTalk sets talkingNo to no2 before starting this. A
		/// normal finish never clears isCommunicate here. Only the early exit after the first wait
		/// calls stopTalking.
		/// </summary>
		private IEnumerator stateTalk(int no2)
		{
			if (!isCommunicate || talkingNo == -1)
			{
				yield break ;
			}
			if (no2 < 0 || no2 >= reputation.Length)
			{
				yield break ;
			}
			talkTimer = 20f;
			// The talk resolves after 6 seconds, or 1 second when the partner is the player. The
			// wait is divided by Main.speed4, so with speed4 = 2 an NPC talk resolves after 3
			// seconds.
			float talkTime = 6f;
			if (no2 == playerNo)
			{
				talkTime = 1f;
			}
			yield return new WaitForSeconds(talkTime / Main.speed4);
			// The talk can be cancelled during the wait. This rechecks and resets through
			// stopTalking instead of acting on a partner who has left.
			if (!isCommunicate || talkingNo == -1)
			{
				stopTalking();
				yield break ;
			}
			// Romance and rumors apply only when both sides have type 0. Any other pair goes
			// straight to the remark roll.
			if (type == 0 && Main.chcc[talkingNo].type == 0)
			{
				// A 50% roll (0 to 4999 of 10000) gates the romance checks. When it fails or no
				// case matches, control falls through to the rumor checks.
				if (UnityEngine.Random.Range(0, 10000) < 5000)
				{
					// Mutual lovers, where this character is not the player, hand off to the kiss
					// coroutine and skip everything else.
					if (no != playerNo && lover == no2 && Main.chcc[no2].lover == no)
					{
						StartCoroutine(kiss(no2));
						yield break ;
					}
					// A confession needs neither side to be the player, no lover link in either
					// direction, and a reputation toward no2 of at least 140, since 140 / 2 = 70.
					if (no != playerNo && no2 != playerNo && lover != no2 && Main.chcc[no2].lover != no && Main.chcc[no].reputation[no2] / 2f >= 70f)
					{
						if (Main.English)
						{
							showTalkText("I love you");
						}
						else
						{
							showTalkText("好きです");
						}
						// Acceptance uses the same 140 threshold on the partner's view of this
						// character. Both lover fields are set, so the link is symmetric and the
						// kiss branch can fire on a later talk.
						if (Main.chcc[no2].reputation[no] / 2f >= 70f)
						{
							if (Main.English)
							{
								Main.chcc[no2].showTalkText("Of Course!");
							}
							else
							{
								Main.chcc[no2].showTalkText("ありがとう");
							}
							Main.chcc[no2].anim.SetTrigger("Greet2");
							Main.chcc[no].lover = no2;
							Main.chcc[no2].lover = no;
						}
						else
						{
							if (Main.English)
							{
								Main.chcc[no2].showTalkText("I’m sorry");
							}
							else
							{
								Main.chcc[no2].showTalkText("ごめんなさい");
							}
							Main.chcc[no2].anim.SetTrigger("Greet");
							// On refusal the partner calls sendEval0 with a random int from 5 to
							// 14 (the int Random.Range excludes its upper bound). That changes
							// only the partner's own reputation entry.
							Main.chcc[no2].sendEval0(no, UnityEngine.Random.Range(5, 15));
						}
						talkTimer = 2f;
						yield return new WaitForSeconds(3f / Main.speed4);
						yield break ;
					}
				}
				// A good rumor is passed on when this character carries one with positive power
				// about someone other than the listener.
				if (goodRumorNo != talkingNo && goodRumorPower > 0 && goodRumorNo != -1)
				{
					// The listener takes it only if it carries no good rumor or one about the same
					// subject. A different subject blocks the transfer, and control falls through
					// to bad rumors.
					if (Main.chcc[talkingNo].goodRumorNo == -1 || goodRumorNo == Main.chcc[talkingNo].goodRumorNo)
					{
						if (Main.English)
						{
							showTalkText(getName(goodRumorNo) + "\n is kind.");
						}
						else
						{
							showTalkText(getName(goodRumorNo) + "って\n優しいよね");
						}
						if (Main.English)
						{
							Main.chcc[2].showMessage(getName(goodRumorNo) + "'s good rumor get around(#" + (no + 1) + "->#" + (talkingNo + 1) + ")");
						}
						else
						{
							Main.chcc[2].showMessage(getName(goodRumorNo) + "の良い噂が流れた(#" + (no + 1) + "->#" + (talkingNo + 1) + ")");
						}
						// The listener's reputation of the subject rises by half the power, and
						// the listener gains half the power as its own rumor strength. The teller
						// keeps 70%. With power 40, the listener gets +20 and the teller keeps 28,
						// then 19, 13 and 9, and at 9 the rumor is dropped.
						setReputation(talkingNo, goodRumorNo, goodRumorPower * 0.5f);
						Main.chcc[talkingNo].goodRumorNo = goodRumorNo;
						Main.chcc[talkingNo].goodRumorPower += (int)(goodRumorPower * 0.5f);
						goodRumorPower = (int)(goodRumorPower * 0.7f);
						if (goodRumorPower <= 10)
						{
							goodRumorNo = -1;
							goodRumorPower = 0;
						}
						// Both sides get a timer2 of 5 to 19, and Talkable refuses new talks while
						// timer2 is above zero.
						timer2 = UnityEngine.Random.Range(5, 20);
						Main.chcc[talkingNo].timer2 = UnityEngine.Random.Range(5, 20);
						yield break ;
					}
				}
				// Works like the good rumor, except the listener's reputation of the subject falls
				// by 40% of the power. With power 30, the listener gets -12, its rumor strength
				// rises by 15, and the teller keeps 21.
				if (badRumorNo != talkingNo && badRumorPower > 0 && badRumorNo != -1)
				{
					if (Main.chcc[talkingNo].badRumorNo == -1 || badRumorNo == Main.chcc[talkingNo].badRumorNo)
					{
						if (Main.English)
						{
							showTalkText(getName(badRumorNo) + "\n is terrible.");
						}
						else
						{
							showTalkText(getName(badRumorNo) + "って\n酷いよね");
						}
						setReputation(talkingNo, badRumorNo, -badRumorPower * 0.4f);
						if (Main.English)
						{
							Main.chcc[2].showMessage(getName(badRumorNo) + "'s bad rumor get around(#" + (no + 1) + "->#" + (talkingNo + 1) + ")");
						}
						else
						{
							Main.chcc[2].showMessage(getName(badRumorNo) + "の悪い噂が流れた(#" + (no + 1) + "->#" + (talkingNo + 1) + ")");
						}
						Main.chcc[talkingNo].badRumorNo = badRumorNo;
						Main.chcc[talkingNo].badRumorPower += (int)(badRumorPower * 0.5f);
						badRumorPower = (int)(badRumorPower * 0.7f);
						if (badRumorPower <= 10)
						{
							badRumorNo = -1;
							badRumorPower = 0;
						}
						timer2 = UnityEngine.Random.Range(5, 20);
						Main.chcc[talkingNo].timer2 = UnityEngine.Random.Range(5, 20);
						yield break ;
					}
				}
			}
			// An ordinary remark compares a roll of 0 to 9999 with a threshold taken from this
			// character's reputation of no2. Above the threshold gives a good remark, 1001 up to
			// the threshold a bad one, and 1000 or less nothing but a talkTimer of 4.
			int roll = UnityEngine.Random.Range(0, 10000);
			int threshold = 5000;
			// Later assignments override earlier ones. A roll of 10000 beats every threshold (the
			// highest is 9000), so type 3, and teachers facing the player, always speak well. 1001
			// never beats the lowest threshold of 2000, so types 46 and 48 always speak badly to
			// anyone outside those two types.
			if (isTeacher(type) && no2 == playerNo)
			{
				roll = 10000;
			}
			if (type == 46 && Main.chcc[no2].type != 46 && Main.chcc[no2].type != 48)
			{
				roll = 1001;
			}
			if (type == 48 && Main.chcc[no2].type != 46 && Main.chcc[no2].type != 48)
			{
				roll = 1001;
			}
			if (type == 3)
			{
				roll = 10000;
			}
			// Higher reputation lowers the threshold. At reputation 50 the threshold is 4000:
			// rolls of 4001 to 9999 (about 60%) are good, 1001 to 4000 (30%) bad, and the rest
			// silent. At -90 only about 10% are good.
			if (reputation[no2] > 80f)
			{
				threshold = 2000;
			}
			else
			{
				if (reputation[no2] > 30f)
				{
					threshold = 4000;
				}
				else
				{
					if (reputation[no2] > 10f)
					{
						threshold = 4500;
					}
					else
					{
						if (reputation[no2] < -80f)
						{
							threshold = 9000;
						}
						else
						{
							if (reputation[no2] < -30f)
							{
								threshold = 7000;
							}
							else
							{
								if (reputation[no2] < -10f)
								{
									threshold = 6000;
								}
								else
								{
									threshold = 5000;
								}
							}
						}
					}
				}
			}
			// English uses good2E for both sexes; only the Japanese text switches between good2
			// and b_good2 by sex.
			if (roll > threshold)
			{
				if (sex == 0)
				{
					if (Main.English)
					{
						showTalkText(good2E[UnityEngine.Random.Range(0, good2E.Length)]);
					}
					else
					{
						showTalkText(good2[UnityEngine.Random.Range(0, good2.Length)]);
					}
				}
				else
				{
					if (Main.English)
					{
						showTalkText(good2E[UnityEngine.Random.Range(0, good2E.Length)]);
					}
					else
					{
						showTalkText(b_good2[UnityEngine.Random.Range(0, b_good2.Length)]);
					}
				}
				// The remark lowers this character's emotion by 3. The three-argument sendEval,
				// called on the listener, applies the reaction to the character at index no with
				// no2 as the target, and sets reputation in both directions.
				float value = UnityEngine.Random.Range(5, 15);
				emotion -= 3f;
				Main.chcc[talkingNo].sendEval(no, no2, value);
				// A listener holding no good rumor starts one about this character, with the
				// remark value as its strength, which later talks can spread.
				if (Main.chcc[talkingNo].goodRumorNo == -1)
				{
					Main.chcc[talkingNo].goodRumorNo = no;
					Main.chcc[talkingNo].goodRumorPower = (int)value;
				}
			}
			else
			{
				if (roll > 1000)
				{
					if (sex == 0)
					{
						if (Main.English)
						{
							showTalkText(bad2E[UnityEngine.Random.Range(0, bad2E.Length)]);
						}
						else
						{
							showTalkText(bad2[UnityEngine.Random.Range(0, bad2.Length)]);
						}
					}
					else
					{
						if (Main.English)
						{
							showTalkText(bad2E[UnityEngine.Random.Range(0, bad2E.Length)]);
						}
						else
						{
							showTalkText(b_bad2[UnityEngine.Random.Range(0, b_bad2.Length)]);
						}
					}
					// A bad remark raises this character's emotion by 20 and sends the negated
					// value, so sendEval takes its Sad path. An empty bad-rumor slot on the
					// listener is filled the same way.
					float value2 = UnityEngine.Random.Range(5, 15);
					emotion += 20f;
					Main.chcc[talkingNo].sendEval(no, no2, 0f - value2);
					if (Main.chcc[talkingNo].badRumorNo == -1)
					{
						Main.chcc[talkingNo].badRumorNo = no;
						Main.chcc[talkingNo].badRumorPower = (int)value2;
					}
				}
				else
				{
					talkTimer = 4f;
				}
			}
			yield return new WaitForSeconds(3f / Main.speed4);
		}

		/// <summary>
		/// Ends both sides. The partner goes first because its index comes from talkingNo, which
		/// this character's own stopTalking clears. stopTalking(int) runs on the partner, so its
		/// player check tests the partner.
		/// </summary>
		public void stopTalkingEachOther()
		{
			if (talkingNo >= 0 && Main.chcc[talkingNo].isCommunicate)
			{
				Main.chcc[talkingNo].stopTalking(talkingNo);
			}
			if (isCommunicate)
			{
				stopTalking();
			}
		}

		/// <summary>
		/// Resets this character's talk state. The talk panel is hidden even when no talk is
		/// active; the rest runs only while isCommunicate is true. popTalk balances the pushTalk
		/// made by startTalk or startTalk2.
		/// </summary>
		public void stopTalking()
		{
			if (PanelImage && PanelImage.enabled)
			{
				PanelImage.enabled = false;
				main.talkWindow.SetActive(false);
			}
			if (!isCommunicate)
			{
				return ;
			}
			popTalk();
			isCommunicate = false;
			talkingNo = -1;
			showTalkText(string.Empty);
			isConfess = false;
			freeze = false;
			// A manually controlled player gets its character controller back and skips the ticket
			// goals below.
			if (no == playerNo && !Main.Auto)
			{
				if (cc && !cc.enabled)
				{
					cc.enabled = true;
				}
				return ;
			}
			// An NPC holding one of these items, matched by GameObject name, gets state 54 (hair
			// tickets) or 55 (cloth tickets) and a new goal. The state check skips newGoal when
			// that state is already set.
			if (state != 54 && holdItem != null && holdItem.name == "HairTicket")
			{
				state = 54;
				newGoal();
			}
			if (state != 54 && holdItem != null && holdItem.name == "HairUndoTicket")
			{
				state = 54;
				newGoal();
			}
			if (state != 55 && holdItem != null && holdItem.name == "ClothTicket")
			{
				state = 55;
				newGoal();
			}
			if (state != 55 && holdItem != null && holdItem.name == "ClothUndoTicket")
			{
				state = 55;
				newGoal();
			}
		}

		/// <summary>
		/// Resets character no2 from outside. Unlike stopTalking(), it leaves the talk panel alone.
		/// It also calls newGoal on no2 before the ticket checks, unless no2 is in state 35.
		/// </summary>
		public void stopTalking(int no2)
		{
			if (!Main.chcc[no2].isCommunicate)
			{
				return ;
			}
			Main.chcc[no2].popTalk();
			Main.chcc[no2].isCommunicate = false;
			Main.chcc[no2].talkingNo = -1;
			Main.chcc[no2].showTalkText(string.Empty);
			Main.chcc[no2].isConfess = false;
			Main.chcc[no2].freeze = false;
			// This tests the caller's own no. If the caller is the manually controlled player, it
			// also ends its own talk and skips no2's goal updates.
			if (no == playerNo && !Main.Auto)
			{
				stopTalking();
				return ;
			}
			if (Main.chcc[no2].state != 35) Main.chcc[no2].newGoal();
			if (Main.chcc[no2].state != 54 && Main.chcc[no2].holdItem != null && Main.chcc[no2].holdItem.name == "HairTicket")
			{
				Main.chcc[no2].state = 54;
				Main.chcc[no2].newGoal();
			}
			if (Main.chcc[no2].state != 54 && Main.chcc[no2].holdItem != null && Main.chcc[no2].holdItem.name == "HairUndoTicket")
			{
				Main.chcc[no2].state = 54;
				Main.chcc[no2].newGoal();
			}
			if (Main.chcc[no2].state != 55 && Main.chcc[no2].holdItem != null && Main.chcc[no2].holdItem.name == "ClothTicket")
			{
				Main.chcc[no2].state = 55;
				Main.chcc[no2].newGoal();
			}
			if (Main.chcc[no2].state != 55 && Main.chcc[no2].holdItem != null && Main.chcc[no2].holdItem.name == "ClothUndoTicket")
			{
				Main.chcc[no2].state = 55;
				Main.chcc[no2].newGoal();
			}
		}

		/// <summary>
		/// Spawns a floating text 0.5 below playerHead, offset up to 0.1 at random on each axis. It
		/// does nothing when distCamera is over 6 or while pointTimer is above zero; each shown
		/// popup sets a 0.3 second cooldown.
		/// </summary>
		public void pointText(string text, Color col)
		{
			if (distCamera > 6f)
			{
				return ;
			}
			if (pointTimer > 0f)
			{
				return ;
			}
			pointTimer = 0.3f;
			Vector3 jitter = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
			GameObject popup = Object.Instantiate((GameObject)Resources.Load("point"), playerHead.transform.position - Vector3.up * 0.5f + jitter, base.transform.rotation);
			popup.GetComponent<point>().text = text;
			popup.GetComponent<point>().col = col;
		}

		/// <summary>
		/// Applies a remark from no2 to this character. A positive value brings joy and a negative
		/// one sadness; either way emotion changes by the value and a line is spoken, while zero
		/// only turns the head. Reputation is then set both ways with the same value.
		/// </summary>
		public void sendEval(int no2, float value)
		{
			LookAtNow(no2);
			if (value > 0f)
			{
				isSitdown = false;
				emotion += value;
				// The Joy face and trigger are skipped while a Joy animation plays, but emotion
				// and the spoken line still apply.
				if (!isAnime("Joy"))
				{
					JoyFace(no);
					if (anim)
					{
						anim.SetTrigger("Joy");
					}
				}
				if (sex == 0)
				{
					if (Main.English)
					{
						showTalkText(goodE[UnityEngine.Random.Range(0, goodE.Length)]);
					}
					else
					{
						showTalkText(good[UnityEngine.Random.Range(0, good.Length)]);
					}
				}
				else
				{
					if (Main.English)
					{
						showTalkText(goodE[UnityEngine.Random.Range(0, goodE.Length)]);
					}
					else
					{
						showTalkText(b_good[UnityEngine.Random.Range(0, b_good.Length)]);
					}
				}
				StartCoroutine(EmotionMarkMoving("Smile", no2));
			}
			if (value < 0f)
			{
				isSitdown = false;
				emotion += value;
				if (!isAnime("Sad"))
				{
					SadFace(no);
					if (anim)
					{
						anim.SetTrigger("Sad");
					}
				}
				if (sex == 0)
				{
					if (Main.English)
					{
						showTalkText(badE[UnityEngine.Random.Range(0, badE.Length)]);
					}
					else
					{
						showTalkText(bad[UnityEngine.Random.Range(0, bad.Length)]);
					}
				}
				else
				{
					if (Main.English)
					{
						showTalkText(badE[UnityEngine.Random.Range(0, badE.Length)]);
					}
					else
					{
						showTalkText(b_bad[UnityEngine.Random.Range(0, b_bad.Length)]);
					}
				}
				StartCoroutine(EmotionMarkMoving("Namida", no2));
			}
			setReputation(no, no2, value);
			setReputation(no2, no, value);
		}

		/// <summary>
		/// Same as the two-argument sendEval but applied to the character at no0; only the phrase
		/// arrays come from this instance.
		/// </summary>
		public void sendEval(int no0, int no2, float value)
		{
			Main.chcc[no0].LookAtNow(no2);
			if (value > 0f)
			{
				Main.chcc[no0].isSitdown = false;
				Main.chcc[no0].emotion += value;
				if (!Main.chcc[no0].isAnime("Joy"))
				{
					Main.chcc[no0].JoyFace(no0);
					if (Main.chcc[no0].anim)
					{
						Main.chcc[no0].anim.SetTrigger("Joy");
					}
				}
				if (Main.chcc[no0].sex == 0)
				{
					if (Main.English)
					{
						Main.chcc[no0].showTalkText(goodE[UnityEngine.Random.Range(0, goodE.Length)]);
					}
					else
					{
						Main.chcc[no0].showTalkText(good[UnityEngine.Random.Range(0, good.Length)]);
					}
				}
				else
				{
					if (Main.English)
					{
						Main.chcc[no0].showTalkText(goodE[UnityEngine.Random.Range(0, goodE.Length)]);
					}
					else
					{
						Main.chcc[no0].showTalkText(b_good[UnityEngine.Random.Range(0, b_good.Length)]);
					}
				}
				Main.chcc[no0].StartCoroutine(Main.chcc[no0].EmotionMarkMoving("Smile", no2));
			}
			if (value < 0f)
			{
				Main.chcc[no0].isSitdown = false;
				Main.chcc[no0].emotion += value;
				if (!Main.chcc[no0].isAnime("Sad"))
				{
					Main.chcc[no0].SadFace(no0);
					if (Main.chcc[no0].anim)
					{
						Main.chcc[no0].anim.SetTrigger("Sad");
					}
				}
				if (Main.chcc[no0].sex == 0)
				{
					if (Main.English)
					{
						Main.chcc[no0].showTalkText(badE[UnityEngine.Random.Range(0, badE.Length)]);
					}
					else
					{
						Main.chcc[no0].showTalkText(bad[UnityEngine.Random.Range(0, bad.Length)]);
					}
				}
				else
				{
					if (Main.English)
					{
						Main.chcc[no0].showTalkText(badE[UnityEngine.Random.Range(0, badE.Length)]);
					}
					else
					{
						Main.chcc[no0].showTalkText(b_bad[UnityEngine.Random.Range(0, b_bad.Length)]);
					}
				}
				Main.chcc[no0].StartCoroutine(Main.chcc[no0].EmotionMarkMoving("Namida", no2));
			}
			Main.chcc[no0].setReputation(no0, no2, value);
			Main.chcc[no0].setReputation(no2, no0, value);
		}

		/// <summary>
		/// One-sided variant that changes only this character's reputation of no2. For positive
		/// values, emotion, face and smile mark are all skipped while Joy plays. Negative values
		/// always lower emotion.
		/// </summary>
		public void sendEval0(int no2, float value)
		{
			LookAtNow(no2);
			if (value > 0f)
			{
				if (!isAnime("Joy"))
				{
					isSitdown = false;
					emotion += value;
					JoyFace(no);
					if (anim)
					{
						anim.SetTrigger("Joy");
					}
					StartCoroutine(EmotionMarkMoving("Smile", no2));
				}
			}
			if (value < 0f)
			{
				isSitdown = false;
				emotion += value;
				if (!isAnime("Sad"))
				{
					SadFace(no);
					if (anim)
					{
						anim.SetTrigger("Sad");
					}
				}
				StartCoroutine(EmotionMarkMoving("Namida", no2));
			}
			setReputation(no, no2, value);
		}

		/// <summary>
		/// Makes eligible characters within 6 units follow this one: each gets state 20 with goalNo
		/// pointing here. Characters already in state 20 or 21, and the one held through the
		/// player's isDakko, are skipped.
		/// </summary>
		public void sendFollowMe()
		{
			if (Main.English)
			{
				showTalkText("Follow me");
			}
			else
			{
				showTalkText("ついてきて");
			}
			for (int i = 0; i < Main.ch.Count; i++)
			{
				if (no == i || Main.ch[i] == null)
				{
					continue;
				}
				Character other = Main.chcc[i];
				if (other == null)
				{
					continue;
				}
				if (other.state == 20)
				{
					continue;
				}
				if (other.state == 21)
				{
					continue;
				}
				if (other.isDead || other.isExit || other.isSleep || other.sleep || other.isRocked || other.isIced || other.type >= 50)
				{
					continue;
				}
				if (Main.chcc[playerNo].isDakko == i)
				{
					continue;
				}
				if (getDistance(i) > 6f)
				{
					continue;
				}
				other.state = 20;
				other.goal = null;
				other.goalNo = no;
				other.newGoal();
			}
		}

		/// <summary>
		/// Uses the same filter as sendFollowMe, but recipients get state 21 and walk to this
		/// character's position at the moment of the call. Later movement by this character is not
		/// tracked.
		/// </summary>
		public void sendCall()
		{
			if (Main.English)
			{
				showTalkText("Call");
			}
			else
			{
				showTalkText("こっちにきて");
			}
			for (int i = 0; i < Main.ch.Count; i++)
			{
				if (no == i || Main.ch[i] == null)
				{
					continue;
				}
				Character other = Main.chcc[i];
				if (other == null)
				{
					continue;
				}
				if (other.state == 20)
				{
					continue;
				}
				if (other.state == 21)
				{
					continue;
				}
				if (other.isDead || other.isExit || other.isSleep || other.sleep || other.isRocked || other.isIced || other.type >= 50)
				{
					continue;
				}
				if (Main.chcc[playerNo].isDakko == i)
				{
					continue;
				}
				if (getDistance(i) > 6f)
				{
					continue;
				}
				other.reportNo = no;
				other.state = 21;
				other.goal = null;
				other.goalPos = base.transform.position;
				other.goalNo = -1;
				other.newGoal();
			}
		}

		/// <summary>
		/// Returns followers and callers to state 0. There is no distance or goalNo check, so every
		/// eligible character in state 20 or 21 is released, whoever summoned it.
		/// </summary>
		public void sendByeBye()
		{
			showTalkText("Bye Bye");
			for (int i = 0; i < Main.ch.Count; i++)
			{
				if (no == i || Main.ch[i] == null)
				{
					continue;
				}
				Character other = Main.chcc[i];
				if (other == null)
				{
					continue;
				}
				if (other.isDead || other.isExit || other.isSleep || other.sleep || other.isRocked || other.isIced || other.type >= 50)
				{
					continue;
				}
				if (Main.chcc[playerNo].isDakko == i)
				{
					continue;
				}
				if (other.state == 20 || other.state == 21)
				{
					other.state = 0;
					other.newGoal();
				}
			}
		}

		/// <summary>
		/// Only teachers act on a report. Given a murderer index and no case in hand, the teacher
		/// pursues that murderer (state 4). Otherwise a body report sends the teacher to the body
		/// (state 3).
		/// </summary>
		public void report(int murderNo2, int deadNo2, int talkNo)
		{
			if (!isTeacher(type))
			{
				return ;
			}
			// The report message is shown before the anim check. A character without an animator
			// still shows it but keeps its state.
			if (murderNo2 >= 0 && state != 4 && murderNo < 0)
			{
				if (Main.English)
				{
					Main.chcc[2].showMessage(getName(no) + " got a report from " + getName(talkNo) + "(#" + (talkNo + 1) + ")");
				}
				else
				{
					Main.chcc[2].showMessage(getName(no) + "が" + getName(talkNo) + "(#" + (talkNo + 1) + ")から報告を受けた");
				}
				if (anim == null)
				{
					return ;
				}
				anim.SetFloat("speed", 0f);
				isGoal = true;
				LookAtNow(talkNo);
				reportNo = talkNo;
				murderNo = murderNo2;
				deadNo = deadNo2;
				state = 4;
				captureReason = 0;
				goal = null;
				goalNo = murderNo2;
				newGoal();
			}
			else
			{
				// A body report is taken only when no murderer is given, a body index is, this
				// character is not in state 3 or 4, and it holds no case. Type 45 answers only for
				// type 45 bodies.
				if (murderNo2 >= 0 || deadNo2 < 0 || state == 3 || state == 4 || murderNo >= 0 || deadNo >= 0)
				{
					return ;
				}
				if (type == 45 && Main.chcc[deadNo2].type != 45)
				{
					return ;
				}
				if (anim == null)
				{
					return ;
				}
				anim.SetFloat("speed", 0f);
				isGoal = true;
				LookAtNow(talkNo);
				reportNo = talkNo;
				murderNo = murderNo2;
				deadNo = deadNo2;
				state = 3;
				goal = null;
				goalPos = Main.ch[deadNo2].transform.position;
				newGoal();
			}
		}

		/// <summary>
		/// Starts the game-over scene for this character. Type-below-50 characters that pass
		/// lookable(no, 15f) and are not handling a report walk over as in sendCall, and only type
		/// 0 ones speak. Then this character's aiming, items, movement and UI are shut off.
		/// </summary>
		public void GameOver0()
		{
			if (type < 50)
			{
				for (int i = 0; i < Main.ch.Count; i++)
				{
					if (i == no)
					{
						continue;
					}
					if (Main.chcc[i] == null)
					{
						continue;
					}
					if (Main.chcc[i].type >= 50)
					{
						continue;
					}
					if (Main.chcc[i].state != 4 && Main.chcc[i].state != 3 && Main.chcc[i].lookable(no, 15f))
					{
						Main.chcc[i].state = 21;
						Main.chcc[i].goal = null;
						Main.chcc[i].reportNo = no;
						Main.chcc[i].goalPos = base.transform.position;
						Main.chcc[i].goalNo = -1;
						Main.chcc[i].newGoal();
						if (Main.chcc[i].type != 0)
						{
							continue;
						}
						if (!Main.chcc[2].isDead)
						{
							if (Main.English)
							{
								Main.chcc[i].showTalkText("It's terrible.");
							}
							else
							{
								Main.chcc[i].showTalkText("ひどいよ");
							}
						}
						else
						{
							if (Main.English)
							{
								Main.chcc[i].showTalkText("Are you OK?");
							}
							else
							{
								Main.chcc[i].showTalkText("大丈夫？");
							}
						}
					}
				}
			}
			main.stopSound2();
			main.isSniper = false;
			main.ScopeFrame.enabled = false;
			main.SmartPhoneFrame.enabled = false;
			itemWindow = false;
			if (PanelImage)
			{
				PanelImage.enabled = false;
			}
			ax = 0f;
			ay = 0f;
			speed = 0f;
			StartCoroutine(ItemDrop(false));
			crosshair.enabled = false;
			crosshair2.enabled = false;
			gunLine(Vector3.zero, Vector3.zero);
			// A living character says sorry. If isMobile is false, it also drops its aim and,
			// unless sitting, crouches with the APPREHENDED flag.
			if (!isDead)
			{
				if (!isMobile)
				{
					anim.SetFloat("speed", 0f);
					anim.SetBool("Crouch", false);
					anim.SetBool("Aim", false);
					anim.SetBool("AimP", false);
					if (!isAnime("SitDown"))
					{
						isCrouch = true;
						anim.SetBool("APPREHENDED", true);
					}
				}
				if (Main.English)
				{
					showTalkText("I'm sorry");
				}
				else
				{
					showTalkText("ごめんなさい");
				}
			}
			showActionText(string.Empty);
			showActionText2(string.Empty);
			showActionStatic(string.Empty);
			Main.chcc[2].showMessage(string.Empty);
		}

		/// <summary>
		/// Arrest screen. Each call redraws the prompt and reacts only if button A or B reads
		/// pressed at that moment. A jump in progress is ended by pushing the controller down 2
		/// units.
		/// </summary>
		private void GameOver()
		{
			if (!isCommunicate && main.talkWindow.active)
			{
				main.talkWindow.SetActive(false);
			}
			main.isSniper = false;
			main.ScopeFrame.enabled = false;
			main.SmartPhoneFrame.enabled = false;
			BaloonUpdate();
			playerStatusUpdate();
			if (!isMobile && isJump && cc && cc.enabled)
			{
				isJump = false;
				anim.SetInteger("FlyMove", 0);
				cc.Move(Vector3.down * 2f);
			}
			// captureReason 0 to 5 map to fixed texts and any other value to the unknown text.
			// Only the Japanese prompt includes the reason.
			string reason = string.Empty;
			if (Main.English)
			{
				if (captureReason == 0)
				{
					reason = "violation";
				}
				else
				{
					if (captureReason == 1)
					{
						reason = "Kiss";
					}
					else
					{
						if (captureReason == 2)
						{
							reason = "restroom invasion";
						}
						else
						{
							if (captureReason == 3)
							{
								reason = "weapon use";
							}
							else
							{
								if (captureReason == 4)
								{
									reason = "stealing";
								}
								else
								{
									if (captureReason == 5)
									{
										reason = "dressing room invasion";
									}
									else
									{
										reason = "unknown";
									}
								}
							}
						}
					}
				}
			}
			else
			{
				if (captureReason == 0)
				{
					reason = "暴行";
				}
				else
				{
					if (captureReason == 1)
					{
						reason = "キス";
					}
					else
					{
						if (captureReason == 2)
						{
							reason = "トイレ侵入";
						}
						else
						{
							if (captureReason == 3)
							{
								reason = "武器使用";
							}
							else
							{
								if (captureReason == 4)
								{
									reason = "窃盗";
								}
								else
								{
									if (captureReason == 5)
									{
										reason = "更衣室侵入";
									}
									else
									{
										reason = "不明";
									}
								}
							}
						}
					}
				}
			}
			// Option B appears only when the Unity Ads rewarded placement is ready. Choosing it
			// hides the panel and requests the rewarded ad. Option A reloads the current scene,
			// first showing an ad when Main.AdFlag is set.
			if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
			{
				if (Main.English)
				{
					showActionText1("GAME OVER\nYou were Arrested\n(A)Try Again\n(B)Continue by watching Ad");
				}
				else
				{
					showActionText1("ゲームオーバー\nあなたは捕まった(" + reason + ")\n(A)はじめから\n(B)動画広告を見て続ける");
				}
				if (main.buttonB())
				{
					PanelImage.enabled = false;
					main.ads.ShowRewardedAd(0);
				}
			}
			else
			{
				if (Main.English)
				{
					showActionText1("GAME OVER\nYou were Arrested\n(A)Try Again");
				}
				else
				{
					showActionText1("ゲームオーバー\nあなたは捕まった(" + reason + ")\n(A)はじめから");
				}
			}
			if (main.buttonA())
			{
				if (Main.AdFlag && main.ads != null)
				{
					main.ads.ShowAd();
				}
				Application.LoadLevel(Application.loadedLevelName);
			}
		}

		/// <summary>
		/// Death screen with the same A and B handling as GameOver. It also calls clearMurderNo(2)
		/// and clears the action and message texts on every call.
		/// </summary>
		private void GameOver2()
		{
			playerStatusUpdate();
			main.isSniper = false;
			main.ScopeFrame.enabled = false;
			main.SmartPhoneFrame.enabled = false;
			if (!isCommunicate && main.talkWindow.active)
			{
				main.talkWindow.SetActive(false);
			}
			BaloonUpdate();
			clearMurderNo(2);
			main.stopSound2();
			showActionText(string.Empty);
			showActionText2(string.Empty);
			showActionStatic(string.Empty);
			Main.chcc[2].showMessage(string.Empty);
			if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
			{
				if (Main.English)
				{
					showActionText1("Game over\nYou died\n(A)Try Again\n(B)Continue by watching Ad");
				}
				else
				{
					showActionText1("ゲームオーバー\nあなたは死んだ\n(A)はじめから\n(B)動画広告を見て続ける");
				}
				if (main.buttonB())
				{
					PanelImage.enabled = false;
					main.ads.ShowRewardedAd(0);
				}
			}
			else
			{
				if (Main.English)
				{
					showActionText1("Game over\nYou died\n(A)Try Again");
				}
				else
				{
					showActionText1("ゲームオーバー\nあなたは死んだ\n(A)はじめから");
				}
			}
			if (main.buttonA())
			{
				if (Main.AdFlag && main.ads != null)
				{
					main.ads.ShowAd();
				}
				Application.LoadLevel(Application.loadedLevelName);
			}
		}
	}
}
