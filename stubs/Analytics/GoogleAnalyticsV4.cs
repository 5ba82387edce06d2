// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): not rebuilt; an event prints one line.
using UnityEngine;

public class EventHitBuilder
{
    string category, action, label;
    long value;
    public EventHitBuilder SetEventCategory(string c) { category = c; return this; }
    public EventHitBuilder SetEventAction(string a) { action = a; return this; }
    public EventHitBuilder SetEventLabel(string l) { label = l; return this; }
    public EventHitBuilder SetEventValue(long v) { value = v; return this; }
    public override string ToString() { return category + "/" + action + "/" + label + "/" + value; }
}

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    /// <summary>
    /// Only logs category/action/label/value; the real plugin sends the hit to Google Analytics.
    /// </summary>
    public void LogEvent(EventHitBuilder builder) { Debug.Log("[analytics] " + builder); }
}
