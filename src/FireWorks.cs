using UnityEngine;

namespace Yandere {
/// <summary>
/// The fireworks item ("FireWorks"). Dropping or throwing it lights it (timer 5 s); when the
/// timer runs out Main starts the show where it lies (Main.doFireWorks) and the item is used up.
/// </summary>
public class FireWorks : MonoBehaviour {
	public float timer;		// seconds until the show; 0 while not lit
	public int type = 2;	// size of the show: Main.doFireWorks fires type * 2 bursts

	void Update() {
		if (timer <= 0f) return;
		timer -= Time.deltaTime;
		if (timer > 0f) return;
		Main main = GameObject.Find("/Main").GetComponent<Main>();
		main.StartCoroutine(main.doFireWorks(type, transform.position));
		Destroy(gameObject);
	}
}
}
