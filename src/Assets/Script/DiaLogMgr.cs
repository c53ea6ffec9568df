/*
 * Plays scripted dialog sequences tied to named game events, each at most once per save. Awake
 * subscribes DisPlayDiaLog to a fixed set of event names, and OnDestroy has to remove exactly the
 * same set. DisPlayDiaLog checks the persisted event flag, picks the matching DiaLogData entry and
 * schedules the first page. Each later OnDisPlayDiaLog call shows the current entry and follows
 * mEventTriggerNum to the next one. When the chain runs out, the next call closes the panel,
 * stores the event flag through GlobalData and marks the talk finished on GS_Game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DiaLogMgr : MonoBehaviour {
	public static DiaLogMgr mInstance;
    public DiaLogData mDiaLog;
    public Sprite[] mSprites;
    public Image mHeadImage;
    public Image mTalkFrameBack;
    public Text mTalkContent, mTalkContent2;
    public Text[] mNpcName;
    public GameObject ButtonTest;
    public GameObject[] mImage;
    public GameObject[] mArrow;
    /// <summary>
    /// Event name of the running dialog, kept so the closing branch of OnDisPlayDiaLog can store
    /// its shown flag.
    /// </summary>
    public string mEventStr = string.Empty;
    public List<DiaLogData> mDiaLogList = new List<DiaLogData>();
    /// <summary>
    /// Chooses which of the two portrait slots is active, and flips whenever the speaker changes.
    /// </summary>
    public bool mImageTag = true;
    /// <summary>
    /// Speaker of the last shown entry, compared with the next entry's speaker to decide whether
    /// the slot flips.
    /// </summary>
    public string mHeadName = string.Empty;
    // Use this for initialization
    void Start () {		
	}
    void Awake()
    {
        mInstance = this;
        EventMgr.AddEventHandler("FirstRun", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_0", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_1", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_1", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_2", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_2", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_3", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_3", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_4", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_5", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_6", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_6", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_7", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_8", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_8", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_10", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_10", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_12", DisPlayDiaLog);
        EventMgr.AddEventHandler("Game_StartLevel_15", DisPlayDiaLog);
        EventMgr.AddEventHandler("Menu_FinishedLevel_15", DisPlayDiaLog);
    }
    // Update is called once per frame
    void Update()
    {
	}
    public void DisPlayDiaLog(string param = "")
    {
        mEventStr = param;
        // A dialog already shown under this event name never replays, because the closing branch
        // of OnDisPlayDiaLog persists this flag.
        if (GlobalData.GetEventTag(mEventStr) == true) { return; }
        if ((GameLogic.mInstance != null) && (GameLogic.mInstance.firstGameState == EGameState.EGS_Game))
        {
            // Cleared here while a game is running, and set back to true only when the dialog
            // closes.
            GS_Game.mInstance.isFinishedTalk = false;
        }
        mDiaLogList.Clear();
        // Every entry with this event name overwrites mDiaLog, so the last one the loop visits
        // becomes the start of the chain. If none match, mDiaLog keeps its current value.
        foreach (KeyValuePair<int, DiaLogData> node in StaticDataMgr.mInstance.diaLogDataMap)
        {
            if (node.Value.mEventName == mEventStr)
            {
                mDiaLog = node.Value;
            }
        }

        mTalkContent.text = string.Empty;
        mTalkContent2.text = string.Empty;
        ButtonTest.SetActive(true);
        // The first page appears after 0.6 seconds. Invoke finds the method by its name string, so
        // renaming OnDisPlayDiaLogDelay would stop this without any compile error.
        Invoke("OnDisPlayDiaLogDelay", 0.6f);
        SoundEffectMgr.mInstance.OnPlaySoundEffect("MessageReceive");
        // Disabled so the player can't advance before the first page shows; OnDisPlayDiaLog
        // re-enables it one second after each page.
        ButtonTest.GetComponent<Button>().interactable = false;
    }
    private void OnDisPlayDiaLogDelay()
    {
        OnDisPlayDiaLog();
    }
    private void SwitchImage(bool tag)
    {
        mImage[0].SetActive(!tag);
        mImage[1].SetActive(tag);
    }
    public void OnDisPlayDiaLogSound()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
    }
    /// <summary>
    /// Advances the dialog one step per call. With an entry pending it shows that entry and moves
    /// mDiaLog to its successor; with none pending it closes the dialog.
    /// </summary>
    public void OnDisPlayDiaLog()
    {
        if (mDiaLog != null)
        {
            ButtonTest.GetComponent<Button>().interactable = false;
            // Locks the button for one second after each page, so a second click within that
            // second can't advance again.
            Invoke("OnButtonEnable", 1.0f);
            ButtonTest.SetActive(true);
            if (string.Empty != mDiaLog.mHeadName)
            {
                // Worked example: speakers A, A, B, starting with mImageTag true and no previous
                // speaker, flip the tag to false, keep it, then flip it to true. A therefore shows
                // in mImage[0] and B in mImage[1].
                if (mHeadName != mDiaLog.mHeadName) { mImageTag = !mImageTag; }
                mHeadName = mDiaLog.mHeadName;
                SwitchImage(mImageTag);
            }
            else
            {
                // An entry with no speaker resets the alternation and shows slot 0.
                mImageTag = true;
                SwitchImage(false);
            }
            
            // Portraits stay hidden unless a sprite in mSprites is named exactly like the speaker.
            // If several sprites match, the last one wins.
            mImage[0].GetComponent<Image>().enabled = false;
            mImage[1].GetComponent<Image>().enabled = false;
            foreach (Sprite node in mSprites)
            {
                if (node.name == mDiaLog.mHeadName)
                {
                    mImage[0].GetComponent<Image>().enabled = true;
                    mImage[1].GetComponent<Image>().enabled = true;
                    mImage[0].GetComponent<Image>().sprite = node;
                    mImage[1].GetComponent<Image>().sprite = node;
                }

            }
            // Any language other than ELT_CN falls back to the English fields.
            if (StrMgr.language == ELanType.ELT_CN)
            {
                mTalkContent.text = mDiaLog.mContentCN;
                mTalkContent2.text = mDiaLog.mContentCN;
                mNpcName[0].text = mDiaLog.mPlayerNameCN;
                mNpcName[1].text = mDiaLog.mPlayerNameCN;
            }
            else
            {
                mTalkContent.text = mDiaLog.mContentEN;
                mTalkContent2.text = mDiaLog.mContentEN;
                mNpcName[0].text = mDiaLog.mPlayerNameEN;
                mNpcName[1].text = mDiaLog.mPlayerNameEN;
            }

            // mEventTriggerNum is the key of the next entry in diaLogDataMap, and zero ends the
            // chain, so the arrows show only when another page follows.
            if (mDiaLog.mEventTriggerNum != 0)
            {
                mArrow[0].SetActive(true);
                mArrow[1].SetActive(true);
                mDiaLog = StaticDataMgr.mInstance.diaLogDataMap[mDiaLog.mEventTriggerNum];
            }
            else
            {
                mArrow[0].SetActive(false);
                mArrow[1].SetActive(false);
                mDiaLog = null;
            }
        }

        else
        {
            mArrow[0].SetActive(false);
            mArrow[1].SetActive(false);
            // Cleared so that the first speaker of the next dialog counts as a change and flips
            // the slot.
            mHeadName = string.Empty;
            // Persists the shown flag, which makes DisPlayDiaLog skip this event from now on.
            GlobalData.SetEventTag(mEventStr);
            ButtonTest.SetActive(false);
            if (mEventStr == "FirstRun")
            {
                StartMgr.mInstance.UnActive(true);
            }
            if ((GameLogic.mInstance != null) && (GameLogic.mInstance.firstGameState == EGameState.EGS_Game))
            {
                GS_Game.mInstance.isFinishedTalk = true;
            }
            mImage[0].SetActive(false);
            mImage[1].SetActive(false);
        }
    }
    /// <summary>
    /// Called by name from Invoke one second after each page.
    /// </summary>
    private void OnButtonEnable(){ ButtonTest.GetComponent<Button>().interactable = true;}

    void OnDestroy()
    {
        // Must mirror the list in Awake; an entry added there but not here stays subscribed after
        // this object is destroyed.
        EventMgr.RemoveEventHandler("FirstRun", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_0", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_1", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_1", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_2", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_2", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_3", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_3", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_4", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_5", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_6", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_6", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_7", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_8", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_8", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_10", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_10", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_12", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Game_StartLevel_15", DisPlayDiaLog);
        EventMgr.RemoveEventHandler("Menu_FinishedLevel_15", DisPlayDiaLog);
    }
}
