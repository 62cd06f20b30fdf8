/*
 * Keeps one multicast CallBack per EventDefine in a static table shared by all callers.
 * AddListener and RemoveListener combine or remove a delegate, and Broadcast invokes the combined
 * one.
 */
using System.Collections.Generic;

/// <summary>
/// 事件中心: listeners by EventDefine; Broadcast calls every listener of that event.
/// </summary>
public class EventCenter
{
    private static Dictionary<EventDefine, CallBack> m_EventTable = new Dictionary<EventDefine, CallBack>();

    public static void AddListener(EventDefine eventType, CallBack callBack)
    {
        CallBack listeners;
        m_EventTable.TryGetValue(eventType, out listeners);
        // A missing entry leaves listeners null, and null + callBack is just callBack; adding the
        // same delegate twice makes it run twice.
        m_EventTable[eventType] = listeners + callBack;
    }

    public static void RemoveListener(EventDefine eventType, CallBack callBack)
    {
        CallBack listeners;
        if (m_EventTable.TryGetValue(eventType, out listeners))
        {
            // Removing the last delegate stores null, which Broadcast checks for.
            m_EventTable[eventType] = listeners - callBack;
        }
    }

    public static void Broadcast(EventDefine eventType)
    {
        CallBack listeners;
        if (m_EventTable.TryGetValue(eventType, out listeners) && listeners != null)
        {
            listeners();
        }
    }
}
