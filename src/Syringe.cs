using UnityEngine;

namespace Yandere {
/// <summary>
/// A syringe item. Character.SyringeAttack injects it once: no picks the drug's effect, mname is
/// the drug's name said on injection, and empty is set when it has been used.
/// </summary>
public class Syringe : MonoBehaviour {
	public int no;
	public string mname = string.Empty;
	public bool empty;
}
}
