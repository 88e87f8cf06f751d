/*
 * Builds analytics events as the event name, a pipe and either a map string or a JSON-serialized
 * dictionary, then passes the result to UnityHelper.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UnityClickEvent : MonoBehaviour
{
    /// <summary>
    /// Example: UpLoadTDEvent("Win") sends Win|Event.
    /// </summary>
    public static void UpLoadTDEvent(string currentEvent, string map = "Event")
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(currentEvent);
        sb.Append("|");
        sb.Append(map);
        UnityHelper.Unity_EventStatistics(sb.ToString());
    }

    public static void UpLoadTDEvent(string currentEvent, Dictionary<string, string> eventDic)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(currentEvent);
        sb.Append("|");
        sb.Append(MiniJSON.Json.Serialize(eventDic));
        UnityHelper.Unity_EventStatistics(sb.ToString());
    }
}
