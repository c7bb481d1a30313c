using UnityEngine;

namespace Yandere {
/// <summary>
/// An on-screen pad button (Main._joypadA, B, X, Y, L, R). The UI sets onClicked when the button
/// is pressed; Main's button reads take it as a press, and the player's frame clears it
/// (Character.Player.cs) once the input has been handled.
/// </summary>
public class Joypad : MonoBehaviour {
	public bool onClicked;
}
}
