using UnityEngine;
using System.Collections.Generic;

public enum ELanType
{
    ELT_CN,
    ELT_EN,
}

public class StringData
{
	public int mStrType;
	public string mStr_cn;
	public string mStr_en;
}

public class StrMgr : MonoBehaviour
{
	public static Dictionary<int, StringData> S = new Dictionary<int, StringData>();
	
	public static StrMgr Inst;
	public static ELanType language = ELanType.ELT_CN;
	public bool test;

	void Awake()
	{
		StrMgr.Inst = this;
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
		{
			language = ELanType.ELT_CN;
		}
		else{
			language = ELanType.ELT_EN;
		}
	}	
	
	public static string Get(int strtype)
	{
		if(S.ContainsKey(strtype))
		{
			switch (StrMgr.language)
			{
			case ELanType.ELT_CN:
				return S[strtype].mStr_cn;
			case ELanType.ELT_EN:
				return S[strtype].mStr_en;
			}
		}
		return string.Empty;
	}	

}
