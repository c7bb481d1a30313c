/*
 * Initializes one Character when Unity calls Start. It resolves scene objects by hierarchy path,
 * clears per-character counters, flags and timers, and picks up components from the same
 * GameObject. Character number 2 also collects bone transforms, speech-bubble sprites, canvas
 * texts, crosshairs, vehicles and a locker. It then restores its ragdoll and runs on the
 * CharacterController with the NavMeshAgent off. Reputation is sized for types below 50, timer2 is
 * randomized per character, and a final type chain picks the starting state before newGoal. Dead
 * characters finish with coroutines, animator, agent and controller disabled.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		void Start()
		{
			// For no 2 any type of 50 or more becomes 0, so the zombie branch at the end never
			// applies to it.
			if ( no == 2 && 50 <= type ) {
				type = 0;
			}

			// The Animator comes from mecanim only when none is assigned and mecanim exists; no
			// 45, 47 and 2 fall back to an Animator on this GameObject.
			if ( anim == null && mecanim ) {
				anim = mecanim.GetComponent<Animator>();
			}
			if ( no == 45 && anim == null ) { anim = GetComponent<Animator>(); }
			if ( no == 47 && anim == null ) { anim = GetComponent<Animator>(); }
			if ( no ==  2 && anim == null ) { anim = GetComponent<Animator>(); }
			HandShakeNo = -1;

			// GameObject.Find returns null for missing or inactive objects, so these waypoint,
			// ball and nurse fields can be null if the scene lacks them.
			principalDesk = GameObject.Find("/School/TeacherRoom/Chair (6)");

			way3  = GameObject.Find("/WayPoint/way3");
			home  = GameObject.Find("/WayPoint/home");
			spawnp  = GameObject.Find("/WayPoint/SpawnP");
			dress = GameObject.Find("/WayPoint/myDress");

			ball  = GameObject.Find("/ball");
			ball2 = GameObject.Find("/ball2");
			ball3 = GameObject.Find("/ball3");


			nurse  = GameObject.Find("/WayPoint/nurse");
			nurse2 = GameObject.Find("/WayPoint/nurse2");
			nurse3 = GameObject.Find("/WayPoint/nurse3");
			nurse4 = GameObject.Find("/WayPoint/nurse4");

			bloody = 0;

			dropPositionY = 0;

			// GetComponent is called directly on each Find result, so Start requires /Main and
			// /Main2 to exist.
			main  = GameObject.Find("/Main").GetComponent<Main>();
			main2 = GameObject.Find("/Main2").GetComponent<Main2>();

			inPool = isMobile = false;

			// Camera.main must find a camera tagged MainCamera, since its transform is read at
			// once.
			mainCamera = Camera.main;
			cameraTransform = mainCamera.transform;
			useLOD = 0;

			isBus = false;
			// Index fields here use -1 for none (held item, drag, dakko, goal, look target),
			// keeping 0 as a valid index.
			isItemHave  = -1;
			isItemHave2 = -1;

			isDrag  = -1;
			isDrag2 = -1;

			isDakko = -1;

			isGoal = true;
			goalNo = -1;
			goal = null;
			zomMaster = -1;

			isGround = isJump = isJump2 = false;

			shoes = 0;

			zombieKillCount = 0;

			kickCombo = 0;

			targetedTeacher = -1;

			cafeOrder = string.Empty;
			cafeState = 0;
			cafeType  = 0;

			sitType = 0;

			sleep = false;
			kasa = null;
			captureReason = -1;

			wantAny = -1;
			isWantAny =false;

			isIced     = false;
			isRocked  = false;
			isNoNavMesh = false;

			lookTarget   = -1;
			lookTarget2  = -1;

			// ps is shared from main; ps2 and ps3 are prefabs loaded from a Resources folder, and
			// the cast yields null when a name is not found.
			ps  = main.bloodEffect;
			ps2 = (GameObject)Resources.Load ("HeartEffect");
			ps3 = (GameObject)Resources.Load ("GunFire");
			audioSource = GetComponent<AudioSource>();

			rb = GetComponent<Rigidbody>();

			cc = GetComponent<CharacterController>();

			// restoreRagDoll runs here for no 2 and for types 45 and 47; no 2 runs it again at the
			// end of its own block.
			if ( no == 2 || type == 45 || type == 47 ) {
				restoreRagDoll( no, true, true );
			}

			path = new NavMeshPath();
			agent = GetComponent<NavMeshAgent>();

			index = 0;

			if ( no == 2 ) {
				if ( rb == null ) {
					rb = GetComponent<Rigidbody>();
				}
				// Pen and chalk are searched under Main.ch[2] and hidden only when found and
				// active.
				if (ob1 == null) {
					ob1 = FindDeep( Main.ch[2], "writing_implements01_pen" );
				}
				if (ob2 == null) {
					ob2 = FindDeep( Main.ch[2], "chalk01_white" );
				}
				if ( ob1 && ob1.active ) {
					ob1.SetActive(false);
				}
				if ( ob2 && ob2.active ) {
					ob2.SetActive(false);
				}

				// The LineRenderer must exist on this object; its start and end widths are both
				// set to 0.01.
				LR = GetComponent<LineRenderer>();
				LR.enabled = true;
				LR.SetWidth( 0.01f, 0.01f );

				// Model 1 or below looks up humanoid bone names on this object; other models use
				// FindDeep2 on Main.ch[2] with _M, _R and _L names, while the neck still comes
				// from this object.
				if ( model <= 1 ) {
					// プレイヤーの場合 parentゲームオブジェクトの子要素を検索
					if ( playerHead == null ) {
						// skinRender is set only while playerHead is unset, so a head assigned
						// beforehand leaves skinRender unchanged; sex 0 picks the f02 head mesh.
						if ( sex == 0 ) {
							skinRender = FindDeep( gameObject, "f02_h_Merged" ).GetComponent<SkinnedMeshRenderer>();
						} else {
							skinRender = FindDeep( gameObject, "m01_schoolwear_000_h" ).GetComponent<SkinnedMeshRenderer>();
						}
					}

					if ( playerHead == null ) { playerHead = FindDeep( gameObject, "Head" ); }

					playerTorso      = FindDeep( gameObject, "Spine" );
					playerHipmaster  = FindDeep( gameObject, "Hips" );
					playerRightHand  = FindDeep( gameObject, "RightHand" );
					playerLeftHand   = FindDeep( gameObject, "LeftHand" );
					playerNeck       = FindDeep( gameObject, "Neck" );

					eyebrow_left  = FindDeep( gameObject, "eyebrow_b_Left" );
					eyebrow_right = FindDeep( gameObject, "eyebrow_b_Right" );
				} else {
					skinRender = null;
					// メインゲーム
					if ( playerHead == null ) {
						playerHead = FindDeep2( Main.ch[2], "Head_M" );
					}

					playerTorso      = FindDeep2( Main.ch[2], "Spine1_M" );
					playerHipmaster  = FindDeep2( Main.ch[2], "Root_M" );
					playerRightHand  = FindDeep2( Main.ch[2], "Wrist_R" );
					playerLeftHand   = FindDeep2( Main.ch[2], "Wrist_L" );
					playerNeck       = FindDeep( gameObject, "Neck" );
				}

				// Fukidasi is searched inside Baloon, while the other lookups search the whole
				// object. Each result is dereferenced directly, so a missing child stops Start
				// here.
				Baloon                 = FindDeep( gameObject, "characterUI" );
				Fukidasi               = FindDeep( Baloon, "FukidasiImage" );
				FukidasiImage          = FindDeep( gameObject, "FukidasiImage" ).GetComponent<SpriteRenderer>();
				SmileImage             = FindDeep( gameObject, "SmileImage"    ).GetComponent<SpriteRenderer>();
				SmileTransform         = FindDeep( gameObject, "SmileImage"    ).transform;
				NamidaImage            = FindDeep( gameObject, "NamidaImage"   ).GetComponent<SpriteRenderer>();
				NamidaTransform        = FindDeep( gameObject, "NamidaImage"   ).transform;
				WarnImage              = FindDeep( gameObject, "WarnImage"     ).GetComponent<SpriteRenderer>();
				WarnTransform          = FindDeep( gameObject, "WarnImage"     ).transform;
				fukidasi               = FindDeep( gameObject,"FukidasiText" ).GetComponent<TextMesh>();
				StatusText             = FindDeep( gameObject,"StatusText" ).GetComponent<TextMesh>();
				StatusTextOutline      = FindDeep( gameObject,"StatusTextOutline" ).GetComponent<TextMesh>();
				heart                  = FindDeep( Main.ch[2],"HeartParticle" ).GetComponent<ParticleSystem>();

				UpdateStatusName();

				// The bubble text and every sprite start hidden and the bubble object inactive,
				// while the Baloon container itself stays active.
				fukidasi.text = string.Empty;
				FukidasiImage.enabled    = false;
				NamidaImage.enabled  = false;
				SmileImage.enabled   = false;
				WarnImage.enabled    = false;

				Fukidasi.SetActive(false);

				Baloon.SetActive(true);
				// The balloon sits 0.25 above the head and 0.25 forward. For example, a head at
				// (0,1.5,0) facing +z gives (0,1.75,0.25).
				Baloon.transform.position = playerHead.transform.position + Vector3.up * 0.25f + transform.forward * 0.25f;

				mirrorCamera = GameObject.Find("School/Toilet/MirrorCamera");
				mirrorCamera.SetActive(false);

				if ( cc != null ) {
					cc.enabled = true;
				}

				// For sex 0 the locker name uses playerNo + 1, so playerNo 0 finds locker1. Any
				// other sex always uses Menslockers/locker1.
				if ( sex == 0 ) {
					myLocker = GameObject.Find( "/SCHOOL_ALL/lockers/locker" + ( playerNo + 1 ) );
				} else {
					myLocker = GameObject.Find( "/SCHOOL_ALL/Menslockers/locker1" );
				}

				gunTarget = GameObject.Find("GunTarget").transform;

				playerRightHandSetJoint();

				// The array has 10 slots but only indices 0 to 7 are filled, so 8 and 9 stay null.
				mobiles = new GameObject[10];
				mobiles[0] = GameObject.Find( "/Mobiles/mountine_bike2" );
				mobiles[1] = GameObject.Find( "/Mobiles/Vespa" );
				mobiles[2] = GameObject.Find( "/Mobiles/yacht" );
				mobiles[3] = GameObject.Find( "/Mobiles/Jeep" );
				mobiles[4] = GameObject.Find( "/Mobiles/Heli" );
				mobiles[5] = GameObject.Find( "/Mobiles/Car" );
				mobiles[6] = GameObject.Find( "/Mobiles/Bike" );
				mobiles[7] = GameObject.Find( "/Mobiles/OpenCar" );

				RIK = FindDeep(gameObject, "RIK").transform;
				LIK = FindDeep(gameObject, "LIK").transform;

				// The Game canvas is activated before the lookups because GameObject.Find skips
				// inactive objects. It is turned off again below when Main.isTopMenu is set.
				SetActive( Main.canvas, "Game", true );    // テキスト表示
				crosshair = GameObject.Find( "/Canvas/Game/crosshair" ).GetComponent<UnityEngine.UI.Image>();
				crosshair.enabled = false;
				crosshair2 = GameObject.Find( "/Canvas/Game/crosshair2" ).GetComponent<UnityEngine.UI.Image>();
				crosshair2.enabled = false;

				// Yandere専用
				Text = GameObject.Find( "/Canvas/Game/Text" ).GetComponent<UnityEngine.UI.Text>();
				PanelImage = GameObject.Find( "/Canvas/Game/Panel" ).GetComponent<UnityEngine.UI.Image>();
				PanelImage.enabled = false;
				ActionText = GameObject.Find( "/Canvas/Game/ActionText" ).GetComponent<UnityEngine.UI.Text>();
				ActionText1 = GameObject.Find( "/Canvas/Game/ActionText (1)" ).GetComponent<UnityEngine.UI.Text>();
				ActionText2 = GameObject.Find( "/Canvas/Game/ActionText (2)" ).GetComponent<UnityEngine.UI.Text>();
				ActionStatic = GameObject.Find( "/Canvas/Game/ActionStatic" ).GetComponent<UnityEngine.UI.Text>();
				StatusText2 = GameObject.Find( "/Canvas/Game/StatusText2" ).GetComponent<UnityEngine.UI.Text>();
				gameMessage = GameObject.Find( "/Canvas/Game/Message" ).GetComponent<UnityEngine.UI.Text>();

				// All canvas texts start empty so no leftover text shows on the first frame.
				Text.text = string.Empty;
				showActionText(string.Empty);
				showActionText1(string.Empty);
				showActionText2(string.Empty);
				showActionStatic(string.Empty);
				showMessage(string.Empty);

				messageWindow = false;

				if ( Main.isTopMenu ) {
					SetActive( Main.canvas, "Game", false );    // テキスト表示
				}

				// The ragdoll is restored before the controller is enabled and the agent disabled,
				// so no 2 ends Start driven by the CharacterController.
				restoreRagDoll( no,true, true );
				if (cc) { cc.enabled = true; }
				if (agent) { agent.enabled = false; }	// ターゲットが複数の場合、失敗する NavMesh専用
			}
			// For types below 50 an existing array of at least 70 entries is kept; otherwise it is
			// replaced by 70 zeros. Types 50 and above keep whatever array they have.
			if ( type < 50 ) {
				if ( reputation == null || reputation.Length < 70 ) {
					reputation = new float[ 70 ];
					for ( int i = 0; i < reputation.Length; i++ ) { reputation[i] = 0; }  // 全人類に対する評判 成績は別
				}
			}

			emotion    = 0;         // 感情 0:平常 10:激怒 -10:喜重

			talkingNo = -1;
			nowMurder = false;
			nowSwing  = false;
			deadNo = -1;
			murderNo = -1;
			reportNo = -1;
			goodRumorNo = -1;
			goodRumorPower = 0;
			badRumorNo = -1;
			badRumorPower = 0;

			magicLevel = 1;
			mp = 10;

			pointTimer = 0;

			ballonTalkTimer = 0;

			talkTimer = 0;
			mesTimer = 0;
			kissTimer = 0;
			ztimer = 0;
			timer6 = 0;
			timer4 = 0;
			timer3 = 5;

			// Integer Random.Range excludes its maximum, so the value is 10 to 29. Types 1 to 5
			// triple it (20 becomes 60), and no 3 or below forces 0.
			timer2 = UnityEngine.Random.Range( 10, 30 );
			if ( 1 <= type && type <= 5 ) {
				timer2 *= 3;
			}
			if ( no <= 3 ) {
				timer2 = 0;
			}

			timer = 0;
			// Float Random.Range includes both ends, giving 0 to 0.4.
			timerFast = UnityEngine.Random.Range( 0, 0.4f );

			skipFlag = true;

			toilet03 = GameObject.Find("School/Toilet/Toilet03");

			speechFlag = false;
			routine = null;
			showTalkText(string.Empty);

			drink  = GameObject.Find( "/SCHOOL_ALL/RESTAURANT/cold" );
			drink2 = GameObject.Find( "/SCHOOL_ALL/RESTAURANT/cold2" );
			drink3 = GameObject.Find( "/SCHOOL_ALL/RESTAURANT/cold3" );
			drink4 = GameObject.Find( "/Beach/cold" );
			shop   = GameObject.Find( "/School/shop2" );

			shakeCount = 0;

			// AI情報保存領域
			stackPoint = 0;
			// stateStack holds 80 stateInfo entries, with stackPoint 0 marking it empty.
			stateStack = new stateInfo[ 80 ];

			// 個人情報再設定
			personalSpace();

			// The chain is checked in order, so type 54 matches before the general 50-or-more
			// branch. For type 47, no 68 starts in state 55 and the others in 35. Unlisted types
			// keep their state and skip newGoal.
			if ( type == 40 ) {		// 完全自由行動スタイル
				state = 0;
				newGoal();
			} else if ( type == 41 ) {		// ただし掃除派
				state = 0;
				newGoal();
			} else if ( type == 47 ) {
				if ( no == 68 ) {
					state = 55;
				} else {
					state = 35;
				}
				newGoal();
			} else if ( type == 45 ) {	// ライバル店長
				state = 0;
				newGoal();
			} else if ( type == 54 ) {	// 教頭
				if ( anim ) { anim.SetBool( "Zombie", true ); }
				state = 36;
				newGoal();
			} else if ( 50 <= type ) {	// ゾンビ
				if ( anim ) { anim.SetBool( "Zombie", true ); }
				state = 22;
				newGoal();
			}


			holdItem  = null;
			holdItem2 = null;

			// This check comes after all setup, so a dead character still gets its fields assigned
			// but ends with coroutines stopped and animator, agent and controller disabled.
			if ( isDead ) {
				StopAllCoroutines();
				if (anim) {anim.enabled = false;}
				if (agent) {agent.enabled = false;}
				if (cc) {cc.enabled = false;}
			}
		}

		/// <summary>
		/// Binds a character to its current model, as Start does for the player: mecanim when it
		/// has one, otherwise the character object. Update calls it on every frame while
		/// playerHipmaster is missing, and restoreRagDoll and DelaySetup call it after each model
		/// swap, so the bones are looked up again each time. The bone names follow the skeleton
		/// found: Root_M, joint_HipMaster or, by default, Hips. active is false for a frozen,
		/// sleeping, dead or ragdolled character, whose Animator is switched off.
		/// </summary>
		public void setupNPC( int no2, bool active ) {
			GameObject body = ( mecanim != null ) ? mecanim : Main.ch[no2];

			if ( FindDeep2( body, "Root_M" ) != null ) {
				playerHead       = FindDeep2( body, "Head_M" );
				playerTorso      = FindDeep2( body, "Spine1_M" );
				playerHipmaster  = FindDeep2( body, "Root_M" );
				playerRightHand  = FindDeep2( body, "Wrist_R" );
				playerLeftHand   = FindDeep2( body, "Wrist_L" );
			} else if ( FindDeep2( body, "joint_HipMaster" ) != null ) {
				// The joint_ skeleton names no hand bone, so items hang from the elbows.
				playerHead       = FindDeep2( body, "joint_Head" );
				playerTorso      = FindDeep2( body, "joint_Torso" );
				playerHipmaster  = FindDeep2( body, "joint_HipMaster" );
				playerRightHand  = FindDeep2( body, "joint_RightElbow" );
				playerLeftHand   = FindDeep2( body, "joint_LeftElbow" );
			} else {
				playerHead       = FindDeep( body, "Head" );
				playerTorso      = FindDeep( body, "Spine" );
				playerHipmaster  = FindDeep( body, "Hips" );
				playerRightHand  = FindDeep( body, "RightHand" );
				playerLeftHand   = FindDeep( body, "LeftHand" );

				eyebrow_left  = FindDeep( body, "eyebrow_b_Left" );
				eyebrow_right = FindDeep( body, "eyebrow_b_Right" );
			}
			playerNeck = FindDeep( body, "Neck" );

			// The body mesh has the same names as the player's; a model without it gets none, and
			// Update then skips LOD for the character.
			GameObject skin = FindDeep( body, ( sex == 0 ) ? "f02_h_Merged" : "m01_schoolwear_000_h" );
			skinRender = ( skin != null ) ? skin.GetComponent<SkinnedMeshRenderer>() : null;

			// Only the animated model's own Animator is taken; a ragdoll model keeps the reference.
			if ( active && mecanim != null && mecanim.GetComponent<Animator>() != null ) {
				anim = mecanim.GetComponent<Animator>();
			}
			if ( anim != null ) {
				anim.enabled = active;
			}
		}

		/// <summary>
		/// Binds the speech balloon (the "characterUI" child), the name plate and the heart effect,
		/// as Start does for the player. Update calls it on every frame for the player and for
		/// characters out of play, and on every timerFast tick for everyone, so it searches only
		/// while Baloon is still missing. The balloon starts empty and hidden, and flag is the
		/// active state of its container.
		/// </summary>
		public void setupNPC2( int no2, bool flag ) {
			if ( Baloon != null ) {
				return;
			}
			Baloon = FindDeep( Main.ch[no2], "characterUI" );
			if ( Baloon == null ) {
				return;
			}
			Fukidasi               = FindDeep( Baloon, "FukidasiImage" );
			FukidasiImage          = Fukidasi.GetComponent<SpriteRenderer>();
			SmileImage             = FindDeep( Baloon, "SmileImage"    ).GetComponent<SpriteRenderer>();
			SmileTransform         = SmileImage.transform;
			NamidaImage            = FindDeep( Baloon, "NamidaImage"   ).GetComponent<SpriteRenderer>();
			NamidaTransform        = NamidaImage.transform;
			WarnImage              = FindDeep( Baloon, "WarnImage"     ).GetComponent<SpriteRenderer>();
			WarnTransform          = WarnImage.transform;
			fukidasi               = FindDeep( Baloon, "FukidasiText" ).GetComponent<TextMesh>();
			StatusText             = FindDeep( Baloon, "StatusText" ).GetComponent<TextMesh>();
			StatusTextOutline      = FindDeep( Baloon, "StatusTextOutline" ).GetComponent<TextMesh>();

			GameObject heartObj = FindDeep( Main.ch[no2], "HeartParticle" );
			if ( heartObj != null ) {
				heart = heartObj.GetComponent<ParticleSystem>();
			}

			UpdateStatusName();

			fukidasi.text = string.Empty;
			FukidasiImage.enabled = false;
			NamidaImage.enabled   = false;
			SmileImage.enabled    = false;
			WarnImage.enabled     = false;
			Fukidasi.SetActive( false );
			Baloon.SetActive( flag );
		}
}
}
