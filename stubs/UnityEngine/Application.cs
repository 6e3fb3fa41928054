// Stand-in for UnityEngine's Application, PlayerPrefs (written to PlayerPrefs.txt in the working directory by Save) and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WP8Player = 20 }
    public enum SystemLanguage { English, French, German, Portuguese, Russian, Spanish, Italian, Chinese, Japanese, Unknown }

    public static class Application
    {
        public static string bundleIdentifier { get; set; } = "";
        /// <summary>
        /// Always reports Android, unlike Unity, which gives the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>
        /// Never reports a carrier network: any interface that is up and not loopback counts as a
        /// local area network.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkInterface.GetAllNetworkInterfaces()
            .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                while (!c.Parent.Equals(CultureInfo.InvariantCulture) && !c.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
                return Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Only logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, string> s_prefs;

        static Dictionary<string, string> Prefs => s_prefs ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static string Get(string key) => Prefs.TryGetValue(key, out string v) ? v : null;
        static void Set(string key, string value) => Prefs[key] = value;

        /// <summary>
        /// Every value is kept as text, so GetInt reads a value stored with SetString if it parses,
        /// where Unity's typed prefs give the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        /// <summary>
        /// Prefs reach the file only here; Unity also writes them when the application quits.
        /// </summary>
        public static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "\t" + p.Value));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpClient m_client = new HttpClient();
        readonly Task<byte[]> m_task;

        public WWW(string url)
        {
            m_task = m_client.GetByteArrayAsync(url);
        }

        public void Dispose() => m_client.Dispose();

        public bool isDone => m_task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => m_task.IsCompletedSuccessfully ? m_task.Result : new byte[0];

        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                // Only a PNG header is read, for width and height; no pixels are decoded, and
                // other data gives an 8x8 texture.
                bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                return png ? new Texture2D(Big(b, 16), Big(b, 20)) : new Texture2D(8, 8);
            }
        }

        static int Big(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }
}
