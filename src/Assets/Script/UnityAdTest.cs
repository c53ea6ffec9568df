/*
 * Shows the rewardedVideo placement and, when the result is Finished, adds the coin reward set in
 * StaticDataMgr; a skipped or failed view only writes a log line.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 激励广告：看完奖励金币（数量来自服务器配置）
/// </summary>
public class UnityAdTest : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that woke last is the one held here.
    /// </summary>
    public static UnityAdTest mInstance;

    void Awake()
    {
        mInstance = this;
    }

    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GlobalData.AddCoin(StaticDataMgr.mInstance.mAdReward);
        }
        else
        {
            Debug.Log("Rewarded ad not finished: " + result);
        }
    }
}
