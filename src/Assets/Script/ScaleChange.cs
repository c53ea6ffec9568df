using UnityEngine;

public class ScaleChange : MonoBehaviour {
    void OnEnable()
    {
        // Runs on every enable, so the object tweens back to unit scale over 0.5 seconds each time
        // it is shown.
        iTween.ScaleTo(this.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.5f);
    }

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
