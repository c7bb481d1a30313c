using UnityEngine;

namespace Yandere {
/// <summary>
/// A character's home room ("/OneRooms/OneRoomM|L|R" + character number): where the character
/// goes home to, and the bed and chair it uses there.
/// </summary>
public class OneRoom : MonoBehaviour {
	public GameObject home;
	public GameObject bed;
	public GameObject chair;
}
}
