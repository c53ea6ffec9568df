// The host's Start and daily reward ("DiaLogScenes") scenes, and the parts that several scenes share:
// the sound managers and the story dialog.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Each name is loaded from Sound/&lt;name&gt; under Resources, and MakeSoundEffectMgr hands
    /// each scene's manager the whole list in this order.
    /// </summary>
    static readonly string[] SoundEffects = { "ButtonClick", "ButtonClick1", "ClickEnterGame", "EquipWeapon", "HitGround", "MessageReceive",
        "Pay1", "Reload", "UnequipWeapon", "UnlockCharactor", "WeaponUpgrade", "BackMusic1", "fighting" };

    public static AudioClip[] Clips(params string[] names)
    {
        // Resources.Load returns null for a clip it cannot find, so a misspelled name leaves a
        // null entry at its place rather than shortening the array.
        return names.Select(n => Resources.Load<AudioClip>("Sound/" + n)).ToArray();
    }

    public static SoundEffectMgr MakeSoundEffectMgr(Transform root)
    {
        SoundEffectMgr s = Make<SoundEffectMgr>("SoundEffectMgr", root);
        s.mSounds = Clips(SoundEffects);
        return s;
    }

    // DiaLogMgr with its talk frame: the ButtonTest panel holds the lines and steps through the story.
    public static DiaLogMgr MakeDiaLog(Transform root)
    {
        DiaLogMgr d = Make<DiaLogMgr>("DiaLogMgr", root);
        // Collects each distinct non-empty head name from the dialog table and loads Head/<name>,
        // so StaticDataMgr.mInstance and its diaLogDataMap must be set up before this is called.
        d.mSprites = StaticDataMgr.mInstance.diaLogDataMap.Values.Select(x => x.mHeadName).Where(n => n != string.Empty).Distinct()
            .Select(n => Resources.Load<Sprite>("Head/" + n)).ToArray();
        // One click on the panel plays the line's sound first, then shows the line.
        Transform panel = MakeButton("ButtonTest", d.transform, () => { d.OnDisPlayDiaLogSound(); d.OnDisPlayDiaLog(); }).transform;
        d.ButtonTest = panel.gameObject;
        d.mNpcName = new[] { Make<Text>("NpcName", panel), Make<Text>("NpcName2", panel) };
        d.mImage = new[] { Make<Image>("Head", panel).gameObject, Make<Image>("Head2", panel).gameObject };
        d.mArrow = new[] { Make("Arrow", panel, true), Make("Arrow2", panel, true) };
        Blank(d, panel);
        // The second speaker's text and name start disabled and the panel starts inactive, so only
        // the first speaker's slots are on when the panel is later shown.
        d.mTalkContent2.enabled = false;
        d.mNpcName[1].enabled = false;
        d.ButtonTest.SetActive(false);
        return d;
    }

    static void BuildStart()
    {
        GameObject root = Make("StartCanvas");
        MakeSoundEffectMgr(root.transform);
        StartMgr start = Make<StartMgr>("StartMgr", root.transform);
        // The start button calls StartMgr.OnStartClick directly rather than going through a state
        // machine.
        start.mStartButton = MakeButton("StartButton", root.transform, start.OnStartClick);
        MakeDiaLog(root.transform);
        root.SetActive(true);
    }

    static void BuildDailyReward()
    {
        GameObject root = Make("DiaLogScenes");
        MakeSoundEffectMgr(root.transform);
        DiaLogScenesEnter enter = Make<DiaLogScenesEnter>("DiaLogScenesEnter", root.transform);
        enter.mAudioClips = Clips("Reward1", "Reward2");
        // Three days, named Day1 to Day3, each with its day text, coin text and a claimed tag as
        // children.
        enter.mDailyReward = new DailyReward[3];
        for (int i = 0; i < 3; i++)
        {
            DailyReward day = enter.mDailyReward[i] = Make<DailyReward>("Day" + (i + 1), root.transform);
            day.mDayText = Make<Text>("Day" + (i + 1) + "Text", day.transform);
            day.mCoinText = Make<Text>("Day" + (i + 1) + "Coins", day.transform);
            Text claimed = Make<Text>("Day" + (i + 1) + "Claimed", day.transform);
            claimed.text = "claimed";
            day.mClaimedTag = claimed.gameObject;
        }
        enter.mGetButton = MakeButton("GetButton", root.transform, enter.OnClickGetReward).gameObject;
        enter.mGoNextButton = MakeButton("NextButton", root.transform, enter.OnClickGoNext).gameObject;
        // Only the Get button is visible at first; Next starts hidden.
        enter.mGoNextButton.SetActive(false);
        Blank(enter, root.transform);
        root.SetActive(true);
    }
}
