using UnityEngine;

/// <summary>
/// 游戏常量！
/// 
/// </summary>
public class GlobalCfg : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
