/*
 * Holds game-wide settings as static fields that other code reads directly, with no instance
 * needed: feature switches, ad and analytics keys, purchase product ids, the licence key, and
 * leaderboard and achievement ids. Because the fields are static and writable, a change made at
 * runtime is seen by every reader. One computed property works out the screen diagonal in inches
 * from Unity's pixel size and dpi.
 */
using UnityEngine;

public class PlatformData
{
    public static bool EnableNotifications = true;
    public static bool EnableMoreGames = true;
    public static string StoreLink = string.Empty;
    public static bool EnableIAPs = true;
    public static bool EnableLeaderboards = true;
    public static bool EnableAchievements = true;
    public static bool EnableCloud = false;

    public static string ChartboostAppID = "YOUR_CHARTBOOST_APP_ID";
    public static string ChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public static string FlurryApiKey = "YOUR_FLURRY_API_KEY";
    public static string FlurryApiKey1 = "YOUR_FLURRY_API_KEY_1";
    public static string FlurryApiKey2 = "YOUR_FLURRY_API_KEY_2";

    public static string UnityAdAppID = "YOUR_UNITY_ADS_APP_ID";

    public static string AppLovin_SdkKey = "YOUR_APPLOVIN_SDK_KEY";

    public static bool EnableFacebook = true;

    public static string[] IAPs = new string[] {
		"com.zipzapgames.trafficmotoracer.noads" ,
		"com.zipzapgames.trafficmotoracer.doublecash" ,
		"com.zipzapgames.trafficmotoracer.iappack1" ,
		"com.zipzapgames.trafficmotoracer.iappack2" ,
		"com.zipzapgames.trafficmotoracer.iappack3" ,
		"com.zipzapgames.trafficmotoracer.iappack4" ,
		"com.zipzapgames.trafficmotoracer.premium"
	};

    public static string PublicKey = "YOUR_LICENSE_PUBLIC_KEY";

    public static string AdmobInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public static string AdmobRewarded = "YOUR_ADMOB_REWARDED_UNIT_ID";

    public static string[] Leaderboards = new string[] {
		"YOUR_LEADERBOARD_ID_1",
		"YOUR_LEADERBOARD_ID_2",
		"YOUR_LEADERBOARD_ID_3",
		"YOUR_LEADERBOARD_ID_4",
		"YOUR_LEADERBOARD_ID_5",
		"YOUR_LEADERBOARD_ID_6",
		"YOUR_LEADERBOARD_ID_7",
		"YOUR_LEADERBOARD_ID_8",
		"YOUR_LEADERBOARD_ID_9"
	};

    public static string[] Achievements = new string[] {
		"YOUR_ACHIEVEMENT_ID_1",
		"YOUR_ACHIEVEMENT_ID_2",
		"YOUR_ACHIEVEMENT_ID_3",
		"YOUR_ACHIEVEMENT_ID_4",
		"YOUR_ACHIEVEMENT_ID_5",
		"YOUR_ACHIEVEMENT_ID_6",
		"YOUR_ACHIEVEMENT_ID_7",
		"YOUR_ACHIEVEMENT_ID_8",
		"YOUR_ACHIEVEMENT_ID_9",
		"YOUR_ACHIEVEMENT_ID_10",
		"YOUR_ACHIEVEMENT_ID_11"
	};

    /// <summary>
    /// Recomputed on every read. Swapping width and height gives the same diagonal, so rotating the
    /// device does not change the result.
    /// </summary>
    public static bool IsBigScreen
    {
        get {

			// Unity reports a dpi of 0 when it cannot tell. Without this check the division below
			// would give infinity and wrongly report a big screen.
			if(UnityEngine.Screen.dpi == 0)
			{
				return false;
			}
            float yourDPI = UnityEngine.Screen.dpi;
            float yourWidthPixels = UnityEngine.Screen.width;
            float yourHeightPixels = UnityEngine.Screen.height;
            // Example: a 1080 by 1920 screen gives a diagonal of about 2203 pixels, and at 400 dpi
            // that is about 5.5 inches, so the result is false.
            float diagonalPixels = Mathf.Sqrt((yourWidthPixels * yourWidthPixels) + (yourHeightPixels * yourHeightPixels));
            float diagonalInches = diagonalPixels / yourDPI;
            // The limit is inclusive, so a diagonal of exactly 6.0 inches counts as big.
            if (diagonalInches >= 6.0f)
            {
                return true;
            }
            return false;
        }
    }
}
