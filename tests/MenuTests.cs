// The menu jobs through MenuMgr as the Menu scene joins it, and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // A fresh save at the given map position with the given coins, booted into the Menu scene.
    static MenuState_Main Menu(int mapPos = 1, int coins = 0, System.Action save = null)
    {
        // The shown hero is static and would carry over from an earlier test, so it is reset to
        // hero 1.
        MenuMgr.mCurShowPlayerID = 1;
        // The save is edited after Restart and before Start with keepSave, so the menu boots from
        // the edited save.
        TestGame.Restart();
        GlobalData.SetWroldMapPos(mapPos);
        GlobalData.SetCoin(coins);
        save?.Invoke();
        TestGame.Start("Menu", keepSave: true);
        return MenuMgr.mInstance.stateMain;
    }

    /// <summary>
    /// Each name is the assert message, so a failed click names its button; a tenth of a second
    /// runs after the clicks.
    /// </summary>
    static void Click(params string[] names) { foreach (string n in names) Assert.True(Host.Click(n), n); Host.Run(0.1f); }
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    static string Tip(MenuState_Main m) { return m.mTipShow.GetComponent<TipsShow>().mTipStr.text; }
    static WeaponData Weapon(int id) { return StaticDataMgr.mInstance.weaponDataMap[id]; }

    [Fact]
    public void EnteringShowsLabelsWalletMapWithStarsAndSpecialLevels()
    {
        MenuState_Main m = Menu(11, 0, () => GlobalData.SetLevelStars(1, 3));

        Assert.Equal("Armory", m.mTitle1.text);
        Assert.Equal("Rex", m.playerName.text);
        Assert.Equal(GlobalData.GetCoin().ToString(), MenuMgr.mInstance.coinsCntText.text);
        // Level numbers are shown with two digits.
        Assert.Equal("01", m.chosedPassed[0].GetComponent<LevelChosed>().levelCnt.text);
        // At map position 11, buttons 0 to 10, levels 1 to 11, are open and level 12 is not.
        Assert.True(m.chosedPassed[10].GetComponent<Button>().interactable);
        Assert.False(m.chosedPassed[11].GetComponent<Button>().interactable);
        LevelStarsShow Stars(int i) { return m.chosedPassed[i].transform.Find("mStarsRoot(Clone)").GetComponent<LevelStarsShow>(); }
        // Level 1 shows three lit stars; level 2, not yet played, shows gray ones.
        Assert.Equal(new[] { "levelStar", "levelStar", "levelStar" }, Stars(0).stars.Select(s => s.sprite.name));
        Assert.Equal("levelStarGray", Stars(1).stars[0].sprite.name);
        // Only the first special level is open at this position.
        Assert.Equal(new[] { true, false, false }, m.mSpecialPassed.Select(s => s.GetComponent<Button>().interactable));
        // The ship marker sits on the button of the level at the map position.
        Assert.Equal(m.chosedPassed[10].transform, m.shipTag.transform.parent);
        GlobalData.AddCoin(5);
        // The wallet label follows AddCoin at once: 0 coins plus 5.
        Assert.Equal("5", MenuMgr.mInstance.coinsCntText.text);
    }

    [Fact]
    public void ItemsOpenByMapPositionAndEachOpenedItemIsGivenOnce()
    {
        MenuState_Main m = Menu(6);
        // At map position 6 only the first item is open, and one shield is given.
        Assert.Equal(new[] { true, false, false }, m.itemList.Select(i => i.activeSelf));
        Assert.Equal(new[] { 1, 0, 0 }, new[] { 1, 2, 3 }.Select(GlobalData.GetItemCount));
        Assert.Equal("1", m.itemList[0].GetComponent<MenuItemIcon>().itemCountText.text);

        GlobalData.SetWroldMapPos(8);
        TestGame.Start("Menu", keepSave: true);
        // Moving to map position 8 and rebooting gives one each of the newly opened items, while
        // the shield is not given a second time and stays at 1.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 1, 2, 3 }.Select(GlobalData.GetItemCount));
        Assert.True(MenuMgr.mInstance.stateMain.itemDetailList.All(i => i.activeSelf));
    }

    [Fact]
    public void BrowsingHeroesAndUnlockingOneForCoins()
    {
        MenuState_Main m = Menu(1, 2000);
        // The first hero has no left button.
        Assert.False(m.leftPlayerButton.interactable);
        Click("playerright");
        Assert.Equal("Nova", m.playerName.text);
        Assert.Equal("3000", m.unlockPlayerPriceText.text);
        Assert.False(Shown("startbattle"));

        // 2000 coins do not pay the 3000 price: tip 88 and the hero stays locked.
        Click("unlockplayer");
        Assert.Equal(StrMgr.Get(88), Tip(m));
        Assert.False(GlobalData.IsPlayerUnlocked(2));

        GlobalData.AddCoin(1500);
        Click("unlockplayer");
        Assert.True(GlobalData.IsPlayerUnlocked(2));
        // 2000 + 1500 = 3500, less the 3000 price, leaves 500.
        Assert.Equal(500, GlobalData.GetCoin());
        Assert.True(Shown("startbattle"));
        // Unlocking this hero lifts the lock on the fifth weapon's sign.
        Assert.False(m.weaponSignLock[4].activeSelf);

        // Three more steps right reach the last hero, whose right and unlock buttons are off.
        Click("playerright", "playerright", "playerright");
        Assert.Equal("Aira", m.playerName.text);
        Assert.False(m.rightPlayerButton.interactable);
        Assert.False(m.unlockPlayerButton.interactable);
    }

    [Fact]
    public void LoadoutShowsLocksUpgradeArrowsAndShipPower()
    {
        MenuState_Main m = Menu(5, 50);
        Assert.False(m.shipSignLock.activeSelf);
        Assert.False(m.grenadeSignLock.activeSelf);
        // At map position 5 the fourth and fifth weapons are still locked.
        Assert.Equal(new[] { false, false, false, true, true }, m.weaponSignLock.Select(l => l.activeSelf));
        // 50 coins pay the next level of the grenade (50) and the pistol (40), not the ship's 80 nor the rifle's 60.
        Assert.Equal(new[] { true, false, true, false, false, false, false }, m.weaponUpTagList.Select(u => u.activeSelf));
        // The grenade starts with three.
        Assert.Equal(3, GlobalData.GetWeaponBulletCnt(501));
        Assert.All(m.shipPowers, p => Assert.False(p.gameObject.activeSelf));

        GlobalData.SetShipPower(1001, 4);
        // The ship's power shows only after its panel is opened and closed again: four marks for a
        // power of 4.
        Click("starship", "back");
        Assert.Equal(4, m.shipPowers.Count(p => p.gameObject.activeSelf));
    }

    [Fact]
    public void UpgradePanelOpensOnAGunAndStepsThroughTheUnlockedWeapons()
    {
        MenuState_Main m = Menu(5);
        // The icon weapon1 is the second weapon, the Assault Rifle, id 2, with a maximum of 300
        // rounds.
        Click("weapon1");
        Assert.True(m.weaponLevelUp.activeSelf);
        Assert.False(m.playerPrefab.activeSelf);
        Assert.Equal("Assault Rifle", m.weaponNameText.text);
        Assert.Equal("300", m.maxBullentCnt.text);

        Click("weaponright");
        // At map position 5 the Sniper Rifle is the last weapon the panel can reach.
        Assert.Equal("Sniper Rifle", m.weaponNameText.text);
        Assert.False(m.rightWeaponButton.interactable);
        // Four steps left go back past the guns and the grenade to the starship, the first entry;
        // one step right then shows the grenade.
        Click("weaponleft", "weaponleft", "weaponleft", "weaponleft");
        Assert.Equal("Starship Mk I", m.weaponNameText.text);
        Assert.True(m.shipObj.activeSelf);
        Assert.False(m.leftWeaponButton.interactable);
        Click("weaponright");
        Assert.Equal("Grenade", m.weaponNameText.text);
        // The grenade's second stat is labelled Blast Radius.
        Assert.Equal("Blast Radius", m.weaponSheetType.text);
    }

    [Fact]
    public void UpgradesCostTheCurrentLevelsPriceAndStopAtTen()
    {
        MenuState_Main m = Menu(5, 100000);
        Click("weapon1");
        // The price is indexed by the current level: going from level 1 to 2 costs cost[1], and
        // the label then shows cost[2].
        int[] cost = Weapon(2).mLevelUpCost;
        Click("weaponfightstar");
        Assert.Equal(2, GlobalData.GetWeaponLevel(2));
        Assert.Equal(100000 - cost[1], GlobalData.GetCoin());
        Assert.Equal(cost[2].ToString(), m.weaponFightCase.text);
        for (int i = 0; i < 8; i++) Click("weaponfightstar");
        Assert.Equal(10, GlobalData.GetWeaponLevel(2));
        // Levels 1 to 10 cost cost[1] through cost[9] in total, which Skip(1).Sum() matches for a
        // ten-entry table.
        Assert.Equal(100000 - cost.Skip(1).Sum(), GlobalData.GetCoin());
        Assert.False(Shown("weaponfightstar"));
        Assert.True(m.fightLevelMax.activeSelf);
        // At level 10 the button is hidden, so the handler is called directly to show that it
        // refuses too.
        MenuMgr.mInstance.OnButtonForCurState("weaponfightstar");
        Assert.Equal(10, GlobalData.GetWeaponLevel(2));
        Assert.Equal(100000 - cost.Skip(1).Sum(), GlobalData.GetCoin());
        // The rifle's other two stats level up on their own.
        Click("weaponsheetstar", "weaponpowerstar");
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalData.GetWeaponSheetLevel(2), GlobalData.GetWeaponPowerLevel(2) });

        // The grenade has a fight and a radius level but no power stat.
        Click("back", "grenade", "weaponfightstar", "weaponsheetstar");
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalData.GetGrenadeFightLevel(501), GlobalData.GetGrenadeRadiusLevel(501) });
        Assert.False(m.weaponPower.activeSelf);
        // The ship levels fight and power, and its second stat is labelled Charge Speed.
        Click("back", "starship", "weaponfightstar", "weaponsheetstar");
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalData.GetShipFightLevel(1001), GlobalData.GetShipPowerLevel(1001) });
        Assert.Equal("Charge Speed", m.weaponSheetType.text);
    }

    [Fact]
    public void TapBuysAClipHoldFillsUpGrenadesAndShipPowerToo()
    {
        MenuState_Main m = Menu(5, 1000);
        // A tap buys one clip: 30 rounds for 20 coins, 1000 to 980.
        Click("weapon1", "bulentcntadd");
        Assert.Equal(30, GlobalData.GetWeaponBulletCnt(2));
        Assert.Equal(980, GlobalData.GetCoin());
        // Holding fills to the maximum of 300: nine more clips at 20 each, 980 to 800.
        Host.Hold("bulentcntadd", 1f);
        Assert.Equal(300, GlobalData.GetWeaponBulletCnt(2));
        Assert.Equal(800, GlobalData.GetCoin());
        Assert.Equal("300", m.curBullentCnt.text);

        Click("back");
        // Holding the icon of weapon 3 on the loadout fills it to 60 for 250 coins, 800 to 550,
        // and fills its bar.
        Host.Hold("weapon2", 1f);
        Assert.Equal(60, GlobalData.GetWeaponBulletCnt(3));
        Assert.Equal(550, GlobalData.GetCoin());
        Assert.Equal(1f, m.weaponIconList[2].mProgress.fillAmount);

        Click("grenade", "bulentcntadd");
        // A tap adds one grenade clip to the three held; holding fills up to 10.
        Assert.Equal(3 + Weapon(501).mClipVolume, GlobalData.GetWeaponBulletCnt(501));
        Host.Hold("bulentcntadd", 1f);
        Assert.Equal("10", m.grenadeCnt.text);
        Click("back", "starship", "bulentcntadd");
        // The ship's power is bought one clip at a time, and the first power mark lights.
        Assert.Equal(Weapon(1001).mClipVolume, GlobalData.GetShipPower(1001));
        Assert.True(m.starShipPowerUp[0].gameObject.activeSelf);
    }

    [Fact]
    public void AClipIsProratedNearTheMaximumAndUnlimitedGunsStopAt999()
    {
        MenuState_Main m = Menu(5, 1000);
        GlobalData.SetWeaponBulletCnt(2, 290);
        Click("weapon1", "bulentcntadd");
        Assert.Equal(300, GlobalData.GetWeaponBulletCnt(2));
        // Ten rounds short of 300, the clip costs 20 * 10 / 30, which integer division makes 6.
        Assert.Equal(1000 - 20 * 10 / 30, GlobalData.GetCoin());
        Click("bulentcntadd");
        // At the maximum a further tap costs nothing.
        Assert.Equal(1000 - 6, GlobalData.GetCoin());

        Click("back");
        Host.Hold("weapon0", 1f);
        // The first gun is unlimited: holding fills it to 999, and its panel shows no charge power
        // and a maximum of 999.
        Assert.Equal(999, GlobalData.GetWeaponBulletCnt(1));
        Click("weapon0");
        Assert.False(m.gunChargePower.activeSelf);
        Assert.Equal("999", m.maxBullentCnt.text);
    }

    [Fact]
    public void EquipUpToThreeGunsAndNeverTheLastOneOff()
    {
        MenuState_Main m = Menu(9);
        // Map position 9 opens the fourth gun; equipping the rifle puts weapon 2 in the second
        // slot.
        Click("weapon1", "weaponchosed");
        Assert.Equal(new[] { 1, 2, 0 }, GlobalData.GetSelectWeapon(1));
        Assert.Equal("Equipped", m.weaponEquiped.text);
        Click("weaponright", "weaponchosed");
        Assert.Equal(3, GlobalData.GetSelectWeaponCnt(1));
        // With three guns equipped, the fourth gun's panel offers no equip button, and
        // SelectWeapon leaves the full slots unchanged.
        Click("back", "weapon3");
        Assert.False(Shown("weaponchosed"));
        GlobalData.SelectWeapon(1, 4);
        Assert.Equal(new[] { 1, 2, 3 }, GlobalData.GetSelectWeapon(1));

        // Stepping left from the fourth gun and unequipping weapons 3 and 2 leaves only weapon 1.
        Click("weaponleft", "weaponchosed", "weaponleft", "weaponchosed");
        Assert.Equal(new[] { 1, 0, 0 }, GlobalData.GetSelectWeapon(1));
        // The last equipped gun cannot be taken off: the slots stay as they were and it still
        // shows as equipped.
        Click("weaponleft", "weaponchosed");
        Assert.Equal(new[] { 1, 0, 0 }, GlobalData.GetSelectWeapon(1));
        Assert.True(m.selectionSign.isOn);
        Assert.Equal("Equipped", m.weaponEquiped.text);
    }

    [Fact]
    public void ItemsAreBoughtUpToTheirMaximum()
    {
        MenuState_Main m = Menu(8, 5000);
        Click("itemicon");
        Assert.True(m.itemPlane.activeSelf);
        Assert.Equal(new[] { "Shield", "1", "150" }, new[] { m.itemName[0].text, m.itemCnt[0].text, m.itemPrice[0].text });
        // Six taps, but four buys take the shield from 1 to its maximum of 5 at 150 each; the
        // other two cost nothing.
        for (int i = 0; i < 6; i++) Click("item0");
        Assert.Equal(StaticDataMgr.mInstance.itemDataMap[1].mMaxCnt, GlobalData.GetItemCount(1));
        Assert.Equal(5000 - 4 * 150, GlobalData.GetCoin());
        Assert.Equal("5", m.itemCnt[0].text);
        Assert.Equal("5", m.itemList[0].GetComponent<MenuItemIcon>().itemCountText.text);
    }

    [Fact]
    public void BackClosesAPanelOrTheMapThenLeavesForTheStartScene()
    {
        MenuState_Main m = Menu();
        Click("weapon0", "back");
        Assert.False(m.weaponLevelUp.activeSelf);
        Assert.True(m.playerPrefab.activeSelf);
        // Back closes the world map and shows the hero again after a second.
        Click("startbattle", "back");
        Host.Run(1);
        Assert.False(m.worldBigMap.activeSelf);
        Assert.True(m.playerPrefab.activeSelf);
        Click("startbattle");
        Assert.True(m.worldBigMap.activeSelf);
        Click("back");
        // With the item panel open, the first back closes it and the second leaves for the Start
        // scene.
        Click("itemicon", "back", "back");
        Host.Run(0.1f);
        Assert.Equal("Start", Engine.mSceneName);
    }

    [Fact]
    public void TheMapNeedsAGunAndALevelButtonStartsThatLevel()
    {
        MenuState_Main m = Menu(3);
        // With no gun equipped, the map stays closed and tip 87 shows.
        GlobalData.SetSelectWeapon(1, new[] { 0, 0, 0 });
        Click("startbattle");
        Assert.Equal(StrMgr.Get(87), Tip(m));
        Assert.False(m.worldBigMap.activeSelf);

        GlobalData.SelectWeapon(1, 2);
        // The first press after equipping gives tip 115; the second opens the map.
        Click("startbattle");
        Assert.Equal(StrMgr.Get(115), Tip(m));
        Click("startbattle");
        Assert.True(m.worldBigMap.activeSelf);
        // At map position 3 level 4 cannot be clicked; level 3 starts the Game scene with level 3
        // set.
        Assert.False(Host.Click("level4"));

        Click("level3");
        Assert.Equal(3, GlobalData.GetCurLevelID());
        Assert.Equal(3, GameLogic.sCurLevelID);
        Assert.Equal("Game", Engine.mSceneName);
    }

    [Fact]
    public void AStoryDialogPlaysOnceForTheMapPosition()
    {
        Menu(2);
        DiaLogMgr d = DiaLogMgr.mInstance;
        // Map position 2 plays the dialog for having finished level 1.
        Assert.Equal("Menu_FinishedLevel_1", d.mEventStr);
        Assert.NotEqual("", d.mTalkContent.text);
        // Up to 20 pages are clicked through, a second apart.
        for (int i = 0; i < 20 && d.ButtonTest.activeSelf; i++) { Host.Run(1f); Host.Click("ButtonTest"); }
        Assert.False(d.ButtonTest.activeSelf);
        // The tag is saved, so rebooting the menu does not play the dialog again.
        Assert.True(GlobalData.GetEventTag("Menu_FinishedLevel_1"));
        // Map position 2 also hands out the rifle: equipped and full.
        Assert.Equal(new[] { 1, 2, 0 }, GlobalData.GetSelectWeapon(1));
        Assert.Equal(300, GlobalData.GetWeaponBulletCnt(2));

        TestGame.Start("Menu", keepSave: true);
        Assert.False(DiaLogMgr.mInstance.ButtonTest.activeSelf);
    }

    [Fact]
    public void ATipShowsForASecondAndALockedWeaponGivesTip110()
    {
        MenuState_Main m = Menu(1, 1000);
        // The fourth gun is locked at map position 1: holding its icon gives tip 110 and buys
        // nothing.
        Host.Hold("weapon3", 1f);
        Assert.Equal(StrMgr.Get(110), Tip(m));
        Assert.True(m.mTipShow.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0, GlobalData.GetWeaponBulletCnt(4));
        Assert.Equal(1000, GlobalData.GetCoin());
        // The tip hides after one second.
        Host.Run(1f);
        Assert.False(m.mTipShow.transform.GetChild(0).gameObject.activeSelf);

        Click("weapon3");
        Assert.False(m.weaponLevelUp.activeSelf);
    }

    [Fact]
    public void TooFewCoinsGiveTip88AndChangeNothing()
    {
        MenuState_Main m = Menu(8);
        // With no coins, the level-up, the clip and the item are all refused; the tip shows text
        // 88, and item 2 keeps the one the map position gave.
        Click("weapon1", "weaponfightstar", "bulentcntadd", "back", "itemicon", "item1");
        Assert.Equal(StrMgr.Get(88), Tip(m));
        Assert.Equal(1, GlobalData.GetWeaponLevel(2));
        Assert.Equal(0, GlobalData.GetWeaponBulletCnt(2));
        Assert.Equal(1, GlobalData.GetItemCount(2));
        Assert.Equal(0, GlobalData.GetCoin());
    }

    [Fact]
    public void TheRewardedAdPaysOnlyWhenFinished()
    {
        Menu();
        // The ad stub's default result is Skipped, so the first ad pays nothing; a finished one
        // pays 50.
        Click("ad");
        Assert.Equal(0, GlobalData.GetCoin());
        Advertisement.mResult = ShowResult.Finished;
        try { Click("ad"); } finally { Advertisement.mResult = ShowResult.Skipped; }
        Assert.Equal(50, GlobalData.GetCoin());
        Assert.Equal("50", MenuMgr.mInstance.coinsCntText.text);
    }

    [Fact]
    public void TheCoinButtonAdds20000()
    {
        Menu();
        Click("coin");
        Assert.Equal(20000, GlobalData.GetCoin());
        Assert.Equal("20000", MenuMgr.mInstance.coinsCntText.text);
    }
}
