/*
 * Runs a character's basketball session and its trips through the shoe lockers on arriving at and
 * leaving school, as Unity coroutines. Each trip uses the same handshake: set goal or goalPos,
 * call calcPath, clear isGoal and isGoal2, then yield frame by frame until code outside these
 * methods raises one of the flags. stateBaskeClub keeps cycling between chasing ball3, passing it
 * and roaming until state is changed from elsewhere. The two gate coroutines take the bag back,
 * open a locker door, flip shoes, and finish by setting state together with newGoalTanomu so the
 * next behaviour can be picked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Yandere
{
	public partial class Character : MonoBehaviour {

		/// <summary>
		/// Walks to the /WayPoint/baske waypoint and counts teammates. It then loops: decide
		/// whether this character is nearest the ball, either chase ball3 or roam near the
		/// waypoint, and kick a pass on reaching the ball. The loop ends only once state differs
		/// from the value set below, so other code must change state to stop it.
		/// </summary>
		IEnumerator stateBaskeClub(){
			speed = UnityEngine.Random.Range(2.4f,2.6f);
			stackPoint = 0;
			if (taikuNo != 0) {
				if (Main.English) {
					showTalkText ("I'll go to\n the basketball class");
				} else {
					showTalkText ("バスケの授業に行きます");
				}
			} else {
				if (Main.English) {
					showTalkText ("I'll go to\n the basketball club");
				} else {
					showTalkText ("バスケ部へ行きます");
				}
			}
			state = 29;// baske club
			goal = null;
			goalPos = GameObject.Find("/WayPoint/baske").transform.position;
			goalNo = -1;
			calcPath();
			// The flags are cleared after calcPath so that a true left over from an earlier trip
			// cannot end the wait at once. Here only isGoal ends the wait.
			isGoal = isGoal2 = false;
			anim.SetBool("SitDown",false);
			anim.SetBool("SitDown2",false);
			while (!isGoal) {
				yield return null; //goalに着くのを待つ
			}
			// clubCount counts every other live entry (not this index, not null, dead, exited or
			// frozen) with taikuNo 5 in class mode or clubNo 5 in club mode. It bounds the random
			// pass index picked later. Example: three such teammates give clubCount 3, so targetNo
			// is 0, 1 or 2.
			int clubCount = 0;
			for (int a=0;a<Main.ch.Count;a++) {
				if (a == no || Main.ch[a] == null)continue;
				if (Main.chcc[a].isDead || Main.chcc[a].isExit || Main.chcc[a].freeze)continue;
				if (taikuNo != 0 && Main.chcc[a].taikuNo == 5 )clubCount++;
				if ( taikuNo == 0 && Main.chcc[a].clubNo == 5 )clubCount++;
			}
			goalBias = Vector3.zero;
			bool rotFlag = false;
			// pos0 keeps the waypoint so that every roaming goal comes from getEscapePos around
			// the same anchor, not from wherever the character has drifted.
			Vector3 pos0 = goalPos;
			int state0 = state;
			while (state == state0) {
				// ballを持ってない人間の中で、一番近い人間を探しマーク。
				int target = -1;
				float min = 9999.0f;
				// Beyond 3 units from ball3, the character searches for the qualifying character
				// nearest the ball, which can be itself because this search does not skip no.
				// Within 3 units it takes itself as target without searching.
				float dis = Vector3.Distance (ball3.transform.position, transform.position);
				if (dis > 3.0f) {	// 自分がボールを持ってない
					for (int a = 0; a < Main.ch.Count; a++) {
						if (Main.ch [a] == null)
							continue;
						if (Main.chcc [a].isDead || Main.chcc [a].isExit || Main.chcc [a].freeze)
							continue;
						if (Main.chcc [a].clubNo != 5 && Main.chcc [a].taikuNo != 5)
							continue;
						dis = Vector3.Distance (ball3.transform.position, Main.ch [a].transform.position);
						if (dis < min) {
							min = dis;
							target = a;
						}
					}
				} else {	// ボールを持ってる
					target = no;
				}
				// Chasing happens only when this character is the target and did not just pass.
				// Otherwise rotFlag is reset and it roams. Trace: after a pass rotFlag is true, so
				// the next round roams at speed 1.5 even if still nearest, and the round after may
				// chase again.
				if (target == no && !rotFlag) {
					// 自分がボールを持っていて追っていない
					goal = ball3;
					goalPos = ball3.transform.position;
					if (Main.English) {
						showTalkText ("I'll follow\n the ball.");
					} else {
						showTalkText ("ボールを追う");
					}
					speed = 3.0f;
				} else {
					// ボールを持ってないか、追ってる
					rotFlag = false;
					goal = null;
					goalPos = getEscapePos(pos0,4.0f);
					speed = 1.5f;
				}
				calcPath();
				isGoal = isGoal2 = false;
				while (!isGoal) {
					yield return null; //goalに着くのを待つ
				}
				Vector3 pos = transform.position;
				// Copying the ball's height into pos makes the check horizontal only. Example:
				// ball at (1, 0.2, 1) and character at (1.5, 0, 1) give 0.5, which is under 0.8,
				// so it acts on the ball.
				pos.y = ball3.transform.position.y;
				dis = Vector3.Distance (ball3.transform.position, pos);
				if (dis < 0.8f && !rotFlag) {
					// たどり着いてやることがある場合
					if (no != 2 && UnityEngine.Random.Range(0,1000) < 300) {
						// pass the ball to no:2
						LookAtNow (2);
						// The kick is split: the Kick trigger starts the animation, and kick2 runs
						// 0.4 s later through Invoke. Invoke finds the method by its name string,
						// so kick2 must keep that exact name.
						isCrouch = false;
						anim.SetTrigger ("Kick");
						Invoke ("kick2", 0.4f);
						if (Main.English) {
							showTalkText ("Pass the ball\n to " + getName (2));
						} else {
							showTalkText (getName (2) + "にボールをパス");
						}
						rotFlag = true;
						yield return new WaitForSeconds (1.5f);
						// continue goes back to the while test, so a state change during the 1.5 s
						// wait still ends the loop.
						continue; //target探しの旅へ
					}
					int targetNo = UnityEngine.Random.Range(0,clubCount);
					// Counts targetNo down across qualifying characters and passes to the one
					// reached at zero. Example: targetNo 2 skips two qualifiers and passes to the
					// third. If the list runs out first, no pass happens this round.
					for (int a = 0; a < Main.ch.Count; a++) {
						if (a == no || Main.ch [a] == null)
							continue;
						if (Main.chcc [a].isDead || Main.chcc [a].isExit || Main.chcc [a].freeze)
							continue;
						if (Main.chcc [a].clubNo != 5 && Main.chcc [a].taikuNo != 5)
							continue;
						if (targetNo <= 0) {
							LookAtNow (a);
							isCrouch = false;
							anim.SetTrigger ("Kick");
							Invoke ("kick2",0.4f);
							if (Main.English) {
								showTalkText ("Pass the ball\n to " + getLname (a));
							} else {
								showTalkText (getLname (a) + "にボールをパス");
							}
							yield return new WaitForSeconds(1.5f);
							break; // 仕事終わり
						} else {
							// まだ
							targetNo--;
						}
					}
				} else {			
					// When not at the ball, or just after a pass, it pauses 1.5 to 3 s divided by
					// Main.speed4. For example, speed4 2 gives 0.75 to 1.5 s.
					yield return new WaitForSeconds (UnityEngine.Random.Range (1.5f, 3.0f) / Main.speed4);
				}
				//　続ける
			}
		}


		/// <summary>
		/// Handles arrival at the entrance. type 40 and above go straight back to state 0. A type 0
		/// non-player complains if myBag is gone, or else moves it into holdItem2. With shoes 0 the
		/// character walks to a locker door, opens it, waits, closes it and sets shoes to 1. type 2
		/// instead heads to /School/shopChair and returns with shoes still 0.
		/// </summary>
		IEnumerator stateGotoGate(){
			if (type >= 40) {
				
				newGoalTanomu = true;
				state = 0;
				yield break;
			}
			if (type == 0) {
				if (myBag == null && no != playerNo) {
					if (Main.English) {
						showTalkText("My bag \nis gone!");
					} else {
						showTalkText("カバンが無い！");
					}
				}
				if (holdItem2 == null && myBag != null && no != playerNo) {
					// If character 2 holds this bag in either slot, that slot is emptied (item
					// null, flag -1) before equipping, so only one character ends up owning the
					// bag.
					if (Main.chcc[2].holdItem == myBag) {
						Main.chcc [2].holdItem = null;
						Main.chcc [2].isItemHave = -1;
					}
					if (Main.chcc[2].holdItem2 == myBag) {
						Main.chcc [2].holdItem2 = null;
						Main.chcc [2].isItemHave2 = -1;
					}
					itemEquipTorso (myBag);
					isItemHave2 = 14;
					holdItem2 = myBag;
				}
			}
			if (shoes == 0) {
				GameObject ob = null;
				// For non-negative no this lands in 1..8; for example, no 10 gives 10 % 8 = 2,
				// which is door 3. Characters eight apart share a door.
				int doorNo = no % 8 + 1;
				if (doorNo > 8) doorNo = 8;
				goal = null;
				goalNo = -1;
				if (type == 2) {
					goalPos = GameObject.Find ("/School/shopChair").transform.position;	
					state = 12;
					newGoalTanomu = true;
					yield break;
				} else if (type == 1 || type == 3 || type == 4 || type == 5) {
					// Types 1, 3, 4 and 5 use locker (8). The rest use the locker numbered
					// getMyClassNo(no) - 1, so class 1 maps to shoesLocker (0). The stop point is
					// 0.5 units along the door's forward axis, with y forced to 0.
					ob = GameObject.Find ("/SCHOOL_ALL/SCHOOL_EQUIP/shoesLocker (8)/door" + doorNo);
					goalPos = ob.transform.position + ob.transform.forward * 0.5f;
					goalPos.y = 0.0f;
				} else {
					ob = GameObject.Find ("/SCHOOL_ALL/SCHOOL_EQUIP/shoesLocker (" + ( getMyClassNo(no)-1 ) + ")/door" + doorNo);
					goalPos = ob.transform.position + ob.transform.forward * 0.5f;
					goalPos.y = 0.0f;
				}
				if (ob == null) {
					Debug.Log ("#" + no + "ob is null");
				}
				// Retries until isGoal. An isGoal2 stop waits 1 s and asks calcPath for a fresh
				// path to the same goalPos.
				while (true) {
					calcPath();
					anim.SetBool ("SitDown", false);
					anim.SetBool ("SitDown2", false);
					isGoal = isGoal2 = false;
					while (!isGoal && !isGoal2) {
						yield return null;
					}
					if (isGoal)
						break;
					else
						yield return new WaitForSeconds (1.0f);
				}
				personalSpace ();
				if (type == 0) {  //isChange
						LookAtNow (ob);
						// The door is opened by pose: rotate -90 degrees around y and move to an
						// offset shared by the door pairs 1/5, 2/6, 3/7 and 4/8.
						ob.transform.localRotation = Quaternion.Euler (new Vector3 (0, -90, 0));
						if (doorNo == 1 || doorNo == 5) ob.transform.localPosition = new Vector3 (0.5f, 0.0f, -0.1f);
						if (doorNo == 2 || doorNo == 6) ob.transform.localPosition = new Vector3 (0.203f, 0.0f, 0.196f);
						if (doorNo == 3 || doorNo == 7) ob.transform.localPosition = new Vector3 (-0.13f, 0.0f, 0.48f);
						if (doorNo == 4 || doorNo == 8) ob.transform.localPosition = new Vector3 (-0.414f, 0.0f, 0.8f);
						// Holds the door open for 10 / Main.speed4 + 0.5 s (5.5 s at speed4 2),
						// then restores the door's local pose to zero and identity.
						yield return new WaitForSeconds (10.0f / Main.speed4 + 0.5f);
						ob.transform.localPosition = Vector3.zero;
						ob.transform.localRotation = Quaternion.identity;
						if (Main.English) {
							showTalkText ("I changed \nmy shoes");
						} else {
							showTalkText ("上履きにチェンジ");
						}
					shoes = 1;
				}
				if (type >= 1 && type <= 5) {
					LookAtNow (ob);
					ob.transform.localRotation = Quaternion.Euler (new Vector3 (0, -90, 0));
					if (doorNo == 1 || doorNo == 5) ob.transform.localPosition = new Vector3 (0.5f, 0.0f, -0.1f);
					if (doorNo == 2 || doorNo == 6) ob.transform.localPosition = new Vector3 (0.203f, 0.0f, 0.196f);
					if (doorNo == 3 || doorNo == 7) ob.transform.localPosition = new Vector3 (-0.13f, 0.0f, 0.47f);
					if (doorNo == 4 || doorNo == 8) ob.transform.localPosition = new Vector3 (-0.414f, 0.0f, 0.8f);
					yield return new WaitForSeconds (10.0f / Main.speed4 + 0.5f);
					ob.transform.localPosition = Vector3.zero;
					ob.transform.localRotation = Quaternion.identity;
					if (Main.English) {
						showTalkText ("I changed \nmy shoes");
					} else {
						showTalkText ("上履きにチェンジ");
					}
					shoes = 1;
				}
			}
			state = 12;
			newGoalTanomu = true;
			yield break;//こっから抜ける。
		}


		/// <summary>
		/// Handles leaving after a random 2 to 8 s delay divided by Main.speed4. A type 0 character
		/// with both hands empty first walks to its desk. If myBag is missing, it cries, pulls
		/// onlookers over and loses 50 emotion; otherwise it takes the bag. With shoes 1 it goes to
		/// the locker and sets shoes to 0. It ends with state 0 and newGoalTanomu.
		/// </summary>
		IEnumerator stateGotoGate2(){
			GameObject ob = null;
			int doorNo = no % 8 + 1;
			goal = null;
			yield return new WaitForSeconds (UnityEngine.Random.Range(2.0f,8.0f) / Main.speed4);
			if (type == 0 && holdItem == null && holdItem2 == null) {
				while (true) {
					goal = getMyDesk (no);
					calcPath ();
					isGoal = isGoal2 = false;
					while (!isGoal && !isGoal2) {
						yield return null;
					}
					if (isGoal)
						break;
				}
				if (myBag == null && no != playerNo) {
					if (Main.English) {
						showTalkText ("My bag \nis gone!");
					} else {
						showTalkText ("カバンが無い！");
					}
					yield return new WaitForSeconds (2.0f);
					anim.SetBool ("APPREHENDED", true);
					wait = true;
					yield return new WaitForSeconds (2.0f);
					StartCoroutine (EmotionMarkMoving ("Namida", -1));
					// Each other non-null character under type 50 that passes lookable(no, 10) is
					// switched to state 21. Its reportNo is set to this character, its goalPos to
					// this character's current position, and newGoal() is called.
					for (int a = 0; a < Main.ch.Count; a++) {
						if (a == no)
							continue;
						if (Main.chcc [a] == null)
							continue;
						if (Main.chcc [a].type >= 50)
							continue;
						if (Main.chcc [a].lookable (no, 10)) {
							Main.chcc [a].state = 21;
							Main.chcc [a].goal = null;
							Main.chcc [a].reportNo = no;
							Main.chcc [a].goalPos = transform.position;
							Main.chcc [a].goalNo = -1;
							Main.chcc [a].newGoal ();
							if (Main.English) {
								Main.chcc [a].showTalkText ("That's \ntoo bad.");
							} else {
								Main.chcc [a].showTalkText ("まじで？");
							}
						}
					}
					yield return new WaitForSeconds (3.0f + 12.0f / Main.speed4);
					wait = false;
					anim.SetBool ("APPREHENDED", false);

					emotion -= 50;
					pointText ("-50emotion", Color.blue);
				}
				if (holdItem2 == null && myBag != null && no != playerNo) {
					if (Main.chcc[2].holdItem == myBag) {
						Main.chcc [2].holdItem = null;
						Main.chcc [2].isItemHave = -1;
					}
					if (Main.chcc[2].holdItem2 == myBag) {
						Main.chcc [2].holdItem2 = null;
						Main.chcc [2].isItemHave2 = -1;
					}
					itemEquipTorso (myBag);
					isItemHave2 = 14;
					holdItem2 = myBag;
				}

				int no2 = GetNearest ();
				if (no2 != -1) {
					LookAtNow (no2);
					if (Main.English) {
						showTalkText ("Good bye");
					} else {
						showTalkText ("さようなら");
					}
					anim.SetTrigger ("Greet2");
					while (isAnime("Greet2")) {
						yield return null;
					}
					yield return new WaitForSeconds (UnityEngine.Random.Range (2.0f, 4.0f) / Main.speed4);
				}
			}
			if (shoes == 1) {
				goal = null;
				// type 2 only gets a goalPos, so ob stays null. ob is used only by the type 0 and
				// type 1/3/4/5 door blocks, which type 2 skips.
				if (type == 2) {
					goalPos = GameObject.Find ("/School/shopChair").transform.position;	
				} else if (type == 1 || type == 3 || type == 4 || type == 5) {
					ob = GameObject.Find ("/SCHOOL_ALL/SCHOOL_EQUIP/shoesLocker (8)/door" + doorNo);
					goalPos = ob.transform.position + ob.transform.forward * 0.5f;
				} else {
					ob = GameObject.Find ("/SCHOOL_ALL/SCHOOL_EQUIP/shoesLocker (" + ( getMyClassNo(no)-1 ) + ")/door" + doorNo);
					goalPos = ob.transform.position + ob.transform.forward * 0.5f;
				}
				calcPath();
				anim.SetBool ("SitDown", false);
				anim.SetBool ("SitDown2", false);
				isGoal = isGoal2 = false;
				while (!isGoal && !isGoal2) {
					yield return null;
				}
				// An isGoal2 stop gets one detour to getEscapePos(4.0f). The shoe change then
				// proceeds whichever flag ends the detour.
				if (isGoal2) {
					goal = null;
					goalPos = getEscapePos (4.0f);
					calcPath();
					isGoal = isGoal2 = false;
					while (!isGoal && !isGoal2) {
						yield return null;
					}
				}
				personalSpace ();
				if (type == 0) { //isChange
						LookAtNow (ob);
						ob.transform.localRotation = Quaternion.Euler (new Vector3 (0, -90, 0));
						if (doorNo == 1 || doorNo == 5) ob.transform.localPosition = new Vector3 (0.5f, 0.0f, -0.1f);
						if (doorNo == 2 || doorNo == 6) ob.transform.localPosition = new Vector3 (0.203f, 0.0f, 0.196f);
						if (doorNo == 3 || doorNo == 7) ob.transform.localPosition = new Vector3 (-0.13f, 0.0f, 0.48f);
						if (doorNo == 4 || doorNo == 8) ob.transform.localPosition = new Vector3 (-0.414f, 0.0f, 0.8f);
						yield return new WaitForSeconds (10.0f / Main.speed4 + 0.5f);
						ob.transform.localPosition = Vector3.zero;
						ob.transform.localRotation = Quaternion.identity;
						if (Main.English) {
							showTalkText ("Shoes change");
						} else {
							showTalkText ("上履きをチェンジ");
						}
					shoes = 0;
				}
				if (type == 1 || type == 3 || type == 4 || type == 5) {
					LookAtNow (ob);
					ob.transform.localRotation = Quaternion.Euler (new Vector3 (0, -90, 0));
					if (doorNo == 1 || doorNo == 5) ob.transform.localPosition = new Vector3 (0.5f, 0.0f, -0.1f);
					if (doorNo == 2 || doorNo == 6) ob.transform.localPosition = new Vector3 (0.203f, 0.0f, 0.196f);
					if (doorNo == 3 || doorNo == 7) ob.transform.localPosition = new Vector3 (-0.13f, 0.0f, 0.47f);
					if (doorNo == 4 || doorNo == 8) ob.transform.localPosition = new Vector3 (-0.414f, 0.0f, 0.8f);
					yield return new WaitForSeconds (10.0f / Main.speed4 + 0.5f);
					ob.transform.localPosition = Vector3.zero;
					ob.transform.localRotation = Quaternion.identity;
					if (Main.English) {
						showTalkText ("Shoes change");
					} else {
						showTalkText ("上履きをチェンジ");
					}
					shoes = 0;
				}
			}

			yield return new WaitForSeconds (UnityEngine.Random.Range(2.0f,4.0f) / Main.speed4);
			int no3 = GetNearest ();
			if (no3 != -1) {
				LookAtNow (no3);
				if (Main.English) {
					showTalkText ("Good bye");
				} else {
					showTalkText ("さようなら");
				}
				anim.SetTrigger ("Greet2");
				while (isAnime("Greet2")) {
					yield return null;
				}
				yield return new WaitForSeconds (UnityEngine.Random.Range (2.0f, 4.0f) / Main.speed4);
			}

			//　状態変更して戻れ
			state = 0;
			newGoalTanomu = true;
			yield break;//こっから抜ける。
		}
	}
}
