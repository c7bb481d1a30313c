namespace Yandere {
/// <summary>
/// Second save record, stored under "p1b"/"p2b": for every character, indexed by character number
/// as in Main.chcc, what it thinks of the player, its money and its lover. The load message
/// promises that evaluations and money are restored.
/// </summary>
[System.Serializable]
public class user2 {
	public float[] reputation = new float[0];	// Main.chcc[i].reputation[playerNo]
	public int[] money = new int[0];			// Main.chcc[i].money
	public int[] lover = new int[0];			// Main.chcc[i].lover, -1 none
}
}
