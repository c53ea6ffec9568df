using UnityEngine;

public class BulletEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
	}

	/// <summary>
	/// The delayed call is only scheduled while the object is active in the hierarchy. Otherwise
	/// this call does nothing.
	/// </summary>
	public void OnActive(float delay)
	{
		if (gameObject.activeInHierarchy) {
			Invoke ("OnDelayActive", delay);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDelayActive(){
		// The object needs at least one child. Its first child is the one turned on.
		transform.GetChild (0).gameObject.SetActive (true);
	}
}
