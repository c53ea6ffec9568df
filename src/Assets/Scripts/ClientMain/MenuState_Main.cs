/*
 * Runs the main menu: browsing characters, a loadout row of ship, grenade and gun icons, an
 * upgrade panel, ammunition and ship power purchases, an item shop and a world map for choosing
 * levels. OnEnter sets the labels, reads the animators, builds the character view and loadout from
 * the StaticDataMgr tables and GlobalData save values, then lays out the map and wires the icon
 * press handlers. Opening a weapon goes through WeaponStrengthLoad or SwitchWeaponStrengthLoad
 * into WeaponIconLoad, which sets the shared fields weaponType, weaponDataBuf and weaponCurIDS.
 * OnClickLevelUp, OnClickBullentCntAdd, WeaponStarShow and the equip toggle all read those three
 * fields, so a weapon must be loaded before they run. A press on an icon is timed by Update
 * through mTime and isPointDown: a release before mBuyCD opens the panel, and a later release buys
 * ammunition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MenuState_Main : BaseState
{
    /// <summary>
    /// Category of the weapon in the upgrade panel. WeaponIconLoad and SwitchWeaponStrengthLoad
    /// derive it from the ID ranges in GlobalData. WeaponStarShow, OnClickLevelUp,
    /// OnClickBullentCntAdd and UpdateWeaponSelectionState branch on it, so it must match
    /// weaponCurIDS before they run.
    /// </summary>
    public enum WeaponType
    {
        Starship_Type = 0,
        Grenade_Type,
        Gun_Type,
    }
    public enum TweenType
    {
        Move_Change = 0,
        Size_Change,
    }
    #region Members

    public Text mTitle1;
    public Text mTitle2;
    public Text mPowerText;
    public Text mHPText;

    /// <summary>
    /// Category of the weapon in focus. Every panel handler shares it, and each weapon load
    /// overwrites it.
    /// </summary>
    public WeaponType weaponType = WeaponType.Gun_Type;
    /// <summary>
    /// Entries for the special levels. MgrSpecialPassed unlocks a prefix of this array and reads
    /// their stars under level IDs starting at 1001.
    /// </summary>
    public GameObject[] mSpecialPassed;
    /// <summary>
    /// Three item entries: index 0 to 2 matches the item1 to item3 tags and item IDs 1 to 3.
    /// OnEnter shows each one only when its lock tag at the current map position is nonzero.
    /// </summary>
    public GameObject[] itemList;
    public GameObject[] itemDetailList;

    /// <summary>
    /// Lock overlays for the gun slots, index-aligned with weaponIconList. Their active state is
    /// both what the player sees and the gate that OnClickWeaponIcon checks before opening a slot.
    /// </summary>
    public GameObject[] weaponSignLock;
    /// <summary>
    /// Upgrade badges. Index 0 belongs to the grenade, 1 to the ship and i + 2 to gun slot i, so
    /// the array needs mWeaponID.Length + 2 entries. Each badge's parent carries the MenuWeaponIcon
    /// whose levelInfo UpdataWeaponUpTag toggles.
    /// </summary>
    public GameObject[] weaponUpTagList;
    public GameObject grenadeSignLock;
    public GameObject shipSignLock;

    /// <summary>
    /// Ammunition purchase panel. Its fourth child (GetChild(3)) gets the same press, release and
    /// click handlers as the weapon icons, and those handlers then branch on whether the upgrade
    /// panel is open.
    /// </summary>
    public GameObject gunChargePower;

    /// <summary>
    /// Ship power pips on the loadout row. LoadWeaponData activates the first GetShipPower entries
    /// and hides the rest up to index 9, so ten entries are expected.
    /// </summary>
    public Image[] shipPowers;

    public GameObject mTipShow;
    public GameObject playerDetail;
    public GameObject playerButtons;
    public GameObject playerOutPoint;
    public GameObject playerInPoint;

    public GameObject weaponDetail;
    public GameObject weaponOutPoint;
    public GameObject weaponInPoint;

    public GameObject playerPrefab;
    public GameObject backGroundPrefab;
    public GameObject PlayerStage;
    /// <summary>
    /// Regular level entries, index i for level i + 1. OnLoadWorldMap addresses indices up to
    /// levelMaxCnt - 1, so the array must be at least that long.
    /// </summary>
    public GameObject[] chosedPassed;

    public GameObject mStarsRoot;
    public Animator backGroundEffect;
    public Animator canvasRootAni;
    public GameObject worldBigMap;
    public GameObject backPlane;
    /// <summary>
    /// Upgrade panel root. Its active state tells the press handlers whether a press targets a
    /// loadout icon (panel closed) or the charge button (panel open).
    /// </summary>
    public GameObject weaponLevelUp;
    public TweenType tweenType = TweenType.Move_Change;

    public Button backButton;

    /// <summary>
    /// The two panel views. gunObj is used for guns and grenades, shipObj for ships. OnClick and
    /// OnClickDown test gunObj to tell which view is showing.
    /// </summary>
    public GameObject shipObj;
    public GameObject gunObj;

    public GameObject shipPower;
    public GameObject grenadePower;
    public GameObject gunPower;

    public Image weaponPlayerIcon;
    public Image weaponShowIcon;


    public Text shipLevelChosed;
    public GameObject weaponFight;
    public GameObject weaponSheet;
    public GameObject weaponPower;

    public GameObject weaponChargePower;

    /// <summary>
    /// Ten stars per stat row. WeaponStarShow gives starValueSprite[0] to the first level-many
    /// stars and starValueSprite[1] to the rest.
    /// </summary>
    public Image[] weaponFightStar;
    public Image[] weaponSheetStar;
    public Image[] weaponPowerStar;

    /// <summary>
    /// Ship power pips in the upgrade panel. The up and down rows are always drawn together, and
    /// ten entries of each are indexed.
    /// </summary>
    public Image[] starShipPowerUp;
    public Image[] starShipPowerDown;

    public Text weaponFightCase;
    public Text weaponSheetCase;
    public Text weaponPowerCase;
    public Text bullentAddCase;

    public Text weaponSheetType;
    public Text weaponNameText;
    public Text weaponIntrText;
    public Text weaponEquiped;
    public Text curBullentCnt;
    public GameObject curBullentCntMax;
    public Text maxBullentCnt;
    public Text curClipVolume;
    public Text grenadeCnt;
    public Text maxGrenadeCnt;
    public Text starShipPower;

    public Text curBullentCntChosed;
    public Image curBullentCntChosedProgress;
    public Text curStarPowerChosed;

    /// <summary>
    /// Two sprites: index 0 for stars below the current level, index 1 for the remaining stars.
    /// </summary>
    public Sprite[] starValueSprite;

    public Text weaponLevelChosed;
    public Image weaponChosed;
    public Image starShipChosed;

    public Text weaponLevelText;
    public Text weaponLevelTextD;

    /// <summary>
    /// Count of regular levels on the map. Entries from the current map position up to this count
    /// are locked.
    /// </summary>
    public int levelMaxCnt = 30;

    public Button leftWeaponButton;
    public Button rightWeaponButton;

    public GameObject fightLevelUp;
    public GameObject fightLevelMax;
    public GameObject sheetLevelUp;
    public GameObject sheetLevelMax;
    public GameObject powerLevelUp;
    public GameObject powerLevelMax;
    public GameObject bullentClipAdd;

    public GameObject CanvasRoot;

    /// <summary>
    /// Static data of the weapon in focus. WeaponIconLoad and SwitchWeaponStrengthLoad set it, and
    /// OnClickWeaponIconAddBullent replaces it with the held icon's data. After a long press on a
    /// loadout icon it can therefore belong to a different weapon than weaponCurIDS.
    /// </summary>
    public WeaponData weaponDataBuf = null;
    public PlayerData playerDataBuf = null;
    /// <summary>
    /// ID of the weapon the panel shows; only WeaponIconLoad sets it. It keys every GlobalData
    /// level, bullet and power read or write in the panel handlers.
    /// </summary>
    private int weaponCurIDS = 0;

    /// <summary>
    /// False while UpdateWeaponSelectionState writes selectionSign.isOn. During that time
    /// OnSelectSignClicked returns early rather than equipping or unequipping in response to a
    /// change made by code.
    /// </summary>
    public bool mLoadDataDone = false;
    public Toggle selectionSign = null;
    public GameObject selectionLuck = null;
    public Text playerName = null;
    public Text playerDesc = null;
    public Image[] playerFightValueImgList = null;
    /// <summary>
    /// LoadPlayerData uses these only when there are exactly three sprites: index 2 for a fully
    /// reached slot, 1 for a half-reached one, 0 otherwise.
    /// </summary>
    public Sprite[] fightValueSprites = null;
    public Text playerHPText = null;
    public SpriteRenderer playerBigImg = null;
    public Button enterGameButton = null;
    public Button unlockPlayerButton = null;
    public Text unlockPlayerPriceText = null;
    public Button leftPlayerButton = null;
    public Button rightPlayerButton = null;
    public MenuWeaponIcon starShipIcon = null;
    public MenuWeaponIcon grenadeIcon = null;
    public MenuWeaponIcon[] weaponIconList = null;
    public GameObject[] weaponChosedList = null;
    /// <summary>
    /// Rebuilt from weaponIconList by InitAddButtonListerner. A list index equals its icon index,
    /// which OnClickUp passes to OnClickWeaponIcon. Buttons are matched by GameObject name, so icon
    /// names need to differ.
    /// </summary>
    public List<GameObject> mButtonLists = new List<GameObject>();
    /// <summary>
    /// Hold threshold in seconds. Releasing an icon sooner opens its panel, and releasing later
    /// buys ammunition. With 0.5, a 0.3 s tap opens the panel and a 0.8 s press buys.
    /// </summary>
    public float mBuyCD = 0.5f;

    /// <summary>
    /// Upper bound for SwitchPlayerRight and the right button. It is read from the player table
    /// size at construction, which treats player IDs as running from 1 to this count.
    /// </summary>
    int mPlayerCount = 0;
    int mWeaponCount = 0;
    public Text[] itemName;
    public Text[] itemDetail;
    public Text[] itemCnt;
    public Text[] itemPrice;

    public GameObject itemPlane;
    public Animator itemPlaneAni;
    public GameObject shipTag;

    /// <summary>
    /// Unlocked ship, grenade and guns of the current player, in that order. GetUnLockWeapon
    /// rebuilds it, and the weapon left and right switches walk it.
    /// </summary>
    public List<WeaponData> mUnLockWeaponName = new List<WeaponData>();

    /// <summary>
    /// IDs of the shown player's grenade and ship. LoadWeaponData sets them, and
    /// IsWeaponListBulletFull skips them in its ammunition check.
    /// </summary>
    public int mGrenaderID = 0;
    public int mShipID = 0;
    /// <summary>
    /// Gun IDs of the shown player's slots. LoadWeaponData writes them and UpdataWeaponUpTag reads
    /// them. The array needs at least as many entries as the slots loaded.
    /// </summary>
    public int[] mWeaponID;

    /// <summary>
    /// Press duration in seconds. It is reset on press and grows in Update while isPointDown holds.
    /// </summary>
    public float mTime = 0.0f;
    public bool isPointDown = false;

    public Text mFightPower = null;
    public Text mStartPower = null;
    public Text mCD;
    public Text mGrenadeCnt;
    public Text mBulletCnt;
    public Text mBulletMaxCnt;
    public Text mLevelShow;

    #endregion
    /// <summary>
    /// Reads the player table during construction, so StaticDataMgr must be loaded before this
    /// state is created.
    /// </summary>
    public MenuState_Main() : base("MenuState_Main") 
    {
        mPlayerCount = StaticDataMgr.mInstance.playerDataMap.Count;
        mWeaponCount = 5;
    }

    /// <summary>
    /// This handler is tied to the object's lifetime and removed in OnDestroy, unlike the handlers
    /// registered for each visit in OnEnter.
    /// </summary>
    void Start()
    {
        EventMgr.AddEventHandler("WeaponSelectionChanged", UpdateWeaponSelectionState);
    }

    public void OnEnable()
    {
    }

    /// <summary>
    /// Handler for the OnShowTip event, registered in OnEnter. It forwards the message text to the
    /// TipsShow component on mTipShow.
    /// </summary>
    public void OnShowTip(string param = "")
    {
        mTipShow.GetComponent<TipsShow>().ShowTip(param);
    }

    /// <summary>
    /// Styles each gun icon from its paired toggle: index i of weaponChosedList controls
    /// weaponIconList[i]. Toggled-on icons are drawn at full scale in white, others at 0.95 scale
    /// in gray, including the icon's first child image.
    /// </summary>
    public void FindChosedWeapon()
    {
        for (int i = 0; i < weaponChosedList.Length; ++i)
        {
            if (weaponChosedList[i].GetComponent<Toggle>().isOn)
            {
                weaponIconList[i].transform.localScale = new Vector3(1f, 1f, 1f);
                weaponIconList[i].GetComponent<Image>().color = Color.white;
                weaponIconList[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
            else
            {
                weaponIconList[i].transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                weaponIconList[i].GetComponent<Image>().color = Color.gray;
                weaponIconList[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
            }
            
        }
    }
    void OnDestroy()
    {
        EventMgr.RemoveEventHandler("WeaponSelectionChanged", UpdateWeaponSelectionState);
    }

    /// <summary>
    /// Only the timer lives here. OnClickDown starts it and OnClickUp compares it with mBuyCD.
    /// </summary>
    public override void Update()
    {
        if (isPointDown)
        {
            mTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Returns false for every source state.
    /// </summary>
    public override bool CanEnter(string fromStateName)
    {
        return false;
    }

    /// <summary>
    /// Fills the static labels from StrMgr by string ID. The two stat labels get a trailing colon.
    /// </summary>
    private void InitText()
    {
        mTitle1.text = StrMgr.Get(89);
        mTitle2.text = StrMgr.Get(107);
        mFightPower.text = StrMgr.Get(91);
        mStartPower.text = StrMgr.Get(99);
        mCD.text = StrMgr.Get(103);
        mGrenadeCnt.text = StrMgr.Get(104);
        mBulletCnt.text = StrMgr.Get(94);
        mBulletMaxCnt.text = StrMgr.Get(95);
        mLevelShow.text = StrMgr.Get(90);

        mPowerText.text = StrMgr.Get(128) + ":";
        mHPText.text = StrMgr.Get(129) + ":";
    }

    /// <summary>
    /// Labels come first, then the animators that OnClickEquip, OnClickItem and OnClickMap drive,
    /// then the loadout and map. After those come the handlers for this visit (removed again in
    /// OnExit), the level event and the icon handlers.
    /// </summary>
    public override void OnEnter()
    {
        InitText();

        SoundEffectMgr.mInstance.OnPlayBackMusic("BackMusic1");
        // These three animator fields are read again from their objects on every entry, replacing
        // whatever the inspector held.
        backGroundEffect = backGroundPrefab.GetComponent<Animator>();
        canvasRootAni = CanvasRoot.GetComponent<Animator>();
        itemPlaneAni = itemPlane.GetComponent<Animator>();
        LoadUIData();
        OnLoadWorldMap();
        // Clears tip flag 115 so that OnClickMap's not-full-ammunition warning can show once again
        // during this visit.
        GlobalData.SetTipTag(115, false);
        EventMgr.AddEventHandler("SwitchPlayerLeft", SwitchPlayerLeft);
        EventMgr.AddEventHandler("SwitchPlayerRight", SwitchPlayerRight);
        EventMgr.AddEventHandler("PlayerUnLock", LoadWeaponData);
        EventMgr.AddEventHandler("OnShowTip", OnShowTip);
        // Fires the finished-level event for the current map position. EnentTrigger decides which
        // positions qualify.
        EnentTrigger(GlobalData.GetWorldMapPos());

        // Handlers are wired after LoadUIData has loaded the icons. FindChosedWeapon then styles
        // the icons from their toggles.
        InitAddButtonListerner();
        FindChosedWeapon();
        // Items 1 to 3 are shown when their lock tag at the current map position is nonzero.
        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData("item1", GlobalData.GetWorldMapPos()) != 0)
        {
            itemList[0].SetActive(true);
        }
        else
        {
            itemList[0].SetActive(false);
        }


        // The first time item1 is visible and its save tag is unset, one unit of item ID 1 is
        // granted and the tag is set. On every later entry the tag blocks the grant, so each item
        // is given once per save.
        if (itemList[0].activeSelf && !GlobalData.GetWeaponTag("item1"))
        {
            GlobalData.AddItem(1, 1);
            GlobalData.SettWeaponTag("item1", true);
        }

        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData("item2", GlobalData.GetWorldMapPos()) != 0)
        {
            itemList[1].SetActive(true);
        }
        else
        {
            itemList[1].SetActive(false);
        }

        if (itemList[1].activeSelf && !GlobalData.GetWeaponTag("item2"))
        {
            GlobalData.AddItem(2, 1);
            GlobalData.SettWeaponTag("item2", true);
        }

        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData("item3", GlobalData.GetWorldMapPos()) != 0)
        {
            itemList[2].SetActive(true);
        }
        else
        {
            itemList[2].SetActive(false);
        }

        if (itemList[2].activeSelf && !GlobalData.GetWeaponTag("item3"))
        {
            GlobalData.AddItem(3, 1);
            GlobalData.SettWeaponTag("item3", true);
        }

        // The detail panels repeat the same lock checks, so each detail matches its item entry.
        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData("item1", GlobalData.GetWorldMapPos()) != 0)
        {
            itemDetailList[0].SetActive(true);
        }
        else
        {
            itemDetailList[0].SetActive(false);
        }

        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData("item2", GlobalData.GetWorldMapPos()) != 0)
        {
            itemDetailList[1].SetActive(true);
        }
        else
        {
            itemDetailList[1].SetActive(false);
        }

        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData("item3", GlobalData.GetWorldMapPos()) != 0)
        {
            itemDetailList[2].SetActive(true);
        }
        else
        {
            itemDetailList[2].SetActive(false);
        }
        // Counts menu entries in a counter shared through StaticDataMgr.
        StaticDataMgr.mInstance.mCnt++;
    }

     /// <summary>
     /// Caches the player that GlobalData reports as selected. GetUnLockWeapon reads playerDataBuf
     /// right after calling this.
     /// </summary>
     public void OnGetPlayerData()
    {
        playerDataBuf = GlobalData.GetCurSelectPlayerData();
    }

    /// <summary>
    /// Fires Menu_FinishedLevel_N with N = Level - 1, only for the listed positions, passing the
    /// event name as its parameter. For example, Level 3 fires Menu_FinishedLevel_2, while Level 10
    /// fires nothing.
    /// </summary>
    private void EnentTrigger(int Level)
    {
        if (Level == 1 || Level == 2 || Level == 3 || Level == 4 || Level == 5 || Level == 6 || Level == 7 || Level == 8 || Level == 9 || Level == 11 ||Level==16 )
        {
            string FinishedLevelEvent = "Menu_FinishedLevel_" + (Level-1).ToString();
            EventMgr.FireEvent(FinishedLevelEvent, FinishedLevelEvent);
        }
    }

    /// <summary>
    /// Clears the list first and assigns the delegates with =, so repeated entries replace the
    /// handlers rather than stacking them.
    /// </summary>
    private void InitAddButtonListerner()
    {
        mButtonLists.Clear();
        foreach (MenuWeaponIcon weaponIcon in weaponIconList)
        {
            mButtonLists.Add(weaponIcon.gameObject);
        }

        foreach(GameObject button in mButtonLists)
        {
            EventTriggerListener.GetListener(button).OnClick = OnClick;
            EventTriggerListener.GetListener(button).OnClickDown = OnClickDown;
            EventTriggerListener.GetListener(button).OnClickUp = OnClickUp;
        }
        // The charge panel's fourth child shares the icon handlers. With the upgrade panel open,
        // these handlers take their ammunition branches.
        EventTriggerListener.GetListener(gunChargePower.transform.GetChild(3).gameObject).OnClick = OnClick;
        EventTriggerListener.GetListener(gunChargePower.transform.GetChild(3).gameObject).OnClickDown = OnClickDown;
        EventTriggerListener.GetListener(gunChargePower.transform.GetChild(3).gameObject).OnClickUp = OnClickUp;
    }

    /// <summary>
    /// Treats GetWorldMapPos as the count of reachable levels. Entries below it are unlocked with a
    /// two-digit label and a new stars object; the rest up to levelMaxCnt are locked. Position 3,
    /// for example, unlocks entries 0 to 2 labeled 01, 02, 03 and puts the ship marker on entry 2.
    /// </summary>
    public void OnLoadWorldMap()
    {
        int worldMapPos = GlobalData.GetWorldMapPos();
        for (int i = 0; i < GlobalData.GetWorldMapPos(); i++)
        {
            chosedPassed[i].GetComponent<LevelChosed>().levelLock.gameObject.SetActive(false);
            // Zero-pads single-digit labels: i = 8 gives 09, while i = 9 gives 10.
            if (i < 9) 
            {
                chosedPassed[i].GetComponent<LevelChosed>().levelCnt.text = "0"+(i + 1).ToString();
            }
            else
            {
                chosedPassed[i].GetComponent<LevelChosed>().levelCnt.text = (i + 1).ToString();
            }

            chosedPassed[i].GetComponent<Button>().interactable = true;
            // Each call creates a new stars object under every unlocked entry, parented at local
            // zero position with unit scale.
            GameObject starsRoot = GameObject.Instantiate(mStarsRoot);
            starsRoot.transform.SetParent(chosedPassed[i].transform);
            starsRoot.transform.localPosition = Vector3.zero;
            starsRoot.transform.localScale = new Vector3(1f, 1f, 1f);
            starsRoot.GetComponent<LevelStarsShow>().DisPlayStars(GlobalData.GetLevelStars(i + 1));
            starsRoot.SetActive(true);
        }

        for (int i = GlobalData.GetWorldMapPos(); i < levelMaxCnt; i++)
        {
            chosedPassed[i].GetComponent<LevelChosed>().levelLock.gameObject.SetActive(true);
            chosedPassed[i].GetComponent<Button>().interactable = false;
        }

        // Anchors the ship marker to the latest reachable entry, which needs a map position of at
        // least 1. The local position and rotation are set after reparenting, so they are relative
        // to that entry.
        shipTag.transform.parent = chosedPassed[GlobalData.GetWorldMapPos()-1].transform;
        shipTag.transform.localPosition = new Vector3(-37.1f, 21f, 0f);
        shipTag.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -30));
        shipTag.SetActive(true);

        // The current position must be a key of levelDataMap. Its mSpecialPassed code 1001, 1002
        // or 1003 unlocks 1, 2 or 3 special levels; any other value unlocks none.
        switch (StaticDataMgr.mInstance.levelDataMap[worldMapPos].mSpecialPassed) 
        {
            case 1001:
                MgrSpecialPassed(1);
                break;
            case 1002:
                MgrSpecialPassed(2);
                break;
            case 1003:
                MgrSpecialPassed(3);
                break;
            default:
                MgrSpecialPassed(0);
                break;
        }

    }

    /// <summary>
    /// Unlocks the first unlockedCount special entries, with stars read from level IDs 1001 + i,
    /// and locks the rest. unlockedCount must not exceed mSpecialPassed.Length.
    /// </summary>
    private void MgrSpecialPassed(int unlockedCount)
    {
        for (int i = 0; i < unlockedCount; i++)
        {
            mSpecialPassed[i].GetComponent<LevelChosed>().levelLock.gameObject.SetActive(false);
            mSpecialPassed[i].GetComponent<Button>().interactable = true;
            GameObject starsRoot = GameObject.Instantiate(mStarsRoot);
            starsRoot.transform.SetParent(mSpecialPassed[i].transform);
            starsRoot.transform.localPosition = Vector3.zero;
            starsRoot.transform.localScale = new Vector3(1f, 1f, 1f);
            starsRoot.GetComponent<LevelStarsShow>().DisPlayStars(GlobalData.GetLevelStars(1001 + i));
            starsRoot.SetActive(true);
        }

        for (int i = unlockedCount; i < mSpecialPassed.Length; i++)
        {
            mSpecialPassed[i].GetComponent<LevelChosed>().levelLock.gameObject.SetActive(true);
            mSpecialPassed[i].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Removes exactly the four handlers that OnEnter added. WeaponSelectionChanged stays
    /// registered until OnDestroy.
    /// </summary>
    public override void OnExit()
    {
        EventMgr.RemoveEventHandler("SwitchPlayerLeft", SwitchPlayerLeft);
        EventMgr.RemoveEventHandler("SwitchPlayerRight", SwitchPlayerRight);
        EventMgr.RemoveEventHandler("PlayerUnLock", LoadWeaponData);
        EventMgr.RemoveEventHandler("OnShowTip", OnShowTip);
    }
    /// <summary>
    /// Stops the background animator that OnClickEquip, OnClickItem and OnClickMap enable.
    /// </summary>
    public void BackEffectCD(string param = "")
    {
        backGroundEffect.enabled = false;
    }
    /// <summary>
    /// Refreshes the whole character view for MenuMgr.mCurShowPlayerID. LoadWeaponData runs first
    /// and resets an unknown ID to 1, so the later steps see a valid player.
    /// </summary>
    private void LoadUIData()
    {
        LoadWeaponData();
        LoadPlayerData();		
        UpdatePlayerButtonState();
        UpdateLeftAndRightButtonState();
    }


    #region TweenMove
    /// <summary>
    /// Moves go to pos over time seconds using iTween.
    /// </summary>
    private void UIItweenMoveTo(GameObject go, Vector3 pos, float time)
    {
        iTween.MoveTo(go, pos, time);
    }
    #endregion TweenMove

    /// <summary>
    /// Fills the name, description, HP, fight-value slots and portrait. Each fight slot i stands
    /// for two points: it gets sprite 2 when mFightValue reaches 2(i+1), sprite 1 when it equals
    /// 2(i+1) - 1, and sprite 0 otherwise. With mFightValue 5 and three slots, slots 0 and 1 get
    /// sprite 2 and slot 2 gets sprite 1.
    /// </summary>
    private void LoadPlayerData()
    {
        if(!StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            MenuMgr.mCurShowPlayerID = 1;
        }
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];

        playerName.text = playerData.GetNameStr();
        playerDesc.text = playerData.GetDescStr();
        playerHPText.text = playerData.mHp.ToString();

        if(fightValueSprites.Length == 3)
        {
            for(int i = 0;i < playerFightValueImgList.Length;i ++)
            {
                if(playerData.mFightValue >= (i + 1) * 2)
                {
                    playerFightValueImgList[i].sprite = fightValueSprites[2];
                }
                else if(playerData.mFightValue == (i + 1) * 2 - 1)
                {
                    playerFightValueImgList[i].sprite = fightValueSprites[1];
                }
                else
                {
                    playerFightValueImgList[i].sprite = fightValueSprites[0];
                }
            }
        }

        playerBigImg.sprite = H.GetResourceSprite(playerData.mResName, "PlayerBigImg");

        UpdatePlayerButtonState();
    }

    /// <summary>
    /// Builds the loadout row for the shown player: ship, grenade and gun icons with their lock
    /// overlays, first-time grants, upgrade badges and ship power pips. The string parameter lets
    /// it serve as the PlayerUnLock handler.
    /// </summary>
    public void LoadWeaponData(string param = "")
    {
        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            MenuMgr.mCurShowPlayerID = 1;
        }
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];

        starShipIcon.LoadWeapon(playerData.mStarshipID);
        mShipID = playerData.mStarshipID;

        // Players 4 and 5 always show the ship and grenade as locked. Other players follow the
        // lock tag of each item's resource name at the current map position, where 0 means locked.
        if (MenuMgr.mCurShowPlayerID != 4 && MenuMgr.mCurShowPlayerID != 5)
        {
            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerData.mStarshipID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                shipSignLock.SetActive(true);
            }
            else
            {
                shipSignLock.SetActive(false);
            }

            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerData.mGrenadeID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                grenadeSignLock.SetActive(true);
            }
            else
            {
                grenadeSignLock.SetActive(false);
            }
        }
        else
        {
            shipSignLock.SetActive(true);
            grenadeSignLock.SetActive(true);
        }
        // The first time the grenade shows unlocked, it is stocked with 3 and its save tag is set,
        // so this happens only once.
        if (!grenadeSignLock.activeSelf && !GlobalData.GetWeaponTag(StaticDataMgr.mInstance.weaponDataMap[playerData.mGrenadeID].mResName))
        {
            GlobalData.SetWeaponBulletCnt(playerData.mGrenadeID, 3);
            GlobalData.SettWeaponTag(StaticDataMgr.mInstance.weaponDataMap[playerData.mGrenadeID].mResName, true);
        }
        grenadeIcon.LoadWeapon(playerData.mGrenadeID);
        mGrenaderID = playerData.mGrenadeID;

        // Stops at the shorter of the icon list and the player's gun list. mWeaponID and
        // weaponSignLock are indexed by the same i.
        for (int i = 0; i < weaponIconList.Length && i < playerData.mUseWeapon.Length; i++)
        {
            weaponIconList[i].LoadWeapon(playerData.mUseWeapon[i]);

            string weaponName = StaticDataMgr.mInstance.weaponDataMap[playerData.mUseWeapon[i]].mResName;

            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(weaponName, GlobalData.GetWorldMapPos()) == 0)
            {
                weaponSignLock[i].SetActive(true);
            }
            else
            {
                weaponSignLock[i].SetActive(false);
            }

            mWeaponID[i] = playerData.mUseWeapon[i];

        }

        // One-time grants at map positions 2 and 3. Gun slot 1 (weapon ID 2) or slot 2 (ID 3) is
        // toggled on with its listeners invoked, selected for the player and filled to min(999,
        // clips × volume); 10 clips of 30 give 300. The qiang12 or qiang13 tag blocks repeats.
        if (GlobalData.GetWorldMapPos() == 2 && !GlobalData.GetWeaponTag("qiang12"))
        {
            weaponChosedList[1].GetComponent<Toggle>().isOn = true;
            weaponChosedList[1].GetComponent<Toggle>().onValueChanged.Invoke(true);
            GlobalData.SelectWeapon(MenuMgr.mCurShowPlayerID, 2);
            GlobalData.SettWeaponTag("qiang12", true);
            GlobalData.SetWeaponBulletCnt(2,Mathf.Min( 999, StaticDataMgr.mInstance.weaponDataMap[2].mMaxClipCount * StaticDataMgr.mInstance.weaponDataMap[2].mClipVolume ));
            weaponIconList[1].mProgress.fillAmount = 1f;
        }
        else if(GlobalData.GetWorldMapPos() == 3 && !GlobalData.GetWeaponTag("qiang13"))
        {
            weaponChosedList[2].GetComponent<Toggle>().isOn = true;
            weaponChosedList[2].GetComponent<Toggle>().onValueChanged.Invoke(true);
            GlobalData.SelectWeapon(MenuMgr.mCurShowPlayerID, 3);
            GlobalData.SettWeaponTag("qiang13", true);
            GlobalData.SetWeaponBulletCnt(3, Mathf.Min(999, StaticDataMgr.mInstance.weaponDataMap[3].mMaxClipCount * StaticDataMgr.mInstance.weaponDataMap[3].mClipVolume));
            weaponIconList[2].mProgress.fillAmount = 1f;
        }

        UpdataWeaponUpTag();

        // Shows one pip per ship power point and hides the pips from power up to index 9, so power
        // is expected to lie between 0 and 10.
        int power = GlobalData.GetShipPower(mShipID);
        for (int i = 0; i < power; i++)
        {
            shipPowers[i].gameObject.SetActive(true);
        }
        for (int i = power; i < 10; i++)
        {
            shipPowers[i].gameObject.SetActive(false);

        }

    }

    /// <summary>
    /// Click handler for the icons and the charge button. With the upgrade panel closed it does
    /// nothing, because taps are resolved in OnClickUp. With the panel open and the gun view hidden
    /// (the ship view), a click buys once through OnClickBullentCntAdd.
    /// </summary>
    private void OnClick(GameObject go)
    {
        if (!weaponLevelUp.activeSelf)
        {      
        }
        else if(!gunObj.activeSelf)
        {
            OnClickBullentCntAdd();
        }
    }

    /// <summary>
    /// With the upgrade panel closed, the pressed icon starts the hold timer and every other icon's
    /// Button is disabled, so only one icon can act until OnClickUp re-enables them all. With the
    /// panel open in gun view, the press starts the timer for the charge button.
    /// </summary>
    private void OnClickDown(GameObject go)
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");

        if (!weaponLevelUp.activeSelf)
        {
            foreach (GameObject button in mButtonLists)
            {
                if (go.name == button.name)
                {
                    isPointDown = true;
                    mTime = 0f;
                }
                else { button.GetComponent<Button>().enabled = false; }
            }
        }
        else if(gunObj.activeSelf)
        {
            isPointDown = true;
            mTime = 0f;
        }
    }

    /// <summary>
    /// Resolves a press by its duration. With the panel closed, an icon released under mBuyCD opens
    /// its panel; otherwise it buys ammunition until full and updates its bar. With the panel open
    /// in gun view, a short press buys once and a long one fills up. isPointDown is cleared only in
    /// these matched branches.
    /// </summary>
    private void OnClickUp(GameObject go)
    {
        if (!weaponLevelUp.activeSelf)
        {
            for (int i = 0; i < mButtonLists.Count; i++)
            {
                if (go.name == mButtonLists[i].name)
                {
                    if (mTime < mBuyCD)
                    {
                        OnClickWeaponIcon(i);
                    }
                    else
                    {
                        SoundEffectMgr.mInstance.OnPlaySoundEffect("Pay1");
                        // The left operand runs first and points weaponDataBuf at the held icon's
                        // weapon, so the divisor uses that weapon's capacity. For example, 150
                        // bullets against min(999, 10 × 30) = 300 gives a fill of 0.5.
                        go.GetComponent<MenuWeaponIcon>().mProgress.fillAmount = OnClickWeaponIconAddBullent(go.GetComponent<MenuWeaponIcon>().mWeaponID) /
                            (float)Mathf.Min(999, weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume);
                    }
                    isPointDown = false;
                }
                mButtonLists[i].GetComponent<Button>().enabled = true;
            }
        }
        else if (gunObj.activeSelf)
        {
            if (mTime < mBuyCD)
            {
                OnClickBullentCntAdd();
            }
            else
            {
            SoundEffectMgr.mInstance.OnPlaySoundEffect("Pay1");
            // Weapons with 999 or more clips count as unlimited: the max indicator replaces the
            // number and nothing is bought.
            if(weaponDataBuf.mMaxClipCount >= 999)
            {
                curBullentCnt.gameObject.SetActive(false);
                curBullentCntMax.SetActive(true);
                curBullentCntChosedProgress.fillAmount = 1f;
            }
            else
            {
                // The float cast on the count keeps the division fractional; an int by int
                // division would give 0 for any stock below full.
                curBullentCntChosedProgress.fillAmount = (float)OnClickWeaponIconAddBullent(weaponCurIDS) /
                 (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount); 
                curBullentCnt.gameObject.SetActive(true);
                curBullentCntMax.SetActive(false);
                curBullentCnt.text = OnClickWeaponIconAddBullent(weaponCurIDS).ToString();
                // For a grenade, the grenade counter and bar are redrawn as well.
                if (weaponType == WeaponType.Grenade_Type)
                {
                    GrenadeAddLoad();
                }
            }
        }
            isPointDown = false;
        }
            

    }

    /// <summary>
    /// Fills the given weapon's stock and returns the resulting count. When the weapon is locked at
    /// the current map position, it shows tip 110 and returns 0. Either way, weaponDataBuf now
    /// holds this weapon's data.
    /// </summary>
    private int OnClickWeaponIconAddBullent(int WeaponID)
    {
        WeaponData weaponData = StaticDataMgr.mInstance.weaponDataMap[WeaponID];
        weaponDataBuf = weaponData;

        int locked = 0;
        if(ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(weaponData.mResName, GlobalData.GetWorldMapPos()) == 0)
        {
            locked = 1;
        }

        if (locked != 0)
        {
            EventMgr.FireEvent("OnShowTip", StrMgr.Get(110));
            return 0;
        }

        int Count = GlobalData.GetWeaponBulletCnt(weaponData.mID);
        // Unlimited weapons (999 clips) buy exactly one clip at mClipPrice, with the count capped
        // at 999.
        if (weaponDataBuf.mMaxClipCount == 999)
        {
            if(GlobalData.SpendCoin(weaponDataBuf.mClipPrice))
            {
                Count += weaponDataBuf.mClipVolume;
                Count=Mathf.Min(Count, 999);
                GlobalData.SetWeaponBulletCnt(weaponData.mID, Count);
            }
        }
        else
        {
            // Limited weapons keep buying until full or until SpendCoin refuses. Each step adds a
            // full clip or the remaining gap, charged pro rata and truncated. With volume 30,
            // price 100, cap 300 and 280 owned, the gap of 20 costs (int)(20 / 30 × 100) = 66 and
            // the count reaches 300, ending the loop.
            while((weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume - Count) > 0
                && GlobalData.SpendCoin((int)(((float)Mathf.Min(weaponDataBuf.mClipVolume, (weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume - Count))
                / (float)weaponDataBuf.mClipVolume) * weaponDataBuf.mClipPrice)))
            {
                Count += Mathf.Min(weaponDataBuf.mClipVolume, (weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume - Count));
                GlobalData.SetWeaponBulletCnt(weaponData.mID, Count);
            }
        }
        return Count;
    }

    /// <summary>
    /// Sets the upgrade badge for the grenade, the ship and each gun slot. A stat qualifies when
    /// its level is at most 9 and CountCoin accepts mLevelUpCost at that level. &amp;&amp; binds
    /// tighter than ||, and short-circuiting keeps the cost array from being indexed at level 10 or
    /// above.
    /// </summary>
    public void UpdataWeaponUpTag()
    {
        if (GlobalData.GetGrenadeFightLevel(mGrenaderID) <= 9 &&
            GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mGrenaderID].mLevelUpCost[GlobalData.GetGrenadeFightLevel(mGrenaderID)])
            ||
            GlobalData.GetGrenadeRadiusLevel(mGrenaderID) <= 9 &&
            GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mGrenaderID].mLevelUpCost[GlobalData.GetGrenadeRadiusLevel(mGrenaderID)])
            )
        {
            int locked = 0;
            if(ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[mGrenaderID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                locked = 1;
            }

            // When an upgrade is affordable, the badge shows only for an unlocked item and
            // levelInfo only for a locked one. When nothing is affordable, the badge is hidden and
            // levelInfo is shown.
            weaponUpTagList[0].SetActive(locked == 0);
            weaponUpTagList[0].transform.parent.gameObject.GetComponent<MenuWeaponIcon>().levelInfo.gameObject.SetActive
                (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[mGrenaderID].mResName, GlobalData.GetWorldMapPos()) == 0);
        }
        else
        {
            weaponUpTagList[0].SetActive(false);
            weaponUpTagList[0].transform.parent.gameObject.GetComponent<MenuWeaponIcon>().levelInfo.gameObject.SetActive(true);
        }

        if(GlobalData.GetShipFightLevel(mShipID) <= 9 &&
            GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mShipID].mLevelUpCost[GlobalData.GetShipFightLevel(mShipID)])
            ||
            GlobalData.GetShipPowerLevel(mShipID) <=9 &&
            GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mShipID].mLevelUpCost[GlobalData.GetShipPowerLevel(mShipID)])
            )
        {
            int locked = 0;
            if(ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[mShipID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                locked = 1;
            }

            weaponUpTagList[1].SetActive(locked == 0);
            weaponUpTagList[1].transform.parent.gameObject.GetComponent<MenuWeaponIcon>().levelInfo.gameObject.SetActive
                (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[mShipID].mResName, GlobalData.GetWorldMapPos()) == 0);
        }
        else
        {
            weaponUpTagList[1].SetActive(false);
            weaponUpTagList[1].transform.parent.gameObject.GetComponent<MenuWeaponIcon>().levelInfo.gameObject.SetActive(true);
        }

        // Gun badges sit at i + 2, after the grenade and ship badges.
        for (int i = 0; i < mWeaponID.Length; i++)
        {
            if(GlobalData.GetWeaponLevel(mWeaponID[i]) <= 9 &&
                GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mWeaponID[i]].mLevelUpCost[GlobalData.GetWeaponLevel(mWeaponID[i])])
                ||
                GlobalData.GetWeaponSheetLevel(mWeaponID[i]) <= 9 &&
                GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mWeaponID[i]].mLevelUpCost[GlobalData.GetWeaponSheetLevel(mWeaponID[i])])
                ||
                GlobalData.GetWeaponPowerLevel(mWeaponID[i]) <= 9 &&
                GlobalData.CountCoin(StaticDataMgr.mInstance.weaponDataMap[mWeaponID[i]].mLevelUpCost[GlobalData.GetWeaponPowerLevel(mWeaponID[i])])
                )
            {
                int locked = 0;
                if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[mWeaponID[i]].mResName, GlobalData.GetWorldMapPos()) == 0)
                {
                    locked = 1;
                }
                weaponUpTagList[i + 2].SetActive(locked == 0);
                weaponUpTagList[i + 2].transform.parent.gameObject.GetComponent<MenuWeaponIcon>().levelInfo.gameObject.SetActive
                    (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[mWeaponID[i]].mResName, GlobalData.GetWorldMapPos()) == 0);
            }
            else
            {
                weaponUpTagList[i + 2].SetActive(false);
                weaponUpTagList[i + 2].transform.parent.gameObject.GetComponent<MenuWeaponIcon>().levelInfo.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// An unlocked player shows the enter button. A locked one shows the unlock button with its
    /// coin price, and the price text stays unchanged when the ID has no table entry.
    /// </summary>
    private void UpdatePlayerButtonState()
    {
        bool isUnLocked = GlobalData.IsPlayerUnlocked(MenuMgr.mCurShowPlayerID);
        if (isUnLocked)
        {
            unlockPlayerButton.gameObject.SetActive(false);
            enterGameButton.gameObject.SetActive(true);
        }
        else
        {
            enterGameButton.gameObject.SetActive(false);
            unlockPlayerButton.gameObject.SetActive(true);
            if (StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
            {
                PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
                unlockPlayerPriceText.text = playerData.mCoinPrice.ToString();
            }
        }
    }

    private int GetIndexInList(string name)
    {
        return 0;
    }

    /// <summary>
    /// Opens the upgrade panel for a loadout slot of the shown player. The branch comes from the
    /// weaponType field, which OnClickWeaponIcon, OnClickStarshipIcon and OnClickGrenadeIcon each
    /// set just before calling. weaponID is read only in the gun branch, as a slot index into
    /// mUseWeapon.
    /// </summary>
    public void WeaponStrengthLoad(WeaponType type, int weaponID)
    {
        weaponPlayerIcon.sprite = H.GetResourceSprite("touxiang" + MenuMgr.mCurShowPlayerID.ToString(), "WeaponNew");

        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            MenuMgr.mCurShowPlayerID = 1;
        }
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];

        if (weaponType == WeaponType.Grenade_Type)
        {
            // MenuMgr.mCurShowWeaponID holds the gun slot index, or -1 for the grenade and -2 for
            // the ship.
            MenuMgr.mCurShowWeaponID = -1;
            WeaponIconLoad(playerData.mGrenadeID);
            gunChargePower.SetActive(true);
            selectionSign.gameObject.SetActive(false);
            // WeaponIconLoad has just set weaponDataBuf, so this is the grenade's capacity, clips
            // × volume.
            maxGrenadeCnt.text = (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount).ToString();

            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerData.mGrenadeID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                selectionLuck.SetActive(true);
            }
            else
            {
                selectionLuck.SetActive(false);
            }
        }
        else if (weaponType == WeaponType.Gun_Type)
        {
            MenuMgr.mCurShowWeaponID = weaponID;
            WeaponIconLoad(playerData.mUseWeapon[weaponID]);
            // Slot 0 is labeled with a capacity of 999 and has no charge panel; other slots show
            // clips × volume.
            if(weaponID == 0)
            {
                maxBullentCnt.text = "999";
                gunChargePower.SetActive(false);
            }
            else
            {
                gunChargePower.SetActive(true);
            maxBullentCnt.text = (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount).ToString();
            }


            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerData.mUseWeapon[weaponID]].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                selectionLuck.SetActive(true);
            }
            else
            {
                selectionLuck.SetActive(false);
            }
        }
        else if (weaponType == WeaponType.Starship_Type)
        {
            MenuMgr.mCurShowWeaponID = -2;
            WeaponIconLoad(playerData.mStarshipID);
            gunChargePower.SetActive(true);
            selectionSign.gameObject.SetActive(false);
            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerData.mStarshipID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                selectionLuck.SetActive(true);
            }
            else
            {
                selectionLuck.SetActive(false);
            }
        }

        WeaponStarShow();

        UpdateWeaponLeftAndRightButtonState();
    }

    /// <summary>
    /// Loads the panel for a weapon ID rather than a slot, as the left and right switches do;
    /// unknown IDs are ignored. The category comes from inclusive ID ranges in GlobalData, and
    /// anything outside the grenade and ship ranges is a gun. MenuMgr.mCurShowWeaponID keeps its
    /// value.
    /// </summary>
    public void SwitchWeaponStrengthLoad(int weaponID)
    {
        if (!StaticDataMgr.mInstance.weaponDataMap.ContainsKey(weaponID))
        {
            return;
        }
        if (weaponID >= GlobalData.GRENADE_ID_START && weaponID <= GlobalData.GRENADE_ID_END)
        {
            weaponType = WeaponType.Grenade_Type;
        }
        else if (weaponID >= GlobalData.SHIP_ID_START && weaponID <= GlobalData.SHIP_ID_END)
        {
            weaponType = WeaponType.Starship_Type;
        }
        else
        {
            weaponType = WeaponType.Gun_Type;
        }

        weaponPlayerIcon.sprite = H.GetResourceSprite("touxiang" + MenuMgr.mCurShowPlayerID.ToString(), "WeaponNew");

        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            MenuMgr.mCurShowPlayerID = 1;
        }
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];

        weaponDataBuf = StaticDataMgr.mInstance.weaponDataMap[weaponID];
        if (weaponType == WeaponType.Grenade_Type)
        {
            maxGrenadeCnt.text = (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount).ToString();
            WeaponIconLoad(weaponID);
            selectionSign.gameObject.SetActive(false);
            gunChargePower.SetActive(true);

            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[weaponID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                selectionLuck.SetActive(true);
            }
            else
            {
                selectionLuck.SetActive(false);
            }
        }
        else if (weaponType == WeaponType.Gun_Type)
        {
            WeaponIconLoad(weaponID);
            // These gun IDs get a 999 label and a hidden charge panel, the same treatment
            // WeaponStrengthLoad gives slot 0. Other guns show clips × volume.
            if (weaponID == 1 || weaponID == 6 || weaponID == 11 || weaponID == 16 || weaponID == 21)
            {
                maxBullentCnt.text = "999";
                gunChargePower.SetActive(false);
            }
            else
            {
                maxBullentCnt.text = (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount).ToString();
                gunChargePower.SetActive(true);
            }


            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[weaponID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                selectionLuck.SetActive(true);
            }
            else
            {
                selectionLuck.SetActive(false);
            }
        }
        else if (weaponType == WeaponType.Starship_Type)
        {
            WeaponIconLoad(weaponID);
            selectionSign.gameObject.SetActive(false);
            gunChargePower.SetActive(true);

            if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[weaponID].mResName, GlobalData.GetWorldMapPos()) == 0)
            {
                selectionLuck.SetActive(true);
            }
            else
            {
                selectionLuck.SetActive(false);
            }
        }

        WeaponStarShow();

        UpdateWeaponLeftAndRightButtonState();
    }

    /// <summary>
    /// Makes weaponID the panel's focus. It sets weaponType from the ID ranges along with
    /// weaponDataBuf and weaponCurIDS, then fills the name, description, icon and the category's
    /// view. The average stat level is stored back with GlobalData.SetWeaponLV. Unknown IDs leave
    /// all state unchanged.
    /// </summary>
    private void WeaponIconLoad(int weaponID)
    {
        if (!StaticDataMgr.mInstance.weaponDataMap.ContainsKey(weaponID))
        {
            return;
        }
        if (weaponID >= GlobalData.GRENADE_ID_START && weaponID <= GlobalData.GRENADE_ID_END)
        {
            weaponType = WeaponType.Grenade_Type;
        }
        else if (weaponID >= GlobalData.SHIP_ID_START && weaponID <= GlobalData.SHIP_ID_END)
        {
            weaponType = WeaponType.Starship_Type;
        }
        else
        {
            weaponType = WeaponType.Gun_Type;
        }
        WeaponData weaponData = StaticDataMgr.mInstance.weaponDataMap[weaponID];
        weaponNameText.text = weaponData.GetNameStr();
        weaponIntrText.text = weaponData.GetDescStr();
        weaponDataBuf = weaponData;
        weaponCurIDS = weaponData.mID;
        weaponShowIcon.sprite = H.GetResourceSprite(weaponData.mResName, "WeaponIcon");
        weaponShowIcon.SetNativeSize();

        if (weaponType == WeaponType.Gun_Type)
        {
            // Integer average of the three gun stats: levels 4, 5, 6 give 5, and 3, 3, 4 give 3.
            // OnClickLevelUp raises levels no further than 10, so a value above 9 means all three
            // are at 10. That case hides the number and shows the label's first child instead.
            int avlevel = (GlobalData.GetWeaponLevel(weaponData.mID) + GlobalData.GetWeaponSheetLevel(weaponData.mID) + GlobalData.GetWeaponPowerLevel(weaponData.mID)) / 3;

            if (avlevel <= 9)
            {
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelText.text = avlevel.ToString();
            }
            else
            {
                weaponLevelText.text = string.Empty;
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            // Capacity bar: full for unlimited weapons, otherwise owned bullets over clips ×
            // volume, so 90 of 300 gives 0.3.
            if (weaponDataBuf.mMaxClipCount >= 999)
            {
                curBullentCntChosedProgress.fillAmount = 1f;
            }
            else
            {
            curBullentCntChosedProgress.fillAmount = (float)GlobalData.GetWeaponBulletCnt(weaponData.mID) /
                (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount);
            }

            shipObj.SetActive(false);
            gunObj.SetActive(true);
            weaponChosed.sprite = H.GetResourceSprite(weaponData.mResName, "WeaponIcon");
            weaponChosed.transform.localPosition = Vector3.zero;
            weaponChosed.SetNativeSize();

            if (avlevel <= 9)
            {
                weaponLevelChosed.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelChosed.text = avlevel.ToString();
            }
            else
            {
                weaponLevelChosed.text = string.Empty;
                weaponLevelChosed.transform.GetChild(0).gameObject.SetActive(true);
            }

            // The gun view also refreshes the clip labels and the equip toggle for the new
            // weaponCurIDS.
            ClipVolumeLoad();

            UpdateWeaponSelectionState();
            GlobalData.SetWeaponLV(weaponData.mID, avlevel);
        }
        else if (weaponType == WeaponType.Grenade_Type)
        {
            // Grenades average fight, radius and cooldown levels the same way guns do, and share
            // the gun view's objects.
            int avlevel = (GlobalData.GetGrenadeFightLevel(weaponData.mID) + GlobalData.GetGrenadeRadiusLevel(weaponData.mID)
                + GlobalData.GetGrenadeCDLevel(weaponData.mID)) / 3;

            if (avlevel <= 9)
            {
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelText.text = avlevel.ToString();
            }
            else
            {
                weaponLevelText.text = string.Empty;
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            if (weaponDataBuf.mMaxClipCount >= 999)
            {
                curBullentCntChosedProgress.fillAmount = 1f;
            }
            else
            {
            curBullentCntChosedProgress.fillAmount = (float)GlobalData.GetWeaponBulletCnt(weaponData.mID) /
                (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount);
            }

            shipObj.SetActive(false);
            gunObj.SetActive(true);
            weaponChosed.sprite = H.GetResourceSprite(weaponData.mResName, "WeaponIcon");
            weaponChosed.transform.localPosition = Vector3.zero;
            weaponChosed.SetNativeSize();

            if (avlevel <= 9)
            {
                weaponLevelChosed.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelChosed.text = avlevel.ToString();
            }
            else
            {
                weaponLevelChosed.text = string.Empty;
                weaponLevelChosed.transform.GetChild(0).gameObject.SetActive(true);
            }

            GlobalData.SetWeaponLV(weaponData.mID, avlevel);

            GrenadeAddLoad();

        }
        else if (weaponType == WeaponType.Starship_Type)
        {
            // The ship averages two stats, so fight 3 and power 4 give 3. It switches to the ship
            // view and redraws the power pips in both rows.
            int avlevel = (GlobalData.GetShipFightLevel(weaponData.mID) + GlobalData.GetShipPowerLevel(weaponData.mID)) / 2;

            if (avlevel <= 9)
            {
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelText.text = avlevel.ToString();
            }
            else
            {
                weaponLevelText.text = string.Empty;
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            int power = GlobalData.GetShipPower(weaponData.mID);
            for (int i = 0; i < power; i++)
            {
                starShipPowerUp[i].gameObject.SetActive(true);
                starShipPowerDown[i].gameObject.SetActive(true);
            }
            for (int i = power; i < 10; i++)
            {
                starShipPowerUp[i].gameObject.SetActive(false);
                starShipPowerDown[i].gameObject.SetActive(false);

            }

            shipObj.SetActive(true);
            gunObj.SetActive(false);
            starShipChosed.sprite = H.GetResourceSprite(weaponData.mResName, "WeaponIcon");
            starShipChosed.SetNativeSize();
            if (avlevel <= 9)
            {
                shipLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                shipLevelChosed.text = avlevel.ToString();
            }
            else
            {
                shipLevelChosed.text = string.Empty;
                shipLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            StarShipPowerLoad();
            GlobalData.SetWeaponLV(weaponData.mID, avlevel);
        }
    }

    /// <summary>
    /// Item IDs 1 to 3 map to UI rows 0 to 2, and all three IDs must exist in itemDataMap.
    /// </summary>
    public void LoadItemDetail()
    {       
        for (int i = 0; i < 3; i++)                                       
        {
            itemName[i].text = StaticDataMgr.mInstance.itemDataMap[i+1].GetNameStr();
            itemDetail[i].text = StaticDataMgr.mInstance.itemDataMap[i+1].GetDescStr();
            itemCnt[i].text = GlobalData.GetItemCount(i + 1).ToString();
            itemPrice[i].text = StaticDataMgr.mInstance.itemDataMap[i+1].mPrice.ToString();
        }
    }

    /// <summary>
    /// Acts only from the character view: it hides that view, opens the upgrade panel and starts
    /// the background and canvas transitions. With the panel already open, the call does nothing.
    /// </summary>
    public void OnClickEquip()
    {    
        if (playerPrefab.gameObject.activeSelf)
        {
            playerPrefab.SetActive(false);
            weaponLevelUp.SetActive(true);
            backGroundEffect.enabled = true;
            canvasRootAni.CrossFade("PlayerAndWeaponEffect", 0.1f);
        }
    }

    /// <summary>
    /// Same transition as OnClickEquip, but to the item shop, whose rows are refreshed on opening.
    /// </summary>
    public void OnClickItem()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");

        if (playerPrefab.gameObject.activeSelf)
        {
            playerPrefab.SetActive(false);
            itemPlane.SetActive(true);
            backGroundEffect.enabled = true;
            canvasRootAni.CrossFade("PlayerAndWeaponEffect", 0.1f);
            LoadItemDetail();
        }

    }

    /// <summary>
    /// From a sub-view, restores the character view. It closes whichever panel is open, plays the
    /// map's exit animation if the map is showing, re-enables the back plane and reloads the
    /// loadout so purchases and grants made in the panels appear. From the character view itself,
    /// it leaves for the Start scene.
    /// </summary>
    public void OnClickBack()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        if (!playerPrefab.gameObject.activeSelf)
        {
            playerPrefab.SetActive(true);
			if (weaponLevelUp.activeSelf)
			{
				weaponLevelUp.SetActive(false);
			}
			if (itemPlane.activeSelf)
			{
				itemPlane.SetActive(false);
			}
            if (worldBigMap.activeSelf)
            {
                worldBigMap.GetComponent<Animator>().CrossFade("WorldMapAnimation1", 0.1f);
            }
			if (!backPlane.activeSelf)
			{
			    backPlane.SetActive(true);
			}
			LoadWeaponData();
			
			playerDetail.SetActive(true);
			playerButtons.SetActive(true);
			weaponDetail.SetActive(true);
			// Resets the character stage to its home position before the return animation.
			PlayerStage.transform.localPosition = new Vector3(0, -2.97f, 0);
			playerDetail.transform.parent.gameObject.GetComponent<Animator>().CrossFade("PlayerAndWeaponEffect3", 0.1f);
        }
        else
        {
            SceneManager.LoadScene("Start");
        }
    }

    public void worldBigMapActiveFalse()
    {
        worldBigMap.SetActive(false);
    }

    void PlaneGleamed()
    {
        weaponLevelUp.GetComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// Routes UI button names, ignoring unknown ones. The weaponN buttons open a slot directly,
    /// without the hold timing. The three star buttons share OnClickLevelUp, which branches on the
    /// name.
    /// </summary>
    public override void OnButtonClicked(string buttonName, string param)
    {
        switch (buttonName)
        {
            case "startbattle":
                OnClickMap();
                SoundEffectMgr.mInstance.OnPlaySoundEffect("ClickEnterGame");
                break;
            case "unlockplayer":
                OnClickUnlockPlayer();
                break;
            case "weapon0":
                OnClickWeaponIcon(0);
                break;
            case "weapon1":
                OnClickWeaponIcon(1);
                break;
            case "weapon2":
                OnClickWeaponIcon(2);
                break;
            case "weapon3":
                OnClickWeaponIcon(3);
                break;
            case "weapon4":
                OnClickWeaponIcon(4);
                break;
            case "starship":
                OnClickStarshipIcon();
                break;
            case "grenade":
                OnClickGrenadeIcon();
                break;
            case "item0":
                OnClickItemIcon(0);
                break;
            case "item1":
                OnClickItemIcon(1);
                break;
            case "item2":
                OnClickItemIcon(2);
                break;
            case "itemicon":
                OnClickItem();
                break;
            case "playerleft":
                SwitchPlayerLeft();
                break;
            case "playerright":
                SwitchPlayerRight();
                break;
            case "weaponleft":
                SwitchWeaponLeft();
                break;
            case "weaponright":
                SwitchWeaponRight();
                break;
            case "weaponfightstar":
            case "weaponsheetstar":
            case "weaponpowerstar":
                OnClickLevelUp(buttonName);
                break;
            case "bulentcntadd":
                OnClickBullentCntAdd();
                break;
            case "weaponchosed":
                OnSelectSignClicked();
                break;
			case "back":
				OnClickBack();
				break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns true unless some selected gun with limited clips holds fewer bullets than clips ×
    /// volume. Empty slots (ID 0), the grenade, the ship and unlimited guns are skipped, so an
    /// empty selection counts as full.
    /// </summary>
    private bool IsWeaponListBulletFull()
    {
        int[] selectedWeapons = GlobalData.GetSelectWeapon(MenuMgr.mCurShowPlayerID);
        foreach(int weaponID in selectedWeapons)
        {
            if (weaponID != 0 && weaponID != mGrenaderID && weaponID != mShipID 
                && StaticDataMgr.mInstance.weaponDataMap[weaponID].mMaxClipCount != 999 
                && StaticDataMgr.mInstance.weaponDataMap[weaponID].mClipVolume * StaticDataMgr.mInstance.weaponDataMap[weaponID].mMaxClipCount>GlobalData.GetWeaponBulletCnt(weaponID))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Opens the world map. With no weapon selected, it shows tip 87 and stops. If a selected gun
    /// is not full and tip 115 has not shown this visit, it warns once and stops, and the next
    /// press goes through.
    /// </summary>
    public void OnClickMap()
    {
        if (GlobalData.GetSelectWeaponCnt(MenuMgr.mCurShowPlayerID) <= 0)
        {
            EventMgr.FireEvent("OnShowTip", StrMgr.Get(87));
            return;
        }
        if (!GlobalData.GetSetTipTag(115) && !IsWeaponListBulletFull())
        {
            EventMgr.FireEvent("OnShowTip", StrMgr.Get(115));
            GlobalData.SetTipTag(115, true);
            return;
        }

        if (playerPrefab.gameObject.activeSelf)
        {
            playerPrefab.SetActive(false);
            backPlane.SetActive(false);
            worldBigMap.SetActive(true);
            backGroundEffect.enabled = true;
			canvasRootAni.CrossFade("PlayerAndWeaponEffect", 0.1f);
        }
    }

    /// <summary>
    /// Ignores unknown level IDs; a known one loads its level data before switching to the Game
    /// scene.
    /// </summary>
    public void OnSelectLevel(int levelID)
    {
        if (StaticDataMgr.mInstance.levelDataMap.ContainsKey(levelID))
        {
            GameLogic.LoadLevelData(levelID);
            SceneManager.LoadScene("Game");
        }
    }

    /// <summary>
    /// Ignores locked slots. The unlock list is rebuilt first, so the weapon switches match the
    /// current player.
    /// </summary>
    private void OnClickWeaponIcon(int iconIdx)
    {
        if (weaponSignLock[iconIdx].activeSelf)
        {
            return;
        }
        GetUnLockWeapon();
        weaponType = WeaponType.Gun_Type;
        WeaponStrengthLoad(weaponType, iconIdx);
        OnClickEquip();
    }

    /// <summary>
    /// Rebuilds the navigation list in the fixed order ship, grenade, guns, keeping only entries
    /// whose lock tag at the current position equals 1.
    /// </summary>
    private void GetUnLockWeapon()
    {
        OnGetPlayerData();
        mUnLockWeaponName.Clear();
        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerDataBuf.mStarshipID].mResName, GlobalData.GetWorldMapPos()) == 1)
        {
            mUnLockWeaponName.Add(StaticDataMgr.mInstance.weaponDataMap[playerDataBuf.mStarshipID]);
        }
        if (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerDataBuf.mGrenadeID].mResName, GlobalData.GetWorldMapPos()) == 1)
        {
            mUnLockWeaponName.Add(StaticDataMgr.mInstance.weaponDataMap[playerDataBuf.mGrenadeID]);
        }
        foreach (int weaponID in playerDataBuf.mUseWeapon)
        {
            if(ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[weaponID].mResName, GlobalData.GetWorldMapPos()) == 1)
            mUnLockWeaponName.Add(StaticDataMgr.mInstance.weaponDataMap[weaponID]);
        }
    }

    private void OnClickStarshipIcon()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        if (shipSignLock.activeSelf)
        {
            return;
        }
        GetUnLockWeapon();
        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            MenuMgr.mCurShowPlayerID = 1;
        }
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
        weaponType = WeaponType.Starship_Type;
        // The ship branch of WeaponStrengthLoad loads playerData.mStarshipID and does not read the
        // second argument.
        WeaponStrengthLoad(weaponType, playerData.mGrenadeID);
        OnClickEquip();
    }

    private void OnClickGrenadeIcon()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        if (grenadeSignLock.activeSelf)
        {
            return;
        }
        GetUnLockWeapon();
        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            MenuMgr.mCurShowPlayerID = 1;
        }
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
        weaponType = WeaponType.Grenade_Type;
        WeaponStrengthLoad(weaponType, playerData.mGrenadeID);
        OnClickEquip();
    }

    /// <summary>
    /// Raises one stat of the weapon in focus by one level when that level is 0 to 9 and SpendCoin
    /// accepts mLevelUpCost at the current level. Level 3 pays cost[3] and becomes 4; level 10 pays
    /// nothing. Guns map the fight, sheet and power buttons to their three levels, grenades to
    /// fight, radius and cooldown, and ships to fight and power, ignoring the power button. The
    /// star rows are then redrawn.
    /// </summary>
    private void OnClickLevelUp(string buttonType)
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("WeaponUpgrade");
        if (weaponType == WeaponType.Gun_Type)
        {
            switch (buttonType)
            {
                case "weaponfightstar":
                    int fightNum = GlobalData.GetWeaponLevel(weaponCurIDS);
                    if (0 <= fightNum && fightNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[fightNum]))
                        {
                            fightNum++;
                            GlobalData.SetWeaponLevel(weaponCurIDS, fightNum);
                        }
                    }
                    WeaponStarShow();
                    break;
                case "weaponsheetstar":
                    int sheetNum = GlobalData.GetWeaponSheetLevel(weaponCurIDS);
                    if (0 <= sheetNum && sheetNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[sheetNum]))
                        {
                            sheetNum++;
                            GlobalData.SetWeaponSheetLevel(weaponCurIDS, sheetNum);
                        }
                    }
                    WeaponStarShow();
                    break;
                case "weaponpowerstar":
                    int powerNum = GlobalData.GetWeaponPowerLevel(weaponCurIDS);
                    if (0 <= powerNum && powerNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[powerNum]))
                        {
                            powerNum++;
                            GlobalData.SetWeaponPowerLevel(weaponCurIDS, powerNum);
                        }
                    }
                    WeaponStarShow();
                    break;
                default:
                    break;
            }
        }
        else if (weaponType == WeaponType.Grenade_Type)
        {
            switch (buttonType)
            {
                case "weaponfightstar":
                    int fightNum = GlobalData.GetGrenadeFightLevel(weaponCurIDS);
                    if (0 <= fightNum && fightNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[fightNum]))
                        {
                            fightNum++;
                            GlobalData.SetGrenadeFightLevel(weaponCurIDS, fightNum);
                        }
                    }
                    break;
                case "weaponsheetstar":
                    int sheetNum = GlobalData.GetGrenadeRadiusLevel(weaponCurIDS);
                    if (0 <= sheetNum && sheetNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[sheetNum]))
                        {
                            sheetNum++;
                            GlobalData.SetGrenadeRadiusLevel(weaponCurIDS, sheetNum);
                        }
                    }
                    break;
                case "weaponpowerstar":
                    int cdNum = GlobalData.GetGrenadeCDLevel(weaponCurIDS);
                    if (0 <= cdNum && cdNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[cdNum]))
                        {
                            cdNum++;
                            GlobalData.SetGrenadeCDLevel(weaponCurIDS, cdNum);
                        }
                    }
                    break;
                default:
                    break;
            }

            WeaponStarShow();
        }
        else if (weaponType == WeaponType.Starship_Type)
        {
            switch (buttonType)
            {
                case "weaponfightstar":
                    int fightNum = GlobalData.GetShipFightLevel(weaponCurIDS);
                    if (0 <= fightNum && fightNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[fightNum]))
                        {
                            fightNum++;
                            GlobalData.SetShipFightLevel(weaponCurIDS, fightNum);
                        }
                    }
                    break;
                case "weaponsheetstar":
                    int sheetNum = GlobalData.GetShipPowerLevel(weaponCurIDS);
                    if (0 <= sheetNum && sheetNum <= 9)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mLevelUpCost[sheetNum]))
                        {
                            sheetNum++;
                            GlobalData.SetShipPowerLevel(weaponCurIDS, sheetNum);
                        }
                    }
                    break;
                default:
                    break;
            }

            WeaponStarShow();
        }
    }

    /// <summary>
    /// Redraws the stat rows for weaponCurIDS in the current category: average level labels, each
    /// row's cost or max marker, and ten stars per row. Each star array needs ten entries, and
    /// weaponDataBuf must belong to weaponCurIDS, since the costs are read from it.
    /// </summary>
    private void WeaponStarShow()
    {
        if (weaponType == WeaponType.Gun_Type)
        {
            gunPower.SetActive(true);
            grenadePower.SetActive(false);
            shipPower.SetActive(false);

            int avlevel = (GlobalData.GetWeaponLevel(weaponCurIDS) + GlobalData.GetWeaponSheetLevel(weaponCurIDS) + GlobalData.GetWeaponPowerLevel(weaponCurIDS)) / 3;

            if (avlevel <= 9)
            {
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelText.text = avlevel.ToString();
            }
            else
            {
                weaponLevelText.text = string.Empty;
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            if (avlevel <= 9)
            {
                weaponLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelChosed.text = avlevel.ToString();
            }
            else
            {
                weaponLevelChosed.text = string.Empty;
                weaponLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            // Below 10 the row shows the next cost, mLevelUpCost[level]; at 10 it shows the max
            // marker.
            int fightLevel = GlobalData.GetWeaponLevel(weaponCurIDS);
            if (fightLevel < 10 && fightLevel >= 0)
            {
                fightLevelUp.SetActive(true);
                fightLevelMax.SetActive(false);
                weaponFightCase.text = weaponDataBuf.mLevelUpCost[fightLevel].ToString();
            }
            else
            {
                fightLevelUp.SetActive(false);
                fightLevelMax.SetActive(true);
            }

            int sheetLevel = GlobalData.GetWeaponSheetLevel(weaponCurIDS);
            if (sheetLevel < 10 && sheetLevel >= 0)
            {
                sheetLevelUp.SetActive(true);
                sheetLevelMax.SetActive(false);
                weaponSheetCase.text = weaponDataBuf.mLevelUpCost[sheetLevel].ToString();
            }
            else
            {
                sheetLevelUp.SetActive(false);
                sheetLevelMax.SetActive(true);
            }

            int powerLevel = GlobalData.GetWeaponPowerLevel(weaponCurIDS);
            if (powerLevel < 10 && powerLevel >= 0)
            {
                powerLevelUp.SetActive(true);
                powerLevelMax.SetActive(false);
                weaponPowerCase.text = weaponDataBuf.mLevelUpCost[powerLevel].ToString();
            }
            else
            {
                powerLevelUp.SetActive(false);
                powerLevelMax.SetActive(true);
            }

            weaponFight.SetActive(true);
            weaponSheet.SetActive(true);
            if (weaponType == WeaponType.Gun_Type)
            {
                weaponSheetType.text = StrMgr.Get(92);
            }

            weaponPower.SetActive(true);

            for (int i = 0; i < fightLevel; i++)
            {
                weaponFightStar[i].sprite = starValueSprite[0];
            }
            for (int i = fightLevel; i < 10; i++)
            {
                weaponFightStar[i].sprite = starValueSprite[1];
            }
            for (int i = 0; i < sheetLevel; i++)
            {
                weaponSheetStar[i].sprite = starValueSprite[0];
            }
            for (int i = sheetLevel; i < 10; i++)
            {
                weaponSheetStar[i].sprite = starValueSprite[1];
            }
            for (int i = 0; i < powerLevel; i++)
            {
                weaponPowerStar[i].sprite = starValueSprite[0];
            }
            for (int i = powerLevel; i < 10; i++)
            {
                weaponPowerStar[i].sprite = starValueSprite[1];
            }

            GlobalData.SetWeaponLV(weaponCurIDS, avlevel);
        }
        else if (weaponType == WeaponType.Grenade_Type)
        {
            weaponEquiped.text = StrMgr.Get(101);

            gunPower.SetActive(false);
            grenadePower.SetActive(true);
            shipPower.SetActive(false);

            int avlevel = (GlobalData.GetGrenadeFightLevel(weaponCurIDS) + GlobalData.GetGrenadeRadiusLevel(weaponCurIDS) 
                + GlobalData.GetGrenadeCDLevel(weaponCurIDS)) / 3;

            if (avlevel <= 9)
            {
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelText.text = avlevel.ToString();
            }
            else
            {
                weaponLevelText.text = string.Empty;
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            if (avlevel <= 9)
            {
                weaponLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelChosed.text = avlevel.ToString();
            }
            else
            {
                weaponLevelChosed.text = string.Empty;
                weaponLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            int fightLevel = GlobalData.GetGrenadeFightLevel(weaponCurIDS);
            if (fightLevel < 10 && fightLevel >= 0)
            {
                fightLevelUp.SetActive(true);
                fightLevelMax.SetActive(false);
                weaponFightCase.text = weaponDataBuf.mLevelUpCost[fightLevel].ToString();
            }
            else
            {
                fightLevelUp.SetActive(false);
                fightLevelMax.SetActive(true);
            }

            int radiusLevel = GlobalData.GetGrenadeRadiusLevel(weaponCurIDS);
            if (radiusLevel < 10 && radiusLevel >= 0)
            {
                sheetLevelUp.SetActive(true);
                sheetLevelMax.SetActive(false);
                weaponSheetCase.text = weaponDataBuf.mLevelUpCost[radiusLevel].ToString();
            }
            else
            {
                sheetLevelUp.SetActive(false);
                sheetLevelMax.SetActive(true);
            }

            int cdLevel = GlobalData.GetGrenadeCDLevel(weaponCurIDS);
            // Grenades hide the third row, but its stars are still drawn from the cooldown level.
            weaponPower.SetActive(false);
            powerLevelUp.SetActive(false);
            powerLevelMax.SetActive(false);

            weaponFight.SetActive(true);
            weaponSheet.SetActive(true);
            weaponSheetType.text = StrMgr.Get(102);

            for (int i = 0; i < fightLevel; i++)
            {
                weaponFightStar[i].sprite = starValueSprite[0];
            }
            for (int i = fightLevel; i < 10; i++)
            {
                weaponFightStar[i].sprite = starValueSprite[1];
            }
            for (int i = 0; i < radiusLevel; i++)
            {
                weaponSheetStar[i].sprite = starValueSprite[0];
            }
            for (int i = radiusLevel; i < 10; i++)
            {
                weaponSheetStar[i].sprite = starValueSprite[1];
            }
            for (int i = 0; i < cdLevel; i++)
            {
                weaponPowerStar[i].sprite = starValueSprite[0];
            }
            for (int i = cdLevel; i < 10; i++)
            {
                weaponPowerStar[i].sprite = starValueSprite[1];
            }

            GlobalData.SetWeaponLV(weaponCurIDS, avlevel);
        }
        else if (weaponType == WeaponType.Starship_Type)
        {
            weaponEquiped.text = StrMgr.Get(97);

            gunPower.SetActive(false);
            grenadePower.SetActive(false);
            shipPower.SetActive(true);

            int avlevel = (GlobalData.GetShipFightLevel(weaponCurIDS) + GlobalData.GetShipPowerLevel(weaponCurIDS)) / 2;

            if (avlevel <= 9)
            {
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                weaponLevelText.text = avlevel.ToString();
            }
            else
            {
                weaponLevelText.text = string.Empty;
                weaponLevelText.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            if (avlevel <= 9)
            {
                shipLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                shipLevelChosed.text = avlevel.ToString();
            }
            else
            {
                shipLevelChosed.text = string.Empty;
                shipLevelChosed.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }

            int fightLevel = GlobalData.GetShipFightLevel(weaponCurIDS);
            if (fightLevel < 10 && fightLevel >= 0)
            {
                fightLevelUp.SetActive(true);
                fightLevelMax.SetActive(false);
                weaponFightCase.text = weaponDataBuf.mLevelUpCost[fightLevel].ToString();
            }
            else
            {
                fightLevelUp.SetActive(false);
                fightLevelMax.SetActive(true);
            }

            int powerLevel = GlobalData.GetShipPowerLevel(weaponCurIDS);
            if (powerLevel < 10 && powerLevel >= 0)
            {
                sheetLevelUp.SetActive(true);
                sheetLevelMax.SetActive(false);
                weaponSheetCase.text = weaponDataBuf.mLevelUpCost[powerLevel].ToString();
            }
            else
            {
                sheetLevelUp.SetActive(false);
                sheetLevelMax.SetActive(true);
            }

            weaponFight.SetActive(true);
            weaponSheet.SetActive(true);
            weaponSheetType.text = StrMgr.Get(98);
            // Ships have two rows, so the third row is hidden along with both of its markers.
            weaponPower.SetActive(false);
            powerLevelMax.SetActive(false);
            powerLevelUp.SetActive(false);

            for (int i = 0; i < fightLevel; i++)
            {
                weaponFightStar[i].sprite = starValueSprite[0];
            }
            for (int i = fightLevel; i < 10; i++)
            {
                weaponFightStar[i].sprite = starValueSprite[1];
            }
            for (int i = 0; i < powerLevel; i++)
            {
                weaponSheetStar[i].sprite = starValueSprite[0];
            }
            for (int i = powerLevel; i < 10; i++)
            {
                weaponSheetStar[i].sprite = starValueSprite[1];
            }

            GlobalData.SetWeaponLV(weaponCurIDS, avlevel);
        }
    }
 
    /// <summary>
    /// Buys once for the weapon in focus, according to its category, then refreshes that category's
    /// labels.
    /// </summary>
    private void OnClickBullentCntAdd()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("Pay1");

        switch (weaponType)
        {
            case WeaponType.Gun_Type:
                {
                    int bulletAddCnt = GlobalData.GetWeaponBulletCnt(weaponCurIDS);

                    // Unlimited guns buy one clip, capped at 999.
                    if(weaponDataBuf.mMaxClipCount == 999)
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mClipPrice))
                        {
                            bulletAddCnt += weaponDataBuf.mClipVolume;
                            bulletAddCnt = Mathf.Min(bulletAddCnt, 999);
                            GlobalData.SetWeaponBulletCnt(weaponCurIDS, bulletAddCnt);
                        }
                    }
                    else if(weaponDataBuf.mMaxClipCount != 999 && bulletAddCnt < (weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume))
                    {
                        // Limited guns buy one clip or the remaining gap, priced pro rata. With
                        // capacity 300, 290 owned, volume 30 and price 90, this adds 10 for
                        // (int)(10 / 30 × 90) = 30.
                        int canBulletAddCnt = 
                            weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume - bulletAddCnt; 
                        int addBulletVolume = Mathf.Min(weaponDataBuf.mClipVolume, canBulletAddCnt);
                        int needPrice = (int)((float)addBulletVolume
                            / (float)weaponDataBuf.mClipVolume
                            * weaponDataBuf.mClipPrice);
                        if (GlobalData.SpendCoin(needPrice))
                        {
                            bulletAddCnt += addBulletVolume;
                            GlobalData.SetWeaponBulletCnt(weaponCurIDS, bulletAddCnt);
                        }
                    }
                    ClipVolumeLoad();
                }
                break;
            case WeaponType.Grenade_Type:
                {
                    int bulletAddCnt = GlobalData.GetWeaponBulletCnt(weaponCurIDS);
                    // Grenades always pay the full clip price, with the count capped at capacity:
                    // with a cap of 6, 5 owned and volume 3, the purchase pays full price and ends
                    // at 6.
                    if (bulletAddCnt < (weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume))
                    {
                        if (GlobalData.SpendCoin(weaponDataBuf.mClipPrice))
                        {

                            bulletAddCnt += weaponDataBuf.mClipVolume;
                            bulletAddCnt = Mathf.Min(bulletAddCnt, weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume);
                            GlobalData.SetWeaponBulletCnt(weaponCurIDS, bulletAddCnt);
                        }
                    }
                    GrenadeAddLoad();
                }
                break;
            case WeaponType.Starship_Type:
                // Ship power rises by mClipVolume per purchase while it is below clips × volume.
                // The pip display covers up to 10.
                int power = GlobalData.GetShipPower(weaponCurIDS);
                if (power < (weaponDataBuf.mMaxClipCount * weaponDataBuf.mClipVolume))
                {
                    if (GlobalData.SpendCoin(weaponDataBuf.mClipPrice))
                    {

                        power += weaponDataBuf.mClipVolume;
                        GlobalData.SetShipPower(weaponCurIDS, power);
                    }
                }
                StarShipPowerLoad();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows clip size and price. Unlimited weapons get a full bar and the max indicator; others
    /// get a bar of owned over capacity and the count.
    /// </summary>
    private void ClipVolumeLoad()
    {
        curClipVolume.text = weaponDataBuf.mClipVolume.ToString();
        bullentAddCase.text = weaponDataBuf.mClipPrice.ToString();
        if(weaponDataBuf.mMaxClipCount >= 999)
        {
            curBullentCntChosedProgress.fillAmount = 1f;
            curBullentCnt.gameObject.SetActive(false);
            curBullentCntMax.SetActive(true);
        }
        else
        {
        curBullentCntChosedProgress.fillAmount = (float)GlobalData.GetWeaponBulletCnt(weaponCurIDS) /
            (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount);
        curBullentCnt.gameObject.SetActive(true);
        curBullentCntMax.SetActive(false);
        curBullentCnt.text = GlobalData.GetWeaponBulletCnt(weaponCurIDS).ToString();
        }
    }

    /// <summary>
    /// Grenade counterpart of ClipVolumeLoad: shows the count, the price and the capacity bar.
    /// </summary>
    private void GrenadeAddLoad()
    {
        grenadeCnt.text = GlobalData.GetWeaponBulletCnt(weaponCurIDS).ToString();
        bullentAddCase.text = weaponDataBuf.mClipPrice.ToString();
        if (weaponDataBuf.mMaxClipCount >= 999)
        {
            curBullentCntChosedProgress.fillAmount = 1f;
        }
        else
        {
        curBullentCntChosedProgress.fillAmount = (float)GlobalData.GetWeaponBulletCnt(weaponCurIDS) /
            (weaponDataBuf.mClipVolume * weaponDataBuf.mMaxClipCount);
        }
    }

    /// <summary>
    /// Shows the clip price and one pip per ship power point in both rows, hiding the rest up to
    /// index 9.
    /// </summary>
    private void StarShipPowerLoad()
    {
        bullentAddCase.text = weaponDataBuf.mClipPrice.ToString();
        WeaponData weaponData = StaticDataMgr.mInstance.weaponDataMap[weaponCurIDS];
        int power = GlobalData.GetShipPower(weaponCurIDS);
        for (int i = 0; i < power; i++)
        {
            starShipPowerUp[i].gameObject.SetActive(true);
            starShipPowerDown[i].gameObject.SetActive(true);
        }
        for (int i = power; i < 10; i++)
        {
            starShipPowerUp[i].gameObject.SetActive(false);
            starShipPowerDown[i].gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Equips or unequips weaponCurIDS from the toggle; the call is ignored while mLoadDataDone is
    /// false. Unequipping the only selected weapon is refused: UpdateWeaponSelectionState reads the
    /// saved selection again and puts the toggle back, so this path never leaves the player with
    /// zero weapons.
    /// </summary>
    public void OnSelectSignClicked()
    {
        if (!mLoadDataDone)
        {
            return;
        }

        if (selectionSign.isOn)
        {
            GlobalData.SelectWeapon(MenuMgr.mCurShowPlayerID, weaponCurIDS);
            weaponEquiped.text = StrMgr.Get(105);
            SoundEffectMgr.mInstance.OnPlaySoundEffect("EquipWeapon");
        }
        else
        {
            weaponEquiped.text = StrMgr.Get(106);
            SoundEffectMgr.mInstance.OnPlaySoundEffect("UnequipWeapon");
            if (GlobalData.GetSelectWeaponCnt(MenuMgr.mCurShowPlayerID) == 1)
            {
                UpdateWeaponSelectionState();
            }
            else
            {
                GlobalData.UnselectWeapon(MenuMgr.mCurShowPlayerID, weaponCurIDS);
            }
        }
    }

    /// <summary>
    /// Syncs the equip toggle with the shown player's saved selection; non-gun categories hide it.
    /// Slots with an ID above 0 are counted. At MaxSelectWeaponCnt the toggle is hidden for
    /// unequipped weapons so no more can be added, while equipped ones keep it so they can be
    /// removed. The string parameter lets it serve as the WeaponSelectionChanged handler.
    /// </summary>
    public void UpdateWeaponSelectionState(string param = "")
    {
        if (weaponType != WeaponType.Gun_Type)
        {
            selectionSign.gameObject.SetActive(false);
            return;
        }
       
        // Makes OnSelectSignClicked return early while isOn is written below.
        mLoadDataDone = false;
        int[] weapons = GlobalData.GetSelectWeapon(MenuMgr.mCurShowPlayerID);
        bool isEquiped = false;
        int weaponCnt = 0;
        for(int i = 0; i < weapons.Length;i ++)
        {
            if(weapons[i] == weaponCurIDS)
            {
                isEquiped = true;
            }
            if(weapons[i] > 0)
            {
                weaponCnt++;
            }
        }

        if(weaponCnt >= GlobalData.MaxSelectWeaponCnt && !isEquiped)
        {
            selectionSign.gameObject.SetActive(false);
        }
        else
        {
            selectionSign.gameObject.SetActive(true);
        }

		if (isEquiped)
		{
			selectionSign.isOn = true;
		}
		else 
		{
			selectionSign.isOn = false;
		}

		mLoadDataDone = true;

        if (!isEquiped)
        {
            weaponEquiped.text = StrMgr.Get(106);
        }
        else if (isEquiped)
        {
            weaponEquiped.text = StrMgr.Get(105);
        }
    }

    /// <summary>
    /// Charges mCoinPrice and unlocks the shown player. If SpendCoin refuses or the ID is unknown,
    /// nothing changes.
    /// </summary>
    private void OnClickUnlockPlayer()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("UnlockCharactor");
        if (StaticDataMgr.mInstance.playerDataMap.ContainsKey(MenuMgr.mCurShowPlayerID))
        {
            PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
            if (GlobalData.SpendCoin(playerData.mCoinPrice))
            {
                GlobalData.UnlockPlayer(MenuMgr.mCurShowPlayerID);

                UpdatePlayerButtonState();
            }
        }
    }

    /// <summary>
    /// Maps the UI index to item ID index + 1. Unknown IDs and items already at mMaxCnt are refused
    /// before any charge; || short-circuits, so the table is indexed only for known IDs.
    /// </summary>
    private void OnClickItemIcon(int itemIdx)
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("Pay1");
        if (!StaticDataMgr.mInstance.itemDataMap.ContainsKey(itemIdx + 1) 
            || GlobalData.GetItemCount(itemIdx + 1) >= StaticDataMgr.mInstance.itemDataMap[itemIdx + 1].mMaxCnt)
        {
            return;
        }
        if (GlobalData.SpendCoin(StaticDataMgr.mInstance.itemDataMap[itemIdx + 1].mPrice))
        {
            GlobalData.AddItem(itemIdx + 1, 1);
            itemCnt[itemIdx].text = GlobalData.GetItemCount(itemIdx + 1).ToString();
        }
    }





    /// <summary>
    /// Steps to the previous player ID and reloads, stopping at 0. Landing on an ID without a table
    /// entry makes LoadWeaponData fall back to ID 1.
    /// </summary>
    public void SwitchPlayerLeft()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        if (MenuMgr.mCurShowPlayerID == 0)
        {
            return;
        }
        MenuMgr.mCurShowPlayerID--;
        LoadUIData();
    }

    /// <summary>
    /// Event-handler overload of SwitchPlayerLeft; the parameter is ignored.
    /// </summary>
    public void SwitchPlayerLeft(string param)
    {
        SwitchPlayerLeft();
    }



    /// <summary>
    /// Steps to the next player ID and reloads, stopping at mPlayerCount.
    /// </summary>
    public void SwitchPlayerRight()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        if (MenuMgr.mCurShowPlayerID == mPlayerCount)
        {
            return;
        }
        MenuMgr.mCurShowPlayerID++;
        LoadUIData();
    }

    /// <summary>
    /// Event-handler overload of SwitchPlayerRight; the parameter is ignored.
    /// </summary>
    public void SwitchPlayerRight(string param)
    {
        SwitchPlayerRight();
    }

    /// <summary>
    /// Finds the focused weapon in mUnLockWeaponName by ID and loads the entry before it. At the
    /// first entry, or when the weapon is not in the list, nothing happens.
    /// </summary>
    public void SwitchWeaponLeft()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        for (int i = 0; i < mUnLockWeaponName.Count; i++)
        {
            if (mUnLockWeaponName[i].mID == weaponDataBuf.mID)
            {
                if (i == 0)
                {
                    return;
                }
                SwitchWeaponStrengthLoad(mUnLockWeaponName[i - 1].mID);
                break;
            }
        }
    }

    /// <summary>
    /// Loads the entry after the focused weapon. At the last entry, or when the weapon is not in
    /// the list, nothing happens.
    /// </summary>
    public void SwitchWeaponRight()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
        for (int i = 0; i < mUnLockWeaponName.Count; i++)
        {
            if (mUnLockWeaponName[i].mID == weaponDataBuf.mID)
            {
                if (i == (mUnLockWeaponName.Count - 1))
                {
                    return;
                }
                SwitchWeaponStrengthLoad(mUnLockWeaponName[i + 1].mID);
                break;
            }
        }
    }

    /// <summary>
    /// Disables the left button at ID 1 and the right one at mPlayerCount, and saves the shown ID
    /// as the selected player. It also makes the unlock button non-interactable for players 4 and
    /// 5, whose ship and grenade LoadWeaponData shows as locked.
    /// </summary>
    private void UpdateLeftAndRightButtonState()
    {
        if (MenuMgr.mCurShowPlayerID == 1)
        {
            leftPlayerButton.interactable = false;
        }
        else
        {
            leftPlayerButton.interactable = true;
        }
        if (MenuMgr.mCurShowPlayerID == mPlayerCount)
        {
            rightPlayerButton.interactable = false;
        }
        else
        {
            rightPlayerButton.interactable = true;
        }
        GlobalData.SetCurSelectPlayerID(MenuMgr.mCurShowPlayerID);
		if (MenuMgr.mCurShowPlayerID == 4 || MenuMgr.mCurShowPlayerID == 5)
		{
			unlockPlayerButton.interactable = false;
		}
		else
		{
			unlockPlayerButton.interactable = true;
		}
    }

    /// <summary>
    /// Sets the weapon navigation buttons from the focus position in mUnLockWeaponName. A single
    /// entry disables both, the first and last entries each disable one side, and a middle entry
    /// enables both. If the list is empty or the focus is absent, the buttons keep their state.
    /// </summary>
    private void UpdateWeaponLeftAndRightButtonState()
    {
        if(mUnLockWeaponName.Count == 1)
        {
            leftWeaponButton.interactable = false;
            rightWeaponButton.interactable = false;
        }
        else
        {
            for (int i = 0; i < mUnLockWeaponName.Count; i++)
            {
                if (mUnLockWeaponName[i].mID == weaponDataBuf.mID)
                {
                    if (i == 0)
                    {
                        leftWeaponButton.interactable = false;
                        rightWeaponButton.interactable = true;
                    }
                    else if (i == (mUnLockWeaponName.Count - 1))
                    {
                        leftWeaponButton.interactable = true;
                        rightWeaponButton.interactable = false;
                    }
                    else
                    {
                        leftWeaponButton.interactable = true;
                        rightWeaponButton.interactable = true;
                    }
                }
            }
        }
    }
}
