using UnityEngine;

namespace Yandere {
/// <summary>
/// A round from a police officer at the one being captured (Character.SakuraFire; prefab
/// "PoliceBullet"). It flies along fw, and the first character it touches, other than the
/// shooter, loses hp through Character.getDamage, which ends the game when the player dies. A
/// solid collider stops it too.
/// </summary>
public class PoliceBullet : bullet {
	protected override void hit(Character c, string part) {
		c.getDamage(owner, part, transform.position, fw, (int)(damage / 2f), damage);
	}
}
}
