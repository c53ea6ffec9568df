/*
 * Moves a bullet in a straight line for a set time and then deactivates it. Fire places it,
 * computes its velocity and turns it to face the path; OnTriggerEnter spawns BulletExplode1
 * through BulletMgr when an explosive bullet touches the ground or a monster.
 */
using UnityEngine;

/// <summary>
/// 子弹
/// </summary>
public class Bullet : MonoBehaviour
{
    public static Bullet mInstance = null;

    //发射方向
    public Vector3 dir;

    //飞行时间
    public float timeLeft;

    //爆炸否（用于炸弹）
    public bool isExplode;

    //stone 的声音
    public AudioSource mAudioSource;
    public AudioClip mAudioClip;

    public AudioClip[] mAudioClips;


    void Awake()
    {
        // Overwritten by every Awake, so with several bullets it names whichever woke last.
        mInstance = this;
        if (null == this.GetComponent<AudioSource>())
        {
            this.gameObject.AddComponent<AudioSource>();
        }
        mAudioSource = this.GetComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
    }

    public void OnPlayGroundSound()
    {
        mAudioSource.clip = mAudioClip;
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (timeLeft > 0)
        {
            gameObject.transform.position += (dir * Time.deltaTime);
            timeLeft -= Time.deltaTime;
            // Deactivation is what marks the bullet as free for BulletMgr's pool.
            if (timeLeft <= 0)
            {
                gameObject.SetActive(false);
            }
        }
	}
    /// <summary>
    /// 子弹飞行函数
    /// </summary>
    /// <param name="from">初始位置.</param>
    /// <param name="to">终止位置</param>
    /// <param name="time">timer.</param>
    public void Fire(Vector3 from, Vector3 to, float time)
    {
        if (time == 0)
        {
            Debug.LogError("bullet time can't be 0");
            // Avoids dividing by zero when computing dir.
            time = 0.01f;
        }
        from.z -= 5.0f;
        to.z -= 5.0f;
        this.gameObject.transform.position = from;
        // Velocity: from (0,0) to (4,2) over 2 s gives (2,1) units/s.
        dir = (to - from) / time;
        timeLeft = time;

        float angle = Vector3.Angle(Vector3.right, dir);
        // Vector3.Angle is unsigned, so the sign of dir.y restores direction; straight down
        // becomes -90 and is clamped to -70, while straight left gives 180 and is clamped to 60.
        if (dir.y < 0)
        {
            angle = -angle;
        }

        // limit angle to (-70,60)
        angle = Mathf.Max(-70, angle);
        angle = Mathf.Min(60, angle);

        // Reset first so rotations from earlier shots of a pooled bullet do not accumulate.
        this.gameObject.transform.rotation = Quaternion.identity;
        this.gameObject.transform.Rotate(Vector3.forward, angle);
    }

    void OnTriggerEnter(Collider other)
    {
        if (isExplode)
        {
            if (other.gameObject.tag == "GoundCollider")
            {
                BulletMgr.mInstance.CreateExplodeEffectNew("BulletExplode1", this.transform.position);
            }
            else if (other.gameObject.tag == "Monster")
            {
                BulletMgr.mInstance.CreateExplodeEffectNew("BulletExplode1", this.transform.position);
            }
        }
    }
}
