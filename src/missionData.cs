namespace Yandere {
/// <summary>
/// Save record of mission progress (Main.mis1, stored under "mis1" by Main.missionSave).
/// locked[n] is 0 while mission n is not achieved, 1 once achieved with the reward still to
/// collect, and 2 when the reward has been received. GP is the player's points from rewards.
/// </summary>
[System.Serializable]
public class missionData {
	public int[] locked = new int[100];	// room for every mission number (the code uses up to 23)
	public int GP;
}
}
