// The data, the save, the server config, the daily reward and the start screen, as the example runs them.
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    static void FinishStory()
    {
        // Each pass runs 1.1 seconds of frames, then clicks ButtonTest; the loop stops once the
        // button is gone, and the cap of ten passes ends it even if the button never goes away.
        for (int i = 0; i < 10 && GameObject.Find("ButtonTest") != null; i++) { Host.Run(1.1f); Host.Click("ButtonTest"); }
    }

    [Fact]
    public void ConvertedBinsLoadAsTheTablesHoldThem()
    {
        TestGame.Restart();
        // Convert must succeed before Start, which loads the bins it writes.
        Assert.True(Host.Convert());

        TestGame.Start();
        StaticDataMgr data = StaticDataMgr.mInstance;
        Assert.Equal(10, data.weaponDataMap[1].mClipPrice);
        Assert.Equal(60, data.weaponDataMap[2].mLevelUpCost[0]);
        LevelData level = data.levelDataMap[4];
        // The range [..3] checks only the first three wave start times, so any further waves don't
        // affect the test.
        Assert.Equal(new[] { 0f, 25f, 50f }, level.mWaveStartTime[..3]);
        // Row 1 is the second wave. Read together with the counts below, column by column, that
        // wave holds 4 of monster 2 and 2 of monster 1.
        Assert.Equal(new[] { 2, 1 }, new[] { level.mWaveMonsterID[1, 0], level.mWaveMonsterID[1, 1] });
        Assert.Equal(new[] { 4, 2 }, new[] { level.mWaveMonsterCnt[1, 0], level.mWaveMonsterCnt[1, 1] });
        DiaLogData line = data.diaLogDataMap[1];
        Assert.Equal("FirstRun", line.mEventName);
        Assert.Equal(2, (int)line.mEventTriggerNum);
        Assert.Equal(0, (int)data.diaLogDataMap[3].mEventTriggerNum);
    }

    [Fact]
    public void AMissingTableConvertsEmptyAndTheOthersStillConvert()
    {
        TestGame.Restart();
        string dir = Directory.CreateTempSubdirectory("alienplanet-").FullName;
        // Every xml file except Level.xml is copied into the temp folder under the same relative
        // path.
        foreach (string f in Directory.GetFiles("Assets/_UpdateAssets/Xml", "*.xml", SearchOption.AllDirectories).Where(f => !f.EndsWith("Level.xml")))
        {
            // File.Copy does not make folders, so each target folder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
            File.Copy(f, Path.Combine(dir, f));
        }
        Directory.CreateDirectory(Path.Combine(dir, "Assets/Resources/Xml"));
        // Relative paths in Convert now resolve inside the copy, where Level.xml is absent.
        Directory.SetCurrentDirectory(dir);
        Assert.True(Host.Convert());
        // Level.bytes still appears although its source is missing.
        Assert.True(File.Exists("Assets/Resources/Xml/Level.bytes"));
        Assert.True(File.Exists("Assets/Resources/Xml/Item.bytes"));
    }

    [Fact]
    public void AMissingBinLeavesItsTableEmptyAndTheOthersLoad()
    {
        // No Restart runs before the copy, so the project root is entered here for the relative
        // source path.
        Host.EnterProjectRoot();
        // The trailing slash is needed because paths below are joined by plain concatenation.
        string dir = Directory.CreateTempSubdirectory("alienplanet-").FullName + "/";
        Directory.CreateDirectory(dir + "Xml");
        foreach (string f in Directory.GetFiles("Assets/Resources/Xml").Where(f => !f.EndsWith("Level.bytes")))
            File.Copy(f, dir + "Xml/" + Path.GetFileName(f));
        // Loading now reads from the copy; finally puts the default root back so later tests see
        // every bin.
        Resources.mRoot = dir;
        try
        {
            TestGame.Start();
            Assert.Empty(StaticDataMgr.mInstance.levelDataMap);
            // The first dialogue line still shows while the Level table is empty.
            Assert.Equal(StaticDataMgr.mInstance.diaLogDataMap[1].mContentEN, GameObject.Find("mTalkContent").GetComponent<Text>().text);
        }
        finally { Resources.mRoot = "Assets/Resources/"; }
    }

    [Fact]
    public void StringsFollowTheSystemLanguage()
    {
        TestGame.Start(language: "zh_CN.UTF-8");
        Assert.Equal("第[N]波", StrMgr.Get(109));
        // Restart clears StrMgr.S, so the second start reloads strings in the new language.
        TestGame.Start(language: "en_US.UTF-8");
        Assert.Equal("Wave [N]", StrMgr.Get(109));
    }

    [Fact]
    public void TheFirstRunSaveIsMadeOnceAndKeptAcrossARestart()
    {
        TestGame.Start();
        Assert.True(GlobalData.IsPlayerUnlocked(1));
        Assert.True(GlobalData.IsWeaponUnlocked(1));
        Assert.Equal(new[] { 1 }, GlobalData.GetSelectWeapon(1)[..1]);
        GlobalData.SetCurSelectPlayerID(2);
        GlobalData.AddCoin(77);

        // keepSave keeps the same save file path, so Reload reads what the first run wrote.
        TestGame.Start(keepSave: true);
        Assert.Equal(77, GlobalData.GetCoin());
        Assert.Equal(2, GlobalData.GetCurSelectPlayerID());
    }

    [Fact]
    public void TheServerConfigSetsTheAdReward()
    {
        TestGame.Start();
        // The path resolves from the project root that Start entered.
        int reward = JsonDocument.Parse(File.ReadAllText("../stubs/Config.txt")).RootElement.GetProperty("AdReward").GetInt32();
        Assert.Equal(reward, StaticDataMgr.mInstance.mAdReward);
        // A zero reward could match a default of zero, so it is ruled out.
        Assert.NotEqual(0, reward);
    }

    [Fact]
    public void TheDailyRewardIsClaimedOnceThenTheStartButtonOpensTheMenu()
    {
        TestGame.Start();
        // The story must end before StartButton becomes interactable.
        FinishStory();
        Host.Click("StartButton");
        Host.Run(0.2f);
        Assert.Equal("DiaLogScenes", Engine.mSceneName);
        Assert.Null(GameObject.Find("Day1Claimed"));

        Host.Click("GetButton");
        // The save is fresh, so the coin count equals the first day's reward count.
        Assert.Equal(StaticDataMgr.mInstance.rewardDataMap[1].mRewardCnt, GlobalData.GetCoin());
        Assert.NotNull(GameObject.Find("Day1Claimed"));
        Assert.Null(GameObject.Find("GetButton"));

        Host.Click("NextButton");
        Host.Run(0.2f);
        // With the reward claimed, StartButton now leads to Menu.
        Host.Click("StartButton");
        Host.Run(0.2f);
        Assert.Equal("Menu", Engine.mSceneName);
    }

    [Fact]
    public void TheStoryShowsOnTheFirstRunOnly()
    {
        TestGame.Start();
        // StartButton stays disabled while the story runs.
        Assert.False(GameObject.Find("StartButton").GetComponent<Button>().interactable);
        Assert.Equal(StaticDataMgr.mInstance.diaLogDataMap[1].mContentEN, GameObject.Find("mTalkContent").GetComponent<Text>().text);
        FinishStory();
        Assert.True(GameObject.Find("StartButton").GetComponent<Button>().interactable);

        TestGame.Start(keepSave: true);
        // With the save kept, no story is shown on the second start.
        Assert.Null(GameObject.Find("ButtonTest"));
        Assert.True(GameObject.Find("StartButton").GetComponent<Button>().interactable);
    }
}
