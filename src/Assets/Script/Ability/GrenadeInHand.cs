/*
 * Flies a thrown grenade along a parabola in the x-y plane and explodes it when it touches the
 * ground collider. GrenadeMove receives damage and radius from the thrower and derives horizontal
 * and vertical speeds from the x distance to the target. It then starts a coroutine that adds
 * gravity every frame. OnTriggerEnter damages the monsters within grenadeRadius and destroys the
 * object, which also ends the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrenadeInHand : MonoBehaviour
{
    private float distanceToTarget;
    private Vector3 tarPos;
    
    public bool IsOne = false;  
    public LayerMask shootLayerMask; 
    private float flyTime = 0;

    private Vector3 currentAngle;

    public bool isGrivaty;
    public Vector3 curPos;

     public float attackGrenade;
    public float grenadeRadius;

    public WeaponData weaponData;

    public float speed = 1;

    private bool move = true;

    public float Power = 10;

    public float Angle = 330;

    private float Gravity = -25;

    private float MoveSpeed_X = 7;

    private float MoveSpeed_Y = 4.5f;

    private float MoveSpeed_Z = 10;

    private Vector3 GritySpeed = Vector3.zero;

    void Awake()
    {
    }
    
   
     public void GrenadeMove(Vector3 targetpos, WeaponData weapondata, float attack, float Radius)
     {
         this.attackGrenade = attack;
         this.grenadeRadius = Radius;
         Debug.LogWarning("grenadeRadius" + grenadeRadius);

         weaponData = weapondata;

         // Only the x separation counts; the target's y and z are ignored. Each call scales the
         // current MoveSpeed_Y again, so repeated calls compound. For distance 15: MoveSpeed_Y =
         // 4.5 * (15 / 15 + 1.5) = 11.25.
         float distance = Vector3.Distance(new Vector3(transform.position.x, 0, 0), new Vector3(targetpos.x, 0, 0));
         MoveSpeed_Y = MoveSpeed_Y * (distance / 15 + 1.5f); ;
         float sqrt = (-Gravity * -Gravity) + 4 * 4 * MoveSpeed_Y * 4;                                   //开根号
         // Continuing that example: t_up = 2 * 11.25 / 25 = 0.9 and the root term is 625 + 64 *
         // 11.25 = 1345 (root about 36.67). That gives t = (36.67 - 25) / 45 ≈ 0.26, allTime ≈
         // 1.16 and MoveSpeed_X ≈ 15 / 1.16 ≈ 12.9. Angle comes out in radians.
         float t_up = 2 * MoveSpeed_Y / -Gravity;
         float t_down = 2 * (2 * MoveSpeed_Y);                                                             //分母
         float t = (Mathf.Sqrt(sqrt) + Gravity) / t_down;                                                // (-b + Sqrt(b^2 - 4 * a * c)) / (2 * a)
         float allTime = t_up + t;
         MoveSpeed_X = distance / allTime;
         Angle = Mathf.Atan(MoveSpeed_Y / MoveSpeed_X);

         currentAngle = Vector3.zero;

         isGrivaty = true;
         StartCoroutine(GrenadeShoot(true, currentAngle));
     }

    IEnumerator GrenadeShoot(bool curGrivaty, Vector3 curAngle)
    {
        // Reparents four levels up, and the parent setter keeps the world position, so the grenade
        // stops following the hand. The object needs at least four ancestors for this chain.
        transform.parent = transform.parent.parent.parent.parent;
        // curGrivaty never changes, so the loop ends only when the object is destroyed.
        while (curGrivaty)
        {

            // Vertical velocity is MoveSpeed_Y + Gravity * elapsed time while the x speed stays
            // constant; z is pinned to -1.5 every frame.
            GritySpeed.y = Gravity * (flyTime += Time.deltaTime);
            transform.position += (new Vector3(MoveSpeed_X, MoveSpeed_Y, 0) + GritySpeed) * Time.deltaTime;
            transform.position = new Vector3(transform.position.x, transform.position.y, -1.5f);

            currentAngle.z = Mathf.Atan((MoveSpeed_Y + GritySpeed.y) / MoveSpeed_X) * Mathf.Rad2Deg;

            // The z rotation is ten times the current slope angle in degrees.
            transform.eulerAngles = 10 * currentAngle;
            yield return null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "GoundCollider")
        {
            // A zero-distance sphere cast collects every collider in shootLayerMask that overlaps
            // a sphere of grenadeRadius at the landing point. A monster with several such
            // colliders is hit once per collider.
            RaycastHit[] monsterColldierList = Physics.SphereCastAll(transform.position, grenadeRadius, transform.forward, 0, shootLayerMask);   //判断触碰到的物体是不是怪物
            for (int i = 0; i < monsterColldierList.Length; i++)
            {
                Monster m = (monsterColldierList[i].collider.gameObject).GetComponentInChildren<Monster>();
                if (m != null)
                {

                    m.gameObject.GetComponent<Animator>().SetFloat("BehitBackOff", weaponData.mHitBackOff);
                    m.Behit(attackGrenade, 0);
                }

            }           
            BulletMgr.mInstance.CreateExplodeEffect("BulletExplode2", this.transform.position, 0);
            // Destroy takes effect at the end of the frame, so the sound call below still runs.
            ObjDestory();
            GrenadeSoundMgr.mInstance.OnPlaySound("GrenadeExplode");
        }
    }

    private void ObjDestory()
    {
        Destroy(gameObject);
    }
}
