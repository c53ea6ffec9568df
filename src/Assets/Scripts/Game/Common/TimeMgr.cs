/*
 * Holds the local clock time on a shared static instance, set on Awake and refreshed every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 当前时间（每日奖励按日期）
/// </summary>
public class TimeMgr : MonoBehaviour
{
    public static TimeMgr mInstance;
    public DateTime mTime;

    void Awake()
    {
        mInstance = this;
        mTime = DateTime.Now;
    }

    void Update()
    {
        mTime = DateTime.Now;
    }
}
