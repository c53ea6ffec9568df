/*
 * Plays named sound effects and looping background music from one clip list, through two
 * AudioSources added on Awake. The effect switch is read from GlobalData once on Awake and copied
 * to SoundMgr. The music switch is read from GlobalData again on every OnPlayBackMusic call.
 */
using UnityEngine;

/// <summary>
/// 音效与背景音乐，按设置开关播放
/// </summary>
public class SoundEffectMgr : MonoBehaviour
{
    public static SoundEffectMgr mInstance = null;

    public bool isSoundEffectTag = true;

    public AudioSource mAudioSource;
    public AudioSource mMusicSource;
    public AudioClip[] mSounds = new AudioClip[0];

    void Awake()
    {
        mInstance = this;
        isSoundEffectTag = GlobalData.GetSoundEffectPlayTag();
        SoundMgr.mSndEffectOn = isSoundEffectTag;

        // Each Awake adds two new sources, whatever the object already has; the first carries
        // effects and the second music.
        mAudioSource = gameObject.AddComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
        mMusicSource = gameObject.AddComponent<AudioSource>();
        mMusicSource.playOnAwake = false;
        mMusicSource.loop = true;
    }

    public void OnPlaySoundEffect(string name)
    {
        if (isSoundEffectTag)
            Play(mAudioSource, name);
    }

    public void OnPlayBackMusic(string name)
    {
        if (GlobalData.GetBackMusicPlayTag())
            Play(mMusicSource, name);
    }

    // Plays the clip of that name, if there is one.
    void Play(AudioSource source, string name)
    {
        // A name with no matching clip leaves the source unchanged and plays nothing.
        foreach (AudioClip sound in mSounds)
        {
            if (name == sound.name)
            {
                source.clip = sound;
                source.Play();
                return;
            }
        }
    }
}
