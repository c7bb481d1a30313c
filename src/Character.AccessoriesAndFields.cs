/*
 * Attaches an accessory GameObject to a character's head or neck bone, then sets its local
 * position, rotation and scale from tuned constants chosen by the object's exact name. AcceEquip
 * reads the fields type, model, sex, hairNo and height, which must already hold this character's
 * values. It also needs playerHead and playerNeck to reference the bones before the call.
 * Characters with type 45 or 47, or model 2 and up, use one fixed table and leave early; all
 * others use a second table whose offsets vary by sex, hairstyle and height. Equipping a witchCap
 * in either table also writes magicLevel. The file also declares the rest of the character's
 * fields, grouped by theme, which the other Character parts and Main read and write.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Yandere {
/// <summary>
/// Holds a character's values: identity and looks, condition, relations to other characters, AI
/// state, flags, timers, and the components, bones, screen texts and scene objects it uses, with
/// the head and neck bones that accessories hang from. AcceEquip is its only behavior.
/// </summary>
public partial class Character : MonoBehaviour {
	/// <summary>
	/// AcceEquip compares this against 45 and 47, and either value sends every accessory to the
	/// alternate placement table.
	/// </summary>
	public int type = 0;

	// No.
	public int no = 0;

	// 0:Girl, 1:Boy
	public int sex = 0;

	/// <summary>
	/// Any value of 2 or more also selects the alternate table, and within that table only exactly
	/// 2 gets its own ribbon offset.
	/// </summary>
	public int model = 0;

	// 魔法レベル.
	public float magicLevel = 0f;

	// ヘアの種類.
	public int hairNo = 0;

	/// <summary>
	/// Drives a vertical correction in the default table, computed as (height - 1) * 0.8, so a
	/// height of 1 means no shift. If it stays at its default of 0, every height-adjusted item
	/// drops by 0.8 local units.
	/// </summary>
	public float height;
		
	/// <summary>
	/// Parent for every accessory except the scarf. All local offsets below are measured in this
	/// bone's space, so the first SetParent needs this reference assigned.
	/// </summary>
	public GameObject playerHead;
	/// <summary>
	/// Parent used only for the scarf, in both tables.
	/// </summary>
	public GameObject playerNeck;

	// Links to the managers, set in Start from /Main and /Main2.
	public Main main;
	public Main2 main2;

	// Player's character number; the code treats character 2 as the player.
	public int playerNo = 2;

	// Name indexes into Main.fnames/fnamesE and Main.lnames/lnamesE.
	public int fname = 0;
	public int lname = 0;

	// Looks saved with the settings: passed to main.setupHair and main.costumeEyeChange.
	public int cosNo = 0;
	public int hairColor = 0;
	public int eyeColor = 0;
	public int megane = 0;
	public bool rev = false;
	public int hairUndoNo = 0;	// hairNo restored by a HairUndoTicket
	public int hatNo = 0;
	public int nekoMimi = 0;
	public int headphone = 0;
	public bool isLongSkirt = false;
	public GameObject ribbonObj;
	public GameObject myHairObj;

	// Club: 0 none, 1 tennis, 2 swimming, 3 game, 4 karate, 5 basketball, 6 gardening, 7 music,
	// 8 cooking, 9 soccer, 100-102 council, 103 librarian, 110 safety committee.
	public int clubNo = 0;
	public int taikuNo = 0;	// P.E. subject, same numbering as clubNo
	public bool isArmBand = false;
	public MeshRenderer armBand;
	// Club names by clubNo (0 = no club, "帰宅部").
	public string[] clubNameE = { "Go-home", "Tennis", "Swimming", "Game", "Karate", "Baske", "Gardening", "Music", "Cooking", "Soccer" };
	public string[] clubNameJ = { "帰宅", "テニス", "水泳", "ゲーム", "空手", "バスケ", "園芸", "音楽", "調理", "サッカー" };

	// Condition. Needs run from 0 to 100.
	public float hp = 100f;
	public float hpMax = 100f;
	public float mp = 0f;
	public float power = 100f;
	public float hungry = 0f;
	public float urine = 0f;
	public float o2 = 100f;
	public float emotion = 0f;		// 0:平常 10:激怒 -10:喜重
	public float inteli = 0f;
	public int money = 1000;		// 円 (shown as $ money/100)
	public int bloody = 0;
	public int zombieKillCount = 0;

	// Reputation toward every character (Start makes 70 entries) and its summary (informationUpdate).
	public float[] reputation;
	public float LoveMax, HateMax, LovedMax, HatedMax, TotalEval, AVGEval;
	public int LoveMaxNo = -1, HateMaxNo = -1, LovedMaxNo = -1, HatedMaxNo = -1;
	public int goodRumorNo = -1, badRumorNo = -1;
	public int goodRumorPower = 0, badRumorPower = 0;

	// Other characters by number, -1 = none.
	public int lover = -1;
	public int talkingNo = -1;
	public int lastCommunicateNo = -1;
	public int targetNo = -1;
	public int murderNo = -1;
	public int deadNo = -1;
	public int reportNo = -1;
	public int captureReason = -1;
	public int targetedTeacher = -1;
	public int zomMaster = -1;
	public int lookTarget = -1;
	public int lookTarget2 = -1;
	public int lookableNearestNo = -1;
	public int isDakko = -1;
	public int isDrag = -1;
	public int isDrag2 = -1;
	public int isStraddle = -1;
	public int ridingLover = -1;
	public int HandShakeNo = -1;
	public int NPCfireTarget = -1;
	public int cafeTargeted = -1;
	public int informationNo = -1;
	public int wantAny = -1;		// index into foods
	public int lookCount = 0;

	// Talk lines picked at random: good/bad answer a compliment/insult, good2/bad2 say one;
	// no suffix = girls' Japanese, b_ = boys' Japanese, E = English.
	public string[] good = { "ありがとう！", "うれしい！" };
	public string[] b_good = { "ありがとな！", "うれしいぜ！" };
	public string[] goodE = { "Thank you!", "I'm so happy!" };
	public string[] bad = { "ひどい…", "なんでそんなこと\n言うの？" };
	public string[] b_bad = { "ひどいな…", "なんだと？" };
	public string[] badE = { "That's mean...", "Why would you\nsay that?" };
	public string[] good2 = { "かわいいね！", "すてき！", "すごいね！" };
	public string[] b_good2 = { "かっこいいな！", "いいね！", "すごいな！" };
	public string[] good2E = { "You look nice!", "You're cool!", "Great job!" };
	public string[] bad2 = { "バカ！", "キモい", "あっち行って！" };
	public string[] b_bad2 = { "バーカ！", "うざいな", "あっち行けよ！" };
	public string[] bad2E = { "Idiot!", "You're gross", "Go away!" };
	// Lecture lines (teach English, teachJ Japanese; same index).
	public string[] teach = { "Open your\ntextbooks", "This will be\non the test", "Take notes,\nplease", "Any questions?" };
	public string[] teachJ = { "教科書を\n開いてください", "ここはテストに\n出ますよ", "ノートを\nとってください", "質問はありますか？" };

	// AI state.
	public int state = 0;
	public int stackPoint = 0;
	stateInfo[] stateStack;
	public IEnumerator routine;
	public bool newGoalTanomu = false;
	public GameObject goal;
	public int goalNo = -1;
	public Vector3 goalPos;
	public Vector3 goalBias;
	public bool isGoal = true;
	public bool isGoal2 = false;
	public float speed = 1.5f;
	public bool wait = false;
	public bool freeze = false;
	public int sitType = 0;
	public int shoes = 0;			// 0:outdoor 1:indoor
	public int emotionFace = 0;
	public int kickCombo = 0;
	public int shakeCount = 0;
	public int isBarabara = 0;
	public int mySadohNo = 0;		// seat in the tea ceremony row
	public chair lastSittingChair;
	public string cafeOrder = string.Empty;
	public int cafeState = 0;
	public int cafeType = 0;
	public bool skipFlag = false;
	public bool speechFlag = false;

	// Navigation.
	NavMeshPath path;
	int index = 0;
	int length = 0;
	Vector3 NextPos;
	public bool isSakamichi = false;
	public bool isNoNavMesh = false;

	// Condition and place flags.
	public bool isDead = false;
	public bool isExit = false;
	public bool isSleep = false;
	public bool sleep = false;
	public bool isSitdown = false;
	public bool isCrouch = false;
	public bool isCommunicate = false;
	public bool isConfess = false;
	public bool isWantAny = false;
	public bool isKuji = false;
	public bool isIced = false;
	public bool isRocked = false;
	public bool isNoRagDoll = false;
	public bool isRagDoll = false;
	public bool existHead = true;
	public bool isHeartMoving = false;
	public bool isHandShake = false;
	public bool isStateEat = false;
	public bool isBath = false;
	public bool isBus = false;
	public string busName = string.Empty;
	public bool isMobile = false;
	public bool isSki = false;
	public bool isSwim = false;
	public bool isJump = false;
	public bool isJump2 = false;
	public bool isGround = false;
	public float dropPositionY = 0f;	// height a fall started from
	public bool inPool = false;
	public bool inWater = false;
	public bool inMensToilet = false;
	public bool inWomensToilet = false;
	public bool inDressingArea = false;
	public bool inBasement = false;
	public bool nowMurder = false;
	public bool nowSwing = false;
	public bool firstAttack = false;
	public bool magicFlag = false;

	// Windows the player has open.
	public bool messageWindow = false;
	public bool setupWindow = false;
	public bool itemWindow = false;
	public bool informationWindow = false;

	// Timers in seconds.
	public float timer, timer2, timer3, timer4, timer5, timer6;
	public float timerFast, timerFast2;
	public float pointTimer, ballonTalkTimer, talkTimer, mesTimer, kissTimer, ztimer, sleepTimer;

	// Components.
	public GameObject mecanim;
	public Animator anim;
	public NavMeshAgent agent;
	public Rigidbody rb;
	public CharacterController cc;
	public AudioSource audioSource;
	public LineRenderer LR;
	AnimatorStateInfo _stateInfo;
	AnimatorTransitionInfo _transitionInfo;
	Vector3 transformForward;
	RaycastHit hit;
	public float ragDrag = 0f;		// drag of the ragdoll bodies

	// Camera, level of detail and stick input.
	public Camera mainCamera;
	public Transform cameraTransform;
	public float cameraRotateSpeed = 90f;	// degrees per second
	public GameObject mirrorCamera;
	public float distCamera = 0f;
	public bool isRendere = true;	// on screen (no culling here, so always)
	public int useLOD = 0;
	float ax, ay, ax2, ay2;
	Vector3 input;
	public float upspeed = 0f;

	// Renderers of the body, hair and glasses.
	public SkinnedMeshRenderer skinRender;
	public MeshRenderer myHair;
	public MeshRenderer myHair2;
	public MeshRenderer myHair3;
	public MeshRenderer myMegane;

	// Bones and IK.
	public GameObject playerTorso;
	public GameObject playerHipmaster;
	public GameObject playerRightHand;
	public GameObject playerLeftHand;
	public GameObject eyebrow_left;
	public GameObject eyebrow_right;
	public Transform RIK;
	public Transform LIK;
	public Vector3 LeftHandPos;
	public Vector3 RightHandPos;
	public float lookWeight = 0f;

	// Balloon over the head.
	public GameObject Baloon;
	public GameObject Fukidasi;
	public SpriteRenderer FukidasiImage;
	public SpriteRenderer SmileImage;
	public SpriteRenderer NamidaImage;
	public SpriteRenderer WarnImage;
	public Transform SmileTransform;
	public Transform NamidaTransform;
	public Transform WarnTransform;
	public TextMesh fukidasi;
	public TextMesh StatusText;
	public TextMesh StatusTextOutline;
	public ParticleSystem heart;

	// Screen texts of the player (/Canvas/Game).
	public UnityEngine.UI.Text Text;
	public UnityEngine.UI.Text ActionText;
	public UnityEngine.UI.Text ActionText1;
	public UnityEngine.UI.Text ActionText2;
	public UnityEngine.UI.Text ActionStatic;
	public UnityEngine.UI.Text StatusText2;
	public UnityEngine.UI.Text gameMessage;
	public UnityEngine.UI.Image PanelImage;
	public UnityEngine.UI.Image crosshair;
	public UnityEngine.UI.Image crosshair2;
	string preAction, preAction1, preAction2, preActionStatic;

	// Places in the scene.
	public GameObject principalDesk;
	public GameObject way3;
	public GameObject home;
	public GameObject spawnp;
	public GameObject dress;
	public GameObject ball;
	public GameObject ball2;
	public GameObject ball3;
	public GameObject nurse;
	public GameObject nurse2;
	public GameObject nurse3;
	public GameObject nurse4;
	public GameObject toilet03;
	public GameObject drink;
	public GameObject drink2;
	public GameObject drink3;
	public GameObject drink4;
	public GameObject shop;
	public GameObject myLocker;
	public GameObject myDesk;
	public GameObject myBag;

	// Items.
	public GameObject holdItem;
	public GameObject holdItem2;
	public int isItemHave = -1;		// item kind held, -1 = none
	public int isItemHave2 = -1;
	public GameObject tempItem;
	public GameObject kasa;			// umbrella
	public GameObject ob1;			// pen
	public GameObject ob2;			// chalk
	public GameObject pickupItemObj;
	public GameObject triggerItemObj;
	public Suna sunaObj;			// sand spot being dug or filled (DigFill)
	// Food names: the same list as main.foods, since wantAny indexes both.
	public string[] foods { get { return main.foods; } }

	// Weapons and effects.
	public Transform gunTarget;
	public Transform gunfire;
	public int reload = 0;
	public int magazine = 0;
	public int weaponNo = 0;
	public GameObject ps;			// blood
	public GameObject ps2;			// hearts
	public GameObject ps3;			// muzzle flash
	public string dragPart = string.Empty;

	// Vehicles: mobiles by mobileNo and the parts of the one ridden.
	public GameObject[] mobiles;
	public int mobileNo = -1;
	public GameObject Mobile;
	public CharacterController MobileCC;
	public Rigidbody MobileRb;
	public Rigidbody skiRb;
	public GameObject BikeZenrin, BikeKourin, BikePedal, BikeHandle;
	public GameObject BikeRightGrip, BikeLeftGrip, BikeRightFoot, BikeLeftFoot, BikeLookAt, gravity;
	public GameObject CarZenrinL, CarZenrinR, CarKourinL, CarKourinR;
	public float bikeAngle = 0f;

	/// <summary>
	/// アクセサリ装着処理
	/// </summary>
	public void AcceEquip(GameObject ob) {

		// Logs the character number on every equip call, whatever the item.
		Debug.Log("no="+no);

		// RigidBodyが存在する場合はKinematicにする（付属品が一緒に動かなくなる）
		if (ob.GetComponent<Rigidbody>() != null) {
			// Making the body kinematic stops physics from moving the item, so once reparented it
			// follows the bone rigidly. Items without a Rigidbody skip this step.
			ob.GetComponent<Rigidbody>().isKinematic = true;
		}

		// Names are compared exactly and case-sensitively, except for the ribbon substring test.
		// An item whose name matches no branch stays where it was, unparented, with only its
		// Rigidbody made kinematic. This table ignores sex, hairNo and height entirely.
		if (type == 45
		|| type == 47
		|| model >= 2) {
			// Every branch reparents first, so the positions, rotations and scales set here are
			// all head-local (neck-local for the scarf).
			if (ob.name == "SunHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.0036f, 0.0151f, 0.0098f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(256f, 63.87f, 25.882f));
				ob.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			} else if (ob.name == "hairpin") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.1374f, 0.0423f, 0.0842f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(3.96f, 32.754f, -3.533f));
			} else if (ob.name == "Rin_hat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.0097f, 0.0056f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-81f, 280f, -191f));
				ob.transform.localScale = new Vector3(1f, 1f, 1f);
			} else if (ob.name == "crown") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.185f, 0.01f, -0.033f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-9.44f, -108.6f, 4.78f));
				// The crown's scale is non-uniform, 7 on x and y and 5 on z, and the default table
				// uses the same values.
				ob.transform.localScale = new Vector3(7f, 7f, 5f);
			} else if (ob.name == "Hat"
			|| ob.name == "Hat2") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.187f, 0.013f, 0.026f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(0.005f, 15.685f, 90.34f));
			} else if (ob.name == "Hat3") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.161f, -0.003f, 0.001f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-98.3f, -250.7f, 341.2f));
			} else if (ob.name == "Tsuyu_hat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.02f, 0f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 90f));
			} else if (ob.name == "witchCap") {
				// This is written before reparenting and without any condition, so equipping the
				// cap always sets the level to 1.5 whatever it held before; nothing in this method
				// lowers it again.
				magicLevel = 1.5f;
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.132f, -0.051f, -0.015f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(35.32f, -1.957f, 97.16f));
				ob.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			} else if (ob.name == "FoxEar") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(1.33f, 0.013f, 0.002f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 90f));
			} else if (ob.name == "HairBand2") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.175f, 0.0491f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 90f));
			} else if (ob.name == "nurseHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.0949f, 0.0598f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 90f));
			} else if (ob.name == "healthMask"
			|| ob.name == "healthMask2"
			|| ob.name == "healthMask3") {
				ob.transform.SetParent(playerHead.transform);
				// All three mask names share this one placement.
				ob.transform.localPosition = new Vector3(1.396f, -0.1774f, -0.0016f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-82.8f, 90f, 0f));
			} else if (ob.name == "Headphone") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.21f, -0.0021f, 0.0011f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 90f, 0f));
			} else if (ob.name == "Neko01") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.369f, 0.243f, -0.07f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(22.01f, -82.2f, 180f));
			} else if (ob.name == "Neko02") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.369f, 0.243f, -0.07f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(22.01f, -82.2f, 180f));
			} else if (ob.name == "Neko03") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.369f, 0.243f, -0.07f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(22.01f, -82.2f, 180f));
			} else if (ob.name == "scarf") {
				// Only the scarf hangs from the neck bone. Scale, rotation and position are all
				// assigned after reparenting, so their order here does not change the result.
				ob.transform.SetParent(playerNeck.transform);
				ob.transform.localScale = new Vector3(0.9f, 1f, 1.1f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-80.56f, 90f, 0f));
				ob.transform.localPosition = new Vector3(0.4457f, -0.0641f, 0.0081f);
			} else if (ob.name == "Soldier_helmet") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(1.34f, 0.03f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 90f, 0f));
			} else if (ob.name == "bigRibbon") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.789f, -0.329f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-154f, 90f, 0f));
				ob.transform.localScale = new Vector3(1f, 1f, 1f);
			} else if (ob.name.IndexOf("ribbon") >= 0) { // ribbon2とかribbonYackとか混在する
				ob.transform.SetParent(playerHead.transform);
				// Only model 2 gets the first offset; model 3 and up, and type 45 or 47 characters
				// with a lower model, get the second.
				if(model == 2){
					ob.transform.localPosition = new Vector3(0.307f, -0.314f, 0f);
				}else{
					ob.transform.localPosition = new Vector3(0.298f, -0.325f, 0f);
				}
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-142f, 90f, 0f));
				ob.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			} else if (ob.name == "Hairband") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0f, 0f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 90f, 0f));
			} else if (ob.name == "PoliceCap") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(2.083f, -0.526f, -0.0011f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(283f, 90f, 0f));
				ob.transform.localScale = new Vector3(1.11f, 1.1f, 1.1f);
			} else if (ob.name == "ArmyHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.09f, -0.0032f, -0.0003f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(2f, -90f, -180f));
				ob.transform.localScale = new Vector3(1.45f, 1.55f, 1.25f);
			} else if (ob.name == "CapHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.1023f, -0.0027f, -0.0052f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-177.57f, 93.63f, -34.32f));
				ob.transform.localScale = new Vector3(1.4f, 1.3f, 0.9f);
			} else if (ob.name == "XmasHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.131f, 0.01f, 0.004f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-2.43f, -86.37f, 145.68f));
				ob.transform.localScale = new Vector3(1f, 1f, 1.5f);
			} else if (ob.name == "CowboyHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.12f, 0.001f, 0.0052f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-3.87f, -90f, 5.7f));
			} else if (ob.name == "EarFlapsHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.12f, -0.0014f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-8.987f, -92f, 0f));
				ob.transform.localScale = new Vector3(0.92f, 1.13f, 1.25f);
			} else if (ob.name == "WinterHat") {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(-0.1153f, 0.0018f, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(5.779f, -95.1f, -2.117f));
				ob.transform.localScale = new Vector3(1.07f, 1.25f, 0.95f);
			}

			// Returning here keeps the default table from running for these characters, including
			// the separate Hairband and Soldier_helmet checks below.
			return;
		}

		// In the default table, sex 1 selects the boy values and any other value takes the girl
		// values. Most items add height_inc to their vertical offset; for example, height 1.1
		// gives 0.1 * 0.8 = 0.08.
		if (ob.name == "SunHat") {
			// For this hat only girls get a height shift; boys use a fixed offset.
			if (sex == 1) {
				// 男子
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.004f, 0.0075f, 0.0168f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-180, 180, -180));
				ob.transform.localScale = new Vector3(1f, 1f, 1f);
			} else {
				// Example: height 0.95 gives (0.95 - 1) * 0.8 = -0.04, which moves a girl's sun
				// hat from y 0.0075 down to -0.0325.
				float height_inc = (height - 1) * 0.8f;
				// 女子
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0.004f, 0.0075f + height_inc, 0.0168f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-180, 180, -180));
				ob.transform.localScale = new Vector3(0.95f, 0.9f, 0.9f);
			}
		} else if (ob.name == "hairpin") {
			float height_inc = (height - 1) * 0.8f;
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(-0.0852f, 0.1299f + height_inc, 0.0755f); // 意味のわからない数値をいじってたらこうなった
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0));
		} else if (ob.name == "crown") {
			float height_inc = (height - 1) * 0.8f;
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0.001f, 0.19f + height_inc, 0.043f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-82.87f, -13.79f, 12.857f));
			ob.transform.localScale = new Vector3(7f, 7f, 5f);
		} else if (ob.name == "witchCap") {
			// The value matches the alternate table, so the magic bonus does not depend on which
			// table places the cap.
			magicLevel = 1.5f;
			float height_inc = (height - 1) * 0.8f;
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0.018f, 0.118f + height_inc, -0.015f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-1.624f, -126.85f, 5.134f));
			ob.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		} else if (ob.name == "FoxEar") {
			float height_inc = (height - 1) * 0.8f;
			ob.transform.SetParent(playerHead.transform);
			if (sex == 1) {
				// 男子
				ob.transform.localPosition = new Vector3(0f, -1.346f + height_inc, 0.004f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0));
			} else {
				// 女子
				ob.transform.localPosition = new Vector3(0f, -1.346f + height_inc, 0.004f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0));
			}
		} else if (ob.name == "bigRibbon") {
			// Scale is assigned before SetParent. Unity's SetParent keeps the world transform by
			// default, so this scale applies under the item's old parent and is then converted
			// into the head's space. The same happens wherever scale is set or multiplied before
			// reparenting below.
			ob.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			float height_inc = (height - 1) * 0.8f;
			ob.transform.SetParent(playerHead.transform);
			if (sex == 1) {
				// 男子
				ob.transform.localPosition = new Vector3(0f, -0.641f + height_inc, -0.341f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-62f, 0f, 0f));
			} else {
				// 女子
				ob.transform.localPosition = new Vector3(0f, -0.67f + height_inc, -0.195f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-69f, 0f, 0f));
			}
		} else if (ob.name.IndexOf("ribbon") >= 0) { // ribbon2とかribbonYackとか混在する
			// As with bigRibbon, the 0.55/0.65/0.65 scale is set before reparenting, so the final
			// head-local scale comes from Unity's world-preserving conversion.
			ob.transform.localScale = new Vector3(0.55f, 0.65f, 0.65f);
			float height_inc = (height - 1) * 0.8f;
			ob.transform.SetParent(playerHead.transform);
			if (sex == 1) {
				// 男子
				ob.transform.localPosition = new Vector3(0f, -0.396f + height_inc, -0.25f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-62f, 0f, 0f));
			} else {
				// 11201014変更
				if (hairNo == 20 || hairNo == 15) {
					// Girls' ribbons take a pose chosen by hairNo. The tests run in order, so 15
					// and 20 are caught here and 34 just after, both before the broad hairNo >= 19
					// branch.
					ob.transform.localPosition = new Vector3(0.0018f, -0.4665f + height_inc, 0.0213f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
				} else if (hairNo == 34) {
					// 80,35,31,34,43,68,72
					ob.transform.localPosition = new Vector3(0f, -0.42f + height_inc, -0.2f); // marie
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-62.3f, 0f, 0f));
				} else if (hairNo >= 19) {
					ob.transform.localPosition = new Vector3(0f, -0.4055f + height_inc, -0.238f); // ポニー
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-62.3f, 0f, 0f));
				} else if (hairNo <= 2 || hairNo == 18 || hairNo == 7) {
					// 15,27,28,55
					ob.transform.localPosition = new Vector3(0f, -0.419f + height_inc, -0.17f); // ポニテ
					// Through the <= 2 test this also covers zero and any negative hairNo, as well
					// as 7 and 18.
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-69f, 0f, 0f));
				} else if (hairNo == 3) {
					// 1,12,25,37,14,44,49,58,60,76,77,62,63,66
					ob.transform.localPosition = new Vector3(0.0017f, -0.47f + height_inc, 0.178f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-105f, 0f, 0f));
				} else if (hairNo == 4) {
					// 17
					ob.transform.localPosition = new Vector3(0.0857f, -0.435f + height_inc, -0.115f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-72.8f, -44.3f, -22.44f));
				} else if (hairNo == 5 || hairNo == 6) {
					// 20
					ob.transform.localPosition = new Vector3(-0.0241f, -0.426f + height_inc, -0.167f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-72f, 18.9f, 42.4f));
				} else if (hairNo == 8) {
					// 10
					ob.transform.localPosition = new Vector3(-0.0014f, -0.477f + height_inc, 0.168f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-105f, 0f, 0f));
				} else if (hairNo == 9) {
					// 58
					ob.transform.localPosition = new Vector3(0f, -0.4506f + height_inc, -0.19f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-69f, 0f, 0f));
				} else if (hairNo == 10) {
					// 87
					ob.transform.localPosition = new Vector3(0.018f, -0.465f + height_inc, -0.09f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-80.8f, 3.99f, 62.75f));
				} else if (hairNo == 11) {
					// 86
					ob.transform.localPosition = new Vector3(0.0338f, -0.467f + height_inc, -0.147f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-73.8f, -16.4f, -27.5f));
				} else if (hairNo == 12) {
					// 21
					ob.transform.localPosition = new Vector3(0.0262f, -0.451f + height_inc, -0.1077f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-80.8f, 3.99f, 62.75f));
				} else if (hairNo == 13) {
					// 21
					ob.transform.localPosition = new Vector3(0.0262f, -0.451f + height_inc, -0.1077f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-80.8f, 3.99f, 62.75f));
				} else if (hairNo == 14) {
					// 21
					ob.transform.localPosition = new Vector3(0.0354f, -0.453f + height_inc, -0.0965f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-80.8f, 3.99f, 51f));
				} else if (hairNo == 16) {
					// 24
					ob.transform.localPosition = new Vector3(-0.0049f, -0.435f + height_inc, -0.102f);
					ob.transform.localRotation = Quaternion.Euler(new Vector3(-76.9f, 0f, 0f));
				}
			}
		} else if (ob.name == "healthMask" || ob.name=="healthMask2" || ob.name == "healthMask3") {
			ob.transform.SetParent(playerHead.transform);
			if (sex == 1) {
				ob.transform.localPosition = new Vector3(0.0025f, -1.4277f, 0.0332f); // 男子
			} else {
				ob.transform.localPosition = new Vector3(0.0025f, -1.4208f, 0.0258f); // 女子
			}
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0f));
		} else if (ob.name == "HairBand2") {
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, 0.179f, 0.045f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		} else if (ob.name == "nurseHat") {
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0.0004f, 0.1011f, 0.0878f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		} else if (ob.name == "Rin_hat") {
			ob.transform.SetParent(playerHead.transform);
			if (sex == 1) {
				// 男子
				ob.transform.localPosition = new Vector3(0.0005f, -0.0159f, 0.0283f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-8.2f, -0.813f, 3.216f));
				ob.transform.localScale = new Vector3(1.1f, 1.1f, 1.15f);
			} else {
				// 女子
				ob.transform.localPosition = new Vector3(0.0005f, -0.0159f, 0.0283f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-8.2f, -0.813f, 3.216f));
			}
		} else if (ob.name == "PoliceCap") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				// This multiplies the item's current scale instead of assigning a new one, so the
				// result depends on the scale the object arrived with. Example: an incoming scale
				// of 1 becomes 1.1, which the reparent then converts.
				ob.transform.localScale *= 1.1f;
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0f, -2.144f + height_inc, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0f));
			} else {
				ob.transform.SetParent(playerHead.transform);
				ob.transform.localPosition = new Vector3(0f, -1.946f + height_inc, 0f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0f));
			}
		} else if (ob.name == "Hat"
		|| ob.name == "Hat2") {
			// The head is set as parent first here, so both assigned scales are head-local: 1.1
			// for girls, replaced by 1.2 for boys.
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				ob.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			}
			ob.transform.localPosition = new Vector3(-0.0021f, 0.1534f + height_inc, -0.0197f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-20.16f, 29.859f, -10.49f));
		} else if (ob.name == "Hat3") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				// Only boys get the 1.1 multiplier. Girls keep the object's incoming scale,
				// converted by the reparent.
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0.004f, 0.146f + height_inc, 0.014f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-17f, -8.7f, 2.3f));
		} else if (ob.name == "Tsuyu_hat") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, 0.01f + height_inc, 0.0204f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		} else if (ob.name == "scarf") {
			ob.transform.SetParent(playerNeck.transform);
			ob.transform.localScale = new Vector3(0.9f, 1f, 1.1f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(6.61f, 0f, 0f));
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				// Boys' scarves sit 0.004 higher on top of the height shift; at height 1 this
				// gives y = -0.476 + 0.004 = -0.472.
				height_inc += 0.004f;
			}
			ob.transform.localPosition = new Vector3(0f, -0.476f + height_inc, -0.0128f);
		} else if (ob.name == "ArmyHat") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.004f;
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0.001f, 0.0708f + height_inc, 0.013f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-92.6f, 5.824f, -5.92f));
		} else if (ob.name == "CapHat") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.005f;
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0.0051f, 0.0961f + height_inc, 0.0152f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-92.9f, 3.45f, -3.42f));
		} else if (ob.name == "XmasHat") {
			// The parent is set first, so the boy's 1, 1.2, 1.8 scale is head-local, while girls
			// keep their incoming scale as converted by the reparent. height_inc, including the
			// boy's extra 0.005, is added to y as for the other hats.
			ob.transform.SetParent(playerHead.transform);
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.005f;
				ob.transform.localScale = new Vector3(1f, 1.2f, 1.8f);
				ob.transform.localPosition = new Vector3(0.0026f, 0.1101f + height_inc, 0.0168f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-92.9f, 3.45f, -3.42f));
			} else {
				ob.transform.localPosition = new Vector3(0.0051f, 0.0961f + height_inc, 0.0152f);
				ob.transform.localRotation = Quaternion.Euler(new Vector3(-92.9f, 3.45f, -3.42f));
			}
		} else if (ob.name == "CowboyHat") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				// Boys get the largest extra lift in this chain, 0.017, plus the 1.1 scale
				// multiplier.
				height_inc += 0.017f;
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, 0.092f + height_inc, 0.0161f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0, 0));
		} else if (ob.name == "EarFlapsHat") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.005f;
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, 0.0984f + height_inc, 0.0136f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0, 0));
		} else if (ob.name == "WinterHat") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.005f;
				ob.transform.localScale *= 1.1f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, 0.1056f + height_inc, 0.0157f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(-104f, 0, 0));
		} else if (ob.name == "Neko01"
		|| ob.name == "Neko02"
		|| ob.name == "Neko03") {
			// The three Neko names share one placement, and boys sit 0.005 higher.
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.005f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, -0.407f + height_inc, 0.014f) ;
			ob.transform.localRotation = Quaternion.Euler(new Vector3(270f, 0, 0));
		} else if (ob.name == "Headphone") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.015f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, 0.215f + height_inc, 0f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}

		// This is a separate if, not part of the else-if chain, so it is checked after the chain.
		// No name tested above equals "Hairband", so at most one placement runs. The alternate
		// table returned earlier and uses its own Hairband case.
		if (ob.name == "Hairband") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.015f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, -0.017f + height_inc, 0f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0f));
		}
		// This is also a standalone check after the chain. Boys get an extra 0.006 lift and have
		// their incoming scale multiplied by 1.05 before reparenting.
		if (ob.name == "Soldier_helmet") {
			float height_inc = (height - 1) * 0.8f;
			if (sex == 1) {
				height_inc += 0.006f;
				ob.transform.localScale *= 1.05f;
			}
			ob.transform.SetParent(playerHead.transform);
			ob.transform.localPosition = new Vector3(0f, -1.365f + height_inc, 0.0468f);
			ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0f));
		}
	}
}
}
