/*
 * Spawns a bullet from this character's gunfire point at the character indexed in Main.ch and
 * Main.chcc, then plays the shot sound and a muzzle effect that is destroyed after 0.5 seconds.
 * SakuraFire shoots at once at murderNo. NPCfire(int) stores its target in NPCfireTarget, plays
 * the "Fire" animation trigger and calls the parameterless NPCfire half a second later, which
 * reads that field back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		void SakuraFire ()
		{
			if (isDead)
				return;
			int no = murderNo;
			if (no < 0)
				return;
			playSound (main.se2);
			var rnd = new Vector3 (
				          UnityEngine.Random.Range (-0.1f, 0.1f),
				          UnityEngine.Random.Range (-0.1f, 0.1f),
				          UnityEngine.Random.Range (-0.1f, 0.1f)
			          );// 照準のばらつき
			rnd = Vector3.zero;
			// Aims ahead of the target along its facing by its speed; with speed 2 the aim point
			// is 2 units in front of it.
			var rot = Quaternion.LookRotation (
				          Main.ch [no].transform.position + Main.ch [no].transform.forward * Main.chcc [no].speed - gunfire.position
			          );// 先読み
			GameObject bullet = Instantiate (Resources.Load ("PoliceBullet") as GameObject, gunfire.position + rnd * 0.1f, rot) as GameObject;
			bullet.name = bullet.name.Replace ("(Clone)", string.Empty);
			bullet.transform.position = gunfire.position + rnd * 0.1f;
			// The travel direction points at the hip with no lead, so it can differ from the spawn
			// rotation.
			bullet.GetComponent<PoliceBullet> ().fw = (
				Main.chcc [no].playerHipmaster.transform.position - gunfire.position
			).normalized;
			bullet.GetComponent<PoliceBullet> ().owner = this.no;

			GameObject ps = Instantiate (ps3, gunfire.position, Quaternion.identity) as GameObject;
			Destroy (ps, 0.5f);
		}

		void NPCfire (int no)
		{
			if (isDead)
				return;
			if (no < 0)
				return;
			// Type 45 may fire with no reload left.
			if (type != 45 && reload <= 0)
				return;
			NPCfireTarget = no;
			anim.SetTrigger ("Fire");
			// Invoke by name can only reach the parameterless overload, so the target goes through
			// NPCfireTarget.
			Invoke ("NPCfire", 0.5f);
		}

		void NPCfire ()
		{
			if (isDead)
				return;
			int no = NPCfireTarget;
			playSound (main.se2);
			var rnd = new Vector3 (
				          UnityEngine.Random.Range (-0.1f, 0.1f),
				          UnityEngine.Random.Range (-0.1f, 0.1f),
				          UnityEngine.Random.Range (-0.1f, 0.1f)
			          );// 照準のばらつき
			rnd = Vector3.zero;
			var rot = Quaternion.LookRotation (
				          Main.ch [no].transform.position - gunfire.position
			          );
			GameObject bullet = Instantiate (Resources.Load ("NPCBullet") as GameObject, gunfire.position + rnd * 0.1f, rot) as GameObject;
			bullet.name = bullet.name.Replace ("(Clone)", string.Empty);
			bullet.GetComponent<NPCbullet> ().fw = (
				Main.chcc [no].playerTorso.transform.position - gunfire.position
			).normalized;
			bullet.GetComponent<NPCbullet> ().owner = this.no;

			// Type 45 uses no ammo, matching its reload exemption above.
			if (type != 45) {
				holdItem.GetComponent<weapon> ().bullets--;
				reload--;
			}

			GameObject ps = Instantiate (ps3, gunfire.position, Quaternion.identity) as GameObject;
			Destroy (ps, 0.5f);
		}

		void itemPickup ()
		{
			itemEquipRightHand (holdItem);
		}
	}
}
