using UnityEngine;

namespace Yandere {
/// <summary>
/// A meal tray item. food is the dish on it, which the character eating from the tray takes in
/// hand and finishes (Character.stateEat2).
/// </summary>
public class tray : MonoBehaviour {
	public GameObject food;
}
}
