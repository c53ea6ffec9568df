using UnityEngine;

public class BulletEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
	}

	public void OnActive(float Time)
	{
		if (gameObject.activeInHierarchy) {
			Invoke ("OnDelayActive", Time);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDelayActive(){
		transform.GetChild (0).gameObject.SetActive (true);
	}
}
