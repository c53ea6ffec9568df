// The Game scene's jobs through GameLogic and GS_Game as the host's scene joins them, then the rules they
// rest on. Levels start as the world map starts them; a test that brings its own monsters holds the waves back as
// the tutorial dialog does (GS_Game.isFinishedTalk) and calls them up with GS_Game.CreateSummonMonster.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    // ---- helpers ----

    // A fresh save in the Menu scene, set up by `save`, then the world map's level button (MenuMgr.OnSelectLevel).
    static void StartLevel(int level, Action save = null)
    {
        TestGame.Start("Menu");
        // The save edits run after the Menu scene has booted but before the level button, so
        // OnSelectLevel and the level see them.
        save?.Invoke();
        MenuMgr.mInstance.OnSelectLevel(level);
    }

    // The level started, run until the hero may shoot (the tutorial marked seen).
    static GS_Game Play(int level, Action save = null, bool quiet = true)
    {
        // The event tag is set first and the caller's edits run after it; six seconds of play
        // cover the ship's landing, since at one second the level is still in EGS_Ready.
        StartLevel(level, () => { GlobalData.SetEventTag("Game_StartLevel_" + level); save?.Invoke(); });
        Host.Run(6);
        GS_Game game = GS_Game.mInstance;
        Assert.True(game.player.isCanShoot);
        // With quiet false the waves keep their own schedule, which the wave, win and analytics
        // tests need.
        if (quiet) game.isFinishedTalk = false;
        return game;
    }

    static Monster[] Monsters() { return GameObject.FindGameObjectsWithTag("Monster").Select(o => o.GetComponent<Monster>()).ToArray(); }

    // One monster of the row, its body put at x, y (the boss keeps its own place).
    static Monster Spawn(int id, float x = 3, float y = -1.4f)
    {
        Monster[] before = Monsters();
        GS_Game.mInstance.CreateSummonMonster(id, 1, 0);
        // Except(before).Single() throws unless the summon added exactly one tagged monster.
        Monster m = Monsters().Except(before).Single();
        // The body's local y is subtracted so the body, not its parent, ends at y: with a local y
        // of 0.4 and y -1.4 the parent goes to -1.8.
        if (m.eMonsterType != Monster.MonsterType.long_Summon) m.transform.parent.position = new Vector3(x, y - m.transform.localPosition.y, 0);
        return m;
    }

    // A finger on the middle of the monster's body.
    static void TouchAt(Monster m, float seconds)
    {
        // Screen point of the collider's centre, so the touch lands on the body the raycast must
        // hit.
        Vector3 s = Camera.main.WorldToScreenPoint(m.transform.position + m.GetComponent<BoxCollider>().center);
        Host.Touch(s.x, s.y, seconds);
    }

    /// <summary>
    /// Each monster takes damage equal to all its remaining HP.
    /// </summary>
    static void Kill(IEnumerable<Monster> ms) { foreach (Monster m in ms) m.Behit(m.mMonsterHP, 0); }

    // Clears each wave as it comes until the level is over.
    static void Win()
    {
        // At most 200 rounds of half a second, 100 game seconds, each killing whatever is on
        // screen, so a level that never ends fails the assert instead of hanging.
        for (int i = 0; i < 200 && GameLogic.mInstance.firstGameState == EGameState.EGS_Game; i++) { Kill(Monsters()); Host.Run(0.5f); }
        Assert.Equal((EGameState.EGS_Result, EGameResult.EGR_Win), (GameLogic.mInstance.firstGameState, GameLogic.mInstance.gameResult));
    }

    static void Click(string name) { Assert.True(Host.Click(name)); }
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    static int Hp { get { return GS_Game.mInstance.player.hp; } }
    static WeaponMgr Weapons { get { return WeaponMgr.mInstance; } }

    static void Guns(params int[] ids)
    {
        // Each id is unlocked, equipped for hero 1 and given 60 rounds.
        foreach (int id in ids) { GlobalData.UnlockWeapon(id); GlobalData.SelectWeapon(1, id); GlobalData.SetWeaponBulletCnt(id, 60); }
    }

    // ---- the jobs ----

    [Fact]
    public void LevelStartLandsTheShipSeatsTheArmedHeroAndTalksTheTutorialBeforeTheWaves()
    {
        StartLevel(1);
        // After one second the level is still getting ready and only the first background is up.
        Host.Run(1);
        Assert.Equal(EGameState.EGS_Ready, GameLogic.mInstance.GetCurState());
        Assert.True(Shown("BackGround1") && !Shown("BackGround2"));
        Host.Run(5);
        GS_Game game = GS_Game.mInstance;
        Assert.Equal("Idle", game.shipAni.currentState);
        // The ship has landed and is parked between x -7 and -6.7.
        Assert.InRange(game.shipAni.transform.position.x, -7f, -6.7f);
        Assert.True(game.player.isCanShoot && game.player.PlayerIsActive());
        Assert.Equal("qiang11(Clone)", game.player.gunHookPoint.GetComponentInChildren<WeaponInHand>().name);
        Assert.Equal(1, Weapons.GetCurWeapon().weaponData.mID);
        Assert.Equal("Monsters incoming! Touch the screen to fire at them.", GameObject.Find("mTalkContent").GetComponent<Text>().text);
        Host.Run(5);
        // Ten more seconds bring no monsters: the waves wait for the dialog.
        Assert.Empty(Monsters());
        // Up to ten pages, 1.1 seconds apart, are clicked through until the dialog closes.
        for (int i = 0; i < 10 && Shown("ButtonTest"); i++) { Host.Click("ButtonTest"); Host.Run(1.1f); }
        Assert.True(game.isFinishedTalk);
        // 2.5 seconds after the talk ends, the first wave of three is on screen.
        Host.Run(2.5f);
        Assert.Equal(3, Monsters().Length);
    }

    [Fact]
    public void WavesComeWithTheirLabelProgressBarAndMinimapIcons()
    {
        GS_Game game = Play(4, quiet: false);
        Host.Run(5.5f);
        Assert.Equal("Wave 1", game.curWave.text);
        Assert.Equal(4, Monsters().Length);
        // The minimap carries one icon per monster, four for wave 1.
        Assert.Equal(4, GameObject.Find("LittleMap").transform.childCount);
        // The progress bar drains as the level goes on: just under full at wave 1, below 0.7 once
        // wave 2 is in.
        Assert.InRange(game.gameProgress.fillAmount, 0.9f, 0.99f);
        // Wave 1 cleared early: wave 2 comes once, with the table's count.
        Kill(Monsters());
        Host.Run(3);
        Assert.Equal("Wave 2", game.curWave.text);
        Assert.Equal(4 + 2, Monsters().Length);
        Assert.True(game.gameProgress.fillAmount < 0.7f);
    }

    [Fact]
    public void MonstersHurtTheHeroByBlowsFireballsAndFlyingAttacks()
    {
        Play(1);
        // A walker strikes at the ship, monster2 throws fireballs from afar, a flyer swoops at the ship.
        foreach ((int id, bool far) in new[] { (1, false), (2, true), (3, false) })
        {
            Monster m = Spawn(id, 6, id == 3 ? 1 : -1.4f);
            int hp = Hp;
            // Up to 40 half-second steps, 20 game seconds, wait for the hero's first loss of HP.
            for (int i = 0; i < 40 && Hp == hp; i++) Host.Run(0.5f);
            Assert.True(Hp < hp, "monster" + id + " never hurt the hero");
            // The loss must be a whole multiple of this monster's attack, so only its hits are
            // counted.
            Assert.Equal(0, (hp - Hp) % m.attack);
            // The fireball thrower must strike while still beyond x 4; the walker and the flyer
            // only after coming inside it.
            Assert.True(far == m.transform.parent.position.x > 4, "monster" + id + " struck from x " + m.transform.parent.position.x);
            Kill(new[] { m });
            // Four seconds let the dead monster and its attacks clear before the next id.
            Host.Run(4);
        }
    }

    [Fact]
    public void TheBossStopsAndSummonsMonstersThatRollInOpenAndBurstOnTheShip()
    {
        Play(1);
        Monster boss = Spawn(4);
        Host.Run(20);
        Assert.NotEqual(Monster.BossState.Front_Go, boss.bossState);
        // After 20 seconds the boss has stopped walking and stands between x 1 and 3.
        Assert.InRange(boss.transform.parent.position.x, 1f, 3f);
        // The boss's summons are row 6 monsters, all still rolling in.
        Monster[] called = Monsters().Where(m => m.monsterData.mID == 6).ToArray();
        Assert.NotEmpty(called);
        Assert.All(called, m => Assert.Equal(Monster.SummonersState.Summoners_Walk, m.summonersState));
        int hp = Hp;
        // The one with the smallest x is nearest the ship on the left, so it reaches it first.
        Monster first = called.OrderBy(m => m.transform.parent.position.x).First();
        // The summoned monster is destroyed when it bursts, which ends the loop; 20 game seconds
        // are allowed.
        for (int i = 0; i < 40 && first != null; i++) Host.Run(0.5f);
        Assert.True(first == null, "the summoned monster never reached the ship");
        Assert.True(Hp < hp);
        // It steps back and forward again after its attacks, its body on the screen where a finger reaches it.
        BoxCollider body = boss.GetComponent<BoxCollider>();
        for (int i = 0; i < 40; i++)
        {
            Host.Run(1);
            // The left edge of the boss's collider (centre minus half its size) must stay within
            // the 1280-pixel-wide screen during all 40 seconds.
            Assert.InRange(Camera.main.WorldToScreenPoint(boss.transform.position + body.center - body.size / 2).x, 0, 1280);
        }
    }

    [Fact]
    public void TheGunHitsWhereTheFingerIsSpendsItsClipReloadsSavesTheAmmoAndSwitchesWhenEmpty()
    {
        Play(1, () => Guns(2));
        Click("Gun2");
        Weapon gun = Weapons.GetCurWeapon();
        int clip = gun.weaponData.mClipVolume;
        // Loading the clip takes it from the 60 saved rounds: a clip of 30 leaves 30 in reserve.
        Assert.Equal((clip, 60 - clip), (gun.clipBulletCnt, gun.totalBulletCnt));
        Monster m = Spawn(5, 2);
        float hp = m.mMonsterHP;
        TouchAt(m, 0.5f);
        Host.Run(0.3f);
        // The shots fired are read from what the clip lost; more than one shows that holding the
        // finger keeps firing.
        int shots = clip - gun.clipBulletCnt;
        Assert.True(shots > 1);
        // Every shot hit the monster under the finger for the gun's attack.
        Assert.Equal(hp - gun.attack * shots, m.mMonsterHP);
        // The saved count drops with each shot at once, not when the level ends.
        Assert.Equal(60 - shots, GlobalData.GetWeaponBulletCnt(2));
        while (gun.clipBulletCnt > 0) Host.Touch(900, 270, 0.2f);
        Assert.True(gun.reloadLeftTime > 0 && !gun.CanShoot());
        Host.Run(gun.weaponData.mReloadTime);
        // The second clip comes from the reserve, so 60 - 2 * clip remain after it.
        Assert.Equal((clip, 60 - 2 * clip), (gun.clipBulletCnt, gun.totalBulletCnt));
        for (int i = 0; i < 100 && GlobalData.GetWeaponBulletCnt(2) > 0; i++) Host.Touch(900, 270, 1);
        Assert.Equal(0, GlobalData.GetWeaponBulletCnt(2));
        // With its saved rounds gone, the hand switches back to the first slot.
        Assert.Equal(0, Weapons.curWeaponIdx);
    }

    [Fact]
    public void TappingAGunIconTakesThatGunInHand()
    {
        GS_Game game = Play(1, () => Guns(3));
        Click("Gun2");
        // Gun2 is the icon of the second slot, which Guns(3) filled with weapon 3.
        Assert.Equal(1, Weapons.curWeaponIdx);
        Assert.Equal(1, GlobalData.GetCurSelectWeapon());
        Assert.Equal("qiang13(Clone)", game.player.gunHookPoint.GetComponentInChildren<WeaponInHand>().name);
        Assert.True(Shown("Gun2Chosen") && !Shown("Gun1Chosen"));
        TouchAt(Spawn(1, 2), 0.2f);
        // Only the gun in hand spent a round; the first slot's clip is still full.
        Assert.Equal(Weapons.weaponList[1].weaponData.mClipVolume - 1, Weapons.weaponList[1].clipBulletCnt);
        Assert.Equal(Weapons.weaponList[0].weaponData.mClipVolume, Weapons.weaponList[0].clipBulletCnt);
        // With two guns equipped there is no third icon to click, and the slot stays the same.
        Assert.False(Host.Click("Gun3"));
        Assert.Equal(1, Weapons.curWeaponIdx);
    }

    [Fact]
    public void AGrenadeFliesToTheFingerHurtsWhereItLandsIsCountedAndCoolsDown()
    {
        // Map position 4 opens the grenade; the save holds three of them (id 501).
        GS_Game game = Play(4, () => { GlobalData.SetWroldMapPos(4); GlobalData.SetWeaponBulletCnt(501, 3); });
        Monster m = Spawn(5, 3.2f, -2);
        float hp = m.mMonsterHP;
        Click("Grenade");
        Assert.Equal(Player.CurWeaponType.Grenade_Type, game.player.curWeaponType);
        Host.Touch(1000, 300, 0.2f);
        // Throwing one takes it off the saved count at once, 3 to 2, and the label follows.
        Assert.Equal(2, GlobalData.GetWeaponBulletCnt(501));
        Assert.Equal("2", GameObject.Find("GrenadeCount").GetComponent<Text>().text);
        Assert.False(Weapons.grenade.grenadeBtn.interactable);
        // After 1.5 seconds the grenade has landed on the monster near x 3.2 and the hand is back
        // on the gun.
        Host.Run(1.5f);
        Assert.Equal(hp - Weapons.grenade.attack, m.mMonsterHP);
        Assert.Equal(Player.CurWeaponType.Weapon_Type, game.player.curWeaponType);
        Assert.False(Host.Click("Grenade"));
        // The cooldown runs from the throw, so 1.5 seconds are already spent of the reload time.
        Host.Run(Weapons.grenadeData.mReloadTime - 1.5f);
        Assert.True(Weapons.grenade.grenadeBtn.interactable);
    }

    [Fact]
    public void AtFullChargeTheStarshipStrikesEveryGroundMonsterThenRecharges()
    {
        // Ship 1001 gets a power of 10, full charge, before the level starts.
        Play(5, () => { GlobalData.SetWroldMapPos(5); GlobalData.SetShipPower(1001, 10); });
        Monster boss = Spawn(4), flyer = Spawn(3, 4, 1);
        float hp = boss.mMonsterHP, flyerHp = flyer.mMonsterHP;
        Click("Starship");
        Host.Run(0.1f);
        // Firing spends all charge stars at once and sets the ship's animation to Attack.
        Assert.Equal(0, Weapons.starShipCDStarCur);
        Assert.Equal("Attack", GS_Game.mInstance.shipAni.currentState);
        Host.Run(2.5f);
        // Only ground monsters are struck: the boss loses the ship's attack and the flyer at y 1
        // keeps its HP.
        Assert.Equal((hp - Weapons.ShipData.mAttack, flyerHp), (boss.mMonsterHP, flyer.mMonsterHP));
        // A second click with no charge does nothing.
        Click("Starship");
        Host.Run(2.5f);
        Assert.Equal(hp - Weapons.ShipData.mAttack, boss.mMonsterHP);
        // One cooldown period and a second more bring at least one star back.
        Host.Run(Weapons.starShipCDTime1 + 1);
        Assert.True(Weapons.starShipCDStarCur >= 1);
    }

    [Fact]
    public void ShieldHormoneAndFreezeItemsWorkForTheirTime()
    {
        // Map position 8 opens the three items; one of each is put in the save.
        Play(8, () => { GlobalData.SetWroldMapPos(8); for (int i = 1; i <= 3; i++) GlobalData.AddItem(i, 1); });
        Monster m = Spawn(1, 4);
        ItemData[] item = Enumerable.Range(1, 3).Select(i => StaticDataMgr.mInstance.itemDataMap[i]).ToArray();
        Click("Shield");
        Assert.True(Weapons.item1Prefab.activeSelf);
        Assert.Equal(item[0].mParam1, Weapons.item1Hp);
        Click("Hormone");
        // Hormone multiplies the first gun's base attack (attackBuf[0]) by its second parameter.
        Assert.Equal(Weapons.attackBuf[0] * item[1].mParam2, Weapons.weaponList[0].attack);
        Click("Freeze");
        Assert.Equal(new[] { 0, 0, 0 }, Enumerable.Range(1, 3).Select(GlobalData.GetItemCount));
        float x = m.transform.parent.position.x;
        // Up to half a second before the freeze ends the walker stands frozen in place; a second
        // after, it walks on.
        Host.Run(item[2].mEffectTime - 0.5f);
        Assert.Equal(("FrozenStand", x), (m.GetComponent<Animator>().currentState, m.transform.parent.position.x));
        Host.Run(1.5f);
        Assert.True(m.transform.parent.position.x < x);
        // The effects end in order freeze, hormone, shield, each test step waiting the gap between
        // two effect times; this relies on the table giving shorter times to later items.
        Host.Run(item[1].mEffectTime - item[2].mEffectTime);
        Assert.Equal(Weapons.attackBuf[0], Weapons.weaponList[0].attack);
        Assert.True(Weapons.item1Prefab.activeSelf);
        Host.Run(item[0].mEffectTime - item[1].mEffectTime);
        Assert.False(Weapons.item1Prefab.activeSelf);
    }

    [Fact]
    public void AKilledMonsterDropsCoinsThatFlyIntoTheWallet()
    {
        Play(1);
        int coins = GlobalData.GetCoin();
        Kill(new[] { Spawn(1, 2) });
        Host.Run(0.1f);
        int dropped = Engine.Objects().Count(g => g.name == "DropCoin(Clone)");
        // A kill drops one or two coins, which are on the field a tenth of a second later.
        Assert.InRange(dropped, 1, 2);
        Host.Run(2.5f);
        // Each dropped coin adds one to the wallet once it has flown in.
        Assert.Equal(coins + dropped, GlobalData.GetCoin());
    }

    [Fact]
    public void PauseHoldsTheBattleContinueResumesRestartAndBackLeave()
    {
        Play(1);
        Monster m = Spawn(1, 4);
        Click("Pause");
        float x = m.transform.parent.position.x;
        Host.Run(1);
        // While paused the monster has not moved at all.
        Assert.Equal(x, m.transform.parent.position.x);
        Assert.True(Shown("PausePlane"));
        Click("Continue");
        Host.Run(1);
        Assert.True(m.transform.parent.position.x < x);
        Click("Pause");
        Click("Restart");
        Host.Run(1);
        // Restart reloads the Game scene and puts the time scale back to 1.
        Assert.Equal(("Game", 1f), (Engine.mSceneName, Time.timeScale));
        Assert.Equal(EGameState.EGS_Ready, GameLogic.mInstance.GetCurState());
        // Five seconds let the new level finish landing before it is paused again.
        Host.Run(5);
        Click("Pause");
        Click("Back");
        Host.Run(1);
        Assert.Equal(("Menu", 1f), (Engine.mSceneName, Time.timeScale));
    }

    [Fact]
    public void WinningShowsTheStarsOpensTheNextLevelAndAwardsCoinsLosingShowsTheLoss()
    {
        Play(1, quiet: false);
        Win();
        // Right after the win there is no Back button yet; the result panel needs the next ten
        // seconds.
        Assert.False(Host.Click("Back"));
        Host.Run(10);
        Assert.True(Shown("WinReward") && Shown("Star3"));
        // Winning at full HP gives three stars, moves the map position to level 2 and marks level
        // 1 passed.
        Assert.Equal((3, 2, true), (GlobalData.GetLevelStars(1), GlobalData.GetWorldMapPos(), GlobalData.GetLevelPassedTag(1)));
        Assert.Equal(GameLogic.sCurLevelData.mCoinAwards.ToString(), GameObject.Find("WinCoins").GetComponent<Text>().text);
        int coins = GlobalData.GetCoin();
        Click("Restart");
        Host.Run(6);
        // 1000 damage kills the hero, so the replay is lost.
        GS_Game.mInstance.player.OnBehit(1000);
        Host.Run(6);
        Assert.Equal(EGameResult.EGR_Lose, GameLogic.mInstance.gameResult);
        Assert.True(Shown("LoseReward") && !Shown("WinReward"));
        Assert.Equal("Mission Failed", GameObject.Find("mLoseText").GetComponent<Text>().text);
        // A loss keeps the earlier three stars and pays no coins.
        Assert.Equal((3, coins), (GlobalData.GetLevelStars(1), GlobalData.GetCoin()));
        Click("Back");
        Host.Run(1);
        Assert.Equal(("Menu", 1f), (Engine.mSceneName, Time.timeScale));
    }

    [Fact]
    public void LevelsStartFinishAndFailInTheAnalytics()
    {
        // Analytics lines are written to the console, so it is captured and restored in finally
        // for the tests after this one.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Play(2, quiet: false);
            Win();
            Host.Run(10);
            Click("Restart");
            Host.Run(6);
            GS_Game.mInstance.player.OnBehit(1000);
            Host.Run(6);
        }
        finally { Console.SetOut(console); }
        // Only lines with a lowercase "start " are dropped; the case-sensitive match keeps
        // StartLevel lines.
        string[] umeng = log.ToString().Split('\n').Where(l => l.StartsWith("[umeng] ") && !l.Contains("start ")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "[umeng] StartLevel level-2", "[umeng] FinishLevel level-2", "[umeng] StartLevel level-2", "[umeng] FailLevel level-2" }, umeng);
    }

    [Fact]
    public void ARewardedAdInBattlePausesAndPaysTheServerRewardWhenWatched()
    {
        Play(1);
        int coins = GlobalData.GetCoin();
        Click("Ad");
        // Opening the ad offer pauses the battle.
        Assert.Equal(0f, Time.timeScale);
        int reward = StaticDataMgr.mInstance.mAdReward;
        Assert.True(reward > 0);
        Assert.Equal(reward.ToString(), GameObject.Find("mAdReward").GetComponent<Text>().text);
        Click("WatchAd");
        // The ad stub's default result is Skipped, so watching pays nothing but resumes play.
        Assert.Equal((coins, 1f), (GlobalData.GetCoin(), Time.timeScale));
        Advertisement.mResult = ShowResult.Finished;
        try { Click("Ad"); Click("WatchAd"); }
        finally { Advertisement.mResult = ShowResult.Skipped; }
        Assert.Equal(coins + reward, GlobalData.GetCoin());
    }

    // ---- the rules ----

    [Fact]
    public void AWaveStartsAtItsTimeAndTheNextIsPulledForwardOnceTheScreenIsClear()
    {
        GS_Game game = Play(3, quiet: false);
        // Each Until counts from its own call: wave 1 within 0.5 to 2.5 seconds, wave 2 about 25
        // seconds after wave 1, and, once the screen is cleared, wave 3 about two seconds after
        // the kill.
        Assert.InRange(Until(() => game.mCurWave == 1), 0.5f, 2.5f);
        Assert.InRange(Until(() => game.mCurWave == 2), 24.9f, 25.1f);
        Kill(Monsters());
        Assert.InRange(Until(() => game.mCurWave == 3), 1.8f, 2.2f);
    }

    // Runs frames until the condition holds; the seconds it took.
    static float Until(Func<bool> done)
    {
        float t = 0;
        // Capped at 60 game seconds, so a condition that never holds returns 60 and fails the
        // range check.
        for (; t < 60 && !done(); t += Host.FrameTime) Engine.Frame(Host.FrameTime);
        return t;
    }

    [Fact]
    public void StarsComeFromTheHeroRemainingHp()
    {
        // With a full HP of 300, third is 100, and the cases are 300 (three stars), 199 (two) and
        // 99 (one), each just under a third boundary.
        int full = StaticDataMgr.mInstance.playerDataMap[1].mHp, third = full / 3;
        foreach ((int hp, int stars) in new[] { (full, 3), (2 * third - 1, 2), (third - 1, 1) })
        {
            Play(1, quiet: false);
            GS_Game.mInstance.player.hp = hp;
            Win();
            Host.Run(10);
            Assert.Equal(stars, GameLogic.mInstance.stars);
            Assert.Equal(stars, GlobalData.GetLevelStars(1));
        }
    }

    [Fact]
    public void AShotPiercesAtMostHitThroughCountPlusOneMonsters()
    {
        Play(1, () => Guns(3));
        Click("Gun2");
        Weapon gun = Weapons.GetCurWeapon();
        int through = gun.weaponData.mBulletHitThroughCnt;
        Assert.True(through > 0);
        // Monsters 1.5 apart from x -1: with a pierce count of 1 there are three, at -1, 0.5 and
        // 2.
        Monster[] line = Enumerable.Range(0, through + 2).Select(i => Spawn(5, 1.5f * i - 1)).ToArray();
        float hp = line[0].mMonsterHP;
        Host.Touch(1200, 270, 0.2f);
        Host.Run(0.3f);
        // The first through + 1 monsters lose the gun's attack once; the last keeps full HP.
        Assert.Equal(line.Select((m, i) => i <= through ? hp - gun.attack : hp), line.Select(m => m.mMonsterHP));
    }

    [Fact]
    public void SplashAndGrenadeHurtOnlyWithinTheirRadius()
    {
        Play(1, () => { Guns(5); GlobalData.SetWroldMapPos(4); GlobalData.SetWeaponBulletCnt(501, 1); });
        Click("Gun2");
        Weapon gun = Weapons.GetCurWeapon();
        float r = gun.weaponData.mBulletExplodeRadiusN[9];
        Assert.Equal(0, gun.weaponData.mBulletHitThroughCnt);
        // The shot enters the first body (1.2 wide) at x -0.6; the second body's near edge is r - 0.3 from there, the third's r + 1.
        Monster[] ms = { Spawn(5, 0), Spawn(5, r - 0.3f), Spawn(5, r + 1) };
        float hp = ms[0].mMonsterHP;
        TouchAt(ms[0], 0.2f);
        Host.Run(0.3f);
        // The first two lose the gun's attack, the one past the radius keeps full HP.
        Assert.Equal(new[] { hp - gun.attack, hp - gun.attack, hp }, ms.Select(m => m.mMonsterHP));
        Kill(ms);
        Host.Run(1);
        // A grenade thrown at screen (1000, 300) bursts on the ground near x 2.7, as the near monster walks by.
        Monster near = Spawn(5, 3.2f, -2), far = Spawn(5, 3.2f + Weapons.grenade.weaponData.mBulletExplodeRadiusN[0] + 2, -2);
        Click("Grenade");
        Host.Touch(1000, 300, 0.2f);
        Host.Run(1.5f);
        Assert.Equal((hp - Weapons.grenade.attack, hp), (near.mMonsterHP, far.mMonsterHP));
    }

    [Fact]
    public void TheShieldTakesTheHitsBeforeTheHero()
    {
        Play(8, () => { GlobalData.SetWroldMapPos(8); GlobalData.AddItem(1, 1); });
        // Placed at x -1 so it reaches the ship quickly.
        Monster m = Spawn(1, -1);
        Click("Shield");
        Host.Run(8);
        Assert.Equal(Monster.TriggerType.ShieldsWall, m.triggerType);
        // Eight seconds in, the monster is stopped at the shield, which alone has lost HP, and the
        // hero is still at 300.
        Assert.Equal(300, Hp);
        Assert.True(Weapons.item1Hp < 300);
        // Twelve more seconds end the shield, after which the hero is hurt.
        Host.Run(12);
        Assert.False(Weapons.item1Prefab.activeSelf);
        Assert.True(Hp < 300);
    }

    [Fact]
    public void FreezeStopsWalkersAndLeavesFlyersAlone()
    {
        Play(8, () => { GlobalData.SetWroldMapPos(8); GlobalData.AddItem(3, 1); });
        Monster walker = Spawn(1, 4), flyer = Spawn(3, 4, 1);
        Click("Freeze");
        // The freeze is given 0.2 seconds to take hold before positions are read.
        Host.Run(0.2f);
        float w = walker.transform.parent.position.x, f = flyer.transform.parent.position.x;
        Host.Run(2);
        Assert.Equal((w, "FrozenStand"), (walker.transform.parent.position.x, walker.GetComponent<Animator>().currentState));
        // The flyer is not frozen and moves more than 2 in those 2 seconds.
        Assert.True(flyer.transform.parent.position.x < f - 2);
    }

    [Fact]
    public void UnlimitedGunsKeep999Rounds()
    {
        Play(1);
        Weapon gun = Weapons.GetCurWeapon();
        // Four seconds of holding empty the first gun's clip of 12 and start its reload.
        Host.Touch(900, 270, 4);
        Assert.True(gun.clipBulletCnt == 0 && gun.reloadLeftTime > 0);
        Host.Run(1.5f);
        // After the reload the clip is full and both counts stay at 999; firing does not lower
        // them.
        Assert.Equal((12, 999, 999), (gun.clipBulletCnt, gun.totalBulletCnt, GlobalData.GetWeaponBulletCnt(1)));
    }
}
