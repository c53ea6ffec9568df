/*
 * Base for single-sound components, where each subclass T gets its own static mInstance, set by
 * the Awake that runs last. Awake also adds an AudioSource if none is present. OnPlaySound picks a
 * clip by name, or the first clip when the name is empty, and plays it only while
 * SoundEffectMgr.mInstance has effects switched on.
 */
using UnityEngine;

/// <summary>
/// 单一音效管理器的公共部分：mInstance与按名字播放（空名字播放第一个）
/// </summary>
public class OneSoundMgr<T> : MonoBehaviour where T : OneSoundMgr<T>
{
    public static T mInstance = null;

    public AudioSource mAudioSource;
    public AudioClip[] mSounds = new AudioClip[0];

    public void Awake()
    {
        mInstance = (T)this;

        if (null == this.GetComponent<AudioSource>())
        {
            this.gameObject.AddComponent<AudioSource>();
        }
        mAudioSource = this.GetComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
    }

    public void OnPlaySound(string param = "")
    {
        if (param == string.Empty)
        {
            if (mSounds.Length > 0)
            {
                mAudioSource.clip = mSounds[0];
            }
        }
        else
        {
            foreach (AudioClip sound in mSounds)
            {
                // A name with no match leaves the previous clip in place, and that clip then
                // plays.
                if (param == sound.name)
                {
                    mAudioSource.clip = sound;
                    break;
                }
            }
        }
        if (!SoundEffectMgr.mInstance.isSoundEffectTag)
            return;

        mAudioSource.Play();
    }
}
