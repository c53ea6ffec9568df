/*
 * Central controller for the game scene, reached through the static mInstance that Awake sets. It
 * keeps state GameObjects in parallel with gameStateEnumList. SwitchState hides the current state
 * object, shows the one matching the requested EGameState, and stores that state in
 * firstGameState, which other scripts read as the current state. OnEnable and SwitchState fill the
 * level-number labels. Static LoadLevelData picks sCurLevelID and sCurLevelData, which
 * Monster.LoadMonsterData reads for its scaling ratios. Start opens the Umeng level session and
 * enters firstGameState.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{ 
	public Text winPassed;
	public Text losePassed;
    public Text CurPassed; //当前关卡
	public Text gamePauseIntr; //当前暂停关卡
	public Text gamePauseIntr1; //第 当前暂停关卡 关
    public Text mAdReward;

	/// <summary>
	/// Parallel to gameStateList: entry i names the state whose object sits at index i. If a
	/// requested state is missing here, every state object stays hidden.
	/// </summary>
	public EGameState[]	gameStateEnumList;
	public GameObject[]	gameStateList;
	public EGameState	firstGameState;

    public int score; //积分
	GameObject curGameState;


	public EGameResult	gameResult;

    //关卡背景
    public GameObject[]	mBackGround;

    //player
    public PlayerData	curPlayerData;

    //怪物波数
    public int			mMonsterWaveCnt;

	// cur level prefab
	public static int sCurLevelID;
	/// <summary>
	/// Holds null, with sCurLevelID at -1, after LoadLevelData is given an unknown ID.
	/// </summary>
	public static LevelData sCurLevelData;


	public int startCoin; //初始金钱 
	/// <summary>
	/// Coin total captured by SwitchState once the result is a win, to compare with startCoin.
	/// </summary>
	public int endCoin; //结算金钱

	void Awake()
	{
        mInstance = this;
		SoundEffectMgr.mInstance.OnPlayBackMusic ("fighting");
	}

    void OnEnable()
    {
        startCoin = GlobalData.GetCoin();
		mAdReward.text = StaticDataMgr.mInstance.mAdReward.ToString();

		// Levels 1–30 show their raw ID with string 108. Other IDs such as 1005 show 5, from ID %
		// 1000, with string 125.
		if (GlobalData.GetCurLevelID() >= 1 && GlobalData.GetCurLevelID() <= 30)
		{
			CurPassed.text = GlobalData.GetCurLevelID().ToString ();
			gamePauseIntr1.text = StrMgr.Get (108);
			gamePauseIntr.text = GlobalData.GetCurLevelID().ToString ();
			mStage.text = StrMgr.Get (108);
		}
		else
		{
			CurPassed.text = (GlobalData.GetCurLevelID () % 1000).ToString();	
			gamePauseIntr1.text = StrMgr.Get (125);
			gamePauseIntr.text = (GlobalData.GetCurLevelID () % 1000).ToString();
			mStage.text = StrMgr.Get (125);
		}
    }
	public void OnClickGameReStart()
	{
        SceneManager.LoadScene("Game");
		// Resets the time scale because pausing paths such as OnShowAdsTip set it to 0, and the
		// value carries over into the reloaded scene.
		Time.timeScale = 1;
		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick");
	}
    void Start()
	{
		Umeng.Analytics.StartWithAppKeyAndChannelId (mUmengID, mChannelID);
		string levelname = "level-" + GlobalData.GetCurLevelID ().ToString ();

		Umeng.GA.StartLevel ("level-" + GlobalData.GetCurLevelID().ToString());

        // Hides every state object, and curGameState is nulled, so SwitchState has nothing to hide
        // and shows only the first state.
        for (int i = 0; i < gameStateList.Length; ++i )
			gameStateList[i].SetActive(false);
        
		curGameState = null;
		SwitchState(firstGameState);

		mFinishedText.text = StrMgr.Get (111);
		mRewardText.text = StrMgr.Get (114);
		mLoseText.text = StrMgr.Get (112);
		mGuideUpText.text = StrMgr.Get (113);
    }

	public void SetShipAni(Animator ani, GameObject obj)
	{
        if (null != ani)
        {
			shipAni = ani;
        }
		if (null != obj) 
		{
			mPlayerObj = obj;
		}
	}
		
	public void PlayShipFly()
	{
		// Invoke looks the method up by its string name after one second, so renaming ShipAway
		// would silently stop the call.
		Invoke ("ShipAway",1);
	}

	void ShipAway()
	{
		// shipAni must already have been given through SetShipAni.
		shipAni.CrossFade("guangai",0.2f);
	}

    public void ShowAd()
    {
        UnityAdTest.mInstance.ShowRewardedAd();
    }

	//获得当前等级怪物总波数
	public int GetCurPassedMonsterWaves(int levelID)
	{
		// Counts the waves that have at least one monster type with a nonzero count. For example,
		// waves holding [3,0], [0,0] and [1,2] give 2.
		int curSum = 0;

		//遍历所有波数
		for (int i = 0; i < LevelData.MaxWaveCount; ++i)
		{
			int curWavesTypeSum = 0;

			//遍历每波的怪物类型
			for (int j = 0; j < LevelData.MaxWaveMonsterTypeCnt; ++j)
			{
				//如果有，该波怪物种类++，
				if (StaticDataMgr.mInstance.levelDataMap[levelID].mWaveMonsterCnt[i, j] == 0)
				{
					continue;
				}

				++curWavesTypeSum;
			}

			//如果怪的种类不为零,该等级的怪物波数++
			if (curWavesTypeSum != 0)
			{
				++curSum;
			}
		}

		return curSum;
	}

	//得到星级
	public void SetStars(int starCount)
	{
		stars = starCount;
	}


	public void SwitchState(EGameState state)
    {
        if(curGameState != null)
            curGameState.SetActive(false);
        
		// Linear search; the first matching entry wins.
		for (int i = 0; i < gameStateEnumList.Length; ++i)
        {
			if (gameStateEnumList[i] == state)
            {
				gameStateList[i].SetActive(true);
                curGameState = gameStateList[i];
                break;
            }
        }

		if(gameResult == EGameResult.EGR_Win)
        {
            endCoin = GlobalData.GetCoin();
        }

        // firstGameState serves as the live current-state marker; Monster checks it against
        // EGS_Game before dealing damage or summoning.
        firstGameState = state;

		if (GlobalData.GetCurLevelID() >= 1 && GlobalData.GetCurLevelID() <= 30)
		{
			mPassedText.text = StrMgr.Get (108);
			mPassText.text = StrMgr.Get (108);
			winPassed.text = sCurLevelID.ToString();
			losePassed.text = sCurLevelID.ToString();
		}
		else
		{
			mPassedText.text = StrMgr.Get (125);
			mPassText.text = StrMgr.Get (125);
			winPassed.text = (GlobalData.GetCurLevelID () % 1000).ToString();	
			losePassed.text = (GlobalData.GetCurLevelID () % 1000).ToString();	
		}
        
    }

	public EGameState GetCurState()
	{
		// Requires a GameState component on the active state object and a prior SwitchState, since
		// curGameState starts null.
		return curGameState.GetComponent<GameState>().gameState;
	}

	/// <summary>
	/// Picks the level that the rest of the scene reads through the static fields; it must run
	/// before monsters load their data.
	/// </summary>
	public static void LoadLevelData(int levelID)
	{
		if(StaticDataMgr.mInstance.levelDataMap.ContainsKey(levelID))
		{
			sCurLevelID = levelID;
			sCurLevelData = StaticDataMgr.mInstance.levelDataMap[sCurLevelID];
		}
		else
		{
			sCurLevelID = -1;
			sCurLevelData = null;
			Debug.LogError("Can't find LevelData with ID:"+levelID);
		}
	}

    public void OnShowAdsTip(bool tag)
    {
        if (tag)
        {
            // Freezes gameplay while the ad tip is visible and restores normal speed when it
            // closes.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
        mAdsTip.SetActive(tag);
    }

	private string mUmengID = "YOUR_UMENG_APP_KEY";
	private string mChannelID = "IOS";

	public static GameLogic				mInstance = null;

	public int stars;

	public Text mPassedText;
	public Text mFinishedText;
	public Text mRewardText;
	public Text mLoseText;
	public Text mPassText;
	public Text mGuideUpText;
    public GameObject mAdsTip;
    public Text mStage;

	public Animator shipAni;
	public GameObject mPlayerObj;
    public bool isEnd = false;
}

//State
public class GameState : MonoBehaviour
{
	/// <summary>
	/// Frames and seconds counted from Start. Unity runs Update only while this state object is
	/// active, so both measure the time spent in the state.
	/// </summary>
	public long					updatedTimes;
	public double				stateTime;

	public EGameState			gameState;

    void Start()
	{
		updatedTimes = 0;
		stateTime = 0.0f;
    }

	//awake..start..update
	void Update()
	{
		++updatedTimes;
		stateTime += Time.deltaTime;
	}
}
