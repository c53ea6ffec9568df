/*
 * Holds the in-hand weapon's fire points, muzzle images and gunfire audio, and publishes itself
 * through mInstance in Awake. Fire sounds alternate between two AudioSources, so each new shot
 * starts on the other source instead of cutting off the previous one; both sound methods do
 * nothing while SoundEffectMgr's tag is off.
 */
using UnityEngine;

public class WeaponInHand : MonoBehaviour 
{
	public static WeaponInHand mInstance;

	public Transform[] firePos;
	public GameObject[] weaponPos;
	public GameObject[] fireImage;
	public GameObject secondGun;
	public bool flag;
	public AudioSource[] audioSources = new AudioSource[2];
	int audioIdx = 0;
	public AudioClip[] mAudioClips;
	public AudioClip mAudioClipNoFire;
	public int i = 0;
	public int val = 1;

	void Awake()
	{
		mInstance = this;

		// When the object already has an AudioSource, no sources are added here and the array
		// keeps what was assigned in the Inspector.
		if( gameObject.GetComponent<AudioSource>() == null )
		{
			audioSources[0] = gameObject.AddComponent<AudioSource>();
			audioSources[0].playOnAwake = false;
			audioSources[0].loop = false;
			audioSources[1] = gameObject.AddComponent<AudioSource>();
			audioSources[1].playOnAwake = false;
			audioSources[1].loop = false;
		}

	}

	void Start () 
	{
		for (int i=0; i<fireImage.Length; i++)
		{
			// Muzzle flash images start hidden.
			fireImage[i].SetActive(false);
		}
	}
	
	void Update () 
	{

	}

	public void OnPlaySound()
	{
		if( !SoundEffectMgr.mInstance.isSoundEffectTag )
			return;

		if( audioIdx == 0 ) audioIdx = 1;
		else audioIdx = 0;

		// The clip index follows the source index, so source 0 plays mAudioClips[0] and source 1
		// plays mAudioClips[1].
		audioSources [audioIdx].clip = mAudioClips [audioIdx];
		audioSources[audioIdx].time = 0f;
		audioSources [audioIdx].Play ();
		// Counts the fire sounds played.
		i++;
	}

	public void OnPlaySoundNoFire()
	{
		if( !SoundEffectMgr.mInstance.isSoundEffectTag )
			return;
		
		if( audioIdx == 0 ) audioIdx = 1;
		else audioIdx = 0;

		audioSources [audioIdx].clip = mAudioClipNoFire;
		audioSources[audioIdx].time = 0f;
		audioSources [audioIdx].Play ();
	}

}
