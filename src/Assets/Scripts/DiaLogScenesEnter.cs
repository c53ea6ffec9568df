/*
 * Daily-reward dialog: shows which days of the reward cycle are already claimed, lets the player
 * claim today's coins, then returns to the Start scene. Start fills the reward slots from the
 * stored claim count. OnClickGetReward stamps today's date, pays the next day's coins, advances
 * the count, redraws the slots and swaps the claim button for the continue button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DiaLogScenesEnter : MonoBehaviour {

	public DailyReward[] mDailyReward;

	public GameObject mGetButton;

	public GameObject mGoNextButton;

	public Text mTalk;

	public Text mLeader;

	public AudioSource mAudioSource;

	public AudioClip[] mAudioClips;

	/// <summary>
	/// Makes sure an AudioSource exists and sets it fully 2D with spatialBlend 0.
	/// </summary>
	void Awake(){
		if (null == gameObject.GetComponent<AudioSource> ()) {
			gameObject.AddComponent<AudioSource> ();
		}
		mAudioSource = gameObject.GetComponent<AudioSource> ();
		mAudioSource.spatialBlend = 0;
		mAudioSource.playOnAwake = false;

		mLeader.text = StrMgr.Get (127);
	}

	/// <summary>
	/// The clip is selected even when sound effects are off; only playback is skipped. An unknown
	/// name leaves the previous clip in place.
	/// </summary>
	public void OnPlaySound(string name){
		foreach (AudioClip ac in mAudioClips) {
			if (ac.name == name) {
				mAudioSource.clip = ac;
				break;
			}
		}
		if (!SoundEffectMgr.mInstance.isSoundEffectTag) {
			return;
		}
		mAudioSource.Play ();
	}

	// Use this for initialization
	void Start () {

		OnShowEveryDayReward ();

		mTalk.text = StrMgr.Get (119);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnShowEveryDayReward(){
		int tagRewardCnt = GlobalData.GetDayRewardCnt ();
		// Claimed days wrap modulo RewardDayCnt. With 7 days and a count of 9, slots 0 and 1 show
		// as claimed. Reward table keys start at 1, hence i+1.
		for(int i =0;i<GlobalData.RewardDayCnt;i++){
			if(i < tagRewardCnt%GlobalData.RewardDayCnt){
				mDailyReward[i].ShowReward( StaticDataMgr.mInstance.rewardDataMap[i+1].mID, StaticDataMgr.mInstance.rewardDataMap[i+1].mRewardCnt ,true);

			}else{
				mDailyReward[i].ShowReward( StaticDataMgr.mInstance.rewardDataMap[i+1].mID, StaticDataMgr.mInstance.rewardDataMap[i+1].mRewardCnt ,false);
			}
		}
	}

	public void OnClickGetReward(){
		int tagYear = TimeMgr.mInstance.mTime.Year;
		int tagMonth = TimeMgr.mInstance.mTime.Month;
		int tagDay = TimeMgr.mInstance.mTime.Day;
		GlobalData.SetCurDayRewardTag (tagYear.ToString () + tagMonth.ToString ("00") + tagDay.ToString ("00"));
		// The reward is read before the count is advanced, so with a count of 0 table entry 1 is
		// paid.
		GlobalData.AddCoin (StaticDataMgr.mInstance.rewardDataMap [GlobalData.GetDayRewardCnt () % GlobalData.RewardDayCnt + 1].mRewardCnt);
		GlobalData.SetDayRewardCnt ();
		OnShowEveryDayReward ();
		mGetButton.SetActive (false);
		mGoNextButton.SetActive (true);

		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick1");
		// After advancing, a count that is a multiple of RewardDayCnt means the cycle's last day
		// was just claimed, which plays Reward2.
		if (GlobalData.GetDayRewardCnt () % GlobalData.RewardDayCnt != 0) {
			OnPlaySound ("Reward1");
		} else {
			OnPlaySound ("Reward2");
		}
	}

	public void OnClickGoNext(){
		SceneManager.LoadScene ("Start");

		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick");
	}
}
