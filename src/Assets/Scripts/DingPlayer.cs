/*
 * Plays a ding clip on two alternating AudioSources, so a new ding starts without cutting off the
 * previous one. A single ding plays at once. Several dings are spaced out by a coroutine, and all
 * further requests to PlayDingSnd are ignored while it runs.
 */
using UnityEngine;
using System.Collections;

public class DingPlayer : MonoBehaviour {

	public AudioClip dingClip;

	private int audioIdx;
	private AudioSource[] audioSources = new AudioSource[2];

	private bool working;

	// Use this for initialization
	void Start () {
		
		if (audioSources [0] == null) {
			audioSources [0] = gameObject.AddComponent<AudioSource> ();
			audioSources [0].playOnAwake = false;
			audioSources [0].loop = false;
			audioSources [1] = gameObject.AddComponent<AudioSource> ();
			audioSources [1].playOnAwake = false;
			audioSources [1].loop = false;
		}
	}

	public void PlayDing1(){
		if (!SoundMgr.mSndEffectOn) {
			return;
		}
		// Toggling the index before playing alternates sources 1, 0, 1, ... on successive calls.
		if (audioIdx == 0) {
			audioIdx = 1;
		} else {
			audioIdx = 0;
		}
		audioSources [audioIdx].clip = dingClip;
		audioSources [audioIdx].time = 0;
		audioSources [audioIdx].Play ();
	}

	public void PlayDingSnd (int playCnt, float interval)
	{
		if (!SoundMgr.mSndEffectOn) {
			return;
		}
		// working blocks single dings through this method too, not only repeated ones, until the
		// running sequence ends.
		if (working)
			return;

		if (playCnt == 1) {
			if (audioIdx == 0) {
				audioIdx = 1;
			} else {
				audioIdx = 0;
			}
			audioSources [audioIdx].clip = dingClip;
			audioSources [audioIdx].time = 0;
			audioSources [audioIdx].Play ();
		} else {
			StartCoroutine (processSound (playCnt, interval));
		}
	}

	/// <summary>
	/// With playCnt 3 and interval 0.2, dings fire at 0, 0.2 and 0.4 s, and working clears at 0.6 s
	/// after the final wait.
	/// </summary>
	IEnumerator processSound(int playCnt,float interval){
		working = true;
		for (int i = 0; i < playCnt; i++) {
			if (audioIdx == 0) {
				audioIdx = 1;
			} else {
				audioIdx = 0;
			}
			audioSources [audioIdx].clip = dingClip;
			audioSources [audioIdx].time = 0;
			audioSources [audioIdx].Play ();
			yield return new WaitForSeconds (interval);
		}
		working = false;
	}
}
