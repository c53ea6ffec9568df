/*
 * Handles the player's aiming, firing, hit points and material swap. While GameLogic's
 * firstGameState is EGS_Game and isCanShoot is on, Update reads a touch or the Fire1 button and
 * starts a coroutine. That coroutine poses the Shoot or grenade animation at a frame matched to
 * the aim angle, waits one frame, then fires through WeaponMgr. Without input, an idle timer
 * returns the animator to Stand. OnBehit lowers hp and notifies listeners, including the ship
 * manager that Start subscribes; GetHpPercent and grenade throws read playerData, which
 * SetPlayerData sets along with hp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour
{

    public static Player mInstance = null;

    public GameObject gunHookPoint;
    public GameObject gunHookPoint1;
    public int hp;
    /// <summary>
    /// The values match the ints passed to SwitchWeaponType.
    /// </summary>
    public enum CurWeaponType
    {
        Weapon_Type = 0,
        Grenade_Type = 1,
    }

    public CurWeaponType curWeaponType = CurWeaponType.Weapon_Type;

    private Animator animator;
    public float idleTime = 1.0f;
    public PlayerData playerData;
    public delegate void beHitHandler();
    /// <summary>
    /// Start subscribes spaceShipMgr.OnAttack here, and OnBehit invokes it after every hit.
    /// </summary>
    public beHitHandler beHandEvent;
    public SpaceShipMgr spaceShipMgr;
    public AudioSource weaponAudio;
    public AudioClip weaponClip;

    /// <summary>
    /// Seconds left before the idle animation; reset to idleTime whenever firing input is read.
    /// </summary>
    private float idleTimeC;
    /// <summary>
    /// True once Stand has been cross-faded, so the idle transition runs only once per idle period.
    /// </summary>
    public bool standFlag = false;

    public List<SpriteRenderer> mSpriteList;
    public Material[] mHormone;
    public GameObject mHormoneEffect;

    /// <summary>
    /// Aim angle in degrees before clamping; negative values point above the player.
    /// </summary>
    public float AngleBuf; //子弹角度
    public bool isCanShoot; //能不能射击
    void Start()
    {
        animator = GetComponent<Animator>();
        // The ship manager sits four levels above this object.
        spaceShipMgr = transform.parent.parent.parent.parent.GetComponent<SpaceShipMgr>();
        beHandEvent += spaceShipMgr.OnAttack;
        weaponAudio = gameObject.GetComponent<AudioSource>();
        idleTimeC = idleTime;
    }

    /// <summary>
    /// These aim-angle limits map onto the Shoot clip's normalized time: -70.19 maps to its start
    /// and 60 to its end.
    /// </summary>
    const float shootAnimAngle_Min = -70.19f;
    const float shootAnimAngle_Max = 60f;
    void Update()
    {
        // Nothing runs while the time scale is 0 or isCanShoot is off.
        if (Time.timeScale == 0 || !isCanShoot)
        {
            return;
        }
        if (GameLogic.mInstance.firstGameState != EGameState.EGS_Game) //该状态为新手引导 false
        {
            return;
        }
        //射击判定
        if (hp > 0 && Application.isMobilePlatform)
        {
            // Only touches to the right of the player's screen position fire. Touches over UI
            // elements reset the idle timer without firing.
            if (Input.touchCount > 0 && Input.mousePosition.x > Camera.main.WorldToScreenPoint(transform.position).x)//全屏射击
            {
                if (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        if (curWeaponType == CurWeaponType.Weapon_Type)
                        {
                            StartCoroutine(ShootToPos(Input.mousePosition));
                        }
                        else
                        {
                            StartCoroutine(GrenadeToPos(Input.mousePosition));
                        }
                        
                    }
                    
                    idleTimeC = idleTime;
                    standFlag = false;
                }
            }
            else
            {
                idleTimeC -= Time.deltaTime;
                if (idleTimeC < 0 && hp > 0 && !standFlag)
                {
                    animator.speed = 1f;
                    animator.CrossFade("Stand", 0.1f);
                    
                    standFlag = true;
                }
            }
        }
        else if (!Application.isMobilePlatform)
        {
            if (Input.GetButton("Fire1") && hp > 0)
            {
                // On desktop, firing happens only with the pointer more than 250 pixels from the
                // left edge.
                if (Input.mousePosition.x > 250f)
                {
                    if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                    {
                        if (curWeaponType == CurWeaponType.Weapon_Type)
                        {
                            StartCoroutine(ShootToPos(Input.mousePosition));
                        }
                        else
                        {
                            StartCoroutine(GrenadeToPos(Input.mousePosition));
                        }
                    }
                    idleTimeC = idleTime;
                    standFlag = false;
                }
            }
            else
            {
                idleTimeC -= Time.deltaTime;
                if (idleTimeC < 0 && hp > 0 && !standFlag)
                {
                    animator.speed = 1f;
                    animator.CrossFade("Stand", 0.1f);
                    standFlag = true;
                }
            }
        }
        
    }
    
    //射击
    private IEnumerator ShootToPos(Vector3 toPos)
    {
        if (animator != null)
        {
            Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The target is lowered by 2 screen units before the angle is taken, unlike in
            // GrenadeToPos.
            Vector3 shootdir = new Vector3(toPos.x, toPos.y - 2f, toPos.z) - playerScreenPos;
            // Vector3.Angle returns an unsigned value from 0 to 180, so the sign is set by whether
            // the target is above the player.
            float angleToX = Vector3.Angle(new Vector3(1, 0, 0), shootdir);
            if (toPos.y > playerScreenPos.y)
            {
                angleToX = -angleToX;
            }
            AngleBuf = angleToX;

            angleToX = Mathf.Max(shootAnimAngle_Min, angleToX);
            angleToX = Mathf.Min(shootAnimAngle_Max, angleToX);

            const float shootAnimAngle_Abs = shootAnimAngle_Max - shootAnimAngle_Min;
            // Example: an angle of -5 gives (-5 + 70.19) / 130.19 ≈ 0.50, the middle of the clip.
            float time = (angleToX - shootAnimAngle_Min) / shootAnimAngle_Abs;
            // Keeps the time strictly between 0 and 1.
            time = Mathf.Max(time, 0.00001f);
            time = Mathf.Min(time, 0.99999f);
            // Speed 0 freezes the Shoot clip on the frame that matches the aim.
            animator.speed = 0f;
            animator.Play("Shoot", -1, time);
            //等待一帧，防止动画和子弹同时发射
            yield return null;
            // Each frame of held input starts another coroutine; whether a shot actually happens
            // is decided by the weapon's CanShoot.
            Weapon curWeapon = WeaponMgr.mInstance.GetCurWeapon();
            if (curWeapon != null)
            {
                if (curWeapon.CanShoot())
                {
                    curWeapon.Shoot(toPos, playerScreenPos, animator, time);
                }
            }
        }
    }

    /// <summary>
    /// Requires mHormone to hold at least two materials and mHormoneEffect to have at least two
    /// children. Turning on gathers every child SpriteRenderer into mSpriteList and gives each
    /// mHormone[1]. Turning off restores mHormone[0] to the gathered renderers and puts each
    /// sprite's texture back on the material.
    /// </summary>
    public void OnHormoneActive(bool active)
    {
        if (!active)
        {
            foreach(SpriteRenderer sr in mSpriteList)
            {
                sr.material = mHormone[0];
                sr.material.SetTexture("node_3381", sr.sprite.texture);
            }
            mHormoneEffect.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            mSpriteList.Clear();
            foreach (SpriteRenderer sr in transform.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.material = mHormone[1];
                mSpriteList.Add(sr);
            }
            mHormoneEffect.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    //切换武器
    public void SwitchWeaponType(int type)
    {
        // Values other than 0 and 1 leave the weapon type unchanged.
        switch (type)
        {
            case (int)CurWeaponType.Weapon_Type:
                curWeaponType = CurWeaponType.Weapon_Type;
                break;
            case (int)CurWeaponType.Grenade_Type:
                curWeaponType = CurWeaponType.Grenade_Type;
                break;
            default:
                break;
        }
    }
    //射击炸弹
    private IEnumerator GrenadeToPos(Vector3 topos)
    {
        if (animator != null)
        {
            Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Vector3 shootdir = topos - playerScreenPos;
            float angleToX = Vector3.Angle(new Vector3(1, 0, 0), shootdir);
            if (topos.y > playerScreenPos.y)
            {
                angleToX = -angleToX;
            }
            // Uses the same angle-to-time mapping as ShootToPos, but without the 2-unit offset or
            // the clamp on time.
            angleToX = Mathf.Max(shootAnimAngle_Min, angleToX);
            angleToX = Mathf.Min(shootAnimAngle_Max, angleToX);
            const float shootAnimAngle_Abs = shootAnimAngle_Max - shootAnimAngle_Min;
            float time = (angleToX - shootAnimAngle_Min) / shootAnimAngle_Abs;
            animator.Play("shoulei1", -1, time);
            //等待一帧，防止动画和子弹同时发射
            yield return null;

            Grenade grenade = WeaponMgr.mInstance.GetGrenader();
            // The cross-fade to Stand happens whether or not the grenade is thrown.
            animator.CrossFade("Stand", 0.5f);
            if (grenade != null && grenade.GrenadeCanShoot())
            {
                // Requires a positive bullet count for the grenade id from playerData.
                if (GlobalData.GetWeaponBulletCnt(playerData.mGrenadeID) > 0)
                {
                    Vector3 worldPos = Camera.main.ScreenToWorldPoint(topos);
                    // Places the target on the player's depth plane.
                    worldPos.z = transform.position.z;
                    grenade.GrenadeShoot(worldPos);
                    grenade.GrenadeUnSelect();
                    // After a throw, the selected weapon comes back one second later.
                    Invoke("SwitchBackWeapon", 1f);
                }
            }
        }
    }

    void SwitchBackWeapon()
    {
        WeaponMgr.mInstance.SwitchWeapon(GlobalData.GetCurSelectWeapon());
    }
    //设置玩家数据
    public void SetPlayerData(PlayerData data)
    {
        playerData = data;
      
        hp = playerData.mHp;
    }
    //判断玩家是否为激活状态 战机的打开状态
    public bool PlayerIsActive()
    {
        // Reports whether the parent object is itself set active, regardless of the state of its
        // own parents.
        if (transform.parent.gameObject.activeSelf)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //扣玩家血量
    public void OnBehit(int damage)
    {
        // Clamped at zero: hp 3 hit for 5 becomes 0.
        hp = Mathf.Max(0, hp - damage);
        EventMgr.FireEvent("OnPlayerHpChanged", string.Empty);
        beHandEvent();
    }
    //播放玩家死亡动画
    public void PlayerDie()
    {
        animator.speed = 1f;
        animator.CrossFade("Die", 0.2f);
    }
    public float GetHpPercent()
    {
        // The float cast avoids integer division: hp 30 of 120 gives 0.25.
        float hpPercent = hp / (float)playerData.mHp;
        return hpPercent;
    }
}
