//WeaponIcon.cs
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Battle bar icon for one weapon slot. A background image sits under a radial mask image whose
/// fill shows cooldown progress, together with bullet counters and a selection highlight.
/// </summary>
public class WeaponIcon : MonoBehaviour {
	
	public UnityEngine.UI.Image		weaponImg;
	public UnityEngine.UI.Image 	weaponImgMask;
	public UnityEngine.UI.Text		bulletCntText;
	public UnityEngine.GameObject	bulletCntTextMax;
	public UnityEngine.UI.Text		clipVolumeCnt;
	public UnityEngine.UI.Image		weaponChosed;
	
	public int			mWeanponID			= 0;
	public WeaponData	mWeaponData			= null;
	
	void Start ()
	{

	}
	
	public void LoadWeaponIcon( WeaponData data )
	{
		// The "b"-suffixed sprite goes to the background and the plain one to the mask, so the
		// fill reveals the plain icon over it.
		weaponImg.sprite		= H.GetResourceSprite( data.mResName + "b", "WeaponIcon" );
		weaponImgMask.sprite	= H.GetResourceSprite( data.mResName, "WeaponIcon" );
		mWeaponData				= data;
		
		weaponImgMask.SetNativeSize();
		weaponImg.SetNativeSize();
		
		// A freshly loaded icon starts fully filled, showing it as ready.
		SetCDProgress( 1.0f );
		
		// A clip count of 999 or more hides the number and shows the max object instead.
		if (data.mMaxClipCount >= 999)
		{
			bulletCntText.gameObject.SetActive(false);
			bulletCntTextMax.SetActive(true);
		}
		else
		{
			bulletCntText.gameObject.SetActive(true);
			bulletCntTextMax.SetActive(false);
		}
    }
  
	public void LoadGrenadeIcon( int grenadeID )
	{
		// Unknown IDs leave the previous data and sprite in place; only the mask sprite is set for
		// grenades and ships.
		if( !StaticDataMgr.mInstance.weaponDataMap.ContainsKey( grenadeID ) ) return;
		
		WeaponData data			= StaticDataMgr.mInstance.weaponDataMap[grenadeID];
		mWeaponData				= data;
		
		weaponImgMask.sprite	= H.GetResourceSprite( data.mResName, "WeaponIcon" );
		
		weaponImgMask.SetNativeSize();
    }
	
	public void LoadStarShipIcon( int shipID )
	{
		if( !StaticDataMgr.mInstance.weaponDataMap.ContainsKey( shipID ) ) return;
		
		WeaponData data			= StaticDataMgr.mInstance.weaponDataMap[shipID];
		mWeaponData				= data;
		
		weaponImgMask.sprite	= H.GetResourceSprite( data.mResName, "WeaponIcon" );
		
		weaponImgMask.SetNativeSize();
    }
	
	public void SetCDProgress( float progress )
	{
		// Clamps to 0 to 1: 1.3 becomes 1 and -0.2 becomes 0.
		progress				= Mathf.Min(1, progress);
		progress				= Mathf.Max(0, progress);
		
		weaponImgMask.fillAmount= progress;
		
		weaponImgMask.SetNativeSize();
		weaponImg.SetNativeSize();
	}
	
	public void OnSelected()
	{
		weaponChosed.gameObject.SetActive(true);
		weaponImgMask.SetNativeSize();
		weaponImg.SetNativeSize();
		
		transform.localScale   = new Vector3(1.1f, 1.1f, 1.1f);
	}
	
	public void OnUnselected()
	{
		weaponChosed.gameObject.SetActive(false);
		weaponImgMask.SetNativeSize();
		weaponImg.SetNativeSize();
		
		transform.localScale   = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// curBullets is shown on clipVolumeCnt and leftBullets on bulletCntText.
	/// </summary>
	public void SetBulletCnt( int curBullets, int leftBullets )
	{
		bulletCntText.text	= leftBullets.ToString();
		clipVolumeCnt.text	= curBullets.ToString();
		
		//unactivate weapon if no bullets
		if( curBullets + leftBullets <= 0 )
		{
			// When this weapon is empty, it clicks the button of the first active icon whose
			// weapon still has ammo, which switches weapons through that button's handler. The
			// break makes sure only one switch happens.
			foreach( Weapon w in WeaponMgr.mInstance.weaponList )
			{
				if( w.weaponIcon.gameObject.activeSelf && w.totalBulletCnt + w.clipBulletCnt > 0 )
				{
					w.weaponIcon.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
					
					break;
				}
			}
		}
		
		// The stored total is capped at 999: 30 + 1200 is saved as 999.
		if( mWeaponData != null )
			GlobalData.SetWeaponBulletCnt( mWeaponData.mID, Mathf.Min( 999, curBullets+leftBullets ) );
	}
	
}
