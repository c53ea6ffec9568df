/*
 * Drives a grenade slot. LoadGrenade reads the grenade's upgrade levels from GlobalData and
 * derives damage, cooldown and blast radius. CreateGrenadeInHand builds the held model, and
 * GrenadeShoot spawns a separate thrown object whose GrenadeInHand component carries that damage
 * and radius. reloadLeftTime is the cooldown shared by Update, GrenadeCanShoot and GrenadeShoot:
 * throwing resets it and disables grenadeBtn, and Update re-enables the button once it drops below
 * zero. LoadGrenade and CreateGrenadeInHand must run before GrenadeShoot, since the throw reads
 * weaponData and newObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grenade : MonoBehaviour
{
    public bool weaponDataLoaded = false;
    public bool isCurSelectWeapon = false;

    public GameObject newObj;
    public GameObject grenadeChosed;  //显示手榴弹外框

    public UnityEngine.UI.Button grenadeBtn;

    public WeaponData weaponData; // 整个物体的数据

    public int grenadeFightLevel;
    public int grenadeRadiusLevel; 
    public int grenadeCDLevel;   

    public Text grenadeCnt;
    
    public float reloadLeftTime;      
    public float fireIntervalLeftTime;

    public int clipBulletCnt; 
    public int totalBulletCnt;  

    public LayerMask shootLayerMask;

    private float reloadTime;
    private float fireInterval;
    private float grenadeRadius;
    public float attack;
    private float fireImgTime;

    private GrenadeInHand grenadeInHand;

    public WeaponIcon grenadeIcon; 

    void Start()
    {
    }

    void Update()
    {
        // While the cooldown is zero or more it ticks down and reports the elapsed fraction to the
        // icon, e.g. reloadTime 4 with 3 seconds left gives (4 - 3) / 4 = 0.25.
        if (reloadLeftTime >= 0 )
        {
            this.reloadLeftTime -= Time.deltaTime;
            grenadeIcon.SetCDProgress((this.reloadTime - this.reloadLeftTime) / this.reloadTime);
        }
        else if (this.reloadLeftTime < 0)
        {         
            grenadeBtn.interactable = true;
        }
    }

    public void GrenadeCntReLoad(int ID)
    {
        grenadeCnt.text = GlobalData.GetWeaponBulletCnt(ID).ToString();
    }

    public void LoadGrenade(WeaponData data)
    {
        this.weaponData = data;

        grenadeFightLevel = GlobalData.GetGrenadeFightLevel(data.mID);
        grenadeRadiusLevel = GlobalData.GetGrenadeRadiusLevel(data.mID);
        grenadeCDLevel = GlobalData.GetGrenadeCDLevel(data.mID);  

        // Each level must lie in 1..10 and indexes the per-level tables at level - 1, so level 3
        // reads entry 2. If any level is out of range, attack, reloadTime and grenadeRadius keep
        // their earlier values.
        if (grenadeFightLevel > 0 && grenadeFightLevel <= 10 &&
            grenadeCDLevel > 0 && grenadeCDLevel <= 10 &&
            grenadeRadiusLevel > 0 && grenadeRadiusLevel <= 10)
        {
            this.attack = this.weaponData.mAttack * this.weaponData.mLevelAttackAddon[grenadeFightLevel - 1];
            this.reloadTime = this.weaponData.mReloadTime * this.weaponData.mLevelReloadTimeReduce[grenadeCDLevel - 1];
            this.grenadeRadius = this.weaponData.mBulletExplodeRadiusN[grenadeRadiusLevel - 1];
        }

        grenadeCnt.text = GlobalData.GetWeaponBulletCnt(data.mID).ToString();

        weaponDataLoaded = true;
    }
   
    public void GrenadeOnSelect()
    {
        newObj.SetActive(true);
        grenadeChosed.SetActive(true);
    }

    public void GrenadeUnSelect()
    {
        newObj.SetActive(false);
        grenadeChosed.SetActive(false);
    }
    
    /// <summary>
    /// Unlike GrenadeUnSelect, this tolerates a null newObj, which is the state before
    /// CreateGrenadeInHand has run.
    /// </summary>
    public void GrenadeUnSelectSwitch()
    {
        grenadeChosed.SetActive(false);
        if(newObj != null)
        {
            newObj.SetActive(false);
        }
    }

    public void CreateGrenadeInHand(Player player)
    {
        if (weaponData == null)
            return;
        if (player == null)
            return;
        //加载手中的物体  
        UnityEngine.Object prefab = H.GetResource(weaponData.mResName, "Weapon");
        newObj = Instantiate(prefab) as GameObject;
        //把武器父节点设置成手部节点，并设置位置旋转
        newObj.transform.parent = player.gunHookPoint.transform;
        newObj.transform.localPosition = new Vector3(0.31f, -0.39f, 0.053f);
        newObj.transform.localRotation = Quaternion.identity;
        newObj.SetActive(false);
    }

    public bool GrenadeCanShoot()
    {
        // Throwing is allowed only after the cooldown has gone strictly negative, the same point
        // at which Update re-enables grenadeBtn.
        if (reloadLeftTime < 0)
        {
            return true;
        }
        return false;
    }

    public void GrenadeShoot(Vector3 targetpos)
    {
        UnityEngine.Object prefab = H.GetResource(weaponData.mResName + "1", "Weapon");
        GameObject thrownGrenade = Instantiate(prefab) as GameObject;
        // The thrown copy starts at the held model's hook point and local offset, and GrenadeMove
        // then takes over its flight.
        thrownGrenade.transform.parent = newObj.transform.parent;
        thrownGrenade.transform.localPosition = new Vector3(0.31f, -0.39f, 0.053f);
        thrownGrenade.transform.localRotation = Quaternion.identity;
        grenadeInHand = thrownGrenade.GetComponent<GrenadeInHand>();
        grenadeInHand.GrenadeMove(targetpos, this.weaponData,this.attack,this.grenadeRadius);

        // The stored grenade count drops by one per throw, and the label is re-read from that
        // stored value.
        GlobalData.SetWeaponBulletCnt(weaponData.mID, GlobalData.GetWeaponBulletCnt(weaponData.mID) - 1);

        GrenadeCntReLoad(weaponData.mID);
        grenadeBtn.interactable = false;
        // Restarting the cooldown makes GrenadeCanShoot return false until Update has counted
        // reloadTime back down past zero.
        reloadLeftTime = reloadTime;
    }

    public void StartReloadClip()
    {
    }

}
