using UnityEngine;

namespace Yandere {
/// <summary>
/// Floating score text (prefab "point", made by Character.pointText, e.g. "-50hungry" in white):
/// shows text in col, rises half a unit per second and is gone after a second.
/// </summary>
public class point : MonoBehaviour {
	public string text = string.Empty;
	public Color col = Color.white;

	void Start() {
		TextMesh tm = GetComponentInChildren<TextMesh>();
		if (tm) {
			tm.text = text;
			tm.color = col;
		}
		Destroy(gameObject, 1f);
	}

	void Update() {
		transform.position += Vector3.up * 0.5f * Time.deltaTime;
	}
}
}
