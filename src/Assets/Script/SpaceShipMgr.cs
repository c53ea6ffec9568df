/*
 * Drives the ship's entry flight, its charge indicator and its attack. Each enable puts the object
 * at startPos and finds the Ship-tagged object and its Animator; Update then slides it left,
 * decelerating for about 2 s before closing in on x = -6.8 in roughly 0.5 s, and calls
 * CameraShake.InitSnake once it reaches x ≤ 5. A full charge in WeaponMgr.starShipCDStarCur
 * brightens mSpaceFullPower; OnClickShip spends it, plays the attack and later raises
 * monsterHitEvent.
 */
using UnityEngine;

public class SpaceShipMgr : MonoBehaviour
{
    public static SpaceShipMgr mInstance = null;//用于消息委托

    //飞船
    public GameObject spaceShip;

    //飞船攻击效果
    public GameObject spaceShipEffect;

    //飞船攻击满能量显示
    public GameObject mSpaceFullPower;

    //飞船落下时落地的效果
    public GameObject mSpaceDownEffect;

    //初始位置
    public Transform startPos;

    //怪兽受伤委托（动态分配）
    public delegate void monsterHitHandler();
    public monsterHitHandler monsterHitEvent;

    //动画
    public Animator spaceShipAni;

    public float acceSpeed;

    public float initSpeed;

    public float flyTime = 2.5f;

    public float timeCnt;

    public bool moveTag;

    public bool speedCnt;

    public bool snakeFlag;

    public bool mSpaceFull;

    //音效
    public AudioSource mAudioSource;
    public AudioClip[] mSounds;

    public GameObject mCamera;

    private void Start()
    {
        // Subscribed once per Start; EffectAni invokes the delegate two seconds after each attack,
        // which calls WeaponMgr.OnMonsterBeHit.
        monsterHitEvent += WeaponMgr.mInstance.OnMonsterBeHit;

        if (null == this.GetComponent<AudioSource>())
        {
            this.gameObject.AddComponent<AudioSource>();
        }

        mAudioSource = this.GetComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
    }

    public void OnPlaySound(string param = "")
    {
        foreach (AudioClip sound in mSounds)
        {
            if (param == sound.name)
            {
                mAudioSource.clip = sound;
                break;
            }
        }
        if (!SoundEffectMgr.mInstance.isSoundEffectTag)
            return;

        mAudioSource.Play();
    }

	void OnEnable ()
	{
        transform.position = startPos.position;
        spaceShip = GameObject.FindGameObjectWithTag("Ship");
        spaceShipAni = spaceShip.GetComponent<Animator>();

		// With flyTime 2.5: initSpeed = 33.4 / 2.5 = 13.36 units/s and acceSpeed = 13.36 / 2.5 =
		// 5.344 units/s², so the speed would reach zero after 2.5 s.
		initSpeed = 33.4f / flyTime;
		acceSpeed = initSpeed / flyTime;
        speedCnt = false;
        mSpaceFull = false;

        OnDisPlayEffect();
	}

    /// <summary>
    /// Init the space down effect.
    /// </summary>
    void OnDisPlayEffect()
    {
        mSpaceDownEffect.SetActive(true);
    }
	
    /// <summary>
    /// Raises the attack event.
    /// 飞船攻击动画
    /// </summary>
    public void OnAttack()
    {
        // ShipBeHit later clears BeHit and restores Idle once that animation state has played
        // through.
        spaceShipAni.SetBool("BeHit", true);
        spaceShipAni.SetBool("Idle", false);

        OnPlaySound("MosterKnock");
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Deceleration phase: it ends when timeCnt passes 2 s, with the speed down to about 13.36
        // - 5.344 × 2 = 2.67 units/s after roughly 16 units of travel.
        if (timeCnt <= 2f && initSpeed >= 0f)
        {
            initSpeed -= acceSpeed * Time.deltaTime;
            timeCnt += Time.deltaTime;

            transform.position = new Vector3(transform.position.x - initSpeed * Time.deltaTime, transform.position.y, transform.position.z);
        }
        else if (timeCnt > 2f)
        {
            if (transform.position.x > -6.8)
            {
                if (!speedCnt)
                {
                    // Computed once: the speed that covers the remaining distance to x = -6.8 in
                    // 0.5 s, e.g. from x = 1.2 it is 8 / 0.5 = 16 units/s; movement stops once x
                    // is at or below -6.8.
                    initSpeed = (transform.position.x + 6.8f) / 0.5f;
                    speedCnt = true;
                }

                timeCnt += Time.deltaTime;

                transform.position = new Vector3(transform.position.x - initSpeed * Time.deltaTime, transform.position.y, transform.position.z);
            }
        }

        if (!snakeFlag)
        {
            if (transform.position.x <= 5)
            {
                snakeFlag = true;
                CameraShake.mInstance.InitSnake(2.1f);
            }
        }

        //飞船能量大于10时攻击满能量显示
        if (WeaponMgr.mInstance.starShipCDStarCur >= 10)
        {
            // Only set here; it is cleared on enable and in EffectAni, so after a click the
            // indicator stays bright until the attack finishes.
            mSpaceFull = true;
        }

        if (mSpaceFull)
        {
            mSpaceFullPower.GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, 1);
        }
        else
        {
            mSpaceFullPower.GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, 0.5f);
        }
	}

    //用于动画的时间函数，实现具体效果
    public void OnClickShip()
    {
        PlayerData playerData = StaticDataMgr.mInstance.playerDataMap[MenuMgr.mCurShowPlayerID];
        // Below a full charge of 10 the click does nothing.
        if (WeaponMgr.mInstance.starShipCDStarCur < 10)
        {
            return;
        }
        WeaponMgr.mInstance.starShipCDStarCur = 0;
        WeaponMgr.mInstance.OnInitShipPower();
        WeaponMgr.mInstance.effectFlag = true;

        WeaponMgr.mInstance.SpaceShipEffect();

        spaceShipAni.SetBool("Attack", true);
        spaceShipAni.SetBool("Idle", false);
        //攻击效果
        if (spaceShipEffect == null)
        {
            // The effect is built on the first attack and reused on later ones.
            CreateAttackEffect(playerData);
        }
        spaceShipEffect.SetActive(true);

        this.gameObject.GetComponentInChildren<ShipEffect>().OnPlaySound("ShipFire");

        // Two seconds on, EffectAni ends the attack animation and hits the monster; at six seconds
        // EffectCD hides the effect.
        Invoke("EffectAni", 2.0f);
        Invoke("EffectCD", 6.0f);
    }

    //生成攻击效果
    void CreateAttackEffect(PlayerData playerData)
    {
        //生成效果（型号）
        WeaponData weapon = StaticDataMgr.mInstance.weaponDataMap[playerData.mStarshipID];
        if (weapon == null)
            return;
        GameObject effect = H.GetResource(weapon.mShipEffectName, "SpaceShip") as GameObject;
        spaceShipEffect = Instantiate(effect) as GameObject;
        spaceShipEffect.transform.parent = spaceShip.transform;
        // Parented to the ship at a fixed local offset, so it follows the ship as it moves.
        spaceShipEffect.transform.localPosition = new Vector3(1.62f, 0.08f, -1.67f);

    }
    
    //攻击效果生成函数，效果挂接在下面
    private void EffectAni()
    {
        spaceShipAni.SetBool("Attack", false);
        mSpaceFull = false;
        spaceShipAni.SetBool("Idle", true);
        monsterHitEvent();
    }

    private void EffectCD()
    {
        spaceShipEffect.SetActive(false);
    }
}
