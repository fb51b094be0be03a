/*
 * Provides small helpers: the device's local time, a 32-bit byte-order swap, and a toast request
 * forwarded to the Android activity.
 */
using UnityEngine;

public class Utils
{
    public static System.DateTime GetWebTime()
    {
        System.DateTime timeStampStartDate = System.DateTime.UtcNow;
        return timeStampStartDate.ToLocalTime();
    }

    /// <summary>
    /// Only the low 32 bits are read; for example, 0x11223344 becomes 0x44332211.
    /// </summary>
    public static uint SwapEndian(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }

    public static void Toast(string msg, int duration)
    {
        try
        {
            JNIHelper.CallStatic(JNIHelper.ACTIVITY_CLASS_NAME, "toast", msg, duration);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
}
