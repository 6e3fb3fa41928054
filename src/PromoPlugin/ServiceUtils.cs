/*
 * Names a platform: -1 means the running one, and any other number is cast to RuntimePlatform.
 */
using UnityEngine;

namespace PromoPlugin
{
    public static class ServiceUtils
    {
        public static string GetPlatformName(int platform)
        {
            return (platform == -1 ? Application.platform : (RuntimePlatform)platform).ToString();
        }
    }
}
