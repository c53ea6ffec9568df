/*
 * Keeps the player's progress, settings, currencies, items and weapon choices as key/value pairs
 * in CryptoPrefs. Static get/set pairs build each key from a fixed prefix plus an id. Every getter
 * passes a default that applies until its key is first written, so a fresh save reads levels as 1
 * and counts as 0. Start seeds a new save once, guarded by the InitializedData flag. Changes to
 * coins, money, items, weapon selection or unlocked players fire EventMgr events that UI scripts
 * such as MenuMgr and MenuItemIcon listen to. Key strings must stay exactly the same, since
 * changing one makes existing saves read as defaults.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


/// <summary>
/// 游戏操作数据，或日期中随时改变的数据！
/// 
/// </summary>
/// 
public class GlobalData : MonoBehaviour
{
	/// <summary>
	/// Number of weapon slots per player; GetSelectWeapon, SetSelectWeapon and the selection
	/// helpers all size and scan their arrays by it.
	/// </summary>
	public const int MaxSelectWeaponCnt = 3;
	public const int GRENADE_ID_START = 501;
	public const int GRENADE_ID_END = 550;
	public const int SHIP_ID_START = 1001;
	public const int SHIP_ID_END = 1050;
	
	public const int RewardDayCnt = 3;

    // Use this for initialization
    void Start ()
    {
        // Runs only on a save that has never been set up. The flag is written last, so an
        // exception earlier in the block leaves it unset and the block runs again on the next
        // start.
        if (!CryptoPrefs.GetBool("InitializedData", false))
        {
            UnlockPlayer(1);
            SetCurSelectPlayerID(1);

            UnlockWeapon(1);
			// StaticDataMgr must already hold weapon 1 and player 1, or SelectWeapon returns
			// without selecting anything.
			SelectWeapon(1,1);
            SetBackMusicPlayTag(true);
            SetSoundEffectPlayTag(true);
            CryptoPrefs.SetBool("InitializedData", true);
        }
		// Unlike the block above, these lines run on every Start, so these five weapons begin each
		// session with 999 bullets and the first ship with zero power.
		SetWeaponBulletCnt(1, 999);
		SetWeaponBulletCnt(6, 999);
		SetWeaponBulletCnt(11, 999);
		SetWeaponBulletCnt(16, 999);
		SetWeaponBulletCnt(21, 999);
		
		SetShipPower(SHIP_ID_START, 0);
	}

    public static void SetBackMusicPlayTag(bool tag)
    {
        CryptoPrefs.SetBool("BackMusicTag_", tag);
    }
    public static bool GetBackMusicPlayTag()
    {
        return CryptoPrefs.GetBool("BackMusicTag_", true);
    }
    public static void SetSoundEffectPlayTag(bool tag)
    {
        CryptoPrefs.SetBool("SoundEffectPlayTag_", tag);
    }
    public static bool GetSoundEffectPlayTag()
    {
        return CryptoPrefs.GetBool("SoundEffectPlayTag_", true);
    }
    public static void SetWroldMapPos(int level)
    {
        CryptoPrefs.SetInt("roldMapPos_", level);
    }
    public static void SetPassed(int level)
    {
        // Only moves the map position forward and caps it at 30: with position 5, SetPassed(3) is
        // ignored and SetPassed(7) stores 7.
        if (level >= GlobalData.GetWorldMapPos() && level <= 30)
        {
            SetWroldMapPos(level);
        }
    }
	public static int GetDayRewardCnt()
	{
		return CryptoPrefs.GetInt("DayRewardCnt_",0);
	}
	public static void SetDayRewardCnt()
    {
        CryptoPrefs.SetInt("DayRewardCnt_", GetDayRewardCnt() + 1);
    }
	public static void SetCurDayReward(string day)
	{
		CryptoPrefs.SetString("SetCurDayRewar",day);
	}
	public static string GetCurDayReward()
	{
		return CryptoPrefs.GetString("SetCurDayRewar","000000");
    }
	public static void SetCurDayRewardTag(string day)
	{
		// Stores one flag per day string, so each day's reward is tracked separately.
		CryptoPrefs.SetBool("SetCurDayRewardTag_" + day,true);
	}
	public static bool GetCurDayRewardTag(string day)
	{
		return CryptoPrefs.GetBool("SetCurDayRewardTag_" + day,false);
	}
	public static void SetRewardTag()
	{
		
	}
    public static int GetWorldMapPos()
    {
        return CryptoPrefs.GetInt("roldMapPos_", 1);
    }
    public static bool GetWeaponTag(string str)
    {
        return CryptoPrefs.GetBool("GetWeaponLockTag" + str, false);
    }
    public static void SettWeaponTag(string str, bool tag)
    {
        CryptoPrefs.SetBool("GetWeaponLockTag" + str, tag);
    }
	public static int GetLevelStars(int Level)
	{
		return CryptoPrefs.GetInt("GetCurLevelID" + Level,0);
	}
	public static void SetLevelStars(int level, int stars)
	{
		CryptoPrefs.SetInt("GetCurLevelID" + level,stars);
	}
	public static void SetCurLevelStars(int level, int stars)
    {
        // Keeps the best result. Levels outside 1 to 30 and stars outside 0 to 3 are ignored; with
        // 2 stars stored, a new 1 is dropped and a new 3 replaces it.
        if ((level >= 1 && level <= 30) && (stars >= 0 && stars <= 3))
        {
            if (GetLevelStars(level) <= stars)
            {
                SetLevelStars(level, stars);
            }
        }
    }
    public static void SetLevelPassedTag(int level, bool pass)
    {
        // Once a level is marked passed it stays passed; a later call with false can't clear it.
        if (GetLevelPassedTag(level)) { return; }
        CryptoPrefs.SetBool("SetLevelPassedTag_" + level, pass);
    }
    public static bool GetLevelPassedTag(int level)
    {
        return CryptoPrefs.GetBool("SetLevelPassedTag_" + level, false);
    }
	
    public static void SetCurLevelID(int levelID)
    {
        CryptoPrefs.SetInt("_CurLevelID", levelID);
    }

    public static int GetCurLevelID()
    {
        return CryptoPrefs.GetInt("_CurLevelID", 1);
    }

    public static bool GetEventTag(string param)
    {
        // The raw event name is the key, with no prefix, so an event name must not match any other
        // key used in this class.
        return CryptoPrefs.GetBool(param,false);
    }
    public static void SetEventTag(string param)
    {
        CryptoPrefs.SetBool(param, true);
    }

    public static bool IsPlayerUnlocked(int playerID)
    {
        return CryptoPrefs.GetBool("PlayerUnlocked_" + playerID, false);
    }

    public static void UnlockPlayer(int playerID)
    {
        CryptoPrefs.SetBool("PlayerUnlocked_" + playerID, true);

       // For player 1 this sets LockTag_qiang11 through LockTag_qiang15 to 1, which
       // GetWeaponLockTag reads when given qiang11 through qiang15.
       for(int i=1;i<=5;i++)
       {
           CryptoPrefs.SetInt("LockTag_qiang"+playerID.ToString()+i.ToString(), 1);
       }
        EventMgr.FireEvent("PlayerUnLock",string.Empty);

    }
    public static int GetWeaponLockTag(string name)
    {
        return CryptoPrefs.GetInt("LockTag_"+name,0);
    }
    public static int GetCurSelectPlayerID()
    {
        return CryptoPrefs.GetInt("CurSelectPlayerID", 1);
    }
    public static void SetCurSelectWeapon(int weaponID)
    {
        CryptoPrefs.SetInt("CurSelectWeaponID", weaponID);
    }
    public static int GetCurSelectWeapon()
    {
        return CryptoPrefs.GetInt("CurSelectWeaponID", 1);
    }
    public static PlayerData GetCurSelectPlayerData()
    {
        int playerID = GetCurSelectPlayerID();
        if (StaticDataMgr.mInstance.playerDataMap.ContainsKey(playerID))
        {
            return StaticDataMgr.mInstance.playerDataMap[playerID];
        }
        // Returns null when the stored player id has no row in playerDataMap, so callers must
        // check the result.
        return null;
    }
    public static void SetCurSelectPlayerID(int playerID)
    {
        CryptoPrefs.SetInt("CurSelectPlayerID", playerID);
    }
   public static bool IsWeaponUnlocked(int weaponID)
    {
        return CryptoPrefs.GetBool("WeaponUnlocked_" + weaponID, false);
    }
    public static void UnlockWeapon(int weaponID)
    {
        CryptoPrefs.SetBool("WeaponUnlocked_" + weaponID, true);
        // A newly unlocked weapon also has its fight level reset to 1, even if a higher level was
        // stored before.
        SetWeaponLevel(weaponID, 1);
    }
	/// <summary>
	/// Fight level and LV are separate keys; SetWeaponLevel never touches WeaponLV_.
	/// </summary>
	public static int GetWeaponLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("WeaponFightLevel_" + weaponID, 1);
	}
	public static int GetWeaponLV(int weaponID)
	{
		return CryptoPrefs.GetInt("WeaponLV_" + weaponID, 1);
	}
	public static void SetWeaponLV(int weaponID, int level)
	{
		CryptoPrefs.SetInt("WeaponLV_" + weaponID, level);
	}
	public static void SetWeaponLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("WeaponFightLevel_" + weaponID, level);
	}
	public static int GetWeaponSheetLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("WeaponSheetLevel_" + weaponID, 1);
	}
	public static void SetWeaponSheetLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("WeaponSheetLevel_" + weaponID, level);
	}
	public static int GetWeaponPowerLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("WeaponPowerLevel_" + weaponID, 1);
	}
	public static void SetWeaponPowerLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("WeaponPowerLevel_" + weaponID, level);
	}
	
	public static int GetGrenadeFightLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("GrenadeFightLevel_" + weaponID, 1);
	}
	public static void SetGrenadeFightLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("GrenadeFightLevel_" + weaponID, level);
	}
	public static int GetGrenadeRadiusLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("GrenadeRadiusLevel_" + weaponID, 1);
	}
	public static void SetGrenadeRadiusLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("GrenadeRadiusLevel_" + weaponID, level);
	}
	public static int GetGrenadeCDLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("GrenadeCDLevel_" + weaponID, 1);
	}
	public static void SetGrenadeCDLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("GrenadeCDLevel_" + weaponID, level);
	}
	
	public static int GetShipFightLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("ShipFightLevel_" + weaponID, 1);
	}
	public static void SetShipFightLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("ShipFightLevel_" + weaponID, level);
	}
	public static int GetShipPowerLevel(int weaponID)
	{
		return CryptoPrefs.GetInt("ShipPowerLevel_" + weaponID, 1);
	}
	public static void SetShipPowerLevel(int weaponID, int level)
	{
		CryptoPrefs.SetInt("ShipPowerLevel_" + weaponID, level);
	}

	
	public static int GetWeaponBulletCnt(int weaponID)
	{
		return CryptoPrefs.GetInt("WeaponBulletCnt_" + weaponID, 0);
	}
	public static void SetWeaponBulletCnt(int weaponID, int cnt)
	{
		CryptoPrefs.SetInt("WeaponBulletCnt_" + weaponID, cnt);
	}
	public static int GetGrenadeCnt(int weaponID)
	{
		return CryptoPrefs.GetInt("GrenadeCnt_" + weaponID, 0);
	}
	public static void SetGrenadeCnt(int weaponID, int cnt)
	{
		CryptoPrefs.SetInt("GrenadeCnt_" + weaponID, cnt);
	}
	public static int GetShipPower(int weaponID)
	{
		return CryptoPrefs.GetInt("ShipPower_" + weaponID, 0);
	}
	public static void SetShipPower(int weaponID, int cnt)
	{
		CryptoPrefs.SetInt("ShipPower_" + weaponID, cnt);
	}
	
	public static int GetShieldsItem()
	{
		return CryptoPrefs.GetInt("ShieldsItemCnt", 0);
	}
	public static void SetShieldsItem(int cnt)
	{
		CryptoPrefs.SetInt("ShieldsItemCnt", cnt);
	}
	public static int GetHormoneItem()
	{
		return CryptoPrefs.GetInt("HormoneItemCnt", 0);
	}
	public static void SetHormoneItem(int cnt)
	{
		CryptoPrefs.SetInt("HormoneItemCnt", cnt);
	}
	public static int GetFrozeItem()
	{
		return CryptoPrefs.GetInt("FrozeItemCnt", 0);
	}
	public static void SetFrozeItem(int cnt)
	{
		CryptoPrefs.SetInt("FrozeItemCnt", cnt);
	}
	
    public static int[] GetSelectWeapon(int playerID)
    {
        // Slot i is read from PlayerWeaponSelection1_{player}_{i}. A 0 marks an empty slot, so a
        // new player reads as {0,0,0}.
        int[] weaponList = new int[MaxSelectWeaponCnt];
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            weaponList[i] = CryptoPrefs.GetInt("PlayerWeaponSelection1_" + playerID + "_" + i, 0);
        }
        return weaponList;
    }
	public static void SetTipTag(int tapID ,bool tag)
	{
		CryptoPrefs.SetBool("SetTipTag_" + tapID,tag);
	}
	public static bool GetSetTipTag(int tapID)
	{
		return CryptoPrefs.GetBool("SetTipTag_" + tapID,false);
	}
    public static int GetSelectWeaponCnt(int playerID)
    {
        int[] weaponList = GetSelectWeapon(playerID);
        int cnt = 0;
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            if (weaponList[i] > 0) 
            { 
                ++cnt;
            }
        }
        return cnt;
    }
    public static void SetSelectWeapon(int playerID, int[] weaponList)
    {
        // An array of any other length is rejected with a log message, and nothing is written.
        if (weaponList.Length != MaxSelectWeaponCnt)
        {
            Debug.LogError("SetSelectWeapon:Param Error");
            return;
        }
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            CryptoPrefs.SetInt("PlayerWeaponSelection1_" + playerID + "_" + i, weaponList[i]);
        }
    }
    public static void SelectWeapon(int playerID, int weaponID)
    {
        // An unknown weapon or player id changes nothing and fires no event.
        if (!StaticDataMgr.mInstance.weaponDataMap.ContainsKey(weaponID)) { return; }
        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(playerID)) { return; }
        int[] weaponList = GetSelectWeapon(playerID);
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            // The weapon is already selected, so the method returns before the event fires.
            if (weaponList[i] == weaponID)
            {
                return;
            }
        }
        // Fills the first empty slot. If all three slots are taken nothing is written, but the
        // event below still fires.
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            if (weaponList[i] == 0)
            {
                weaponList[i] = weaponID;
                SetSelectWeapon(playerID, weaponList);
                break;
            }
        }
        EventMgr.FireEvent("WeaponSelectionChanged", string.Empty);
    }

    public static void UnselectWeapon(int playerID, int weaponID)
    {
        if (!StaticDataMgr.mInstance.weaponDataMap.ContainsKey(weaponID)) { return; }
        if (!StaticDataMgr.mInstance.playerDataMap.ContainsKey(playerID)) { return; }
        int[] weaponList = GetSelectWeapon(playerID);
        int cnt = 0;
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            if (weaponList[i] != 0) { ++cnt; }
        }
        // Refuses to empty the selection: from {1,6,0}, removing 6 gives {1,0,0}, and then
        // removing 1 returns here with nothing changed.
        if (cnt <= 1) { return; }
        // Clears only the first slot holding weaponID; the event fires even when the weapon wasn't
        // selected.
        for (int i = 0; i < MaxSelectWeaponCnt; ++i)
        {
            if (weaponList[i] == weaponID)
            {
                weaponList[i] = 0;
                SetSelectWeapon(playerID, weaponList);
                break;
            }
        }
        EventMgr.FireEvent("WeaponSelectionChanged", string.Empty);
    }
    public static int GetCoin()
    {
        return CryptoPrefs.GetInt("Coins", 0);
    }
    public static void SetCoin(int coin)
    {
        CryptoPrefs.SetInt("Coins", coin);
        // Every coin change, including those from AddCoin and SpendCoin, passes through here and
        // so notifies listeners such as MenuMgr.UpdateMoney.
        EventMgr.FireEvent("CoinChanged", string.Empty);
    }
    public static void AddCoin(int addCoin)
    {
        int coin = GetCoin();
        coin += addCoin;
        SetCoin(coin);
    }

    public static bool SpendCoin(int spendCoin)
    {
        int coin = GetCoin();
        // When the balance is short it stays untouched and a tip with StrMgr string 88 is shown.
        // SpendMoney below fails without a tip.
        if (coin < spendCoin) 
        {
            EventMgr.FireEvent("OnShowTip", StrMgr.Get(88));
            return false; 
        }
        coin -= spendCoin;
        SetCoin(coin);
        return true;
    }
    /// <summary>
    /// Only checks whether the coins are enough; it spends nothing and shows no tip.
    /// </summary>
    public static bool CountCoin(int spendCoin)
    {
        int coin = GetCoin();
        if (coin < spendCoin) { return false; }
        return true;
    }

    public static int GetMoney()
    {
        return CryptoPrefs.GetInt("Money", 0);
    }
    public static void SetMoney(int money)
    {
        CryptoPrefs.SetInt("Money", money);
        EventMgr.FireEvent("MoneyChanged", string.Empty);
    }
    public static void AddMoney(int addMoney)
    {
        int money = GetMoney();
        money += addMoney;
        SetMoney(money);
    }
    public static bool SpendMoney(int spendMoney)
    {
        int money = GetMoney();
        if (money < spendMoney) { return false; }
        money -= spendMoney;
        SetMoney(money);
        return true;
    }

    public static int GetItemCount(int itemID)
    {
        return CryptoPrefs.GetInt("ItemCont_" + itemID, 0);
    }

    public static void SetItemCount(int itemID, int Count)
    {
        // Writes without firing ItemCountChanged; only AddItem and UseItem notify listeners.
        CryptoPrefs.SetInt("ItemCont_" + itemID, Count);
    }
    public static void AddItem(int itemID, int addCount)
    {
        int cnt = GetItemCount(itemID);
        cnt += addCount;
        SetItemCount(itemID, cnt);
        EventMgr.FireEvent("ItemCountChanged", itemID.ToString());
    }
    public static bool UseItem(int itemID, int useCount = 1)
    {
        int cnt = GetItemCount(itemID);
        // If there are not enough items, nothing is taken and false is returned. For example,
        // holding 2, UseItem(id, 3) fails and the count stays at 2.
        if (cnt < useCount) { return false; }
        cnt -= useCount;
        SetItemCount(itemID, cnt);
        EventMgr.FireEvent("ItemCountChanged", itemID.ToString());
        return true;
    }
}
