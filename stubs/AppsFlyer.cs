// Stand-in for the AppsFlyer SDK for Unity (written for this project, not the SDK's code): no network;
// it keeps its settings and prints each event with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    static string devKey, appId;

    public static void setAppsFlyerKey(string key) => devKey = key;
    public static void setAppID(string id) => appId = id;
    public static void init(string key, string callbackObject) => Debug.Log("AppsFlyer: started for " + appId);

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log("AppsFlyer event " + eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + ": " + p.Value)) + "}");
}
