/*
 * Keeps a static map from event name to its list of callbacks. AddEventHandler registers a
 * callback at most once per name, RemoveEventHandler drops it, and FireEvent calls each callback
 * of that name in the order it was added, passing along the string param.
 */
using System.Collections.Generic;

/// <summary>
/// 事件管理：按事件名登记回调，触发时逐个调用
/// </summary>
public static class EventMgr
{
    static Dictionary<string, List<EventCallBack>> mEventMap = new Dictionary<string, List<EventCallBack>>();

    public static void AddEventHandler(string eventName, EventCallBack handler)
    {
        List<EventCallBack> handlers;
        if (!mEventMap.TryGetValue(eventName, out handlers))
        {
            handlers = new List<EventCallBack>();
            mEventMap[eventName] = handlers;
        }
        // Adding the same handler again for a name is ignored, so one fire calls it once.
        if (!handlers.Contains(handler))
        {
            handlers.Add(handler);
        }
    }

    public static void RemoveEventHandler(string eventName, EventCallBack handler)
    {
        List<EventCallBack> handlers;
        // An unknown name or an unregistered handler is ignored, and an emptied list stays in the
        // map.
        if (mEventMap.TryGetValue(eventName, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    public static void FireEvent(string eventName, string param)
    {
        List<EventCallBack> handlers;
        if (!mEventMap.TryGetValue(eventName, out handlers))
        {
            return;
        }
        // 回调中可能增删回调，遍历副本
        foreach (EventCallBack handler in handlers.ToArray())
        {
            handler(param);
        }
    }
}
