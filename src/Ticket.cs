using UnityEngine;

namespace Yandere {
/// <summary>
/// A clothes ticket ("ClothTicket"). no 0 buys a random costume at the clothes shop; any other
/// no is the costume Main.getTicket2CosNo gives for it.
/// </summary>
public class Ticket : MonoBehaviour {
	public int no;
}
}
