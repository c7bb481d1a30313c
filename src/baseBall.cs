using UnityEngine;

namespace Yandere {
/// <summary>
/// The baseball (Main.baseBall) of the pitch to the player in the batter's box. The pitcher
/// (Character.stateBaseBallClub) sets speed and Main.stateBaseBall 1; the player's swing
/// (Character.bat0Swing) sets stateBaseBall 2. The ball flies at speed; a swing that meets it near
/// the bat (Main.bat0) is a home run, otherwise at the plate (Main2.wayPoints[21]) it is a strike
/// (near the plate, or swung at) or a ball. The count in Main (unfairBall, strikeBall, outCount,
/// homeRun) is kept, the call is shown to the player, and stateBaseBall goes back to 0 for the
/// next pitch.
/// </summary>
public class baseBall : MonoBehaviour {
	public Vector3 speed;	// velocity given by the pitcher; zero while no pitch is in the air
	Main main;
	Main2 main2;
	float flight;			// seconds a hit ball flies on; 0 while not hit

	void Start() {
		main = GameObject.Find("/Main").GetComponent<Main>();
		main2 = GameObject.Find("/Main2").GetComponent<Main2>();
	}

	void Update() {
		if (main.stateBaseBall == 0) return;
		if (speed.sqrMagnitude == 0f) {
			main.stateBaseBall = 0;	// a swing with no pitch in the air
			return;
		}
		transform.position += speed * Time.deltaTime;
		if (flight > 0f) {
			flight -= Time.deltaTime;
			if (flight <= 0f) end();
			return;
		}
		if (main.stateBaseBall == 2 && main.bat0 && Vector3.Distance(transform.position, main.bat0.transform.position) < 1f) {
			speed = (Vector3.up - speed.normalized) * speed.magnitude * 3f;	// back over the pitcher, high
			flight = 3f;
			main.homeRun++;
			main.strikeBall = main.unfairBall = 0;
			say("Home run!", "ホームラン！");
			return;
		}
		Vector3 plate = main2.wayPoints[21].transform.position;
		if (Vector3.Dot(plate - transform.position, speed) > 0f) return;	// not past the plate yet
		Vector3 off = transform.position - plate;
		off.y = 0f;
		// The pitcher aims within about 0.3 of the plate sideways when it must throw a strike.
		if (off.magnitude <= 0.3f || main.stateBaseBall == 2) {
			main.strikeBall++;
			if (main.strikeBall >= 3) {
				main.outCount++;
				main.strikeBall = main.unfairBall = 0;
				say("Strike! You're out", "ストライク！アウト");
			} else {
				say("Strike!", "ストライク！");
			}
		} else {
			main.unfairBall++;
			if (main.unfairBall >= 4) {
				main.strikeBall = main.unfairBall = 0;
				say("Ball four", "フォアボール");
			} else {
				say("Ball", "ボール");
			}
		}
		end();
	}

	void end() {
		speed = Vector3.zero;
		flight = 0f;
		main.stateBaseBall = 0;
	}

	static void say(string english, string japanese) {
		Main.chcc[2].showMessage(Main.English ? english : japanese);
	}
}
}
