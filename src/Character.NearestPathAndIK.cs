/*
 * Helpers for one character, indexed by `no` into the parallel lists `Main.ch` (GameObjects) and
 * `Main.chcc` (Character components). They pick a nearby character by filter, distance, facing and
 * line of sight; build a NavMesh path into `path`, `index`, `length` and `NextPos`; claim seats in
 * `Main.FreeSeats`; and set UI and balloon text translated through `main.TL`. `stateCheckUpdate`
 * switches idle characters to a seated state during fixed clock windows. `OnAnimatorIK` runs in
 * the Animator IK pass and, in a fixed order, overrides body position, places hands and feet,
 * drives the aiming crosshairs and sets the head look-at. Two coroutines finish NPC setup one
 * frame after they are started.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		/// <summary>
		/// Sets `main.isZombie` to true and stops at the first living other character with type 50
		/// or above that is less than 3 units away vertically and less than 20 units away
		/// horizontally. The height is measured first, then `zomPos.y` is replaced by this
		/// character's height so only ground distance counts. For example, a zombie at (10, 1, 0)
		/// seen from the origin gives H = 1 and disi = 10, so the flag is set. If no such character
		/// is found, the flag stays false.
		/// </summary>
		void ZombieModeCheck() {
			main.isZombie = false;
			for (int i = 0; i < Main.ch.Count; i++) {
				if (no == i || Main.ch [i] == null) {
					continue;
				}
				Character cc2 = Main.chcc [i];
				if (cc2.isDead == false) {
					if (cc2.type >= 50) {
						Vector3 zomPos = Main.ch [i].transform.position;
						float H = Mathf.Abs (zomPos.y - transform.position.y);
						zomPos.y = transform.position.y;
						float disi = Vector3.Distance (transform.position, zomPos);
						if (H < 3f && disi < 20f) {
							main.isZombie = true;
							return;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// The wrappers pass filter codes to GetNearest0: 0 any living, 1 dead only, 2 living
		/// teacher, 3 living with type below 50, 4 living with type 50 or above, 5 living on a
		/// mobile, 6 dead with type below 50, 7 living or dead.
		/// </summary>
		int GetNearest ()
		{
			return GetNearest0 (0);
		}
	
		int GetNearestDead ()
		{
			return GetNearest0 (1);
		}
	
		int GetNearestTeacher ()
		{
			return GetNearest0 (2);
		}
	
		int GetNearestHumanDead ()
		{
			return GetNearest0 (6);
		}
	
		int GetNearestHuman ()
		{
			return GetNearest0 (3);
		}
	
		int GetNearestZombie ()
		{
			return GetNearest0 (4);
		}
	
		int GetNearestMobile ()
		{
			return GetNearest0 (5);
		}
	
		int GetNearestAll ()
		{
			return GetNearest0 (7);
		}
	
		/// <summary>
		/// Returns an index into `Main.ch`, or -1 if no candidate passes. Except for character 2,
		/// codes 2, 3 and 4 first reuse `lookableNearestNo` when that character still matches the
		/// filter. That shortcut skips the distance, facing and sight tests below.
		/// </summary>
		int GetNearest0 (int type)
		{
			if (no != 2) {
				if (type == 2 && lookableNearestNo != -1 && Main.chcc [lookableNearestNo] != null
				  && isTeacher (Main.chcc [lookableNearestNo].type)) {
					return lookableNearestNo;
				}
				if (type == 3 && lookableNearestNo != -1 && Main.chcc [lookableNearestNo] != null 
					&& Main.chcc [lookableNearestNo].type < 50) {
					return lookableNearestNo;
				}
				if (type == 4 && lookableNearestNo != -1 && Main.chcc [lookableNearestNo] != null 
					&& Main.chcc [lookableNearestNo].type >= 50) {
					return lookableNearestNo;
				}
			}
			// Starting at 999 means candidates at 999 units or farther can never be returned.
			float MIN = 999f;
			int ret = -1;
			for (int i = 0; i < Main.ch.Count; i++) {
				if (no == i || Main.ch [i] == null) {
					continue;
				}
				Character cc2 = Main.chcc [i];
				if (cc2.isExit) {
					continue;
				}
				if (cc2.playerHead == null) {
					continue;
				}
				// These skip a character whose `isDakko`, `isDrag` or `isDrag2` holds its own
				// index.
				if (Main.chcc [i].isDakko == i) {
					continue;
				}
				if (Main.chcc [i].isDrag == i) {
					continue;
				}
				if (Main.chcc [i].isDrag2 == i) {
					continue;
				}
				// Dead characters are dropped for every code except 1, 6 and 7.
				if (type != 1 && type != 6 && type != 7 && cc2.isDead) {
					continue;
				}
				if (type == 1 && cc2.isDead == false) {
					continue;
				}
				if (type == 2 && isTeacher (cc2.type) == false) {
					continue;
				}
				if (type == 3 && cc2.type >= 50) {
					continue;
				}
				if (type == 4 && cc2.type < 50) {
					continue;
				}
				if (type == 5 && !cc2.isMobile) {
					continue;
				}
				if (type == 6 && !cc2.isDead) {
					continue;
				}
				if (type == 6 && cc2.type >= 50) {
					continue;
				}
				// The distance is checked against MIN before the 0.95 discount. Only after that
				// does a character not at its goal get a head start. For example, a seated
				// candidate at 2.0 loses to a walking one at 2.05, which counts as 1.9475.
				float dis = getDistance (i);
				if (dis >= MIN) {
					continue;
				}
				if (cc2.isGoal == false) {
					dis *= 0.95f;
				}
				// The facing test uses thresholds that depend on distance: beyond 3 units a
				// `getDot` value below -0.2 rejects the candidate, and from 0.2 to 3 units a value
				// below -0.4 rejects it. Within 0.2 units facing is not tested.
				float dot = getDot (i);
				if (dis > 3f && dot < -0.2f) {
					continue;
				}
				if (dis > 0.2f && dis < 3f && dot < -0.4f) {
					continue;
				}
				// Within 1.5 units a candidate is accepted without a sight check. Farther ones
				// need this character's `playerHead` and an unblocked linecast between the two
				// heads on layer mask 1, the Default layer.
				if (dis < MIN && dis < 1.5f) {
					MIN = dis;
					ret = i;
				}
				else if (dis < MIN && playerHead
                  && !Physics.Linecast (playerHead.transform.position, cc2.playerHead.transform.position, out hit, 1)) {
					MIN = dis;
					ret = i;
				}
			}
			return ret;
		}
	
		/// <summary>
		/// Writes the route into `path`, resets `index` to 1 because corner 0 is the start
		/// position, and sets `NextPos` to the first corner to walk to. The NavMeshAgent is
		/// switched on while the path is computed and switched off again afterwards.
		/// </summary>
		void calcPath ()
		{
			if (agent && agent.enabled == false) {
				agent.enabled = true;
				agent.updatePosition = true;
				agent.updateRotation = true;
			}
			// When a character index is the target, its GameObject becomes `goal`. While `goal` is
			// set, its current position is reread on every call, so a moving target is followed.
			if (goalNo >= 0 && goal == null && Main.ch [goalNo] != null) {
				goal = Main.ch [goalNo];
				goalPos = goal.transform.position;
			}
			if (goal != null) {
				goalPos = goal.transform.position;
			}
			goalPos += goalBias;
			NavMeshHit navHit = new NavMeshHit();
			// Snaps the goal onto the NavMesh using growing search radii 0.1, 0.4, 0.7, 1.0, 1.3,
			// 1.6 and 1.9, stopping at the first hit. If none hits, goalPos is left unsnapped.
			for (float i = 0.1f; i < 2f; i += 0.3f) {
				if (NavMesh.SamplePosition (goalPos, out navHit, i, -1)) {
					goalPos = navHit.position;
					break;
				}					
			}
		
			NavMesh.CalculatePath (transform.position, goalPos, -1, path);
			// When following a character and no corners were found, it retries once with the goal
			// height set to this character's own height.
			if (goalNo >= 0 && path.corners.Length <= 0) {
				goalPos.y = transform.position.y;
				NavMesh.CalculatePath (transform.position, goalPos, -1, path);				
			}
			updateBiasPath (0.5f);
			index = 1;
			length = path.corners.Length;
			if (agent.enabled) {
				agent.enabled = false;
			}
			// `NextPos` stays at zero when the path has fewer than two corners, for example when
			// no route exists.
			NextPos = Vector3.zero;
			if (path.corners.Length >= 2) {
				NextPos = path.corners [1];			
			}
		}

		void updateBiasPath (float dis)
		{
			NavMeshHit a;
		}

		/// <summary>
		/// Reads the cached `_stateInfo` instead of querying the Animator, so the answer is only as
		/// fresh as that field.
		/// </summary>
		public bool isAnime(string name) {
			return _stateInfo.IsName (name);
		}

		/// <summary>
		/// Same as isAnime, but reads the cached transition info.
		/// </summary>
		bool isAnimeTransit(string name) {
			return _transitionInfo.IsName (name);
		}

		/// <summary>
		/// Tries up to ten times the seat count at random to find a free seat, marked -1 in
		/// `Main.FreeSeats`. `Random.Range` with an int excludes the upper bound, so indices 0 to
		/// 10 are drawn, or 0 to 30 in state 16. The arrays must be at least that long. On a hit it
		/// claims the seat with `no` and marks it not yet sat in. If every try fails, the goal
		/// falls back to the character's own desk.
		/// </summary>
		void getSeat ()
		{
			int rand0 = 10;
			if (state == 16) {
				rand0 = 30;
			}
			goal = null;
			for (int i = 0; i < Main.FreeSeats.Length * 10; i++) {
				int rand = Random.Range (0, rand0 + 1);
				if (Main.FreeSeats [rand] == -1) {
					goal = GameObject.Find ("/School/FreeSeat/Chair (" + rand + ")");
					Main.FreeSeats [rand] = no;
					Main.sittingSeat [rand] = -1;
					return;
				}
			}
			goal = getMyDesk (no);
		}

		/// <summary>
		/// Marks every seat claimed by this character as occupied. This pairs with getSeat's claim
		/// once the character sits.
		/// </summary>
		void updateSeat ()
		{
			for (int i = 0; i < Main.FreeSeats.Length; i++) {
				if (Main.FreeSeats [i] == no) {
					Main.sittingSeat [i] = no;
				}
			}
		}
	
	
		/// <summary>
		/// The four text setters compare the raw, untranslated text with the last one shown.
		/// Translation and assignment happen only when the text changes.
		/// </summary>
		void showActionText (string text)
		{
			if (text != preAction) {
				ActionText.text = main.TL (text);
				preAction = text;
			}
		}
	
		void showActionText1 (string text)
		{
			if (text != preAction1) {
				ActionText1.text = main.TL (text);
				preAction1 = text;
			}
		}
	
		void showActionText2 (string text)
		{
			if (text != preAction2) {
				ActionText2.text = main.TL (text);
				preAction2 = text;
			}
		}
	
		void showActionStatic (string text)
		{
			if (text != preActionStatic) {
				ActionStatic.text = main.TL (text);
				preActionStatic = text;
			}
		}
	
		/// <summary>
		/// Characters of type 50 never show a balloon. An empty string hides it. Any other text
		/// shows it with a 40 timer, or 8 for the player.
		/// </summary>
		public void showTalkText (string text)
		{
			if (type == 50) {
				return;
			}
			if (FukidasiImage == null) {
				return;
			}
			if (text == string.Empty) {
				FukidasiImage.enabled = false;
				fukidasi.text = text;
				Fukidasi.SetActive (false);
				return;
			}
			text = main.TL (text);
			Fukidasi.SetActive (true);
			fukidasi.text = text;
			FukidasiImage.enabled = true;
			ballonTalkTimer = 40f;
			if (no == playerNo) {
				ballonTalkTimer = 8f;
			}
		}
	
		/// <summary>
		/// An empty string clears the message without touching `mesTimer`. Other text sets the
		/// timer to 11.
		/// </summary>
		public void showMessage (string text)
		{
			if (main == null) {
				return;
			}
			if (text == string.Empty) {
				gameMessage.text = string.Empty;
				return;
			}
			gameMessage.text = main.TL (text);
			if (text != string.Empty) {
				mesTimer = 11f;
			}
		}
	
		
	
		/// <summary>
		/// Types 1 to 5 and type 45 count as teachers.
		/// </summary>
		bool isTeacher (int type0)
		{
			if (type0 >= 1 && type0 <= 5) {
				return true;
			}
			if (type0 == 45) {
				return true;
			}
			return false;
		}
	
		/// <summary>
		/// `main.datetime` is compared against hour times 3600, which makes the windows the first
		/// 30 minutes of hours 8, 9, 10, 11, 13 and 14. For example, 10 × 3600 + 900 falls in the
		/// 10 o'clock window. Only a character in state 0 with type 0 or 1 moves to state 11 here.
		/// </summary>
		void stateCheckUpdate ()
		{
			int shop = -1;
			if (main.datetime >= (8 * 3600) + 0 && main.datetime < 8 * 3600 + 30 * 60) {
				shop = 1;
			}
			if (main.datetime >= (9 * 3600) + 0 && main.datetime < 9 * 3600 + 30 * 60) {
				shop = 1;
			}
			if (main.datetime >= 10 * 3600 && main.datetime < 10 * 3600 + 30 * 60) {
				shop = 1;
			}
			if (main.datetime >= 11 * 3600 && main.datetime < 11 * 3600 + 30 * 60) {
				shop = 1;
			}
			if (main.datetime >= 13 * 3600 && main.datetime < 13 * 3600 + 30 * 60) {
				shop = 1;
			}
			if (main.datetime >= (14 * 3600) + 0 && main.datetime < 14 * 3600 + 30 * 60) {
				shop = 1;
			}
			if (state == 0 && shop == 1 && type >= 0 && type <= 1) {
				state = 11;
				if (type == 2) {
					goal = GameObject.Find ("/School/shopChair");
				} else if (type == 4) {
					goal = GameObject.Find ("/WayPoint/nurse");
				} else if (no < Main.TeacherStartNo) {
					goal = getMyDesk (no);
				} else {
					if (no == Main.TeacherStartNo) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair");
					}
					if (no == Main.TeacherStartNo + 1) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair (1)");
					}
					if (no == Main.TeacherStartNo + 2) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair (2)");
					}
					if (no == Main.TeacherStartNo + 3) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair (3)");
					}
					if (no == Main.TeacherStartNo + 4) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair (4)");
					}
					if (no == Main.TeacherStartNo + 5) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair (5)");
					}
					if (no == Main.TeacherStartNo + 7) {
						goal = GameObject.Find ("/School/TeacherRoom/Chair (6)");
					}
				}
				// Clearing `goalNo` makes calcPath use the `goal` object rather than a character
				// index.
				goalNo = -1;
				newGoal ();
			}
		}

		/// <summary>
		/// Works in layers: early exits first, then body position overrides, then hand and foot IK,
		/// then recording hand positions, then handshake, then aiming, then look-at.
		/// `Main.isGameOver` stops the pass after the body overrides. Later calls overwrite earlier
		/// ones for the same goal in the same frame.
		/// </summary>
		void OnAnimatorIK ()
		{
			// Locked or iced characters get a look-at weight of zero and skip the rest of the
			// pass.
			if (isRocked || isIced) {
				anim.SetLookAtWeight (0f, 0.2f, 0.8f, 0.9f, 1f);
				return;
			}
			if (skinRender && skinRender.enabled == false) {
				return;
			}
			if (isRagDoll) {
				return;
			}
			if (main.loadComplete == false) {
				return;
			}
			if (!anim) {
				return;
			}
			if (isDead || isExit) {
				return;
			}
			if (isGoal && isAnime ("SitDown2")) {
				anim.SetLookAtWeight (1f, 0.4f, 0.3f, 0.3f, 1f);
				anim.SetLookAtPosition (transform.position + transform.forward * 4f);
			}
			if (isGoal && sex == 1) {
				if (isAnime ("SitDown") 
					|| isAnime ("SitDown2")) {
					if (no == playerNo && !Main.Auto) {
						anim.bodyPosition = transform.position - transform.forward * 0.155f + Vector3.up * 0.62f;
					} else {
						anim.bodyPosition = transform.position - transform.forward * 0.165f + Vector3.up * 0.71f;
					}
				}
			}
			if (isSki == false) {
				// In water the body is lowered 0.8 units standing or 1.35 crouching, measured from
				// `mecanim` if set and otherwise from the root.
				if (inWater && isCrouch == false) {
					Debug.Log ("inWater down!");
					if (mecanim) {
						anim.bodyPosition = mecanim.transform.position + Vector3.down * 0.8f;
					} else {
						anim.bodyPosition = transform.position + Vector3.down * 0.8f;
					}
				}
				if (inWater && isCrouch) {
					if (mecanim) {
						anim.bodyPosition = mecanim.transform.position + Vector3.down * 1.35f;
					} else {
						anim.bodyPosition = transform.position + Vector3.down * 1.35f;
					}
				}
				if (inWater && no == 2) {
					main.shadow.transform.position = transform.position + Vector3.down * 1.8f;
				}
			}
			if (no == 2) {
				if (transform.position.y <= -1f) {
					if (transform.position.z < -212f) {
						anim.bodyPosition = transform.position + Vector3.up * 0.85f;
					}
				}
			}
			if (isStraddle != -1 && no == playerNo) {
				anim.bodyPosition = transform.position + Vector3.up * 0.8f;
			}
			if (Main.isGameOver) {
				return;
			}
			if (isJump) {
				anim.bodyPosition = transform.position - Vector3.down * 0.9f;
			}
			if (kasa != null) {
				SetIk3 (AvatarIKGoal.LeftHand, kasa.transform.position + Vector3.down * 0.72f - transform.forward * 0.2f);
			}
			// SetIk and SetIk2 add their offset to the current IK position. Passing grip minus
			// current position therefore lands the hand or foot exactly on the grip.
			if (isMobile && no == playerNo) {
				Vector3 pos = anim.GetIKPosition (AvatarIKGoal.RightHand);
				Vector3 pos1 = anim.GetIKPosition (AvatarIKGoal.LeftHand);
				SetIk2 (AvatarIKGoal.RightHand, (BikeRightGrip.transform.position - pos), BikeRightGrip.transform.rotation);
				SetIk2 (AvatarIKGoal.LeftHand, (BikeLeftGrip.transform.position - pos1), BikeLeftGrip.transform.rotation);
				pos = anim.GetIKPosition (AvatarIKGoal.RightFoot);
				pos1 = anim.GetIKPosition (AvatarIKGoal.LeftFoot);
				SetIk (AvatarIKGoal.RightFoot, (BikeRightFoot.transform.position - pos), Quaternion.identity);
				SetIk (AvatarIKGoal.LeftFoot, (BikeLeftFoot.transform.position - pos1), Quaternion.identity);
				anim.bodyPosition = gravity.transform.position;
				anim.SetLookAtWeight (1f, 1f, 0f, 0f, 1f);
				anim.SetLookAtPosition (BikeLookAt.transform.position);
			}
			if (holdItem != null && holdItem.name == "cart" && BikeRightGrip != null) {
				Vector3 pos = anim.GetIKPosition (AvatarIKGoal.RightHand);
				Vector3 pos1 = anim.GetIKPosition (AvatarIKGoal.LeftHand);
				SetIk2 (AvatarIKGoal.RightHand, (BikeRightGrip.transform.position - pos), BikeRightGrip.transform.rotation);
				SetIk2 (AvatarIKGoal.LeftHand, (BikeLeftGrip.transform.position - pos1), BikeLeftGrip.transform.rotation);
			}
			if (isStateEat == false && holdItem != null && holdItem.name == "tray" && BikeRightGrip != null) {
				Vector3 pos = anim.GetIKPosition (AvatarIKGoal.RightHand);
				Vector3 pos1 = anim.GetIKPosition (AvatarIKGoal.LeftHand);
				if (isCrouch || isSleep || sitType > 0) {
					holdItem.transform.localPosition = new Vector3 (0f, 1.21f, 0.36f) - Vector3.up * 0.9f;
				} else if (isSitdown || isMobile) {
					holdItem.transform.localPosition = new Vector3 (0f, 1.21f, 0.36f) - Vector3.up * 0.5f - new Vector3 (0f, 0f, 0.3f);
				} else {
					holdItem.transform.localPosition = new Vector3 (0f, 1.21f, 0.36f);
				}
				SetIk2 (AvatarIKGoal.RightHand, (BikeRightGrip.transform.position - pos), BikeRightGrip.transform.rotation);
				SetIk2 (AvatarIKGoal.LeftHand, (BikeLeftGrip.transform.position - pos1), BikeLeftGrip.transform.rotation);
			}
			if (isDakko != -1 && isJump == false && isCrouch == false && isSitdown == false
			    && isMobile == false && isSleep == false && inWater == false) {
				SetIk3 (AvatarIKGoal.LeftHand, transform.position + Vector3.up * 0.9f + transform.forward * 0.2f - transform.right * 0.35f);
				if (holdItem == null) {
					SetIk3 (AvatarIKGoal.RightHand, transform.position + Vector3.up * 1.2f + transform.forward * 0.2f + transform.right * 0.25f);
				}
			}
			// These are recorded after this character's own hand IK so that partners can read them
			// in the handshake step.
			RightHandPos = anim.GetIKPosition (AvatarIKGoal.RightHand);
			LeftHandPos = anim.GetIKPosition (AvatarIKGoal.LeftHand);
			// `dotR` says which side the partner is on, and `dotF` says whether both face the same
			// way. Facing the same way with the partner on the right, this right hand takes their
			// left. Facing opposite ways, it takes their hand on the same side.
			if (no == playerNo && isHandShake && lover >= 0 && !isMobile && !isSki
			    && isStraddle == -1) {
				Vector3 fwd = Main.ch[lover].transform.position - transform.position;
				float dotR = Vector3.Dot (transform.right, fwd.normalized);
				float dotF = Vector3.Dot (transform.forward, Main.ch[lover].transform.forward);
				if (dotF > 0f) {
					if (dotR > 0f) {
						SetIk3 (AvatarIKGoal.RightHand, Main.chcc [lover].LeftHandPos);
					} else {
						SetIk3 (AvatarIKGoal.LeftHand, Main.chcc [lover].RightHandPos);
					}
				} else {
					if (dotR > 0f) {
						SetIk3 (AvatarIKGoal.RightHand, Main.chcc [lover].RightHandPos);
					} else {
						SetIk3 (AvatarIKGoal.LeftHand, Main.chcc [lover].LeftHandPos);
					}
				}
			}

			// `isThrowAim` keeps the gun-aim block below from running in a frame where a throwable
			// is held.
			bool isThrowAim = false;
			if (no == playerNo && type < 50 && holdItem != null) {
				if (holdItem.name == "vball" || holdItem.name == "sball" || holdItem.name == "Racket" || holdItem.name == "bball" 
					|| holdItem.name == "ThrowingKnife" || holdItem.name == "bow" || holdItem.name == "Wand") {
					if (gunfire != null) {
						Vector3 pos;
						// The throw ray starts 1 unit above the root, or 0.4 units when sitting or
						// crouching, and follows the camera's forward direction for up to 150
						// units.
						if (isSitdown || isCrouch) {
							pos = transform.position + Vector3.up * 0.4f;
						} else {
							pos = transform.position + Vector3.up * 1f;
						}
						Vector3 fwd = Camera.main.transform.forward;
#region
						int layerMask = LayerMask.GetMask ("Ignore Raycast", "Default");
						float d = Vector3.Dot (transform.forward, Camera.main.transform.forward);
						// When the camera looks against the character's facing, both crosshairs
						// are hidden and the aim line is cleared.
						if (d < 0f) {
							crosshair.enabled = false;
							crosshair2.enabled = false;
							gunLine (Vector3.zero, Vector3.zero);
						} else {
							crosshair.enabled = false;
							crosshair2.enabled = true;
							if (Physics.Raycast (pos, fwd, out hit, 150, layerMask)) {
								gunTarget.position = hit.point;
								Main.isGunUse = true;
								string name = hit.collider.transform.root.name;
								// A hit whose root object carries one of the three character names
								// switches to `crosshair`. Any other hit keeps `crosshair2`.
								if (name == "npc" || name == "Sakura" || name == "Naoko") {
									crosshair.enabled = true;
									crosshair2.enabled = false;
									crosshair.rectTransform.position = RectTransformUtility.WorldToScreenPoint(mainCamera, gunTarget.position);
								} else {
									crosshair2.rectTransform.position = RectTransformUtility.WorldToScreenPoint(mainCamera, gunTarget.position);
								}
							} else {
								// On a miss the target is placed 20 units along the camera
								// direction.
								gunTarget.position = pos + fwd * 20f;
								crosshair2.rectTransform.position = RectTransformUtility.WorldToScreenPoint(mainCamera, gunTarget.position);
							}
							gunLine (pos, gunTarget.position);
						}
#endregion
						isThrowAim = true;
					}
				}
			}
			if (!isThrowAim && playerNo == no && type < 50 && isAimWeapon () && !isCrouch
			        && !isJump && !isDead && gunfire != null) {
				Vector3 pos = gunfire.position;
				Vector3 fwd = Camera.main.transform.forward;
				int layerMask = LayerMask.GetMask ("Ignore Raycast", "Default");
				// On a mobile with `mobileNo` 4 when `main.caniOS()` is true, the ray follows the
				// muzzle's own forward direction, and a miss lands 40 units ahead.
				if (isMobile && mobileNo == 4 && main.caniOS ()) {
					crosshair.enabled = false;
					crosshair2.enabled = true;
					if (Physics.Raycast (pos, gunfire.forward, out hit, 150, layerMask)) {
						gunTarget.position = hit.point;
						string name = hit.collider.transform.root.name;
						if (name == "npc" || name == "Sakura" || name == "Naoko") {
							crosshair.enabled = true;
							crosshair2.enabled = false;
							crosshair.rectTransform.position = RectTransformUtility.WorldToScreenPoint(mainCamera, gunTarget.position);
						} else {
							crosshair2.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, gunTarget.position);
						}
					} else {
						gunTarget.position = pos + gunfire.forward * 40f;
						crosshair2.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, gunTarget.position);
					}
					gunLine (gunfire.position, gunTarget.position);
				} else {
					float d = Vector3.Dot (transform.forward, Camera.main.transform.forward);
					// This branch uses 0.1 rather than 0 as the facing threshold, so crosshairs
					// hide slightly before the camera is fully side-on.
					if (d < 0.1f) {
						crosshair.enabled = false;
						crosshair2.enabled = false;
						if (reload > 0 && !isCrouch) {
							gunLine (pos, pos + gunfire.forward * 20f);
						}
					} else {
						if (holdItem.name == "RocketLauncher") {
							// A layer mask of -1 lets the rocket ray hit every layer.
							layerMask = -1;
						}
						crosshair.enabled = false;
						crosshair2.enabled = true;
						if (Physics.Raycast (pos, fwd, out hit, 150, layerMask)) {
							gunTarget.position = hit.point;
							Main.isGunUse = true;
							string name = hit.collider.transform.root.name;
							if (name == "npc" || name == "Sakura" || name == "Naoko") {
								crosshair.enabled = true;
								crosshair2.enabled = false;
							}
						} else {
							gunTarget.position = pos + fwd * 20f;
							crosshair.enabled = false;
							crosshair2.enabled = true;
						}
						crosshair.rectTransform.position = RectTransformUtility.WorldToScreenPoint(mainCamera, gunTarget.position);
						crosshair2.rectTransform.position = RectTransformUtility.WorldToScreenPoint(mainCamera, gunTarget.position);
						if (reload > 0 && !isCrouch) {
							gunLine (gunfire.position, gunTarget.position);
						} else {
							gunLine (Vector3.zero, Vector3.zero);
						}
						anim.SetLookAtWeight (1f, 0.4f, 0.3f, 0.3f, 1f);
						anim.SetLookAtPosition (gunTarget.position);
					}
				}
			}
			// Look-at priority: the fixed waypoint while `main.inPrecra` holds, then
			// `lookTarget2`, then `lookTarget`. The player under manual control skips both target
			// cases.
			if (main.inPrecra && no != 2) {
				anim.SetLookAtPosition (main2.wayPoints [19].transform.position);
				anim.SetLookAtWeight (0.5f, 0.2f, 0.5f, 0.6f, 1f);
			} else if (lookTarget2 != -1 && Main.chcc [lookTarget2].playerHead != null) {
				if (no == playerNo && !Main.Auto) {
					return;
				}
				anim.SetLookAtWeight (lookWeight, 0.2f, 0.5f, 0.6f, 1f);
				Vector3 v = Main.chcc [lookTarget2].playerHead.transform.position + Vector3.up * 0.2f;
				if (Main.chcc [lookTarget2].inWater && Main.chcc [lookTarget2].isCrouch == false) {
					v += Vector3.down * 0.6f;
				}
				if (Main.chcc [lookTarget2].inWater && Main.chcc [lookTarget2].isCrouch) {
					v += Vector3.down * 1.4f;
				}
				anim.SetLookAtPosition (v);
			} else if (lookTarget != -1 && Main.chcc [lookTarget].playerHead != null) {
				if (no == playerNo && !Main.Auto) {
					return;
				}
				// Targets 2 or more units above or below are ignored without changing the weight.
				if (Main.ch [lookTarget].transform.position.y >= transform.position.y + 2f) {
					return;
				}
				if (Main.ch [lookTarget].transform.position.y <= transform.position.y - 2f) {
					return;
				}
				float dis = Vector3.Distance (Main.ch [lookTarget].transform.position, transform.position);
				float fwd = Vector3.Dot (transform.forward, Main.ch [lookTarget].transform.position - transform.position);
				// The weight ramps up by `Time.deltaTime` while the target is in front and 1 to 4
				// units away. `lookCount` grows each time the weight crosses 1. For example, 0.98
				// plus 0.03 crosses, the count increments and the weight clamps to 1. After four
				// counts the ramp stops.
				if (fwd > 0f && dis > 1f && dis < 4f && lookCount < 4) {
					if (lookWeight < 1f && lookWeight + Time.deltaTime >= 1f) {
						lookCount++;
					}
					lookWeight += Time.deltaTime;
					if (lookWeight >= 1f) {
						lookWeight = 1f;
					}
					anim.SetLookAtWeight (lookWeight, 0.2f, 0.5f, 0.6f, 1f);
					Vector3 v = Main.chcc [lookTarget].playerHead.transform.position + Vector3.up * 0.2f;
					if (Main.chcc [lookTarget].inWater && Main.chcc [lookTarget].isCrouch == false) {
						v += Vector3.down * 0.6f;
					}
					if (Main.chcc [lookTarget].inWater && Main.chcc [lookTarget].isCrouch) {
						v += Vector3.down * 1.4f;
					}
					anim.SetLookAtPosition (v);
				} else {
					// Otherwise the weight drops to zero at once, and a target farther than 10
					// units is forgotten.
					lookWeight = 0f;
					if (dis > 10f) {
						lookTarget = -1;
					}
					anim.SetLookAtWeight (0f, 0.2f, 0.8f, 0.9f, 1f);
				}
			}
		}
	
		/// <summary>
		/// Sets only position and weight for the goal; `rot` is not applied here.
		/// </summary>
		void SetIk (AvatarIKGoal goal, Vector3 pos, Quaternion rot)
		{
			anim.SetIKPosition (goal, anim.GetIKPosition (goal) + pos);
			anim.SetIKPositionWeight (goal, 1f);
		}
	
		public void SetIk2 (AvatarIKGoal goal, Vector3 pos, Quaternion rot)
		{
			anim.SetIKRotation (goal, rot);
			anim.SetIKPosition (goal, anim.GetIKPosition (goal) + pos);
			anim.SetIKPositionWeight (goal, 1f);
			anim.SetIKRotationWeight (goal, 1f);
		}
	
		/// <summary>
		/// Places the goal at an absolute position with full weight, unlike SetIk and SetIk2.
		/// </summary>
		void SetIk3 (AvatarIKGoal goal, Vector3 pos)
		{
			anim.SetIKPosition (goal, pos);
			anim.SetIKPositionWeight (goal, 1f);
		}

		/// <summary>
		/// Meant to be run with StartCoroutine; it waits one frame. Only if cc2 has no Animator or
		/// a disabled one does it take obj2's Animator, enable it, store obj2 as `mecanim` and run
		/// setupNPC.
		/// </summary>
		public IEnumerator DelaySetup (Character cc2, GameObject obj2, int no2) {
			yield return null;
			if (cc2.anim == null || cc2.anim.enabled == false) {
				cc2.anim = obj2.GetComponent<Animator> ();
				cc2.anim.enabled = true;
				cc2.mecanim = obj2.gameObject;
				cc2.setupNPC (no2, true);
			}
		}

		/// <summary>
		/// Waits one frame, then always runs setupNPC, with no Animator check.
		/// </summary>
		public IEnumerator DelaySetup2 (Character cc2, GameObject obj2, int no2) {
			yield return null;
			cc2.setupNPC (no2, true);
		}
	}
}
