using System.IO;

// The game's data rows. Each OnSetValue names the table's columns (1 is the id);
// Read/Write keep the same field order. A list sits in one cell: "1,2,3"; a wave grid: "1,2;1;3".

/// <summary>Level.xml: one row a level (1-30, special 1001-1003).</summary>
public class LevelData : BaseDataObject
{
	public const int MaxWaveCount = 10;
	public const int MaxWaveMonsterTypeCnt = 3;

	public float[] mWaveStartTime = new float[MaxWaveCount];	// seconds from the start; 0 after the first = no more waves
	public int[,] mWaveMonsterID = new int[MaxWaveCount, MaxWaveMonsterTypeCnt];
	public int[,] mWaveMonsterCnt = new int[MaxWaveCount, MaxWaveMonsterTypeCnt];
	public int mMinDropCoinCnt;	// coins a dead monster drops: Random.Range(min, max)
	public int mMaxDropCoinCnt;
	public float mMonsterHpRatio = 1;
	public float mMonsterAttackRatio = 1;
	public float mMonsterWalkSpeedRatio = 1;
	public int mCoinAwards;		// coins for a win (half when passed before)
	public int mSpecialPassed;	// on the map at this position: 1001/1002/1003 = that many special levels open

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2:
			float[] times = ToFloats(text);
			for (int i = 0; i < times.Length && i < MaxWaveCount; ++i)
				mWaveStartTime[i] = times[i];
			break;
		case 3: ToGrid(mWaveMonsterID, text); break;
		case 4: ToGrid(mWaveMonsterCnt, text); break;
		case 5: mMinDropCoinCnt = ToInt(text); break;
		case 6: mMaxDropCoinCnt = ToInt(text); break;
		case 7: mMonsterHpRatio = ToFloat(text); break;
		case 8: mMonsterAttackRatio = ToFloat(text); break;
		case 9: mMonsterWalkSpeedRatio = ToFloat(text); break;
		case 10: mCoinAwards = ToInt(text); break;
		case 11: mSpecialPassed = ToInt(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mWaveStartTime = ReadFloats(br);
		ReadGrid(br, mWaveMonsterID);
		ReadGrid(br, mWaveMonsterCnt);
		mMinDropCoinCnt = br.ReadInt32();
		mMaxDropCoinCnt = br.ReadInt32();
		mMonsterHpRatio = br.ReadSingle();
		mMonsterAttackRatio = br.ReadSingle();
		mMonsterWalkSpeedRatio = br.ReadSingle();
		mCoinAwards = br.ReadInt32();
		mSpecialPassed = br.ReadInt32();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		WriteFloats(bw, mWaveStartTime);
		WriteGrid(bw, mWaveMonsterID);
		WriteGrid(bw, mWaveMonsterCnt);
		bw.Write(mMinDropCoinCnt);
		bw.Write(mMaxDropCoinCnt);
		bw.Write(mMonsterHpRatio);
		bw.Write(mMonsterAttackRatio);
		bw.Write(mMonsterWalkSpeedRatio);
		bw.Write(mCoinAwards);
		bw.Write(mSpecialPassed);
	}
}

/// <summary>Monster.xml: id N is the prefab monsterN.</summary>
public class MonsterData : BaseDataObject
{
	public string mResName = string.Empty;	// MonsterPrefabs/<name>, its minimap icon <name>sprite
	public int mHp;
	public int mAttack;
	public float mWalkSpeed;		// units a second
	public float mAttackInterval;	// seconds
	public string mBehitEffect = string.Empty;	// BulletMgr.fireOnMonsterEffectList name
	public int mSummonMonsterID;	// what a summoner (the boss) calls up
	public int mSummonMonsterCnt;

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mResName = text; break;
		case 3: mHp = ToInt(text); break;
		case 4: mAttack = ToInt(text); break;
		case 5: mWalkSpeed = ToFloat(text); break;
		case 6: mAttackInterval = ToFloat(text); break;
		case 7: mBehitEffect = text; break;
		case 8: mSummonMonsterID = ToInt(text); break;
		case 9: mSummonMonsterCnt = ToInt(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mResName = br.ReadString();
		mHp = br.ReadInt32();
		mAttack = br.ReadInt32();
		mWalkSpeed = br.ReadSingle();
		mAttackInterval = br.ReadSingle();
		mBehitEffect = br.ReadString();
		mSummonMonsterID = br.ReadInt32();
		mSummonMonsterCnt = br.ReadInt32();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		bw.Write(mResName);
		bw.Write(mHp);
		bw.Write(mAttack);
		bw.Write(mWalkSpeed);
		bw.Write(mAttackInterval);
		bw.Write(mBehitEffect);
		bw.Write(mSummonMonsterID);
		bw.Write(mSummonMonsterCnt);
	}
}

/// <summary>Player.xml: the five heroes.</summary>
public class PlayerData : BaseDataObject
{
	public string mResName = string.Empty;	// PlayerPrefab/<name>, PlayerBigImg/<name>
	public int mNameID;
	public int mDescID;
	public int mHp;
	public int mFightValue;		// 0-6: half stars on three icons
	public int mCoinPrice;		// to unlock
	public int mStarshipID;
	public int mGrenadeID;
	public int[] mUseWeapon = new int[0];	// the hero's guns

	public string GetNameStr() { return StrMgr.Get(mNameID); }
	public string GetDescStr() { return StrMgr.Get(mDescID); }

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mResName = text; break;
		case 3: mNameID = ToInt(text); break;
		case 4: mDescID = ToInt(text); break;
		case 5: mHp = ToInt(text); break;
		case 6: mFightValue = ToInt(text); break;
		case 7: mCoinPrice = ToInt(text); break;
		case 8: mStarshipID = ToInt(text); break;
		case 9: mGrenadeID = ToInt(text); break;
		case 10: mUseWeapon = ToInts(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mResName = br.ReadString();
		mNameID = br.ReadInt32();
		mDescID = br.ReadInt32();
		mHp = br.ReadInt32();
		mFightValue = br.ReadInt32();
		mCoinPrice = br.ReadInt32();
		mStarshipID = br.ReadInt32();
		mGrenadeID = br.ReadInt32();
		mUseWeapon = ReadInts(br);
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		bw.Write(mResName);
		bw.Write(mNameID);
		bw.Write(mDescID);
		bw.Write(mHp);
		bw.Write(mFightValue);
		bw.Write(mCoinPrice);
		bw.Write(mStarshipID);
		bw.Write(mGrenadeID);
		WriteInts(bw, mUseWeapon);
	}
}

/// <summary>Weapon.xml: guns 1-25, grenades 501-550, ships 1001-1050.
/// The per-level lists hold 10 values: [level-1] for levels 1-10, mLevelUpCost[level] to go up from level.</summary>
public class WeaponData : BaseDataObject
{
	public string mResName = string.Empty;	// Weapon/<name> (in hand; thrown grenade <name>1), WeaponIcon/<name>
	public int mNameID;
	public int mDescID;
	public int mAttack;
	public float[] mLevelAttackAddon = new float[10];		// attack multiplier by fight level
	public float mShootInterval;
	public float[] mLevelShootIntervalReduce = new float[10];	// interval multiplier by sheet level
	public float mReloadTime;		// gun: clip reload; grenade: cooldown; ship: seconds to full charge
	public float[] mLevelReloadTimeReduce = new float[10];	// gun/grenade: multiplier; ship: seconds off
	public int mClipVolume;		// bullets a clip; grenades or ship power a purchase
	public int mMaxClipCount;		// 999 = unlimited
	public int mClipPrice;
	public int[] mLevelUpCost = new int[10];
	public string mBulletName = string.Empty;	// BulletMgr.bulletPrefabs name
	public float mBulletSpeed;
	public int mBulletHitThroughCnt;	// monsters pierced after the first
	public float[] mBulletExplodeRadiusN = new float[10];	// grenade: by radius level; gun: [9] is its splash (0 none)
	public float mHitBackOff;
	public string mFireOnGroundEffectName = string.Empty;	// BulletMgr.fireOnGroundEffectListNew name
	public string mShipEffectName = string.Empty;	// SpaceShip/<name>, the ship's strike

	public string GetNameStr() { return StrMgr.Get(mNameID); }
	public string GetDescStr() { return StrMgr.Get(mDescID); }

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mResName = text; break;
		case 3: mNameID = ToInt(text); break;
		case 4: mDescID = ToInt(text); break;
		case 5: mAttack = ToInt(text); break;
		case 6: mLevelAttackAddon = ToFloats(text); break;
		case 7: mShootInterval = ToFloat(text); break;
		case 8: mLevelShootIntervalReduce = ToFloats(text); break;
		case 9: mReloadTime = ToFloat(text); break;
		case 10: mLevelReloadTimeReduce = ToFloats(text); break;
		case 11: mClipVolume = ToInt(text); break;
		case 12: mMaxClipCount = ToInt(text); break;
		case 13: mClipPrice = ToInt(text); break;
		case 14: mLevelUpCost = ToInts(text); break;
		case 15: mBulletName = text; break;
		case 16: mBulletSpeed = ToFloat(text); break;
		case 17: mBulletHitThroughCnt = ToInt(text); break;
		case 18: mBulletExplodeRadiusN = ToFloats(text); break;
		case 19: mHitBackOff = ToFloat(text); break;
		case 20: mFireOnGroundEffectName = text; break;
		case 21: mShipEffectName = text; break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mResName = br.ReadString();
		mNameID = br.ReadInt32();
		mDescID = br.ReadInt32();
		mAttack = br.ReadInt32();
		mLevelAttackAddon = ReadFloats(br);
		mShootInterval = br.ReadSingle();
		mLevelShootIntervalReduce = ReadFloats(br);
		mReloadTime = br.ReadSingle();
		mLevelReloadTimeReduce = ReadFloats(br);
		mClipVolume = br.ReadInt32();
		mMaxClipCount = br.ReadInt32();
		mClipPrice = br.ReadInt32();
		mLevelUpCost = ReadInts(br);
		mBulletName = br.ReadString();
		mBulletSpeed = br.ReadSingle();
		mBulletHitThroughCnt = br.ReadInt32();
		mBulletExplodeRadiusN = ReadFloats(br);
		mHitBackOff = br.ReadSingle();
		mFireOnGroundEffectName = br.ReadString();
		mShipEffectName = br.ReadString();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		bw.Write(mResName);
		bw.Write(mNameID);
		bw.Write(mDescID);
		bw.Write(mAttack);
		WriteFloats(bw, mLevelAttackAddon);
		bw.Write(mShootInterval);
		WriteFloats(bw, mLevelShootIntervalReduce);
		bw.Write(mReloadTime);
		WriteFloats(bw, mLevelReloadTimeReduce);
		bw.Write(mClipVolume);
		bw.Write(mMaxClipCount);
		bw.Write(mClipPrice);
		WriteInts(bw, mLevelUpCost);
		bw.Write(mBulletName);
		bw.Write(mBulletSpeed);
		bw.Write(mBulletHitThroughCnt);
		WriteFloats(bw, mBulletExplodeRadiusN);
		bw.Write(mHitBackOff);
		bw.Write(mFireOnGroundEffectName);
		bw.Write(mShipEffectName);
	}
}

/// <summary>Item.xml: 1 shield, 2 hormone, 3 freeze.</summary>
public class ItemData : BaseDataObject
{
	public string mResName = string.Empty;	// ItemIcon/<name>; the shield's prefab ItemIcon/<name>1
	public int mNameID;
	public int mDescID;
	public int mPrice;
	public int mMaxCnt;		// most a player can hold
	public float mCDTime;
	public float mEffectTime;
	public int mParam1;		// shield: its hp; freeze: attack
	public float mParam2;		// hormone: attack multiplier

	public string GetNameStr() { return StrMgr.Get(mNameID); }
	public string GetDescStr() { return StrMgr.Get(mDescID); }

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mResName = text; break;
		case 3: mNameID = ToInt(text); break;
		case 4: mDescID = ToInt(text); break;
		case 5: mPrice = ToInt(text); break;
		case 6: mMaxCnt = ToInt(text); break;
		case 7: mCDTime = ToFloat(text); break;
		case 8: mEffectTime = ToFloat(text); break;
		case 9: mParam1 = ToInt(text); break;
		case 10: mParam2 = ToFloat(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mResName = br.ReadString();
		mNameID = br.ReadInt32();
		mDescID = br.ReadInt32();
		mPrice = br.ReadInt32();
		mMaxCnt = br.ReadInt32();
		mCDTime = br.ReadSingle();
		mEffectTime = br.ReadSingle();
		mParam1 = br.ReadInt32();
		mParam2 = br.ReadSingle();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		bw.Write(mResName);
		bw.Write(mNameID);
		bw.Write(mDescID);
		bw.Write(mPrice);
		bw.Write(mMaxCnt);
		bw.Write(mCDTime);
		bw.Write(mEffectTime);
		bw.Write(mParam1);
		bw.Write(mParam2);
	}
}

/// <summary>ItemLock.xml: one row a world map position (1-30); 1 = open there (item1-3, grenade1, starship1, qiang11-15).</summary>
public class ItemLockData : BaseDataObject
{
	public int[] mItemTag = new int[3];
	public int mGrenadeTag;
	public int mShipTag;
	public int[] mPlayer1WeaponTag = new int[5];

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mItemTag = ToInts(text); break;
		case 3: mGrenadeTag = ToInt(text); break;
		case 4: mShipTag = ToInt(text); break;
		case 5: mPlayer1WeaponTag = ToInts(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mItemTag = ReadInts(br);
		mGrenadeTag = br.ReadInt32();
		mShipTag = br.ReadInt32();
		mPlayer1WeaponTag = ReadInts(br);
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		WriteInts(bw, mItemTag);
		bw.Write(mGrenadeTag);
		bw.Write(mShipTag);
		WriteInts(bw, mPlayer1WeaponTag);
	}
}

/// <summary>Dialog.xml: a chain starts at the row named by the event and follows mEventTriggerNum (0 ends it).</summary>
public class DiaLogData : BaseDataObject
{
	public string mEventName = string.Empty;	// only on a chain's first row
	public string mHeadName = string.Empty;	// the speaker's sprite; empty = none
	public string mPlayerNameCN = string.Empty;
	public string mPlayerNameEN = string.Empty;
	public string mContentCN = string.Empty;
	public string mContentEN = string.Empty;
	public int mEventTriggerNum;	// the next row's id

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mEventName = text; break;
		case 3: mHeadName = text; break;
		case 4: mPlayerNameCN = text; break;
		case 5: mPlayerNameEN = text; break;
		case 6: mContentCN = text; break;
		case 7: mContentEN = text; break;
		case 8: mEventTriggerNum = ToInt(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mEventName = br.ReadString();
		mHeadName = br.ReadString();
		mPlayerNameCN = br.ReadString();
		mPlayerNameEN = br.ReadString();
		mContentCN = br.ReadString();
		mContentEN = br.ReadString();
		mEventTriggerNum = br.ReadInt32();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		bw.Write(mEventName);
		bw.Write(mHeadName);
		bw.Write(mPlayerNameCN);
		bw.Write(mPlayerNameEN);
		bw.Write(mContentCN);
		bw.Write(mContentEN);
		bw.Write(mEventTriggerNum);
	}
}

/// <summary>Reward.xml: the daily reward of day 1-3.</summary>
public class RewardData : BaseDataObject
{
	public int mRewardCnt;	// coins

	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mRewardCnt = ToInt(text); break;
		}
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
		mRewardCnt = br.ReadInt32();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
		bw.Write(mRewardCnt);
	}
}

/// <summary>IAP.xml: loaded, read by no one yet (the id only).</summary>
public class IAPData : BaseDataObject
{
	public override void OnSetValue(int column, string text)
	{
		if (column == 1)
			mID = ToInt(text);
	}

	public override void ReadFromStream(BinaryReader br)
	{
		mID = br.ReadInt32();
	}

	public override void WriteToStream(BinaryWriter bw)
	{
		bw.Write(mID);
	}
}
