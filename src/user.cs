namespace Yandere {
/// <summary>
/// Save record of the player's own state, stored under "p1"/"p2" by Main.playSave and read back
/// by Main.playLoad (copied by userCopy, applied by copyUser2chcc, filled by copyChcc2user).
/// Loading puts the clock back to the morning, so only what lasts across days is kept. Money,
/// evaluations and lovers of every character, the player included, are in user2.
/// </summary>
[System.Serializable]
public class user {
	public int day;			// Main.day
	public float hp = 100f;	// the player's hp (an empty slot loads as a new game's)
	public float inteli;	// the player's intelligence
	public int clubNo;		// the player's club
	public int zombieKillCount;
}
}
