/*
 * Converts between DateTime values and Unix timestamps in seconds, and formats seconds as minutes
 * and seconds. The first three methods use _unixStartTime, which is the epoch converted to local
 * time; GetSecondsByCurrentTime uses a UTC epoch instead.
 */
using System;
using UnityEngine;
/// <summary>
/// 时间相关工具类
/// </summary>
public static class DateUtils
{
    /// <summary>
    /// 将时间戳(单位:s)转换成时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime UnixStampToDate(double timeStamp)
    {
        return _unixStartTime.AddSeconds(timeStamp);
    }

    public static double DateToUnixStamp(DateTime dateTime)
    {
        double timeTemp = (dateTime - _unixStartTime).TotalSeconds;
        // Dates before the epoch are clamped to 0 instead of going negative.
        if (timeTemp < 0)
        {
            timeTemp = 0;
        }
        return timeTemp;
    }

    public static double GetUnixStampNow()
    {
        return DateToUnixStamp(DateTime.Now);
    }

    static DateTime _unixStartTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

    /// <summary>
    /// 获取当前时间戳(单位:s)
    /// </summary>
    /// <returns></returns>
    public static long GetSecondsByCurrentTime()
    {
        DateTime unixStartTimeUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The cast to int drops fractional seconds before the result widens to long.
        return (int)(DateTime.UtcNow - unixStartTimeUtc).TotalSeconds;
    }

    /// <summary>
    /// Seconds as minutes and seconds, e.g. 180 gives "03:00".
    /// </summary>
    public static string SToMMSS(int seconds)
    {
        // Minutes are not capped at 59, so 3725 gives "62:05".
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
