// The host's Game scene and the prefabs and animator set-ups the game loads by name (H.GetResource(name, folder)).
// Geometry (world units; the camera's fixed map: 100 px a unit, origin at screen 640,360): the ship lands at x -6.8
// with its front at x -3.8 and the hero's gun firing from about (-4.2, -0.9) behind it; monsters come in from x 7 on
// four lanes, their bodies between y -2.3 and 0.5 (flyers higher); the ground (layer 10) is at y -3. A monster is hit
// on its body object "root" (layer 9, tag Monster, with Monster and the Animator); the prefab root carries the
// collider the code turns off at death. Buttons: Gun1-3, Grenade, Starship, Shield, Hormone, Freeze, Pause, Ad;
// the pause panel's Continue, Restart, Back; the ad tip's WatchAd, CloseAd; the result's Restart, Back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    const int MonsterLayer = 9, GroundLayer = 10, ShipLayer = 8, BulletLayer = 13;

    static void BuildGame()
    {
        RegisterRowPrefabs();
        StaticDataMgr data = StaticDataMgr.mInstance;
        GameObject root = Make("Game");
        Transform r = root.transform;

        // Managers first, so that they are awake before the scripts that call them.
        MakeSoundEffectMgr(r);
        foreach (KeyValuePair<Type, string[]> s in OneSounds)
        {
            Component c = Make(s.Key.Name, r, true).AddComponent(s.Key);
            s.Key.GetField("mSounds").SetValue(c, Clips(s.Value));
        }
        Make("ItemLockMrg", r, true).AddComponent<ItemLockMrg>();
        Make("UnityAdTest", r, true).AddComponent<UnityAdTest>();
        GameObject cam = Make("Main Camera", r, true);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();

        // The battlefield: backgrounds by level, the ground, where monsters come in, where the ship starts.
        GameObject[] backgrounds = Enumerable.Range(1, 3).Select(i => Make("BackGround" + i, r)).ToArray();
        GameObject ground = At(Make("GoundCollider", r, true), 0, -3);
        ground.tag = "GoundCollider";
        ground.layer = GroundLayer;
        Box(ground, 0, 0, 40, 1);
        Transform monsterUp = At(Make("MonsterPosUp", r, true), 7, -0.4f).transform;
        Transform monsterDown = At(Make("MonsterPosDown", r, true), 7, -2f).transform;
        Transform shipStart = At(Make("ShipStart", r, true), 10, -2.5f).transform;
        SpaceShipMgr ship = At(Make("SpaceShipMgr", r), 10, -2.5f).AddComponent<SpaceShipMgr>();
        ship.startPos = shipStart;
        ship.mSpaceDownEffect = Visual("ShipDownEffect", ship.transform, false);
        ship.mSounds = Clips("MosterKnock");
        ship.mCamera = cam;

        BuildBulletMgr(r, data);

        // GameLogic and its three states.
        GameLogic logic = Make<GameLogic>("GameLogic", r);
        GameObject[] states = { Make("GS_Ready", r), Make("GS_Game", r), Make("GS_Result", r) };
        for (int i = 0; i < 3; i++) states[i].AddComponent<GameState>().gameState = (EGameState)i;
        logic.gameStateEnumList = new[] { EGameState.EGS_Ready, EGameState.EGS_Game, EGameState.EGS_Result };
        logic.gameStateList = states;
        logic.firstGameState = EGameState.EGS_Ready;
        logic.mBackGround = backgrounds;
        states[0].AddComponent<GS_Ready>().mBackGroud = backgrounds;
        GS_Game game = states[1].AddComponent<GS_Game>();
        GS_Result result = states[2].AddComponent<GS_Result>();
        game.createShipPos = ship.transform;
        game.shipMgr = ship.gameObject;
        game.createMonsterPos_up = monsterUp;
        game.createMonsterPos_down = monsterDown;
        game.dropCoinPrefab = Resources.Load<GameObject>("Effect/DropCoin");
        game.mBackGround = backgrounds;

        // The battle HUD (GS_Game's UI): top bar with the level, the hero's hp, progress, wave and minimap.
        Transform canvas = Make("Canvas", r, true).transform;
        Transform battle = Make("BattleUI", canvas, true).transform;
        Transform up = Make("UpTitle", battle, true).transform, down = Make("DownTitle", battle, true).transform;
        game.uiObject = battle.gameObject;
        Slots(game, up, "playerIcon playerHp gameProgress curWave=Wave");
        game.monsterMapRoot = Make("LittleMap", up, true);
        Slots(logic, up, "CurPassed mStage");
        MakeButton("Pause", up, game.OnClickGamePause);
        MakeButton("Ad", up, () => logic.OnShowAdsTip(true));

        // The bottom bar: three guns, the grenade, the ship's strike with its ten power stars, three items.
        WeaponMgr weapons = Make("WeaponMgr", r).AddComponent<WeaponMgr>();
        game.weaponMgr = weapons.gameObject;
        weapons.weaponList = Enumerable.Range(0, 3).Select(i => WeaponSlot("Weapon" + i, "Gun" + (i + 1), down, () => weapons.SwitchWeapon(i))).ToArray();
        foreach (Weapon w in weapons.weaponList)
        {
            w.shootLayerMask = (1 << MonsterLayer) | (1 << GroundLayer);
            Slots(w, w.transform, "weaponBack weaponFront SumCnt SumCnt1");
        }
        weapons.grenadeIcon = WeaponSlot("Weapon3", "Grenade", down, () => weapons.OnClickGrenade());
        Grenade grenade = weapons.grenade = weapons.grenadeIcon.gameObject.AddComponent<Grenade>();
        grenade.grenadeIcon = weapons.grenadeIcon.weaponIcon;
        grenade.grenadeBtn = grenade.grenadeIcon.GetComponent<Button>();
        Slots(grenade, grenade.grenadeIcon.transform, "grenadeChosed=GrenadeChosen grenadeCnt=GrenadeCount");
        weapons.starShipIcon = WeaponSlot("Weapon4", "Starship", down, () => ship.OnClickShip());
        weapons.starShip = Enumerable.Range(0, 10).Select(i => Make("Power" + i, weapons.starShipIcon.weaponIcon.transform)).ToArray();
        Action[] items = { () => weapons.OnClickShieldsItem(), () => weapons.OnClickHormoneItem(), () => weapons.OnClickFrozeItem() };
        weapons.itemImage = new[] { "Shield", "Hormone", "Freeze" }.Select((n, i) => Make<Image>(n + "CD", MakeButton(n, down, items[i]).transform)).ToArray();
        weapons.spaceShip = ship.gameObject;
        weapons.mShield = Visual("ShieldGlow", ship.transform, false);
        weapons.UpTitle = up.gameObject;
        weapons.DownTitle = down.gameObject;
        weapons.UpTitleInPos = Make("UpTitleInPos", canvas, true);
        weapons.DownTitleInPos = Make("DownTitleInPos", canvas, true);
        weapons.mAudioClips = new AudioClip[0];

        // The pause panel, the ad tip, the result screen.
        Transform pause = Make("PausePlane", canvas).transform;
        game.gamePausePlane = pause.gameObject;
        Slots(logic, pause, "gamePauseIntr1 gamePauseIntr");
        Slots(game, pause, "pauseCurSence");
        MakeButton("Continue", pause, game.OnClickGameContinue);
        MakeButton("Restart", pause, game.OnClickGameReStart);
        MakeButton("Back", pause, game.OnClickGameReturnToMenu);

        Transform tip = Make("AdsTip", canvas).transform;
        logic.mAdsTip = tip.gameObject;
        Slots(logic, tip, "mAdReward");
        MakeButton("WatchAd", tip, () => { logic.OnShowAdsTip(false); logic.ShowAd(); });
        MakeButton("CloseAd", tip, () => logic.OnShowAdsTip(false));

        Transform res = Make("ResultUI", canvas).transform;
        result.uiObject = res.gameObject;
        Slots(result, res, "backImage=ResultBack PlayerBigObj PlayerBigImagepos WinCanvesPos");
        result.backImage.gameObject.SetActive(false);
        result.PlayerBigImage = Make<Image>("PlayerBigImage", result.PlayerBigObj.transform);
        result.PlayerBigImage.gameObject.SetActive(false);
        Transform win = Make("WinReward", res).transform, lose = Make("LoseReward", res).transform;
        result.winReward = win.gameObject;
        result.loseReward = lose.gameObject;
        Slots(logic, win, "winPassed mPassedText mFinishedText mRewardText");
        Slots(logic, lose, "losePassed mPassText mLoseText mGuideUpText");
        StarEffectMrg stars = win.gameObject.AddComponent<StarEffectMrg>();
        stars.stars = Enumerable.Range(1, 3).Select(i => Marked("Star" + i, win, "*", false)).ToArray();
        stars.getPower = new[] { Marked("PowerTip", win, "+power", false), Marked("PowerFull", win, "+full power", false) };
        Slots(stars, win, "CoinText=WinCoins DemText TalkFrame");
        stars.TalkFrame.SetActive(false);
        Slots(stars, stars.TalkFrame.transform, "mTalk mTalk1");
        foreach (Transform panel in new[] { win, lose })
        {
            MakeButton("Restart", panel, logic.OnClickGameReStart);
            MakeButton("Back", panel, result.OnClickGameReturnToMenu);
        }

        MakeDiaLog(r);
        GameReadout readout = Make<GameReadout>("Readout", r);
        readout.game = game;
        Slots(readout, readout.transform, "field=Field hero=Hero monsters=Monsters");
        root.SetActive(true);
    }

    // The one-sound managers and the clips each plays ("" = its first).
    static readonly Dictionary<Type, string[]> OneSounds = new Dictionary<Type, string[]>
    {
        { typeof(BossSoundMgr), new[] { "BossEnter", "BossDie" } },
        { typeof(LittleMonsterBeHitSoundMgr), new[] { "MonsterBeHit" } },
        { typeof(LittleMonsterDieSoundMgr), new[] { "MonsterDie" } },
        { typeof(FlyMonsterDieSoundMgr), new[] { "FlyMonsterDie" } },
        { typeof(OpenSoundMgr), new[] { "OnCallMonsterStand" } },
        { typeof(FireBallSoundMgr), new[] { "FireBallExplode" } },
        { typeof(FireBallExplodeSoundMgr), new[] { "FireBallExplode" } },
        { typeof(ShieldSoundMgr), new[] { "ShieldOpen", "ShieldHit", "ShieldClose" } },
        { typeof(HormonesSoundMgr), new[] { "Hormones" } },
        { typeof(FrozenSoundMgr), new[] { "Frozen" } },
        { typeof(GrenadeSoundMgr), new[] { "GrenadeExplode" } },
    };

    // A Weapon with its icon button (WeaponIcon) as a child named for the click.
    static Weapon WeaponSlot(string name, string button, Transform parent, Action onClick)
    {
        Weapon w = Make<Weapon>(name, parent);
        Button b = MakeButton(button, w.transform, onClick);
        w.weaponIcon = b.gameObject.AddComponent<WeaponIcon>();
        string n = button;
        Slots(w.weaponIcon, b.transform, $"weaponImg={n}Img weaponImgMask={n}Mask bulletCntText={n}Ammo clipVolumeCnt={n}Clip weaponChosed={n}Chosen");
        w.weaponIcon.bulletCntTextMax = Marked(n + "Unlimited", b.transform, "999+", false);
        return w;
    }

    // BulletMgr and what it pools or copies: bullets and hit effects named by the weapon and monster rows.
    static void BuildBulletMgr(Transform r, StaticDataMgr data)
    {
        BulletMgr bm = Make<BulletMgr>("BulletMgr", r);
        Transform t = bm.transform;
        IEnumerable<WeaponData> guns = data.weaponDataMap.Values.Where(w => w.mID < GlobalData.GRENADE_ID_START);
        string[] grounds = guns.Select(w => w.mFireOnGroundEffectName).Where(n => n != "").Distinct().ToArray();
        bm.bulletPrefabs = guns.Select(w => w.mBulletName).Where(n => n != "").Distinct().Select(n =>
        {
            GameObject b = Visual(n, t, false);
            b.tag = "Bullet";
            b.layer = BulletLayer;
            Box(b, 0, 0, 0.8f, 0.3f, true);
            Bullet bullet = b.AddComponent<Bullet>();
            bullet.mAudioClip = Resources.Load<AudioClip>("Sound/BulletGround");
            bullet.isExplode = data.weaponDataMap.Values.Any(w => w.mBulletName == n && w.mBulletExplodeRadiusN[9] > 0);
            return b;
        }).ToArray();
        bm.fireOnGroundEffectList = grounds.Select(n => Frames(n, t)).ToArray();
        bm.fireOnGroundEffectListNew = grounds.Select(n =>
        {
            GameObject g = Make(n, t);
            g.AddComponent<BulletEffect>();
            g.AddComponent<DestroyEffect>();
            Visual("Burst", g.transform, false);
            return g;
        }).ToArray();
        bm.fireOnMonsterEffectList = data.monsterDataMap.Values.Select(m => m.mBehitEffect).Where(n => n != "").Distinct().Select(n => Frames(n, t)).ToArray();
        bm.explodeEffectList = new[] { Frames("BulletExplode1", t), Frames("BulletExplode2", t) };
        bm.monsterFireBallEffectList = new[] { Frames("FireBallHeight", t) };
        bm.monsterExplodeList = new[] { Make("MonsterExplode", t) };
        bm.monsterExplodeList[0].AddComponent<DestroyEffect>();
        bm.monsterFireBallList = new[] { Resources.Load<GameObject>("Effect/FireBall"), Resources.Load<GameObject>("Effect/FireBall2") };
    }

    // A fireball (a prefab: BulletMgr copies it and finds its script among the active children): its root moves;
    // the hit box two levels down carries MonsterFireBallMrg.
    static GameObject FireBall(string name, float vx, float vy)
    {
        GameObject ball = Make(name);
        GameObject hit = Visual("Hit", Make("Ball", ball.transform, true).transform);
        Box(hit, 0, 0, 0.6f, 0.6f, true);
        MonsterFireBallMrg f = hit.AddComponent<MonsterFireBallMrg>();
        f.isMove = true;
        f.mBallVx = vx;
        f.mBallVy = vy;
        f.obj = ball;
        return ball;
    }

    // ---- prefabs ----

    static void RegisterPrefabs()
    {
        foreach (string n in new[] { "zoulu", "gongjixin", "DieEffect", "bingdong-005", "jiedong-005", "zhangchu-1", "jiedong" })
            Prefab("Effect/" + n, Visual(n, null, false));
        GameObject hormone = Make("jisu3");
        Visual("Glow", hormone.transform);
        Visual("Aura", hormone.transform, false);
        Prefab("Effect/jisu3", hormone);

        GameObject coin = Make("DropCoin");
        DropCoin dc = coin.AddComponent<DropCoin>();
        dc.child = Visual("Coin", coin.transform);
        dc.coins = Enumerable.Range(1, 4).Select(i => Resources.Load<Sprite>("Art/coin" + i)).ToArray();
        dc.mSounds = Resources.Load<AudioClip>("Sound/GetCoin");
        Prefab("Effect/DropCoin", coin);
        Prefab("Effect/FireBall", FireBall("FireBall", 4, 1));
        Prefab("Effect/FireBall2", FireBall("FireBall2", 5, 0));
    }

    // The prefabs that the data rows name; made once the tables are loaded.
    static void RegisterRowPrefabs()
    {
        StaticDataMgr d = StaticDataMgr.mInstance;
        foreach (MonsterData m in d.monsterDataMap.Values)
        {
            Need("MonsterPrefabs/" + m.mResName, () => MonsterPrefab(m.mResName));
            Need("MonsterPrefabs/" + m.mResName + "sprite", () => Make(m.mResName + "sprite").AddComponent<Image>().gameObject);
        }
        foreach (PlayerData p in d.playerDataMap.Values) Need("PlayerPrefab/" + p.mResName, () => Hero(p.mResName));
        foreach (WeaponData w in d.weaponDataMap.Values)
        {
            string n = w.mResName;
            if (w.mID >= GlobalData.SHIP_ID_START)
            {
                Need("Weapon/" + n, () => Ship(n));
                Need("SpaceShip/" + w.mShipEffectName, () => Visual(w.mShipEffectName, null, false));
            }
            else if (w.mID >= GlobalData.GRENADE_ID_START)
            {
                Need("Weapon/" + n, () => Visual(n, null, false));
                Need("Weapon/" + n + "1", () => ThrownGrenade(n + "1"));
            }
            else
            {
                bool dual = n == "qiang11" || n == "qiang21" || n == "qiang31";
                Need("Weapon/" + n, () => Gun(n, dual, true));
                if (dual) Need("Weapon/" + n + "1", () => Gun(n + "1", false, false));
            }
        }
        if (d.itemDataMap.ContainsKey(1)) Need("ItemIcon/" + d.itemDataMap[1].mResName + "1", () => ShieldWall(d.itemDataMap[1].mResName + "1"), false);
    }

    // Prefabs are built inactive, made assets, then set to the active state their copies start in (no Awake).
    static void Prefab(string path, GameObject go, bool active = true)
    {
        Resources.Register(path, go);
        go.SetActive(active);
    }

    static void Need(string path, Func<GameObject> make, bool active = true)
    {
        if (!(Resources.Load(path, typeof(GameObject)) is GameObject)) Prefab(path, make(), active);
    }

    // Monster kinds by prefab (the controller and the script's type are the prefab's), and how far up the body sits
    // to undo the offset CreateMonster gives each name.
    static readonly Dictionary<string, (Monster.MonsterType type, float lift)> MonsterKinds = new Dictionary<string, (Monster.MonsterType, float)>
    {
        { "monster1", (Monster.MonsterType.Short_Attack, 0.6f) },
        { "monster2", (Monster.MonsterType.Long_Attack, 0.37f) },
        { "monster3", (Monster.MonsterType.Fly_Attack, 2.6f) },
        { "monster4", (Monster.MonsterType.long_Summon, 0f) },
        { "monster5", (Monster.MonsterType.Short_Attack, 0.33f) },
        { "monster6", (Monster.MonsterType.Summon_monsters, 1.38f) },
    };

    static GameObject MonsterPrefab(string name)
    {
        (Monster.MonsterType type, float lift) kind = MonsterKinds.TryGetValue(name, out var k) ? k : (Monster.MonsterType.Short_Attack, 0f);
        Monster.MonsterType type = kind.type;
        bool boss = type == Monster.MonsterType.long_Summon;
        GameObject go = Make(name);
        GameObject body = Make("root", go.transform, true);
        body.tag = "Monster";
        body.layer = MonsterLayer;
        body.transform.localPosition = boss ? new Vector3(4.65f, -1.07f, 0) : new Vector3(0, kind.lift, 0);
        Monster m = body.AddComponent<Monster>();
        m.eMonsterType = type;
        if (type == Monster.MonsterType.Long_Attack) Visual("FireHand", body.transform);   // child 0: put out at death
        Visual("Body", body.transform);
        if (boss) m.mSummmonEffect = Visual("SummonEffect", body.transform, false);
        if (type == Monster.MonsterType.Long_Attack || boss)
        {
            MonsterEffectMrg fx = body.AddComponent<MonsterEffectMrg>();
            fx.time = 0.5f;
            fx.rootBall = At(Make("RootBall", body.transform, true), -1.2f, 0.3f);
        }
        if (type == Monster.MonsterType.Fly_Attack)
        {
            m.mPawEffect = Visual("Paw", body.transform, false);
            m.mPawAttackEffect = Visual("PawAttack", body.transform, false);
        }
        if (type == Monster.MonsterType.Summon_monsters)
        {
            m.mRollEffect = Visual("Roll", body.transform);
            m.mSummonsOpen = Visual("SummonsOpen", body.transform, false);
        }
        float cy = boss ? 0.3f : 0.5f, sx = boss ? 2.4f : 1.2f, sy = boss ? 3.2f : 1.6f;
        Box(body, 0, cy, sx, sy);
        Box(go, body.transform.localPosition.x, body.transform.localPosition.y + cy, sx, sy);
        body.AddComponent<Animator>().states = MonsterStates(type);
        return go;
    }

    // A monster's controller, from the parameters the code sets: WalkSpeed (0 = stop, 999 = frozen), Hp, Open (a
    // summoned monster not yet opened), Back (the boss steps back after an attack, then forward as far with its
    // Walk state's behaviour), Frozen (true = thawed), AttackInterval (read by MonsterStand), BehitBackOff (read by
    // MonsterBehit).
    static List<AnimatorState> MonsterStates(Monster.MonsterType type)
    {
        bool boss = type == Monster.MonsterType.long_Summon, fly = type == Monster.MonsterType.Fly_Attack;
        bool summoned = type == Monster.MonsterType.Summon_monsters, freezes = !boss && !fly;
        Func<Animator, bool> dead = a => a.GetFloat("Hp") <= 0, stop = a => a.GetFloat("WalkSpeed") < 0.01f,
            go = a => a.GetFloat("WalkSpeed") >= 0.01f && a.GetFloat("WalkSpeed") < 999f,
            frozen = a => a.GetFloat("WalkSpeed") >= 999f && !a.GetBool("Frozen");
        AnimatorState walk = new AnimatorState("Walk").Behaviour(boss ? (StateMachineBehaviour)new MonsterWalkFront() : new MonsterWalk());
        AnimatorState stand = new AnimatorState("Stand").Behaviour(new MonsterStand());
        List<AnimatorState> states = new List<AnimatorState>
        {
            walk, stand,
            new AnimatorState("Attack", 1f, "Stand").Behaviour(new MonsterAttack { canAttackTag = boss }).Event(0.6f, "AttackEffectShow"),
            new AnimatorState("Die", 0.8f).Behaviour(new MonsterDie()),
        };
        if (type == Monster.MonsterType.Long_Attack) states.Add(new AnimatorState("Attack1", 1f, "Stand").Behaviour(new MonsterAttack()));
        if (!boss) states.Add(new AnimatorState("Behit", 0.3f, "Walk").Behaviour(new MonsterBehit()));
        if (freezes) states.Add(new AnimatorState("FrozenStand").Behaviour(new MonsterFrozen()).When(a => a.GetBool("Frozen"), "Walk"));
        if (summoned) states.Add(new AnimatorState("Open", 0.8f, "Walk").Behaviour(new MonsterOpen()));
        if (boss) states.Add(new AnimatorState("WalkBack", 0.5f, "WalkFront").Behaviour(new MonsterBack()));
        if (boss) states.Add(new AnimatorState("WalkFront", 0.5f, "Stand").Behaviour(walk.behaviours[0]));
        foreach (AnimatorState s in states.Where(s => s.name != "Die")) s.transitions.Insert(0, new KeyValuePair<Func<Animator, bool>, string>(dead, "Die"));
        if (freezes) { walk.When(frozen, "FrozenStand"); stand.When(frozen, "FrozenStand"); }
        if (summoned) walk.When(a => stop(a) && a.GetBool("Open"), "Open");
        walk.When(stop, "Stand");
        stand.When(go, "Walk");
        if (boss) stand.When(a => a.GetBool("Back"), "WalkBack");
        return states;
    }

    // The ship (Weapon/starshipN): tag Ship, its strike-power light as child 0, the hero's seat chuanzuo/PlayerPos.
    static GameObject Ship(string name)
    {
        GameObject s = Make(name);
        s.tag = "Ship";
        s.layer = ShipLayer;
        GameObject full = Visual("FullPower", s.transform);
        GameObject seat = At(Make("chuanzuo", s.transform, true), 1.3f, -1.27f);
        ShipEffect fx = s.AddComponent<ShipEffect>();
        fx.playerPos = At(Make("PlayerPos", seat.transform, true), 0, 0);
        fx.openEffect = Visual("OpenEffect", s.transform, false);
        fx.closeEffect = Visual("CloseEffect", s.transform, false);
        fx.dieEffect = Visual("DieEffect", s.transform, false);
        fx.mAudioClips = Clips("ShipHitGround", "ShipOpen", "ShipFire");
        Box(s, 1.3f, 0.5f, 3.4f, 12f, true);
        // Lands (SpaceShipMgr flies it in for about 2.5 s), opens and seats the hero (ShipOpen; the PalyerCanShoot
        // event lets him shoot), then idles; BeHit and Attack by their bools; guangai (ShipAway) ends a won level.
        s.AddComponent<Animator>().states = new List<AnimatorState>
        {
            new AnimatorState("Down", 2.6f, "Open").Event(0.95f, "OnPlayHitGroundSound"),
            new AnimatorState("Open", 1.5f, "Idle").Behaviour(new ShipOpen()).Event(0.1f, "OpenEffectActive").Event(0.1f, "OnPlayOpenSound")
                .Event(0.9f, "PalyerCanShoot").Event(0.95f, "OpenEffectActive"),
            new AnimatorState("Idle").Behaviour(new ShipIdle()).When(a => a.GetBool("BeHit"), "BeHit").When(a => a.GetBool("Attack"), "Attack"),
            new AnimatorState("BeHit", 0.5f).Behaviour(new ShipBeHit()).When(a => a.GetBool("Attack"), "Attack")
                .When(a => a.GetBool("Idle") && !a.GetBool("BeHit"), "Idle"),
            new AnimatorState("Attack", 2f).Behaviour(new ShipAttack()).When(a => a.GetBool("Idle") && !a.GetBool("Attack"), "Idle"),
            new AnimatorState("guangai", 2f).Behaviour(new ShipAway()),
        };
        return s;
    }

    // The hero (PlayerPrefab/playerN): the hand four levels down (a thrown grenade climbs back up to the hero).
    static GameObject Hero(string name)
    {
        GameObject h = Make(name);
        Player p = h.AddComponent<Player>();
        Transform body = Visual("body", Make("root", h.transform, true).transform).transform;
        Visual("head", body);
        p.gunHookPoint = At(Make("hand", body, true), 0.4f, 0.2f);
        p.gunHookPoint1 = At(Make("hand1", body, true), 0.3f, 0.1f);
        p.mHormone = new[] { new Material { name = "normal" }, new Material { name = "hormone" } };
        p.mSpriteList = new List<SpriteRenderer>();
        // Shoot and shoulei1 hold the aiming pose by normalized time (played at speed 0); sheji is the shot.
        h.AddComponent<Animator>().states = new List<AnimatorState>
        {
            new AnimatorState("Stand"), new AnimatorState("Shoot"), new AnimatorState("sheji", 0.3f),
            new AnimatorState("shoulei1", 0.5f, "Stand"), new AnimatorState("Die"),
        };
        return h;
    }

    // A gun in hand (Weapon/qiangNK): FirePoint, StarPos, the muzzle flash sheji-00111. The left-hand copy of a
    // dual gun (qiang111, ...) has the same children and no script; its parts are filled in when it is made.
    static GameObject Gun(string name, bool dual, bool main)
    {
        GameObject g = Visual(name, null, false);
        GameObject fire = At(Make("FirePoint", g.transform, true), 0.7f, 0.1f), star = At(Make("StarPos", g.transform, true), 0.3f, 0.05f);
        GameObject flash = At(Visual("sheji-00111", g.transform), 0.7f, 0.1f);
        if (main)
        {
            WeaponInHand w = g.AddComponent<WeaponInHand>();
            int n = dual ? 2 : 1;
            w.firePos = new Transform[n];
            w.weaponPos = new GameObject[n];
            w.fireImage = new GameObject[n];
            w.firePos[0] = fire.transform;
            w.weaponPos[0] = star;
            w.fireImage[0] = flash;
            w.flag = dual;
            w.mAudioClips = Clips(name, name);
            w.mAudioClipNoFire = Resources.Load<AudioClip>("Sound/NoBullet");
        }
        return g;
    }

    static GameObject ThrownGrenade(string name)
    {
        GameObject g = Visual(name, null, false);
        g.AddComponent<GrenadeInHand>().shootLayerMask = 1 << MonsterLayer;
        Box(g, 0, 0, 0.3f, 0.3f, true);
        return g;
    }

    // The shield (ItemIcon/item11): a wall in front of the ship; monsters run into it, fireballs burst on it.
    static GameObject ShieldWall(string name)
    {
        GameObject w = Visual(name, null, false);
        w.tag = name;
        w.AddComponent<Sheilds>();
        Box(w, 2.6f, 0.8f, 0.6f, 6f);
        return w;
    }

    // ---- small builders ----

    static GameObject Visual(string name, Transform parent = null, bool active = true)
    {
        GameObject go = At(Make(name, parent, active), 0, 0);
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Art/" + name);
        return go;
    }

    // A frame animation that BulletMgr shows and hides again (or copies and destroys when it is in use).
    static GameObject Frames(string name, Transform parent)
    {
        GameObject go = Visual(name, parent, false);
        go.AddComponent<FrameAnim>().frames = Enumerable.Range(1, 3).Select(i => Resources.Load<Sprite>("Art/" + name + "_" + i)).ToArray();
        return go;
    }

    // Sets the local position (Make keeps the world position, as SetParent does).
    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // A box around the object (deep in z, so that rays and boxes at different depths meet as on the screen).
    static BoxCollider Box(GameObject go, float cx, float cy, float sx, float sy, bool trigger = false)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.center = new Vector3(cx, cy, 0);
        b.size = new Vector3(sx, sy, 20);
        b.isTrigger = trigger;
        return b;
    }

    static GameObject Marked(string name, Transform parent, string text, bool active)
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        t.gameObject.SetActive(active);
        return t.gameObject;
    }

    // Makes the named fields of a script: a child of the field's type, named after the field (or field=name).
    static void Slots(object o, Transform parent, string fields)
    {
        foreach (string spec in fields.Split(' '))
        {
            string[] p = spec.Split('=');
            FieldInfo f = o.GetType().GetField(p[0]);
            GameObject go = Make(p.Length > 1 ? p[1] : p[0], parent, true);
            f.SetValue(o, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : (object)go.AddComponent(f.FieldType));
        }
    }
}

// The host's readout for `show`: what the player sees on the battlefield that no Text of the game carries.
public class GameReadout : MonoBehaviour
{
    public GS_Game game;
    public Text field, hero, monsters;

    void Update()
    {
        GameLogic logic = GameLogic.mInstance;
        WeaponMgr wm = WeaponMgr.mInstance;
        if (logic == null || game == null) return;
        Animator ship = game.shipAni;
        GameObject bg = game.mBackGround.FirstOrDefault(b => b.activeSelf);
        field.text = "state " + logic.firstGameState + (bg == null ? "" : ", " + bg.name)
            + (ship == null ? "" : ", ship " + ship.currentState + " at x " + ship.transform.position.x.ToString("F1"))
            + ", wave " + game.mCurWave + " of " + logic.GetCurPassedMonsterWaves(GlobalData.GetCurLevelID()) + ", minimap icons " + game.monsterMapRoot.transform.childCount
            + ", progress " + game.gameProgress.fillAmount.ToString("F2") + ", time scale " + Time.timeScale.ToString("F2")
            + (logic.firstGameState == EGameState.EGS_Result ? ", result " + logic.gameResult + " stars " + logic.stars + " map " + GlobalData.GetWorldMapPos() : "");
        Player p = game.player;
        if (p == null || wm == null) return;
        Animator pa = p.GetComponent<Animator>();
        string guns = string.Join(" | ", wm.weaponList.Select((w, i) => !w.weaponDataLoaded ? "-" :
            (i == wm.curWeaponIdx && p.curWeaponType == Player.CurWeaponType.Weapon_Type ? "*" : "") + w.weaponData.mResName + " " + w.clipBulletCnt + "+" + w.totalBulletCnt
            + (w.reloadLeftTime > 0 ? " reloading" : "")));
        Grenade g = wm.grenade;
        hero.text = "hp " + p.hp + "/" + p.playerData.mHp + " (" + pa.currentState + (p.isCanShoot ? "" : ", not yet shooting") + "), guns " + guns
            + ", grenade " + (g.weaponData == null ? "-" : g.weaponData.mResName + " x" + GlobalData.GetWeaponBulletCnt(g.weaponData.mID)
                + (p.curWeaponType == Player.CurWeaponType.Grenade_Type ? " in hand" : "") + (g.GrenadeCanShoot() ? "" : " cooling down"))
            + ", ship power " + wm.starShipCDStarCur + "/10, items " + string.Join(" ", Enumerable.Range(1, 3).Select(i => GlobalData.GetItemCount(i)))
            + (wm.item1Prefab != null && wm.item1Prefab.activeSelf ? ", shield hp " + wm.item1Hp : "")
            + (wm.weaponList[0].weaponDataLoaded && wm.weaponList[0].attack > wm.attackBuf[0] ? ", hormone x" + wm.item2Coefficient : "");
        GameObject[] ms = GameObject.FindGameObjectsWithTag("Monster");
        monsters.text = ms.Length == 0 ? "none" : string.Join("; ", ms.Select(o =>
        {
            Monster m = o.GetComponent<Monster>();
            BoxCollider b = o.GetComponent<BoxCollider>();
            Vector3 c = o.transform.position + b.center, s = Camera.main.WorldToScreenPoint(c);
            return m.monsterData.mResName + " " + m.eMonsterType + " " + o.GetComponent<Animator>().currentState + " hp " + Mathf.Max(0, m.mMonsterHP).ToString("F0")
                + " at x " + o.transform.parent.position.x.ToString("F1") + " (screen " + s.x.ToString("F0") + "," + s.y.ToString("F0") + ")";
        }));
    }
}
