/*
 * Ready screen before a battle: shows one of three backgrounds according to the level, and one
 * second after being enabled switches GameLogic to the game state.
 */
using UnityEngine;

public class GS_Ready : MonoBehaviour {

	public GameObject[] mBackGroud;

	public int ID;

	// Use this for initialization
	void OnEnable () {
		Invoke ("OpenGameState", 1f);
		// Levels 1–10, 11–20 and 21–30 map to backgrounds 0, 1 and 2, as do IDs 1001, 1002 and
		// 1003; any other ID leaves the backgrounds as they are.
		if (GlobalData.GetCurLevelID () >= 1 && GlobalData.GetCurLevelID () <= 10) {
			LoadBackGround (0);
		} else if (GlobalData.GetCurLevelID () >= 11 && GlobalData.GetCurLevelID () <= 20) {
			LoadBackGround (1);
		} else if (GlobalData.GetCurLevelID () >= 21 && GlobalData.GetCurLevelID () <= 30) {
			LoadBackGround (2);
		} else if (GlobalData.GetCurLevelID () == 1001) {
			LoadBackGround (0);
		} else if (GlobalData.GetCurLevelID () == 1002) {
			LoadBackGround (1);
		} else if (GlobalData.GetCurLevelID () == 1003) {
			LoadBackGround (2);
		}
	}

	void LoadBackGround(int bgIdx){
		for (int i = 0; i < mBackGroud.Length; i++) {
			if (i == bgIdx) {
				mBackGroud [i].SetActive (true);
			} else {
				mBackGroud [i].SetActive (false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OpenGameState(){
		GameLogic.mInstance.SwitchState (EGameState.EGS_Game);
	}
}
