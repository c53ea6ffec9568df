/*
 * Disables the start button on a first run (no "FirstRun" tag) and fires the "FirstRun" event; a
 * click then loads the reward scene or the Menu, depending on today's reward tag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 开始界面：首次运行播放剧情（剧情结束前开始按钮不可用），
/// 开始按钮今天未领奖励时进入每日奖励，否则进入菜单
/// </summary>
public class StartMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is assigned before any Start in the scene runs.
    /// </summary>
    public static StartMgr mInstance;

    public Button mStartButton;

    void Awake()
    {
        mInstance = this;
    }

    void Start()
    {
        // 首次运行：剧情（DiaLogMgr）结束前开始按钮不可用
        if (!GlobalData.GetEventTag("FirstRun"))
        {
            UnActive(false);
            EventMgr.FireEvent("FirstRun", "FirstRun");
        }
    }

    public void UnActive(bool tag)
    {
        mStartButton.interactable = tag;
    }

    public void OnStartClick()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");

        int tagYear = TimeMgr.mInstance.mTime.Year;
        int tagMonth = TimeMgr.mInstance.mTime.Month;
        int tagDay = TimeMgr.mInstance.mTime.Day;
        // The day key joins year, two-digit month and two-digit day, so month 3, day 5 ends in
        // "0305".
        if (!GlobalData.GetCurDayRewardTag(tagYear.ToString() + tagMonth.ToString("00") + tagDay.ToString("00")))
        {
            SceneManager.LoadScene("DiaLogScenes");
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
