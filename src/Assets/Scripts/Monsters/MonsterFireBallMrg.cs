/*
 * Moves a monster fireball along an arc toward the object tagged Ship and handles its hits. Start
 * measures the horizontal distance to the ship to derive the flight time and the vertical
 * acceleration. While isMove is set, Update moves the grandparent transform left at constant speed
 * while its height first rises and then falls. Trigger and collision handlers deactivate the
 * fireball root and spawn a hit effect; for the ship or a shield they also apply attack as damage.
 */
using UnityEngine;

public class MonsterFireBallMrg : MonoBehaviour
{
    public int attack;
    public GameObject obj;
    public bool isMove;
    public Vector3 pos;
    public Vector3 StarPos;
    public float mBallVx;
    public float mBallVy;
    public float mFlyTIme;
    public float mTime;
    float a;

    float timeCnt;
    // Use this for initialization
    void Start ()
    {
        pos = GameObject.FindGameObjectWithTag("Ship").transform.position;
        StarPos = transform.parent.parent.transform.position;
        // Flight time is distance divided by horizontal speed: from x 10 to a ship at x 0 with
        // mBallVx 5, the ball flies for 2 s.
        mFlyTIme = Mathf.Abs(StarPos.x - pos.x) / mBallVx;
        mTime = mFlyTIme;
        // Set so the vertical speed falls from mBallVy to zero at half the flight time: with
        // mBallVy 3 and a 2 s flight, a is 3 per second squared.
        a = mBallVy / (mTime/2);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (isMove)
        {
            mFlyTIme -= Time.deltaTime;
            Vector3 movePos = transform.parent.parent.transform.position;
            movePos.x -= mBallVx * Time.deltaTime;
            // In the first half the ball climbs while slowing; in the second half it descends
            // while speeding up at the same rate, mirroring the climb. Once mFlyTIme drops below
            // zero, only the horizontal motion remains.
            if (mFlyTIme >= mTime / 2)
            {
                mBallVy -= a * Time.deltaTime;
                // Clamped at zero, so an overshoot in one frame step cannot turn the climb into a
                // drop.
                mBallVy = Mathf.Max(mBallVy, 0);
                movePos.y += mBallVy * Time.deltaTime;
            }
            else if(mFlyTIme < mTime/2 &&mFlyTIme >=0)
            {
                mBallVy += a * Time.deltaTime;
                mBallVy = Mathf.Max(mBallVy, 0);
                movePos.y -= mBallVy * Time.deltaTime;
            }
            // Moves the grandparent, which is the fireball's root, not this object.
            transform.parent.parent.transform.position = movePos;
        }
    }


    public void DestoryFireBall()
    {
        // Destroys obj only when its FrameAnim is set to destroy its object at the end of the
        // animation.
        if(obj.GetComponent<FrameAnim>().endActionType == FrameAnim.EAnimEndAction.EAEA_DestroyObj)
        Object.Destroy(obj);
    }

    void OnTriggerEnter(Collider other)
    {
        // Without a running GS_Game instance, the trigger is ignored entirely.
        if (GS_Game.mInstance == null)
        {
            return;
        }
        switch (other.gameObject.tag)
        {
            case "Ship":
                // A ship hit shakes the camera, damages the player by attack, hides the fireball
                // root, plays the hit effect at this position and destroys obj.
                CameraShake.mInstance.InitSnake(0.1f);
                if (GS_Game.mInstance != null)
                {
                    GS_Game.mInstance.player.OnBehit(attack);
                }
                transform.parent.parent.gameObject.SetActive(false);
                BulletMgr.mInstance.CreateFireBallEffect("FireBallHeight", transform.position, 0);
               
                Object.Destroy(obj);

                break;
            case "item11": //防护罩
                CameraShake.mInstance.InitSnake(0.1f);
                // A shield takes the damage through WeaponMgr instead of the player.
                WeaponMgr.mInstance.OnAttackShields(attack);
                transform.parent.parent.gameObject.SetActive(false);
                BulletMgr.mInstance.CreateFireBallEffect("FireBallHeight", transform.position, 0);
                Object.Destroy(obj);
                break;
            case "Bullet":
                transform.parent.parent.gameObject.SetActive(false);
                transform.parent.parent.gameObject.SetActive(false);
                BulletMgr.mInstance.CreateFireBallEffect("FireBallHeight", transform.position, 0);
                Object.Destroy(obj);
                break;
            default:
                break;
        }
    }
    //使用该方法处理 火球和炸弹相切的bug
    public void OnTriggerBulletDelay(float time)
    {
        // Calls OnTriggerBullet by name after time seconds, so renaming that method breaks this
        // call.
        Invoke("OnTriggerBullet", time);
    }
    void OnCollisionEnter(Collision other)
    {
        // The collision path handles bullets and shields like the trigger path does, but does not
        // destroy obj.
        switch (other.gameObject.tag)
        {
            case "Bullet":
                transform.parent.parent.gameObject.SetActive(false);
                BulletMgr.mInstance.CreateFireBallEffect("FireBallHeight", transform.position, 0);
                break;
            case "item11": //防护罩
                CameraShake.mInstance.InitSnake(0.1f);
                WeaponMgr.mInstance.OnAttackShields(attack);
                transform.parent.parent.gameObject.SetActive(false);
                BulletMgr.mInstance.CreateFireBallEffect("FireBallHeight", transform.position, 0);
                break;
            default:
                break;
        }
    }

    void OnTriggerBullet()
    {
        transform.parent.parent.gameObject.SetActive(false);
        BulletMgr.mInstance.CreateFireBallEffect("FireBallHeight", transform.position, 0);
    }

}
