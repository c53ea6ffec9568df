// The host's Menu scene: MenuMgr and its four states; the hero page and loadout, the weapon upgrade panel, the
// item shop, the world map, tips, the story dialog, sounds and the rewarded ad. Buttons carry the case names of
// MenuState_Main.OnButtonClicked (click startbattle, weapon0..weapon4 take press and release, ...); the map's level
// buttons are level1..level30 and level1001..level1003; coin and ad are MenuMgr.OnClickCoin and OnShowAd.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    static void BuildMenu()
    {
        GameObject root = Make("Menu");
        Transform r = root.transform;
        MakeSoundEffectMgr(r);
        MenuMgr mgr = Make<MenuMgr>("MenuMgr", r);
        mgr.gameObject.AddComponent<ItemLockMrg>();
        mgr.gameObject.AddComponent<UnityAdTest>();
        MenuState_Main m = mgr.stateMain = new MenuState_Main();
        mgr.statePlayer = new MenuState_Player();
        mgr.stateDetail = new MenuState_Detail();
        mgr.stateLevel = new MenuState_Level();
        Button Btn(string name, Transform p) { return MakeButton(name, p, () => mgr.OnButtonForCurState(name)); }
        // The named fields of the state: a child named after each, of the field's type.
        void Put(Transform parent, string fields)
        {
            foreach (string name in fields.Split(' '))
            {
                FieldInfo f = typeof(MenuState_Main).GetField(name);
                f.SetValue(m, f.FieldType == typeof(GameObject) ? Make(name, parent, true) : Make(name, parent, true).AddComponent(f.FieldType));
            }
        }
        GameObject Label(string name, Transform parent, string text) { Text t = Make<Text>(name, parent); t.text = text; return t.gameObject; }
        T[] Many<T>(string name, int n, Transform parent) where T : Component { return Enumerable.Range(0, n).Select(i => Make<T>(name + i, parent)).ToArray(); }
        Sprite[] Sprites(params string[] paths) { return paths.Select(p => Resources.Load<Sprite>(p)).ToArray(); }
        // Ten power pips; those that show in a run carry a mark.
        Image[] Pips(string name, Transform parent, bool marked)
        {
            Image[] pips = Many<Image>(name, 10, parent);
            if (marked) foreach (Image p in pips) Label(p.name + "On", p.transform, "*");
            return pips;
        }
        Transform Panel(string field, Transform p, bool active = true, bool animated = false)
        {
            GameObject go = Make(field, p, active);
            if (animated) go.AddComponent<Animator>();
            FieldInfo f = typeof(MenuState_Main).GetField(field);
            if (f != null && f.FieldType == typeof(GameObject)) f.SetValue(m, go);
            return go.transform;
        }

        // Backdrop and the canvas with the top bar: wallet, coin and ad buttons, back.
        Transform bg = Panel("backGroundPrefab", r, true, true);
        Put(Panel("PlayerStage", bg), "playerBigImg");
        Transform canvas = Panel("CanvasRoot", r, true, true);
        mgr.coinsCntText = Make<Text>("Coins", canvas);
        mgr.moneyCntText = Make<Text>("Money", canvas);
        MakeButton("coin", canvas, mgr.OnClickCoin);
        MakeButton("ad", canvas, mgr.OnShowAd);
        m.backButton = Btn("back", canvas);
        Panel("backPlane", canvas);

        // The hero page: the hero's card, the arrows between heroes, the loadout.
        Transform page = Panel("playerPrefab", canvas);
        Transform detail = Panel("playerDetail", Panel("PlayerInfo", page, true, true));
        Put(detail, "playerName playerDesc mPowerText mHPText playerHPText");
        m.playerFightValueImgList = Many<Image>("playerFightValue", 3, detail);
        m.fightValueSprites = Sprites("UI/fightEmpty", "UI/fightHalf", "UI/fightFull");
        m.enterGameButton = Btn("startbattle", detail);
        m.unlockPlayerButton = Btn("unlockplayer", detail);
        m.unlockPlayerPriceText = Make<Text>("unlockPlayerPriceText", m.unlockPlayerButton.transform);
        Transform arrows = Panel("playerButtons", page);
        m.leftPlayerButton = Btn("playerleft", arrows);
        m.rightPlayerButton = Btn("playerright", arrows);

        // The loadout: ship, grenade and five guns, each with its lock and upgrade arrow as children; ship power pips.
        Transform loadout = Panel("weaponDetail", page);
        GameObject[] locks = new GameObject[5], ups = new GameObject[7];
        MenuWeaponIcon Icon(string name, Action click, out GameObject lockObj, out GameObject up)
        {
            Button b = MakeButton(name, loadout, click);
            MenuWeaponIcon w = b.gameObject.AddComponent<MenuWeaponIcon>();
            w.mIcon = Make<Image>(name + "Icon", b.transform);
            w.mProgress = Make<Image>(name + "Ammo", b.transform);
            w.levelInfo = Make<Text>(name + "Level", b.transform);
            lockObj = Label(name + "Lock", b.transform, "locked");
            up = Label(name + "Up", b.transform, "up");
            return w;
        }
        m.starShipIcon = Icon("starship", () => mgr.OnButtonForCurState("starship"), out m.shipSignLock, out ups[1]);
        m.grenadeIcon = Icon("grenade", () => mgr.OnButtonForCurState("grenade"), out m.grenadeSignLock, out ups[0]);
        m.weaponChosedList = new GameObject[5];
        m.weaponIconList = Enumerable.Range(0, 5).Select(i =>
        {
            // Presses and releases reach the gun icons through EventTriggerListener; the toggle is the "equipped" frame.
            MenuWeaponIcon w = Icon("weapon" + i, () => { }, out locks[i], out ups[i + 2]);
            m.weaponChosedList[i] = Make<Toggle>("weapon" + i + "Chosed", w.transform).gameObject;
            return w;
        }).ToArray();
        m.weaponSignLock = locks;
        m.weaponUpTagList = ups;
        m.mWeaponID = new int[5];
        m.shipPowers = Pips("shipPower", m.starShipIcon.transform, true);
        Transform items = Btn("itemicon", loadout).transform;
        m.itemList = Enumerable.Range(1, 3).Select(id =>
        {
            MenuItemIcon icon = Make<MenuItemIcon>("itemIcon" + id, items);
            icon.itemID = id;
            icon.itemIcon = Make<Image>("itemIcon" + id + "Image", icon.transform);
            icon.itemCountText = Make<Text>("itemIcon" + id + "Count", icon.transform);
            return icon.gameObject;
        }).ToArray();

        // The weapon upgrade panel: three stat rows, the per-kind groups, the charge box (buy button its child 3).
        Transform up = Panel("weaponLevelUp", canvas, false);
        Put(up, "mTitle1 mLevelShow weaponLevelText weaponNameText weaponIntrText weaponShowIcon weaponPlayerIcon weaponEquiped selectionLuck");
        Make<Text>("upgradeCoins", up).gameObject.AddComponent<CoinTextCtrl>();
        m.selectionSign = Make<Toggle>("weaponchosed", up);
        m.selectionSign.onValueChanged.AddListener(on => mgr.OnButtonForCurState("weaponchosed"));
        m.leftWeaponButton = Btn("weaponleft", up);
        m.rightWeaponButton = Btn("weaponright", up);
        (Image[] stars, GameObject levelUp, Text cost, GameObject max) Row(string row, string label, string button)
        {
            Transform p = Panel(row, up);
            Put(p, label);
            GameObject b = Btn(button, p).gameObject;
            return (Many<Image>(row + "Star", 10, p), b, Make<Text>(button + "Cost", b.transform), Label(row + "Max", p, "MAX"));
        }
        (m.weaponFightStar, m.fightLevelUp, m.weaponFightCase, m.fightLevelMax) = Row("weaponFight", "mFightPower", "weaponfightstar");
        (m.weaponSheetStar, m.sheetLevelUp, m.weaponSheetCase, m.sheetLevelMax) = Row("weaponSheet", "weaponSheetType", "weaponsheetstar");
        (m.weaponPowerStar, m.powerLevelUp, m.weaponPowerCase, m.powerLevelMax) = Row("weaponPower", "mCD", "weaponpowerstar");
        m.starValueSprite = Sprites("WeaponNew/star", "WeaponNew/starGray");
        Put(Panel("gunPower", up), "mBulletCnt curBullentCnt curBullentCntMax mBulletMaxCnt maxBullentCnt curClipVolume");
        Put(Panel("grenadePower", up), "mGrenadeCnt grenadeCnt maxGrenadeCnt");
        Transform shipPower = Panel("shipPower", up);
        Put(shipPower, "mStartPower");
        m.starShipPowerDown = Pips("starShipPowerDown", shipPower, false);
        Put(Panel("gunObj", up), "weaponChosed weaponLevelChosed");
        Transform ship = Panel("shipObj", up);
        Put(ship, "starShipChosed shipLevelChosed");
        m.starShipPowerUp = Pips("starShipPowerUp", ship, true);
        Transform charge = Panel("gunChargePower", up);
        Put(charge, "bullentClipAdd bullentAddCase curBullentCntChosedProgress");
        Make<Image>("bulentcntadd", charge);
        foreach (Text t in new[] { m.weaponLevelText, m.weaponLevelChosed, m.shipLevelChosed }) Label(t.name + "Max", t.transform, "MAX");
        m.curBullentCntMax.AddComponent<Text>().text = "unlimited";

        // The item shop: a row an item with its buy button item0..item2.
        Transform shop = Panel("itemPlane", canvas, false, true);
        Put(shop, "mTitle2");
        m.itemDetailList = new GameObject[3];
        m.itemName = new Text[3]; m.itemDetail = new Text[3]; m.itemCnt = new Text[3]; m.itemPrice = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            Transform row = (m.itemDetailList[i] = Make("itemRow" + i, shop, true)).transform;
            m.itemName[i] = Make<Text>("item" + i + "Name", row);
            m.itemDetail[i] = Make<Text>("item" + i + "Desc", row);
            m.itemCnt[i] = Make<Text>("item" + i + "Count", row);
            m.itemPrice[i] = Make<Text>("item" + i + "Price", row);
            Btn("item" + i, row);
        }

        // The world map: 30 levels and 3 special ones (LevelChosed: lock, number), the ship marker, the star row.
        Transform map = Panel("worldBigMap", canvas, false, true);
        LevelChosed Level(int n)
        {
            LevelChosed l = MakeButton("level" + n, map, () => mgr.OnSelectLevel(n)).gameObject.AddComponent<LevelChosed>();
            l.levelLock = Make<Image>("level" + n + "Lock", l.transform);
            l.levelCnt = Make<Text>("level" + n + "No", l.transform);
            return l;
        }
        m.chosedPassed = Enumerable.Range(1, 30).Select(n => Level(n).gameObject).ToArray();
        m.mSpecialPassed = Enumerable.Range(1001, 3).Select(n => Level(n).gameObject).ToArray();
        Panel("shipTag", map, false);
        // The map's closing clip: at its end the map is off the screen (the game's worldBigMapActiveFalse).
        map.GetComponent<Animator>().states = new List<AnimatorState> { new AnimatorState("Shown"),
            new AnimatorState("WorldMapAnimation1", 0.3f, "Shown").Behaviour(new ClipEnd { mEnd = m.worldBigMapActiveFalse }) };
        LevelStarsShow stars = Make<LevelStarsShow>("mStarsRoot", canvas);
        stars.starImages = Sprites("UI/levelStar", "UI/levelStarGray");
        stars.stars = Many<Image>("levelStar", 3, stars.transform);
        (m.mStarsRoot = stars.gameObject).SetActive(false);

        // Tips (TipsShow's child 0 is the frame, the text inside it), the story dialog, the rest.
        TipsShow tips = Make<TipsShow>("TipsShow", canvas);
        GameObject frame = Make("TipFrame", tips.transform);
        frame.AddComponent<RectTransform>();
        tips.mTipStr = Make<Text>("Tip", frame.transform);
        m.mTipShow = tips.gameObject;
        MakeDiaLog(r);
        m.backGroundEffect = m.backGroundPrefab.GetComponent<Animator>();
        m.canvasRootAni = m.CanvasRoot.GetComponent<Animator>();
        m.itemPlaneAni = m.itemPlane.GetComponent<Animator>();
        Blank(m, Panel("Unused", canvas, false));
        root.SetActive(true);
    }
}

// What a clip keys at its end (the object shown or hidden), done by the game's own method for it.
public class ClipEnd : StateMachineBehaviour
{
    public Action mEnd;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { mEnd(); }
}
