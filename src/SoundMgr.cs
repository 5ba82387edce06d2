using UnityEngine;

public class SoundMgr
{
    private readonly AudioSource _bgmSource;
    private readonly AudioSource _effectSource;

    /// <summary>
    /// Music and effects use separate sources so each can be muted on its own; music loops, effects
    /// play once, and neither starts by itself.
    /// </summary>
    public SoundMgr()
    {
        var go = new GameObject("BGM");
        _bgmSource = go.AddComponent<AudioSource>();
        _bgmSource.loop = true;
        _bgmSource.playOnAwake = false;
        go = new GameObject("EffectSound");
        _effectSource = go.AddComponent<AudioSource>();
        _effectSource.loop = false;
        _effectSource.playOnAwake = false;
    }

    /// <summary>
    ///     播放音效
    ///     Play effect ssound
    /// </summary>
    /// <param name="clip"></param>
    public void PlayEffectSound(AudioClip clip)
    {
        // Unity's bool check rejects both null and destroyed clips.
        if (!clip)
            return;

        _effectSource.Stop();
        _effectSource.PlayOneShot(clip);
    }

    /// <summary>
    ///开起|关闭音效
    ///open|close effect sound
    /// </summary>
    /// <param name="value"></param>
    public void EffectSoundSwitch(bool value)
    {
        _effectSource.mute = !value;
    }

    /// <summary>
    ///     播放背景音乐
    ///     Play BGM
    /// </summary>
    /// <param name="clip"></param>
    public void PlayBgm(AudioClip clip)
    {
        if (!clip)
            return;

        _bgmSource.clip = clip;
        _bgmSource.Play();
    }

    /// <summary>
    ///     开启|关闭背景音乐
    ///     Open|close BGM
    /// </summary>
    /// <param name="value"></param>
    public void BgmSwitch(bool value)
    {
        // Muting leaves the music playing silently, so switching it back on resumes mid-track
        // rather than restarting.
        _bgmSource.mute = !value;
    }
}
