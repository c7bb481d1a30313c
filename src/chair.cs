using UnityEngine;

namespace Yandere {
/// <summary>
/// A seat characters reserve before sitting (class and cafe chairs). reserveNo is the number of
/// the character that reserved it, -1 while free; type is the kind of cafe seat a maid serves
/// (0 or 1).
/// </summary>
public class chair : MonoBehaviour {
	public int reserveNo = -1;
	public int type;
}
}
