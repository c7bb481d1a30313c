using UnityEngine;

namespace Yandere {
/// <summary>
/// A puff of flame from the flame gun (Character.fire; prefab "FireBullet"). It drifts along fw
/// for a short reach, burns every character it passes through except the shooter (through
/// Character.getDamage2b, whose own cooldown spaces the burns), and dies out on a solid collider.
/// </summary>
public class FireBullet : MonoBehaviour {
	public Vector3 fw;			// direction of flight, a unit vector
	public int owner;			// character number of the shooter
	public float damage = 5f;
	public float speed = 8f;	// units per second
	public float life = 1f;		// seconds, so the flame reaches 8 units

	void Start() {
		Destroy(gameObject, life);
	}

	void Update() {
		transform.position += fw * speed * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other) {
		Character c = other.transform.root.GetComponent<Character>();
		if (c != null) {
			if (c.no != owner) c.getDamage2b(owner, other.name, transform.position, fw, damage / 2f, damage);
		} else if (!other.isTrigger) {
			Destroy(gameObject);
		}
	}
}
}
