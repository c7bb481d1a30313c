/*
 * Coroutines that drive character states. stateGotoAccident walks a character to the body recorded
 * in deadNo, then either heals it through Heal, buries it, or leaves it to another carer.
 * stateZombie and stateZombie2 loop forever: they pick the nearest visible human, chase it and
 * call ZombieAttack, which kills the victim, restores its ragdoll and converts it through
 * makeZombie. stateBlood and stateNoBlood collapse a character into a ragdoll and push it with an
 * impulse. All of them share Main.ch and Main.chcc, indexed by character number, and steer by
 * setting goal, goalNo or goalPos before calcPath, then polling isGoal and isGoal2.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;

namespace Yandere
{
	public partial class Character:MonoBehaviour { 
		
		//死体のもとへ駆けつける
		private IEnumerator stateGotoAccident(){
			stackPoint = 0;
			// The state runs only with no murder target (murderNo below zero) and a recorded body
			// (deadNo zero or above); otherwise it drops back to state 0 and asks for a new goal.
			if(murderNo >= 0 || deadNo < 0){
				state = 0;
				newGoalTanomu = true;
				yield break;
			}
			isCrouch = false;
			anim.SetBool("Crouch", false);
			anim.SetBool("SitDown", false);
			anim.SetBool("SitDown2", false);
			isGoal = true;
			anim.SetFloat("speed", 0f);
			personalSpace();
			// Waits are divided by Main.speed4, so at speed4 = 2 this 3 s pause lasts 1.5 s.
			yield return new WaitForSeconds(3f / Main.speed4);
			goal = null;
			// The body may be gone after the pause, so deadNo is rechecked against Main.ch before
			// its position is read.
			if(deadNo < 0 || deadNo >= Main.ch.Count || Main.ch[deadNo] == null){
				state = 0;
				newGoalTanomu = true;
				yield break;
			}
			// The first route goes to the body's position as a point (goalNo -1); it is re-planned
			// to a character index once a dead human is actually seen.
			goalPos = Main.ch[deadNo].transform.position;
			goalNo = -1;
			calcPath();
			isGoal = false;
			isGoal2 = false;
			// Each path through the loop ends in break, so it only repeats through continue, once
			// per frame, while no dead human is in sight.
			while(!isGoal && !isDead){
				yield return null;
				// Burial sets isExit, so a body that was already buried also ends the search.
				if(deadNo < 0 || Main.chcc[deadNo] == null || Main.chcc[deadNo].isExit){
					break;
				}
				// The nearest dead human must pass lookable with 15 before the character commits
				// to it.
				int no2 = GetNearestHumanDead();
				if(no2 == -1 || !lookable(no2, 15f)){
					continue;
				}
				// Types up to 3 and type 5 never handle a type 45 body.
				if((type <= 3 || type == 5) && Main.chcc[no2].type == 45){
					break;
				}
				// A non-negative targetedTeacher means another character has claimed the body, so
				// these types back off.
				if(Main.chcc[no2].targetedTeacher != -1 && (type <= 3 || type == 5)){
					showTalkText(Main.English ? "I'll Leave it\n to you" : "まかせる");
					break;
				}
				// The warning mark is tied to deadNo, while the route goes to no2, the nearest
				// seen body, which need not be the same one.
				StartCoroutine(EmotionMarkMoving("Warn", deadNo));
				goal = null;
				goalNo = no2;
				calcPath();
				isGoal = false;
				isGoal2 = false;
				// isGoal2 ending the wait counts as a failed approach and aborts below, as does
				// the body being removed.
				while(!isGoal && !isGoal2 && !isDead && Main.chcc[no2] != null){
					yield return null;
				}
				if(isGoal2 || Main.chcc[no2] == null){
					break;
				}
				// Arriving more than 3 units from the body also counts as a failure.
				if(Vector3.Distance(transform.position, Main.chcc[no2].transform.position) > 3f){
					break;
				}
				isCrouch = true;
				anim.SetBool("Crouch", true);
				personalSpace();
				LookAtNow(no2);
				// Crouches and watches the body for 5 s scaled by speed4.
				yield return new WaitForSeconds(5f / Main.speed4);
				// The claim is checked again because another character may have claimed the body
				// during the wait.
				if(Main.chcc[no2].targetedTeacher != -1 && (type <= 3 || type == 5)){
					showTalkText(Main.English ? "I'll Leave it\n to you" : "まかせる");
					isCrouch = false;
					anim.SetBool("Crouch", false);
					break;
				}
				if(Main.English){
					showTalkText("Oh My Gosh\n" + getName(no2) + " is Dead!\n");
				}else{
					showTalkText(getName(no2) + "さんが\n死んでる");
				}
				// Claims the body with this character's index so other staff step back.
				Main.chcc[no2].targetedTeacher = no;
				yield return new WaitForSeconds(5f / Main.speed4);
				
				//プレイヤーが引きずっていたら離させる
				Character player = Main.chcc[playerNo];
				// The body is taken out of whichever of the player's two drag slots holds it, and
				// that slot is reset to -1.
				if(player.isDrag == no2){
					player.dragDisConnect(player.isDrag);
					player.isDrag = -1;
				}else if(player.isDrag2 == no2){
					player.dragDisConnect(player.isDrag2);
					player.isDrag2 = -1;
				}
				
				// The nurse (Main.nurseNo) heals any body, and anyone heals type 45 or 47 bodies;
				// yielding on Heal keeps the state from resetting until the revival is done.
				if(Main.nurseNo == no || Main.chcc[no2].type == 45 || Main.chcc[no2].type == 47){
					if(Main.English){
						showTalkText("I heal " + getName(no2));
					}else{
						showTalkText(getName(no2) + "を\n治療しました");
					}
					yield return new WaitForSeconds(1f / Main.speed4);
					yield return StartCoroutine(Heal(no2));
				}else if(Main.chcc[no2] != null && Main.chcc[no2].isDead){
					// targetedTeacher was set to this character's index above, so this backs off only
					// when another character of type 4 has claimed the body since.
					int teacher = Main.chcc[no2].targetedTeacher;
					if(teacher != -1 && teacher != no && Main.chcc[teacher].type == 4){
						showTalkText(Main.English ? "I'll Leave it\n to you" : "まかせる");
						isCrouch = false;
						anim.SetBool("Crouch", false);
					}else if(Main.chcc[no2].skinRender){
						if(Main.English){
							showTalkText("I buried the body.");
						}else{
							showTalkText("死体は\n埋葬しました");
						}
						yield return new WaitForSeconds(6f / Main.speed4);
						Character body = Main.chcc[no2];
						body.targetedTeacher = -1;
						body.skinRender.enabled = false;
						if(body.myHair){
							body.myHair.enabled = false;
						}
						if(body.myHair2){
							body.myHair2.enabled = false;
						}
						if(body.myHair3){
							body.myHair3.enabled = false;
						}
						if(body.myMegane){
							body.myMegane.enabled = false;
						}
						if(body.armBand){
							body.armBand.enabled = false;
						}
						body.isExit = true;
					}
				}
				break;
			}
			// Common exit for every break: resets face and crouch, clears deadNo and murderNo,
			// returns to state 0 and requests a new goal.
			NormalFace();
			isCrouch = false;
			anim.SetBool("Crouch", false);
			deadNo = -1;
			murderNo = -1;
			state = 0;
			newGoalTanomu = true;
		}
		
		//生き返らせる
		private IEnumerator Heal(int no2){
			Character target = Main.chcc[no2];
			// Only a character that is still dead is revived; for a living one nothing changes.
			if(!target.isDead){
				yield break;
			}
			target.isRocked = false;
			target.isIced = false;
			// Types 45, 47, 50 and 54 skip hair setup.
			if(target.type != 45 && target.type != 47 && target.type != 50 && target.type != 54){
				main.setupHair(no2, target.hairNo, target.rev, target.hairColor, target.eyeColor, target.megane, target.cosNo);
			}
			// Index 2 also gets clearMurderNo(2) and its cc re-enabled.
			if(no2 == 2){
				target.clearMurderNo(2);
				if(target.cc){
					target.cc.enabled = true;
				}
			}
			// Oxygen goes back to 100, hp to hpMax, and the murder target and claim are cleared
			// before the ragdoll is restored.
			target.o2 = 100f;
			target.hp = target.hpMax;
			target.murderNo = -1;
			target.targetedTeacher = -1;
			target.restoreRagDoll(no2, true, true);
			if(target.type < 50){
				target.showTalkText(Main.English ? "I'm alive \nonce again!" : "生き返った");
			}
			// Keeps only the yaw, so the revived body stands upright and faces where it lay.
			target.transform.rotation = Quaternion.Euler(0f, target.transform.rotation.eulerAngles.y, 0f);
			if(target.anim != null){
				target.anim.enabled = true;
				target.anim.speed = 1f;
			}
			// The NavMeshAgent stays off after revival; ZombieAttack turns it back on when a
			// zombie needs it.
			if(target.agent != null){
				target.agent.updatePosition = false;
				target.agent.updateRotation = false;
				target.agent.enabled = false;
			}
			target.isDead = false;
			target.isExit = false;
			target.freeze = false;
			target.wait = false;
			if(Main.chcc[2].isDrag == no2){
				Main.chcc[2].isDrag = -1;
			}
			// Index 2 keeps its state unless Main.Auto is set; types 54 and 50 go to states 36 and
			// 22, all others to 0, and then newGoal runs.
			if(no2 != 2 || Main.Auto){
				if(target.type == 54){
					target.state = 36;
				}else if(target.type == 50){
					target.state = 22;
				}else{
					target.state = 0;
				}
				target.newGoal();
			}
			// Reviving the player cancels game over.
			if(no2 == playerNo && Main.isGameOver){
				Main.isGameOver = false;
			}
		}
		
		private void killedVoice(int no2){
			killedVoice(Main.chcc[no2]);
		}
		
		public void killedVoice(Character ch){
			// Types 50 and above play se5; sex 0 picks se3 or se4 with even odds (500 of the 1000
			// values fall below 500); others play se28.
			if(ch.type >= 50){
				ch.playSound(main.se5);
				return;
			}
			if(ch.sex == 0){
				ch.playSound(UnityEngine.Random.Range(0, 1000) < 500 ? main.se3 : main.se4);
			}else{
				ch.playSound(main.se28);
			}
		}
		
		//ゾンビが噛みつく
		private IEnumerator ZombieAttack(int no2){
			// The agent may have been disabled by stateBlood or Heal, so it is turned back on
			// before the bite.
			if(agent && !agent.enabled){
				agent.enabled = true;
				agent.updatePosition = true;
			}
			// The callers bite at under 0.5 units; a victim further than 2.3 units away by now is
			// left alone.
			if(Vector3.Distance(Main.ch[no2].transform.position, transform.position) > 2.3f){
				yield break;
			}
			// The victim is frozen unless it is index 2, and the zombie snaps onto the victim's
			// position.
			if(no2 != 2){
				Main.chcc[no2].freeze = true;
			}
			freeze = true;
			emotion += 10f;
			LookAtNow(no2);
			transform.position = Main.ch[no2].transform.position;
			clearMurderNo(no2);
			killedVoice(no2);
			Main.chcc[no2].splash(Main.chcc[no2].type == 49 ? "joint_Torso" : "Spine");
			anim.SetTrigger("ZomAttack");
			// Faces the victim every frame while the ZomAttack animation plays, then waits 2 s
			// more.
			while(isAnime("ZomAttack")){
				LookAtNow(no2);
				yield return null;
			}
			yield return new WaitForSeconds(2f);
			// If the zombie died during the bite, the victim is unfrozen and nothing more happens.
			if(isDead){
				Main.chcc[no2].freeze = false;
				yield break;
			}
			Main.chcc[no2].splash("Spine");
			Main.chcc[no2].kill(transform.forward, 0f, 0.5f);
			// The player's death flag and game over are undone right away, so the player carries
			// on as a zombie.
			if(no2 == playerNo){
				Main.chcc[no2].isDead = false;
				Main.isGameOver = false;
			}
			transform.position = Main.ch[no2].transform.position;
			LookAtNow(no2);
			Main.chcc[no2].splash("Spine");
			if(type >= 51){
				showTalkText(Main.English ? "Om nom nom nom" : "むしゃむしゃ");
			}
			if(main.caniOS()){
				playSound(main.se15);
			}
			anim.SetBool("Zombie", true);
			anim.SetBool("ZomEat", true);
			anim.SetBool("ZomWalk", false);
			hungry *= 0.5f;
			// Eating lasts 1 + eatTime / speed4; a non-player zombie at speed4 = 2 eats for 1 + 4
			// / 2 = 3 s.
			float eatTime = (no == playerNo) ? 3f : 4f;
			yield return new WaitForSeconds(1f + eatTime / Main.speed4);
			anim.SetBool("Zombie", true);
			anim.SetBool("ZomEat", false);
			anim.SetBool("ZomWalk", false);
			showTalkText("");
			hungry = 0f;
			// The victim is marked alive and its ragdoll restored before the 0.5 s wait and the
			// conversion.
			Main.chcc[no2].isDead = false;
			Main.chcc[no2].restoreRagDoll(no2, true, true);
			yield return new WaitForSeconds(0.5f);
			if(no2 == 2 && Main.chcc[no2].cc){
				Main.chcc[no2].cc.enabled = true;
			}
			makeZombie(no2);
			freeze = false;
		}
		
		private void makeZombie(int no2){
			Character target = Main.chcc[no2];
			// Types 50 and above are already converted, so a second bite changes nothing.
			if(target.type >= 50){
				return;
			}
			if(no2 == playerNo){
				clearMurderNo(playerNo);
			}
			// The animator is reset only for targets flagged isNoRagDoll.
			if(target.isNoRagDoll && target.anim != null){
				target.anim.enabled = true;
				target.anim.SetBool("Aim", false);
				target.anim.SetBool("AimP", false);
				target.anim.SetBool("SitDown", false);
				target.anim.SetBool("SitDown2", false);
				target.anim.SetBool("SitDown3", false);
				target.isCrouch = false;
				target.anim.SetBool("Crouch", false);
				target.anim.SetBool("APPREHENDED", false);
				target.anim.SetFloat("speed", 0f);
				target.anim.SetBool("Zombie", true);
			}
			// Every resulting type is 51 or higher, so the type >= 50 checks elsewhere treat the
			// target as converted.
			switch(target.type){
			case 45:
				target.type = 52;
				break;
			case 47:
				target.type = 53;
				break;
			case 46:
				target.type = 57;
				break;
			case 48:
				target.type = 55;
				break;
			case 49:
				target.type = 56;
				break;
			default:
				target.type = 51;
				break;
			}
			target.hungry = 100f;
			target.urine = 0f;
			target.UpdateStatusName();
			target.showTalkText("");
			// A player-controlled target keeps its state unless Main.Auto is set; others go to
			// state 22 and pick a new goal.
			if(no2 != playerNo || Main.Auto){
				target.state = 22;
				target.goal = null;
				target.newGoal();
			}
			// A target that is still dead stays frozen.
			if(!target.isDead){
				target.freeze = false;
			}
		}
		
		public IEnumerator stateZombie(){
			// A new zombie stands still for 4 s before it hunts.
			isGoal = true;
			speed = 0f;
			yield return new WaitForSeconds(4f);
			
			//日数が進むほどゾンビが速くなる
			float zomSpeedbase = 1f;
			// Speed multiplier by day: on day 7 it is 1.3, so a chase speed of 0.6 to 0.8 becomes
			// 0.78 to 1.04.
			if(main.day >= 12){
				zomSpeedbase *= 1.9f;
			}else if(main.day >= 10){
				zomSpeedbase *= 1.7f;
			}else if(main.day >= 8){
				zomSpeedbase *= 1.5f;
			}else if(main.day >= 6){
				zomSpeedbase *= 1.3f;
			}else if(main.day >= 4){
				zomSpeedbase *= 1.2f;
			}else if(main.day >= 2){
				zomSpeedbase *= 1.1f;
			}
			
			// Targets exclude types 45 and 47, iced or rocked characters, anyone failing lookable
			// with 15, and zomMaster.
			int no2 = GetNearestHuman();
			if(no2 != -1 && (Main.chcc[no2].type == 45 || Main.chcc[no2].type == 47 || Main.chcc[no2].isIced || Main.chcc[no2].isRocked
				|| !lookable(no2, 15f) || zomMaster == no2)){
				no2 = -1;
			}
			if(no2 != -1){
				if(type >= 51){
					showTalkText(Main.English ? "Uuuuunnnngg" : "がおー");
				}
				playSound(main.se21);
				lookTarget = no2;
				this.LookAtTarget(no2);
				lookWeight = 0f;
				goal = null;
				goalNo = no2;
				speed = UnityEngine.Random.Range(0.6f, 0.8f) * zomSpeedbase;
				// Type 51 zombies with clubNo 1 or 2 move 10% faster.
				if(type == 51 && clubNo >= 1 && clubNo <= 2){
					speed *= 1.1f;
				}
			}else{
				showTalkText("");
				goalNo = -1;
				goal = null;
				goalPos = getZombieNextPos(10f);
				speed = 0.5f * zomSpeedbase;
			}
			calcPath();
			// A zero path length is treated as unreachable, so the zombie wanders toward
			// getZombieNextPos(10f) instead.
			if(length == 0){
				showTalkText("");
				goalNo = -1;
				goal = null;
				goalPos = getZombieNextPos(10f);
				speed = 0.5f * zomSpeedbase;
				calcPath();
			}
			isGoal = false;
			isGoal2 = false;
			// searchTimer drops by 0.1 every 0.2 s tick, so a rescan comes after about 60 ticks
			// (12 s), or at once when the target is converted or dead.
			float searchTimer = 6f;
			while(true){
				yield return new WaitForSeconds(0.2f);
				while(!isGoal){
					yield return new WaitForSeconds(0.2f);
					// A bite happens within 0.5 units; break then leaves the chase loop for the
					// idle step.
					if(no2 >= 0 && Main.chcc[no2].type < 50 && Vector3.Distance(transform.position, Main.ch[no2].transform.position) < 0.5f){
						yield return StartCoroutine(ZombieAttack(no2));
						break;
					}
					// With no target and zomMaster within 2 units, the zombie stops by marking
					// itself arrived.
					if(no2 == -1 && zomMaster >= 0 && Vector3.Distance(transform.position, Main.ch[zomMaster].transform.position) < 2f){
						isGoal = true;
						continue;
					}
					searchTimer -= 0.1f;
					bool lost = no2 >= 0 && (Main.chcc[no2].type >= 50 || Main.chcc[no2].isDead);
					if(searchTimer > 0f && !lost){
						continue;
					}
					searchTimer = 6f;
					int no3 = GetNearestHuman();
					if(no3 != -1 && (Main.chcc[no3].type == 45 || Main.chcc[no3].type == 47 || Main.chcc[no3].isIced || Main.chcc[no3].isRocked
						|| zomMaster == no3 || !lookable(no3, 15f))){
						no3 = -1;
					}
					// Before charging a new target, the zombie stands facing it for 2 s.
					if(no3 != -1 && no2 != no3){
						no2 = no3;
						this.LookAtTarget(no2);
						lookTarget = no2;
						lookWeight = 0f;
						speed = 0f;
						yield return new WaitForSeconds(2f);
						if(type >= 51){
							showTalkText(Main.English ? "Uuuuunnnngg" : "がおー");
						}
						speed = UnityEngine.Random.Range(0.6f, 0.8f) * zomSpeedbase;
						if(type == 51 && clubNo >= 1 && clubNo <= 2){
							speed *= 1.1f;
						}
						playSound(main.se21);
						goal = null;
						goalNo = no2;
						calcPath();
						if(length == 0){
							no2 = -1;
							speed = 0.5f * zomSpeedbase;
							goalNo = -1;
							goal = null;
							goalPos = getZombieNextPos(10f);
							calcPath();
						}
					}else{
						//操り主のもとへ戻る
						if(zomMaster >= 0 && goalNo != zomMaster){
							goal = null;
							goalNo = zomMaster;
							calcPath();
							if(length != 0){
								speed = 1f * zomSpeedbase;
								isGoal = false;
								isGoal2 = false;
								continue;
							}
						}
						if(type >= 51){
							showTalkText("");
						}
						no2 = -1;
						speed = 0.5f * zomSpeedbase;
						goalNo = -1;
						goal = null;
						goalPos = getZombieNextPos(10f);
						calcPath();
					}
					isGoal = false;
					isGoal2 = false;
				}
				
				// On arrival it idles 4 s, then scans again.
				personalSpace();
				showTalkText("");
				speed = 0f;
				yield return new WaitForSeconds(4f);
				no2 = GetNearestHuman();
				if(no2 != -1 && (Main.chcc[no2].type == 45 || Main.chcc[no2].type == 47 || Main.chcc[no2].isIced || Main.chcc[no2].isRocked
					|| !lookable(no2, 15f) || zomMaster == no2)){
					no2 = -1;
				}
				if(no2 != -1){
					if(type >= 51){
						showTalkText(Main.English ? "Uuuuunnnngg" : "がおー");
					}
					speed = UnityEngine.Random.Range(0.6f, 0.8f) * zomSpeedbase;
					if(type == 51 && clubNo >= 1 && clubNo <= 2){
						speed *= 1.1f;
					}
					playSound(main.se21);
					goal = null;
					goalNo = no2;
					calcPath();
					if(length == 0){
						speed = 0.5f * zomSpeedbase;
						goal = null;
						goalPos = getZombieNextPos(10f);
						goalNo = -1;
						calcPath();
					}
				}else{
					if(zomMaster >= 0 && goalNo != zomMaster){
						// continue leaves isGoal set, so the chase loop is skipped and the zombie
						// idles in 4 s cycles beside its master.
						if(Vector3.Distance(transform.position, Main.ch[zomMaster].transform.position) < 2f){
							continue;
						}
						goal = null;
						goalNo = zomMaster;
						calcPath();
						if(length != 0){
							// Returns to its master at 2.5 times base speed.
							speed = 2.5f * zomSpeedbase;
							isGoal = false;
							isGoal2 = false;
							continue;
						}
					}
					speed = 0.5f * zomSpeedbase;
					goal = null;
					goalPos = getZombieNextPos(10f);
					goalNo = -1;
					calcPath();
				}
				isGoal = false;
				isGoal2 = false;
			}
		}
		
		public IEnumerator stateZombie2(){
			int no2 = -1;
			// Checks run every 0.4 s of Time.deltaTime rather than fixed waits, and the speed base
			// is 0.8.
			float zomSpeedbase = 0.8f;
			float timer0 = 0.4f;
			goal = null;
			goalNo = -1;
			goalPos = getZombieNextPos(10f);
			isGoal = false;
			isGoal2 = false;
			calcPath();
			speed = 1.1f * zomSpeedbase;
			while(true){
				yield return null;
				timer0 -= Time.deltaTime;
				if(timer0 <= 0f){
					timer0 = 0.4f;
					// After a bite, speed 0 and isGoal push the loop into the idle branch.
					if(no2 != -1 && Main.chcc[no2].type < 50 && Vector3.Distance(transform.position, Main.ch[no2].transform.position) < 0.5f){
						isGoal = true;
						yield return StartCoroutine(ZombieAttack(no2));
						no2 = -1;
						speed = 0f;
						isGoal = true;
					}
					int no3 = GetNearestHuman();
					if(no3 != -1 && (Main.chcc[no3].type == 45 || Main.chcc[no3].type == 47 || Main.chcc[no3].isIced || Main.chcc[no3].isRocked
						|| !lookable(no3, 15f) || zomMaster == no3)){
						no3 = -1;
					}
					if(no3 != -1 && no2 != no3){
						speed = 0f;
						// Before chasing, the zombie pauses for a random 0.5 to 2 s scaled by
						// speed4, then charges at 2.8 × 0.8 = 2.24.
						yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2f) / Main.speed4);
						no2 = no3;
						goal = null;
						goalNo = no2;
						isGoal = false;
						isGoal2 = false;
						calcPath();
						speed = 2.8f * zomSpeedbase;
						playSound(main.se21);
					}
					// With nothing to chase and zomMaster within 2 units, it stays put.
					if(no3 == -1 && no2 == -1 && zomMaster >= 0 && Vector3.Distance(transform.position, Main.ch[zomMaster].transform.position) < 2f){
						isGoal = true;
						continue;
					}
				}
				// Between checks, the zombie acts only after reaching its goal or isGoal2 being
				// set.
				if(!isGoal && !isGoal2){
					continue;
				}
				if(no2 == -1){
					personalSpace();
					speed = 0f;
					// Idles for a random 1 to 4 s, then returns to its master at 2.0 or wanders at
					// 1.2.
					yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f) / Main.speed4);
					if(zomMaster >= 0 && goalNo != zomMaster){
						if(Vector3.Distance(transform.position, Main.ch[zomMaster].transform.position) < 2f){
							continue;
						}
						goal = null;
						goalNo = zomMaster;
						calcPath();
						if(length != 0){
							speed = 2.5f * zomSpeedbase;
							isGoal = false;
							isGoal2 = false;
							continue;
						}
					}
					goal = null;
					goalNo = -1;
					goalPos = getZombieNextPos(10f);
					isGoal = false;
					isGoal2 = false;
					calcPath();
					speed = 1.5f * zomSpeedbase;
				}else{
					// A tracked target is re-planned at each arrival so the path follows it as it
					// moves.
					goal = null;
					goalNo = no2;
					isGoal = false;
					isGoal2 = false;
					calcPath();
					speed = 2.8f * zomSpeedbase;
				}
			}
		}
		
		private IEnumerator stateBlood(Vector3 forward, float attackpower, float delay){
			// Death clears every target index and drops both items.
			emotion -= 100f;
			isGoal = true;
			goal = null;
			goalNo = -1;
			murderNo = -1;
			deadNo = -1;
			reportNo = -1;
			badRumorNo = -1;
			goodRumorNo = -1;
			ItemDrop();
			ItemDrop2();
			// The hip position is captured before the ragdoll takes over, so the blood spawns
			// where the body stood.
			Vector3 pos0 = playerHipmaster.transform.position;
			// The character controller, animator and agent are switched off so they do not move
			// the ragdoll.
			if(cc && cc.enabled){
				cc.enabled = false;
			}
			if(anim && anim.enabled){
				anim.enabled = false;
			}
			if(agent && agent.enabled){
				agent.updatePosition = false;
				agent.updateRotation = false;
				agent.enabled = false;
			}
			// Types 50 and 54 get no talk text and no blood.
			bool talks = type != 50 && type != 54;
			if(talks){
				showTalkText("");
			}
			// The first blood needs the body not iced or rocked; the second one, a frame later,
			// skips that check.
			if(Main.BloodOk && talks && !isIced && !isRocked){
				Instantiate(Resources.Load<GameObject>("Blood"), pos0, Quaternion.identity);
			}
			restoreRagDoll(no, false, false);
			yield return null;
			// The impulse is applied a frame after restoreRagDoll; with forward (0,0,1) and power
			// 4 it is (0,2,4), pushed into both hip and torso.
			Vector3 push = forward * attackpower + Vector3.up * attackpower * 0.5f;
			if(playerHipmaster != null && playerHipmaster.GetComponent<Rigidbody>()){
				playerHipmaster.GetComponent<Rigidbody>().AddForce(push, ForceMode.Impulse);
			}
			if(playerTorso != null && playerTorso.GetComponent<Rigidbody>()){
				playerTorso.GetComponent<Rigidbody>().AddForce(push, ForceMode.Impulse);
			}
			UpdateStatusName();
			if(talks){
				showTalkText("");
			}
			if(Main.BloodOk && talks){
				yield return null;
				Instantiate(Resources.Load<GameObject>("Blood"), pos0, Quaternion.identity);
			}
		}
		
		private IEnumerator stateNoBlood(Vector3 forward, float attackpower, float delay){
			// The same reset as stateBlood, but without disabling the controller, animator or
			// agent and without blood or talk text.
			emotion -= 100f;
			isGoal = true;
			goal = null;
			goalNo = -1;
			murderNo = -1;
			deadNo = -1;
			goodRumorNo = -1;
			badRumorNo = -1;
			reportNo = -1;
			ItemDrop();
			ItemDrop2();
			restoreRagDoll(no, false, false);
			yield return null;
			Vector3 push = forward * attackpower + Vector3.up * attackpower * 0.5f;
			if(playerHipmaster != null && playerHipmaster.GetComponent<Rigidbody>()){
				playerHipmaster.GetComponent<Rigidbody>().AddForce(push, ForceMode.Impulse);
			}
			if(playerTorso != null && playerTorso.GetComponent<Rigidbody>()){
				playerTorso.GetComponent<Rigidbody>().AddForce(push, ForceMode.Impulse);
			}
		}
		
}
}
