using UnityEngine;

namespace Yandere {
/// <summary>
/// A round from a gun the player handles (Character.fire, heliFire; prefab "Bullet"). It flies
/// along fw at speed, and the first character it touches, other than the shooter, takes damage
/// through Character.getDamage2b on the body part touched. A solid collider stops it too.
/// </summary>
public class bullet : MonoBehaviour {
	public Vector3 fw;			// direction of flight, a unit vector
	public int owner;			// character number of the shooter
	public float damage = 20f;
	public float speed = 25f;	// units per second

	// A miss is gone after 3 seconds (75 to 180 units at the speeds the guns give).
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
			hit(c, other.name);
		} else if (other.isTrigger) {
			return;	// trigger zones do not stop a bullet
		}
		Destroy(gameObject);
	}

	// The push grows with the damage: half of it. The shooter is seen doing a murder for 1 s
	// (setNowMurder, kept up by the shooter's timer4).
	protected virtual void hit(Character c, string part) {
		Main.chcc[owner].timer4 = 1f;
		Main.chcc[owner].setNowMurder();
		c.getDamage2b(owner, part, transform.position, fw, damage / 2f, damage);
	}
}
}
