/*
 * Coin pickup that plays its sound when created and shows a random sprite. After 1 to 1.5 s it
 * flies to a fixed point and is destroyed, crediting one coin 0.3 s into the flight.
 */
using UnityEngine;

public class DropCoin : MonoBehaviour {

	public Sprite[] coins;

	public GameObject child;

	public AudioSource mAudioSource;
	public AudioClip mSounds;
	// Use this for initialization
	void Start () {
		Invoke ("StartFly", Random.Range(1f,1.5f));
		// Integer Random.Range excludes its upper bound, so one of the first four sprites is
		// picked; coins needs at least four entries.
		child.GetComponent<SpriteRenderer>().sprite = coins [Random.Range (0, 4)];
	}



	void Awake(){
		if (null == gameObject.GetComponent<AudioSource> ()) {
			gameObject.AddComponent<AudioSource> ();
		}
		mAudioSource = gameObject.GetComponent<AudioSource> ();
		mAudioSource.playOnAwake = false;
		OnPlaySound ();
	}

	public void OnPlaySound(string param = "")
	{
		mAudioSource.clip = mSounds;
		if (!SoundEffectMgr.mInstance.isSoundEffectTag) {
			return;
		}
		mAudioSource.Play ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void StartFly(){
		iTween.MoveTo (gameObject, new Vector3(3,4.77f,-4), 0.5f);
		Destroy (gameObject,0.51f);

		Invoke ("AddCoin", 0.3f);
	}

	void AddCoin(){
		GlobalData.AddCoin (1);
	}
}
