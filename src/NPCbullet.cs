using UnityEngine;

namespace Yandere {
/// <summary>
/// A round from an armed character that is not the player (Character.NPCfire; prefab
/// "NPCBullet"). It flies along fw, and the first character it touches, other than the shooter,
/// takes damage through Character.getDamage3, which pays the shooter for a zombie it kills. A
/// solid collider stops it too.
/// </summary>
public class NPCbullet : bullet {
	protected override void hit(Character c, string part) {
		c.getDamage3(owner, part, transform.position, fw, (int)(damage / 2f), damage);
	}
}
}
