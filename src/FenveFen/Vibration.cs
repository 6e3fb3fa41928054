/*
 * Vibrates the device through Android's vibrator service, but only while the vibration setting is
 * on. Any exception, such as one raised when no Android player is present, is logged instead of
 * thrown.
 */
using UnityEngine;

namespace FenveFen
{
    public static class Vibration
    {
        public static void Vibrate(long ms)
        {
            if (!GameSettings.IsVibroEnabled())
                return;

            try
            {
                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<AndroidJavaObject>("getSystemService", "vibrator").Call("vibrate", ms);
            }
            catch (System.Exception e)
            {
                Debug.LogError("Vibration exception:" + e.Message);
            }
        }
    }
}
