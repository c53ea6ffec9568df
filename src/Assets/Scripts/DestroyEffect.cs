using UnityEngine;

public class DestroyEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// The object is destroyed 2 seconds after Awake, without waiting for Start.
	/// </summary>
	void Awake(){
		Invoke ("OnDestroyEffect", 2);
	}

	void OnEnable(){
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroyEffect(){
		Destroy (gameObject);
	}
}
