/*
 * Behaviour for one monster, placed on a child object whose parent holds its position and
 * BoxCollider. LoadMonsterData scales speed, HP and attack by the current level's ratios and
 * writes them into Animator parameters that drive walking, hits and attacks. It also creates a
 * minimap icon under the LittleMap object. Update moves the icon with the parent's x position and
 * stops or resumes walking by monster type: ranged monsters hold at a random range for a few
 * attack rounds, the boss stops once at a summon point, and summoners stop at a door. Collisions
 * with the ship or the shield stop the monster and decide which target OnAttack damages. Behit
 * lowers HP after an optional delay; on the first drop to zero it plays death effects, notifies
 * GS_Game and destroys the parent after 0.8 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Monster : MonoBehaviour
{
    //monster type Enum
    public enum MonsterType
    {
        Short_Attack = 0,
        Long_Attack = 1,
		Fly_Attack = 2,

        long_Summon = 3,//远距离召唤
        Summon_monsters = 4,//小怪召唤

    };

	public enum TriggerType
	{
		StarShip = 0,
		ShieldsWall = 1
	}

    //times of attack
    public int attack;
    /// <summary>
    /// Set on the first death, so hits landing before the delayed Destroy do not repeat the death
    /// branch.
    /// </summary>
    private bool dead;

	//postion and normal data
	private float postionX;
    public float mWalkSpeed;
	public GameObject monsterSprite;
	public GameObject monsterSpriteRoot;

    public GameObject mBrokenFrozen;
    public GameObject mBrozenEffect;

	public GameObject mWalkEffect;

	public GameObject mAttackEffect;

	public GameObject mDieEffect;

    public GameObject mSummmonEffect;
    public GameObject mSummonsOpen;

    public GameObject mRollEffect;
    public GameObject mPawEffect;
    public GameObject mPawAttackEffect;

    public GameObject mFloatFont;

    public int eMonsterNum;
    
    private Animator animator;

    public MonsterType eMonsterType;
    public MonsterData monsterData;

	public TriggerType triggerType;

    /// <summary>
    /// Random world-x thresholds set in Start: mSummonPosX is where the boss stops to summon, and
    /// mFarAttackPosX is where a ranged monster halts.
    /// </summary>
    private float mSummonPosX;
    private float mFarAttackPosX;

	public bool mFarAttack = true;
	public bool mSummonAttack = true;
	public bool mCanWalk = true;

	public int mAttackNum; //攻击小人波数，2-3波
	/// <summary>
	/// Compared with mAttackNum in Update; once it reaches that value, the ranged monster stops
	/// holding position.
	/// </summary>
	public int mAttackCnt;
	public int mDamage; //伤害
	public bool shipAttack;
	public int shipAttackCnt;

    //BOSS
    public enum BossState
    {
        Front_Go = 0,
        Back_Go = 1,
        Summon_Monster = 2,
        Long_Attack = 3,
    }
    public BossState bossState;

    //召唤师
    public enum SummonersState
    {
        Summoners_Roll = 0,
        Summoners_Open = 1,
        Summoners_Walk = 2
    }

    public SummonersState summonersState;

    public bool isCanAttack; //能不能攻击
    public float mOpenX; //开门X坐标
    public List<GameObject> mSummonMonsterLists = new List<GameObject>(); //召唤怪物List
    public bool isBossBack; //是否达到召唤点
    public bool isSummmonBack;

    public float mSummonTime = 4.0f; //怪物召唤时间间隔
    public float mMonsterHP; //怪物血量

    public float shipAttackTime = 0.2f;

    public void OnEnter()
    {

    }


    void Awake()
    {
    }

    void Start()
    {

		mSummonPosX = Random.Range (1.5f,1.6f);
		mFarAttackPosX = Random.Range (4.93f, 6.3f);
        // The int overload excludes the upper bound, so this yields 2 or 3 attack rounds.
        mAttackNum = Random.Range(2, 4);
    }

    //开关特效
    public void SummonEffectChange()
    {
        mSummmonEffect.SetActive(!mSummmonEffect.activeSelf);
    }

    void Update()
    {
		if (monsterSprite != null) 
		{
			// Maps the parent's local x onto a 0–1 ratio: x = -3.5 gives 1 and x = 8.5 gives 0.
			// Past 8.5 the ratio is negative and the early return skips the rest of Update,
			// including all the movement logic below.
			float ratio = (gameObject.transform.parent.localPosition.x + 3.5f) / 12;
			ratio = 1.0f - ratio;

			if (ratio < 0.0f) 
			{
				return;
			}

			// Only ever switches the icon on here; it is not hidden again when the monster moves
			// back.
			if (gameObject.transform.localPosition.x <= 7.71) 
			{
				monsterSprite.SetActive (true);
			}

			// The icon x runs from 40 at ratio 0 to -116 at ratio 1. For example, parent x = 2.5
			// gives ratio 0.5 and icon x = -38.
			monsterSprite.transform.localPosition = new Vector3 (40 - 156 * ratio, monsterSprite.transform.localPosition.y, monsterSprite.transform.localPosition.z);
		}

		if (eMonsterType == MonsterType.Long_Attack) 
		{
            if (mAttackCnt >= mAttackNum)
            {
                mFarAttack = false;
            }

            // Holds the monster still while its parent is at or left of the chosen range and it
            // still has attack rounds left.
            if ((mFarAttackPosX >= transform.parent.transform.position.x) && (mFarAttack == true)) 
			{
                animator.SetFloat("WalkSpeed", 0.0f);
			} 
		}

        //boss一开始就操作变量，导致冲不进去
        if(eMonsterType == Monster.MonsterType.long_Summon)
        {
			// The boss child is pinned to a fixed local offset every frame, so only the parent
			// moves.
			transform.localPosition = new Vector3 (4.65f, -1.07f, 0);

            //当前位置靠近召唤点
            if (mSummonPosX >= transform.parent.transform.position.x && bossState == BossState.Front_Go &&isBossBack == false)
            {
                isBossBack = true;
                bossState = BossState.Summon_Monster;
                animator.SetFloat("WalkSpeed", 0f);
            }
            else if(bossState == BossState.Back_Go)
            {
				
            }

        }

        //当前位置靠近门
        if (eMonsterType == Monster.MonsterType.Summon_monsters)
        {
            if (mOpenX > transform.parent.transform.position.x-4.7f && summonersState == SummonersState.Summoners_Roll)
            {
                // Moving mOpenX 200 units lower makes this door check fail from then on, so the
                // summoner stops at the door only once.
                mOpenX = mOpenX- 200.0f;
                animator.SetFloat("WalkSpeed", 0f);
            }
            else if (summonersState == SummonersState.Summoners_Walk)
            {
                animator.SetFloat("WalkSpeed", mWalkSpeed);
            }
        }

		//当护罩被摧毁后，小怪出现怪物状态
		if((WeaponMgr.mInstance.item1Prefab != null) && (WeaponMgr.mInstance.item1Prefab.activeSelf == false) && (triggerType == TriggerType.ShieldsWall))
		{
			if(eMonsterType == MonsterType.Short_Attack || eMonsterType == MonsterType.Fly_Attack || eMonsterType == MonsterType.Long_Attack)
			{
				animator.SetFloat ("WalkSpeed", mWalkSpeed);
			}
		}

		// A ranged monster that has used up its rounds walks again, unless a collision has cleared
		// mCanWalk.
		if(!mFarAttack &&( eMonsterType == MonsterType.Long_Attack) &&(mCanWalk == true))
		{
			animator.SetFloat ("WalkSpeed", mWalkSpeed);	
		}
    }

    //召唤出小怪，在Monster.Anamtion状态里面动态调用
    public void CreateSummonMonster(float X)
    {
		// Summons happen only while the game is in EGS_Game.
		if(GameLogic.mInstance.firstGameState == EGameState.EGS_Game)
		GS_Game.mInstance.CreateSummonMonster(monsterData.mSummonMonsterID, monsterData.mSummonMonsterCnt,X);
    }

    public void LoadMonsterData(MonsterData data)
	{
		// Searches by name on every load, so the scene must contain an object called LittleMap.
		monsterSpriteRoot = GameObject.Find ("LittleMap");
		
		monsterData = data;

		animator = GetComponent<Animator>();
		animator.SetBool("Open",true);
		// For example, a base speed of 1.2 with a level ratio of 1.5 gives a walk speed of 1.8.
		float walkSpeed = data.mWalkSpeed * GameLogic.sCurLevelData.mMonsterWalkSpeedRatio;
        mWalkSpeed = walkSpeed;
        animator.SetFloat("WalkSpeed", walkSpeed);

		float hp = data.mHp * GameLogic.sCurLevelData.mMonsterHpRatio;
        mMonsterHP = hp;
        animator.SetFloat("Hp", hp);

		// Truncates: an attack of 10 with a ratio of 1.25 gives 12.5, stored as 12.
		attack = (int)(data.mAttack * GameLogic.sCurLevelData.mMonsterAttackRatio);
        animator.SetFloat("AttackInterval", data.mAttackInterval);

		GameObject spritePrefab = H.GetResource(monsterData.mResName + "sprite","MonsterPrefabs") as GameObject;
        monsterSprite = (GameObject)Instantiate(spritePrefab);
        monsterSprite.transform.SetParent(monsterSpriteRoot.transform);
        monsterSprite.GetComponent<Image>().SetNativeSize();

        if (Application.isMobilePlatform)
        {
			monsterSprite.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		}
		else
		{
			monsterSprite.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		}

		// At spawn the icon is shown only within local x 10.5; Update later shows it from 7.71
		// inward.
		if (gameObject.transform.localPosition.x <= 10.50f)
		{
			monsterSprite.SetActive (true);
		}
		else 
		{
			monsterSprite.SetActive (false);
		}

		monsterSprite.transform.localPosition = 
			new Vector3(40,0,0);

		postionX = gameObject.transform.localPosition.x;
	}

    void OnTriggerEnter(Collider other)
    {
		// Matches the instantiated ship by its clone name, so only an object named exactly this
		// triggers the stop.
		if((other.gameObject.name == "starship1(Clone)"))
		{
			triggerType = TriggerType.StarShip;

			animator.SetFloat("WalkSpeed", 0f);
			mCanWalk = false;

			// Summoners blow up on contact: Behit with their full HP kills them at once, and
			// OnAttack still hits the target.
			if(eMonsterType == MonsterType.Summon_monsters)
			{
				BulletMgr.mInstance.CreateMonsterExplode("MonsterExplode", this.transform.position,0.0f);
				Behit(mMonsterHP,0.0f);
				OnAttack();
			}

			if(eMonsterType == MonsterType.Fly_Attack)
			{
				// Flying monsters are pushed back 1 unit along x over 0.8 s after touching the
				// ship.
				iTween.MoveTo (transform.parent.gameObject, new Vector3 (transform.parent.gameObject.transform.position.x + 1.0f, transform.parent.gameObject.transform.position.y, transform.parent.gameObject.transform.position.z), 0.8f);
			}
		}
    }

	void OnCollisionEnter(Collision other)
	{
		if ((other.gameObject.name == "item11(Clone)")) 
		{
			triggerType = TriggerType.ShieldsWall;

			animator.SetFloat("WalkSpeed", 0f);
			mCanWalk = false;

			if(eMonsterType == MonsterType.Summon_monsters)
			{
				BulletMgr.mInstance.CreateMonsterExplode("MonsterExplode", this.transform.position,0.0f);
				Behit(mMonsterHP,0.0f);
				OnAttack();
			}
		}
	}

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Ship")
        {
			mCanWalk = false;

			// Targets the shield while a shield clone exists and is active; otherwise it targets
			// the ship.
			if(GameObject.Find("item11(Clone)") != null && GameObject.Find("item11(Clone)").activeSelf == true)
			{
				triggerType = TriggerType.ShieldsWall;
				animator.SetFloat("WalkSpeed", 0f);
			}
			else
			{
				triggerType = TriggerType.StarShip;
				animator.SetFloat("WalkSpeed", 0f);
			}
				
        }
	}

    public void Behit(float damage, float delay)
    {
        // Runs as a coroutine so a delay does not block the caller.
        StartCoroutine(BehitImpl(damage, delay));
    }

    IEnumerator ShipAttack()
    {
        // While this coroutine runs, the hit crossfade in BehitImpl slows to 1.8 s, then returns
        // to 0.2 s.
        shipAttackTime = 1.8f;
        yield return new WaitForSeconds(shipAttackTime);
        shipAttackTime = 0.2f;
    }

    public void ShipAttackU()
    {
        StartCoroutine(ShipAttack());
    }

    IEnumerator BehitImpl(float damage, float delay)
    {

        if (delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }

        if (GameLogic.mInstance.firstGameState == EGameState.EGS_Game)
        {
            // HP is clamped at zero and mirrored into the Animator's Hp parameter, which drives
            // its states.
            mMonsterHP = Mathf.Max(mMonsterHP - damage, 0.0f);
            Debug.LogWarning("the damage is :" + damage);

            animator.SetFloat("Hp", mMonsterHP);
            if (mMonsterHP > 0.0f)
            {
				mDamage = (int)damage; //记录伤害值
                LittleMonsterBeHitSoundMgr.mInstance.OnPlaySound("");
                if (eMonsterType != MonsterType.long_Summon)
                {
                    animator.CrossFade("Behit", shipAttackTime);
                }
                else
                {
					// The boss plays no Behit state; layer 1 is raised for 0.5 s, and only while
					// isCanAttack is false.
					if(isCanAttack == false)
					{
                    animator.SetLayerWeight(1, 1);
                    Invoke("ChangeWeight", 0.5f);
					}
                }
            }
            else if (!dead)
            {
                if (eMonsterType == MonsterType.Fly_Attack)
                {
                    FlyMonsterDieSoundMgr.mInstance.OnPlaySound("FlyMonsterDie");
                }
                else if (eMonsterType == MonsterType.long_Summon)
                {
                    BossSoundMgr.mInstance.OnPlaySound("BossDie");
                }
                else
                {
                    LittleMonsterDieSoundMgr.mInstance.OnPlaySound("");
                }

                if(eMonsterType == MonsterType.Long_Attack)
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                }

                animator.CrossFade("Die", 0.2f);
                mDieEffect.SetActive(true);

                // Turning off the parent collider stops further trigger and collision events
                // during the 0.8 s before destruction.
                this.gameObject.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
                GS_Game.mInstance.OnMonsterDie(this.gameObject.transform.parent.position);
                dead = true;

                Destroy(monsterSprite, 0.8f);

                mBrokenFrozen.SetActive(false);
                mBrozenEffect.SetActive(false);
                Destroy(mBrokenFrozen, 0.8f);
                Destroy(mBrozenEffect, 0.8f);


                // The parent, the icon and both frozen effects are all destroyed after the same
                // 0.8 s.
                Destroy(this.gameObject.transform.parent.gameObject, 0.8f);
            }

        }

    }

    void ChangeWeight()
    {
        animator.SetLayerWeight(1, 0);
    }

    public void OnAttack()
    {
		// Returns before the camera shake and any damage when no GS_Game instance exists.
		if (null == GS_Game.mInstance) 
		{
			return;	
		}

		CameraShake.mInstance.InitSnake(0.1f);

		// triggerType, set by the most recent collision, chooses between damaging the shield and
		// damaging the player.
		if(triggerType == TriggerType.ShieldsWall)
		{
			WeaponMgr.mInstance.OnAttackShields(attack);
		}
		else
		{
			GS_Game.mInstance.player.OnBehit(attack);
		}

		if(eMonsterType == MonsterType.Fly_Attack)
		{
			// Flying monsters jump back 1.8 units after every attack.
			iTween.MoveTo (transform.parent.gameObject, new Vector3 (transform.parent.gameObject.transform.position.x + 1.8f, transform.parent.gameObject.transform.position.y, transform.parent.gameObject.transform.position.z), 0.8f);
		}
    }

	public void AttackEffectShow()
	{
		mAttackEffect.SetActive (true);
		// Shows the attack effect and hides it again after 0.8 s through the coroutine below.
		StartCoroutine(mAttackCD(mAttackEffect,0.8f));
	}

	IEnumerator mAttackCD(GameObject obj,float time)
	{
		yield return new WaitForSeconds(time);
		obj.SetActive(false);
	}
}
