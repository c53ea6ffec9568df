/*
 * Holds localized strings keyed by ID and returns the Chinese or English text for the current
 * language. StringData rows are filled from spreadsheet columns or a binary stream, and StrMgr's
 * Awake picks the language from the system language.
 */
using UnityEngine;
using System.Collections.Generic;

public enum ELanType
{
    ELT_CN,
    ELT_EN,
}

public class StringData : BaseDataObject
{
	public string mStr_cn;
	public string mStr_en;

	// Local/Strings.xml: 1 id, 2 Chinese, 3 English
	public override void OnSetValue(int column, string text)
	{
		switch (column)
		{
		case 1: mID = ToInt(text); break;
		case 2: mStr_cn = text; break;
		case 3: mStr_en = text; break;
		}
	}

	public override void ReadFromStream(System.IO.BinaryReader br)
	{
		mID = br.ReadInt32();
		mStr_cn = br.ReadString();
		mStr_en = br.ReadString();
	}

	public override void WriteToStream(System.IO.BinaryWriter bw)
	{
		bw.Write(mID);
		// Null strings are written as empty because BinaryWriter.Write(string) throws on null, so
		// reading back gives empty strings, not null.
		bw.Write(mStr_cn ?? string.Empty);
		bw.Write(mStr_en ?? string.Empty);
	}
}

public class StrMgr : MonoBehaviour
{
	public static Dictionary<int, StringData> S = new Dictionary<int, StringData>();
	
	public static StrMgr Inst;
	/// <summary>
	/// Stays Chinese until Awake runs; any non-Chinese system language switches it to English.
	/// </summary>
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
	
	public static string Get(int strID)
	{
		if(S.ContainsKey(strID))
		{
			switch (StrMgr.language)
			{
			case ELanType.ELT_CN:
				return S[strID].mStr_cn;
			case ELanType.ELT_EN:
				return S[strID].mStr_en;
			}
		}
		// An unknown ID gives an empty string rather than throwing.
		return string.Empty;
	}	

}
