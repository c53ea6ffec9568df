// Stand-ins for the outside code the game calls: iTween (tween plug-in: moves and scales an object linearly to
// the target over the time given), Umeng (analytics SDK: logs each call) and UnityEngine.Advertisements (the ad
// service: answers that no ad finished, unless a test's own call sets the result).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    class Tween { public GameObject go; public Vector3 from, to; public float time, elapsed; public bool scale; }
    static List<Tween> mTweens = new List<Tween>();

    public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, position, time, false); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { Add(target, target.transform.position + amount, time, false); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Add(target, scale, time, true); }

    static void Add(GameObject go, Vector3 to, float time, bool scale)
    {
        mTweens.RemoveAll(t => t.go == go && t.scale == scale);
        mTweens.Add(new Tween { go = go, from = scale ? go.transform.localScale : go.transform.position, to = to, time = time, scale = scale });
    }

    internal static void Tick()
    {
        foreach (Tween t in mTweens.ToArray())
        {
            if (t.go == null) { mTweens.Remove(t); continue; }
            t.elapsed += Time.deltaTime;
            float k = t.time <= 0 ? 1 : Math.Min(1, t.elapsed / t.time);
            Vector3 v = t.from + (t.to - t.from) * k;
            if (t.scale) t.go.transform.localScale = v; else t.go.transform.position = v;
            if (k >= 1) mTweens.Remove(t);
        }
    }

    internal static void Clear() { mTweens.Clear(); }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("[umeng] start " + appKey + " " + channelId); }
    }

    public static class GA
    {
        public static void StartLevel(string level) { Debug.Log("[umeng] StartLevel " + level); }
        public static void FinishLevel(string level) { Debug.Log("[umeng] FinishLevel " + level); }
        public static void FailLevel(string level) { Debug.Log("[umeng] FailLevel " + level); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // What the ad service answers; only a test's own call sets it.
        public static ShowResult mResult = ShowResult.Skipped;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ads] show " + placementId + ": " + mResult);
            if (options != null && options.resultCallback != null) options.resultCallback(mResult);
        }
    }
}
