// Stand-in for the Vungle SDK: not rebuilt. Init reports ready on the next frame, a load is playable
// at once, and playing fires started and a completed finish at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
    public bool WasCallToActionClicked { get; set; }
}

public static class Vungle
{
    public static Action onInitializeEvent;
    public static Action<string> onLogEvent;
    public static Action<string> onAdStartedEvent;
    public static Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static Action<string, bool> adPlayableEvent;
    static readonly HashSet<string> loaded = new HashSet<string>();

    static Vungle()
    {
        EngineLoop.Unloaded += () => { onInitializeEvent = null; onLogEvent = null; onAdStartedEvent = null; onAdFinishedEvent = null; adPlayableEvent = null; loaded.Clear(); };
    }

    public static void init(string appId, string[] placements)
    {
        EngineLoop.Schedule(0, () => { if (onInitializeEvent != null) onInitializeEvent(); });
    }

    public static void loadAd(string placementID)
    {
        loaded.Add(placementID);
        if (adPlayableEvent != null) adPlayableEvent(placementID, true);
    }

    public static bool isAdvertAvailable(string placementID) { return loaded.Contains(placementID); }

    public static void playAd(string placementID)
    {
        Debug.Log("[ad] vungle video " + placementID);
        loaded.Remove(placementID);
        if (onAdStartedEvent != null) onAdStartedEvent(placementID);
        // The finish always reports a completed view and never a call-to-action click, whereas the
        // SDK reports what the player actually did.
        if (onAdFinishedEvent != null) onAdFinishedEvent(placementID, new AdFinishedEventArgs { IsCompletedView = true });
    }
}
