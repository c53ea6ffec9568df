/*
 * Plays a sprite sequence. Enabling resets the clock, and each Update turns the time past
 * playDelay into a frame index; after the last frame the object is destroyed or deactivated, as
 * endActionType says.
 */
using UnityEngine;

/// <summary>
/// 序列帧特效：等待playDelay后逐帧播放，播完销毁或隐藏（隐藏的可被BulletMgr再次使用）
/// </summary>
public class FrameAnim : MonoBehaviour
{
    public enum EAnimEndAction
    {
        EAEA_Hide = 0,
        EAEA_DestroyObj,
    }

    public EAnimEndAction endActionType = EAnimEndAction.EAEA_Hide;
    public float playDelay = 0f;
    public Sprite[] frames = new Sprite[0];
    public float frameTime = 0.05f;

    SpriteRenderer mRenderer;
    float mTime;
    int mCurFrame;

    void OnEnable()
    {
        mRenderer = GetComponent<SpriteRenderer>();
        mTime = 0f;
        // -2 matches no frame index, so the first ShowFrame call is never skipped as a repeat,
        // even for the blank -1.
        mCurFrame = -2;
        ShowFrame(playDelay > 0f ? -1 : 0);
    }

    void Update()
    {
        mTime += Time.deltaTime;
        float playTime = mTime - playDelay;
        if (playTime < 0f)
        {
            ShowFrame(-1);
            return;
        }

        // With frameTime 0.05, a playTime of 0.12 gives frame 2; with 4 frames the end comes once
        // playTime reaches 0.2.
        int frame = (int)(playTime / frameTime);
        // An empty frames array still waits one frameTime before ending.
        if (frame >= Mathf.Max(1, frames.Length))
        {
            OnAnimEnd();
            return;
        }
        ShowFrame(frame);
    }

    // frame为-1时（等待中）不显示
    void ShowFrame(int frame)
    {
        if (mRenderer == null || frames.Length == 0 || frame == mCurFrame)
        {
            return;
        }
        mCurFrame = frame;
        mRenderer.sprite = frame < 0 ? null : frames[frame];
    }

    void OnAnimEnd()
    {
        if (endActionType == EAnimEndAction.EAEA_DestroyObj)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
