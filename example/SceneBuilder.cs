// Builds the scene the game's code expects, as Unity loads it from the scene file: the managers (/Main, /Main2) with
// their Inspector values, the camera, light and ground, the canvas, the places the characters go to, the vehicles and
// the characters by number. Art is blank: empty objects, meshes, materials and silent clips.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Yandere;

public static class SceneBuilder
{
    public const string FirstScene = "School";

    // Characters and door triggers are on the "Ignore Raycast" layer: guns' rays find them, the line-of-sight checks
    // (layer 1) look past them.
    const int IgnoreRaycast = 2;
    static readonly int[] Boys = { 7, 14, 22, 30, 34, 36, 38, 40, 44, 45 };   // male students, by their fixed names and lockers
    // Type and sex after the class teachers: clerk, principal, nurse, two crowd, Sakura, two bad girls (models 0 and 1),
    // Reimu, a bad boy, the lecturer, a zombie, two Naoko (cafe maid and clothes shop), the hairdresser, a zombie girl.
    static readonly Dictionary<int, (int type, int sex)> Staff = new Dictionary<int, (int type, int sex)> {
        { 54, (2, 0) }, { 55, (3, 1) }, { 56, (4, 0) }, { 57, (40, 1) }, { 58, (41, 0) }, { 59, (45, 0) }, { 60, (46, 0) },
        { 61, (46, 0) }, { 62, (49, 0) }, { 63, (48, 1) }, { 64, (5, 1) }, { 65, (50, 1) }, { 66, (47, 0) }, { 67, (44, 0) },
        { 68, (47, 0) }, { 69, (54, 0) } };
    static readonly Shader Toon = Shader.Find("Toon/Basic Outline");

    // The game has one scene; any name the game loads builds it again.
    public static void Build(string sceneName)
    {
        var main = Obj("/Main").AddComponent<Main>();
        Obj("/Main").AddComponent<MainMenu>().profiles = new[] { "", "", "", "Ai", "Bob", "Cy" };   // players' names by character number
        var main2 = Obj("/Main2").AddComponent<Main2>();

        var camera = Place("/Main Camera", 0f, -14f, 1.6f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Obj("/Directional light").AddComponent<Light>().shadows = LightShadows.Hard;
        var ground = Obj("/Ground").AddComponent<BoxCollider>();
        ground.center = new Vector3(0f, -0.5f, 0f);
        ground.size = new Vector3(400f, 1f, 400f);
        Place("/GunTarget", 0f, 0f);
        main.shadow = Obj("/Shadow");
        main.shadow.AddComponent<MeshRenderer>();

        BuildCanvas(main);
        BuildPlaces(main, main2);
        BuildMobiles();
        BuildDoors();
        BuildItems();
        SetMain(main);
        for (int no = 0; no <= 69; no++) AddCharacter(main, no);

        // The camera keeps its place behind the player as the player goes (a position constraint: it moves, not
        // turns, so the stick stays camera-relative), and the commands to the people nearby are the player's buttons.
        var player = GameObject.Find("/Player").GetComponent<Character>();
        var follow = camera.AddComponent<UnityEngine.Animations.PositionConstraint>();
        follow.AddSource(new UnityEngine.Animations.ConstraintSource { sourceTransform = player.transform, weight = 1f });
        follow.translationOffset = camera.transform.position - player.transform.position;
        follow.constraintActive = true;
        AddButton("/Canvas/Command/FollowMe", player.sendFollowMe);
        AddButton("/Canvas/Command/Call", player.sendCall);
        AddButton("/Canvas/Command/ByeBye", player.sendByeBye);
    }

    // The object at a path from a root ("/School/TeacherRoom/Chair"), made together with any missing parents.
    static GameObject Obj(string path)
    {
        Transform t = null;
        foreach (var part in path.TrimStart('/').Split('/'))
        {
            Transform next = t != null ? t.Find(part) : Engine.Objects.Where(o => o.transform.parent == null && o.name == part).Select(o => o.transform).FirstOrDefault();
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }

    // The same, standing on the ground at x, z (y above it).
    static GameObject Place(string path, float x, float z, float y = 0f)
    {
        var go = Obj(path);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    // A new object under the one at parentPath, though one of that name is there already (seats of one kind).
    static GameObject Another(string parentPath, string name, float x, float z)
    {
        var go = new GameObject(name);
        go.transform.SetParent(Obj(parentPath).transform, false);
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    // Class k's room (class k + 1): "/School/ClassRoom", "/School/ClassRoom (1)" ...
    static string ClassRoom(int k)
    {
        return "/School/ClassRoom" + (k == 0 ? "" : " (" + k + ")");
    }

    // A blank trigger area of that size (x, z), 2 m high, standing on the ground at x, z; no wall for the line of sight.
    static void Area(string path, float x, float z, float sizeX, float sizeZ)
    {
        var box = Place(path, x, z).AddComponent<BoxCollider>();
        box.gameObject.layer = IgnoreRaycast;
        box.isTrigger = true;
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(sizeX, 2f, sizeZ);
    }

    static Text Label(string path)
    {
        return Obj(path).AddComponent<Text>();
    }

    static Button AddButton(string path, Action click)
    {
        var button = Obj(path).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static void BuildCanvas(Main main)
    {
        foreach (var name in new[] { "crosshair", "crosshair2", "Panel" }) Obj("/Canvas/Game/" + name).AddComponent<Image>();
        foreach (var name in new[] { "Text", "ActionText", "ActionText (1)", "ActionText (2)", "ActionStatic", "StatusText2", "Message" })
            Label("/Canvas/Game/" + name);
        Obj("/Canvas/Game/Button8");
        main.PanelImage = Obj("/Canvas/Game/Panel").GetComponent<Image>();
        main.ScopeFrame = Obj("/Canvas/Game/ScopeFrame").AddComponent<Image>();
        main.SmartPhoneFrame = Obj("/Canvas/Game/SmartPhoneFrame").AddComponent<Image>();
        main.ScopeFrame.enabled = main.SmartPhoneFrame.enabled = false;
        main._joypadA = Obj("/Canvas/Game/ButtonA").AddComponent<Joypad>();
        main._joypadB = Obj("/Canvas/Game/ButtonB").AddComponent<Joypad>();
        main._joypadX = Obj("/Canvas/Game/ButtonX").AddComponent<Joypad>();
        main._joypadY = Obj("/Canvas/Game/ButtonY").AddComponent<Joypad>();
        main._joypadL = Obj("/Canvas/Game/ButtonL").AddComponent<Joypad>();
        main._joypadR = Obj("/Canvas/Game/ButtonR").AddComponent<Joypad>();
        main._joystickR = Obj("/Canvas/Game/JoystickR").AddComponent<Joystick>();

        // The menus whose labels Main.setButton keeps up to date.
        foreach (int n in new[] { 13, 17, 21, 25, 26, 36, 37, 38, 42, 43, 45, 46, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61 })
            Label("/Canvas/SetupMenu/Button" + n + "/Text");
        foreach (int n in new[] { 18, 20, 21 }) Label("/Canvas/TopMenu/Button" + n + "/Text");
        Label("/Canvas/Chat/Button (2)/Text");
        main.ChatText = Label("/Canvas/Chat/ChatText");
        Label("/Canvas/Ghost/Button/Text");
        AddButton("/Canvas/Ghost/Button", () => main.webPosSendNow(main.env1.chatUserName));   // "Position Update"
        Label("/Canvas/Ghost/Button (1)/Text");
        // Lines typed into the text fields: a chat line, the name a "come here" order goes to, the lottery guess at
        // the shrine.
        var chatLine = Obj("/Canvas/Chat/InputField").AddComponent<InputField>();
        AddButton("/Canvas/Chat/Send", () => main.chatSend(chatLine));
        var target = Obj("/Canvas/Ghost/InputField").AddComponent<InputField>();
        AddButton("/Canvas/Ghost/Command", () => main.cmdSend(target));
        var guess = Obj("/Canvas/Kuji/InputField").AddComponent<InputField>();
        AddButton("/Canvas/Kuji/Buy", () => main.buyKuji(guess));

        // Panels the code opens itself start hidden.
        Label("/Canvas/Mission/Text");
        Obj("/Canvas/Mission/ScrollView/Content");
        var missionPanel = Obj("/Canvas/Mission");
        missionPanel.SetActive(false);
        // The mission list's button shows the panel, then calls loadMission; loadMission is private, so it is found
        // by name (as the talk window's below).
        MethodInfo missions = typeof(Main).GetMethod("loadMission", BindingFlags.Instance | BindingFlags.NonPublic);
        AddButton("/Canvas/TopMenu/Mission", () => missionPanel.SetActive(true)).onClick.AddListener(() => missions.Invoke(main, null));

        // The talk window's buttons call Main.talkWindowButtonClick(n); the method is private, so it is found by name,
        // as a persistent onClick call finds its method.
        MethodInfo talk = typeof(Main).GetMethod("talkWindowButtonClick", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int b = 1; b <= 12; b++)
        {
            int n = b;
            AddButton("/Canvas/TalkWindow/Button" + n, () => talk.Invoke(main, new object[] { n }));
        }
        main.talkWindow = Obj("/Canvas/TalkWindow");
        main.talkWindow.SetActive(false);

        // Wardrobe and save slots: the public handlers Main has for them.
        for (int b = 2; b <= 67; b++)
        {
            int n = b;
            AddButton("/Canvas/ItemMenu/Button" + n, () => main.setLockItems(n));
        }
        for (int slot = 1; slot <= 2; slot++)
        {
            int n = slot;
            AddButton("/Canvas/SaveMenu/Save" + n, () => main.playSave(n));
            AddButton("/Canvas/SaveMenu/Load" + n, () => main.playLoad(n));
        }
    }

    static void BuildPlaces(Main main, Main2 main2)
    {
        // Way points found by path.
        var ways = new (string name, float x, float z)[] {
            ("way", -20, 0), ("way2", -10, 10), ("way3", 0, 15), ("way4", 10, 10), ("way5", 20, 0), ("home", 0, -40),
            ("SpawnP", 0, -30), ("Spawn", -30, -40), ("Spawn2", 30, -40), ("myDress", 25, 30), ("nurse", 40, 20),
            ("nurse2", 42, 22), ("nurse3", 44, 22), ("nurse4", 40, 24), ("shop2", 10, -2), ("tennis", -40, 30),
            ("pool", -40, 50), ("game", 0, 50), ("karate", 20, 50), ("baske", 40, 50), ("Gym0", 60, 40), ("Gym1", 62, 40),
            ("Gym2", 64, 40) };
        foreach (var w in ways) Place("/WayPoint/" + w.name, w.x, w.z);

        // School: the teachers' room (Chair (6) is the principal's, Chair (7) the lecturer's), class rooms with the
        // teacher's place and a chair and desk per student, the free seats, the shop and the toilets.
        for (int i = 0; i <= 7; i++) Place("/School/TeacherRoom/Chair" + (i == 0 ? "" : " (" + i + ")"), 28f + i, 20f);
        for (int k = 0; k < Main.classMax; k++) Place(ClassRoom(k) + "/Teacher", -30f + 10f * k, 34f);
        for (int no = 0; no < Main.classMax * Main.classStudentMax; no++)
        {
            int k = no / Main.classStudentMax, seat = no % Main.classStudentMax;
            float x = -31.5f + 10f * k + seat % 4, z = 28f - seat / 4 * 1.5f;
            Place("/Chair (" + no + ")", x, z).AddComponent<chair>();   // a seat is its own root: the code sits at goal.transform.root
            Place(ClassRoom(k) + "/schoolDesk (" + seat + ")", x, z + 0.6f).AddComponent<desk>();
        }
        for (int i = 0; i < Main.freeSeat.Length; i++)
            Place("/School/FreeSeat/Chair (" + i + ")", -30f + i % 10 * 1.5f, 45f + i / 10 * 2f).AddComponent<chair>();
        Place("/School/shopChair", 10f, 0f);
        Place("/School/shop2", 10f, 1f);
        Place("/School/Toilet/MirrorCamera", 50f, 0f, 1.5f);
        Place("/School/Toilet/Toilet03", 52f, 0f);
        Place("/School/Toilet/Toilet01", 50f, 2f);
        Place("/School/Toilet/Toilet02", 52f, 2f);
        main.trumpGame = Place("/School/TrumpTable", -10f, 40f).AddComponent<TrumpGame>();

        // Lockers: girls' by number + 1 (behind the library, where no boy passes on his way), boys' 1..7, shoe lockers
        // per class ((8) for staff) with eight doors each.
        // A shut door is at its locker's place: the code opens it by its local place and shuts it at zero.
        for (int i = 1; i <= 48; i++) Child(Place("/SCHOOL_ALL/lockers/locker" + i, -20f + i * 0.6f, 90f), "door");
        for (int i = 1; i <= 7; i++) Child(Place("/SCHOOL_ALL/Menslockers/locker" + i, -20f + i * 0.6f, 56f), "door");
        for (int k = 0; k <= 8; k++)
            for (int d = 1; d <= 8; d++) Child(Place("/SCHOOL_ALL/SCHOOL_EQUIP/shoesLocker (" + k + ")", -5f + k * 2f, -5f), "door" + d);
        Place("/SCHOOL_ALL/RESTAURANT/cold", 15f, -2f);
        Place("/SCHOOL_ALL/RESTAURANT/cold2", 16f, -2f);
        Place("/SCHOOL_ALL/RESTAURANT/cold3", 17f, -2f);
        main.gas = Place("/SCHOOL_ALL/RESTAURANT/stove", 18f, -2f).AddComponent<ParticleSystem>();
        // Cafe seats by the kind of maid who serves them: 1 (#66 every day, #5), and one 0 for the weekend maids (#16, #31).
        main.CafeChair = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            main.CafeChair[i] = Place("/SCHOOL_ALL/CAFE/Chair (" + i + ")", 20f + i, 5f);
            main.CafeChair[i].AddComponent<chair>().type = i < 3 ? 1 : 0;
        }
        main.CafeFood = new[] { "Onigiri", "icecream", "Apple" }.Select((n, i) => Place("/SCHOOL_ALL/CAFE/" + n, 20f + i, 7f)).ToArray();
        main.CafeFood2 = new[] { "burger", "cheese_burger", "double_burger", "double_cheese_burger", "fish_burger" }
            .Select((n, i) => Place("/SCHOOL_ALL/FASTFOOD/" + n, 26f + i, 7f)).ToArray();
        foreach (var food in main.CafeFood.Concat(main.CafeFood2)) food.tag = "CafeFood";

        Place("/Beach/cold", 0f, -186f);
        Place("/ball", -40f, 32f, 0.1f);
        Place("/ball2", 40f, 52f, 0.1f);
        Place("/ball3", 0f, 52f, 0.1f);
        foreach (var name in new[] { "/ball", "/ball2", "/ball3" })
        {
            Obj(name).AddComponent<Rigidbody>().drag = 1f;    // rolls to a stop
            Obj(name).AddComponent<SphereCollider>().radius = 0.1f;
        }

        // Homes: one-room flats of characters 4..7, the houses of 8..27, and the fixed points Main sends people to.
        string[] rooms = { "OneRoomM4", "OneRoomM5", "OneRoomL6", "OneRoomR7" };
        for (int i = 0; i < rooms.Length; i++)
        {
            var room = Place("/OneRooms/" + rooms[i], -60f, -40f - 5f * i).AddComponent<OneRoom>();
            room.home = Place("/OneRooms/" + rooms[i] + "/0door", -58f, -40f - 5f * i);
            room.bed = Place("/OneRooms/" + rooms[i] + "/0bed", -61f, -41f - 5f * i);
            room.chair = Place("/OneRooms/" + rooms[i] + "/0sofa", -61f, -39f - 5f * i);
        }
        main.myHome = Enumerable.Range(8, 20).Select(no => Place("/Town/House (" + no + ")", -50f + (no - 8) * 5f, -60f).transform).ToArray();
        main.points = Enumerable.Range(0, 24).Select(i => Place("/Points/Point (" + i + ")", -46f + i * 4f, -50f)).ToArray();

        // Main2: way points and the seats and toilets characters take for themselves.
        main2.wayPoints = Enumerable.Range(0, 29).Select(i => Place("/WayPoints2/wayPoint (" + i + ")", -56f + i * 4f, 70f)).ToArray();
        main2.wayPoints[1].transform.position = new Vector3(56.5f, 0f, 0f);     // the way into the boys' toilets, before their stalls
        main2.wayPoints[3].transform.position = new Vector3(0f, 0f, -190f);     // the beach: stateSea keeps its people at z -182 and beyond
        main2.libChairs = Enumerable.Range(0, 26).Select(i => Place("/School/Library/Chair (" + i + ")", -10f + i % 13, 75f + i / 13)).ToArray();
        main2.SeaChairs = new[] { "loungeChair", "loungeChair", "arbor_bench", "arbor_bench" }.Select((n, i) => Another("/Beach", n, i * 3f, -192f)).ToArray();
        main2.CouncilChairs = Enumerable.Range(0, 4).Select(i => Place("/School/CouncilRoom/Chair (" + i + ")", 10f + i, 75f)).ToArray();
        main2.mensToilets = new[] { "wct", "wct", "toilet02", "toilet02" }.Select((n, i) => Another("/School/MensToilet", n, 55f + i, 2f)).ToArray();

        // The places whose flags the characters keep (Character.setPlace): blank trigger areas named after them, on the
        // girls' toilet, the boys' toilet, the girls' lockers they change at, the pool and its water, past the basement
        // door, and at the bat.
        Area("/School/Toilet/WomensToilet", 51f, 1f, 4f, 4f);
        Area("/School/MensToilet/MensToilet", 56.5f, 2f, 4f, 3f);
        Area("/SCHOOL_ALL/lockers/DressingArea", -5.5f, 90.5f, 30f, 1.5f);
        Area("/School/Pool", -40f, 50f, 14f, 10f);
        Area("/School/Pool/Water", -40f, 50f, 10f, 6f);
        Area("/School/Basement/Basement", 0f, 64f, 2f, 2f);
        Area("/BaseBall/BatterBox", 60f, 20f, 2f, 2f);

        // Rides and games.
        main.baseBall = Place("/BaseBall/ball", 60f, 10f, 1f);
        main.baseBall.AddComponent<baseBall>();
        main.bat0 = Place("/BaseBall/bat", 60f, 20f, 1f);
        main.swing = Place("/Park/swing", -40f, -20f);
        main.swing2 = Place("/Park/swing2", -38f, -20f);
        main.krutil = Place("/Park/krutil", -30f, -20f);
        main.krutil.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);   // the roundabout's model stands on its z axis, which it turns about
        // A bus, a tram and a goat: the player standing on one rides along with it (Character.Player finds them by name).
        foreach (var (name, x) in new[] { ("bus", -20f), ("Tram", -10f), ("goat", -36f) })
        {
            var floor = Place("/Town/" + name, x, -35f).AddComponent<BoxCollider>();
            floor.center = new Vector3(0f, 0.15f, 0f);
            floor.size = new Vector3(2f, 0.3f, 4f);
        }
        main.liftStart = Place("/SkiLift/liftStart", 80f, -40f);
        main.liftGoal = Place("/SkiLift/liftGoal", 80f, -80f, 30f);
        var top = Child(main.liftGoal, "Top", -0.1f).AddComponent<BoxCollider>();   // the hilltop the lift carries up to
        top.center = new Vector3(0f, -0.5f, 0f);
        top.size = new Vector3(40f, 1f, 40f);
    }

    // The vehicles Character.Start finds, each with the markers mobileRide places the rider's hands and feet on.
    static void BuildMobiles()
    {
        var mobiles = new (string name, string[] parts)[] {
            ("mountine_bike2", new[] { "PedalPivot", "HandleSet", "Cylinder098", "Cylinder105" }),
            ("Vespa", new[] { "TireFront", "TireBack" }),
            ("yacht", new string[0]),
            ("Jeep", new[] { "wheel_F_L_LOD2", "wheel_F_R_LOD2", "wheel_B_L_LOD2", "wheel_B_R_LOD2" }),
            ("Heli", new[] { "Special_Forces_Helicopter_mainrotor8", "Special_Forces_Helicopter_backrotor8", "gunFire" }),
            ("Car", new[] { "Wheel_L", "Wheel_R", "Wheel_Back_L", "Wheel_Back_R" }),
            ("Bike", new[] { "FrontWheel", "BackWheel" }),
            ("OpenCar", new[] { "Wheel_L", "Wheel_R", "Wheel_Back_L", "Wheel_Back_R" }) };
        for (int i = 0; i < mobiles.Length; i++)
        {
            var go = Place("/Mobiles/" + mobiles[i].name, -20f + 6f * i, -25f);
            var controller = go.AddComponent<CharacterController>();
            controller.center = new Vector3(0f, 1f, 0f);   // the vehicle's origin on the ground under it
            controller.enabled = false;
            go.AddComponent<Rigidbody>().isKinematic = true;
            foreach (var part in new[] { "RightGrip", "LeftGrip", "gravity", "BikeLookAt", "RightFoot", "LeftFoot" }.Concat(mobiles[i].parts))
                Obj("/Mobiles/" + mobiles[i].name + "/" + part);
        }
        Obj("/Mobiles/Heli/gunFire").transform.localPosition = new Vector3(0f, 1f, 3f);   // the muzzle at the nose, clear of the rider and the body
    }

    // Doors that open while someone stands in their trigger (the double door on the way into school), and the claw
    // crane with a toy to catch.
    static void BuildDoors()
    {
        var basement = Place("/School/Basement/Door", 0f, 62f).AddComponent<DoorOpen>();
        basement.doorL = Child(basement.gameObject, "doorL");
        basement.doorR = Child(basement.gameObject, "doorR");
        var door = Place("/School/Door", 40f, 18f).AddComponent<DoorOpen2>();
        door.door = Child(door.gameObject, "door");
        door.openAngle = 90f;
        var entrance = Place("/School/Entrance", 0f, 5f).AddComponent<DoorOpen3>();
        entrance.doorL = Child(entrance.gameObject, "doorL");
        entrance.doorR = Child(entrance.gameObject, "doorR");
        entrance.openAngle = 90f;
        foreach (var trigger in new Component[] { basement, door, entrance })
        {
            trigger.gameObject.layer = IgnoreRaycast;     // no wall for the line-of-sight checks
            var box = trigger.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = trigger == entrance ? new Vector3(80f, 2f, 1f) : new Vector3(2f, 2f, 2f);
        }

        var craw = Child(Place("/Arcade/toycraw", 70f, -10f), "craw");
        var crane = Child(craw, "catcher").AddComponent<CrawTrigger>();
        crane.craw = craw;
        crane.RightCraw = Child(craw, "RightCraw");
        crane.LeftCraw = Child(craw, "LeftCraw");
        crane.gameObject.AddComponent<HingeJoint>();
        crane.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var claw = crane.gameObject.AddComponent<SphereCollider>();
        claw.isTrigger = true;
        claw.radius = 0.2f;
        var machine = craw.transform.parent.gameObject.AddComponent<BoxCollider>();   // the player reaches the machine
        machine.isTrigger = true;
        machine.center = new Vector3(0f, 1f, 0f);
        machine.size = new Vector3(2f, 2f, 2f);
        var floor = Child(machine.gameObject, "floor", 0.75f).AddComponent<BoxCollider>();
        floor.size = new Vector3(2f, 0.1f, 2f);
        var toy = Place("/Arcade/toycraw/Toy", 69.6f, -10.3f, 0.9f);   // where the claw goes down
        toy.tag = "Toy";
        toy.AddComponent<Rigidbody>();
        toy.AddComponent<SphereCollider>().radius = 0.1f;
    }

    // Things the player can take up near the start (each by the name the code compares), skis at the ski lift and a
    // sand spot to dig (the hole is the child the player stands in).
    static void BuildItems()
    {
        string[] names = { "Pistol", "Knife", "Syringe", "Bat", "Shovel", "Apple", "Onigiri", "FireWorks", "HairTicket", "ClothTicket" };
        for (int i = 0; i < names.Length; i++)
        {
            var item = Place("/Items/" + names[i], 2f + i, -8f, 0.1f);
            item.AddComponent<Rigidbody>();
            item.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        }
        var pistol = Obj("/Items/Pistol");
        pistol.AddComponent<weapon>();
        Child(pistol, "gunFire", 0.05f);
        var syringe = Obj("/Items/Syringe").AddComponent<Syringe>();
        syringe.no = 2;
        syringe.mname = "sleeping drug";
        syringe.gameObject.AddComponent<MeshRenderer>();
        Obj("/Items/FireWorks").AddComponent<FireWorks>();

        var ski = Place("/Ski", 80f, -44f, 0.05f);   // a root: skiing moves and turns transform.root
        ski.AddComponent<Rigidbody>().drag = 1f;   // slides to a stop
        ski.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 1.6f);

        var hole = Child(Place("/Park/Sand", -5f, -10f).AddComponent<Suna>().gameObject, "suna");
        var sand = hole.AddComponent<BoxCollider>();
        sand.isTrigger = true;
        sand.size = new Vector3(2f, 1f, 2f);
    }

    // Main's Inspector values that the code reads and nothing assigns.
    static void SetMain(Main main)
    {
        main.ads = main.gameObject.AddComponent<Ads>();
        main.audioSource2 = main.gameObject.AddComponent<AudioSource>();

        // Items by name. foods: the shop sells 2..10 and 16..20, 13 is not eaten; the first ones sell to the clerk.
        main.foods = new[] { "Shark", "Tuna", "Onigiri", "Apple", "banana", "grape", "icecream", "Watermelon", "Cola", "Milk",
            "water_bottle", "Orca", "Dolphin", "Cauldron", "Turtle", "Pumpkin", "IceCream", "mushroom", "choco", "drink", "Beer" };
        main.weapons = new[] { "Knife", "Bat", "Pistol", "Revolver", "UZI", "Shotgun", "Ak-47", "M4_Rifle", "Mk98", "flamegun",
            "RocketLauncher", "katana", "Axe", "Sword", "Claymore", "Halberd", "Flail", "Shovel", "ThrowingKnife", "bow", "Wand" };
        main.items = new[] { "bag", "cart", "TimeBomb", "BigTimeBomb", "Mine", "BigMine", "FireWorks", "HairTicket",
            "HairUndoTicket", "ClothTicket", "ClothUndoTicket", "Anbumask", "Anbumask2", "scarf", "Cat", "Bunny", "Bear" };
        main.hats = new[] { "SunHat", "Rin_hat", "crown", "Hat", "Hat2", "Hat3", "Tsuyu_hat", "witchCap", "Soldier_helmet",
            "PoliceCap", "ArmyHat", "CapHat", "XmasHat", "CowboyHat", "EarFlapsHat", "WinterHat" };
        // Prefabs by index: 0 the hair band, 5 and 6 the music club's instruments, 10 the third cat ears, 12 the helmet.
        main.gameItems = new GameObject[13];
        main.gameItems[0] = Resources.Load<GameObject>("Hairband");
        main.gameItems[5] = Resources.Load<GameObject>("guitar");
        main.gameItems[6] = Resources.Load<GameObject>("flute");
        main.gameItems[10] = Resources.Load<GameObject>("Neko03");
        main.gameItems[12] = Resources.Load<GameObject>("Soldier_helmet");
        main.bloodEffect = Resources.Load<GameObject>("BloodEffect");
        main.zomHead = Resources.Load<GameObject>("ZomHead");

        // Club leaders (clubs 1..9): students 11..19, whose club is their number's last digit.
        for (int k = 1; k <= 9; k++) main.leaders[k] = 10 + k;
        main.reimuNo = 62;      // type 49, Reimu

        // Sounds, meshes and materials: blank.
        foreach (var f in typeof(Main).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(main, AudioClip.Create(f.Name, 22050, 1, 44100, false));
        main.LODFaceMat = Mat("LODFace");
        main.black = Mat("black");
        main.iced = Mat("iced");
        main.petrify = Mat("petrify");
        main.costuneMaterials = Enumerable.Range(0, 51).Select(i => Mat("costume" + i)).ToArray();
        main.armBands = Enumerable.Range(0, 4).Select(i => Mat("armBand" + i)).ToArray();
        main.syringeMat = new[] { Mat("syringeEmpty") };
        main.LODMESH = new Mesh { name = "LOD" };
        main.LODMESH_L = new Mesh { name = "LOD_L" };
        main.badGirlMesh = new Mesh { name = "badGirl" };
        main.badGirlMesh2 = new Mesh { name = "badGirl2" };
        main.humanoidMeshes = new[] { new Mesh { name = "girl1" }, new Mesh { name = "girl1_uniform" } };
        main.humanoidMeshes2 = new[] { new Mesh { name = "girl2" }, new Mesh { name = "girl2_uniform" } };
    }

    static Material Mat(string name)
    {
        return new Material(Toon) { name = name };
    }

    // Character no: students 0..47 (6 classes of 8; 2 is the player), class teachers 48..53, then staff and the named
    // characters at the numbers the code gives them (RestoreZombie, UpdateStatusName, the fixed names).
    static void AddCharacter(Main main, int no)
    {
        int type = 0, sex = Boys.Contains(no) ? 1 : 0;
        if (no == 2) sex = DataUseful.SaveData.GetClass("env1", new Main.envData()).sex;   // the body of the saved look (Main.Start)
        if (no >= Main.TeacherStartNo) (type, sex) = no < Main.TeacherStartNo + Main.classMax ? (1, no % 2) : Staff[no];
        int model = type == 47 ? 2 : type == 45 ? 3 : sex == 0 ? no % 2 : 0;
        string body = type == 50 ? "ZomOyaji_noRag" : type == 54 ? "zgirl_noRag" : type == 48 ? "furyo_norag" : type == 49 ? "Reimu_norag"
            : type == 45 ? "Sakura" : type == 47 ? "Naoko" : sex == 1 ? "m01_h_noRag" : model == 1 ? "f05_h_noRag" : "f02_h_noRag";

        var go = new GameObject(no == 2 ? "Player" : type == 45 ? "Sakura" : type == 47 ? "Naoko" : "npc");
        go.layer = IgnoreRaycast;
        go.transform.position = no == 2 ? new Vector3(0f, 0f, -10f) : new Vector3(-18f + no % 10 * 4f, 0f, -20f - no / 10 * 4f);
        var c = go.AddComponent<Character>();
        c.no = no;
        c.type = type;
        c.sex = sex;
        c.model = model;
        c.height = 1f;
        c.hairNo = sex == 0 && no != 2 ? no % 8 : 0;
        c.fname = no * 7 % Main.fnames.Length;
        c.lname = no * 11 % Main.lnames.Length;
        c.cosNo = type >= 1 && type <= 3 ? 2 : type == 4 ? 12 : type == 5 ? 11 : type == 40 || type == 41 ? 7 : type == 46 ? 41 : 0;
        c.clubNo = type == 0 && no != 2 ? no % 10 : 0;
        if (no == 20) c.clubNo = 100;   // the student council's president
        c.reputation = new float[70];   // toward every character number
        c.isNoRagDoll = true;           // starts on its animated ("_noRag") model
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.mass = 40f;    // a body let fall, pushed or thrown slides to a stop
        rb.drag = 3f;
        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.8f, 0f);
        capsule.height = 1.6f;
        capsule.radius = 0.3f;
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        go.AddComponent<FixedJoint>();
        go.AddComponent<Animator>();    // its IK pass calls Character.OnAnimatorIK, which sets the model's (anim) goals
        if (no == 2)
        {
            var controller = go.AddComponent<CharacterController>();
            controller.center = new Vector3(0f, 0.8f, 0f);
            controller.height = 1.6f;
            controller.radius = 0.3f;
            go.AddComponent<LineRenderer>();
            var reach = go.AddComponent<SphereCollider>();   // what the player comes near (Character.OnTriggerEnter)
            reach.isTrigger = true;
            reach.center = new Vector3(0f, 0.5f, 0f);
            reach.radius = 0.6f;
        }

        // The animated model (mecanim) with its Animator, skin and bones.
        var model0 = Child(go, body);
        model0.AddComponent<Animator>();
        c.mecanim = model0;
        GameObject head, rightHand;
        var skin = Child(model0, sex == 0 ? "f02_h_Merged" : "m01_schoolwear_000_h").AddComponent<SkinnedMeshRenderer>();
        skin.sharedMesh = sex == 1 ? new Mesh { name = "boy" } : model == 0 ? main.humanoidMeshes[0] : main.humanoidMeshes2[0];
        skin.sharedMaterials = new[] { Mat("face" + no), main.costuneMaterials[c.cosNo] };
        if (type == 45 || type == 47 || type == 54)
        {
            var spine = Child(Child(model0, "Root_M", 0.9f), "Spine1_M", 0.3f);
            head = Child(Child(spine, "Neck_M", 0.3f), "Head_M", 0.1f);
            Child(spine, "Wrist_L", 0f);
            rightHand = Child(spine, "Wrist_R", 0f);
        }
        else
        {
            var spine = Child(Child(Child(model0, "PelvisRoot"), "Hips", 0.9f), "Spine", 0.2f);
            head = Child(Child(spine, "Neck", 0.3f), "Head", 0.1f);
            Child(head, "eyebrow_b_Left", 0.1f);
            Child(head, "eyebrow_b_Right", 0.1f);
            Child(Child(spine, "LeftArm", 0.2f), "LeftHand", -0.5f);
            rightHand = Child(Child(spine, "RightArm", 0.2f), "RightHand", -0.5f);
            rightHand.transform.localPosition += Vector3.right * 0.4f;   // beside the hip, clear of the body: what it lets go falls there
        }
        // Hair styles under the head (the player has every style, a girl her own), glasses for the player.
        if (sex == 0)
            for (int h = no == 2 ? 0 : c.hairNo; h <= (no == 2 ? 45 : c.hairNo); h++)
                Child(head, "Hair00" + h, 0.1f).AddComponent<MeshRenderer>().enabled = h == c.hairNo;
        if (no == 2)
            foreach (var name in new[] { "megane", "megane2", "megane3", "megane4" }) Child(head, name, 0f).AddComponent<MeshRenderer>().enabled = false;
        // The pen a student writes with, the chalk a teacher writes with.
        if (type == 0) c.ob1 = Child(rightHand, "writing_implements01_pen", 0f);
        if (type == 1 || no == 2) c.ob2 = Child(rightHand, "chalk01_white", 0f);
        // Sakura's pistol, whose muzzle her shots leave from.
        if (type == 45) c.gunfire = Child(Child(rightHand, "pistol", 0f), "gunFire", 0.1f).transform;
        if (type == 0) c.myDesk = Obj(ClassRoom(no / Main.classStudentMax) + "/schoolDesk (" + no % Main.classStudentMax + ")");
        // A student's school bag, at her feet; she takes it up on the way to school.
        if (type == 0 && no != 2)
        {
            c.myBag = new GameObject("bag");
            c.myBag.transform.position = go.transform.position + Vector3.up * 0.15f;
            c.myBag.AddComponent<Rigidbody>();
            c.myBag.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.1f);
        }

        // The balloon over the head: speech bubble and face marks (hidden till the code shows them), the name plate.
        var ui = Child(go, "characterUI", 2f);
        foreach (var name in new[] { "FukidasiImage", "SmileImage", "NamidaImage", "WarnImage" }) Child(ui, name, 0f).AddComponent<SpriteRenderer>().enabled = false;
        foreach (var name in new[] { "FukidasiText", "StatusText", "StatusTextOutline" }) Child(ui, name, 0f).AddComponent<TextMesh>();
        Child(go, "HeartParticle", 1.8f).AddComponent<ParticleSystem>();
        Child(go, "RIK", 1f);
        Child(go, "LIK", 1f);
    }

    // A child at a height above its parent.
    static GameObject Child(GameObject parent, string name, float y = 0f)
    {
        var go = new GameObject(name);
        go.layer = parent.layer;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(0f, y, 0f);
        return go;
    }
}
