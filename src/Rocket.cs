using UnityEngine;

namespace Yandere {
/// <summary>
/// A rocket from the rocket launcher or the helicopter (Character.fire, heliFire; prefab
/// "Rocket"). It flies along fw and explodes on the first character other than the shooter or
/// the first solid collider it touches, or after 5 seconds in the air. The blast hurts every
/// living character within radius, more the nearer it is, through Character.getDamage2b.
/// </summary>
public class Rocket : MonoBehaviour {
	public Vector3 fw;			// direction of flight, a unit vector
	public int owner;			// character number of the shooter
	public float damage = 150f;	// at the centre of the blast
	public float speed = 20f;	// units per second
	public float radius = 5f;
	float timer = 5f;

	void Update() {
		transform.position += fw * speed * Time.deltaTime;
		timer -= Time.deltaTime;
		if (timer <= 0f) explode();
	}

	void OnTriggerEnter(Collider other) {
		Character c = other.GetComponentInParent<Character>();
		if (c != null ? c.no != owner : !other.isTrigger) explode();
	}

	void explode() {
		TimeBomb.Explode(transform.position, radius, damage, owner);
		Destroy(gameObject);
	}
}
}
