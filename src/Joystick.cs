using UnityEngine;

namespace Yandere {
/// <summary>
/// An on-screen stick (Main._joystickR). The UI keeps Position at the stick's tilt, each axis
/// from -1 to 1 and zero at rest; the player's frame reads it when the pad's right stick is at rest.
/// </summary>
public class Joystick : MonoBehaviour {
	public Vector2 Position;
}
}
