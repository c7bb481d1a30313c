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
	public float radius = 5f;
	public float damage = 150f;	// at the centre of the blast

	void Update() {
		if (!trigger) return;
		timer -= Time.deltaTime;
		if (timer > 0f) return;
		Explode(transform.position, radius, damage);
		Destroy(gameObject);
	}

	/// <summary>
	/// A blast at pos (also used by the mine, Mime): every living character within radius loses
	/// hp through Character.getDamage, more the nearer it is, and is thrown away from pos. A blast
	/// has no attacker (-1).
	/// </summary>
	public static void Explode(Vector3 pos, float radius, float damage) {
		for (int i = 0; i < Main.ch.Count; i++) {
			Character c = Main.chcc[i];
			if (c == null || c.isDead || c.isExit) continue;
			Vector3 d = Main.ch[i].transform.position + Vector3.up - pos;
			if (d.magnitude > radius) continue;
			float hit = damage * (1f - d.magnitude / radius);
			c.getDamage(-1, "Spine", pos, d.normalized, (int)(hit / 2f), hit);
		}
	}
}
}
