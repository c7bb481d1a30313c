using UnityEngine;

namespace Yandere {
/// <summary>
/// Scene markers the characters walk to (found by Character.Start at "/Main2"): way points, and
/// the seats and toilets that a character takes for itself. Each *Own array holds, per seat, the
/// number of the character that took it, or -1 while it is free.
/// </summary>
public class Main2 : MonoBehaviour {
	public GameObject[] wayPoints;

	public GameObject[] libChairs;		// library
	public int[] libChairsOwn;
	public GameObject[] SeaChairs;		// beach
	public int[] SeaChairsOwn;
	public GameObject[] CouncilChairs;	// council room
	public int[] CouncilChairsOwn;
	public GameObject[] mensToilets;	// boys' toilets ("wct" and "toilet02")
	public int[] mensToiletsOwn;

	// Every seat starts free: one owner entry per seat, all -1. This runs on Awake and again on
	// Start, so seats assigned after the component was added are covered too; an owner array
	// that already fits its seats is kept.
	void Awake() { fit(); }
	void Start() { fit(); }

	void fit() {
		libChairsOwn = free(libChairs, libChairsOwn);
		SeaChairsOwn = free(SeaChairs, SeaChairsOwn);
		CouncilChairsOwn = free(CouncilChairs, CouncilChairsOwn);
		mensToiletsOwn = free(mensToilets, mensToiletsOwn);
	}

	static int[] free(GameObject[] seats, int[] own) {
		int n = seats == null ? 0 : seats.Length;
		if (own != null && own.Length == n) return own;
		own = new int[n];
		for (int i = 0; i < n; i++) own[i] = -1;
		return own;
	}
}
}
