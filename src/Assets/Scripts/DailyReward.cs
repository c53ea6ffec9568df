/*
 * Shows one day's number and coin count, and turns the claimed tag on or off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日奖励中的一天：金币数与是否已领取
/// </summary>
public class DailyReward : MonoBehaviour
{
    public Text mDayText;
    public Text mCoinText;
    public GameObject mClaimedTag;

    public void ShowReward(int rewardID, int coinCnt, bool claimed)
    {
        mDayText.text = rewardID.ToString();
        mCoinText.text = coinCnt.ToString();
        mClaimedTag.SetActive(claimed);
    }
}
