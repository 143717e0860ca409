// The build's scenes, laid out as the editor's scene files would have them: scene 0 "Menu", then the
// 32 levels in the order of MenuController.listLevelOrder. Art, sounds and prefabs are blank
// placeholders: empty objects with the components and colliders the scripts need.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

public static class Scenes
{
    // The level order of MenuController.listLevelOrder, which is also the build order after "Menu".
    public static readonly string[] Levels = {
        "1-01", "1-02", "2-01", "3-01", "4-01", "5-01", "4-02", "5-02", "4-03", "5-03", "6-01",
        "5-04", "5-05", "6-02", "5-06", "6-03", "5-07", "6-04", "5-08", "6-05", "5-09", "6-06",
        "5-10", "6-07", "5-11", "5-12", "6-08", "5-13", "6-09", "5-14", "5-15", "6-10" };

    // How many of Levels each world has.
    static readonly int[] SubLevels = { 2, 1, 1, 3, 15, 10 };

    // Stop point triggers: small on foot, across the road in the car chase.
    static readonly Vector3 OnFoot = new Vector3(1, 2, 1), Road = new Vector3(24, 6, 1);

    // Layers of the project's settings.
    public const int Default = 0, Enemy = 8, Head = 9, Items = 10, Hostage = 11, Player = 12, Stop = 13,
        Pic = 15, Boss = 16, Meteor = 17;

    public static void Register()
    {
        EngineHost.ClearScenes();
        EngineHost.AddScene("Menu", Menu);
        foreach (string level in Levels)
        {
            string name = level;
            EngineHost.AddScene(name, () => Level(name));
        }
    }

    // ---------------------------------------------------------------- Menu

    static void Menu()
    {
        GameObject camRoot = Obj("CameraRoot", null, Vector3.zero);
        GameObject cam = Obj("Main Camera", camRoot, new Vector3(0, 0, -10), typeof(Camera), typeof(CenterCam), typeof(CamScript));
        cam.tag = "MainCamera";

        // The six worlds' pictures, three over three, all in view.
        List<GameObject> pics = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            GameObject pic = Obj("World" + (i + 1), null, new Vector3(-4 + 4 * (i % 3), i < 3 ? 1.5f : -1.5f, 0), typeof(MeshRenderer), typeof(Pics));
            pic.tag = "Pic";
            pic.layer = Pic;
            pic.AddComponent<BoxCollider>().size = new Vector3(3, 2.5f, 0.2f);
            pic.GetComponent<Pics>().level = i + 1;
            pics.Add(pic);
        }
        GameObject selPanel = Obj("SelPanel", null, new Vector3(0, 0, 1), typeof(Animation));

        MenuController mc = Obj("MenuController", null, Vector3.zero).AddComponent<MenuController>();
        mc.listSubLevelInt = new List<int>(SubLevels);
        mc.lMask = 1 << Pic;
        mc.selPanel = selPanel;
        mc.lvlPics = pics;
        mc.cam = cam.GetComponent<Camera>();

        // The level panel (mPanel) holds the "rotate" clip that turns panel 1 out and panel 2 in;
        // panel 1's "resize" clip grows it from nothing (played backward) and shrinks it back.
        GameObject canvas = Canvas("MenuCanvas");
        MenuUI mui = canvas.AddComponent<MenuUI>();
        GameObject mPanel = UI("LevelPanel", canvas, typeof(Animator), typeof(PanelS));
        GameObject panel1 = UI("Panel1", canvas, typeof(Animator));
        GameObject panel2 = UI("Panel2", canvas, typeof(Animator));
        panel1.transform.localScale = Vector3.zero;
        panel1.GetComponent<Animator>().onPlay = (a, clip) => {
            if (clip == "resize") panel1.transform.localScale = a.GetFloat("fspeed") < 0 ? Vector3.one : Vector3.zero;
        };
        mPanel.GetComponent<Animator>().onPlay = (a, clip) => {
            if (clip != "rotate") return;
            bool forward = a.GetFloat("rspeed") > 0;
            panel1.transform.localEulerAngles = new Vector3(0, forward ? 90 : 0, 0);
            panel2.transform.localEulerAngles = new Vector3(0, forward ? 0 : 90, 0);
            a.Schedule(0.5f, "PanelVisible", forward ? 2 : 1);
        };

        // Panel 1: the focused world's sub-level buttons, each choosing its sub-level when pressed.
        GameObject content = UI("Content", panel1);
        for (int i = 1; i <= 15; i++)
        {
            GameObject b = UI("SubLevel" + i, content, typeof(Button), typeof(MBut));
            int sub = i;
            b.GetComponent<Button>().onClick.AddListener(() => mui.SelectSubLevel(sub));
            Label("Label", b, "");
            MBut mb = b.GetComponent<MBut>();
            mb.front = Img("Front", b).gameObject;
            for (int j = 1; j <= 3; j++) mb.listStar.Add(Img("Star" + j, mb.front).gameObject);
        }

        // Panel 2: the chosen sub-level's name, mission and stars, and Play.
        mui.txttitleSubLvl = Label("Title", panel2, "");
        mui.txtContentLvl = Label("Mission", panel2, "");
        for (int j = 1; j <= 3; j++) mui.listStar.Add(Img("Star" + j, panel2).gameObject);
        Label("Play", panel2, "PLAY");

        mui.content = content;
        mui.mPanel = mPanel;
        mui.panel1 = panel1;
        mui.panel2 = panel2;
        mui.missionTxt = new List<string> {
            "Clear each position of enemies.\\nDon't shoot the hostages.",
            "Chase the enemy cars\\nand shoot their gunmen.",
            "Defeat the boss.\\nShoot down its meteors." };
    }

    // ---------------------------------------------------------------- Levels

    static void Level(string name)
    {
        int world = int.Parse(name.Substring(0, 1));
        int mission = world == 2 ? 2 : world == 3 ? 3 : 1;

        // Prefabs.
        GameObject enemy = EnemyPrefab("EnemyA"), enemyB = EnemyPrefab("EnemyB");
        GameObject hostage = HostagePrefab();
        GameObject item = Prefab(ItemPrefab());
        GameObject meteor = Prefab(MeteorPrefab());
        GameObject muzzle = Prefab(Obj("MuzzleFlash", null, Vector3.zero));
        GameObject explosion = Prefab(ExplosionPrefab());

        Stuffs stu = Obj("Stuffs", null, Vector3.zero).AddComponent<Stuffs>();
        stu.itemsToPool = new List<ObjectPoolItem> {
            Pool("Dirt", enemy, 4), Pool("Wood", hostage, 2), Pool("Items", item, 2), Pool("Meteor", meteor, 2, 3) };
        stu.itemsToPool[0].poolList = new List<GameObject> { enemy, enemyB };   // two enemy variants
        stu.muzzleFlash = muzzle;
        stu.acMeteorExp = Clip("meteorExplosion");
        stu.acHost = new[] { Clip("help1"), Clip("help2") };
        stu.acHostPain = new[] { Clip("hostagePain") };
        stu.enemyGunSound = Clip("enemyGun");
        stu.acEnemytPain = new[] { Clip("enemyPain1"), Clip("enemyPain2") };
        stu.bossDead = Clip("bossDead");
        stu.itemSets = new[] { item };
        stu.concrete = new[] { Clip("step1"), Clip("step2") };

        GSet gs = Obj("GSet", null, Vector3.zero).AddComponent<GSet>();
        gs.mission = mission;
        gs.level = world;
        gs.sLevel = int.Parse(name.Substring(2));
        gs.eHeadLMask = (1 << Default) | (1 << Player);
        gs.moveSpd = 8;
        gs.eHitPoints = 10;

        Obj("ObjectPool", null, Vector3.zero).AddComponent<ObjectPool>();

        // Ground (or road) under everything, on the layer RigidController.gLMask finds.
        GameObject ground = Obj("Ground", null, mission == 2 ? new Vector3(0, -0.5f, 150) : new Vector3(0, -0.5f, 40));
        ground.AddComponent<BoxCollider>().size = mission == 2 ? new Vector3(24, 1, 400) : new Vector3(100, 1, 100);

        UIButton ub = Hud();

        // The player's camera, before GameController and RigidController.
        GameObject camRoot = Obj("CameraRoot", null, Vector3.zero);
        GameObject cam = Obj("Main Camera", camRoot, Vector3.zero, typeof(Camera), typeof(PlayerCam));
        cam.tag = "MainCamera";
        cam.transform.localEulerAngles = new Vector3(mission == 2 ? 0 : 8, 0, 0);
        Disabled<MouseLook>(cam);
        GameObject weaponCam = Obj("WeaponCamera", cam, Vector3.zero, typeof(WeaponCam));
        Disabled<MouseLook>(weaponCam);

        // GameController's object: CircleIndicator first, then GameController (which brings its AudioSource).
        GameObject gcObj = Obj("GameController", null, Vector3.zero);
        CircleIndicator cc = gcObj.AddComponent<CircleIndicator>();
        GameController gc = gcObj.AddComponent<GameController>();

        // The weapons, after CircleIndicator (WeaponScriptNEW.Awake takes CircleIndicator.cc).
        GameObject weapons = Obj("Weapons", weaponCam, new Vector3(0.3f, -0.3f, 0.5f), typeof(Animation), typeof(StabilizeKickback));
        WeaponManager wm = Obj("WeaponManager", weapons, Vector3.zero).AddComponent<WeaponManager>();
        WeaponScriptNEW pistol = Weapon("Pistol", wm.gameObject, fireMode.semi, 5, ub.transform.Find("HUD/Crosshair"));
        WeaponScriptNEW launcher = Weapon("Launcher", wm.gameObject, fireMode.launcher, 50, ub.transform.Find("HUD/RocketCrosshair"));
        launcher.projectiles = 3;
        launcher.gameObject.SetActive(false);
        wm.weaponsInUse = new List<GameObject> { pistol.gameObject, launcher.gameObject };

        // Mission 2: the player rides in the player's car.
        GameObject playerCar = null;
        if (mission == 2)
        {
            playerCar = Obj("PlayerCar", null, new Vector3(0, 0.5f, 0));
            playerCar.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
            playerCar.AddComponent<CarAIControl>().speed = 10;
            playerCar.AddComponent<PlayerCar>();
        }

        GameObject player = Obj("Player", playerCar, mission == 2 ? new Vector3(0, 1.5f, 0) : new Vector3(0, 1, 0));
        player.tag = "Player";
        player.layer = Player;
        Obj("PlayerLook", player, Vector3.zero, typeof(PlayerLook));
        GameObject mLook = Obj("MLook", player, new Vector3(0, 0.6f, 0));
        camRoot.transform.SetParent(player.transform, false);
        camRoot.transform.localPosition = new Vector3(0, 0.6f, 0);
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerDamageNew>();
        RigidController rc = player.AddComponent<RigidController>();
        Disabled<MouseLook>(player);
        rc.mLook = mLook;
        rc.playerWeapons = weapons;
        rc.gLMask = 1 << Default;
        rc.setFOV = 60;

        gc.enemy = enemy;
        gc.hos = hostage;
        gc.explode = explosion;
        gc.pistol = pistol.gameObject;
        gc.reloadTime = 1.5f;
        gc.playerCar = playerCar;

        GameObject phases = Obj("PhaseParent", null, Vector3.zero);
        PhaseParent pp = phases.AddComponent<PhaseParent>();
        gc.playerStopParent = phases;
        pp.enemySpawnParent = Obj("EnemySpawns", null, Vector3.zero);
        pp.enemyStopParent = Obj("EnemyStops", null, Vector3.zero);
        pp.hosSpawnParent = Obj("HostageSpawns", null, Vector3.zero);
        pp.hosStopParent = Obj("HostageStops", null, Vector3.zero);
        pp.itemsParent = Obj("ItemSpawns", null, Vector3.zero);

        if (mission == 1) Mission1(pp);
        else if (mission == 2) Mission2(pp, gc);
        else Mission3(pp, gc, cc, explosion);
    }

    // Four phases on foot: two with targeted and untargeted enemies (some walking a path) and items,
    // a hostage-only phase, then the test panel's target phase.
    static void Mission1(PhaseParent pp)
    {
        PhaseControl p0 = Phase(pp, "Stop0", new Vector3(3, 2, 8), 0, 0, OnFoot);
        p0.listTargetEnemy.Add(Spawner(pp, "Enemy0A", new Vector3(-2, 0, 22), 0.5f));
        p0.listTargetEnemy.Add(Spawner(pp, "Enemy0B", new Vector3(6, 0, 26), 1f, new Vector3(5, 0, 23), new Vector3(3, 0, 23)));
        p0.listNotTargettedEnemy.Add(Spawner(pp, "Enemy0C", new Vector3(9, 0, 30), 1.5f));

        PhaseControl p1 = Phase(pp, "Stop1", new Vector3(10, 2, 18), 0, 90, OnFoot);
        p1.listTargetEnemy.Add(Spawner(pp, "Enemy1A", new Vector3(24, 0, 15), 0.5f));
        p1.listTargetEnemy.Add(Spawner(pp, "Enemy1B", new Vector3(26, 0, 22), 1f, new Vector3(23, 0, 20)));
        p1.ItemSpawn.Add(ItemSpawn(pp, "Health", new Vector3(16, 0, 14), 0));
        p1.ItemSpawn.Add(ItemSpawn(pp, "Rockets", new Vector3(16, 0, 21), 1));

        PhaseControl p2 = Phase(pp, "Stop2", new Vector3(10, 2, 30), 0, 0, OnFoot);
        p2.listHostageSpawn.Add(HostageSpawner(pp, "Hostage2", new Vector3(6, 0, 42), 0.5f, new Vector3(14, 0, 42)));

        PhaseControl p3 = Phase(pp, "Stop3", new Vector3(2, 2, 40), 0, 0, OnFoot);
        p3.listTargetEnemy.Add(Spawner(pp, "Enemy3A", new Vector3(-1, 0, 54), 0.5f));
        p3.listTargetEnemy.Add(Spawner(pp, "Enemy3B", new Vector3(4, 0, 55), 1f));
        pp.testTarget = p3.gameObject;
    }

    // The car chase: a stop trigger per phase across the road wakes that phase's enemy cars; a
    // HideAllInCar and a HideAll trigger; the end point at the end of the road.
    static void Mission2(PhaseParent pp, GameController gc)
    {
        GameObject cars = Obj("EnemyCars", null, Vector3.zero);
        gc.eCarParent = cars;

        PhaseControl p0 = Phase(pp, "Stop0", new Vector3(0, 1, 10), 0, 0, Road);
        GameObject carA = Car(cars, "CarA", new Vector3(5, 0.5f, 30));
        p0.listCarsSpawn.Add(carA);
        p0.listTargetEnemy.Add(CarSpawner(carA, "Gunner1", 0, 1.5f));

        PhaseControl p1 = Phase(pp, "Stop1", new Vector3(0, 1, 90), 0, 0, Road);
        GameObject carB = Car(cars, "CarB", new Vector3(-5, 0.5f, 110));
        p1.listCarsSpawn.Add(carB);
        p1.listTargetEnemy.Add(CarSpawner(carB, "Gunner1", 0.8f, 1f));
        p1.listTargetEnemy.Add(CarSpawner(carB, "Gunner2", -0.8f, 1.5f));

        PhaseControl p2 = Phase(pp, "Stop2", new Vector3(0, 1, 170), 0, 0, Road);
        GameObject carC = Car(cars, "CarC", new Vector3(-5, 0.5f, 200));
        p2.listCarsSpawn.Add(carC);
        p2.listTargetEnemy.Add(CarSpawner(carC, "Gunner1", 0.8f, 1f));
        p2.listNotTargettedEnemy.Add(CarSpawner(carC, "Gunner2", -0.8f, 1.5f));
        pp.testTarget = p2.gameObject;

        GameObject hideInCar = Trigger("HideAllInCar", null, new Vector3(0, 1, 150), Road);
        hideInCar.tag = "HideAllInCar";
        hideInCar.AddComponent<HideInCar>().car = carB;
        Trigger("HideAll", null, new Vector3(0, 1, 240), Road).tag = "HideAll";
        Trigger("EndPoint", null, new Vector3(0, 1, 260), Road).AddComponent<EndPoints>();
    }

    // One phase facing the boss, which glides between its left and right points and throws meteors.
    static void Mission3(PhaseParent pp, GameController gc, CircleIndicator cc, GameObject explosion)
    {
        PhaseControl p0 = Phase(pp, "Stop0", new Vector3(0, 2, 6), -5, 0, OnFoot);
        pp.testTarget = p0.gameObject;

        GameObject lset = Obj("Lset", null, Vector3.zero, typeof(LRParent));
        Obj("L1", lset, new Vector3(-7, 5, 30));
        Obj("L2", lset, new Vector3(-5, 7, 32));
        GameObject rset = Obj("Rset", null, Vector3.zero, typeof(LRParent));
        Obj("R1", rset, new Vector3(7, 5, 30));
        Obj("R2", rset, new Vector3(5, 7, 32));

        GameObject boss = Obj("Boss", null, new Vector3(0, 5, 30));
        GameObject model = Obj("Model", boss, Vector3.zero, typeof(MeshRenderer), typeof(Animator), typeof(RBoss));
        model.layer = Boss;
        model.AddComponent<BoxCollider>().size = new Vector3(3, 4, 2);
        Animator anim = model.GetComponent<Animator>();
        anim.onPlay = BossClip;
        anim.Schedule(2f, "Taunt");     // it starts in a taunt
        Obj("Bip", boss, new Vector3(0, 1, 0), typeof(Bip));
        BossControl bc = boss.AddComponent<BossControl>();
        bc.Lhand = Obj("LeftHand", boss, new Vector3(-2, 0, -1), typeof(Lhand));
        bc.Rhand = Obj("RightHand", boss, new Vector3(2, 0, -1), typeof(Rhand));
        bc.Lset = lset;
        bc.Rset = rset;
        bc.desObject = Obj("BossDestination", null, new Vector3(0, 25, 80));
        bc.explosion = explosion;
        bc.hitPoints = 100;
        bc.tauntTimeToAtt = 2;
        bc.minAngle = -15;
        bc.maxAngle = 15;
        cc.objBoss = boss;
        gc.BossSet = boss;
    }

    // The boss's clips: a taunt ends with the Taunt event; an attack fires from its side's hand and
    // ends with Attack. Trigger names join the old and new state ("T1R0"); Play names "Taunt.T1".
    static void BossClip(Animator a, string clip)
    {
        if (clip.Length < 2) return;
        char state = clip[clip.Length - 2];
        if (state == 'T') a.Schedule(2f, "Taunt");
        else if (state == 'L' || state == 'R')
        {
            a.Schedule(0.8f, state == 'L' ? "FireL" : "FireR");
            a.Schedule(1.5f, "Attack");
        }
    }

    // ---------------------------------------------------------------- Level parts

    // The level's canvas with UIButton and everything it, GameController and CircleIndicator use.
    static UIButton Hud()
    {
        GameObject canvas = Canvas("Canvas");
        UIButton ub = canvas.AddComponent<UIButton>();
        ub.canv = canvas;

        GameObject hud = UI("HUD", canvas);
        ub.hc = hud;
        ub.reloadButton = UI("ReloadButton", hud, typeof(Button));
        ub.reloadButton.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 60);
        Label("Label", ub.reloadButton, "RELOAD");
        ub.bulBars = UI("Bullets", ub.reloadButton);
        for (int i = 1; i <= 8; i++)
        {
            ub.listBulBG.Add(Img("BulletBG" + i, ub.bulBars).gameObject);
            GameObject slot = UI("Bullet" + i, ub.bulBars);
            Img("Icon", slot).gameObject.AddComponent<Animator>().onPlay = BulletClip;
            ub.listBul.Add(slot);
        }
        ub.reBars = UI("ReloadBars", ub.reloadButton, typeof(UIBulletBar));
        ub.switchButton = UI("SwitchButton", hud, typeof(Button));
        Label("Label", ub.switchButton, "SWITCH");
        ub.swBars = UI("SwitchBars", ub.switchButton);
        ub.menuButton = UI("MenuButton", hud, typeof(Button));
        Label("Label", ub.menuButton, "MENU");
        Img("Crosshair", hud);
        Img("RocketCrosshair", hud);
        ub.outOfAmmo = Label("OutOfAmmo", hud, "OUT OF AMMO").gameObject;
        ub.outOfAmmo.SetActive(false);
        ub.phaseID = Label("Phase", hud, "");

        ub.hi = UI("Health", canvas);
        for (int i = 1; i <= 5; i++) ub.listH.Add(Img("Heart" + i, ub.hi).gameObject);
        ub.txtLife = Label("Life", ub.hi, "");

        ub.indicator = Img("Indicator", canvas).gameObject;
        ub.indicator.SetActive(false);
        ub.iCr = Img("CircleAtt", canvas);
        ub.circleAtt = ub.iCr.gameObject;
        ub.circleAtt.SetActive(false);
        ub.dam = Img("Damage", canvas);
        ub.dr = ub.dam.GetComponent<RectTransform>();
        ub.dam.gameObject.SetActive(false);
        ub.txtHeadShot = Label("HeadShot", canvas, "HEADSHOT!").gameObject;
        ub.txtHeadShot.AddComponent<Animator>();
        ub.txtHeadShot.SetActive(false);
        ub.txthealth = Label("ItemText", canvas, "+ITEM").gameObject;
        ub.txthealth.AddComponent<Animator>();
        ub.txthealth.SetActive(false);

        ub.scoreBoard = UI("ScoreBoard", canvas);
        ub.txtResult = Label("Result", ub.scoreBoard, "");
        ub.txtEnemyKills = ScoreRow(ub.scoreBoard, "EnemyKills", "ENEMY KILLS");
        ub.txtHosKills = ScoreRow(ub.scoreBoard, "HostageKills", "HOSTAGE KILLS");
        ub.txtAccuracy = ScoreRow(ub.scoreBoard, "Accuracy", "ACCURACY");
        ub.txtHShotCount = ScoreRow(ub.scoreBoard, "Headshots", "HEADSHOTS");
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Img("Star" + i, ub.scoreBoard).gameObject;
            star.AddComponent<Animator>();
            ub.starlist.Add(star);
        }
        ub.goRetryProceed = UI("RetryProceed", ub.scoreBoard);
        Label("Retry", ub.goRetryProceed, "RETRY");
        Label("Proceed", ub.goRetryProceed, "PROCEED");

        ub.menu = UI("PauseMenu", canvas);
        Label("Resume", ub.menu, "RESUME");
        ub.txtMuted = Label("Mute", ub.menu, "");
        Label("Levels", ub.menu, "LEVELS");
        Label("Quit", ub.menu, "QUIT");

        ub.levelMainMenu = UI("LevelMenu", canvas);
        for (int w = 1; w <= 6; w++) Label("World" + w, ub.levelMainMenu, "WORLD " + w);
        ub.subLevelMenu = UI("SubLevelMenu", canvas);
        for (int w = 1; w <= 6; w++)
        {
            GameObject sel = UI("World" + w, ub.subLevelMenu);
            for (int s = 1; s <= SubLevels[w - 1]; s++) Label("Level" + s, sel, w + "-" + s.ToString("D2"));
            sel.SetActive(false);
            ub.selLevel.Add(sel);
        }

        ub.testP = UI("TestPanel", canvas);
        foreach (string b in new[] { "NEXT PHASE", "TEST TARGET", "INVINCIBLE", "STATUS", "FOV", "MOUSE LOOK" })
            Label(b.Replace(" ", ""), ub.testP, b);

        ub.canvasBoss = UI("BossCanvas", canvas);
        ub.bossHBar = Img("BossHealth", ub.canvasBoss);
        ub.cancelbutton = UI("CancelButton", canvas, typeof(Button));
        Label("Label", ub.cancelbutton, "CANCEL");
        ub.cancelbutton.SetActive(false);
        return ub;
    }

    // A bullet icon's "out" clip throws it out of its slot; ReloadBullets puts it back.
    static void BulletClip(Animator a, string clip)
    {
        if (clip == "out") a.gameObject.SetActive(false);
    }

    // A row of the score board: its animator, a label and the value Text it returns.
    static Text ScoreRow(GameObject board, string name, string label)
    {
        GameObject row = UI(name, board, typeof(Animator));
        Label("Label", row, label);
        return Label("Value", row, "");
    }

    static WeaponScriptNEW Weapon(string name, GameObject parent, fireMode mode, float damage, Transform crosshair)
    {
        GameObject go = Obj(name, parent, Vector3.zero);
        WeaponScriptNEW w = go.AddComponent<WeaponScriptNEW>();
        w.mode = mode;
        w.damage = damage;
        w.bulletsPerMag = 6;
        w.lMask = ~((1 << Player) | (1 << Stop));
        w.chr = crosshair.GetComponent<RectTransform>();
        w.firePoint = Obj("FirePoint", go, new Vector3(0, 0.05f, 0.3f));
        return w;
    }

    // A stop point: a trigger tagged PlayerStop with its PhaseControl; rotationTarget holds the
    // camera's pitch in x and the player's yaw in y.
    static PhaseControl Phase(PhaseParent pp, string name, Vector3 pos, float pitch, float yaw, Vector3 size)
    {
        GameObject go = Trigger(name, pp.gameObject, pos, size);
        go.tag = "PlayerStop";
        PhaseControl pc = go.AddComponent<PhaseControl>();
        pc.rotationTarget = new Quaternion(pitch, yaw, 0, 0);
        pc.setFOV = 60;
        return pc;
    }

    static GameObject Trigger(string name, GameObject parent, Vector3 pos, Vector3 size)
    {
        GameObject go = Obj(name, parent, pos);
        go.layer = Stop;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go;
    }

    // An enemy spawn point; the optional points are the path it walks.
    static GameObject Spawner(PhaseParent pp, string name, Vector3 pos, float spawnTime, params Vector3[] path)
    {
        SpawnEnemy s = Obj(name, pp.enemySpawnParent, pos).AddComponent<SpawnEnemy>();
        s.spawnTime = spawnTime;
        for (int i = 0; i < path.Length; i++) s.stopPoints.Add(Obj(name + "Stop" + i, pp.enemyStopParent, path[i]));
        return s.gameObject;
    }

    // A hostage spawn point, off until its phase starts; it runs along the path and back once.
    static GameObject HostageSpawner(PhaseParent pp, string name, Vector3 pos, float spawnTime, params Vector3[] path)
    {
        SpawnHost s = Obj(name, pp.hosSpawnParent, pos).AddComponent<SpawnHost>();
        s.spawnTime = spawnTime;
        s.repeatRun = 1;
        for (int i = 0; i < path.Length; i++) s.stopPoints.Add(Obj(name + "Stop" + i, pp.hosStopParent, path[i]));
        s.gObject = s.gameObject;
        s.gameObject.SetActive(false);
        return s.gameObject;
    }

    static GameObject ItemSpawn(PhaseParent pp, string name, Vector3 pos, int itemID)
    {
        GameObject go = Obj(name, pp.itemsParent, pos);
        go.AddComponent<ItemSpawnChild>().itemID = itemID;
        go.SetActive(false);
        return go;
    }

    // An enemy car, idle until its CarID wakes its CarAIControl; it joins between its two trigger
    // points further along its lane.
    static GameObject Car(GameObject parent, string name, Vector3 pos)
    {
        GameObject car = Obj(name, parent, pos, typeof(MeshRenderer));
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        CarAIControl ai = car.AddComponent<CarAIControl>();
        ai.speed = 10;
        ai.enabled = false;
        CarID id = car.AddComponent<CarID>();
        id.activeTime = 0.5f;
        id.activatePoint = Trigger(name + "Join", null, pos + new Vector3(0, 0.5f, 15), new Vector3(4, 4, 1));
        id.deActivatePoint = Trigger(name + "Leave", null, pos + new Vector3(0, 0.5f, 80), new Vector3(4, 4, 1));
        return car;
    }

    // A gunman's spawn point on a car, with the spawnPos it appears at.
    static GameObject CarSpawner(GameObject car, string name, float z, float spawnTime)
    {
        SpawnEnemy s = Obj(name, car, new Vector3(0, 0.5f, z)).AddComponent<SpawnEnemy>();
        s.spawnTime = spawnTime;
        s.spawnPos = Obj("SpawnPos", s.gameObject, Vector3.zero);
        return s.gameObject;
    }

    // ---------------------------------------------------------------- Prefabs

    // The pooled enemy ("Dirt"): body collider on the Enemy layer, a head on the Head layer, a gun
    // that sees the player, a pivot the camera keeps in range and the fire position.
    static GameObject EnemyPrefab(string name)
    {
        GameObject e = Figure(name, "Dirt", Enemy, "crouch2stand", "moveNow", "Hide", "getHit", "isDead", "aimNow", "fireNow");
        foreach (string f in new[] { "speed", "hittype", "deadtype" })
            e.GetComponent<Animator>().AddParameter(f, AnimatorControllerParameterType.Float);
        Obj("Look", e, new Vector3(0, 1.6f, 0), typeof(EnemyLook));
        GameObject head = Obj("Head", e, new Vector3(0, 1.75f, 0), typeof(MeshRenderer));
        head.layer = Head;
        head.AddComponent<SphereCollider>().radius = 0.15f;
        head.AddComponent<eHead>();
        GameObject gun = Obj("Gun", e, new Vector3(0.3f, 1.3f, 0.3f), typeof(Gun));
        enemyController ec = e.AddComponent<enemyController>();
        ec.vis = new List<GameObject> { gun };
        ec.eHead = head;
        ec.pivot = Obj("Pivot", e, new Vector3(0, 1.2f, 0));
        ec.firePos = Obj("FirePos", gun, new Vector3(0, 0, 0.3f));
        ec.enemyCollider = e.GetComponent<BoxCollider>();
        return Prefab(e);
    }

    // The pooled hostage ("Wood") on the Hostage layer.
    static GameObject HostagePrefab()
    {
        GameObject h = Figure("Hostage", "Wood", Hostage, "moveNow", "Hide", "isDead");
        h.AddComponent<hosController>();
        return Prefab(h);
    }

    // A standing person: a body collider and a Body to see, with an Animator and its bool parameters.
    static GameObject Figure(string name, string tag, int layer, params string[] bools)
    {
        GameObject p = Obj(name, null, Vector3.zero);
        p.tag = tag;
        p.layer = layer;
        BoxCollider body = p.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 0.8f, 0);
        body.size = new Vector3(0.7f, 1.6f, 0.5f);
        Animator anim = p.AddComponent<Animator>();
        foreach (string b in bools) anim.AddParameter(b, AnimatorControllerParameterType.Bool);
        Obj("Body", p, new Vector3(0, 0.8f, 0), typeof(MeshRenderer));
        return p;
    }

    // The pooled item ("Items"): a half-size box on the Items layer.
    static GameObject ItemPrefab()
    {
        GameObject i = Obj("Item", null, Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider));
        i.tag = "Items";
        i.layer = Items;
        i.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        return i;
    }

    // The boss's pooled meteor ("Meteor").
    static GameObject MeteorPrefab()
    {
        GameObject m = Obj("Meteor", null, Vector3.zero, typeof(MeshRenderer));
        m.tag = "Meteor";
        m.layer = Meteor;
        m.AddComponent<SphereCollider>().radius = 0.5f;
        m.AddComponent<FireballController>().damage = 10;
        return m;
    }

    // An explosion: it leaves its debris behind, which spins at random, goes when out of view or,
    // once activated, after a while.
    static GameObject ExplosionPrefab()
    {
        GameObject x = Obj("Explosion", null, Vector3.zero, typeof(DetachChildrenAndDestroy));
        Obj("Debris", x, Vector3.zero, typeof(MeshRenderer), typeof(RotateBullet), typeof(VisibleActive), typeof(DestroyAfter));
        return x;
    }

    static ObjectPoolItem Pool(string type, GameObject prefab, int amount, params int[] missions)
    {
        return new ObjectPoolItem {
            type = type, objectToPool = prefab, amountToPool = amount, shouldExpand = true,
            mission = new List<int>(missions), poolList = new List<GameObject>() };
    }

    // ---------------------------------------------------------------- Helpers

    static GameObject Obj(string name, GameObject parent, Vector3 localPos, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPos;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        EngineHost.MakePrefab(go);
        return go;
    }

    static void Disabled<T>(GameObject go) where T : Behaviour
    {
        go.AddComponent<T>().enabled = false;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    // A screen-sized canvas.
    static GameObject Canvas(string name)
    {
        GameObject go = UI(name, null);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        return go;
    }

    static GameObject UI(string name, GameObject parent, params Type[] components)
    {
        GameObject go = Obj(name, parent, Vector3.zero);
        go.AddComponent<RectTransform>();
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent)
    {
        return UI(name, parent).AddComponent<Image>();
    }
}
