/*
 * Exposes AdColony configure and show entry points; as written, both methods return without doing
 * anything.
 */
using System.Security.Permissions;

namespace TorraVan
{
    public static class LAdAdColony
    {
        static string eventCategory { get { return "Ads"; } }

        public static void ConfigureAdsColony()
        {
        }

        public static void ShowAdColoyAd(string zoneID)
        {

        }
    }
}
