using UnityEngine;

namespace Yandere {
/// <summary>
/// A puff of flame from the flame gun (Character.fire; prefab "FireBullet", damage 5 and speed 8).
/// A bullet that dies out after 1 second, so the flame reaches 8 units; it burns every character
/// it passes through except the shooter (through bullet.hit, whose getDamage2b cooldown spaces the
/// burns), and dies out on a solid collider.
/// </summary>
public class FireBullet : bullet {
	void Start() {
		Destroy(gameObject, 1f);
	}

	void OnTriggerEnter(Collider other) {
		Character c = other.transform.root.GetComponent<Character>();
		if (c != null) {
			if (c.no != owner) hit(c, other.name);
		} else if (!other.isTrigger) {
			Destroy(gameObject);
		}
	}
}
}
