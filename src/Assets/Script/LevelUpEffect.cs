/*
 * Exposes two inspector-set floats, mMoveY and mMoveTime; its three lifecycle callbacks contain no
 * code.
 */
using UnityEngine;

/// <summary>
/// 升级特效
/// </summary>
public class LevelUpEffect : MonoBehaviour
{
    public float mMoveY;
    public float mMoveTime;

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void Update()
    {

    }
}
