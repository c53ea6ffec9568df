/*
 * Runs one gun slot. LoadWeapon derives attack, reload time and fire interval from WeaponData and
 * the stored upgrade levels, fills the clip from the stored bullet count and shows the slot's UI.
 * CreateWeaponInHand spawns the held model, plus a second gun for three resource names. CanShoot
 * gates firing on selection, fire interval, reload and clip, and Shoot raycasts per barrel,
 * applying pierce and splash damage delayed by bullet travel time before spending one bullet.
 * Update ticks the timers and finishes reloads; clipBulletCnt and totalBulletCnt are written back
 * by SaveWeaponIntoToFile.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{

    private const float shootAnimAngle_Min = -23.19f;
    private const float shootAnimAngle_Max = 50f;   

    public bool weaponDataLoaded = false;
    public bool isCurSelectWeapon = false;

    public WeaponData weaponData; // 整个物体的数据

    public int weaponFightLevel;
    public int weaponSheetLevel;
    public int weaponPowerLevel;

    public float reloadLeftTime;         // 换子弹时间
    public float fireIntervalLeftTime;    //开枪间隔： /每枚子弹射出时间间隔

    public int clipBulletCnt;     //当前剩余子弹
    public int totalBulletCnt;     //坠剩余弹夹子弹数量

    public LayerMask shootLayerMask;

    private WeaponInHand bindWeaponInHand;

    public WeaponIcon weaponIcon;
    private float reloadTime;
    private float fireInterval;
    public float attack;
    private float fireImgTime;

    public Vector3 buf;
    public GameObject weaponBack;
    public GameObject weaponFront;
    public GameObject SumCnt;
    public GameObject SumCnt1;

    void Start()
    {
        // Slots start hidden. When weaponBack is assigned, the icon's button stays disabled until
        // one of the Load methods re-enables it.
        ShowWeapon(false);
        if(weaponBack != null)
        {
            weaponIcon.GetComponent<Button>().enabled = false;
        }
    }

    void ShowWeapon(bool show)
    {
        if(weaponBack != null)
        {
            weaponBack.SetActive(show);
        }
        if (weaponFront != null)
        {
            weaponFront.SetActive(show);
        }
        if (SumCnt != null)
        {
            SumCnt.SetActive(show);
        }
        if (SumCnt1 != null)
        {
            SumCnt1.SetActive(show);
        }
    }
    void Update()
    {       
        // The selected weapon reloads at full speed and an unselected one at a twentieth of it, so
        // a 2 second reload takes 40 seconds while unselected. The reload completes once, because
        // the countdown only runs while the time is still positive.
        if (isCurSelectWeapon)
        {
            if (reloadLeftTime > 0)
            {
                reloadLeftTime -= Time.deltaTime;
                // Progress is elapsed over total, e.g. reloadTime 2 with 0.5 left gives 0.75.
                weaponIcon.SetCDProgress((reloadTime - reloadLeftTime) / reloadTime);
                if (reloadLeftTime <= 0)
                {
                    ReloadClip();
                    OnPlayReloadClipSound();
                }
            }

            if (fireIntervalLeftTime > 0)
            {
                fireIntervalLeftTime -= Time.deltaTime;
            }
        }
        else if(!isCurSelectWeapon)
        {
            if (reloadLeftTime > 0)
            {
                reloadLeftTime -= Time.deltaTime/20;
                weaponIcon.SetCDProgress((reloadTime - reloadLeftTime) / reloadTime);  
                if (reloadLeftTime <= 0)
                {
                    ReloadClip();
                    OnPlayReloadClipSound();
                }
            }

            if (fireIntervalLeftTime > 0)
            {
                fireIntervalLeftTime -= Time.deltaTime;
            }
        }

        // Shoot sets fireImgTime to 0.15; when it runs out, every muzzle flash image is hidden.
        if (fireImgTime > 0)
        {
            fireImgTime -= Time.deltaTime;
            if (fireImgTime <= 0)
            {
                for (int i = 0; i < bindWeaponInHand.fireImage.Length; i++)
                {
                    bindWeaponInHand.fireImage[i].SetActive(false);
                }       
            }
        }

    }

    public void LoadWeapon(WeaponData data)
    {
        this.weaponData = data;
       
        weaponFightLevel = GlobalData.GetWeaponLevel(data.mID);
        weaponSheetLevel = GlobalData.GetWeaponSheetLevel(data.mID);
        weaponPowerLevel = GlobalData.GetWeaponPowerLevel(data.mID);
       
        // Each level must lie in 1..10 and indexes the tables at level - 1; otherwise the derived
        // stats keep their earlier values. weaponPowerLevel selects the reload factor and
        // weaponSheetLevel selects the interval factor.
        if (weaponFightLevel > 0 && weaponFightLevel <= 10 &&
            weaponSheetLevel > 0 && weaponSheetLevel <= 10 &&
            weaponPowerLevel > 0 && weaponPowerLevel <= 10)
        {
            this.attack = this.weaponData.mAttack * this.weaponData.mLevelAttackAddon[weaponFightLevel - 1];
            this.reloadTime = this.weaponData.mReloadTime * this.weaponData.mLevelReloadTimeReduce[weaponPowerLevel - 1];
            this.fireInterval = this.weaponData.mShootInterval * this.weaponData.mLevelShootIntervalReduce[weaponSheetLevel - 1];
        }
        totalBulletCnt = GlobalData.GetWeaponBulletCnt(data.mID);
        // ReloadClip moves up to one clip from the stored total into clipBulletCnt and updates the
        // icon counts.
        ReloadClip();
        weaponDataLoaded = true;

        ShowWeapon(true);
        weaponIcon.GetComponent<Button>().enabled = true;
        weaponIcon.LoadWeaponIcon(data);
    }

    public void LoadGrenade()
    {
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
        weaponIcon.LoadGrenadeIcon(playerData.mGrenadeID);
        ShowWeapon(true);
        weaponIcon.GetComponent<Button>().enabled = true;
  
        // Only the slots named Weapon3 and Weapon4 have their icon shown or hidden. The icon is
        // shown only when ItemLockMrg returns a non-zero tag for the grenade's resource name at
        // the current world map position.
        if (this.gameObject.name == "Weapon3" || this.gameObject.name == "Weapon4")
        {              
            weaponIcon.gameObject.SetActive
                    (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(   StaticDataMgr.mInstance.weaponDataMap[playerData.mGrenadeID].mResName,GlobalData.GetWorldMapPos()) != 0);         
        }     
    }

    public void LoadStarShip()
    {
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
        weaponIcon.LoadStarShipIcon(playerData.mStarshipID);
        ShowWeapon(true);
        weaponIcon.GetComponent<Button>().enabled = true;

        // Same visibility rule as LoadGrenade, keyed by the starship's resource name.
        if (this.gameObject.name == "Weapon3" || this.gameObject.name == "Weapon4")
        {
            weaponIcon.gameObject.SetActive
                    (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData(StaticDataMgr.mInstance.weaponDataMap[playerData.mStarshipID].mResName, GlobalData.GetWorldMapPos()) != 0);
        }
    }

    public void CreateWeaponInHand(Player player)
    {
        if (weaponData == null)
            return;
        if (player == null)
            return;
        // Replacing a held weapon destroys the old model and any second gun before building the
        // new one.
        if (bindWeaponInHand != null)//是否已有武器在手中 
        {
            Destroy(bindWeaponInHand.gameObject);
            if (bindWeaponInHand.secondGun != null)
                Destroy(bindWeaponInHand.secondGun);
        }

        //加载手中的物体   
        UnityEngine.Object prefab = H.GetResource(weaponData.mResName, "Weapon");
        GameObject go = Instantiate(prefab) as GameObject;

        //把武器父节点设置成手部节点，并设置位置旋转
        go.transform.parent = player.gunHookPoint.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0, 0, 20);
        go.transform.localScale = new Vector3(1,1,1);


        bindWeaponInHand = go.GetComponent<WeaponInHand>();

        // These three resource names get a second gun on gunHookPoint1, built from the name plus
        // "1". Its children fill slot 1 of firePos, fireImage and weaponPos, so Shoot fires from
        // both barrels. Those arrays must have at least two entries.
        if (weaponData.mResName == "qiang11" || weaponData.mResName == "qiang21" || weaponData.mResName == "qiang31")
        {
            UnityEngine.Object secondPrefab = H.GetResource(weaponData.mResName + "1", "Weapon");
            GameObject secondGun = Instantiate(secondPrefab) as GameObject;
            secondGun.transform.parent = player.gunHookPoint1.transform;
            secondGun.transform.localPosition = Vector3.zero;
            secondGun.transform.localRotation = Quaternion.Euler(0, 0, 20);
            secondGun.transform.localScale = new Vector3(1,1,1);

            bindWeaponInHand.firePos[1] = secondGun.gameObject.transform.FindChild("FirePoint").transform;
            bindWeaponInHand.fireImage[1] = secondGun.gameObject.transform.FindChild("sheji-00111").gameObject;
            bindWeaponInHand.weaponPos[1] = secondGun.gameObject.transform.FindChild("StarPos").gameObject;
            bindWeaponInHand.secondGun = secondGun;

        }
    }

    public bool CanShoot()
    {
        if (!isCurSelectWeapon)
        {
            return false;
        }
        if (fireIntervalLeftTime > 0)
        {
            return false;
        }
        if (reloadLeftTime > 0)
        {
            return false;
        }
        // An empty clip plays the no-fire sound once per fire position (twice for a two-gun
        // weapon), so calling CanShoot has that side effect.
        if (clipBulletCnt <= 0)
        {
            for (int i = 0; i < bindWeaponInHand.firePos.Length; i++)
            {
                bindWeaponInHand.OnPlaySoundNoFire();
            }
            return false;
        }
        return true;
    }

    public Vector3 AngleCnt(Vector3 toPos_Screen, Vector3 starPos_Screen,int i)
    {
        Vector3 dir = toPos_Screen - starPos_Screen;

        // Spread depends on the barrel index. Index 0 turns by -2 to 2 degrees around z, odd
        // indexes by +1 to +5, and other even indexes by -5 to -1, so the second gun always turns
        // the same way from the aim line.
        if(i > 0)
        {
            Quaternion q;
            if(i%2 != 0)
            {
                q = Quaternion.Euler(0, 0, Random.Range(1f, 5f));
            }
            else
            {
                q = Quaternion.Euler(0, 0, -Random.Range(1f, 5f));
            }        
            dir = q * dir;
        }
        else
        {
            Quaternion q = Quaternion.Euler(0, 0, Random.Range(-2f, 2f)); //旋转角度范围4度
            dir = q * dir;
        }
        return dir;

    }

    public void Shoot(Vector3 toPos_Screen, Vector3 starPos_Screen,Animator ani,float time)
    {
        float currAttack;
        // Two-gun weapons deal half attack per barrel, so the two barrels together total the full
        // attack.
        if (weaponData.mResName == "qiang11" || weaponData.mResName == "qiang21" || weaponData.mResName == "qiang31")
        {
            currAttack = attack / 2;
        }
        else currAttack = attack;

        for (int i = 0; i < bindWeaponInHand.firePos.Length; i++)
        {
            bindWeaponInHand.OnPlaySound();

            // The aim direction is the screen-space difference from the barrel's weaponPos to the
            // target. The ray below uses it directly as its world direction from the fire point.
            Vector3 weaponPos_Screen = Camera.main.WorldToScreenPoint(bindWeaponInHand.weaponPos[i].transform.position);
            Vector3 shootDir = AngleCnt(toPos_Screen, weaponPos_Screen,i);
            
            Ray ray = new Ray(bindWeaponInHand.firePos[i].position, shootDir);       
            RaycastHit[] hitInfoList = Physics.RaycastAll(ray, 100, shootLayerMask); // 注意第二个参数最大射程 这是子弹最穿越距离
            // RaycastAll does not return hits in distance order, so they are sorted nearest first
            // before the pierce count is applied.
            SortHitInfoList(ref hitInfoList);
            if (hitInfoList.Length > 0)  
            {
                // With 5 hits and mBulletHitThroughCnt 1, only the nearest 2 are processed. Hits
                // on layers other than monster and ground are skipped but still use up that count.
                int totalCnt = Mathf.Min(hitInfoList.Length, weaponData.mBulletHitThroughCnt + 1); //穿透数量              
                for (int j = 0; j < totalCnt; j++)
                {
                    if (hitInfoList[j].collider.gameObject.layer == (int)ELayerDef.ELD_Monster)   //layer9-monster layer 10-Wall layer 14-MonsterHitBox
                    {
                        // Damage, effects and the tracer are delayed by travel time, e.g. a hit 20
                        // units away at mBulletSpeed 40 lands after 0.5 seconds.
                        float flyTime = hitInfoList[j].distance / weaponData.mBulletSpeed;   //计算子弹消失时间
                        Monster m = (hitInfoList[j].collider.gameObject).GetComponentInChildren<Monster>();

                        m.gameObject.GetComponent<Animator>().SetFloat("BehitBackOff", weaponData.mHitBackOff);
                        m.Behit(currAttack, flyTime);
                            BulletMgr.mInstance.CreateFireOnMonsterEffect(m.monsterData.mBehitEffect, hitInfoList[j].point, flyTime);

                        // Splash uses the last level's radius entry (index 9), and only the first
                        // processed hit triggers it. The directly hit monster is excluded so it is
                        // not damaged twice.
                        if (j == 0 && weaponData.mBulletExplodeRadiusN[9] > 0)
                        {
                            RaycastHit[] monsterColldierList = Physics.SphereCastAll(hitInfoList[j].point,
                                weaponData.mBulletExplodeRadiusN[9],
                                shootDir, 0, shootLayerMask);
                            for (int k = 0; k < monsterColldierList.Length; k++)
                            {
                                Monster m1 = (monsterColldierList[k].collider.gameObject).GetComponentInChildren<Monster>();
                                if (m1 != null && m1 != m)
                                {
                                    m1.gameObject.GetComponent<Animator>().SetFloat("BehitBackOff", weaponData.mHitBackOff);
                                    m1.Behit(currAttack, flyTime);
                                }
                            }                       
                        }

                            // Among monster hits, only the one at the end of the pierce range
                            // draws the tracer.
                            if (j + 1 == totalCnt)      //j+1==totalCnt当前是最后一次循环
                        {
                            BulletMgr.mInstance.FireABullet(weaponData.mBulletName,
                                bindWeaponInHand.firePos[i].position,
                                hitInfoList[j].point, flyTime);
                        }
                    }
                    else if (hitInfoList[j].collider.gameObject.layer == (int)ELayerDef.ELD_Ground)
                    {
                        // Ground stops the bullet: it draws the tracer and ground effect, applies
                        // splash around the impact, and the break below ends processing of further
                        // hits.
                        float flyTime = hitInfoList[j].distance / weaponData.mBulletSpeed;   //计算子弹消失时间
                        BulletMgr.mInstance.FireABullet(weaponData.mBulletName, bindWeaponInHand.firePos[i].position, hitInfoList[j].point, flyTime);
                        BulletMgr.mInstance.CreateFireOnGroundEffectNew(weaponData.mFireOnGroundEffectName, hitInfoList[j].point, flyTime);

                        //产生地面子弹爆炸
                        if (weaponData.mBulletExplodeRadiusN[9] > 0)
                        {
                            RaycastHit[] monsterColldierList = Physics.SphereCastAll(hitInfoList[j].point,
                                weaponData.mBulletExplodeRadiusN[9],
                                shootDir, 0, shootLayerMask);
                            for (int k = 0; k < monsterColldierList.Length; k++)
                            {
                                // This splash looks for Monster on the collider's own object
                                // rather than its children, and it has no direct target to
                                // exclude.
                                Monster m1 = (monsterColldierList[k].collider.gameObject).GetComponent<Monster>();
                                if (m1 != null)
                                {
                                    m1.gameObject.GetComponent<Animator>().SetFloat("BehitBackOff", weaponData.mHitBackOff);
                                    m1.Behit(currAttack, flyTime);
                                }
                            }

                        }

                        break;
                    }
                }
               
            }
            else
            {
                // A miss sends the tracer to the full 100-unit range with the matching travel
                // time.
                Vector3 targetPos = ray.GetPoint(100);
                BulletMgr.mInstance.FireABullet(weaponData.mBulletName, bindWeaponInHand.firePos[i].position, targetPos, 100 / weaponData.mBulletSpeed);
            }

            for (int j = 0; j < bindWeaponInHand.fireImage.Length; j++)
            {
                // Deactivating and then reactivating restarts each flash; Update hides them again
                // after the 0.15 seconds set below.
                bindWeaponInHand.fireImage[j].SetActive(false);
                bindWeaponInHand.fireImage[j].SetActive(true);
            }
            fireImgTime = 0.15f;
            ani.Play("sheji", -1, time);
        }
        {
            // One Shoot call spends one bullet and one fire interval however many barrels fired.
            // An emptied clip starts a reload only if reserve bullets remain.
            fireIntervalLeftTime = fireInterval;
            clipBulletCnt--;
            if (clipBulletCnt == 0 && totalBulletCnt > 0)
            {
                StartReloadClip();
            }
        }
        weaponIcon.SetBulletCnt(clipBulletCnt, totalBulletCnt);     

    }

    public void StartReloadClip()
    {
        // This only starts the countdown; Update calls ReloadClip when it reaches zero.
        reloadLeftTime = reloadTime;
    }

    private void OnPlayReloadClipSound()
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("Reload");
    }

    public void ReloadClip()
    {
        // A reserve of at least one clip fills the clip and pays for it, except for the five
        // listed IDs, whose reserve is left unchanged. A smaller reserve is emptied into the clip.
        // The clip value is overwritten, not added to. With volume 30, reserve 45 gives clip 30
        // and reserve 15, then clip 15 and reserve 0.
        if (totalBulletCnt >= weaponData.mClipVolume)
        {
            clipBulletCnt = weaponData.mClipVolume;
            if (weaponData.mID != 1 
                && weaponData.mID != 6 
                && weaponData.mID != 11
                && weaponData.mID != 16
                && weaponData.mID != 21)
            {
                totalBulletCnt = totalBulletCnt - weaponData.mClipVolume;                
            }
        }
        else
        {
            clipBulletCnt = totalBulletCnt;
            totalBulletCnt = 0;
        }
        weaponIcon.SetBulletCnt(clipBulletCnt, totalBulletCnt);
    }

    public void SaveWeaponIntoToFile()
    {
        // Clip and reserve are saved as one total, which LoadWeapon later splits again through
        // ReloadClip.
        GlobalData.SetWeaponBulletCnt(weaponData.mID, clipBulletCnt + totalBulletCnt);
    }

    public void SelectAsCurWeapon()
    {
        // Selection also switches Update to the full-speed reload countdown and lets CanShoot pass
        // its first check.
        isCurSelectWeapon = true;
        if (bindWeaponInHand != null)
        {
            bindWeaponInHand.gameObject.SetActive(true);
            // The second gun is shown only when the held model's flag is set.
            if(bindWeaponInHand.flag == true)
            {
                bindWeaponInHand.secondGun.SetActive(true);
            }
            
        }
        weaponIcon.OnSelected();
    }

    public void Unselect()
    {
        isCurSelectWeapon = false;
        if (bindWeaponInHand != null)
        {
            bindWeaponInHand.gameObject.SetActive(false);
            if (bindWeaponInHand.flag == true)
            {
                bindWeaponInHand.secondGun.SetActive(false);
            }
        }
        weaponIcon.OnUnselected();
    }

    private void SortHitInfoList(ref RaycastHit[] list)
    {
        // Sorts in place by ascending hit distance with pairwise swaps, which is quadratic in the
        // hit count; fewer than two hits need no work.
        if (list.Length < 2)
            return;
        for (int i = 0; i < list.Length - 1; i++)
        {
            for (int j = i + 1; j < list.Length; j++)
            {
                if (list[i].distance > list[j].distance)
                {
                    RaycastHit r = list[i];
                    list[i] = list[j];
                    list[j] = r;
                }
            }
        }
    }
}
