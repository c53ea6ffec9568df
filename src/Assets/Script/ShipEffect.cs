/*
 * Keeps a static reference to itself and gives the ship small actions: toggling effect objects,
 * playing clips from mAudioClips by name, and letting the player shoot. PalyerCanShoot enables
 * shooting on the Player under playerPos, marks GS_Game's talk as finished and raises a
 * level-start event for some levels.
 */
using UnityEngine;

/// <summary>
/// 管理战舰遇敌后播放效果
/// </summary>
public class ShipEffect : MonoBehaviour {
    public static ShipEffect mInstance;
    
    /// <summary>
    /// 战舰炮管开特效
    /// </summary>
    public GameObject openEffect;
    public GameObject closeEffect;
    public GameObject dieEffect;
    public GameObject playerPos;
    public AudioSource mAudioSource;
    public AudioClip[] mAudioClips;

    public void OpenEffectActive()
    {
        // Toggles instead of setting, so each call flips visibility; the close and die methods
        // below behave the same.
        openEffect.SetActive(!openEffect.activeSelf);
    }

    public void OnPlayHitGroundSound()
    {
        OnPlaySound("ShipHitGround");
    }

    public void OnPlayOpenSound()
    {
        OnPlaySound("ShipOpen");
    }

    public void OnPlaySound(string name)
    {
        // The first clip with a matching name is assigned; with no match the previously assigned
        // clip is what plays.
        foreach (AudioClip audioClip in mAudioClips)
        {
            if (audioClip.name == name)
            {
                mAudioSource.clip = audioClip;
                break;
            }
        }

        if (!SoundEffectMgr.mInstance.isSoundEffectTag)
            return;

        mAudioSource.Play();
    }
    
    public void CloseEffectActive()
    {
        closeEffect.SetActive(!closeEffect.activeSelf);
    }
    public void DieEffectActivce() {
        dieEffect.SetActive(!dieEffect.activeSelf);
    }
    public void PalyerCanShoot()
    {
        playerPos.GetComponentInChildren<Player>().isCanShoot = true;
        GS_Game.mInstance.isFinishedTalk = true;
        EnentTrigger(GlobalData.GetCurLevelID());
    }

    private void EnentTrigger(int Level)
    {
        // Only these level IDs raise an event; level 6 yields Game_StartLevel_6 as both the event
        // name and its argument.
        if (Level == 1 || Level == 2 || Level == 3 || Level == 6 || Level == 8 || Level == 10 || Level == 12 || Level == 15)
            EventMgr.FireEvent("Game_StartLevel_" + Level.ToString(), "Game_StartLevel_" + Level.ToString());
    }

    void Awake()
    {
        mInstance = this;

        if (null == this.GetComponent<AudioSource>())
        {
            this.gameObject.AddComponent<AudioSource>();
        }

        mAudioSource = this.GetComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
