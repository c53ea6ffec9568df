/// <summary>
/// 空为0，便于初始化
/// </summary>
public enum EST
{
    S_NULL  //空
}

/// <summary>
/// 道具类型
/// </summary>
public enum EItemType
{
	EIT_ShieldWall,		//防护盾
	EIT_EnhanceDrug,	//增强药
	EIT_FreezeBullet,	//冰冻子弹
}

public enum EBmgPlayType
{
	EBPT_Rand	//随机
}

public enum EGameState
{
	/// <summary>
	/// Ready is 0, so an uninitialized state field reads as Ready.
	/// </summary>
	EGS_Ready	= 0,
	EGS_Game	= 1,
	EGS_Result	= 2
}

/// <summary>
/// 游戏结果
/// </summary>
public enum EGameResult
{
	/// <summary>
	/// Win is 0, so a zeroed result reads as Win.
	/// </summary>
	EGR_Win	= 0,
	EGR_Lose	= 1
}

public enum ESoundType
{
	EST_Sound,
	EST_Music
}

public enum ELevelType
{
	ELT_Normal	= 0,		//普通关
	ELT_Hard	= 1,		//精英关
	ELT_Endless	= 2			//无尽关
}
