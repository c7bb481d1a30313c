/*
 * Runs the per-frame update of the player-controlled character and shows its feedback. Player
 * re-enables hair, then runs a block gated by timerFast. That block refreshes the status line
 * through playerStatusUpdate and parents nearby people to krutil, or releases them, through
 * rideNearHuman and getoffNearHuman. Next a downward raycast sets isGround and attaches the
 * character to named vehicles or animals. Outside Auto mode, Player2 handles input before hunger,
 * swimming and footstep sound are updated. EmotionMarkMoving is a coroutine that bounces one of
 * three mood icons and then restores the face and the conversation; the lift helpers measure from
 * index 2 of Main.ch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


namespace Yandere {
public partial class Character : MonoBehaviour {

	/// <summary>
	/// Bounces one mood icon for 7 cycles of 20 frames, 140 frames in all, then hides it. Any name
	/// other than Smile or Namida shows the Warn icon.
	/// </summary>
	private IEnumerator EmotionMarkMoving(string name, int no2) {
		if (type >= 50) {
			yield break;
		}

		if (SmileImage == null) {
			yield break;
		}

		if (NamidaImage == null) {
			yield break;
		}

		if (WarnImage == null) {
			yield break;
		}

		// Calling again with the mark that is already showing exits here, so a running bounce is
		// not restarted or stacked with a second one.
		if (name == "Smile" && SmileImage.enabled) {
			yield break;
		}

		if (name == "Namida" && NamidaImage.enabled) {
			yield break;
		}

		if (name == "Warn" && WarnImage.enabled) {
			yield break;
		}

		// Only one icon is visible at a time, so all three are hidden before the chosen one is
		// enabled.
		SmileImage.enabled = false;
		NamidaImage.enabled = false;
		WarnImage.enabled = false;

		Transform rec;
		if (name == "Smile") {
			SmileImage.enabled = true;
			rec = SmileImage.transform;
		} else if (name == "Namida") {
			NamidaImage.enabled = true;
			rec = NamidaImage.transform;
		} else {
			WarnImage.enabled = true;
			rec = WarnImage.transform;
		}

		Vector3 pos = rec.localPosition;
		float speed = 10f;

		for (int j=0;j<7;j++) {
		// The fraction i/speed runs 0, 0.1 … 0.9, so each half-cycle lasts 10 frames and stops
		// just short of its end point. The reset to pos after the down half closes that gap.
		for (int i=0;i<speed;i++) {
			// The icon's transform can be destroyed while the coroutine waits between frames, so
			// it is checked before every write.
			if (rec == null) {
				yield break;
			}
			rec.localPosition = Vector3.Slerp(pos, pos + Vector3.up * 2f, i/speed);
			yield return null;
		}
		for (int i=0;i<speed;i++) {
			if (rec == null) {
				yield break;
			}
			rec.localPosition = Vector3.Slerp(pos + Vector3.up * 2f, pos, i/speed);
			yield return null;
		}
			if (rec == null) {
				yield break;
			}
			rec.localPosition = pos;
		}

		SmileImage.enabled = false;
		NamidaImage.enabled = false;
		WarnImage.enabled = false;

		// After a Warn mark the face is left as it is; the other marks return it to NormalFace.
		if (name != "Warn") {
			NormalFace();
		}
		// Five seconds after the icon hides, an ongoing conversation is ended, and a new goal is
		// chosen unless state is 35.
		yield return new WaitForSeconds(5f);
		if (isCommunicate) {
			stopTalkingEachOther();
			if (state != 35) newGoal();
		}
	}

	/// <summary>
	/// Writes one status line only for the player's own character. Zombies (type 50 and above) get
	/// emotion, HP/hpMax and hunger; humans get a line chosen by held item plus a movement suffix.
	/// </summary>
	private void playerStatusUpdate() {
		if (no != playerNo) {
			return;
		}
		if (StatusText2 == null) {
			return;
		}

		if (type >= 50) {
			if (Main.English) {
				StatusText2.text = string.Format("Emotion{2:f1} HP{1:f0}/{3:f0} Hungry{0:f0} ", hungry, hp, emotion, hpMax);
			} else {
				StatusText2.text = string.Format("感情{2:f1} HP{1:f0}/{3:f0} 空腹{0:f0} ", hungry, hp, emotion, hpMax);
			}
			if (Main.vr == 1 || main.UImode > 0) {
				StatusText2.text = string.Empty;
			}
			return;
		}
		string moveState = string.Empty;

		// While jumping, the suffix gives the height above y = 0, for example y = 3.25 shows
		// "3.3m".
		if (isJump) {
			if (Main.English) {
				moveState = " Altitude" + (1f*transform.position.y).ToString("0.0") + "m";
			} else {
				moveState = " 高度" + (1f*transform.position.y).ToString("0.0") + "m";
			}
		}

		if (isMobile) {
			// Vehicle kind 4 replaces the jump text with its MobileCC height. Every vehicle then
			// appends 10 × speed as km/h, so speed 3.5 reads 35.0km/h.
			if (mobileNo == 4) {
				if (Main.English) {
					moveState = " Alt." + (1f*MobileCC.transform.position.y).ToString("0.0") + "m";
				} else {
					moveState = " 高度" + (1f*MobileCC.transform.position.y).ToString("0.0") + "m";
				}
			}
			moveState += " SPEED" + (10f*speed).ToString("0.0") + "km/h";
		}
		if (isSki) {
			// The ski reading is the rigidbody speed × 3, so 10 units per second reads 30.0km/h.
			moveState += " SPEED" + (10f*skiRb.velocity.magnitude*0.3f).ToString("0.0") + "km/h";
		}

		if (Main.Spanish) {
			if (holdItem != null && holdItem.name == "ThrowingKnife") {
				// The Spanish and English lines show money / 100 with a dollar sign, so 1250 reads
				// $12.5. The Japanese lines print the raw value, 1250円.
				StatusText2.text = string.Format("Knife{1} HP{3:f1} ${2:f1} Eval{0:f1}", this.AVGEval, main.zanKnife, this.money/100f, this.hp) + moveState;
			} else if (holdItem != null && holdItem.name == "Wand") {
				StatusText2.text = string.Format("MP{1:f1} HP{3:f1} ${2:f1} Eval{0:f1}", this.AVGEval, this.mp, this.money/100f, this.hp) + moveState;
			} else if (holdItem != null && holdItem.name == "bow") {
				StatusText2.text = string.Format("Arrow{1} HP{3:f1} ${2:f1} Eval{0:f1}", this.AVGEval, main.zanKnife, this.money/100f, this.hp) + moveState;
			} else if (isAimWeapon()) {
				StatusText2.text = string.Format("Arma{1}/{2} HP{4:f1} ${3:f1} ", this.AVGEval, this.reload, this.magazine, this.money/100f, this.hp) + moveState;
			} else {
				StatusText2.text = string.Format("HP{2:f1} Hungry{3:f1} ${1:f1} Eval{0:f1}", this.AVGEval, this.money/100f, this.hp, this.hungry) + moveState;
			}
		} else if (Main.English) {
			if (holdItem != null && holdItem.name == "ThrowingKnife") {
				StatusText2.text = string.Format("Knife{1} HP{3:f1} ${2:f1} Eval{0:f1}", this.AVGEval, main.zanKnife, this.money/100f, this.hp) + moveState;
			} else if (holdItem != null && holdItem.name == "Wand") {
				StatusText2.text = string.Format("MP{1:f1} HP{3:f1} ${2:f1} Eval{0:f1}", this.AVGEval, this.mp, this.money/100f, this.hp) + moveState;
			} else if (holdItem != null && holdItem.name == "bow") {
				StatusText2.text = string.Format("Arrow{1} HP{3:f1} ${2:f1} Eval{0:f1}", this.AVGEval, main.zanKnife, this.money/100f, this.hp) + moveState;
			} else if (isAimWeapon()) {
				StatusText2.text = string.Format("Gun{1}/{2} HP{4:f1} ${3:f1} Eval{0:f1}", this.AVGEval, this.reload, this.magazine, this.money/100f, this.hp) + moveState;
			} else {
				StatusText2.text = string.Format("HP{2:f1} Hungry{3:f1} ${1:f1} Eval{0:f1}", this.AVGEval, this.money/100f, this.hp, this.hungry) + moveState;
			}
		} else {
			if (holdItem != null && holdItem.name == "ThrowingKnife") {
				StatusText2.text = string.Format("残ナイフ{1} HP{3:f1} {2}円 評判{0:f1}", this.AVGEval, main.zanKnife, this.money, this.hp) + moveState;
			} else if (holdItem != null && holdItem.name == "Wand") {
				StatusText2.text = string.Format("MP{1:f1} HP{3:f1} {2}円 評判{0:f1}", this.AVGEval, this.mp, this.money, this.hp) + moveState;
			} else if (holdItem != null && holdItem.name == "bow") {
				StatusText2.text = string.Format("残矢{1} HP{3:f1} {2}円 評判{0:f1}", this.AVGEval, main.zanKnife, this.money, this.hp) + moveState;
			} else if (isAimWeapon()) {
				StatusText2.text = string.Format("残弾{1}/{2} HP{4:f1} {3}円 評判{0:f1}", this.AVGEval, this.reload, this.magazine, this.money, this.hp) + moveState;
			} else {
				StatusText2.text = string.Format("HP{2:f1} 空腹{3:f1} {1}円 評判{0:f1}", this.AVGEval, this.money, this.hp, this.hungry) + moveState;
			}
		}

		// During at-bat with a pitcher assigned, balls, strikes, outs and home runs are appended.
		if (main.inBatterBox && main.pitcherNo >= 0) {
			StatusText2.text += " B" + main.unfairBall + "S" + main.strikeBall + "O" + main.outCount + " HR" + main.homeRun;
		}

		// In VR or any UImode above 0, the text built above is blanked, so the line never shows
		// there.
		if (Main.vr == 1 || main.UImode > 0) {
			StatusText2.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Parents every awake, living, present, non-ragdoll character within 5 units of character 2 to
	/// parent, except character 2 and the one it carries. Each is set waiting and placed at a
	/// random x and z in [-1, 1] at character 2's local height.
	/// </summary>
	private void rideNearHuman(GameObject parent) {
		for (int i=0;i<Main.chcc.Count;i++) {
			if (Main.ch[i] == null) {
				continue;
			}
			if (i == 2) {
				continue;
			}
			if (Main.chcc[i].isDead || Main.chcc[i].isExit || Main.chcc[i].isSleep) {
				continue;
			}
			if (!Main.chcc[i].isNoRagDoll) {
				continue;
			}
			if (Main.chcc[2].isDakko == i) {
				continue;
			}
			float distance = Vector3.Distance(Main.ch[2].transform.position, Main.ch[i].transform.position);
			if (distance < 5f) {
				Main.chcc[i].wait = true;
				Main.ch[i].transform.SetParent(parent.transform);
				Vector3 vec = new Vector3(UnityEngine.Random.Range(-1f, 1f), Main.chcc[2].transform.localPosition.y, UnityEngine.Random.Range(-1f, 1f));
				Main.ch[i].transform.localPosition = Vector3.zero + vec;
				Main.chcc[i].personalSpace();
			}
		}
	}

	/// <summary>
	/// Undoes rideNearHuman, but only for characters still waiting, still parented to this same
	/// parent and within 5 units of character 2; others stay attached.
	/// </summary>
	private void getoffNearHuman(GameObject parent) {
		for (int i=0;i<Main.chcc.Count;i++) {
			if (Main.ch[i] == null) {
				continue;
			}
			if (i == 2) {
				continue;
			}
			if (Main.chcc[i].isDead || Main.chcc[i].isExit || Main.chcc[i].isSleep) {
				continue;
			}
			if (!Main.chcc[i].isNoRagDoll) {
				continue;
			}
			if (Main.chcc[2].isDakko == i) {
				continue;
			}
			if (Main.chcc[i].wait && Main.ch[i].transform.parent == parent.transform) {
				float distance = Vector3.Distance(Main.ch[2].transform.position, Main.ch[i].transform.position);
				if (distance < 5f) {
					Main.chcc[i].wait = false;
					Main.ch[i].transform.parent = null;
				}
			}
		}
	}

	/// <summary>
	/// Per-frame entry for the player. The order matters: game over returns before the action texts
	/// are cleared and before any movement or input.
	/// </summary>
	private void Player() {
		if (myHair && !myHair.enabled) {
			myHair.enabled = true;
		}
		
		if (myHair2 && !myHair2.enabled) {
			myHair2.enabled = true;
		}
		
		if (myHair3 && !myHair3.enabled) {
			myHair3.enabled = true;
		}

		if (!isAimWeapon()) {
			gunLine(Vector3.zero, Vector3.zero);
		}

		BaloonUpdate();

		if (Main.isGameOver) {
			GameOver();
			return;
		}
		showActionText(string.Empty);
		showActionText1(string.Empty);
		showActionText2(string.Empty);
		showActionStatic(string.Empty);

		// This block runs while timerFast is zero or below. It sets timerFast back to 0.3 only
		// outside Auto mode, so in Auto mode the value is not reset here.
		if (timerFast <= 0) {
			if (!Main.Auto) {
				timerFast = 0.3f;
			}

			// The same object in both hands is kept only in the main slot; the second slot is
			// emptied and isItemHave2 is set to -1.
			if (holdItem != null && holdItem == holdItem2) {
				holdItem2 = null;
				isItemHave2 = -1;
			}

			// The cart sits lower, at local y -1.79, only when both inPool and inWater are set;
			// otherwise it stays at -0.019.
			if (holdItem != null && holdItem.name == "cart") {
				if (inPool && inWater) {
					holdItem.transform.localPosition = new Vector3(holdItem.transform.localPosition.x, -1.79f, holdItem.transform.localPosition.z);
				} else {
					holdItem.transform.localPosition = new Vector3(holdItem.transform.localPosition.x, -0.019f, holdItem.transform.localPosition.z);
				}
			}
	
			UpdateStatusName();
			
			// The mirror camera is active only while inWomensToilet is set, and SetActive is
			// called only when the state differs.
			if (!this.inWomensToilet && mirrorCamera.active) {
				mirrorCamera.SetActive(false);
			}
			
			if (this.inWomensToilet && !mirrorCamera.active) {
				mirrorCamera.SetActive(true);
			}
			
			updateKasa();
			informationUpdate();

			if (type == 0) {
				lookableNearestNo = GetNearestAll();
				ZombieModeCheck();
				playerStatusUpdate();
			} else if (type == 51) {
				if (Fukidasi.active) {
					fukidasi.text = string.Empty;
					Fukidasi.SetActive(false);
				}
				if (Main.Spanish) {
					StatusText2.text = string.Format("Emotion{2:f1} HP{1:f0}/{3:f0} Hambre{0:f0} ", hungry, hp, emotion, hpMax);
				} else if (Main.English) {
					StatusText2.text = string.Format("Emotion{2:f1} HP{1:f0}/{3:f0} Hungry{0:f0} ", hungry, hp, emotion, hpMax);
				} else {
					StatusText2.text = string.Format("感情{2:f1} HP{1:f0}/{3:f0} 空腹{0:f0} ", hungry, hp, emotion, hpMax);
				}
			}

			// The lift check uses character 2's distance, with a 2-unit threshold on both sides.
			// At exactly 2 neither branch runs, and boarding is skipped while jumping.
			float distanceLift = Vector3.Distance(Main.ch[2].transform.position, main.krutil.transform.position);
			if (distanceLift < 2f && !main.inKrutil && !isJump) {
				transform.SetParent(main.krutil.transform);
				rideNearHuman(main.krutil);
				main.inKrutil = true;
			} else if (distanceLift > 2f && main.inKrutil) {
				// The player is unparented before getoffNearHuman runs, which releases only the
				// others still attached to krutil.
				transform.parent = null;
				main.inKrutil = false;
				getoffNearHuman(main.krutil);
			}
		}
		
		if (main.inKrutil) {
			main.stopSound2();
			main.krutil.transform.Rotate(new Vector3(0,0,1), Time.deltaTime * 70f);
		}
		// isGround is cleared each frame and set again only by a grounded cc or a ray hit under
		// 0.1 units. It stays false on vehicles and skis.
		isGround = false;
		if (!isMobile && !isSki) {
			if (cc != null && cc.enabled && cc.isGrounded) {
				isGround = true;
			}
			// The ray reaches 10 units against layer mask 1. The shadow is placed 0.01 above the
			// hit point.
			if (Physics.Raycast(transform.position, Vector3.down, out hit, 10.0f, 1)) {
				main.shadow.transform.position = hit.point + Vector3.up * 0.01f;
				if (hit.distance < 0.1f) {
					isGround = true;
				}
				// Standing on Tram, bus or goat parents the character to that collider, but only
				// when it has no parent yet. The goat also forces Seiza.
				if (hit.collider.name == "Tram") {
					if (transform.parent == null) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
					}
				} else if (hit.collider.name == "bus") {
					if (transform.parent == null) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
					}
				} else if (hit.collider.name == "goat") {
					if (transform.parent == null) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
						anim.CrossFade("Seiza", 0f);
					}
				} else if (hit.collider.name == "Shark") {						
					// Sea animals are ridden only when neither hand holds that object, so carrying
					// one does not mount it.
					if (transform.parent == null && holdItem != hit.transform.gameObject && holdItem2 != hit.transform.gameObject) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
						anim.CrossFade("Seiza", 0f);
					}
				} else if (hit.collider.name == "Orca") {						
					if (transform.parent == null && holdItem != hit.transform.gameObject && holdItem2 != hit.transform.gameObject) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
						anim.CrossFade("Seiza", 0f);
					}
				} else if (hit.collider.name == "Dolphin") {						
					if (transform.parent == null && holdItem != hit.transform.gameObject && holdItem2 != hit.transform.gameObject) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
						anim.CrossFade("Seiza", 0f);
					}
				} else if (hit.collider.name == "Turtle") {						
					if (transform.parent == null && holdItem != hit.transform.gameObject && holdItem2 != hit.transform.gameObject) {
						isBus = true;
						busName = hit.collider.name;
						transform.SetParent(hit.collider.transform);
						anim.CrossFade("Seiza", 0f);
					}
				} else {
					// Any other surface under the ray ends a ride. If the ray hits nothing within
					// 10 units, the ride is kept.
					if (isBus) {
						isBus = false;
						transform.parent = null;
					}
				}
			}
		}
		
		if (Main.Auto) {
			if (informationWindow) {
				if (informationNo >= 0) {
					information(informationNo);
				}
			}
		} else {
			if (freeze) {
				main.stopSound2();
				return;
			}
			// state is set to 0 for the player each frame before the pee check and input.
			state = 0;
			if (!wait && urine >= 100f && type < 50) {
				StartCoroutine(statePee());
				return;
			}
			// Player2 runs before the joypad clicks are cleared, so each click is read in the
			// frame it arrives and not again.
			Player2();
			main._joypadA.onClicked = false;
			main._joypadB.onClicked = false;
			main._joypadX.onClicked = false;
			main._joypadY.onClicked = false;
			main._joypadL.onClicked = false;
			main._joypadR.onClicked = false;
			if (wait) {
				anim.SetFloat("speed", 0f);
				main.stopSound2();
				return;
			}
			if (isCommunicate) {
				main.stopSound2();
				return;
			}
			// Moving drains power at 0.3 × speed and raises hunger at 0.05 × speed per second.
			// Once hungry reaches 40, hunger rises at twice that rate while main.datetime is
			// within 39600–43200 or 64800–68400.
			power -= speed * Time.deltaTime * 0.3f;
			hungry += speed * Time.deltaTime * 0.05f;
			if (hungry >= 40f && main.datetime >= 39600f && main.datetime <= 43200f) {
				hungry += speed * Time.deltaTime * 0.05f;
			}
			if (hungry >= 40f && main.datetime >= 64800f && main.datetime <= 68400f) {
				hungry += speed * Time.deltaTime * 0.05f;
			}
			if (!this.isMobile && !this.isSki && transform.parent == null) {
				// In the region z < -210 and y ≤ -1.2, or while isSwim is set, a speed of 2 or
				// more swims and is cut to 0.4 of its value, so 3 becomes 1.2. Slower speeds in
				// that region use FlyMove 1.
				if ((this.isSwim || (transform.position.z < -210f && transform.position.y <= -1.2f)) && speed >= 2f) {
					anim.SetInteger("FlyMove", 0);
					anim.SetBool("Swim", true);
					speed *= 0.4f;
				} else if (transform.position.z < -210f && transform.position.y <= -1.2f && speed < 2f) {
					anim.SetBool("Swim", false);
					anim.SetInteger("FlyMove", 1);
				} else {
					anim.SetBool("Swim", false);
				}
				if (speed > 0f && speed <= 2.5f) {
					// Footstep sound switches only when the band changes, so the loop is not
					// restarted every frame. Walking pitch is 0.9 + speed/10 (1.1 at speed 2), and
					// running pitch is 0.4 + speed/10 (0.7 at speed 3).
					if (Main.footStep != 1) {
						Main.footStep = 1;
						main.stopSound2();
						main.audioSource2.pitch = 0.9f + speed / 10f;
						main.playSoundLoop2(main.se31);
					}
				}
				
				if (speed > 2.5f) {
					if (Main.footStep != 2) {
						Main.footStep = 2;
						main.stopSound2();
						main.audioSource2.pitch = 0.4f + speed / 10f;
						main.playSoundLoop2(main.se14);
					}
				}
				if (speed <= 0f || this.isJump || !this.isGround || this.isSwim) {
					if (Main.footStep > 0) {
						main.stopSound2();
						Main.footStep = 0;
					}
				}
				// Below y = -1.5 beyond z = -200, upspeed is set to 1.
				if (transform.position.z < -200f) {
					if (transform.position.y < -1.5f) {
						upspeed = 1f;
					}
				}
			}
		}
	}
}
}
