using UnityEngine;

public class FloatFont : MonoBehaviour {

	public TextMesh mHurtText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void DisPlay(int hurt){
		Invoke ("DestoryFont", 2);
		// The integer Random.Range leaves out 3, so the shown value runs from hurt-3 to hurt+2.
		mHurtText.text = (hurt+Random.Range(-3, 3)).ToString();
	}

	void DestoryFont(){
		Destroy (gameObject);
	}
}
