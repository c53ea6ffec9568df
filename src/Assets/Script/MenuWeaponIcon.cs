/*
 * Fills one menu weapon slot from the weapon table: its icon, its level text, and a fill bar
 * showing the ammunition held, or the ship power for ship IDs, against the weapon's capacity.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 菜单中的武器部件：图标、等级、弹药进度
/// </summary>
public class MenuWeaponIcon : MonoBehaviour
{
    public int mWeaponID;
    public Image mIcon;
    public Image mProgress;
    public Text levelInfo;

    public void LoadWeapon(int weaponID)
    {
        if (!StaticDataMgr.mInstance.weaponDataMap.ContainsKey(weaponID)) { return; }
        WeaponData weaponData = StaticDataMgr.mInstance.weaponDataMap[weaponID];
        mWeaponID = weaponID;

        mIcon.sprite = H.GetResourceSprite(weaponData.mResName, "WeaponIcon");
        levelInfo.text = GlobalData.GetWeaponLV(weaponID).ToString();

        // Capacity is clips times clip size, capped at 999; for example 30 clips of 50 gives 999,
        // and 3 clips of 10 gives 30.
        int maxCnt = Mathf.Min(999, weaponData.mMaxClipCount * weaponData.mClipVolume);
        // A clip count of 999 or more, or a capacity of zero or less, shows a full bar and also
        // avoids dividing by zero below.
        if (weaponData.mMaxClipCount >= 999 || maxCnt <= 0)
        {
            mProgress.fillAmount = 1f;
        }
        else
        {
            int cnt;
            if (weaponID >= GlobalData.SHIP_ID_START && weaponID <= GlobalData.SHIP_ID_END)
            {
                cnt = GlobalData.GetShipPower(weaponID);
            }
            else
            {
                cnt = GlobalData.GetWeaponBulletCnt(weaponID);
            }
            mProgress.fillAmount = Mathf.Min(1f, (float)cnt / maxCnt);
        }
    }
}
