/*
 * Holds Main's shared game state as static and instance fields, builds the mission list, loads the
 * translation table from a CSV resource, and maps item names to item numbers. It also runs the
 * fireworks show and talks to a web service over WWW requests. Send methods start fire-and-forget
 * coroutines, and the kuji (lottery) exchange and three polling loops read the replies. The kuji
 * exchange runs buyKuji, then webBuyKuji, then HttpGetKuji, which updates money and the one-hour
 * lock in env1. The polling loops fetch the chat text, other players' positions and commands aimed
 * at this player every three seconds. CheckTimeOut or an inline five-second limit bounds each
 * request.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;
using DataUseful;


namespace Yandere
{
    public partial class Main: MonoBehaviour
    {

		public static int ZombieSpawn = 1;
		public static float speed2 = 1.0f;//移動速度
		public static float speed3 = 1.0f;//回転速度
		public static float speed4 = 1.0f;//カメラ速度
		public static bool BloodOk = true;//血飛沫ON/OFF			
		public static bool Auto = false;//自動移動
		public static int classMax = 6;//クラス数
		public static int classStudentMax = 8;//クラス男女
		/// <summary>
		/// 48 equals classMax × classStudentMax (6 × 8), so the first number after all class
		/// students; changing either class constant leaves this value as it is.
		/// </summary>
		public static int TeacherStartNo = 48;//先生の開始No
		/// <summary>
		/// Filled by loadMultiLang with one split CSV row per line; it is static and only appended
		/// to, so rows stay for the life of the process.
		/// </summary>
		public static List<string[]> qq = new List<string[]>();//csvの配列用
		public static Hashtable MultiLang = new Hashtable();//多言語変換用に使用
		public static bool AdFlag = false;//広告表示中は１
		public static bool English = false;//英語表示
		public static bool Spanish = false;//スペイン語表示 (英語の文をTLで変換)
		public static List<GameObject> ch = new List<GameObject>();//キャラ (キャラ番号順 2はプレーヤ)
		public static List<Character> chcc = new List<Character>();//chのCharacter
		public static GameObject canvas;// /Canvas
		public static int axis = 0;//パッド 0:Xbox 1:PS4
		public static int vr = 0;//VR 1:ON
		public static bool isTopMenu = false;//トップメニュー表示中
		public static bool pause = false;//ポーズ中
		public static bool isGameOver = false;//ゲームオーバー中
		public static bool isGunUse = false;//銃使用中
		public static int humanKillerCount = 0;//殺した人数 (目撃されると0)
		public static int teacherKillCount = 0;//倒した先生の数
		public static int footStep = 0;//プレーヤの足音 0:なし 1:歩き 2:走り
		public static int nurseNo = -1;//保健の先生のキャラ番号 (-1:いない)
		public static int shopperNo = -1;//購買の店員のキャラ番号 (-1:いない)
		public static int measure1 = -1;//身体測定中のキャラ番号 (-1:空き)
		public static int measure2 = -1;
		public static int Toilet01 = -1;//トイレ使用中のキャラ番号 (-1:空き)
		public static int Toilet02 = -1;
		public static GameObject Toilet01Pos, Toilet02Pos;//トイレの位置
		/// <summary>
		/// The array length is fixed when the static fields initialise, so a later change to
		/// classMax does not resize it.
		/// </summary>
		public static bool[] startStudy = new bool[classMax];//クラスごとの授業開始フラグ
		/// <summary>
		/// Both seat arrays and freeSeat share the same 37 indexes, and -1 marks a free slot, so a
		/// seat's chair, claimant and sitter all use one index.
		/// </summary>
		public static int[] FreeSeats = Enumerable.Repeat(-1, 37).ToArray();//自由席 Chair (0)～(36) を取ったキャラ番号 (-1:空き)
		public static int[] sittingSeat = Enumerable.Repeat(-1, 37).ToArray();//自由席に座っているキャラ番号 (-1:空き)
		public static GameObject[] freeSeat = new GameObject[37];//自由席の椅子
		public static List<GameObject> studentChair = new List<GameObject>();//生徒の椅子 (キャラ番号順)

		public int playerNo = 2;//プレーヤのキャラ番号
		public envData env1 = new envData();//設定 (保存名 "env1")
		public missionData mis1 = new missionData();//ミッション進捗 (保存名 "mis1")
		public user p1, p2;//セーブデータ (p2は読込用)
		public user2 p1b, p2b;
		public string uuid;
		public int state;
		public int day;//日数 (day%7 0～4:平日)
		public float datetime;//時刻 (0時からの秒)
		public float timeSchedule;
		public int whether;//天気 1:雨
		public int UImode;//UIモード 0/1/2
		public bool noZombie;//ゾンビなし
		public bool loadComplete, loadComplete3;//読込完了 (それまでキャラは動かない)
		public bool isZombie, isSniper;
		public bool inPrecra, inKrutil, inBatterBox;//プリクラ中、回転リフト(krutil)乗車中、バッターボックス内
		public Ads ads;//動画広告
		public Joypad _joypadA, _joypadB, _joypadX, _joypadY, _joypadL, _joypadR;//画面上のボタン
		public Joystick _joystickR;//画面上の右スティック

		public string[] foods;//食べ物の名前 (アイテムNo 0～)
		public string[] weapons;//武器の名前 (100～)
		public string[] items;//アイテムの名前 (200～)
		public string[] hats;//帽子の名前 (hatNo-1)
		/// <summary>
		/// Read in groups of three: name, reward in yen, then GP; loadMission parses the second and
		/// third entries of each group with int.Parse, so they must stay integer strings.
		/// </summary>
		public string[] missionJ = { "ミッション1", "0", "0", "ミッション2", "0", "0", "誰かをほめる", "1000", "10", "ミッション4", "0", "0", "ミッション5", "0", "0", "ミッション6", "0", "0",
			"ゾンビを倒す", "2000", "20", "ゾンビを10体倒す", "10000", "100", "ゾンビを100体倒す", "50000", "500", "ゾンビを200体倒す", "100000", "1000", "他の人がゾンビを倒す", "2000", "20",
			"ゾンビを人間に戻す", "5000", "50", "見られずに人を殺す", "3000", "30", "見られずに5人殺す", "20000", "200", "見られずに30人殺す", "100000", "1000", "ミッション16", "0", "0",
			"部活か生徒会に入る", "1000", "10", "ミッション18", "0", "0", "誰かにアプローチする", "1000", "10", "誰かとキスする", "3000", "30", "ミッション21", "0", "0", "恋人を作る", "5000", "50",
			"恋人に告白を見られる", "2000", "20", "恋人にキスを見られる", "2000", "20" };//ミッション (名前,報酬(円),GP の3つ組)
		/// <summary>
		/// Uses the same triple layout as missionJ, but loadMission reads only the name column from
		/// it; the rewards shown in English come from missionJ.
		/// </summary>
		public string[] missionE = { "Mission 1", "0", "0", "Mission 2", "0", "0", "Compliment someone", "1000", "10", "Mission 4", "0", "0", "Mission 5", "0", "0", "Mission 6", "0", "0",
			"Kill a zombie", "2000", "20", "Kill 10 zombies", "10000", "100", "Kill 100 zombies", "50000", "500", "Kill 200 zombies", "100000", "1000", "Someone else kills a zombie", "2000", "20",
			"Turn a zombie back into a human", "5000", "50", "Kill someone unseen", "3000", "30", "Kill 5 people unseen", "20000", "200", "Kill 30 people unseen", "100000", "1000", "Mission 16", "0", "0",
			"Join a club or the council", "1000", "10", "Mission 18", "0", "0", "Ask someone out", "1000", "10", "Kiss someone", "3000", "30", "Mission 21", "0", "0", "Get a lover", "5000", "50",
			"Get caught confessing by your lover", "2000", "20", "Get caught kissing by your lover", "2000", "20" };
		/// <summary>
		/// loadMission stops after this many triples even if missionJ holds more; with fewer
		/// triples the array length ends the loop first.
		/// </summary>
		public int missionMax = 24;//表示するミッション数
		public List<GameObject> mission = new List<GameObject>();//ミッション一覧の項目
		/// <summary>
		/// Ten slots, so club numbers 1–9 index directly and slot 0 goes unused by that scheme.
		/// </summary>
		public int[] leaders = Enumerable.Repeat(-1, 10).ToArray();//部活1～9の部長のキャラ番号 (-1:いない)
		public int[] mobiles = Enumerable.Repeat(-1, 10).ToArray();//乗り物に乗っているキャラ番号 (-1:空き)
		public int barber = -1, barber2 = -1;//床屋 散髪中の客、床屋のキャラ番号 (-1:いない)
		public int clothes = -1, clothes2 = -1;//洋服屋 着替え中の客、店員のキャラ番号 (-1:いない)
		public int pitcherNo = -1;//野球のピッチャーのキャラ番号 (-1:いない)
		public int stateBaseBall;//0:待ち 1:投球中 2:スイング中
		public int pitcherBallSpeed, strikeBall, unfairBall, outCount, homeRun;
		public int MiniGameMode;//1以上:トランプ中
		public TrumpGame trumpGame;//トランプ (member[0..3]:参加者のキャラ番号)
		public int playMusic = -1;
		public int zanKnife;//残りナイフ
		public float safeTimer;
		public bool onSwing, onSwing2;//ブランコ乗車中
		public float swing_axis, swing_axis2;
		public int kujiNumber, kujiPrize;//おみくじ番号、賞金
		public string kujiRet;//おみくじ結果
		public int reimuNo = -1;//巫女のキャラ番号

		public GameObject talkWindow;//会話ウィンドウ
		public Image PanelImage, ScopeFrame, SmartPhoneFrame;
		public Text ChatText;
		public GameObject shadow;//影 (MeshRenderer)
		public GameObject bloodEffect, zomHead, cookingFood;//血しぶき、ゾンビの頭、出来た料理
		public ParticleSystem gas;//コンロの火
		public GameObject baseBall, bat0, swing, swing2, krutil, liftStart, liftGoal;
		public GameObject[] gameItems;
		public GameObject[] points;//行き先
		public Transform[] myHome;//キャラ8～27の家
		public GameObject[] CafeChair, CafeFood, CafeFood2;//カフェの椅子、料理
		public AudioSource audioSource2;//足音などのループ音
		public AudioClip se2, se3, se4, se5, se6, se11, se12, se14, se15, se21, se22, se23, se24, se25, se27, se28, se31, se35;
		public Material LODFaceMat, black, iced, petrify;//LODの顔、黒、凍結、石化
		public Material[] costuneMaterials;//衣装 (cosNo順)
		public Material[] armBands;//腕章 ([3]:生徒会)
		public Material[] syringeMat;//注射器 ([0]:空)
		public Mesh LODMESH, LODMESH_L, badGirlMesh, badGirlMesh2;
		public Mesh[] humanoidMeshes, humanoidMeshes2;//モデル0、1の体

		//名前ランダム用		
		public static string[] lnames = {"あい", "あいこ", "あいな", "あいみ", "あいり", "あかね", "あかり", "あきよ", "あきら", "あけみ", "あさこ", "あさみ", "あやか", "あやこ", "あやみ",
			"あゆこ", "あゆち", "あゆみ", "あり", "ありさ", "ありな", "あんり", "いと", "いぶき", "うた", "えいこ", "えま", "えみ", "えみか", "えり", "えりか", "えりこ", "えりな",
			"かおり", "かおる", "かすみ", "かずみ", "かな", "かなえ", "かなこ", "かほ", "かりん", "きこ", "きぬこ", "きみえ", "きみこ", "きょうこ", "きよか", "きよこ", "きよみ", "ぎんとき",
			"くみこ", "くるみ", "けい", "けいこ", "けいな", "こう", "こころ", "ことえ", "このみ", "さえこ", "さち", "さちえ", "さちこ", "さちよ", "さつき", "さとみ", "さなこ", "さほ",
			"さやか", "さゆり", "さわこ", "さわみ", "しおり", "しき", "しずか", "しづか", "しの", "しょうこ", "すみこ", "せいな", "せつこ", "せりな", "そのこ", "そんみ", "たえこ",
			"たかみ", "ただこ", "ちあき", "ちえ", "ちえこ", "ちえみ", "ちか", "ちかこ", "ちづる", "ちはる", "ちひろ", "ちほ", "つぐみ", "つやこ", "てるみ", "とき", "ともえ",
			"ともか", "ともこ", "なお", "なおえ", "なおこ", "なおみ", "なつき", "なつこ", "なつみ", "なつめ", "なな", "ななこ", "なみ", "なみえ", "なみこ", "なるみ", "ねね", "のどか",
			"のりえ", "のりこ", "はつえ", "はなこ", "はる", "はるか", "はるな", "はるみ", "ひさえ", "ひとみ", "ひな", "ひなた", "ひろこ", "ひろみ", "ひろよ", "ふき", "ふさこ",
			"ふみか", "ふみこ", "べに", "まい", "まいこ", "まいな", "まお", "まかな", "まきこ", "まさえ", "まさみ", "まさよ", "ますみ", "まなみ", "まみ", "まみこ", "まや", "まゆこ",
			"まゆみ", "まり", "まりえ", "まりか", "まりこ", "まりな", "まりん", "みえ", "みお", "みおこ", "みか", "みかこ", "みき", "みきこ", "みく", "みさえ", "みさき", "みずえ",
			"みずほ", "みちえ", "みちほ", "みちよ", "みつえ", "みつこ", "みづき", "みどり", "みな", "みなみ", "みのり", "みほ", "みむ", "みや", "みやこ", "みゆき", "みよ", "みわ",
			"みわこ", "むつみ", "めぐみ", "もえこ", "もとこ", "もとみ", "もな", "もなみ", "ももこ", "やすえ", "やすこ", "やよい", "ゆい", "ゆうき", "ゆうこ", "ゆうみ", "ゆうり",
			"ゆか", "ゆかこ", "ゆかり", "ゆき", "ゆきえ", "ゆきこ", "ゆきの", "ゆきほ", "ゆずか", "ゆに", "ゆみ", "ゆみえ", "ゆり", "ゆりえ", "ゆりか", "ゆりな", "ようこ",
			"よしえ", "よしこ", "よしみ", "らな", "りえ", "りえこ", "りおん", "りさ", "りさこ", "りな", "りほ", "りょうか", "るいこ", "るみこ", "るりこ", "れいな", "れな", "わか",
			"わかこ", "わかよ" };

		public static string[] lnamesE = {"Ai", "Aiko", "Aina", "Aimi", "Airi", "Akane", "Akari", "Akiyo", "Akira", "Akemi", "Asako", "Asami", "Ayaka", "Ayako", "Ayami", 
            "Ayuko", "Ayuchi", "Ayumi", "Ari", "Arisa", "Arina", "Anri", "Ito", "Ibuki", "Uta", "Eiko", "Ema", "Emi", "Emika", "Eri", "Erika", "Eriko", "Erina", 
            "Kaori", "Kaoru", "Kasumi", "Kazumi", "Kana", "Kanae", "Kanako", "Kaho", "Karin", "Kiko", "Kinuko", "Kimie", "Kimiko", "Kyoko", "Kiyoka", "Kiyoko", 
            "Kiyomi", "Gintoki", "Kumiko", "Kurumi", "Kei", "Keiko", "Keina", "Kou", "Kokoro", "Kotoe", "Konomi", "Saeko", "Sachi", "Sachie", "Sachiko", "Sachiyo", 
            "Satuki", "Satomi", "Sanako", "Saho", "Sayaka", "Sayuri", "Sawako", "Sawami", "Siori", "Siki", "Sizuka", "Sizuka", "Sino", "Syoko", "Sumiko", 
            "Seina", "Setuko", "Serina", "Sonoko", "Sonmi", "Taeko", "Takami", "Tadako", "Chiaki", "Chie", "Chieko", "Chiemi", "Chika", "Chikako", 
            "Chizuru", "Chiharu", "Chihiro", "Chiho", "Tugumi", "Tuyako", "Terumi", "Toki", "Tomoe", "Tomoka", "Tomoko", "Nao", "Naoe", "Naoko", "Naomi", 
            "Natuki", "Natuko", "Natumi", "Natume", "Nana", "Nanako", "Nami", "Namie", "Namiko", "Narumi", "Nene", "Nodoka", "Norie", "Noriko", "Hatue", 
            "Hanako", "Haru", "Haruka", "Haruna", "Harumi", "Hisae", "Hitomi", "Hina", "Hinata", "Hiroko", "Hiromi", "Hiroyo", "Fuki", "Fusako", "Fumika", 
            "Fumiko", "Beni", "Mai", "Maiko", "Maina", "Mao", "Makana", "Makiko", "Masae", "Masami", "Masayo", "Masumi", "Manami", "Mami", "Mamiko", "Maya", 
            "Mayuko", "Mayumi", "Mari", "Marie", "Marika", "Mariko", "Marina", "Marin", "Mie", "Mio", "Mioko", "Mika", "Mikako", "Miki", "Mikiko", "Miku", 
            "Misae", "Misaki", "Mizue", "Mizuho", "Michie", "Michiho", "Michiyo", "Mitue", "Mituko", "Mizuki", "Midori", "Mina", "Minami", "Minori", "Miho", "Mimu", 
            "Miya", "Miyako", "Miyuki", "Miyo", "Miwa", "Miwako", "Mutumi", "Megumi", "Moeko", "Motoko", "Motomi", "Mona", "Monami", "Momoko", "Yasue", "Yasuko", 
            "Yayoi", "Yui", "Yuhki", "Yuhko", "Yuhmi", "Yuhri", "Yuka", "Yukako", "Yukari", "Yuki", "Yukie", "Yukiko", "Yukino", "Yukiho", "Yuzuka", "Yuni", 
            "Yumi", "Yumie", "Yuri", "Yurie", "Yurika", "Yurina", "Youko", "Yosie", "Yosiko", "Yosimi", "Rana", "Rie", "Rieko", "Rion", "Risa", "Risako", 
            "Rina", "Riho", "Ryoka", "Ruiko", "Rumiko", "Ruriko", "Reina", "Rena", "Waka", "Wakako", "Wakayo" };

		public static string[] fnames = {"三上", "三好", "三木", "三浦", "上原", "中原", "中尾", "中山", "中島", "中嶋", "中川", "中松", "中澤", "中谷", "丸谷",
			"久保", "久保田", "井上", "仁田脇", "今井", "今川", "今村", "今津", "伊東", "伊賀上", "佐伯", "佐野", "八木", "内山", "内田", "内藤", "冨田", "前原", "前田", "北川", "北村", "十川",
			"千葉", "南", "原", "原田", "友利", "吉川", "吉村", "吉澤", "吉田", "吉越", "吉野", "唐澤", "國本", "土屋", "土志田", "土田", "坂井", "坂口", "坂田", "堀", "堀内",
			"堂本", "堤", "増渕", "増田", "大", "大塚", "大宅", "大山", "大川", "大曽根", "大村", "大森", "大河原", "大澤", "大濱", "大石", "大西", "大谷", "天野", "太田", "奥山",
			"奥村", "奥田", "奥野", "安井", "安富", "安澤", "安田", "安藤", "安部", "安食", "室山", "宮森", "宮田", "寺", "寺師", "寺田", "小井土", "小倉", "小南", "小島",
			"小崎", "小川", "小泉", "小笠原", "小西", "小野", "小野寺", "尾崎", "尾本", "屋比久", "山内", "山口", "山崎", "山川", "山根", "山田", "山辺", "岡本", "岡村", "岡部", "岩井",
			"岩田", "岸", "嵩下", "川上", "川崎", "川村", "工藤", "市川", "平山", "平根", "平田", "平野", "御園", "徳永", "戸崎", "戸田", "斎藤", "新川", "新庄", "日沼", "明石", "星",
			"星名", "星野", "服部", "木下", "木島", "木嶋", "木村", "本多", "本間", "杉浦", "李", "村山", "村松", "東", "松原", "松尾", "松山", "松岡", "松崎", "松本", "松永", "松浦",
			"林", "枝元", "柳谷", "柴田", "栗原", "根本", "桐谷", "桑名", "梅宮", "梅田", "森", "森下", "森山", "森川", "楯", "横山", "横田", "橋本", "武田", "水口", "水谷", "水野", "永井",
			"江上", "江口", "江川", "河合", "泉", "津田", "浜岡", "浮谷", "清水", "清重", "渡辺", "渡部", "湯山", "濱田", "瀬野尾", "熊谷", "片山", "片岡", "牛込", "牧野", "田代", "田口", "田島",
			"田村", "田森", "町", "町田", "登丸", "白井", "白坂", "白石", "眞木", "矢野", "石原", "石塚", "石川", "石橋", "石田", "砂山", "神田", "福島", "福田", "秋元", "秋山", "稲光", "稲垣",
			"稲木", "竹内", "竹平", "笠原", "篠原", "細川", "綱川", "美澤", "羽深", "老田", "芦川", "花坂", "花本", "茶谷", "荒川", "荒木", "菅野", "菊池", "蓮本", "蓮沼", "藤原", "藤田", "西",
			"西原", "西尾", "西岡", "西川", "西村", "西田", "谷", "谷口", "豊田", "貞永", "辻", "近田", "近藤", "遠藤", "酒井", "野口", "野崎", "野村", "野津", "野田", "金井", "金光", "鈴木",
			"長南", "長尾", "長川", "長根", "長沢", "関口", "関根", "阿部", "陶山", "青山", "青木", "飯", "馬場", "高原", "高山", "高橋", "高田", "高野", "髙橋", "鳥谷部", "黒川", "黒田",
			"齊田", "齋藤" };

		//fnamesE用
		public static string[] fnamesE = { "Mikami", "Miyoshi", "Miki", "Miura", "Uehara", "Nakahara", "nakao", "Nakayama", "Nakasima", "Nakasima", "Nakagawa", "Nakamatu", "Nakasawa", "Nakatanani", "Marutani",
            "Kubo", "Kubota", "Inoue", "Nitawaki", "Imai", "Imagawa", "Imamura", "Imazu", "Itoh", "Igaue", "Saeki", "Sano", "Yagi", "Uchiyama", "Uchida", "naitoh", "Tomita", "Maehara", "maeda", "Kitagawa", "Kitamura", "Togawa",
            "Chiba", "Minami", "Hara", "Harada", "Tomori", "Yoshikawa", "Yoshimura", "Yosizawa", "Yoshida", "Yoshigosi", "Yosino", "Karasawa", "Kunimoto", "Tuchiya", "Toshida", "Shida", "Sakai", "Sakaguchi", "Sakata", "Hori", "Horiuchi",
            "Tsujimoto", "Tsumi", "Masubuchi", "Masuda", "Dai", "Ohtsuka", "Ohtani", "Ohyama", "Ohkawa", "Ohsone", "Ohmura", "Ohmori", "Ohgawara", "Ohsawa", "Ohhama", "Ohishi", "Ohnishi", "Ohtani", "Amano", "Ohta",
            "okuyama", "Okumura", "Okuta", "Okuno", "Yasui", "Yasutomi", "Anzawa", "yasuda", "Andoh", "Abe", "Aziki", "Muroyama", "Miyamori", "Miyata", "Tera", "Teraji", "Terada", "Koido", "Ogura",
            "Kominami", "Kojima", "Kozaki", "Ogawa", "Koizumi", "Ogasawara", "Konishi", "Ono", "Onodera", "Ozaki", "Bimoto", "Ebihisa", "Yamauchi", "Yamaguchi", "Yamazaki", "Yamakawa", "Yamane", "Yamada", "Yamabe", "Okamoto",
            "Okamura", "Okabe", "Iwai", "Iwata", "Kishi", "Takeshita", "Kawakami", "Kawasaki", "Kawamura", "Kudoh", "Ichikawa", "Hirayama", "Hirane", "Hirata", "Hirano", "Misono", "Tokunaga", "Tozaki", "Toda", "Saitoh", "Sinkawa",
            "Sinjoh", "Hinuma", "Akasi", "Hosi", "Hosina", "Hosino", "Hattori", "Kinosita", "Kizima", "Kizima", "Kimura", "Honda", "Honma", "Sugiura", "Ri", "Murayama", "Muramatu", "Azuma", "matubara", "matuo", "Matuyama",
            "Matuoka", "Matuzaki", "Matumoto", "Matunaga", "Matuura", "Hayasi", "Edamoto", "Yanagitani", "Sibata", "Kurihara", "Nemoto", "Kiritani", "Kuwana", "Umemiya", "Umeda", "Mori", "Morisita", "Moriyama", "Morikawa", "Tate",
            "Yokoyama", "Yokota", "Hasimoto", "Takeda", "Mizuguchi", "Mizutani", "Mizuno", "Nagai", "Egami", "Eguchi", "Egawa", "Kawai", "Izumi", "Tsuda", "Hamaoka", "Ukitani", "Shimizu", "Kiyosige", "Watanabe", "Watabe",
            "Yuyama", "Hamada", "Senoh", "Kumagaya", "Katayama", "Kataoka", "Usigome", "Makino", "Tasiro", "Taguchi", "Tajima", "Tamura", "Tamori", "Machi", "Machida", "Tomaru", "Sirai", "Sirosaka", "Siraisi", "Maki", "Yano",
            "Isihara", "Isizuka", "Isikawa", "Isibasi", "Isida", "Sayama", "Kanda", "Fukusima", "Fukuda", "Akimoto", "Akiyama", "Inabikari", "Inagaki", "Inagi", "Takeuci", "Takehira", "Kasahara", "Sinohara", "Hosogi", "Tunakawa",
            "Bisawa", "Habuka", "Rohta", "Asikawa", "Hanasaka", "Hanamoto", "Chatani", "Arakawa", "Araki", "Sugano", "Kikuchi", "Hasumoto", "Hasunuma", "Fujiawara", "Fujita", "Nishi", "Nisihara", "Nisio", "Nisioka", "Nisikawa",
            "Nisimura", "Nisida", "Tani", "Taniguchi", "Toyota", "Sadanaga", "Tsuji", "Chikada", "Kondoh", "Endoh", "Sakai", "Noguchi", "Nozaki", "Nomura", "Nozu", "Noda", "kanai", "Kanamitu", "Suzuki", "Chonan", "Nagao",
            "Nagakawa", "Nagane", "Nagasawa", "Sekiguchi", "Sekine", "Abe", "Tohyama", "Aoyama", "Aoki", "Ii", "Baba", "Takahara", "Takayama", "Takahasi", "Takada", "Takano", "Takahasi", "Toribe", "Kurokawa", "Kuroda", "Saita", "Saitoh"};

		//Serializeで保存したい値は別クラスにまとめています。
		[UnityEngine.SerializeField]
		public partial class envData
		{


			[UnityEngine.SerializeField]
			public string uuid;	
			public int axis;
			public bool BloodOK;
			public int ZombieSpawn;
			public int playCount;
			public float rotateSpeed;
			public float cameraSpeed;
			public float autoCameraSpeed;
			public int sex;
			public int hairNo;
			public bool rev;
			public int hairColor;
			public int megane;
			public int eyeColor;
			public int cosNo;
			public int clubNo;
			public bool Fps;
			public int zombieKillerCount;
			public int[] email;//メール読んだフラグ			
			public int[] lockItem;//所持アイテム
			public string userName;//投稿用ニックネーム
			public float greenTimer;//投稿ロック時間		
			public bool BloodOK2;//前回の血飛沫設定保存用
			public bool autoTalk;//自動会話ON/OFF
			public int quality;
			public bool autoCam; //移動時のカメラ切り替え ON/OFF
			public bool shadow; //影表示 ON/OFF
			public int polMax; //ポリゴン数50％->100％->200％ 1->2->3
			public string chatUserName;//ネット会議用ニックネーム
			public int chatRoomNo;//ネット会議用ルームNO
			public string uniqueStr;//ユニークキー
			public int ghostMax;
			public string loverName;
			public bool chatOnOff;//チャットのON/OFF
			public int model;//キャラ選択
			public float vol1;
			public float vol2;
			public bool outline;
			public int uniform;
			public int uniform2;
			public int cars;
			public float kujiTimer;
			/// <summary>
			/// Absolute lock time in whole seconds since the Unix epoch: HttpGetKuji sets it to now
			/// + 3600, and buyKuji refuses while the current time is below it.
			/// </summary>
			public long kujiTimer2;
			public int hatNo;
			public int nekoMimi;
			public bool hairPsysics;
			public int studentMax;
			public int flyMode;
			public int fpsMode;//1は先生視点、２は主人公視点
			public bool landScape;
		}

		private void loadMission()
        {
			if (English)
			{
				GameObject.Find("/Canvas/Mission/Text").GetComponent<Text>().text = "Get the rewards from the principal in the teacher room";
			}
			else
			{
				GameObject.Find("/Canvas/Mission/Text").GetComponent<Text>().text = "達成報酬は職員室で校長より受け取れます";
			}
			
			// The panel is switched on before the Content lookup, because GameObject.Find does not
			// return inactive objects.
			SetActive(canvas, "Mission", true);
			GameObject content = GameObject.Find("/Canvas/Mission/ScrollView/Content");
			// i steps over triples, so i / 3 is the mission index used for the display number and
			// for mis1.locked.
			for(int i = 0; i < missionJ.Length; i += 3)
            {
				if(i >= missionMax * 3) break;
				// Each row is a fresh "Node" prefab under the scroll Content; rows are only added
				// to mission here and never removed, so a second call adds a second set of rows.
				GameObject item = (GameObject)Instantiate(Resources.Load("Node"), content.transform);
				Text text = item.GetComponentInChildren<Text>();
				int yen = int.Parse(missionJ[i + 1]);
				int prize = int.Parse(missionJ[i + 2]);
				if (English)
				{
					text.text = "#" + (i / 3 + 1) + ". " + missionE[i];
					// A locked value of 0 shows not achieved, 1 shows a claimable reward, and any
					// other value shows complete.
					if (mis1.locked[i / 3] == 0) text.text += TL(" [Not Achieved]");
					else if (mis1.locked[i / 3] == 1) text.text += TL(" [Get Award Possible]");
					else text.text += TL(" [Complete]");
					// The yen reward is shown as dollars by integer division: 1000 yen becomes
					// $10, and 2500 would show $25.
					text.text += TL(" Reward:$") + (yen / 100) + " " + prize + "GP";
				}
				else
				{
					text.text = "#" + (i / 3 + 1) + ". " + missionJ[i];
					if (mis1.locked[i / 3] == 0) text.text += " [未達成]";
					else if (mis1.locked[i / 3] == 1) text.text += " [達成:報酬受取可]";
					else text.text += " [報酬受取済]";
					text.text += " 報酬:" + yen + "円 " + prize + "GP";
				}
				
				mission.Add(item);
			}
			
        }

		private void loadMultiLang()
		{
			int j = 0;
			
			j = 0;
			TextAsset csv = Resources.Load("MultiLang") as TextAsset;
			// Reads the CSV text line by line until Peek reports end of input, so a trailing empty
			// line still produces a row.
			StringReader reader = new StringReader(csv.text);
			while (reader.Peek() > -1)
			{
				string line = reader.ReadLine();
				// Each line needs at least one comma, because column 1 is read below; any text
				// after a second comma is not part of the value.
				Main.qq.Add(line.Split(','));
				// The two-character sequence backslash-n in the CSV becomes a real newline in both
				// key and value.
				qq[j][0] = qq[j][0].ToString().Replace("\\n", "\n");
				qq[j][1] = qq[j][1].ToString().Replace("\\n", "\n");
				// A later line with the same key overwrites the earlier translation in MultiLang.
				Main.MultiLang[qq[j][0].ToString()] = qq[j][1].ToString();
				j++;
			}
		}

 
		//アイテム番号取得
		int getItemNo(string name)
		{
			// The three tables are searched in order, so a name present in both foods and weapons
			// gets its food number. For example, weapons[3] gives 103 and items[0] gives 200,
			// while an unknown name gives -1.
			for (int i = 0; i < foods.Length; i++)
			{ //食べ物はNo000～
				if (foods[i] == name)
				{
					return (i);
				}
			}
			for (int i = 0; i < weapons.Length; i++)
			{ //武器はNo100～
				if (weapons[i] == name)
				{
					return (100 + i);
				}
			}
			for (int i = 0; i < items.Length; i++)
			{ //通常アイテム
				if (items[i] == name)
				{
					return (200 + i);
				}
			}
			return -1;
		}

		public IEnumerator doFireWorks(int type,Vector3 pos)
        {
			// The loop runs type * 2 times, so the default FireWorks type of 2 fires four bursts,
			// each followed by a 2–3 second pause.
			for (int f = 0; f <= type * 2-1; f++)
			{
				// The integer Range excludes its upper bound, so r is 0 to 4, and each of the five
				// effect prefabs is equally likely.
				int r = UnityEngine.Random.Range(0, 5);

				if (r == 0)
				{
					doFireWorks("Eff_FireWorks_00_oneShot", pos);
				}
				else if (r == 1)
				{
					doFireWorks("Eff_FireWorks_01_oneShot", pos);
				}
				else if (r == 2)
				{
					doFireWorks("Eff_FireWorks_02_oneShot", pos);
				}
				else if (r == 3)
				{
					doFireWorks("Eff_FireWorks_26_oneShot", pos);
				}
				else
				{
					doFireWorks("Eff_FireWorks_27_oneShot", pos);
				}

				// Index 2 is the player, and type 50 or above is skipped. Dead, exited, locked,
				// sleeping or iced characters are left out too, as is the one the player is
				// carrying (chcc[2].isDakko).
				for (int n = 0; n < ch.Count; n++)
				{
					if (n == 2) continue;//チャックは除外 
					if (chcc[n] == null) continue;
					if (chcc[n].type >= 50) continue;//先生じゃない人は除外
					if (chcc[n].isDead||chcc[n].isExit) continue;
					if (chcc[n].isRocked || chcc[n].isSleep || chcc[n].sleep || chcc[n].isIced) continue;
					if (chcc[2].isDakko == n) continue;//カカエ中の人も除外

					float d = Vector3.Distance(pos, ch[n].transform.position);
					// Each character within 15 units turns to the burst, calls out, and is put on
					// wait. That hold lasts until the release pass after the last burst, so it
					// spans every burst.
					if (d < 15f)
					{
						chcc[n].LookAtNow(pos);
						if (English)
						{
							chcc[n].showTalkText("Tamaya!");

						}
						else
						{
							chcc[n].showTalkText("たまや～");

						}

						chcc[n].wait = true;
					}
				}
				yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
			}
			
			// After the last burst the show waits 3–5 more seconds before releasing the watchers.
			yield return new WaitForSeconds(UnityEngine.Random.Range(3f,5f));
			for (int n = 0; n < ch.Count; n++)
			{
				if (n == 2) continue;//チャックは除外 
				if (chcc[n] == null) continue;
				if (chcc[n].type >= 50) continue;//先生じゃない人は除外
				if (chcc[n].isDead || chcc[n].isExit) continue;
				if (chcc[n].isRocked || chcc[n].isSleep || chcc[n].sleep || chcc[n].isIced) continue;
				if (chcc[2].isDakko == n) continue;//カカエ中の人も除外

				float d = Vector3.Distance(pos, ch[n].transform.position);
				// The release radius is 16, one unit wider than the 15 used to hold, so a watcher
				// that drifted up to one unit farther is still freed. Beyond that its wait flag
				// stays set.
				if (d < 16f)
				{
					if (chcc[n].wait)
					{
						chcc[n].wait = false;
					}

				}
			}
		}
		void doFireWorks(string name, Vector3 pos)
        {
			GameObject obj = (GameObject)Instantiate(Resources.Load("FireWorks/" + name), pos, Quaternion.identity);
			// Removing the "(Clone)" suffix gives the spawned effect the same name as its prefab;
			// each effect destroys itself after 15 seconds.
			obj.name = obj.name.Replace("(Clone)", string.Empty);
			Destroy(obj,15f);
		}

        //位置と角度と性別と髪型を送信
        public void webPosSendNow(string name)
        {
			string ret;
			// Builds ten comma-separated fields: x, y, z, yaw, sex, hairNo, cosNo, megane,
			// isItemHave and speed. Ten is the minimum count UserUpdate requires before handing a
			// record to MainMenu.isDataOn.
			ret = ch[2].transform.position.x.ToString("N1");
			ret += "," + ch[2].transform.position.y.ToString("N1");
			ret += "," + ch[2].transform.position.z.ToString("N1");
			ret += "," + ch[2].transform.eulerAngles.y.ToString("N1");
			ret += "," + chcc[2].sex;//性別
			ret += "," + chcc[2].hairNo;//髪型				
			ret += "," + chcc[2].cosNo;//服
			ret += "," + chcc[2].megane;//メガネ
			ret += "," + chcc[2].isItemHave;//アイテム持ち
			ret += "," + chcc[2].speed.ToString("N1");
			webPosSend(name, ret);
        }

		//チャット送信
		public void webChat(string name,string text)
        {
			// Name and message are escaped separately and joined by an unescaped "<>". The message
			// is prefixed with uniqueStr and a colon, and a successful post goes through HttpGet2,
			// which then refreshes ChatText once.
			StartCoroutine(HttpGet2("http://almetix.example/share.cgi?act=add&no=" + env1.chatRoomNo + "&val=" + WWW.EscapeURL(name) + "<>" + WWW.EscapeURL(env1.uniqueStr + ":" + text)));
		}


		//位置と角度を送信
		public void webPosSend(string name, string pos)
        {
			// The name is tagged with ":" plus uniqueStr; the polling loops split on this colon to
			// tell senders apart and to skip this client's own entries.
			StartCoroutine(HttpGet("http://almetix.example/share.cgi?act=pos&no=" + env1.chatRoomNo + "&val=" + WWW.EscapeURL(name + ":" + env1.uniqueStr) + "<>" + WWW.EscapeURL(pos)));
		}

		//コマンド送信
		public void webCmdSend(string myName, string targetName, string text)
		{
			// Unlike the other requests, this one carries no room number; the sender is tagged
			// with uniqueStr, followed by the escaped target name and the command text.
			StartCoroutine(HttpGet("http://almetix.example/share.cgi?act=set" + "&val=" + WWW.EscapeURL(myName + ":" + env1.uniqueStr) + "<>" + WWW.EscapeURL(targetName) + "<>" + WWW.EscapeURL(text) ));
		}

		//おみくじ購入
		public void webBuyKuji(string value)
		{
			StartCoroutine(HttpGetKuji("http://almetix.example/kuji.cgi?act=kuji&val=" + value));
		}

		//チャット欄の1行を送信 (空の行は送らない)
		public void chatSend(InputField field)
		{
			if (field.text == string.Empty) return;
			webChat(env1.chatUserName, field.text);
		}

		//名前を入れた相手に、自分のいる所へ来る命令を送信
		public void cmdSend(InputField field)
		{
			if (field.text == string.Empty) return;
			// The command text is the player's position as "x,y,z" with one decimal each, sent to
			// the name typed in the field.
			webCmdSend(env1.chatUserName, field.text, ch[2].transform.position.x.ToString("N1") + "," + ch[2].transform.position.y.ToString("N1") + "," + ch[2].transform.position.z.ToString("N1"));
		}

		//神社で数を入れておみくじ購入 (連続挑戦は１時間後から)
		public void buyKuji(InputField field)
		{
			int guess;
			// Non-numeric input ends the call silently, with no message and no state change.
			if (!int.TryParse(field.text, out guess)) return;
			// The current time in Unix seconds is compared with the stored lock. Before it runs
			// out the shrine character only says the retry message, and no request is sent.
			if ((long)(System.DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds < env1.kujiTimer2)
			{
				if (English)
				{
					// reimuNo must hold a valid character index when this runs; its default of -1
					// would be out of range for chcc.
					chcc[reimuNo].showTalkText("Next try\nin an hour");
				}
				else
				{
					chcc[reimuNo].showTalkText("連続挑戦は１時間後から");
				}
				return;
			}
			kujiNumber = guess;
			// Both the player and the shrine character are held with wait and isKuji until
			// HttpGetKuji clears the flags, on success or on error.
			chcc[2].wait = chcc[2].isKuji = true;
			chcc[reimuNo].wait = chcc[reimuNo].isKuji = true;
			webBuyKuji(guess.ToString());
		}

		//おみくじ番号取得
		private void webGetKujiNumber()
        {
			StartCoroutine(HttpGetKuji2("http://almetix.example/kuji.cgi?act=kuji3"));
        }

        //結果受取
        IEnumerator HttpGetKuji(string url)
		{
			Debug.Log(url);
			var www = new WWW(url);
			// CheckTimeOut waits at most five seconds; a request still running then fails the
			// isDone test below and takes the error branch.
			yield return StartCoroutine(CheckTimeOut(www, 5f));

			if (www.isDone && www.error == null)
			{
				kujiRet = www.text;
				if (English)
                {
					// The reply is compared as exact text: "upper" and "lower" each cost 500,
					// "good" pays 2000 + kujiPrize × 100, and any other reply changes no money.
					if (kujiRet == "upper")
					{
						kujiRet = "The answer \nis upper than \n" + kujiNumber;
						chcc[2].money -= 500;
					}
					else if (kujiRet == "lower")
					{
						kujiRet = "The answer \n is lower than \n" + kujiNumber;
						chcc[2].money -= 500;
					}
					else if (kujiRet == "good")
					{
						// The dollar figure is the yen prize divided by 100: with kujiPrize 5 the
						// player gains 2500 and the text shows $25.
						kujiRet = "Correct!\nprize is $" + (20 + kujiPrize);
						chcc[2].money += 2000 + kujiPrize * 100;
						chcc[reimuNo].anim.SetTrigger("Joy");
					}
					else
					{
						kujiRet = "failed";
					}
				}
				else
                {
					if (kujiRet == "upper")
					{
						kujiRet = "正解は\n" + (kujiNumber) + "より\nもっと上よ";
						chcc[2].money -= 500;
					}
					else if (kujiRet == "lower")
					{
						kujiRet = "正解は\n" + (kujiNumber) + "より\nもっと下よ";
						chcc[2].money -= 500;
					}
					else if (kujiRet == "good")
					{
						kujiRet = "正解！\n賞金" + (2000 + kujiPrize * 100) + "円\nおめでとう";
						chcc[2].money += 2000 + kujiPrize * 100;
						chcc[reimuNo].anim.SetTrigger("Joy");
					}
					else
					{
						kujiRet = "失敗";
					}
				}

				chcc[reimuNo].showTalkText(kujiRet);
					
				//連続挑戦は１時間後からできるように
				System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
				long now = (long)(System.DateTime.Now - UnixEpoch).TotalSeconds;
				// The one-hour lock is set after any successful reply, including an unrecognised
				// one, and envSave persists it at once, so it survives a restart.
				env1.kujiTimer2 = now + 3600;
				envSave();

				// The player is freed after 3 seconds and the shrine character 5 seconds later, 8
				// seconds after the reply.
				yield return new WaitForSeconds(3f);
				chcc[2].wait = false;
				chcc[2].isKuji = false;

				yield return new WaitForSeconds(5f);
				chcc[reimuNo].wait = false;
				chcc[reimuNo].isKuji = false;
				Debug.Log("webApi success:" + www.text);
			}
			else
			{
				Debug.Log("webApi error:" + www.error);
				// On a failed or timed-out request both characters are freed at once and
				// kujiTimer2 is left unchanged, so a new try is allowed right away.
				chcc[2].wait = chcc[2].isKuji = false;
				chcc[reimuNo].wait = chcc[reimuNo].isKuji = false;
			}

		}


		IEnumerator HttpGetKuji2(string url)
		{
			var www = new WWW(url);
			yield return StartCoroutine(CheckTimeOut(www, 5f));

			if (www.isDone && www.error == null)
			{
				// Lookbehind patterns take the first run of digits after "kuji=" and after
				// "prize=" anywhere in the reply text.
				string ms1 = @"(?<=kuji=)\d+";
				string ms2 = @"(?<=prize=)\d+";
				Match m1, m2;
				m1 = Regex.Match(www.text, ms1);
				m2 = Regex.Match(www.text, ms2);
				// Both values are updated only when both patterns match, so a partial reply leaves
				// the previous kujiNumber and kujiPrize in place.
				if (m1.Success && m2.Success)
				{
					kujiNumber = int.Parse(m1.Value);
					kujiPrize = int.Parse(m2.Value);
				}
			}
			else
			{
				Debug.Log("webApi error:" + www.error);
			}

		}


		public void webApi(string act, string key, string value)
        {
		}
		//テキスト設定
		public void webApiSet(string key, string value)
        {
        }
		//アイテム増減
		public void webApiInc(string key, int value)
		{
		}
		//テキスト取得
		public void webApiGet(string key)
		{
		}

		/// <summary>
		/// Used for fire-and-forget sends: the outcome is only logged, and nothing in the game
		/// changes either way.
		/// </summary>
		IEnumerator HttpGet(string url)
		{
			Debug.Log(url);
			var www = new WWW(url);
			yield return StartCoroutine(CheckTimeOut(www, 5f));

			if (www.isDone && www.error == null)
			{
				Debug.Log("webApi success:" + www.text);
			}
			else
			{
				Debug.Log("webApi error:" + www.error);
			}
		}

		IEnumerator HttpGet2(string url)
		{
			Debug.Log(url);
			var www = new WWW(url);
			yield return StartCoroutine(CheckTimeOut(www, 5f));

			if (www.isDone && www.error == null)
			{
				Debug.Log("webApi success:" + www.text);
				StartCoroutine(ChatUpdateNow());
			}
			else
			{
				Debug.Log("webApi error:" + www.error);
			}
		}

		//最小タイムアウトを指定して待つ
		IEnumerator CheckTimeOut(WWW www, float timeout)
		{
			float requestTime = Time.time;
			// Yields once per frame until the request finishes or the timeout passes, and then one
			// more frame. It does not cancel the request; the caller decides by checking isDone.
			while (!www.isDone)
			{
				if (((Time.time - requestTime) < timeout))
					yield return null;
				else
				{
					Debug.Log("webApi error:TimeOut");
					break;
				}
			}
			yield return null;
		}


		//とりあえず１回だけ通信して、情報更新する
		IEnumerator ChatUpdateNow()
		{
			string url = "http://almetix.example/share.cgi?act=chat&no=" + env1.chatRoomNo;
			WWW www = new WWW(url);
			float requestTime = Time.time;
			// The frame is yielded before the time test, so the loop exits on the first frame
			// after five seconds have passed.
			while (!www.isDone)
			{
				yield return null;
				if (Time.time > requestTime + 5f)
				{
					break;
				}
			}
			if (www.isDone && www.error == null)
			{
				// The whole response body replaces the chat panel text; nothing is parsed or
				// appended.
				ChatText.text = www.text;
			}
		}

		//移動命令を受け取ったら、未受取フラグを削除する
		IEnumerator CmdUnsetUpdateNow(string text)
		{
			
				// The request is created and one frame is yielded; its reply is never read.
				string url = "http://almetix.example/share.cgi?act=unset&no=" + env1.chatRoomNo + "&val=" + WWW.EscapeURL(text);
				WWW www = new WWW(url);
				yield return null;
		}
		
		//こっちは定期受信版
		IEnumerator ChatUpdate()
		{
			yield return null;
			// Repeats forever at about one request every three seconds plus the request time,
			// until the coroutine is stopped or Main is destroyed.
			while (true)
			{
				yield return new WaitForSeconds(3f);
				string url = "http://almetix.example/share.cgi?act=chat&no=" + env1.chatRoomNo;
				WWW www = new WWW(url);
				float requestTime = Time.time;
				while (!www.isDone)
				{
					yield return null;
					if (Time.time > requestTime + 5f)
					{
						break;
					}
				}
				if (www.isDone && www.error == null)
				{
					ChatText.text = www.text;
				}
			}
		}

		//こっちはユーザーリスト受信版
		IEnumerator UserUpdate()
        {
			yield return null;
			while (true)
			{
				yield return new WaitForSeconds(3f);
				string url = "http://almetix.example/share.cgi?act=pos&no=" + env1.chatRoomNo;
				WWW www = new WWW(url);
				float requestTime = Time.time;
				while (!www.isDone)
				{
					yield return null;
					if (Time.time > requestTime + 5f)
					{
						break;
					}
				}
				if (www.isDone && www.error == null)
				{
					// The reply is split on '#' into pairs: an even entry "name:key" followed by
					// an odd entry of comma-separated data. readData.Length / 2 drops an unpaired
					// trailing entry, so "A:k#d1#B:k2" handles only A.
					string[] readData = www.text.Split('#');
					for(int z=0;z<readData.Length/2;z++)
                    {
						string[] nameAndKey = readData[z * 2].Split(':');
						// An entry without a colon has no key and is skipped together with its
						// data entry.
						if (nameAndKey.Length < 2) continue;

                        for (int m=0;m< ch.Count;m++)
                        {
							
							// Only character slots whose MainMenu profile is at most five
							// characters long are matched against incoming names. Each matching
							// slot then gets the sender's position data.
							if (this.GetComponent<MainMenu>().profiles[m].Length <= 5)
							{
								string profile = this.GetComponent<MainMenu>().profiles[m];
								if (nameAndKey[0] == profile)
								{
									// Entries carrying this client's own uniqueStr are skipped, so
									// the local player is never moved by its own posted position.
									if(nameAndKey[1] != env1.uniqueStr)
                                    {
										string[] readData2 = readData[z * 2 + 1].Split(',');
										// Records with fewer than ten fields are ignored;
										// webPosSendNow always writes ten.
										if (readData2.Length < 10) continue;
										Debug.Log(readData2[0]+","+ readData2[1] + "," + readData2[2] + "," + readData2[3] + "," + readData2[4] + "," + readData2[5] + "," + readData2[6] + "," + readData2[7] + "," + readData2[8] + "," + readData2[9]);
										
										this.GetComponent<MainMenu>().isDataOn(readData2, ch[m], chcc[m]);
                                    }
								}
							}
							

						}
					}
				}
			}
		}


		//こっちは自分宛のコマンドを受信
		IEnumerator CmdUpdate()
		{
			yield return null;
			while (true)
			{
				yield return new WaitForSeconds(3f);
				// Polls the same pos listing as UserUpdate; commands are found by walking the same
				// name:key and data pairs.
				string url = "http://almetix.example/share.cgi?act=pos&no=" + env1.chatRoomNo;
				WWW www = new WWW(url);
				float requestTime = Time.time;
				while (!www.isDone)
				{
					yield return null;
					if (Time.time > requestTime + 5f)
					{
						break;
					}
				}
				if (www.isDone && www.error == null)
				{
					string[] readData = www.text.Split('#');
					for (int z = 0; z < readData.Length / 2; z++)
					{
						string[] nameAndKey = readData[z * 2].Split(':');
						if (nameAndKey.Length < 2) continue;

						for (int m = 0; m < ch.Count; m++)
						{
							if (this.GetComponent<MainMenu>().profiles[m].Length <= 5)
							{
								string profile = this.GetComponent<MainMenu>().profiles[m];
								// Here the test is against this client's chat name rather than the
								// sender's. Every entry from another client is offered to
								// doCommand for each slot whose short profile equals the local
								// chat name.
								if (profile == env1.chatUserName)
								{									
									if (nameAndKey[1] != env1.uniqueStr)
									{
										// doCommand gets the sender's key and the raw data text.
										// Only when it returns true is an unset request sent for
										// that text.
										if (this.GetComponent<MainMenu>().doCommand(ch[m], chcc[m],nameAndKey[1], readData[z * 2 + 1])) StartCoroutine(CmdUnsetUpdateNow(readData[z * 2 + 1]));
									}
								}
							}
						}
					}
				}
			}
		}



	}
}
