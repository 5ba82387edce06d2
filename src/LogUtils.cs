/*
 * Writes to the Unity console through string.Format-style helpers, plus a variant that wraps the
 * message in a rich-text color tag.
 */
using System.Text;
using UnityEngine;

public static class LogUtils
{
    /// <summary>
    /// Prefixes the message with the local time and the frame count modulo 999, for example
    /// "9:5:3.42-17: msg"; the fields are not zero-padded.
    /// </summary>
    private static string GetLogFormat(string str)
    {
        // The builder comes from a cache and goes back to it in GetStringAndRelease, so it must
        // not be used after that call.
        StringBuilder sb = StringBuilderCache.Acquire(256);
        System.DateTime dtn = System.DateTime.Now;
        sb.Append(dtn.Hour);
        sb.Append(":");
        sb.Append(dtn.Minute);
        sb.Append(":");
        sb.Append(dtn.Second);
        sb.Append(".");
        sb.Append(dtn.Millisecond);
        sb.Append("-");
        sb.Append(Time.frameCount % 999);
        sb.Append(": ");
        sb.Append(str);
        return StringBuilderCache.GetStringAndRelease(sb);
    }

    public static void LogWarning(string str, params object[] param)
    {
        Debug.LogWarning(string.Format(str, param));
    }

    public static void LogError(string str, params object[] param)
    {
        Debug.LogError(string.Format(str, param));
    }

    public static void Log(string str, params object[] param) {
        Debug.Log(string.Format(str, param));
    }

    public static void LogInColor(string str, Color color, params object[] param)
    {

        // ToHtmlStringRGBA includes alpha, so red becomes "<color=#ff0000ff>"; placeholders in str
        // are filled from param.
        Debug.LogFormat("<color=#" + UnityEngine.ColorUtility.ToHtmlStringRGBA(color).ToLower() + ">" + str + "</color>", param);
    }
}
