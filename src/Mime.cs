using UnityEngine;

namespace Yandere {
/// <summary>
/// A mine item ("Mine", "BigMine"). Setting trigger (on drop, throw, or as a present) arms it;
/// after a short delay that lets the one who set it step away, the first living character that
/// comes within range sets it off, and it explodes like a time bomb and is gone.
/// </summary>
public class Mime : MonoBehaviour {
	public bool trigger;		// armed
	public float delay = 3f;	// seconds from arming until it reacts
	public float range = 1f;	// a character this near sets it off
	public float radius = 4f;
	public float damage = 150f;	// at the centre of the blast

	void Update() {
		if (!trigger) return;
		if (delay > 0f) {
			delay -= Time.deltaTime;
			return;
		}
		for (int i = 0; i < Main.ch.Count; i++) {
			Character c = Main.chcc[i];
			if (c == null || c.isDead || c.isExit) continue;
			if (Vector3.Distance(Main.ch[i].transform.position, transform.position) > range) continue;
			TimeBomb.Explode(transform.position, radius, damage);
			Destroy(gameObject);
			return;
		}
	}
}
}
