/*
 * Runs the in-battle weapon bar. It loads the player's equipped weapons, grenade and starship,
 * switches the current weapon, drives a ten-segment starship power gauge, and runs three
 * consumable items: shield, hormone and freeze. LoadWeaponInfo has to run before switching weapons
 * or using items, because it stores curPlayer, loads weaponList and computes the ship's charge
 * interval and attack. Update counts down the ship charge timer and each item's cooldown every
 * frame, and the SetCDProgress coroutines read those same fields to draw the cooldown fill on
 * itemImage. attackBuf holds base attack values so that OnHormoneActive can scale from them and
 * later restore them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class WeaponMgr : MonoBehaviour 
{
	public static	WeaponMgr mInstance = null;
	
	public Weapon[] weaponList;
	public ItemData[] itemDatas;//1,2,3-->盾牌，激素，冰冻
	public UnityEngine.UI.Image[] itemImage;//1,2,3-->盾牌，激素，冰冻

	public Grenade grenade;
	/// <summary>
	/// Gauge segments, indexed 0 to 9 by every loop below, so ten are expected.
	/// </summary>
	public GameObject[] starShip;//0-9
	public Weapon grenadeIcon;
	public Weapon starShipIcon;
	public GameObject starShipEffect;
	public ArrayList monsterobj = new ArrayList();
	public int	curWeaponIdx		= 1;
	public int shipPowerBuf = 11;
	/// <summary>
	/// starShipCDTime is the countdown to the next segment; starShipCDTime1 holds the per-segment
	/// interval it is reset to.
	/// </summary>
	public float starShipCDTime = 0;
	public float starShipCDTime1 = 0;
	/// <summary>
	/// Number of lit gauge segments, from 0 to 10; charging stops at 10.
	/// </summary>
	public int starShipCDStarCur = 0;
	public int starShipID = 0;
	public  WeaponData ShipData;
	public WeaponData grenadeData;
	/// <summary>
	/// True while the ship effect drains the gauge; Update does no charging while it is set.
	/// </summary>
	public bool effectFlag=false;
	public float attackValue=0;
	//道具技能相关
	public GameObject mShield;
	public GameObject spaceShip;
	public GameObject item1Prefab;
	public GameObject item2Prefab;
	public GameObject item3Prefab;
	/// <summary>
	/// For each item, xCD is the cooldown left (negative means ready), xCDRe is the full cooldown
	/// used for the fill ratio, and xContinueCD is the effect time left.
	/// </summary>
	public float item1CDRe;
	public float item1ContinueCD;//item1持续时间
	/// <summary>
	/// Starting at 0.01 lets the cooldown drop below zero within the first frames, so the item
	/// becomes usable almost at once.
	/// </summary>
	public float item1CD = 0.01f;//item1CD时间
	private float time =3f;
	public float item2CDRe;
	public float item2ContinueCD;
	public float item3ContinueCD;
	public float item2CD = 0.01f;
	public float item3CD = 0.01f;
	public float item3CDRe = 0.01f;
	/// <summary>
	/// Shield hit points; OnAttackShields subtracts from them and Update hides the shield at 0.
	/// </summary>
	public int item1Hp;
	public float item2Coefficient;
	public int item3Attack;
	public MonsterWalk monsterWalk;
	public MonsterFrozen monsterFrozen;
	private Player curPlayer;
	/// <summary>
	/// Base attacks: weapons from index 0, ship at 3, grenade at 4.
	/// </summary>
	public float[] attackBuf =new float[5];
	public GameObject UpTitle;
	public GameObject DownTitle;
	public GameObject UpTitleInPos;
	public GameObject DownTitleInPos;
	public AudioSource mAudioSource;
	public AudioClip[] mAudioClips;

	void Awake()
	{
		mInstance = this;
		if (null == GetComponent<AudioSource>()) 
		{
			gameObject.AddComponent<AudioSource>();
		}
		mAudioSource = GetComponent<AudioSource>();
		mAudioSource.playOnAwake = false;
	}
	
	void Start () 
	{
		
	}
	
	public void OnPlaySound()
	{		
	}

	public void OnInitShipPower()
	{
	}
	
	/// <summary>
	/// Shows every item as ready (fill 1). Each item button's parent is shown only when the lock
	/// tag for "item1" to "item3" at the current world map position is non-zero.
	/// </summary>
	void OnEnable()
	{
		for (int i=0;i<3;i++)
		{
			itemImage[i].fillAmount = 1;
		}

		itemImage[0].transform.parent.gameObject.SetActive (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData ("item" + 1, GlobalData.GetWorldMapPos()) != 0);
		itemImage [1].transform.parent.gameObject.SetActive (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData ("item" + 2, GlobalData.GetWorldMapPos()) != 0);
		itemImage [2].transform.parent.gameObject.SetActive (ItemLockMrg.mInstance.GetItemsLockTagFromXmlData ("item" + 3, GlobalData.GetWorldMapPos()) != 0);
	}

	/// <summary>
	/// Turns off segment i after the delay, then recurses toward 0, and clears effectFlag once
	/// segment 0 is off. Started from 9 with 0.17s, all ten segments go dark one by one over about
	/// 1.7s, and then charging resumes.
	/// </summary>
	IEnumerator StarShipCD(int i,float time)
	{
		yield return new WaitForSeconds(time);

		if (i > 0 && i <= 9) 
		{
			starShip [i].SetActive (false);
			i--;
			StartCoroutine (StarShipCD (i, time));
		} 
		else if (i == 0) 
		{
			starShip [0].SetActive (false);
			effectFlag =false;
		}
	}

	void Update () 
	{
		if (effectFlag == false) 
		{
			// Charging: the timer counts down, and once it is below 0 it is reset to the interval
			// and one more segment is lit. With a 1.5s interval the gauge fills in about 15s.
			if(starShipCDTime >= 0 &&  starShipCDStarCur < 10)
			{
				starShipCDTime -=	Time.deltaTime;
			}
			else if(starShipCDTime < 0 &&  starShipCDStarCur < 10)
			{
				starShipCDTime = starShipCDTime1;
				starShipCDStarCur ++;
				StarShipPowerCharge(starShipCDStarCur-1);
			}
		}

		// The shield logic needs the prefab created by LoadToolsItem, so item1CD does not tick
		// before that.
		if( item1Prefab != null )
		{
			if (item1ContinueCD >= 0) {
				item1ContinueCD -= Time.deltaTime;
			}
	
			// The shield ends when its effect time runs out or when its hit points reach 0.
			if(item1ContinueCD < 0)
			{
				item1Prefab.SetActive(false);
				mShield.SetActive(false);
			}

			if (item1Prefab.activeSelf == true && item1Hp <= 0)
			{
				item1Prefab.SetActive(false);
				mShield.SetActive(false);
			}

			if(item1CD >= 0)
			{
				item1CD -= Time.deltaTime;
			}
		}

		if (item2CD>=0) {
			item2CD-=Time.deltaTime;
		}

		if (item3CD >= 0) {
			item3CD-=Time.deltaTime;
		}
	}
	 
	 //星舰能量
	void StarShipPowerCharge(int starPower)
	{
		// starPower is the index of the highest segment to light: 3 turns on segments 0 to 3 and
		// turns off 4 to 9.
		if( starPower < 0 )
			return;

		for (int i = 0;i <= starPower; i++) 
		{
			starShip [i].SetActive (true);
		}
		for (int i= starPower+1; i<10; i++) 
		{
			starShip [i].SetActive (false);
		}
	}
	
	public void LoadWeaponInfo( Player player )
	{
		curPlayer	= player;
		
		for( int i=0; i<weaponList.Length; ++i )
		{
			// Clearing the loaded flags first means slots that get no weapon below stay
			// unselectable.
			weaponList[i].weaponDataLoaded = false;
		}
		
		int alterPos			= -1;
		
		//firstly, sort equipped weapons by weaponID
		int[]	weaponIDs		= GlobalData.GetSelectWeapon(GlobalData.GetCurSelectPlayerID());
		for( int i=0; i<weaponIDs.Length; ++i )
		{
			// Empty slots (0) become 99999999 so that they sort to the end and are skipped when
			// loading.
			if( weaponIDs[i] == 0 ) weaponIDs[i] = 99999999;
		}
		
		// Exchange sort in ascending order, e.g. {0, 205, 103} becomes {99999999, 205, 103} and
		// then {103, 205, 99999999}.
		for( int i=0; i<weaponIDs.Length-1; ++i )
		{
			for( int j=i+1; j<weaponIDs.Length; ++j )
			{
				if( weaponIDs[i] >= weaponIDs[j] )
				{
					int temp		= weaponIDs[j];
					weaponIDs[j]	= weaponIDs[i];
					weaponIDs[i]	= temp;
				}
			}
		}
		
		for( int i=0; i<weaponIDs.Length && i < weaponList.Length; ++i )
		{
			if( weaponIDs[i] == 99999999 ) continue;
			if( !StaticDataMgr.mInstance.weaponDataMap.ContainsKey(weaponIDs[i]) ) continue;

			// The first slot that actually loads becomes the initial weapon, selected further
			// down.
			if( alterPos == -1 ) alterPos = i;
			
			WeaponData	weaponData	= StaticDataMgr.mInstance.weaponDataMap[weaponIDs[i]];
			weaponList[i].LoadWeapon( weaponData );
			weaponList[i].CreateWeaponInHand( player );
		}
		//load grenade data
		grenadeIcon.LoadGrenade();
		
		
		//load ship data
		int shipID = player.playerData.mStarshipID;
		ShipData = StaticDataMgr.mInstance.weaponDataMap[player.playerData.mStarshipID];
		starShipID = player.playerData.mStarshipID;
		
		starShipIcon.LoadStarShip();
		int shipPower = GlobalData.GetShipPower(shipID);//从任务系统读取P值，P值关系能量槽显示
		
		// The saved ship power decides how many segments start lit.
		starShipCDStarCur = shipPower;

		// The fight level is 1-based, so level 1 reads the first addon.
		attackValue = ShipData.mAttack * ShipData.mLevelAttackAddon[GlobalData.GetShipFightLevel(starShipID)-1];
		
		
		for (int i = 0; i < shipPower; i++) 
		{
			starShip [i].SetActive (true);
		}
		for (int i = shipPower; i < 10; i++) 
		{
			starShip [i].SetActive (false);
		}

		
		if( alterPos != -1 )
			SwitchWeapon( alterPos );


		int curShipPowerLevel	= GlobalData.GetShipPowerLevel(player.playerData.mStarshipID);
		if( curShipPowerLevel > 0 && curShipPowerLevel <= 10 )
		{
			// The per-segment interval is a tenth of the reload time less the level's reduction:
			// reload 20 with reduction 5 gives 1.5s per segment.
			starShipCDTime	= (ShipData.mReloadTime - ShipData.mLevelReloadTimeReduce[curShipPowerLevel-1])/10f;
			starShipCDTime1	= (ShipData.mReloadTime - ShipData.mLevelReloadTimeReduce[curShipPowerLevel-1])/10f;
		}
		else if( curShipPowerLevel == 0 && curShipPowerLevel <= 10 )
		{
			starShipCDTime	= ShipData.mReloadTime/10f;
			starShipCDTime1	= ShipData.mReloadTime/10f;
		}

		for (int i = 0; i < weaponList.Length; ++i) 
		{
			// Base attacks are captured here, before any hormone scaling.
			attackBuf[i]=weaponList[i].attack;
		}
		attackBuf [3] = attackValue;
	}
	
	public void LoadGrenadeInfo( Player player )
	{
		grenadeData			= StaticDataMgr.mInstance.weaponDataMap[player.playerData.mGrenadeID];
		grenade.LoadGrenade( grenadeData );
		grenade.CreateGrenadeInHand( player );
		attackBuf [4] = grenade.attack;
	}
	
	public void LoadToolsItem()
	{
		if( !StaticDataMgr.mInstance.itemDataMap.ContainsKey( 1 ) ) return;
		
		// The shield resource name is the item's mResName with "1" appended; the instance becomes
		// a child of spaceShip.
		GameObject item1PrefabTemp = H.GetResource( StaticDataMgr.mInstance.itemDataMap[1].mResName + 1, "ItemIcon") as  GameObject;
		item1Prefab	= GameObject.Instantiate(item1PrefabTemp) as GameObject;
		item1Prefab.transform.parent	= spaceShip.transform;
		item1Prefab.transform.localPosition = new Vector3(3.5f,1.2f,-1);
	}
	
	public Grenade GetGrenader()
	{
		return grenade;
	}
	
	public Weapon GetCurWeapon()
	{
		return weaponList[curWeaponIdx];
	}
	
	/// <summary>
	/// Only in-range slots that loaded weapon data can be selected.
	/// </summary>
	public bool CanSwitchToWeapon( int toIdx )
	{
		if( toIdx < 0 || toIdx >= GlobalData.MaxSelectWeaponCnt ) return false;
		
		return weaponList[toIdx].weaponDataLoaded;
	}
	
	/// <summary>
	/// An out-of-range toIdx keeps the current index but still refreshes the selection look and
	/// deselects the grenade.
	/// </summary>
	public void  SwitchWeapon(  int toIdx )
	{
		curPlayer.SwitchWeaponType((int)Player.CurWeaponType.Weapon_Type);
		
		//change to other weapon or grenade
		if( toIdx >= 0 && toIdx < GlobalData.MaxSelectWeaponCnt )
		{
			curWeaponIdx		= toIdx;
		}
		
		//change selected weapon/grenade appearance
		for( int i=0; i<GlobalData.MaxSelectWeaponCnt; ++i )
		{
			if( i == curWeaponIdx)
			{
				weaponList[i].SelectAsCurWeapon();
				grenade.GrenadeUnSelectSwitch();
				GlobalData.SetCurSelectWeapon( curWeaponIdx );
			}
			else
			{
				weaponList[i].Unselect();
			}
		}
	}
	
	public void OnClickGrenade()
	{
		//return if no grenade
		if( GlobalData.GetWeaponBulletCnt( curPlayer.playerData.mGrenadeID ) <= 0 )
			return;
			
		//change weapon
		curPlayer.SwitchWeaponType((int)Player.CurWeaponType.Grenade_Type);
		// Selecting the grenade deselects every weapon slot.
		for( int i=0; i<GlobalData.MaxSelectWeaponCnt; ++i )
		{
			weaponList[i].Unselect();
		}
		grenade.GrenadeOnSelect();
	}
	
	public void OnMonsterBeHit()
	{

		// Every Monster-tagged object except Fly_Attack types takes the ship's attack with its
		// knockback, and each hit starts a camera shake.
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");

		foreach( GameObject monster in monsters )
		{
			if (monster.GetComponent<Monster>().eMonsterType != Monster.MonsterType.Fly_Attack)
			{
				monster.GetComponent<Monster>().ShipAttackU();
				monster.GetComponent<Animator>().SetFloat("BehitBackOff",ShipData.mHitBackOff);
				monster.GetComponent<Monster>().Behit(attackValue,0);
				CameraShake.mInstance.InitSnake(1.8f);
			}
		}

	}

	public void SpaceShipEffect()
	{
		// Drains the gauge from the top segment down.
		StartCoroutine(StarShipCD(9,0.17f));
	}

	public void OnClickShieldsItem()
	{
		//make sure sure everything is all right
		if( curPlayer == null || GameLogic.mInstance.firstGameState != EGameState.EGS_Game || GlobalData.GetItemCount(1) <= 0 
			|| !curPlayer.PlayerIsActive() || !GS_Game.mInstance.IsGameState() )
			return;

		// A negative cooldown means ready; the cooldown timers are reset only when UseItem
		// succeeds in spending one item.
		if (item1CD < 0)
		{
			if( GlobalData.UseItem(1,1) )
			{
				SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
				ShieldSoundMgr.mInstance.OnPlaySound("ShieldOpen");
				item1Prefab.SetActive (true);
				mShield.SetActive (true);
				item1Hp		= StaticDataMgr.mInstance.itemDataMap[1].mParam1;
				item1CD		= StaticDataMgr.mInstance.itemDataMap[1].mCDTime;
				item1CDRe	= StaticDataMgr.mInstance.itemDataMap[1].mCDTime;
				item1ContinueCD = StaticDataMgr.mInstance.itemDataMap[1].mEffectTime;
				StartCoroutine ( SetCDProgress(itemImage[0],1) );
			}
		}
	}

	public void OnAttackShields(int attack)
	{
		if (item1Prefab.activeSelf == true && item1Hp > 0) {
			item1Hp	-= attack;
			ShieldSoundMgr.mInstance.OnPlaySound ("ShieldHit");
			// Clamped at 0 so that Update hides the shield on the next frame.
			item1Hp	= Mathf.Max(0,item1Hp);
		}
	}

	public void OnClickHormoneItem()
	{
		//保证道具可以使用
		if( curPlayer == null || GameLogic.mInstance.firstGameState != EGameState.EGS_Game || GlobalData.GetItemCount(2) <= 0 
			|| !curPlayer.PlayerIsActive() || !GS_Game.mInstance.IsGameState() )
			return;
		if (item2CD < 0) 
		{
			if( GlobalData.UseItem(2,1) )
			{
				SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
				HormonesSoundMgr.mInstance.OnPlaySound ("Hormones");
				item2Coefficient		= StaticDataMgr.mInstance.itemDataMap[2].mParam2;
				item2CD		= StaticDataMgr.mInstance.itemDataMap[2].mCDTime;
				item2CDRe	= StaticDataMgr.mInstance.itemDataMap[2].mCDTime;
				item2ContinueCD = StaticDataMgr.mInstance.itemDataMap[2].mEffectTime;
				// The boost applies at once, and HormoneContinue restores scale 1 after the effect
				// time.
				OnHormoneActive(item2Coefficient);
				StartCoroutine(HormoneContinue(item2ContinueCD));
				StartCoroutine ( SetCDProgress(itemImage[1],2) );
			}
		}
	}

	IEnumerator HormoneContinue(float time)
	{
		yield return new WaitForSeconds (time);
		OnHormoneActive (1);
	}

	/// <summary>
	/// Scaling starts from attackBuf rather than the current values, so boosts don't compound: a
	/// base of 40 with coefficient 1.5 gives 60, and scale 1 returns it to 40.
	/// </summary>
	public void OnHormoneActive(float attackScale)
	{
		//强制修复，有延迟问题,可能没玩家
		if( curPlayer == null || GameLogic.mInstance.firstGameState != EGameState.EGS_Game )
			return;

		for(int i = 0; i < weaponList.Length; i++)
		{
			weaponList [i].attack = attackBuf[i] * attackScale;
		}
		attackValue = attackBuf [3] * attackScale;
		grenade.attack = attackBuf [4] * attackScale;
		// A scale of 1 or less turns the player's hormone state off; anything larger turns it on.
		if (attackScale <= 1) {
			GS_Game.mInstance.player.OnHormoneActive (false);
		} else if (attackScale > 1) {
			GS_Game.mInstance.player.OnHormoneActive (true);
		}
	}

	public void OnClickFrozeItem()
	{
		//判断玩家状态，防止道具误使用
		if( curPlayer == null || GameLogic.mInstance.firstGameState != EGameState.EGS_Game || GlobalData.GetItemCount(3) <= 0 
			|| !curPlayer.PlayerIsActive() || !GS_Game.mInstance.IsGameState() )
			return;

		if (item3CD < 0) 
		{

			GameObject[] monsters = GameObject.FindGameObjectsWithTag ("Monster");

			if( GlobalData.UseItem(3,1) )
			{
				SoundEffectMgr.mInstance.OnPlaySoundEffect("ButtonClick");
				item3Attack		= StaticDataMgr.mInstance.itemDataMap[3].mParam1;
				item3CD			= StaticDataMgr.mInstance.itemDataMap[3].mCDTime;
				item3CDRe		= StaticDataMgr.mInstance.itemDataMap[3].mCDTime;
				item3ContinueCD = StaticDataMgr.mInstance.itemDataMap[3].mEffectTime;

				FrozenSoundMgr.mInstance.OnPlaySound("Frozen");

				int monsterCnt      = monsters.Length;
				for( int i=0; i<monsterCnt; ++i )
				{	
					GameObject mon  = monsters[i];

					// Only short and long attackers, and summoners in their walk state, are
					// frozen.
					if (mon.GetComponentInChildren<Monster>().eMonsterType == Monster.MonsterType.Short_Attack
						|| mon.GetComponentInChildren<Monster>().eMonsterType == Monster.MonsterType.Long_Attack 
						|| (mon.GetComponentInChildren<Monster>().eMonsterType == Monster.MonsterType.Summon_monsters
						    && mon.GetComponentInChildren<Monster>().summonersState == Monster.SummonersState.Summoners_Walk)) 
					{
						Animator animator = mon.GetComponentInChildren<Animator> ();
						// The current walk speed is saved so that the MonsterFrozen coroutine can
						// restore it.
						float walkSpeed = animator.GetFloat ("WalkSpeed");
						animator.GetBehaviour<MonsterFrozen> ().firstEnter = true;
						animator.SetFloat ("WalkSpeed", 999f);
						animator.GetBehaviour<MonsterWalk> ().firstEnter = true;
						animator.SetBool ("Frozen", false);
						animator.CrossFade ("FrozenStand", 0.2f);
						mon.GetComponent<Monster> ().mBrozenEffect.SetActive (true);
						mon.GetComponent<Monster> ().mCanWalk = false;
						StartCoroutine (MonsterFrozen (item3ContinueCD, walkSpeed, animator));

					}
				}
				StartCoroutine ( SetCDProgress(itemImage[2],3) );
			}
		}

	}

	/// <summary>
	/// After the freeze time, restores the saved speed and shows the broken-ice effect, which
	/// UnactiveFrozen hides 2s later. The null checks cover monsters that were destroyed during the
	/// wait.
	/// </summary>
	IEnumerator MonsterFrozen(float time,float speed,Animator ani)
	{
		yield return new WaitForSeconds (time);
		if (ani != null) {
			ani.SetFloat ("WalkSpeed", speed);
			ani.SetBool ("Frozen", true);
			ani.GetBehaviour<MonsterFrozen> ().firstEnter = false;
			if (ani.gameObject != null) {
				ani.gameObject.GetComponent<Monster> ().mBrozenEffect.SetActive (false);
				ani.gameObject.GetComponent<Monster> ().mCanWalk = true;
				ani.gameObject.GetComponent<Monster> ().mBrokenFrozen.SetActive(true);
				StartCoroutine(UnactiveFrozen(ani.gameObject.GetComponent<Monster> ().mBrokenFrozen,2));
			}
		}
	}

	IEnumerator UnactiveFrozen(GameObject go,float time)
	{
		yield return new WaitForSeconds (time);
		if (go != null) {
			go.SetActive (false);
		}
	}

	private void SetCDProgress(UnityEngine.UI.Image item, float value)
	{
		item.fillAmount = 1-value;
	}

	/// <summary>
	/// The fill rises from 0 to 1 as the cooldown elapses: with a 10s cooldown and 4s left it is 1
	/// - 0.4 = 0.6. The loop ends once the cooldown drops below 0. Calls that pass an int literal
	/// resolve to this overload.
	/// </summary>
	IEnumerator  SetCDProgress(UnityEngine.UI.Image item, int itemID)
	{
		if (itemID == 1) {
			while (item1CD >= 0) {
				item.fillAmount = 1-(item1CD/item1CDRe);
				yield return null;
			}
		}

		if (itemID == 2) {
			while (item2CD >= 0) {
				item.fillAmount = 1-(item2CD/item2CDRe);
				yield return null;
			}
		}

		if (itemID == 3) {
			while (item3CD >= 0) {
				item.fillAmount = 1-(item3CD/item3CDRe);
				yield return null;
			}
		}
	}

	public void GameStart()
	{
		// Slides both title bars onto their in-position markers over 0.5s.
		iTween.MoveTo (UpTitle,UpTitleInPos.transform.position,0.5f);
		iTween.MoveTo (DownTitle,DownTitleInPos.transform.position,0.5f);
	}
}
