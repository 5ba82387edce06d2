// Stand-in for the AppsFlyer SDK: not rebuilt; prints one line.
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }
    public static void setAppID(string id) { }
    public static void init(string devKey) { Debug.Log("[appsflyer] init"); }
}
