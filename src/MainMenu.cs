using System.Globalization;
using UnityEngine;

namespace Yandere {
/// <summary>
/// Online side of the main menu, on the Main object. Main polls the shared room and hands each
/// record to this component: UserUpdate gives other players' positions to the characters that
/// stand in for them (isDataOn), CmdUpdate gives orders to the character the own chat name is
/// set on (doCommand). A position is "x,y,z,rotY,sex,hairNo,cosNo,megane,isItemHave,speed" as
/// Main.webPosSendNow writes it, an order "target<>x,y,z" as Main.cmdSend writes it.
/// </summary>
public class MainMenu : MonoBehaviour {
	// Online name per character number; character m stands in for the player named profiles[m].
	// Main reads a name only when it has 5 characters at most.
	public string[] profiles;

	// Main reads profiles[m] for every character number, so there is a name, empty if unset, for each.
	void Start() {
		if (profiles == null || profiles.Length < Main.ch.Count) System.Array.Resize(ref profiles, Main.ch.Count);
		for (int i = 0; i < profiles.Length; i++) {
			if (profiles[i] == null) profiles[i] = string.Empty;
		}
	}

	/// <summary>
	/// A ghost: the character takes the other player's place, facing and walking speed, and their
	/// hair, costume and glasses. Sex and the held item are not taken over, since the character's
	/// body and hands stay its own.
	/// </summary>
	public void isDataOn(string[] data, GameObject chObj, Character c) {
		if (!named(c)) return;
		Vector3 pos;
		float rotY, speed;
		int hairNo, cosNo, megane;
		if (!toVector(data, out pos) || !toFloat(data[3], out rotY) || !toFloat(data[9], out speed)) return;
		if (!int.TryParse(data[5], out hairNo) || !int.TryParse(data[6], out cosNo) || !int.TryParse(data[7], out megane)) return;

		chObj.transform.position = pos;
		chObj.transform.rotation = Quaternion.Euler(0f, rotY, 0f);
		c.speed = speed;
		if (c.anim) c.anim.SetFloat("speed", speed);
		if (c.hairNo != hairNo || c.cosNo != cosNo || c.megane != megane) {
			c.hairNo = hairNo;
			c.cosNo = cosNo;
			c.megane = megane;
			GetComponent<Main>().setupHair(c.no, c.hairNo, c.rev, c.hairColor, c.eyeColor, c.megane, c.cosNo);
		}
	}

	/// <summary>
	/// A move order (CmdUnsetUpdateNow: "移動命令"), "target<>x,y,z" as Main.cmdSend sends it: when
	/// it is addressed to the own chat name, the character walks to the position, as one called
	/// over does (state 21, Call), and waits there. True when it was carried out (Main then clears
	/// it on the server); another record, such as a plain position, is left alone.
	/// </summary>
	public bool doCommand(GameObject chObj, Character c, string sender, string command) {
		string[] order = command.Split(new[] { "<>" }, System.StringSplitOptions.None);
		Vector3 pos;
		if (!named(c) || order.Length != 2 || order[0] != GetComponent<Main>().env1.chatUserName || !toVector(order[1].Split(','), out pos)) return false;
		c.reportNo = -1;	// nobody to look at when it gets there
		c.goalPos = pos;
		c.newGoal0(21, null);
		return true;
	}

	// Only a character with a name stands in for a player; the own player is never moved.
	bool named(Character c) {
		return profiles[c.no] != string.Empty && c.no != GetComponent<Main>().playerNo;
	}

	// Numbers are read with '.' as the decimal mark, as the sender writes them in most cultures.
	static bool toFloat(string s, out float f) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	static bool toVector(string[] data, out Vector3 v) {
		float x = 0f, y = 0f, z = 0f;
		bool ok = data.Length >= 3 && toFloat(data[0], out x) && toFloat(data[1], out y) && toFloat(data[2], out z);
		v = new Vector3(x, y, z);
		return ok;
	}
}
}
