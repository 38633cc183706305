/*
 * Gives Lua access to Unity's clocks and time scale and to local calendar conversions. Timestamp
 * strings are read as milliseconds since 1970, counted from the epoch in local time. Appending
 * four zeros turns them into 100-nanosecond ticks, which are then added to that epoch. Date parts
 * come back as float arrays, either year to second or days to seconds.
 */
using System;
using UnityEngine;
using SLua;

[CustomLuaClass]
public class SystemTime : MonoBehaviour {

    /// <summary>
    /// Real seconds since startup, unaffected by timeScale; time below is scaled game time.
    /// </summary>
    public static float RunTime
    {
        get {

            return Time.realtimeSinceStartup;
        }

    }

    public static float time
    {
        get
        {
            return Time.time;
        }
    }

    /// <summary>
    /// Resuming restores time_speed, not a scale set earlier through SetScale or TimeScale.
    /// </summary>
    public static void Pause(bool is_pause)
    {
        if (is_pause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = time_speed;
        }
    }



    public static void ResetScale()
    {
        Time.timeScale = time_speed;
    }

    public static void SetScale(float scale)
    {
        Time.timeScale = scale;
    }

    /// <summary>
    /// 得到系统当前时间
    /// </summary>
    /// <returns></returns>
    public static float[] GetNowTime()
    {
        DateTime time = DateTime.Now;

        // Six entries: year, month, day, hour, minute, second, all as floats.
        float[] timeArray = new float[6] { time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second };

        return timeArray;
    }

    /// <summary>
    /// 将Unix时间戳格式转换为年、月、日、时、分、秒
    /// </summary>
    /// <param name="timeStamp">Unix时间戳格式</param>
    /// <returns>float[]</returns>
    public static float[] TimestampToDate(string timeStamp)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));// 当地时区
        // Appending "0000" multiplies by 10,000, so "1500" becomes 15,000,000 ticks, which is 1.5
        // seconds after the epoch; non-digit input makes long.Parse throw.
        long longTimeStamp = long.Parse(timeStamp + "0000");
        TimeSpan toNow = new TimeSpan(longTimeStamp);
        DateTime time = startTime.Add(toNow);

        float[] timeArray = new float[6] { time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second };

        return timeArray;
    }

    /// <summary>
    /// 将年、月、日、时、分、秒转换为Unix时间戳格式
    /// </summary>
    /// <param name="nTimeTab">年、月、日、时、分、秒</param>
    /// <returns>毫秒形式的时间戳</returns>
    public static long DateToTimestamp(int[] nTimeTab)
    {
        //年、月、日、时、分、秒
        DateTime durTime = new DateTime(nTimeTab[0], nTimeTab[1], nTimeTab[2], nTimeTab[3], nTimeTab[4], nTimeTab[5]);

        // Subtracting the same local epoch and dividing by 10,000 ticks yields milliseconds, the
        // inverse of TimestampToDate; nTimeTab needs at least six entries.
        DateTime zeroTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        return (durTime.Ticks - zeroTime.Ticks) / TimeSpan.TicksPerMillisecond;         //Ticks是100纳秒单位，这里需要毫秒
    }

    

    public static DayOfWeek DayOnWeek()
    {
        return DateTime.Today.DayOfWeek;
    }

    /// <summary>
    /// 计算两个Unix时间戳之间的时间差
    /// </summary>
    /// <param name="beginStamp">开始时间戳</param>
    /// <param name="endStamp">结束时间戳</param>
    /// <returns>天、小时、分钟、秒</returns>
    public static float[] TimestampDiff(string beginStamp, string endStamp)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));// 当地时区
        long beginTimeStamp = long.Parse(beginStamp + "0000");
        long endTimeStamp = long.Parse(endStamp + "0000");
        // Both stamps share startTime, so the epoch offset cancels in the difference.
        TimeSpan beginToNow = new TimeSpan(beginTimeStamp);
        DateTime beginTime = startTime.Add(beginToNow);

        TimeSpan endToNow = new TimeSpan(endTimeStamp);
        DateTime endTime = startTime.Add(endToNow);

        //开始时间转换为TimeSpan类型
        TimeSpan beginSpan = new TimeSpan(beginTime.Ticks);
        //结束时间转换为TimeSpan类型
        TimeSpan endSpan = new TimeSpan(endTime.Ticks);

        //两个时间相减，得到两个时间的时间差
        TimeSpan diff = beginSpan.Subtract(endSpan).Duration();
        int order = TimeSpan.Compare(beginSpan, endSpan);

        //返回的值为天，小时，分钟，秒
        float[] timeArray = new float[4];

        // A begin at or after end yields all zeros; otherwise the gap is split, so begin "0" and
        // end "90061000" give 1 day, 1 hour, 1 minute and 1 second.
        if (order >= 0)
        {

            timeArray[0] = 0;
            timeArray[1] = 0;
            timeArray[2] = 0;
            timeArray[3] = 0;
        }
        else
        {

            timeArray[0] = diff.Days;
            timeArray[1] = diff.Hours;
            timeArray[2] = diff.Minutes;
            timeArray[3] = diff.Seconds;
        }

        return timeArray;
    }

    public static float[] NowDateDiff(string timeStamp)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long serverTime = long.Parse(timeStamp + "0000");
        TimeSpan toNow = new TimeSpan(serverTime);

        DateTime serverDate = startTime.Add(toNow);
        // Compared with the local clock, not with Unity time.
        DateTime local = DateTime.Now;

        TimeSpan LocalToNow = new TimeSpan(local.Ticks);
        TimeSpan serverToNow = new TimeSpan(serverDate.Ticks);


        TimeSpan diff = LocalToNow.Subtract(serverToNow).Duration();
        int order = TimeSpan.Compare(LocalToNow, serverToNow);

        float[] timeArray = new float[4];

        // Zeros once the local time has reached the server date; before that, the time remaining
        // until it.
        if (order >= 0)
        {

            timeArray[0] = 0;
            timeArray[1] = 0;
            timeArray[2] = 0;
            timeArray[3] = 0;
        }
        else
        {

            timeArray[0] = diff.Days;
            timeArray[1] = diff.Hours;
            timeArray[2] = diff.Minutes;
            timeArray[3] = diff.Seconds;
        }

        return timeArray;

    }

    /// <summary>
    /// Gets the now millisecond.
    /// </summary>
    /// <value>The now millisecond.</value>
    public static int NowMillisecond
    {
        get
        {
            // Only the millisecond part of the current second, 0 to 999.
            return DateTime.Now.Millisecond;
        }
    }
    /// <summary>
    /// Gets the now tick.
    /// </summary>
    /// <value>The now tick.</value>
    public static long NowTick
    {
        get
        {
            // Ticks are 100-nanosecond units counted from year 1.
            return DateTime.Now.Ticks;
        }
    }
    /// <summary>
    /// Mils the second to hour.
    /// </summary>
    /// <returns>The second to hour.</returns>
    /// <param name="millisecond">Milliseconds.</param>
    public static int MilliSecondToHour(int millisecond)
    {
        // The int times the long TicksPerMillisecond is computed as a long. The value is treated
        // as a span from year 1, so only the time of day is read and it wraps every 24 hours. For
        // example, 3,723,000 gives hour 1, and the two methods below give minute 2 and second 3.
        // Negative input makes the DateTime constructor throw.
        DateTime d = new DateTime(millisecond * TimeSpan.TicksPerMillisecond);
        return d.Hour;
    }
    /// <summary>
    /// Mils the second to minute.
    /// </summary>
    /// <returns>The second to minute.</returns>
    /// <param name="millisecond">Milliseconds.</param>
    public static int MilliSecondToMinute(int millisecond)
    {
        DateTime d = new DateTime(millisecond * TimeSpan.TicksPerMillisecond);
        return d.Minute;
    }
    /// <summary>
    /// Mils the second to second.
    /// </summary>
    /// <returns>The second to second.</returns>
    /// <param name="millisecond">Milliseconds.</param>
    public static int MilliSecondToSecond(int millisecond)
    {
        DateTime d = new DateTime(millisecond * TimeSpan.TicksPerMillisecond);
        return d.Second;
    }

    /// <summary>
    /// Reads and writes Time.timeScale directly, like SetScale.
    /// </summary>
    public static float TimeScale
    {
        get
        {
            return Time.timeScale;
        }
        set
        {
            Time.timeScale = value;
        }
    }

    /// <summary>
    /// Only read in this class, so unpausing and ResetScale both set the scale to 1.
    /// </summary>
    private static float time_speed = 1;
}
