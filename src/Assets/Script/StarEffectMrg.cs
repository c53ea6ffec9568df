/*
 * Plays the end-of-level result screen: on enable it schedules the talk frame, and on a win
 * reveals stars one at a time, grants the level's coins and counts the coin text up once every
 * star is shown. StarEffectAni and StarEffectShow call each other through Invoke until CurStar
 * reaches GameLogic.mInstance.stars.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通关星星效果管理器
/// </summary>
public class StarEffectMrg : MonoBehaviour
{
    public GameObject[] stars;
    public Text CoinText;
    public Text DemText;
    public int CurStar;
    public int GetCoin;
    public bool isCnt;
    public int times;
    public int left;
    public int Coins;
    public GameObject TalkFrame;
    public Text mTalk;
    public Text mTalk1;
    public GameObject[] getPower;
    public bool isFrist = true;

	// Use this for initialization
	void Start () 
    {
	}

    void OnEnable()
    {
        CurStar = 0;
        if (GameLogic.mInstance.gameResult == EGameResult.EGR_Win)
        {
            Invoke("TalkFrameShow", 2.3f);
        }
        else
        {
            Invoke("TalkFrameShow", 1.7f);
        }
        StarEffectAni();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (CurStar >= GameLogic.mInstance.stars && times < GetCoin)
        {
            times += left;
        }

        if (times >= GetCoin)
        {
            times = GetCoin;
        }

        CoinText.text = times.ToString();
	}

    void TalkFrameShow()
    {
        TalkFrame.SetActive(true);

        if (GameLogic.mInstance.gameResult == EGameResult.EGR_Win)
        {
            mTalk.text = StrMgr.Get(122);
        }
        else
        {
            mTalk.text = StrMgr.Get(123);
        }
        mTalk1.text = StrMgr.Get(124);
    }

    public void StarEffectAni()
    {
        if (GameLogic.mInstance.gameResult != EGameResult.EGR_Win)
        {
            return;
        }
        if (CurStar == 0)
        {
            if (GlobalData.GetLevelPassedTag(GlobalData.GetCurLevelID()))
            {
                // A replayed level pays half: mCoinAwards 300 gives 150 coins, added at once while
                // the counter animates.
                GetCoin = GameLogic.sCurLevelData.mCoinAwards / 2;
            }
            else
            {
                GetCoin = GameLogic.sCurLevelData.mCoinAwards;
            }
            // Per-frame counter step, at least 1: 150 coins count up by 3 over 50 frames, 40 coins
            // by 1 over 40 frames.
            left = Mathf.Max(1, GetCoin / 50);
            GlobalData.AddCoin(GetCoin);

            // The first star waits 1.45 s; each later one follows 0.15 s after the previous.
            Invoke("StarEffectShow", 1.45f);
        }
        else
        {
            Invoke("StarEffectShow", 0.15f);
        }

        if (GlobalData.GetCurLevelID() >= 20)
        {
            // Recomputed after each star, so on levels 20 and up the final state shows getPower[1]
            // only when three stars were earned.
            if (CurStar == 3)
            {
                getPower[0].SetActive(false);
                getPower[1].SetActive(true);
            }
            else if (CurStar != 3)
            {
                getPower[0].SetActive(true);
                getPower[1].SetActive(false);
            }
        }
    }
    void StarEffectShow()
    {   
        if (CurStar < GameLogic.mInstance.stars)
        {
            stars[CurStar].SetActive(true);
            CurStar++;
            StarEffectAni();
        }
    }
}
