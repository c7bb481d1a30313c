using UnityEngine;

namespace Yandere {
/// <summary>
/// A ball that is thrown, served or passed (Character.shootBall, serveTennis, stateCatchBall). It
/// leaves the hand with gravity off and flies straight; timer is its flight time, after which
/// gravity takes it and it falls. owner is the number of the character that threw it.
/// </summary>
public class ball2 : MonoBehaviour {
	public int owner = -1;
	public float timer;		// seconds of straight flight left

	void Update() {
		if (timer <= 0f) return;
		timer -= Time.deltaTime;
		if (timer > 0f) return;
		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb) rb.useGravity = true;
	}
}
}
