using UnityEngine;
using UnityEngine.Advertisements;

namespace Yandere {
/// <summary>
/// Video ads (Main.ads). At game over the player may watch a rewarded video to continue
/// (ShowRewardedAd), and a plain video may be shown when the game restarts (ShowAd).
/// </summary>
public class Ads : MonoBehaviour {
	// A plain video; nothing depends on how it ends.
	public void ShowAd() {
		if (!Advertisement.IsReady("video")) return;
		Advertisement.Show("video", new ShowOptions { resultCallback = result => Debug.Log("Ad video: " + result) });
	}

	/// <summary>
	/// A rewarded video. Reward no is given only when the video was watched to the end;
	/// 0 is the one the game over screens offer: continue the game.
	/// </summary>
	public void ShowRewardedAd(int no) {
		if (!Advertisement.IsReady("rewardedVideo")) return;
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = result => {
			Debug.Log("Ad rewardedVideo: " + result);
			if (result == ShowResult.Finished && no == 0) continueGame();
		} });
	}

	// Undoes the game over: a dead player is revived through Character.Heal (which also clears
	// Main.isGameOver); an arrested one is let go by its captors and stands up again.
	void continueGame() {
		Main main = GameObject.Find("/Main").GetComponent<Main>();
		Character p = Main.chcc[main.playerNo];
		if (p.isDead) {
			p.StartCoroutine("Heal", p.no);
			return;
		}
		p.clearMurderNo(p.no);
		p.isCrouch = false;
		p.anim.SetBool("APPREHENDED", false);
		Main.isGameOver = false;
	}
}
}
