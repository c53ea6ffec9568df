/*
 * Fires a monster's fireballs through BulletMgr after a delay of time seconds, using the Monster
 * component's attack value as damage. The public methods only start coroutines, so each call
 * schedules one more shot.
 */
using UnityEngine;
using System.Collections;

public class MonsterEffectMrg : MonoBehaviour {

    public float time;
    public GameObject rootBall;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    //最基本的定时发射火球
    private IEnumerator EffectDelay()
    {
        yield return new WaitForSeconds(time);
        BulletMgr.mInstance.CreateFireBall("FireBall", transform.position,0,gameObject.GetComponent<Monster>().attack);
    }
    public void LongAttackEffectActive()
    {
        StartCoroutine(EffectDelay());
    }
    
    public void BossLongAttack()
    {
        StartCoroutine(EffectDelay2());
    }

    //Boss二阶段水平线的火球
    private IEnumerator EffectDelay2()
    {
        yield return new WaitForSeconds(time);
        // Spawns at rootBall's position rather than at this object's position, unlike EffectDelay.
        BulletMgr.mInstance.CreateFireBall2("FireBall2", rootBall.transform.position,0,gameObject.GetComponent<Monster>().attack);
    }

}
