/*
 * Forwards sound events to AppMgr's SoundMgr. Play requests carry a Resources path that is loaded
 * into an AudioClip, and switch events carry an on/off flag. Init registers all four handlers.
 */
using UnityEngine;

public static class SoundLogic {
    static void OnPlayBGM(IEventData obj)
    {
        ParamEvent<string> bgmEvent = obj as ParamEvent<string>;
        // The clip is loaded from Resources on every request, and a wrong path makes
        // Resources.Load return null, which is passed on to PlayBgm.
        AppMgr.Instance.SoundMgr.PlayBgm(Resources.Load<AudioClip>(bgmEvent.GetParam()));
    }

    static void OnBGMSwitch(IEventData obj)
    {
        ParamEvent<bool> bEvent = obj as ParamEvent<bool>;
        AppMgr.Instance.SoundMgr.BgmSwitch(bEvent.GetParam());
    }



    static void OnPlayEffectSound(IEventData obj)
    {
        ParamEvent<string> eEvent = obj as ParamEvent<string>;
        AppMgr.Instance.SoundMgr.PlayEffectSound(Resources.Load<AudioClip>(eEvent.GetParam()));
    }

    static void OnEffectSoundSwitch(IEventData obj)
    {
        ParamEvent<bool> bEvent = obj as ParamEvent<bool>;
        AppMgr.Instance.SoundMgr.EffectSoundSwitch(bEvent.GetParam());
    }

    public static void Init()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayBGM, OnPlayBGM);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.BGMSwitch, OnBGMSwitch);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayEffectSound, OnPlayEffectSound);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.EffectSoundSwitch, OnEffectSoundSwitch);
    }
}
