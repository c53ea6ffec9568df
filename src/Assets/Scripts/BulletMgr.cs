/*
 * Pools bullets per prefab and spawns hit and explosion effects by name. Bullets come from
 * GetOrCreateABullet, which reuses an inactive pooled instance or grows that prefab's pool, and
 * FireABullet then activates and launches one. Effect methods look up a template in their list by
 * name; several reuse the template itself when idle and clone it with self-destruction when it is
 * already playing, while others always clone. mInstance is assigned in Start, so only code running
 * after that Start can reach it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BulletMgr 子弹管理器
/// </summary>
public class BulletMgr : MonoBehaviour
{
    //用于同一实现对象
    public static BulletMgr mInstance = null;

    public GameObject[] bulletPrefabs;

    public GameObject[] fireOnGroundEffectList;

    public GameObject[] fireOnGroundEffectListNew;

    public GameObject[] fireOnMonsterEffectList;

    public GameObject[] monsterFireBallEffectList;

    public GameObject[] monsterFireBallList;

    public GameObject[] explodeEffectList;

    public GameObject[] monsterExplodeList;

    //子弹池，（每颗子弹放到池子中）
    private ArrayList bulletPoolList = new ArrayList();

    void Start()
    {
        mInstance = this;
        // Only these three template lists start hidden; an inactive template is what the effect
        // methods treat as free for reuse.
        for (int i = 0; i < fireOnGroundEffectList.Length; ++i)
        {
            fireOnGroundEffectList[i].SetActive(false);
        }
        for (int i = 0; i < fireOnMonsterEffectList.Length; ++i)
        {
            fireOnMonsterEffectList[i].SetActive(false);
        }
		for (int i = 0; i < explodeEffectList.Length; i++)
		{
			explodeEffectList[i].SetActive(false);
		}
       
        InitBulletPool();   //初始化子弹池
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //初始化子弹池
    void InitBulletPool()
    {
        bulletPoolList.Clear();

        for (int i = 0; i < bulletPrefabs.Length; ++i)
        {
            // An empty list is added even for a null prefab, so bulletPoolList[i] always pairs
            // with bulletPrefabs[i].
            ArrayList sameTypeBulletListInPool = new ArrayList();
            bulletPoolList.Add(sameTypeBulletListInPool);
            if (bulletPrefabs[i])
            {
                // Each valid prefab starts with two inactive instances; a prefab without a Bullet
                // component adds none and logs an error per attempt.
                Bullet bullet = CreateABullet(i);
                if (bullet != null)
                {
                    sameTypeBulletListInPool.Add(bullet);
                    bullet.gameObject.SetActive(false);
                }

				bullet = CreateABullet(i);
				if (bullet != null)
				{
					sameTypeBulletListInPool.Add(bullet);
					bullet.gameObject.SetActive(false);
				}
            }
        }
    }

    /// <summary>
    /// create a bullet
    /// </summary>
    /// <param name="typeName">Type name.</param>
    Bullet CreateABullet(string typeName)
    {
        Bullet instanceObj = null;
        // Matches the first prefab with this name; the bullet it creates is not added to the pool.
        for (int i = 0; i < bulletPrefabs.Length; ++i)
        {
            if (bulletPrefabs[i] != null && bulletPrefabs[i].name == typeName)
            {
                instanceObj = CreateABullet(i);
                break;
            }
        }

        // Logs when no prefab matches the name or its instantiation produced no Bullet.
        if (instanceObj == null)
        {
            Debug.LogError("Didn't find a bullet named:" + typeName);
        }

        return instanceObj;
    }


    /// <summary>
    /// 创建子弹
    /// </summary>
    /// <returns>子弹返回值.</returns>
    /// <param name="idx">Index索引.</param>
    Bullet CreateABullet(int idx)
    {
        Bullet instanceObj = null;
        // Returns null and logs an error when the slot is empty or the instantiated object has no
        // Bullet component.
        if (bulletPrefabs[idx] != null)
        {
            GameObject go = GameObject.Instantiate(bulletPrefabs[idx]);
            instanceObj = go.GetComponent<Bullet>();
        }

        if (instanceObj == null)
        {
            Debug.LogError("Null Bullet prefab at index:" + idx);
        }

        return instanceObj;
    }

    Bullet GetOrCreateABullet(string typeName)
    {
        Bullet instanceObj = null;
        for (int i = 0; i < bulletPrefabs.Length; ++i)
        {
            if (bulletPrefabs[i] != null && bulletPrefabs[i].name == typeName)
            {
                // Same index as the prefab, relying on the alignment set up in InitBulletPool.
                ArrayList sameTypeBulletListInPool = bulletPoolList[i] as ArrayList;
                bool findUnUsedObj = false;
                foreach (Bullet bullet in sameTypeBulletListInPool)
                {
                    // A bullet counts as free while inactive; Bullet.Update deactivates itself
                    // when its flight time ends.
                    if (bullet.gameObject.activeInHierarchy == false)
                    {
                        findUnUsedObj = true;
                        instanceObj = bullet;
                        break;
                    }
                }

                if (findUnUsedObj == false)
                {
                    // No free instance: the pool for this type grows by one, with no upper limit,
                    // and the new bullet is returned inactive.
                    Bullet bullet = CreateABullet(i);
                    if (bullet != null)
                    {
                        instanceObj = bullet;
                        instanceObj.gameObject.SetActive(false);
                        sameTypeBulletListInPool.Add(bullet);
                    }
                }
                // Stops at the first name match, so with duplicate prefab names only the first
                // pool is used.
                break;
            }
        }

        if (instanceObj == null)
        {
            Debug.LogError("Didn't find a bullet named:" + typeName);
        }

        return instanceObj;
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    /// <param name="typeName">子弹名字.</param>
    /// <param name="fromPos">From位置.</param>
    /// <param name="toPos">To位置.</param>
    /// <param name="time">Time时间.</param>
    public void FireABullet(string typeName, Vector3 fromPos, Vector3 toPos, float time)
    {
        // May return null when no prefab has this name or instantiation fails; nothing fires then.
        Bullet bullet = GetOrCreateABullet(typeName);
        if (bullet != null)
        {
            // Activated before Fire so the pool no longer hands it out; Fire then sets position,
            // velocity and remaining time.
            bullet.gameObject.SetActive(true);
            bullet.Fire(fromPos, toPos, time);
        }
    }
    /// <summary>
    /// 雪地爆炸效果
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="pos"></param>
    /// <param name="delay"></param>
    public void CreateFireOnTheGroundEffect(string typeName, Vector3 pos, float delay)
    {
        // The HitGround sound plays even when no template name matches.
        SoundEffectMgr.mInstance.OnPlaySoundEffect("HitGround");
        for (int i = 0; i < fireOnGroundEffectList.Length; ++i)
        {
            if (fireOnGroundEffectList[i].name == typeName)
            {
                GameObject go = null;
                // An active template is still playing, so a clone is made and set to destroy
                // itself when its animation ends; an idle template is reused directly and never
                // destroyed.
                if (fireOnGroundEffectList[i].activeInHierarchy)
                {
                    go = GameObject.Instantiate(fireOnGroundEffectList[i]);
                    go.GetComponent<FrameAnim>().endActionType = FrameAnim.EAnimEndAction.EAEA_DestroyObj;
                }
                else
                {
                    go = fireOnGroundEffectList[i];
                }

                // Reads FrameAnim from whichever object was chosen, template or clone.
                FrameAnim fa = go.GetComponent<FrameAnim>();
                fa.playDelay = delay;
                go.SetActive(true);
                // z comes from the template so effects keep their authored depth whatever z the
                // caller passes.
                pos.z = fireOnGroundEffectList[i].transform.position.z;
                go.transform.position = pos;
                break;
            }
        }
    }

    public void CreateFireOnMonsterEffect(string typeName, Vector3 pos, float delay)
    {
        for (int i = 0; i < fireOnMonsterEffectList.Length; ++i)
        {
            if (fireOnMonsterEffectList[i].name == typeName)
            {
                GameObject go = null;
                // Same reuse-or-clone rule as the ground effect, without a sound.
                if (fireOnMonsterEffectList[i].activeInHierarchy)
                {
                    go = GameObject.Instantiate(fireOnMonsterEffectList[i]);
                    go.GetComponent<FrameAnim>().endActionType = FrameAnim.EAnimEndAction.EAEA_DestroyObj;
                }
                else
                {
                    go = fireOnMonsterEffectList[i];
                }

                FrameAnim fa = go.GetComponent<FrameAnim>();
                fa.playDelay = delay;
                go.SetActive(true);
                pos.z = fireOnMonsterEffectList[i].transform.position.z;
                go.transform.position = pos;
                break;
            }
        }
    }

    IEnumerator BeHitEffect(GameObject og, Vector3 pos, float time)
    {
        // Waits the given seconds, then shows og and moves it to pos in the same frame.
        yield return new WaitForSeconds(time);
        og.SetActive(true);
        og.transform.position = pos;
    }


    /// <summary>
    /// 球旋转后爆炸效果
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="pos"></param>
    /// <param name="delay"></param>
    public void CreateExplodeEffect(string typeName, Vector3 pos, float delay)
    {
        for (int i = 0; i < explodeEffectList.Length; ++i)
        {
            if (explodeEffectList[i].name == typeName)
            {
                GameObject go = null;
                if (explodeEffectList[i].activeInHierarchy)
                {
                    go = GameObject.Instantiate(explodeEffectList[i]);
                    go.GetComponent<FrameAnim>().endActionType = FrameAnim.EAnimEndAction.EAEA_DestroyObj;
                }
                else
                {
                    go = explodeEffectList[i];
                }

                FrameAnim fa = go.GetComponent<FrameAnim>();
                fa.playDelay = delay;
                pos.z = explodeEffectList[i].transform.position.z;
                // Drawn offset from the hit point: pos (2, 0) places it at (1.2, 1.5).
                go.transform.position = new Vector3(pos.x-0.8f, pos.y+1.5f, pos.z);
                // Positioned before activation, unlike the ground and monster effects.
                go.SetActive(true);
                break;
            }
        }
    }


    /// <summary>
    /// i球爆炸效果
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="pos"></param>
    /// <param name="delay"></param>
    public void CreateFireBallEffect(string typeName, Vector3 pos, float delay)
    {
        // With no matching name nothing is spawned and no sound plays.
        for (int i = 0; i < monsterFireBallEffectList.Length; ++i)
        {
            if (monsterFireBallEffectList[i].name == typeName)
            {
                GameObject go = null;
                // Always a fresh clone that destroys itself when its animation ends, starting with
                // no delay.
                go = GameObject.Instantiate(monsterFireBallEffectList[i]);
                go.GetComponent<FrameAnim>().endActionType = FrameAnim.EAnimEndAction.EAEA_DestroyObj;
                go.GetComponent<FrameAnim>().playDelay = 0;

                // Placed 6.9 units below pos, keeping pos.z as given rather than a template depth.
                go.transform.position = new Vector3(pos.x , pos.y - 6.9f, pos.z);
                // Toggling off then on makes the clone's enable callbacks run even if it was
                // instantiated already active.
                go.SetActive(false);
                go.SetActive(true);
                // The explode sound plays once per spawned clone via FireBallExplodeSoundMgr.
                FireBallExplodeSoundMgr.mInstance.OnPlaySound("FireBallExplode");
                break;
            }
        }
    }

    public void CreateFireOnGroundEffectNew(string typeName, Vector3 pos, float delay)
    {
        SoundEffectMgr.mInstance.OnPlaySoundEffect("HitGround");

        for (int i = 0; i < fireOnGroundEffectListNew.Length; ++i)
        {
            if (fireOnGroundEffectListNew[i].name == typeName)
            {
                GameObject go = null;
                // Always cloned; the delay goes to BulletEffect.OnActive after activation, and
                // this method sets no end action on the clone.
                go = GameObject.Instantiate(fireOnGroundEffectListNew[i]);
                // z is taken from the template, while x and y come from pos.
                pos.z = fireOnGroundEffectListNew[i].transform.position.z;
                go.transform.position = pos;  
                go.SetActive(true);
                go.GetComponent<BulletEffect>().OnActive(delay);
                break;
            }
        }
    }

    public void CreateFireBall(string typeName, Vector3 pos, float delay, int attack)
    {
        for (int i = 0; i < monsterFireBallList.Length; ++i)
        {
            if (monsterFireBallList[i].name == typeName)
            {
                GameObject go = null;
                go = GameObject.Instantiate(monsterFireBallList[i]);

                // attack reaches the fireball only when a MonsterFireBallMrg is found in the clone
                // or its children.
                if (go.GetComponentInChildren<MonsterFireBallMrg>() != null)
                {
                    go.GetComponentInChildren<MonsterFireBallMrg>().attack = attack;
                }

                // Spawned 0.3 right and 4.5 above pos; CreateFireBall2 below is identical except
                // that it uses pos unchanged.
                go.transform.position = new Vector3(pos.x + 0.3f, pos.y + 4.5f, pos.z);

                go.SetActive(true);
                // Plays the FireBallExplode clip through FireBallSoundMgr, a separate manager from
                // the one used in CreateFireBallEffect.
                FireBallSoundMgr.mInstance.OnPlaySound("FireBallExplode");
                break;
            }
        }
    }

    public void CreateFireBall2(string typeName, Vector3 pos, float delay, int attack)
    {
        for (int i = 0; i < monsterFireBallList.Length; ++i)
        {
            if (monsterFireBallList[i].name == typeName)
            {
                GameObject go = null;
                go = GameObject.Instantiate(monsterFireBallList[i]);

                if (go.GetComponentInChildren<MonsterFireBallMrg>() != null)
                {
                    go.GetComponentInChildren<MonsterFireBallMrg>().attack = attack;
                }

                go.transform.position = pos;
                go.SetActive(true);
                FireBallSoundMgr.mInstance.OnPlaySound("FireBallExplode");
                break;
            }
        }
    }
    /// <summary>
    /// 爆炸效果管理
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="pos"></param>
    /// <param name="delay"></param>
    public void CreateMonsterExplode(string typeName, Vector3 pos, float delay)
    {
        for (int i = 0; i < monsterExplodeList.Length; ++i)
        {
            if (monsterExplodeList[i].name == typeName)
            {
                GameObject go = null;
                // Plain clone at pos; no end action or delay is set here.
                go = GameObject.Instantiate(monsterExplodeList[i]);

                go.transform.position = pos;
                go.SetActive(true);
                break;
            }
        }
    }

    public void CreateExplodeEffectNew(string typeName, Vector3 pos)
    {
        for (int i = 0; i < explodeEffectList.Length; ++i)
        {
            if (explodeEffectList[i].name == typeName)
            {
                GameObject go = null;
                // Reuse-or-clone rule as in CreateExplodeEffect; the clone destroys itself after
                // its animation.
                if (explodeEffectList[i].activeInHierarchy)
                {
                    go = GameObject.Instantiate(explodeEffectList[i]);
                    go.GetComponent<FrameAnim>().endActionType = FrameAnim.EAnimEndAction.EAEA_DestroyObj;
                }
                else
                {
                    go = explodeEffectList[i];
                }

                FrameAnim fa = go.GetComponent<FrameAnim>();
                // Same as CreateExplodeEffect with no delay; Bullet.OnTriggerEnter calls it with
                // BulletExplode1.
                fa.playDelay = 0;
                pos.z = explodeEffectList[i].transform.position.z;
                go.transform.position = new Vector3(pos.x - 0.8f, pos.y + 1.5f, pos.z);
                go.SetActive(true);
                break;
            }
        }
    }
}
