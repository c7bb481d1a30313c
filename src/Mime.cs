using UnityEngine;

namespace Yandere {
/// <summary>
/// A mine item ("Mine", "BigMine"). Setting trigger (on drop, throw, or as a present) arms it;
/// after a short delay that lets the one who set it step away, the first living character that
/// comes within 1 sets it off, and it explodes like a time bomb (radius 4) and is gone.
/// </summary>
public class Mime : MonoBehaviour {
	public bool trigger;		// armed
	public float delay = 3f;	// seconds from arming until it reacts

	void Update() {
		if (!trigger) return;
		if (delay > 0f) {
			delay -= Time.deltaTime;
			return;
		}
		for (int i = 0; i < Main.ch.Count; i++) {
			Character c = Main.chcc[i];
			if (c == null || c.isDead || c.isExit) continue;
			if (Vector3.Distance(Main.ch[i].transform.position, transform.position) > 1f) continue;
			TimeBomb.Explode(transform.position, 4f, 150f);
			Destroy(gameObject);
			return;
		}
	}
}
}
