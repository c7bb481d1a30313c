using UnityEngine;

namespace Yandere {
/// <summary>
/// A gun item. Its rounds stay with the gun when it changes hands: the holder copies bullets and
/// magazine when it takes aim (Character.AimWeaponOn, Main's present to another character), and
/// each shot takes one round from bullets.
/// </summary>
public class weapon : MonoBehaviour {
	public int bullets = 30;	// rounds left in the gun
	public int magazine = 3;	// spare magazines, shown beside the rounds
}
}
