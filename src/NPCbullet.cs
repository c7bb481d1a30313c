using UnityEngine;

namespace Yandere {
/// <summary>
/// A round from an armed character that is not the player (Character.NPCfire; prefab
/// "NPCBullet"). It flies along fw, and the first character it touches, other than the shooter,
/// takes damage through Character.getDamage3, which pays the shooter for a zombie it kills. A
/// solid collider stops it too.
/// </summary>
public class NPCbullet : MonoBehaviour {
	public Vector3 fw;			// direction of flight, a unit vector
	public int owner;			// character number of the shooter
	public float damage = 20f;
	public float speed = 25f;	// units per second

	void Start() {
		Destroy(gameObject, 3f);
	}

	void Update() {
		transform.position += fw * speed * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other) {
		Character c = other.transform.root.GetComponent<Character>();
		if (c != null) {
			if (c.no == owner) return;	// still leaving the shooter's body and gun
			c.getDamage3(owner, other.name, transform.position, fw, (int)(damage / 2f), damage);
		} else if (other.isTrigger) {
			return;	// trigger zones do not stop a bullet
		}
		Destroy(gameObject);
	}
}
}
