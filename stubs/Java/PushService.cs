// Stand-in for the Java side that AndroidJavaClass reaches: Unity's player activity and the push plugin (com.valnovik.pushservice).
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace JavaSide
{
    public class Context
    {
        /// <summary>
        /// Gives the same object back, whereas on Android the application context is a different
        /// object from the activity.
        /// </summary>
        public Context getApplicationContext()
        {
            return this;
        }

        public object getSystemService(string name)
        {
            // Only the vibrator name yields a service here; Android returns other system services
            // under their own names.
            return name == "vibrator" ? new Vibrator() : null;
        }
    }

    public class Vibrator
    {
        /// <summary>
        /// Only logs; the device does not vibrate.
        /// </summary>
        public void vibrate(long milliseconds)
        {
            Debug.Log("Vibrator: vibrate " + milliseconds + " ms");
        }
    }

    public static class UnityPlayer
    {
        public static Context currentActivity = new Context();
    }

    public static class PSInit
    {
        const string NewsFile = "push-news.txt";

        public static string PSStart(Context context, string icon, string title, string uid, string analyticsId, string clientId)
        {
            Debug.Log("PSInit: registered for push news (icon " + icon + ", title " + title + ", uid " + uid + ", analytics " + analyticsId + ", client " + clientId + ")");
            return "PSStart: registered " + clientId;
        }

        public static string[] GetPSNews(Context context)
        {
            string[] news = { "-1", "", "", "", "", "" };
            if (File.Exists(NewsFile))
            {
                string[] lines = File.ReadAllLines(NewsFile);
                for (int i = 0; i < news.Length && i < lines.Length; i++)
                    news[i] = lines[i];
            }
            return news;
        }

        public static void PSSetIsNews(Context context)
        {
            if (!File.Exists(NewsFile))
                return;
            string[] lines = File.ReadAllLines(NewsFile);
            if (lines.Length == 0)
                lines = new string[1];
            lines[0] = "0";
            File.WriteAllLines(NewsFile, lines);
        }

        public static void PSSendClick(Context context, string url)
        {
            Debug.Log("PSInit: click on " + url + " reported");
        }

        public static int gcmtimezone(Context context)
        {
            return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
        }

        public static string currentdatetime(Context context)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string RandomString(int length, bool special, bool upper)
        {
            string chars = "abcdefghijklmnopqrstuvwxyz0123456789" + (upper ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "") + (special ? "!@#$%^&*()-_=+" : "");
            return RandomNumberGenerator.GetString(chars, length);
        }
    }

    public static class PSReceiver
    {
        public static void SetNotification(Context context, long delayMs, string title, string text, string data, int sound, int vibrate, int id,
            string smallIcon, string bigIcon, int color)
        {
            Debug.Log("PSReceiver: notification \"" + title + "\" / \"" + text + "\"" + When(delayMs) + Style(sound, vibrate, smallIcon, bigIcon, color));
        }

        public static void SetRepeatingNotification(Context context, long delayMs, string title, string text, string data, long intervalMs, int sound,
            int vibrate, int id, string smallIcon, string bigIcon, int color)
        {
            Debug.Log("PSReceiver: notification \"" + title + "\" / \"" + text + "\"" + When(delayMs) + ", then every " + intervalMs / 1000.0 + " s"
                + Style(sound, vibrate, smallIcon, bigIcon, color));
        }

        public static void CancelNotification(Context context)
        {
            Debug.Log("PSReceiver: notifications cancelled");
        }

        static string When(long delayMs)
        {
            return " in " + delayMs / 1000.0 + " s (at " + DateTime.Now.AddMilliseconds(delayMs).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + ")";
        }

        static string Style(int sound, int vibrate, string smallIcon, string bigIcon, int color)
        {
            return ", sound " + (sound == 1 ? "on" : "off") + ", vibrate " + (vibrate == 1 ? "on" : "off") + ", icons '" + smallIcon + "' / '" + bigIcon
                + "', colour #" + color.ToString("X6");
        }
    }
}
