using UnityEngine;

namespace Yandere {
/// <summary>
/// A time bomb item ("TimeBomb", "BigTimeBomb"; also dropped by the helicopter). Setting trigger
/// (on drop, throw, as a present, or from the helicopter) starts its clock; when the clock runs
/// out it explodes where it is, held or not, and is gone.
/// </summary>
public class TimeBomb : MonoBehaviour {
	public bool trigger;		// armed: the clock is running
	public float timer = 10f;	// seconds from arming to the blast

	void Update() {
		if (!trigger) return;
		timer -= Time.deltaTime;
		if (timer > 0f) return;
		Explode(transform.position, 5f, 150f);
		Destroy(gameObject);
	}

	/// <summary>
	/// A blast at pos (also used by the mine, Mime, and the Rocket): every living character within
	/// radius loses hp, more the nearer it is, and is thrown away from pos: through
	/// Character.getDamage2b when the blast has an attacker (owner), else through getDamage (-1).
	/// </summary>
	public static void Explode(Vector3 pos, float radius, float damage, int owner = -1) {
		for (int i = 0; i < Main.ch.Count; i++) {
			Character c = Main.chcc[i];
			if (c == null || c.isDead || c.isExit) continue;
			Vector3 d = Main.ch[i].transform.position + Vector3.up - pos;
			if (d.magnitude > radius) continue;
			float hit = damage * (1f - d.magnitude / radius);
			if (owner >= 0) c.getDamage2b(owner, "Spine", pos, d.normalized, hit / 2f, hit);
			else c.getDamage(-1, "Spine", pos, d.normalized, (int)(hit / 2f), hit);
		}
	}
}
}
