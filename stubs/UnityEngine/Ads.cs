// Stand-in for Unity Ads (UnityEngine.Advertisements) and for the game's AdMob glue AdsTest, which is not
// among these scripts. Neither shows an ad: they keep a count of what they were asked.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string gameId;
        public static int shown;
        public static void Initialize(string id, bool testMode) => gameId = id;
        public static bool isReady() => gameId != null;
        public static void Show() => shown++;
    }
}

public static class AdsTest
{
    public static string UnityAdsId = "unity-ads-game-id";
    public static int interstitialsLoaded;
    public static void LoadAdmobIntertitial() => interstitialsLoaded++;
}
