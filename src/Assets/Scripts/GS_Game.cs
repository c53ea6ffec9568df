/*
 * Runs one battle level: builds the player's ship and character, spawns monster waves on a timer,
 * counts live monsters, drops coins on kills and decides win or loss. Start builds the ship, then
 * the player, then the HUD, and sums wave start times into the total duration. Update does nothing
 * until isFinishedTalk is true; after that it advances gameTime, spawns due waves, drains the
 * progress bar and checks for the end. Monsters report deaths through OnMonsterDie, which lowers
 * curMonsterCnt; a win needs every wave created and that count at zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class GS_Game : MonoBehaviour
{
		/// <summary>
		/// Set in OnEnable and cleared in OnDisable, so it is null while the level is inactive.
		/// </summary>
		public static GS_Game mInstance = null;

		public GameObject uiObject;

		private GameState stateData;

		public GameObject gamePausePlane;

		public Text pauseCurSence;

		public GameObject[] monsterSpritePre;

		private System.Collections.ArrayList mSpritePoolList;


		public GameObject monsterMapRoot;

		//玩家初始位置
		public Transform createPlayerPos;
		//玩家节点
		public Player player;

		public GameObject playerObj;

		//飞船初始位置
		public Transform createShipPos;
		//创建怪物坐标范围
		public Transform createMonsterPos_up;
		public Transform createMonsterPos_down;

		public float mSpaceTime =2;

		//记录当前游戏时间
		private float gameTime = 0;
	
		//总游戏时间与已经过时间
		public float sumGameTime;
		public float curGameTime;

		//是否已创建完全部怪物
		private bool allWaveCreated = false;

		//定义当前屏幕怪物数量，用于判断是否已清除当前波数怪物
		private int curMonsterCnt = 0;

		//当前怪物列表
		public List<Monster> mMonsterLists = new List<Monster> ();

		//当前召唤怪物列表
		public List<List<GameObject>> mSummonMonsterLists = new List<List<GameObject>> ();

		//ID
		public int CurLevelID;

		//头像
		public Image playerIcon;
		//玩家血量
		public Image playerHp;
		//游戏进度
		public Image gameProgress;

		//掉落金币
		public GameObject dropCoinPrefab;

		//飞船控制
		public GameObject shipMgr;
		
		public GameObject weaponMgr;
		public Animator shipAni;

		//获胜或者是失败
		public bool firstWin = true;
		public bool firstLose = true;

		//赢取几颗星
		public int mMonsterCnt;
		public int winStars;
		public int playerHP;

		//显示几波怪物
		public Text curWave;

		//背景屏幕
		public float mOpenX;

		public GameObject[] mBackGround;

		//怪创建坐标区域
		private const int MaxMonsterLines = 4;
		private int curMonsterLine = 0;

		/// <summary>
		/// Seconds by which later wave start times are pulled forward; recomputed each time a
		/// wave's monsters are all cleared.
		/// </summary>
		public float mTimeCnt;
		//已创建怪物列表
		public List<GameObject> mCreateMonsterList = new List<GameObject>();

		public int mCurWave;

		public GameObject mFloatFont;
		/// <summary>
		/// Arms the single mTimeCnt update for the current wave; CreateMonsterWave sets it and
		/// UpdateMonsterWave clears it after use.
		/// </summary>
		public bool tag = true;

		void Start ()
		{
				//游戏状态机
				stateData = gameObject.GetComponent<GameState> ();
				//创建关卡
				CreateShip ();
		
				LoadUIInfo ();
				//开场状态为0
				gameProgress.fillAmount = 0;
				//统计总游戏时间
				SumGameTime ();
	}
		
		/// <summary>
		/// mInstance is assigned before the GameLogic check, so it is valid even without GameLogic,
		/// but the HP event hookup and the wave-state reset only happen when GameLogic exists.
		/// </summary>
		void OnEnable ()
		{
		mInstance = this;
		if (GameLogic.mInstance == null)
			return;

		EventMgr.AddEventHandler("OnPlayerHpChanged", new EventCallBack(UpdatePlayerHp));

		//变量初始化
		 gameTime = 0;
		isFinishedTalk = false;
		allWaveCreated = false;
		curMonsterCnt = 0;

		mMonsterLists.Clear();
		}

	/// <summary>
	/// With timeScale 0, Time.deltaTime is 0, so gameTime and wave timing stop advancing until play
	/// resumes.
	/// </summary>
	public void OnClickGamePause()
	{
		gamePausePlane.SetActive (true);
		Time.timeScale = 0;
		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick");
	}

	public void OnClickGameContinue()
	{
		Time.timeScale = 1;
		gamePausePlane.SetActive (false);
		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick");
	}


	public void OnClickGameReturnToMenu()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene ("Menu");

		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick");
	}

	/// <summary>
	/// LoadScene does not switch scenes at once, so resetting timeScale afterwards still applies
	/// before the reloaded scene runs.
	/// </summary>
	public void OnClickGameReStart()
	{
		SceneManager.LoadScene ("Game");
		Time.timeScale = 1;

		SoundEffectMgr.mInstance.OnPlaySoundEffect ("ButtonClick");
	}

	/// <summary>
	/// Unknown level IDs are ignored and leave CurLevelID unchanged.
	/// </summary>
	public void OnSelectLevel( int levelID )
	{
		if ( StaticDataMgr.mInstance.levelDataMap.ContainsKey( levelID ) )
		{
			//装载关卡数据
			GameLogic.LoadLevelData (levelID);
			CurLevelID = levelID;
		}
	}

	void OnDisable()
	{
		mInstance = null;
		if(uiObject != null)
			uiObject.SetActive(false);

		
		EventMgr.RemoveEventHandler("OnPlayerHpChanged", new EventCallBack(UpdatePlayerHp));
	}

	// Update is called once per frame
	void Update ()
	{
		// Until isFinishedTalk is true, time, waves, progress and end checks all stay frozen;
		// OnEnable resets it to false.
		if (!isFinishedTalk)
						return;
		//游戏时间累加
			gameTime += Time.deltaTime;
		
			//生成怪物buffer
			UpdateMonsterWave ();
		
			// curGameTime / sumGameTime is the elapsed fraction, so with a total of 60 and 15
			// elapsed the bar shows 0.75.
			gameProgress.fillAmount = 1 - curGameTime / sumGameTime;
			//判断谁输谁赢
			CheckGameEnd ();
	}

	/// <summary>
	/// Adds the start times of the first N waves, N being the level's passed-wave count. Start
	/// times 5, 20 and 40 with N = 3 add 65. The sum is added to the existing value and not reset
	/// first.
	/// </summary>
	void SumGameTime ()
	{
		for (int i = 0; i < GameLogic.mInstance.GetCurPassedMonsterWaves (GlobalData.GetCurLevelID()); i++) {
			sumGameTime += GameLogic.sCurLevelData.mWaveStartTime [i];
		}
	}

	public bool isFinishedTalk = false;
	
	/// <summary>
	/// The text is placed 0.001 lower on z than the hit point, and the damage is truncated to an
	/// int before display.
	/// </summary>
	public void ShowFloafFont(Vector3 pos,float hurt){
		GameObject floatFont = (GameObject)Instantiate(mFloatFont);
		floatFont.transform.position = new Vector3(pos.x,pos.y,pos.z-0.001f);
		floatFont.GetComponent<FloatFont> ().DisPlay ((int)hurt);
		floatFont.SetActive (true);
	}

		/// <summary>
		/// A wave fires in the one frame where gameTime crosses its adjusted start time (start -
		/// mTimeCnt + mSpaceTime): the previous frame's time is at or below it and this frame's is
		/// above. This makes each wave trigger once. Setting allWaveCreated after the last counted
		/// wave stops all further spawning.
		/// </summary>
		void UpdateMonsterWave ()
		{
		if (GameLogic.sCurLevelData == null)
			return;
		if (allWaveCreated) {
			return;
			}
		// Once the current wave's monsters are all gone, mTimeCnt is set to how far the next
		// wave's scheduled start lies ahead, plus one frame. Next wave at 30 and cleared at 18
		// gives mTimeCnt ≈ 12, so that wave now fires at about 30 - 12 + 2 = 20, mSpaceTime
		// seconds after the clear.
		if (curMonsterCnt == 0 && mCurWave >= 1&&tag) {
			Debug.Log("Create Done!!!!");
			mTimeCnt = GameLogic.sCurLevelData.mWaveStartTime [mCurWave] - gameTime + Time.deltaTime;
			tag = false;
		}
		
		//遍历全部怪物波，用于判断当前是否已到生成时间
		for (int i = 0; i < LevelData.MaxWaveCount; ++i) {
				//波数开始时间为0表示后面没有更多怪物波
				if (i > 0 && GameLogic.sCurLevelData.mWaveStartTime [i] == 0)
						break;

					//记录下并当前游戏时间如果大于所需的时间判断正当时间生成怪物
				if (gameTime > GameLogic.sCurLevelData.mWaveStartTime [i]-mTimeCnt+mSpaceTime && (gameTime - Time.deltaTime)
								<= GameLogic.sCurLevelData.mWaveStartTime [i] - mTimeCnt+0.0001f+mSpaceTime) {
					//开始创建怪物
						CreateMonsterWave (i);
						//屏幕提示第几波怪物
			curWave.text = StrMgr.Get(109).Replace("[N]",(i+1).ToString());
						//经过时间
						curGameTime = gameTime + curGameTime +mTimeCnt;
						//如果当前已为最后一波
						if (i + 1 == GameLogic.mInstance.GetCurPassedMonsterWaves (GlobalData.GetCurLevelID())) {
								//设置标记，记录所有怪物已经创建
								allWaveCreated = true;
						}
				// At most one wave starts per frame; the loop stops at the first match.
				break;
				} 
		}
		
}
		
		//创建怪物伙
		void CreateMonsterWave (int waveIdx)
		{
		// mCurWave is 1-based, so UpdateMonsterWave reads it as the index of the following wave's
		// start time; tag re-arms the mTimeCnt update for when this wave is cleared.
		mCurWave = waveIdx + 1;
		tag = true;
				// Monster type slots are read in order, and the first slot with a zero ID or count
				// ends the wave's list.
				for (int i = 0; i < LevelData.MaxWaveMonsterTypeCnt; i++) {
						int monsterID = GameLogic.sCurLevelData.mWaveMonsterID [waveIdx, i];
						int monsterCnt = GameLogic.sCurLevelData.mWaveMonsterCnt [waveIdx, i];
						if (monsterID > 0 && monsterCnt > 0) {
								CreateMonster (monsterID, monsterCnt, 0);
						} else {
								break;
						}
				}
		}

		/// <summary>
		/// Regular waves pass X as 0; here a caller-supplied X is forwarded and ends up as mOpenX
		/// on summoned monsters.
		/// </summary>
		public void CreateSummonMonster(int monsterID, int monsterCnt,float X){
		if (monsterID > 0 && monsterCnt > 0) {
			CreateMonster (monsterID, monsterCnt,X);
		}
}

		/// <summary>
		/// 创建怪物
		/// </summary>
		/// <param name="monsterID">Monster I.</param>
		/// <param name="monsterCnt">Monster count.</param>
		void CreateMonster (int monsterID, int monsterCnt,float X)
		{

				//如果怪物数组中有该怪物的data数据就创建怪物
				if (!StaticDataMgr.mInstance.monsterDataMap.ContainsKey (monsterID))
						return;
				
				//随机创建行数
				curMonsterLine = Random.Range (0, MaxMonsterLines);

				//获取该怪物的data数据
				MonsterData data = StaticDataMgr.mInstance.monsterDataMap [monsterID];
				//起始横坐标
				float startPosX = createMonsterPos_up.position.x;
				//计算该区域的纵坐标范围。并均分成MaxMonsterLines条线
				float startPosDeltaY = (createMonsterPos_up.position.y - createMonsterPos_down.position.y) / MaxMonsterLines;
				// The spawn band between the down and up markers is split into MaxMonsterLines
				// equal lanes on y and z; a y span of 2 gives lanes 0.5 apart.
				float startPosDeltaZ = (createMonsterPos_up.position.z - createMonsterPos_down.position.z) / MaxMonsterLines;
				for (int i = 0; i < monsterCnt; i++) {
						//当前创建怪物个数
						mMonsterCnt++;
				
						//怪物创建时的位置
						Vector3 startPos = new Vector3 ();
						//记录生成位置
						startPos.x = startPosX;

						// mMonsterCnt counts every monster spawned this level and adds 0.002 per
						// monster to y and z, so monsters in the same lane get slightly different
						// positions; the 10th one is raised by 0.02.
						startPos.y = createMonsterPos_down.position.y + startPosDeltaY * curMonsterLine + mMonsterCnt * 0.002f;
						startPos.z = createMonsterPos_down.position.z + startPosDeltaZ * curMonsterLine + mMonsterCnt * 0.002f;
					
						//创建怪物预设体做为舞台中的一个元素
						GameObject monsterPrefab = H.GetResource(data.mResName,"MonsterPrefabs") as GameObject;
						GameObject monster = (GameObject)Instantiate (monsterPrefab);

						GameObject walkEffectPrefab = H.GetResource ("zoulu", "Effect") as GameObject;
						GameObject zoulu = (GameObject)Instantiate (walkEffectPrefab);

						GameObject attackEffectPrefab = H.GetResource ("gongjixin", "Effect") as GameObject;
						GameObject gongjixin = (GameObject)Instantiate (attackEffectPrefab);

						GameObject dieEffectPrefab = H.GetResource ("DieEffect", "Effect") as GameObject;
						GameObject dieEffect = (GameObject)Instantiate (dieEffectPrefab);

						// monster5 loads a different pair of prefabs for bingdong and brokenFrozen
						// than every other type.
						GameObject bingdongObj,jiedongObj,bingdong,brokenFrozen;
				if (data.mResName == "monster5") {
					bingdongObj  = H.GetResource ("bingdong-005", "Effect") as GameObject;
					bingdong = (GameObject)Instantiate (bingdongObj);

					jiedongObj  = H.GetResource ("jiedong-005", "Effect") as GameObject;
					brokenFrozen = (GameObject)Instantiate (jiedongObj);
				}else{
					bingdongObj  = H.GetResource ("zhangchu-1", "Effect") as GameObject;
					bingdong = (GameObject)Instantiate (bingdongObj);

					jiedongObj  = H.GetResource ("jiedong", "Effect") as GameObject;
					brokenFrozen = (GameObject)Instantiate (jiedongObj);
				}
						
						
						// Effects are parented to the monster so they follow it; the bingdong pair
						// goes under its "root" child, which every monster prefab must have.
						zoulu.transform.parent = monster.transform;
						gongjixin.transform.parent = monster.transform;
						dieEffect.transform.parent = monster.transform;
						bingdong.transform.parent = monster.transform.FindChild("root").transform;
						brokenFrozen.transform.parent = monster.transform.FindChild("root").transform;

						gongjixin.transform.localPosition = new Vector3(0,0.2f,0);
						dieEffect.transform.localPosition = Vector3.zero;
						bingdong.transform.localPosition = Vector3.zero;
						brokenFrozen.transform.localPosition = Vector3.zero;
						brokenFrozen.transform.localRotation = Quaternion.Euler (new Vector3 (20, 0, 0));
						// Every effect except zoulu starts inactive and is handed to the Monster
						// component below.
						gongjixin.SetActive (false);
						dieEffect.SetActive(false);
						bingdong.SetActive(false);
						brokenFrozen.SetActive(false);

						zoulu.transform.localPosition = Vector3.zero;
						// Per-type y offsets adjust spawn height; monster4 is raised 3.5 but
						// capped at 0.76 and also plays the boss entry sound.
						switch (data.mResName) {
						case "monster1":startPos.y = startPos.y-0.6f;
							break;
						case "monster2":startPos.y = startPos.y-0.37f;
							break;
						case "monster3":startPos.y = startPos.y-1.39f;
							break;
						case "monster5":startPos.y = startPos.y-0.33f;
							break;
						case "monster6":startPos.y = startPos.y-1.38f;
							break;
						case "monster4":startPos.y = startPos.y+3.5f;
							BossSoundMgr.mInstance.OnPlaySound("BossEnter");
							if(startPos.y>0.76f){
								startPos.y = 0.76f;
							}
							break;
						default:
							break;
						}
						monster.transform.position = startPos;
						monster.name = data.mResName;
						monster.GetComponentInChildren<Monster> ().LoadMonsterData (data);
						monster.GetComponentInChildren<Monster> ().mWalkEffect = zoulu;
						monster.GetComponentInChildren<Monster> ().mAttackEffect = gongjixin;
						monster.GetComponentInChildren<Monster>().mDieEffect = dieEffect;
						monster.GetComponentInChildren<Monster> ().mBrozenEffect = bingdong;
						monster.GetComponentInChildren<Monster> ().mBrokenFrozen = brokenFrozen;

						// Only monsters typed as summoned take X as mOpenX.
						if(monster.GetComponentInChildren<Monster>().eMonsterType == Monster.MonsterType.Summon_monsters)
							monster.GetComponentInChildren<Monster> ().mOpenX = X;

						// The lane is rerolled until it differs, so two monsters in a row from one
						// call never share a lane; this needs MaxMonsterLines above 1.
						int lastLine = curMonsterLine;
						while (lastLine == curMonsterLine) {
								curMonsterLine = Random.Range (0, MaxMonsterLines);
						
						}
						// Each following monster starts 0.5 to 1.8 further along x, spreading the
						// group out.
						startPosX += Random.Range (0.5f, 1.8f);
				
						//添加怪物列表中的数量
						curMonsterCnt++;
				}
		}

		//创建飞船
		void CreateShip ()
		{
		
				//如果有当前选中的玩家数据
				PlayerData playerData = GlobalData.GetCurSelectPlayerData ();
				// With no selected player data no ship is built and createPlayerPos keeps its
				// inspector value, but CreatePlayer still runs.
				if (playerData != null)
				{
						WeaponData weaponData = StaticDataMgr.mInstance.weaponDataMap [playerData.mStarshipID];
			GameObject shipPrefab = H.GetResource (weaponData.mResName,"Weapon") as GameObject;
						GameObject ship = (GameObject)Instantiate (shipPrefab);
						shipAni = ship.GetComponent<Animator> ();
						ship.transform.parent = createShipPos;
						// The ship's first child becomes SpaceShipMgr.mSpaceFullPower, so ship
						// prefabs must keep that object at child index 0.
						createShipPos.GetComponent<SpaceShipMgr> ().mSpaceFullPower = ship.transform.GetChild (0).gameObject;
						//初始化飞船的位置
						ship.transform.localPosition = new Vector3 (-0.02f, 1.11f, 0);
						ship.transform.localRotation = Quaternion.Euler (Vector3.zero);
		//获取武器安放位置
						createPlayerPos = ship.transform.FindChild("chuanzuo").FindChild("PlayerPos");
						if (ship != null) {
								//激活武器管理器,及飞船管理器
								weaponMgr.SetActive (true);
								shipMgr.SetActive (true);
						}
		}

		//加载玩家数据
				CreatePlayer ();
		}

		//创建玩家
		void CreatePlayer ()
		{
		// Clears anything already under the mount before adding the player; Destroy is deferred,
		// so childCount stays fixed during the loop.
		if (createPlayerPos.childCount>0) {
			for (int i = 0; i < createPlayerPos.childCount; i++) {
				Destroy(createPlayerPos.GetChild(i).gameObject);
			}
		}
				//获取当前数据
				PlayerData playerData = GlobalData.GetCurSelectPlayerData ();
				GameLogic.mInstance.curPlayerData = playerData;
		if (playerData != null) {
			// A third of max HP, used as the unit for the star rating in CheckGameEnd.
			playerHP = playerData.mHp/3;
						//把角色创建到position坐标点上
			GameObject playerPrefab = H.GetResource (playerData.mResName,"PlayerPrefab") as GameObject;
			playerObj = (GameObject)Instantiate(playerPrefab);
			playerObj.transform.parent = createPlayerPos;
			playerObj.transform.localPosition = new Vector3(0.208f,1.46f,0.07f);
			
			GameObject hormoneEffectPrefab = H.GetResource ("jisu3", "Effect") as GameObject;
			GameObject horome = (GameObject)Instantiate (hormoneEffectPrefab);
			// The jisu3 effect is placed beside the player under the same parent, not under the
			// player, and is handed to Player as mHormoneEffect.
			horome.transform.parent = playerObj.transform.parent;
			horome.transform.localPosition = Vector3.zero;
			player = playerObj.GetComponent<Player>();
			player.mHormoneEffect = horome;
			player.SetPlayerData(playerData);
						//创建武器和道具
						WeaponMgr.mInstance.LoadWeaponInfo(player);
						WeaponMgr.mInstance.LoadGrenadeInfo(player);
						WeaponMgr.mInstance.LoadToolsItem ();
						// Starts the Shoot animation at normalized time 0.5, then deactivates the
						// mount, which also hides the player under it.
						playerObj.GetComponent<Animator>().Play("Shoot", -1, 0.5f);
						createPlayerPos.gameObject.SetActive(false);
				}
		}

	//怪物数减一
		public void OnMonsterDie (Vector3 monsterPos)
		{
				// Clamped at zero, so a surplus death report can't drive the count negative and
				// block the win check.
				if (curMonsterCnt > 0) {
						curMonsterCnt--;
				}

		// The drop point is shifted 1 down on y and z from the monster, and each further coin sits
		// 0.01 lower on z.
		monsterPos.z--;
		monsterPos.y--;
		float randRate = Random.Range(0,1f);
		if (randRate <= 1) {
			//怪物掉落金币数量
			int dropCoinCnt = Random.Range (GameLogic.sCurLevelData.mMinDropCoinCnt, GameLogic.sCurLevelData.mMaxDropCoinCnt);
			
			// Integer Random.Range excludes its max, so the coin count runs from mMinDropCoinCnt
			// to mMaxDropCoinCnt - 1. Each coin slides between 1 left and 1.5 right over 0.2 s.
			for (int i = 0; i < dropCoinCnt; i++) {

				GameObject coin = (GameObject)Instantiate (dropCoinPrefab);
				coin.transform.position = monsterPos;
				iTween.MoveBy(coin,new Vector3(Random.Range(-1f,1.5f),0,0),0.2f);
				monsterPos.z-=0.01f;
				}
			}
		}

		//判断怪物和玩家哪方已清空
		public void CheckGameEnd ()
		{
				// Loss is checked before win, so a player at 0 HP loses even if the last monster
				// died that frame; firstLose and firstWin make each outcome fire once.
				if (player.hp <= 0) {
						Debug.Log ("Game Lose");
			if(firstLose)
			{
				//英雄死亡动画
				player.PlayerDie();

				firstLose = false;
				// Time is slowed to 0.05 rather than stopped, so animations and timers keep
				// running at 5% speed.
				Time.timeScale = 0.05f;
				GameLogic.mInstance.gameResult = EGameResult.EGR_Lose;
				GameLogic.mInstance.SwitchState (EGameState.EGS_Result);
				GameLogic.mInstance.isEnd = true;
			}
				} else if (allWaveCreated && curMonsterCnt <= 0) {

			if(firstWin)
			{
				GameLogic.mInstance.gameResult = EGameResult.EGR_Win;
				GameLogic.mInstance.SetShipAni(shipAni,playerObj.transform.parent.gameObject);
				GameLogic.mInstance.PlayShipFly();
				firstWin = false;
				// Stars are current HP divided by the playerHP unit, plus one, capped at 3
				// (integer division). With max 300 (unit 100) and 150 left, that is 150/100 + 1 =
				// 2; 200 or more gives 3, and under 100 gives 1.
				winStars = player.hp/ playerHP + 1;
				if(winStars>=3){
					winStars = 3;
				}
				Time.timeScale = 0.05f;
				// Unlocks the next level by recording the current ID plus one.
				GlobalData.SetPassed (GlobalData.GetCurLevelID()+1);
				GameLogic.mInstance.SwitchState (EGameState.EGS_Result);
				GameLogic.mInstance.SetStars(winStars);
			}

						// Runs on every frame after a win, outside the firstWin guard.
						Debug.Log ("Game Win");
				}
		}
		
		/// <summary>
		/// Uses activeSelf, so it reports this object's own flag and ignores inactive parents.
		/// </summary>
		public bool IsGameState ()
		{
				if (gameObject.activeSelf)
						return true;
				return false;
		}

		public void LoadUIInfo()
		{
				// The portrait sprite name comes from MenuMgr.mCurShowPlayerID, not from the
				// player data used to build the ship.
				playerIcon.sprite =H.GetResourceSprite("touxiang" + MenuMgr.mCurShowPlayerID.ToString(), "WeaponNew");
		//玩家血量
		UpdatePlayerHp(string.Empty);
		
		}

  /// <summary>
  /// Called directly from LoadUIInfo and as the OnPlayerHpChanged handler; the param is not used.
  /// </summary>
  public void UpdatePlayerHp(string param)
	{
		playerHp.GetComponent<UnityEngine.UI.Image>().fillAmount = player.GetHpPercent();
	}
}
