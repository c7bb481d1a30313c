/*
 * Switches one character between an animated model and a physics ragdoll, and can build box and
 * part colliders on a humanoid skeleton. restoreRagDoll is the entry point. For models that come
 * as paired prefabs, it swaps the child prefab, copies the pose and reconnects the FixedJoint.
 * Otherwise it picks a skeleton layout by type, model and bone names. It then hands the per-bone
 * work to restoreRagDoll2, restoreRagDoll3 or the ResetSpring helpers, which all apply the shared
 * ragDrag value. Every bone is found by name, so renaming a bone or a prefab silently breaks that
 * path.
 */
using UnityEngine;
using System;

using UnityEngine.Advertisements;

namespace Yandere {
	public partial class Character : MonoBehaviour {

		/// <summary>
		/// no2 indexes both Main.ch (the object) and Main.chcc (its Character). flag true means the
		/// animated state: kinematic bodies, Animator on, a "noRag" prefab and isNoRagDoll true.
		/// flag false means the ragdoll. flag2 becomes the isTrigger value of the part colliders.
		/// New prefabs are parented under this object, and the Hips path searches this object for
		/// limbs, so no2 is expected to refer to this same character.
		/// </summary>
		public void restoreRagDoll(int no2, bool flag, bool flag2)
		{
			GameObject charaObj = Main.ch[no2];
			Character chara = Main.chcc[no2];

			// Set before any branch, so the root body's kinematic state changes even when a later
			// branch returns early.
			chara.rb.isKinematic = flag;

			GameObject playerCharacter2 = null;


			// The face icons are hidden in both directions, and before any early return.
			if(SmileImage)
			{
				SmileImage.enabled = false;
			}

			if(NamidaImage)
			{
				NamidaImage.enabled = false;
			}

			if(WarnImage)
			{
				WarnImage.enabled = false;
			}

			// Type 50 with a swappable prefab is handled here; type 50 without one falls through
			// to the joint_HipMaster path further down.
			if(chara.type == 50)
			{
				if(chara.mecanim != null) {
					// Both the animated name and "zomOyaji" are accepted as the source of a
					// ragdoll swap. The head check picks the headless ragdoll when existHead is
					// false.
					if(!flag && (chara.mecanim.name == "ZomOyaji_noRag" || chara.mecanim.name == "zomOyaji"))
					{
						if(!chara.existHead)
						{
							playerCharacter2 = (GameObject)Instantiate (Resources.Load ("Yandere/ZomOyaji_nohead"), Vector3.zero, Quaternion.identity, this.transform);
						}
						else {
							playerCharacter2 = (GameObject)Instantiate (Resources.Load ("Yandere/ZomOyaji_rag"), Vector3.zero, Quaternion.identity, this.transform);
						}
						// Unity appends "(Clone)" to instantiated names; stripping it keeps the
						// name comparisons in this method matching on the next call.
						playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);
						playerCharacter2.transform.localPosition = Vector3.zero;
						playerCharacter2.transform.localRotation = Quaternion.identity;



						Transform ch1 = chara.mecanim.transform;
						Transform ch2 = playerCharacter2.transform;
						// Runs while the old model still exists, because the old model's transform
						// is passed in; only after that is the old model destroyed.
						main.CopyTransformRecursively (ch1, ch2);
						main.AllDestroy(chara.mecanim);

						chara.mecanim = playerCharacter2.gameObject;

						// The new model is assigned to mecanim before setupNPC and the delayed
						// setup run, so they work on the new prefab rather than the destroyed one.
						chara.setupNPC(no2,false);
						chara.isNoRagDoll = false;
						// Started as a coroutine, so part of the setup can continue after
						// restoreRagDoll has returned.
						StartCoroutine(DelaySetup2(chara,playerCharacter2,no2));


					}
					else if(flag && (chara.mecanim.name == "ZomOyaji_rag" || chara.mecanim.name == "ZomOyaji_nohead"))
					{
						Destroy(chara.mecanim);
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/zomOyaji"), Vector3.zero, Quaternion.identity, this.transform);
						playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);

						playerCharacter2.transform.localPosition = Vector3.zero;
						playerCharacter2.transform.localRotation = Quaternion.identity;

	                    chara.anim = playerCharacter2.GetComponent<Animator>();
	                    chara.anim.enabled = true;

	                    chara.mecanim = playerCharacter2.gameObject;

						chara.setupNPC(no2,true);
						StartCoroutine(DelaySetup(chara,playerCharacter2,no2));

						// Keeps only the yaw, so a character leaving the ragdoll stands upright
						// while facing the same way.
						chara.transform.rotation = Quaternion.Euler (0, chara.transform.rotation.eulerAngles.y, 0);
						chara.isNoRagDoll = true;
					}
					else{
						// Any other name, for example a model already in the requested state, ends
						// here. Only the kinematic flag and the hidden icons above have taken
						// effect.
						return;
					}

					// In the animated state the character's FixedJoint is released. In the ragdoll
					// state it is tied to the Rigidbody on the new prefab's root object, so the
					// character object follows the ragdoll.
					if(flag)
					{
						chara.GetComponent<FixedJoint>().connectedBody = null;
					}
					else {
						chara.GetComponent<FixedJoint>().connectedBody = playerCharacter2.GetComponent<Rigidbody>();
					}

					return;
				}
			}

			if(chara.type == 54)
			{
				if(chara.mecanim != null) {
					// Only "zgirl_noRag" converts to a ragdoll, and only "zgirl_rag" converts
					// back.
					if(!flag && chara.mecanim.name == "zgirl_noRag")
					{

						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/zgirl_rag"), Vector3.zero, Quaternion.identity, this.transform);
						playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);
						playerCharacter2.transform.localPosition = Vector3.zero;
						playerCharacter2.transform.localRotation = Quaternion.identity;



						// The pose copy starts at the Root_M bone of each prefab rather than at
						// the prefab roots, so both prefabs must contain a child named Root_M.
						Transform ch1 = chara.mecanim.transform.Find("Root_M");
						Transform ch2 = playerCharacter2.transform.Find("Root_M");

						main.CopyTransformRecursively (ch1, ch2);

						main.AllDestroy(chara.mecanim);


						chara.mecanim = playerCharacter2.gameObject;

						chara.setupNPC(no2,false);
						chara.isNoRagDoll = false;
						StartCoroutine(DelaySetup2(chara,playerCharacter2,no2));
					}
					else if(flag && chara.mecanim.name == "zgirl_rag")
					{
						// The ragdoll prefab is removed first and the animated one built in its
						// place; no pose is carried back, so the Animator's own pose takes over.
						main.AllDestroy(chara.mecanim);

						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/zgirl_noRag"), Vector3.zero, Quaternion.identity, this.transform);
						playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);

						playerCharacter2.transform.localPosition = Vector3.zero;
						playerCharacter2.transform.localRotation = Quaternion.identity;

						chara.anim = playerCharacter2.GetComponent<Animator>();
						chara.anim.enabled = true;

						chara.mecanim = playerCharacter2.gameObject;

						chara.setupNPC(no2,true);

						StartCoroutine(DelaySetup(chara,playerCharacter2,no2));

						chara.transform.rotation = Quaternion.Euler (0, chara.transform.rotation.eulerAngles.y, 0);
						chara.isNoRagDoll = true;
					}
					else{
						return;
					}

					if(flag)
					{
						chara.GetComponent<FixedJoint>().connectedBody = null;
					}
					else {
						chara.GetComponent<FixedJoint>().connectedBody = playerCharacter2.GetComponent<Rigidbody>();
					}

					return;
				}
			}

			// Student-style models (with optional hair objects) and the Reimu models are swapped
			// here; a character without mecanim skips the swap and only toggles its Animator.
			if(chara.mecanim != null) {
				if(!flag && (
					chara.mecanim.name == "f02_h_noRag" ||
					chara.mecanim.name == "f05_h_noRag" ||
					chara.mecanim.name == "m01_h_noRag" ||
					chara.mecanim.name == "furyo_norag" )
				) {
					// Hair objects are destroyed in both directions before the swap.
					if(chara.myHair) {
						Destroy(chara.myHair.gameObject);
					}
					if(chara.myHair2) {
						Destroy(chara.myHair2.gameObject);
					}
					if(chara.myHairObj) {
						Destroy(chara.myHairObj.gameObject);
					}
					// "furyo" is chosen by name. Otherwise sex 1 picks m01, and sex 0 picks f02
					// for model 0 or f05 for model 1. Any other combination leaves
					// playerCharacter2 null, so one of these cases is assumed to match.
					if (chara.mecanim.name == "furyo_norag") {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/furyo_rag"), Vector3.zero, Quaternion.identity, this.transform);
					}
					else if (chara.sex == 1) {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/m01_h_rag"), Vector3.zero, Quaternion.identity, this.transform);
					} else if( chara.sex == 0 && chara.model == 0) {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/f02_h_rag"), Vector3.zero, Quaternion.identity, this.transform);
					} else if(chara.sex == 0 && chara.model == 1) {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/f05_h_rag"), Vector3.zero, Quaternion.identity, this.transform);
					}

					playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);

					playerCharacter2.transform.localPosition = Vector3.zero;
					playerCharacter2.transform.localRotation = Quaternion.identity;

					// Here the pose copy starts at PelvisRoot, which both prefabs of each pair
					// must contain.
					Transform ch1 = chara.mecanim.transform.Find("PelvisRoot");
					Transform ch2 = playerCharacter2.transform.Find("PelvisRoot");

					main.CopyTransformRecursively (ch1, ch2);
					main.AllDestroy(chara.mecanim);

					chara.mecanim = playerCharacter2.gameObject;

					chara.setupNPC(no2,false);

					chara.isNoRagDoll = false;
					StartCoroutine(DelaySetup2(chara,playerCharacter2,no2));
				}
				else if(flag && (
					chara.mecanim.name == "f02_h_rag" ||
					chara.mecanim.name == "f05_h_rag" ||
					chara.mecanim.name == "m01_h_rag" ||
					chara.mecanim.name == "furyo_rag" )
				) {
					if(chara.myHair) {
						Destroy(chara.myHair.gameObject);
					}
					if(chara.myHair2) {
						Destroy(chara.myHair2.gameObject);
					}
					if(chara.myHairObj) {
						Destroy(chara.myHairObj.gameObject);
					}
					main.AllDestroy(chara.mecanim);

					// As in the ragdoll direction, the furyo name decides first, then sex and
					// model choose the animated prefab.
					if (chara.mecanim.name == "furyo_rag") {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/furyo_norag"), Vector3.zero, Quaternion.identity, this.transform);
					}
					else if (chara.sex == 1) {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/m01_h_noRag"), Vector3.zero, Quaternion.identity, this.transform);
					} else if(chara.sex == 0 && chara.model == 0) {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/f02_h_noRag"), Vector3.zero, Quaternion.identity, this.transform);
					} else if(chara.sex == 0  && chara.model == 1) {
						playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/f05_h_noRag"), Vector3.zero, Quaternion.identity, this.transform);
					}
					playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);

					playerCharacter2.transform.localPosition = Vector3.zero;
					playerCharacter2.transform.localRotation = Quaternion.identity;

					chara.anim = playerCharacter2.GetComponent<Animator>();
					chara.anim.enabled = true;

					chara.mecanim = playerCharacter2.gameObject;

					chara.setupNPC(no2,true);

					StartCoroutine(DelaySetup(chara,playerCharacter2,no2));

					chara.transform.rotation = Quaternion.Euler (0, chara.transform.rotation.eulerAngles.y, 0);
					chara.isNoRagDoll = true;
				}
				else if(!flag && chara.mecanim.name == "Reimu_norag") {
					main.AllDestroy(chara.mecanim);

					playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/Reimu_rag"), Vector3.zero, Quaternion.identity, this.transform);
					playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);

					playerCharacter2.transform.localPosition = Vector3.zero;
					playerCharacter2.transform.localRotation = Quaternion.identity;

					chara.mecanim = playerCharacter2.gameObject;

					chara.setupNPC(no2,false);

					StartCoroutine (DelaySetup2(chara,playerCharacter2,no2));

					chara.isNoRagDoll = false;
				}
				else if(flag && chara.mecanim.name == "Reimu_rag") {


					main.AllDestroy(chara.mecanim);

					playerCharacter2 = (GameObject)Instantiate(Resources.Load("Yandere/Reimu_norag"), Vector3.zero, Quaternion.identity, this.transform);
					playerCharacter2.name = playerCharacter2.name.Replace ("(Clone)", string.Empty);

					playerCharacter2.transform.localPosition = Vector3.zero;
					playerCharacter2.transform.localRotation = Quaternion.identity;

					chara.anim = playerCharacter2.GetComponent<Animator>();
					chara.anim.enabled = true;

					chara.mecanim = playerCharacter2.gameObject;

					chara.setupNPC(no2,true);

					StartCoroutine (DelaySetup(chara,playerCharacter2,no2));

					chara.transform.rotation = Quaternion.Euler (0, chara.transform.rotation.eulerAngles.y, 0);
					chara.isNoRagDoll = true;

				} else {
					return;
				}

				// The same joint rule as the other swap branches applies to every swap in this
				// block.
				if(flag)
				{
					chara.GetComponent<FixedJoint>().connectedBody = null;
				}
				else {
					chara.GetComponent<FixedJoint>().connectedBody = playerCharacter2.GetComponent<Rigidbody>();
				}

				return;

			} else {
				// With no mecanim, the existing hierarchy is switched in place; the Animator is
				// turned on for the animated state and off for the ragdoll.
				if(chara.anim) {
					chara.anim.enabled = flag;
				}
			}

			// Type 50 skeletons with a joint_HipMaster bone use the joint_ naming layout.
			if(chara.type == 50) {
				GameObject parts = FindDeep(charaObj, "joint_HipMaster");
				if(parts != null) {
					// These lines end with isNoRagDoll equal to flag; the same pattern repeats in
					// the two paths below.
					chara.isNoRagDoll = false;
					if(flag)
					{
						chara.isNoRagDoll = true;
					}
					restoreRagDoll2(no2,flag,flag2);
					return;
				}
			}

			// Models 2 and 3 and types 45, 47, 52 and 53 use the Root_M layout, but only when that
			// bone is present; otherwise they fall through to the Hips layout.
			if(chara.model == 2 || chara.model == 3 || chara.type == 45 || chara.type == 47 || chara.type == 52 || chara.type == 53) {
				GameObject parts = FindDeep2(charaObj, "Root_M");
				if(parts != null) {
					chara.isNoRagDoll = false;
					if(flag)
					{
						chara.isNoRagDoll = true;
					}
					restoreRagDoll3(no2,flag,flag2);
					// Only the Root_M path straightens the rotation here; the other in-place paths
					// leave it unchanged.
					if(flag)
					{
						chara.transform.rotation = Quaternion.Euler (0, chara.transform.rotation.eulerAngles.y, 0);
					}
					return;
				}
			}
			{
				// The Hips layout is the default. With no Hips bone, the method logs and returns
				// without changing isNoRagDoll.
				GameObject parts = FindDeep2(charaObj, "Hips");
				if(parts == null) {
					Debug.Log ("not found Hips");
					return;
				}

				chara.isNoRagDoll = false;
				if(flag)
				{
					chara.isNoRagDoll = true;
				}

				// Hips and Spine are assumed to carry a Rigidbody and a BoxCollider, as
				// setCollider builds them; the limbs below go through ResetSpring, which skips
				// missing bones.
				parts.GetComponent<Rigidbody>().isKinematic = flag;
				parts.GetComponent<Rigidbody>().drag = ragDrag;
				parts.GetComponent<BoxCollider>().isTrigger = flag2;

				GameObject parts2 = FindDeep2(charaObj, "Spine");
				parts2.GetComponent<Rigidbody>().isKinematic = flag;
				parts2.GetComponent<Rigidbody>().drag = ragDrag;
				parts2.GetComponent<BoxCollider>().isTrigger = flag2;


				ResetSpring ("Head", flag, flag2);
				ResetSpring ("LeftUpLeg", flag, flag2);
				ResetSpring ("LeftLeg", flag, flag2);
				ResetSpring ("LeftFoot", flag, flag2);
				ResetSpring ("RightUpLeg", flag, flag2);
				ResetSpring ("RightLeg", flag, flag2);
				ResetSpring ("RightFoot", flag, flag2);
				ResetSpring ("LeftArm", flag, flag2);
				ResetSpring ("LeftForeArm", flag, flag2);
				// The right arm bones are looked up with FindDeep2 instead of FindDeep.
				ResetSpring2 ("RightArm", flag, flag2);
				ResetSpring2 ("RightForeArm", flag, flag2);
			}

		}

		/// <summary>
		/// Looks the bone up under this object. A missing bone is skipped, but a found bone is
		/// assumed to have a Rigidbody. Either collider type present gets the trigger flag, so a
		/// part may have a capsule, a sphere or both.
		/// </summary>
		private void ResetSpring(string name, bool flag, bool flag2) {
			GameObject parts = FindDeep(this.gameObject, name);
			if(parts == null) {
				return;
			}

			parts.GetComponent (typeof(Rigidbody));
			parts.GetComponent<Rigidbody>().drag = ragDrag;
			parts.GetComponent<Rigidbody>().isKinematic = flag;
			if(parts.GetComponent<CapsuleCollider>()) {
				parts.GetComponent<CapsuleCollider>().isTrigger = flag2;
			}
			if(parts.GetComponent<SphereCollider>()) {
				parts.GetComponent<SphereCollider>().isTrigger = flag2;
			}
		}

		/// <summary>
		/// Same as ResetSpring except that the bone is looked up with FindDeep2.
		/// </summary>
		private void ResetSpring2(string name, bool flag, bool flag2) {
			GameObject parts = FindDeep2(this.gameObject, name);
			if(parts == null) {
				return;
			}
			parts.GetComponent (typeof(Rigidbody));
			parts.GetComponent<Rigidbody>().drag = ragDrag;
			parts.GetComponent<Rigidbody>().isKinematic = flag;
			if(parts.GetComponent<CapsuleCollider>()) {
				parts.GetComponent<CapsuleCollider>().isTrigger = flag2;
			}
			if(parts.GetComponent<SphereCollider>()) {
				parts.GetComponent<SphereCollider>().isTrigger = flag2;
			}
		}
		/// <summary>
		/// Searches under the given object and also skips bones that have no Rigidbody, so it can
		/// run on partly built skeletons.
		/// </summary>
		private void ResetSpring(string name, GameObject pa, bool flag, bool flag2) {
			GameObject parts = FindDeep(pa, name);
			if(parts == null) {
				return;
			}
			if(parts.GetComponent<Rigidbody>() == null) {
				return;
			}
			parts.GetComponent<Rigidbody>().drag = ragDrag;
			parts.GetComponent<Rigidbody>().isKinematic = flag;
			if(parts.GetComponent<CapsuleCollider>()) {
				parts.GetComponent<CapsuleCollider>().isTrigger = flag2;
			}
			if(parts.GetComponent<SphereCollider>()) {
				parts.GetComponent<SphereCollider>().isTrigger = flag2;
			}
		}

		/// <summary>
		/// Handles the joint_ layout. The root body, hip and torso are set directly and must exist.
		/// Each limb is then passed the Rigidbody of the bone above it, for example joint_LeftKnee
		/// gets joint_LeftHip's body and joint_Head gets joint_Torso's.
		/// </summary>
		private void restoreRagDoll2(int no2, bool flag, bool flag2) {
			GameObject charaObj = Main.ch[no2];

			// The root Rigidbody is set again here, matching the value restoreRagDoll already gave
			// it for the same flag.
			charaObj.GetComponent<Rigidbody>().isKinematic = flag;

			GameObject joint_HipMaster = FindDeep(charaObj, "joint_HipMaster");
			joint_HipMaster.GetComponent<Rigidbody>().isKinematic = flag;
			joint_HipMaster.GetComponent<Rigidbody>().drag = ragDrag;
			joint_HipMaster.GetComponent<BoxCollider>().isTrigger = flag2;
			GameObject joint_Torso = FindDeep(charaObj, "joint_Torso");
			joint_Torso.GetComponent<Rigidbody>().isKinematic = flag;
			joint_Torso.GetComponent<Rigidbody>().drag = ragDrag;
			joint_Torso.GetComponent<BoxCollider>().isTrigger = flag2;


			ResetSpring2 ("joint_Head", FindDeep (charaObj, "joint_Torso").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_LeftHip", FindDeep (charaObj, "joint_HipMaster").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_LeftKnee", FindDeep (charaObj, "joint_LeftHip").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_LeftFoot", FindDeep (charaObj, "joint_LeftKnee").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_RightHip", FindDeep (charaObj, "joint_HipMaster").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_RightKnee", FindDeep (charaObj, "joint_RightHip").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_RightFoot", FindDeep (charaObj, "joint_RightKnee").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_LeftArm", FindDeep (charaObj, "joint_Torso").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_LeftElbow", FindDeep (charaObj, "joint_LeftArm").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_RightArm", FindDeep (charaObj, "joint_Torso").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("joint_RightElbow", FindDeep (charaObj, "joint_RightArm").GetComponent<Rigidbody> (), flag, flag2);
		}

		/// <summary>
		/// The limb is searched under this object, not under the parent body's hierarchy. A missing
		/// limb is skipped, and a found one is assumed to have a Rigidbody.
		/// </summary>
		private void ResetSpring2(string name, Rigidbody parent, bool flag, bool flag2) {
			GameObject parts = FindDeep(this.gameObject, name);
			if(parts == null) {
				return;
			}
			parts.GetComponent<Rigidbody>().drag = ragDrag;
			parts.GetComponent<Rigidbody>().isKinematic = flag;
			if(parts.GetComponent<CapsuleCollider>()) {
				parts.GetComponent<CapsuleCollider>().isTrigger = flag2;
			}
			if(parts.GetComponent<SphereCollider>()) {
				parts.GetComponent<SphereCollider>().isTrigger = flag2;
			}
		}

		/// <summary>
		/// Handles the Root_M layout. Root_M and Spine1_M must exist with a Rigidbody, and either a
		/// box or a capsule collider may carry the trigger flag. Every limb below is passed
		/// Root_M's body.
		/// </summary>
		private void restoreRagDoll3(int no2, bool flag, bool flag2) {
			GameObject charaObj = Main.ch[no2];
			charaObj.GetComponent<Rigidbody>().isKinematic = flag;

			GameObject Root_M = FindDeep2(charaObj, "Root_M");
			Root_M.GetComponent<Rigidbody>().isKinematic = flag;
			Root_M.GetComponent<Rigidbody>().drag = ragDrag;
			if(Root_M.GetComponent<BoxCollider> ()) {
				Root_M.GetComponent<BoxCollider>().isTrigger = flag2;
			}
			if(Root_M.GetComponent<CapsuleCollider> ()) {
				Root_M.GetComponent<CapsuleCollider>().isTrigger = flag2;
			}
			GameObject Spine1_M = FindDeep2(charaObj, "Spine1_M");
			Spine1_M.GetComponent<Rigidbody>().isKinematic = flag;
			Spine1_M.GetComponent<Rigidbody>().drag = ragDrag;
			if(Spine1_M.GetComponent<BoxCollider> ()) {
				Spine1_M.GetComponent<BoxCollider>().isTrigger = flag2;
			}
			if(Spine1_M.GetComponent<CapsuleCollider> ()) {
				Spine1_M.GetComponent<CapsuleCollider>().isTrigger = flag2;
			}


			ResetSpring2 ("Head_M", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Hip_L", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Knee_L", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Hip_R", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Knee_R", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Shoulder_L", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Elbow_L", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Shoulder_R", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);
			ResetSpring2 ("Elbow_R", FindDeep2 (charaObj, "Root_M").GetComponent<Rigidbody> (), flag, flag2);

		}

		/// <summary>
		/// Builds the Hips-layout colliders that restoreRagDoll later toggles. Each call adds
		/// another BoxCollider to Hips and Spine, and the settings go to the first one GetComponent
		/// returns, so it is meant to run once per skeleton.
		/// </summary>
		private void setCollider(bool flag) {
			GameObject charaObj = this.gameObject;
			GameObject Hips = FindDeep(charaObj, "Hips");
			Hips.AddComponent(typeof(BoxCollider));
			Hips.GetComponent<BoxCollider>().isTrigger = flag;
			// Both boxes are 0.18 by 0.2 by 0.2. The Hips box is centred 0.096 below its bone and
			// the Spine box 0.1 above, so together they span the trunk.
			Hips.GetComponent<BoxCollider>().size = new Vector3(0.180000007f, 0.200000003f, 0.200000003f);
			Hips.GetComponent<BoxCollider>().center = new Vector3(0f, -0.096f, -0.016f);
			GameObject Spine = FindDeep(charaObj, "Spine");
			Spine.AddComponent(typeof(BoxCollider));
			Spine.GetComponent<BoxCollider>().isTrigger = flag;
			Spine.GetComponent<BoxCollider>().size = new Vector3(0.180000007f, 0.200000003f, 0.200000003f);
			Spine.GetComponent<BoxCollider>().center = new Vector3(0f, 0.1f, -0.016f);



			// Each part is given its parent bone's Rigidbody along the chain: head and arms hang
			// from Spine, upper legs from Hips, then each lower segment from the one above (for
			// example LeftFoot from LeftLeg).
			setPartsCollider ("Head", FindDeep(charaObj, "Spine").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("LeftUpLeg", FindDeep(charaObj, "Hips").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("LeftLeg", FindDeep(charaObj, "LeftUpLeg").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("LeftFoot", FindDeep(charaObj, "LeftLeg").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("RightUpLeg", FindDeep(charaObj, "Hips").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("RightLeg", FindDeep(charaObj, "RightUpLeg").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("RightFoot", FindDeep(charaObj, "RightLeg").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("LeftArm", FindDeep(charaObj, "Spine").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("LeftForeArm", FindDeep(charaObj, "LeftArm").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("RightArm", FindDeep(charaObj, "Spine").GetComponent<Rigidbody>(), flag);
			setPartsCollider ("RightForeArm", FindDeep(charaObj, "RightArm").GetComponent<Rigidbody>(), flag);

		}
	}
}
