/*
 * Gives a per-install ID: a GUID made on the first call, saved right away, then read back on every
 * later call.
 */
using UnityEngine;

namespace FenveFen
{
    public static class Utils
    {
        const string uid_key = "Utils:UID";

        public static string GetUID()
        {
            if (!PlayerPrefs.HasKey(uid_key))
            {
                PlayerPrefs.SetString(uid_key, System.Guid.NewGuid().ToString());
                PlayerPrefs.Save();
            }

            return PlayerPrefs.GetString(uid_key);
        }
    }
}
