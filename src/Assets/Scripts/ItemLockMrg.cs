/*
 * Looks up the lock tag of an item or weapon for a given level. GetItemsLockTagFromXmlData maps
 * known item names to fields of that level's entry in StaticDataMgr.itemDataLockMap and passes any
 * other name to GlobalData.GetWeaponLockTag. Other scripts reach it through the static mInstance
 * set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemLockMrg : MonoBehaviour 
{
	static Dictionary<string, int> dictionaryLockDataMrg;

	// Use this for initialization
	void Start () 
	{

	}

	void Awake()
	{
		mInstance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
		
	public int GetItemsLockTagFromXmlData(string itemName, int Level)
	{
		// The named cases index itemDataLockMap with Level, so Level must have an entry. The
		// default case ignores Level entirely.
		switch (itemName) 
		{
		case "item1":
			// item1 to item3 and qiang11 to qiang15 read fixed slots 0–2 and 0–4 of their arrays.
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mItemTag [0];
		case "item2":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mItemTag [1];	
		case "item3":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mItemTag [2];
		case "grenade1":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mGrenadeTag;
		case "starship1":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mShipTag;
		case "qiang11":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mPlayer1WeaponTag [0];
		case "qiang12":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mPlayer1WeaponTag [1];
		case "qiang13":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mPlayer1WeaponTag [2];
		case "qiang14":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mPlayer1WeaponTag [3];
		case "qiang15":
			return StaticDataMgr.mInstance.itemDataLockMap [Level].mPlayer1WeaponTag [4];
		default:
			return GlobalData.GetWeaponLockTag(itemName);
		}
	}

	public static ItemLockMrg mInstance = null;
}
