/*
 * Drives the menu scene. It owns a StateMachine filled with four inspector-assigned states and
 * forwards per-frame updates and button clicks to it. It keeps the coin and money labels in sync
 * through the CoinChanged and MoneyChanged events. When a level is selected, the choice goes to
 * the main state and the level id is then saved in GlobalData.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuMgr : MonoBehaviour
{
    public static MenuMgr mInstance;
    public StateMachine mStateMachine = new StateMachine();
    public MenuState_Main stateMain;
    public MenuState_Player statePlayer;
    public MenuState_Detail stateDetail;
    public MenuState_Level stateLevel;
    public static int mCurShowPlayerID = 1;
    public static int mCurShowWeaponID = 0;
    public static int mCurShowWeaponIDBuf;
    public static string mCurShowWeaponName = string.Empty;
    public int mCurLevel = 1;
    public Text coinsCntText;
    public Text moneyCntText;
    public void Awake()
    {
        mInstance = this;
        // Ship power for ids 1001 to 1003 is zeroed each time this menu wakes.
        GlobalData.SetShipPower(1001, 0);
        GlobalData.SetShipPower(1002, 0);
        GlobalData.SetShipPower(1003, 0);
    }
    public void ChoseEffect()
    {

    }

    // Use this for initialization
    void Start()
    {
        mStateMachine.AddState(stateMain);
        mStateMachine.AddState(statePlayer);
        mStateMachine.AddState(stateDetail);
        mStateMachine.AddState(stateLevel);
        // All states must be added before the machine starts on the main state's name.
        mStateMachine.StartMachine(stateMain.mStateName);
        // Draws the labels once here, since the events only fire on later changes.
        UpdateMoney();
        EventMgr.AddEventHandler("CoinChanged", UpdateMoney);
        EventMgr.AddEventHandler("MoneyChanged", UpdateMoney);
    }
    void OnDestroy()
    {
        EventMgr.RemoveEventHandler("CoinChanged", UpdateMoney);
        EventMgr.RemoveEventHandler("MoneyChanged", UpdateMoney);
        mStateMachine.StopMachine();
    }
    // Update is called once per frame
    void Update()
    {
        mStateMachine.Update();
    }

    /// <summary>
    /// 暂时用来增加金钱！
    /// 待开始界面做好了以后可以废弃！
    /// </summary>
    public void OnClickCoin()
    {
        // Grants 20000 coins per click, which also fires CoinChanged and refreshes the labels.
        GlobalData.AddCoin(20000);
    }
    public void OnButtonForCurState(string param)
    {
        mStateMachine.OnButtonClicked(param);
    }
    public void OnSelectLevel(int levelID)
    {
        stateMain.OnSelectLevel(levelID);
        GlobalData.SetCurLevelID(levelID);
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
    }
    /// <summary>
    /// The string parameter exists only to match the EventMgr handler signature and is ignored.
    /// </summary>
    public void UpdateMoney(string param = "")
    {
        coinsCntText.text = GlobalData.GetCoin().ToString();
        moneyCntText.text = GlobalData.GetMoney().ToString();
    }
    public void OnShowAd()
    {
        UnityAdTest.mInstance.ShowRewardedAd();
    }
}
