/*
 * Seats the character on one of the vehicles in mobiles, moves its rig markers into place, and
 * parents a partner (the index from main.getLover) to the same vehicle. It also drags other bodies
 * through joints on playerRightHand, sells food from vending spots, drops held items, hits balls
 * and runs an idle wander coroutine. Dragging needs playerRightHandSetJoint to add the
 * CharacterJoint before dragConnect sets its connectedBody, and dragDisConnect clears it again.
 * Shared state lives in this partial class's fields and in Main.ch and Main.chcc, which are
 * indexed by character number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		/// <summary>
		/// Each vehicle index has its own branch. The branch finds the vehicle's marker children by
		/// name with FindDeep and writes hard-coded local positions and rotations into them,
		/// because each model's seat, grips and feet sit in different places. The markers (grips,
		/// feet, gravity, BikeLookAt) and the wheel or rotor transforms stay in fields after the
		/// method returns. The character itself is parented only after all branches have run.
		/// </summary>
		void mobileRide( int no2 ){
			Mobile = mobiles [ no2];
			// Caches the vehicle's CharacterController and Rigidbody. If the controller was
			// switched off, it is turned on so the vehicle has an active controller while ridden.
			MobileCC = Mobile.GetComponent<CharacterController> ();
			MobileRb = Mobile.GetComponent<Rigidbody> ();
			if (!MobileCC.enabled) {
				MobileCC.enabled = true;
			}
			isMobile = true;
			mobileNo = no2;
			// A negative result means there is no partner, so every partner block below is
			// skipped.
			int lover = main.getLover (no);
			if( no2 == 2  ){
				playSoundLoop(main.se25);
				BikeRightGrip = FindDeep (mobiles [2], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (0.582f, 0.929f, -0.658f); 
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (4.996f,0f,0f)); 
				BikeLeftGrip = FindDeep (mobiles [2], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (0.359f, 0.903f, -0.633f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (0f,0f,0f));
				gravity = FindDeep (mobiles [2], "gravity");
				gravity.transform.localPosition = new Vector3 (0.469f, 0.783f, -1.049f); 
				BikeLookAt= FindDeep (mobiles [2], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (0.652f, 1.175f, 0.856f);
				BikeRightFoot = FindDeep (mobiles [2], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (0.533f, 0.263f, -0.529f);
				BikeLeftFoot = FindDeep (mobiles [2], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (0.282f, 0.294f, -0.546f);	
				// Freezes the partner and makes it wait, then parents it to the vehicle at a fixed
				// seat offset. SetParent keeps the world pose, which is why localPosition and
				// localRotation are overwritten straight after. This branch also turns off the
				// partner's NavMeshAgent.
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.chcc [lover].agent.enabled = false;
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (-0.1f, 0.5f, -1f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( 2f, 0f, 0f));
					Main.chcc [lover].StopAllCoroutines ();	
				}
			}
			// This branch starts no looping sound, unlike the others. It also caches the pedal and
			// handle transforms along with the two wheel objects.
			if (no2 == 0) {
				BikePedal = FindDeep (mobiles [ 0], "PedalPivot");
				BikeHandle = FindDeep (mobiles [0], "HandleSet");
				BikeZenrin = FindDeep (mobiles [0], "Cylinder098");
				BikeKourin = FindDeep(mobiles[ 0], "Cylinder105"); 
				BikeRightGrip = FindDeep (mobiles [0], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (0.43f, 1.07f, 1.409f);
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (4.996f, 0f, 0f)); 
				BikeLeftGrip = FindDeep (mobiles [0], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (-0.56f, 1.032f, 1.444f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (0f,0f,0f));
				gravity = FindDeep (mobiles [0], "gravity");
				gravity.transform.localPosition = new Vector3 (-0.85f, 3.39f, -0.25f); 
				BikeLookAt= FindDeep (mobiles [0], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (-0.042f, 1.021f, 3.409f); 
				BikeRightFoot = FindDeep (mobiles [0], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (0.217f, -0.236f, 0.117f);
				BikeLeftFoot = FindDeep (mobiles [0], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (0.773f, -0.204f, -0.547f);
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (0f, -0.05f, -0.48f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( 2f, 0f, 0f));
					Main.chcc [lover].StopAllCoroutines ();	
				}
			}
			// In this branch and in branch 6 the partner is switched into the SitDown animator
			// state and flagged isSitdown before being parented.
			if( no2 == 1 ){
				playSoundLoop(main.se25);
				BikeZenrin = FindDeep (mobiles [1], "TireFront");
				BikeKourin = FindDeep(mobiles[1], "TireBack");
				BikeRightGrip = FindDeep (mobiles [1], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (1.065f, 2.55f, 1.37f);
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (4.7f,26.18f,0f)); 
				BikeLeftGrip = FindDeep (mobiles [1], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (-1.25f, 2.62f, 1.42f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (22.8f,-1.6f,0f));
				gravity = FindDeep (mobiles [1], "gravity");
				gravity.transform.localPosition = new Vector3 (0.02f, 2.235f, -1.45f); 
				BikeLookAt= FindDeep (mobiles [1], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (-0.04f, 2.9f, 3.67f); 
				BikeRightFoot = FindDeep (mobiles [1], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (0.52f, -0.35f, 0.12f);
				BikeLeftFoot = FindDeep (mobiles [1], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (-0.55f, -0.29f, 0.12f);		
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.chcc [lover].anim.SetBool ("SitDown", true);
					Main.chcc [lover].isSitdown = true;
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (0f, -1.06f, -1.82f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( 14f, 0f, 0f));
					Main.chcc [lover].StopAllCoroutines ();	
				}
			}
			if (no2 == 6 ) {
				playSoundLoop(main.se25);
				BikeZenrin = FindDeep (mobiles [6], "FrontWheel");
				BikeKourin = FindDeep(mobiles[6], "BackWheel");
				BikeRightGrip = FindDeep (mobiles [6], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (0.303f, 0.787f, 0.161f);
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (4.7f,26.18f,0f)); 
				BikeLeftGrip = FindDeep (mobiles [6], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (-0.339f, 0.807f, 0.172f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (22.8f,-1.6f,0f));
				gravity = FindDeep (mobiles [6], "gravity");
				gravity.transform.localPosition = new Vector3 (0.02f, 0.644f, -0.335f); 
				BikeLookAt= FindDeep (mobiles [6], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (-0.04f, 0.704f, 0.644f); 
				BikeRightFoot = FindDeep (mobiles [6], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (0.163f, 0.242f, 0.208f);
				BikeLeftFoot = FindDeep (mobiles [6], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (-0.161f, 0.219f, 0.143f);		
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.chcc [lover].anim.SetBool ("SitDown", true);
					Main.chcc [lover].isSitdown = true;
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (0f, 0.0391f, -0.452f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( 17.16f, -1.624f, -1.659f));
					Main.chcc [lover].StopAllCoroutines ();	
				}
			}
			// Four separate wheel transforms are cached here (front and back, left and right),
			// where the two-wheel branches use BikeZenrin and BikeKourin. The rider also sits
			// down.
			if (no2 == 3 ) {
				playSoundLoop(main.se25);
				CarZenrinL = FindDeep (mobiles [3], "wheel_F_L_LOD2");
				CarZenrinR = FindDeep (mobiles [3], "wheel_F_R_LOD2");
				CarKourinL = FindDeep (mobiles [3], "wheel_B_L_LOD2");
				CarKourinR = FindDeep (mobiles [3], "wheel_B_R_LOD2");
				BikeRightGrip = FindDeep (mobiles [3], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (-0.176f, 0.414f, -0.128f);
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (-21f,24.81f,-38.98f)); 
				BikeLeftGrip = FindDeep (mobiles [3], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (-0.49f, 0.448f, -0.0559f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (-9.897f,34.65f,41.9f));
				gravity = FindDeep (mobiles [3], "gravity");
				gravity.transform.localPosition = new Vector3 (-0.33f, 0.219f, -0.365f); 
				BikeLookAt= FindDeep (mobiles [3], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (-0.357f, 0.85f, 1.083f); 
				BikeRightFoot = FindDeep (mobiles [3], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (-0.279f, -0.303f, 0.218f);
				BikeLeftFoot = FindDeep (mobiles [3], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (-0.405f, -0.301f, 0.22f);		
				anim.SetBool ("SitDown", true);
				isSitdown = true;
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.chcc [lover].isSitdown = true;
					Main.chcc [lover].anim.SetBool ("SitDown", true);
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (0.306f, -0.491f, -0.071f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( 0f, 0f, 0f ));
					Main.chcc [lover].StopAllCoroutines ();	
				}
			}
			// Indices 5 and 7 share one rig layout, so mobiles[no2] is used instead of a fixed
			// index. This branch does not call StopAllCoroutines on the partner.
			if (no2 == 5 || no2 == 7 ) { 
				playSoundLoop(main.se25);
				CarZenrinL = FindDeep (mobiles [no2], "Wheel_L");
				CarZenrinR = FindDeep (mobiles [no2], "Wheel_R");
				CarKourinL = FindDeep (mobiles [no2], "Wheel_Back_L");
				CarKourinR = FindDeep (mobiles [no2], "Wheel_Back_R");
				BikeRightGrip = FindDeep (mobiles [no2], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (-0.275f, 0.544f, -0.472f);
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (-18.4f, 4.97f,-52f)); 
				BikeLeftGrip = FindDeep (mobiles [no2], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (-0.508f, 0.607f, -0.426f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (-30.59f,31.5f,8.67f));
				gravity = FindDeep (mobiles [no2], "gravity");
				gravity.transform.localPosition = new Vector3 (-0.33f, 0.464f, -0.737f); 
				BikeLookAt= FindDeep (mobiles [no2], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (-0.357f, 1.02f, 0.064f); 
				BikeRightFoot = FindDeep (mobiles [no2], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (-0.222f, 0.111f, -0.012f);
				BikeLeftFoot = FindDeep (mobiles [no2], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (-0.375f, 0.119f, -0.075f);		
				anim.SetBool ("SitDown", true);
				isSitdown = true;
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (0.306f, -0.215f, -0.59f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( 0f, 0f, 0f ));
					Main.chcc [lover].anim.SetBool ("SitDown", true);
				}
			}
			// Plays se35 instead of se25. The two rotor transforms are stored in the same
			// BikeZenrin and BikeKourin fields that hold the wheels in other branches.
			if (no2 == 4) {
				playSoundLoop(main.se35);
				BikeRightGrip = FindDeep (mobiles [no2], "RightGrip");
				BikeRightGrip.transform.localPosition = new Vector3 (0.25f, 1.52f, -0.92f); 
				BikeRightGrip.transform.localRotation = Quaternion.Euler (new Vector3 (-79f,111f,-5.6f)); 
				BikeLeftGrip = FindDeep (mobiles [no2], "LeftGrip");
				BikeLeftGrip.transform.localPosition = new Vector3 (0.305f, 1.49f, -0.95f); 
				BikeLeftGrip.transform.localRotation = Quaternion.Euler (new Vector3 (-104f,-103.9f,-7.12f));
				gravity = FindDeep (mobiles [no2], "gravity");
				gravity.transform.localPosition = new Vector3 (0.26f, 1.139f, -1.041f); 
				BikeLookAt= FindDeep (mobiles [no2], "BikeLookAt");
				BikeLookAt.transform.localPosition = new Vector3 (0.39f, 2.95f, -0.73f); 
				BikeRightFoot = FindDeep (mobiles [no2], "RightFoot");
				BikeRightFoot.transform.localPosition = new Vector3 (0.127f, 1.77f, -1.21f);
				BikeLeftFoot = FindDeep (mobiles [no2], "LeftFoot");
				BikeLeftFoot.transform.localPosition = new Vector3 (0.3f, 1.82f, -1.21f);	

				anim.SetBool ("SitDown", true);
				isSitdown = true;
				BikeZenrin = FindDeep (mobiles [no2], "Special_Forces_Helicopter_mainrotor8");
				BikeKourin = FindDeep(mobiles[no2], "Special_Forces_Helicopter_backrotor8");
				// Entering this vehicle turns weapon aiming on and resets weaponNo to 0.
				AimWeaponOn();
				weaponNo = 0;
		
				if (lover >= 0) {
					ridingLover = lover;
					Main.chcc [lover].wait = true;
					Main.chcc [lover].freeze = true;
					Main.chcc [lover].isSitdown = true;
					Main.chcc [lover].anim.SetBool ("SitDown", true);
					Main.ch [lover].transform.SetParent (mobiles [no2].transform);
					Main.ch [lover].transform.localPosition = new Vector3 (0.161f, 0.869f, 1.512f);
					Main.ch [lover].transform.localRotation = Quaternion.Euler (new Vector3( -16.6f, -6.1f, 1.765f));
					Main.chcc [lover].StopAllCoroutines ();	
				}
			}
			// Parenting the rider last, at local zero, puts its origin exactly on the vehicle's
			// origin, so the rider follows every move of the vehicle.
			this.gameObject.transform.SetParent (mobiles [no2].transform);
			this.gameObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
			this.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
		} 

		/// <summary>
		/// Makes the right hand a joint anchor. dragConnect later fills the CharacterJoint's
		/// connectedBody.
		/// </summary>
		void playerRightHandSetJoint() {
			// The Rigidbody is kinematic, so the animation keeps driving the hand and physics only
			// pulls the connected body after it.
			playerRightHand.AddComponent (typeof(Rigidbody));			//Rigidbodyを付ける
			playerRightHand.GetComponent<Rigidbody> ().isKinematic = true; //物理演算無効にする
			playerRightHand.AddComponent (typeof(FixedJoint));		//FixedJointを付ける　joinとはくっつくという意味だね
			playerRightHand.AddComponent (typeof(CharacterJoint));	//CharacterJointを付ける
			// Sets the twist axis to local x and the swing axis to z. Projection is on so the
			// connected body is snapped back when it drifts past the limits.
			playerRightHand.GetComponent<CharacterJoint> ().axis = new Vector3 (1.0f, 0.0f, 0.0f);
			playerRightHand.GetComponent<CharacterJoint> ().swingAxis = new Vector3 (0.0f, 0.0f, 1.0f);
			playerRightHand.GetComponent<CharacterJoint> ().enablePreprocessing = false;
			playerRightHand.GetComponent<CharacterJoint> ().enableCollision = false;
			playerRightHand.GetComponent<CharacterJoint> ().enableProjection = true;
			CharacterJoint jo = playerRightHand.GetComponent<CharacterJoint> ();
			// Twist is allowed from -30 to +30 degrees and both swing limits are 0, so the dragged
			// part can only twist about the axis.
			jo.lowTwistLimit = setJointLimit (jo.lowTwistLimit, -30);
			jo.highTwistLimit = setJointLimit (jo.highTwistLimit, 30);
			jo.swing1Limit = setJointLimit (jo.swing1Limit, 0);
			jo.swing2Limit = setJointLimit (jo.swing2Limit, 0);
		} 

		/// <summary>
		/// SoftJointLimit is a struct, so the joint's property returns a copy. The copy is changed
		/// here and returned, and the caller has to assign it back for the change to take effect.
		/// </summary>
		SoftJointLimit setJointLimit( SoftJointLimit a, int b ){
			a.limit = b; 
			return a;
		}

		/// <summary>
		/// The part is looked up in the mecanim object when there is one, otherwise in the
		/// character's root. FindDeep2 is tried first and FindDeep is the fallback. The named part
		/// must exist, because the next lines read its components.
		/// </summary>
		void dragConnect( int no2, string name ){
			Debug.Log ("drag=" + name);
			dragPart = name;
			GameObject go;
			if (Main.chcc [no2].mecanim == null) {
				go = FindDeep2 (Main.ch [no2], dragPart);
				if (go == null)
					go = FindDeep (Main.ch [no2], dragPart);
			} else {
				go = FindDeep2 (Main.chcc [no2].mecanim, dragPart);
				if (go == null)
					go = FindDeep (Main.chcc [no2].mecanim, dragPart);
			}
			Rigidbody rb2 = go.GetComponent<Rigidbody> ();
			// A missing Rigidbody is only logged. The joint then gets a null connectedBody, which
			// leaves nothing attached.
			if (rb2 == null)
				Debug.Log ("dragConnect : rb=null error");
			// Only the first collider type found is set to trigger, so the dragged part stops
			// colliding with the dragger.
			if (go.GetComponent<CapsuleCollider> ())
				go.GetComponent<CapsuleCollider> ().isTrigger = true;
			else if (go.GetComponent<BoxCollider> ())
				go.GetComponent<BoxCollider> ().isTrigger = true;
			// The body is given the dragger's facing and then flipped 180 degrees about its own z
			// axis, before the position is aligned.
			Main.ch [no2].transform.rotation = this.transform.rotation;
			Main.ch [no2].transform.Rotate (new Vector3 (0f, 0f, 180));
			// The whole body moves by the gap between the hand and the grabbed part. For example,
			// with the hand at (1, 1, 0) and the part at (1, 0.2, 0.5), the body moves by (0, 0.8,
			// -0.5), which puts the part on the hand.
			Main.ch [no2].transform.position += playerRightHand.transform.position - go.transform.position; 	//positionを合わせる
			// Needs playerRightHandSetJoint to have run first. Without it GetComponent returns
			// null and this line throws.
			playerRightHand.GetComponent<CharacterJoint> ().connectedBody = rb2;
		}

		void dragDisConnect( int no2 ){
			// A negative index means no body is being dragged.
			if (no2 < 0)
				return;
			if (playerRightHand.GetComponent<FixedJoint> ())			//FixedJointがあったら解除する
				playerRightHand.GetComponent<FixedJoint> ().connectedBody = null;					//FixedJointのつなげるコンポーネントをnullにする（解除）
			if (playerRightHand.GetComponent<CharacterJoint> ())		//CharacterJointがあったら解除する
				playerRightHand.GetComponent<CharacterJoint> ().connectedBody = null;				//CharacterJointのつなげるコンポーネントをnullにする
			GameObject go;
			// The part name is read from Main.chcc[no].dragPart. The part's Rigidbody constraints
			// are then cleared so it moves freely after release.
			go = FindDeep2 (Main.ch [no2], Main.chcc [no].dragPart);
			if (go) {
				Rigidbody rb2 = go.GetComponent<Rigidbody> ();
				rb2.constraints = RigidbodyConstraints.None;
			}
		}

		/// <summary>
		/// Reapplies the character's look from its current hair, eye, glasses and costume fields in
		/// a single call to main.setupHair.
		/// </summary>
		void delayedChange() {
			main.setupHair (no, hairNo, rev, hairColor, eyeColor, megane, cosNo); 
		}

		/// <summary>
		/// Returns true whenever the machine is within 1 unit, whether or not anything is bought,
		/// so the caller can tell the character is at the machine. The price is 120 in money units,
		/// shown as 120 yen or $1.2.
		/// </summary>
		bool autoVendor( GameObject ob, string name ){
			float dist = Vector3.Distance (this.transform.position, ob.transform.position);
			if (dist < 1.0f) {
				// Below 120 only the message is shown. The A button is not read, so money can
				// never go negative here.
				if (money < 120) {
					if (Main.English) {
						showActionText1 (name + ":Not enough money($1.2)");
					} else { 
						showActionText1 (name + ":所持金が足りない(120円)");
					}
				} else {
					if (Main.English) {
						showActionText1 ("(A)Buy " + name);
					} else { 
						showActionText1 ("(A)" + name + "を買う"); 
					}
					if (main.buttonA ()) {
						playSound (main.se11);
						money -= 120;
						if (Main.English) {
							pointText ("-$1.2", Color.red); 
						} else {
							pointText ("-120円", Color.red); 
						}
						// Loads the prefab "foods/" + name from Resources and spawns it 0.5 units
						// above the machine.
						GameObject go = Instantiate ((GameObject)Resources.Load ("foods/" + name), ob.transform.position + Vector3.up * 0.5f, Quaternion.identity);
						// Removes the "(Clone)" suffix so the spawned item carries the plain
						// prefab name, which code such as ItemDrop compares exactly.
						go.name = go.name.Replace ("(Clone)", string.Empty);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Destroys the held item instead of dropping it. A null holdItem is a no-op.
		/// </summary>
		void itemDelete()
		{
			if (holdItem == null)
				return;
			Destroy (holdItem);
			holdItem = null;
			// -1 is the "nothing held" value for isItemHave, the same value the drop methods leave
			// behind.
			isItemHave = -1;
		}

		/// <summary>
		/// Releases the held item into the physics world. Arming depends on the item's exact name,
		/// so a renamed object is dropped without being armed.
		/// </summary>
		public void ItemDrop(){
			if (holdItem == null)
				return;
			// Bombs and mines get trigger set and fireworks get a 5 second timer. This happens
			// before the item is released.
			if (holdItem.name == "TimeBomb" || holdItem.name == "BigTimeBomb")
				holdItem.GetComponent<TimeBomb> ().trigger = true;
			if (holdItem.name == "Mine" || holdItem.name == "BigMine")
				holdItem.GetComponent<Mime> ().trigger = true;
			if (holdItem.name == "FireWorks")
				holdItem.GetComponent<FireWorks>().timer = 5f;
			// Unparenting first lets the item stop following the hand. Gravity and a non-kinematic
			// body then let it fall.
			holdItem.transform.parent = null;		//holdItemをナル化　簡単にいうと親の関係を消す
			holdItem.GetComponent<Rigidbody> ().useGravity = true;	//重力を使用する
			holdItem.GetComponent<Rigidbody> ().isKinematic = false; //物理演算を有効にする
			// Only the first collider found among Box, Capsule and Sphere is made solid, so the
			// item lands instead of passing through the floor.
			if (holdItem.GetComponent<BoxCollider> ())
				holdItem.GetComponent<BoxCollider> ().isTrigger = false; 
			else if (holdItem.GetComponent<CapsuleCollider> ())
				holdItem.GetComponent<CapsuleCollider> ().isTrigger = false; 
			else if (holdItem.GetComponent<SphereCollider> ())
				holdItem.GetComponent<SphereCollider> ().isTrigger = false;
			// Aiming is switched off only for the player character (no == playerNo) and only while
			// it is aiming.
			if (isAimWeapon() && no == playerNo)
				AimWeaponOff ();
			holdItem = null; 		
			isItemHave = -1; 		
		}

		/// <summary>
		/// Does the same as ItemDrop for the second hold slot, but never touches aiming.
		/// </summary>
		void ItemDrop2()
		{
			if (holdItem2 == null)
				return;
			if (holdItem2.name == "TimeBomb" || holdItem2.name == "BigTimeBomb")
				holdItem2.GetComponent<TimeBomb> ().trigger = true;
			if (holdItem2.name == "Mine" || holdItem2.name == "BigMine")
				holdItem2.GetComponent<Mime> ().trigger = true;
			if (holdItem2.name == "FireWorks")
				holdItem2.GetComponent<FireWorks> ().timer = 5f;
			holdItem2.transform.parent = null;		//holdItemをナル化　簡単にいうと親の関係を消す
			holdItem2.GetComponent<Rigidbody> ().useGravity = true;	//重力を使用する
			holdItem2.GetComponent<Rigidbody> ().isKinematic = false; //物理演算を有効にする
			if (holdItem2.GetComponent<BoxCollider> ())
				holdItem2.GetComponent<BoxCollider> ().isTrigger = false; 
			else if (holdItem2.GetComponent<CapsuleCollider> ())
				holdItem2.GetComponent<CapsuleCollider> ().isTrigger = false; 
			else if (holdItem2.GetComponent<SphereCollider> ())
				holdItem2.GetComponent<SphereCollider> ().isTrigger = false; 
			holdItem2 = null; 		
			isItemHave2 = -1; 			
			// Refreshes the status name after the second slot is emptied.
			UpdateStatusName ();
		}

		/// <summary>
		/// Gives ball2 a single forward impulse and ends the crouch.
		/// </summary>
		void punch() {
			playSound (main.se27);
			// Random.Range with int arguments excludes the maximum, so the impulse strength is a
			// whole number from 13 to 17.
			float Speed = Random.Range (13, 18);
			ball2.GetComponent<Rigidbody> ().AddForce (transform.forward * Speed, ForceMode.Impulse);
			isCrouch = false;
		}

		/// <summary>
		/// Forward impulse of 5 to 7 and upward impulse of 1 to 3, both whole numbers because
		/// integer Random.Range excludes the maximum. With 6 and 2, for example, the impulse is
		/// forward * 6 + up * 2.
		/// </summary>
		void kick() {
			playSound (main.se27);
			float Speed = Random.Range (5, 8); 
			float Power = Random.Range (1, 4); 
			ball.GetComponent<Rigidbody> ().AddForce ( transform.forward * Speed + Vector3.up * Power, ForceMode.Impulse);
			isCrouch = false;
		}
		/// <summary>
		/// Random.Range(3, 4) on ints always returns 3, so only the upward part (2 to 5) changes
		/// from kick to kick.
		/// </summary>
		void kick2() {
			playSound (main.se27);
			float Speed = Random.Range (3, 4); 
			float Power = Random.Range (2, 6); 
			ball3.GetComponent<Rigidbody> ().AddForce ( transform.forward * Speed + Vector3.up * Power, ForceMode.Impulse);
			isCrouch = false;
		}

		void punchSound() {
			playSound (main.se27);
		}

		/// <summary>
		/// This wander loop never ends by itself. Only stopping the coroutine ends it, for example
		/// the StopAllCoroutines that mobileRide calls on the partner.
		/// </summary>
		IEnumerator stateInBox() {
			speed = 1f;
			// Each axis offset is a whole number from -10 to 9, and y stays at the current height.
			goalPos = transform.position + new Vector3 (Random.Range (-10, 10), 0f, Random.Range (-10, 10));
			// Up to 100 goals are tried. If none passes the check, the last goal tried is kept.
			for (int i = 0; i < 100; i++) {
				if (!Physics.Linecast (transform.position, goalPos, out hit, 1))
					break;
				goalPos = transform.position + new Vector3 (Random.Range (-10, 10), 0f, Random.Range (-10, 10));
			}
			while (true) {
				yield return null;
				// While waiting, the character stands still and skips two extra frames per pass.
				// The goal is kept for when it resumes.
				if (wait) {
					anim.SetFloat ("speed", 0f);
					yield return null;
					yield return null;
					continue;
				}
				// Reaching a point within 0.6 units counts as arrival.
				if (Vector3.Distance (goalPos, transform.position) < 0.6f) {
					// About one arrival in five (a draw under 200 out of 1000) leads to an idle of
					// 4 to 15 seconds. The idle counts down the shared timer field and ignores
					// wait.
					if (Random.Range (0f, 1000f) < 200f) {
						timer = Random.Range (4f, 15f);
						anim.SetFloat ("speed", 0f);
						while (timer > 0f) {
							timer -= Time.deltaTime;
							yield return null;
						}
					}
					goalPos = transform.position + new Vector3 (Random.Range (-10, 10), 0f, Random.Range (-10, 10));
					for (int i = 0; i < 100; i++) {
						// Layer mask 1 tests only the Default layer. The loop looks for a goal
						// with nothing on that layer between here and it.
						if (!Physics.Linecast (transform.position, goalPos, out hit, 1))
							break;
						goalPos = transform.position + new Vector3 (Random.Range (-10, 10), 0f, Random.Range (-10, 10));
					}
				}
				if (!wait) {
					// The same product drives both the animator speed and the distance moved, so
					// walk animation and movement stay in step. Main.speed2 and Main.speed4 scale
					// every wanderer alike.
					float move = speed * Main.speed2 * Main.speed4;
					anim.SetFloat ("speed", move);
					// The turn uses a fraction of the remaining angle each frame. With speed 1 at
					// 60 frames per second, each frame closes about 1/60 of the gap, so the
					// character steers gradually while moving forward.
					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (goalPos - transform.position), speed * Time.deltaTime);
					transform.position += transform.forward * move * Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// Puts ob in the right hand at the bone's own position and rotation. The body turns
		/// kinematic without gravity and the first Box, Capsule or Sphere collider a trigger, the
		/// reverse of what ItemDrop does, so the item follows the hand. Callers set holdItem and
		/// isItemHave themselves.
		/// </summary>
		public void itemEquipRightHand(GameObject ob) {
			itemEquip(ob, playerRightHand);
		}

		/// <summary>
		/// Does the same as itemEquipRightHand on the torso bone, for bags, instruments, plush toys
		/// and a hand item moved aside.
		/// </summary>
		public void itemEquipTorso(GameObject ob) {
			itemEquip(ob, playerTorso);
		}

		void itemEquip(GameObject ob, GameObject bone) {
			if (ob.GetComponent<Rigidbody> ()) {
				ob.GetComponent<Rigidbody> ().isKinematic = true;
				ob.GetComponent<Rigidbody> ().useGravity = false;
			}
			if (ob.GetComponent<BoxCollider> ())
				ob.GetComponent<BoxCollider> ().isTrigger = true;
			else if (ob.GetComponent<CapsuleCollider> ())
				ob.GetComponent<CapsuleCollider> ().isTrigger = true;
			else if (ob.GetComponent<SphereCollider> ())
				ob.GetComponent<SphereCollider> ().isTrigger = true;
			ob.transform.SetParent (bone.transform);
			ob.transform.localPosition = Vector3.zero;
			ob.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Callers pass the slot they drop from: holdItem goes through ItemDrop, holdItem2 through ItemDrop2.
		/// </summary>
		public void ItemDrop(GameObject item) {
			if (item == holdItem) ItemDrop();
			else if (item == holdItem2) ItemDrop2();
		}
	}
}
