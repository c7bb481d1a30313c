using UnityEngine;

namespace Yandere {
/// <summary>
/// A student's desk. item is something left in it for the owner (for example "choco"), taken out
/// by the owner in Character.stateGetItemFromDesk; null when empty.
/// </summary>
public class desk : MonoBehaviour {
	public GameObject item;
}
}
