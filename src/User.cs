/*
 * Holds the player's profile in static state: cash, owned bikes and levels, best results per game
 * mode, settings, purchase flags, lives and a recharge timer. The static constructor loads it from
 * PlayerPrefs. There it is stored as one MiniJSON string built by ToHashtable and read back by
 * FromHashtable, plus separate keys for the recharge time and the save version. Most setters and
 * every successful purchase call SaveData at once; the purchase flags and SelectedBike only change
 * memory and are written by the next save. Lives come back one at a time against rechargeEndTime,
 * and ConsumeLives and UpdateLives do nothing for premium owners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
 
public static class User
{   
    /// <summary>
    /// Written under the VERSION key on each save; LoadData treats a stored value of 1, which is
    /// also the default when the key is absent, as the old format to convert.
    /// </summary>
    public const int VERSION = 3;
    public const int USER_MAX_LIVES = 6;
    /// <summary>
    /// Seconds needed to regain one life.
    /// </summary>
    public const float LIVES_RECHARGE_TIME = 300;
		
    public const int GM_TWOWAY_UNLOCK_LEVEL = 5;
    public const int GM_POLICE_UNLOCK_LEVEL = 7;
	public const int GM_MULTIPLAYER_UNLOCK_LEVEL = 3;

	public static bool IsPlayerFromVersion1 = false;
	public const int DEFAULT_CASH = 1000;
    private static int cash = DEFAULT_CASH;
    private static int bestScoreOneWay = 0;
    private static int bestScoreTwoWay = 0;
    private static int bestScorePoliceChase = 0;

    private static int bestDistanceOneWay = 0;
    private static int bestDistanceTwoWay = 0;
    private static int bestDistancePoliceChase = 0;

    private static int selectedBike = 0;
    // (# type * 1000) + ( brake * 100 ) + (speed * 10 ) + handling
    private static List<int> ownedBikes = new List<int>();
    private static List<eLevel> ownedLevels = new List<eLevel>();
    private static int missionLevel = 0;
    private static eControlType controlType = eControlType.TouchOneSide;
    private static bool shadows = false;
    private static bool postfx = false;
    private static bool helmet = false;
    private static bool soundEnabled = true;
    private static bool musicEnabled = true;
    private static bool hasNoAdsIAP = false;
    private static bool hasDoubleCashIAP = false;
    private static bool hasPremiumIAP = false;
    private static bool isFacebookLiked = false;
    private static bool isRated = false;
    private static float tiltSensitivity = 0;
    private static int cameraMode = 0;
    private static int playCount = 0;
    private static int multiplayerWins = 0;
    private static int multiplayerRank = -1;//-1 = menee ocenije, 0-n ostaviti nekoliko prvih na ljestvici s losijom pozicijom kao bonus za rangiranje (ostali koji su se kmarali povuci na ovu losu poziciju)
	private static eGameMode _gm = eGameMode.OneWay;
    /// <summary>
    /// Runs before the first use of any User member, so the profile is loaded from PlayerPrefs
    /// before anything reads it.
    /// </summary>
    static User()
    {
        LoadData();
    }
    public static eGameMode GameMode
    {
        get { return _gm; }
        set
        {
            Debug.Log("------------------------- SET MODE: " + value);
            _gm = value;
        }
    }
    /// <summary>
    /// Persisted under the "Liv" key whenever SaveData runs; AddLives can push it above
    /// USER_MAX_LIVES until UpdateLives clamps it.
    /// </summary>
    public static int Lives = USER_MAX_LIVES;
    /// <summary>
    /// Kept under its own PlayerPrefs key, outside the JSON profile.
    /// </summary>
    public static int TestUserAdsEnabled
    {
        get { return PlayerPrefs.GetInt("tuae", 0); }
        set { PlayerPrefs.SetInt("tuae", value); }
    }
    public static int CameraMode
    {
        get { return cameraMode; }
        set { cameraMode = value; SaveData(); }
    }
    public static bool Shadows
    {
        get { return shadows; }
        set { shadows = value; SaveData(); }
    }
    public static bool Helmet
    {
        get { return helmet; }
        set { helmet = value; SaveData(); }
    }
    public static bool PostFX
    {
        get { return postfx; }
        set { postfx = value; SaveData(); }
    }
    public static bool SoundEnabled
    {
        get { return soundEnabled; }
        set { soundEnabled = value; SaveData(); }
    }
    public static bool MusicEnabled
    {
        get { return musicEnabled; }
        set { musicEnabled = value; SaveData(); }
    }
    private static bool isIpodMusicPlaying = false;
    public static bool IsIpodMusicPlaying
    {
        get { return isIpodMusicPlaying; }
        // Not persisted. Turning it on stops the game music; turning it off restarts music only if
        // music is enabled, passing whether the loaded scene has index 1.
        set {
            isIpodMusicPlaying = value;
            if (isIpodMusicPlaying)
                SoundManager.Instance.StopMusic();
            else
                if (musicEnabled)
                    SoundManager.Instance.PlayMusic(Application.loadedLevel == 1);
                else
                    SoundManager.Instance.StopMusic();
        }
    }
    public static bool IsFacebookLiked
    {
        get { return isFacebookLiked; }
        set { isFacebookLiked = value; SaveData(); }
    }
    public static bool IsRated
    {
        get { return isRated; }
        set { isRated = value; SaveData(); }
    }
    public static int PlayCount
    {
        get { return playCount; }
        set { playCount = value; SaveData(); }
    }
    public static int MultiplayerWins
    {
        get { return multiplayerWins; }
        set { multiplayerWins = value; SaveData(); }
    }
    public static int MultiplayerRank
    {
        get { return multiplayerRank; }
        set { multiplayerRank = value; SaveData(); }
    }
    public static eControlType ControlType
    {
        get { return controlType; }
        set { controlType = value; SaveData(); }
    }
    /// <summary>
    /// These three purchase flags do not call SaveData; their values reach storage with the next
    /// save triggered by another change.
    /// </summary>
    public static bool HasNoAdsIAP
    {
        get { return hasNoAdsIAP; }
        set { hasNoAdsIAP = value; }
    }
    public static bool HasDoubleCashIAP
    {
        get { return hasDoubleCashIAP; }
        set { hasDoubleCashIAP = value; }
    }
    public static bool HasPremiumIAP
    {
        get { return hasPremiumIAP; }
        set { hasPremiumIAP = value; }
    }
    public static bool IsFacebookShared = false;
	//
    // Properties
    //
    public static int Cash { get { return cash; } }
    /// <summary>
    /// Selects by the current GameMode: OneWay and Reverse have their own values, and every other
    /// mode shares the police-chase values.
    /// </summary>
    public static int BestScore {
        get {
            if (GameMode == eGameMode.OneWay) return bestScoreOneWay;
            else if (GameMode == eGameMode.Reverse) return bestScoreTwoWay;
            else return bestScorePoliceChase;
        }
    }
    public static int BestScoreOneWay { get { return bestScoreOneWay; } }
    public static int BestScoreTwoWay { get { return bestScoreTwoWay; } }
    public static int BestScorePoliceChase { get { return bestScorePoliceChase; } }
    /// <summary>
    /// Uses the same mode mapping as BestScore.
    /// </summary>
    public static int BestDistance
    {
        get
        {
            if (GameMode == eGameMode.OneWay) return bestDistanceOneWay;
            else if (GameMode == eGameMode.Reverse) return bestDistanceTwoWay;
            else return bestDistancePoliceChase;
        }
    }
    public static int MissionLevel { get { return missionLevel; } set { missionLevel = value; SaveData(); } }
    public static int SelectedBike
    {
        get { return selectedBike; }
        set { selectedBike = value; }
    }
    /// <summary>
    /// Clamped to 0..1 both when stored and when read; a profile without tSens loads 0.5.
    /// </summary>
    public static float TiltSensitivity
    {
        get { return Mathf.Clamp01(tiltSensitivity); }
        set { tiltSensitivity = Mathf.Clamp01(value); SaveData(); }
    }
    
	#region Facebook reward
	/// <summary>
	/// Stored as a tick count in a string under its own key; with no key it yields a DateTime of 0
	/// ticks, the earliest value.
	/// </summary>
	public static DateTime LastFacebookShareTime
	{
		get
		{
			long time = long.Parse(PlayerPrefs.GetString("LFST", "0"));
			return new DateTime( time );
		}
		set
		{
			PlayerPrefs.SetString("LFST", value.Ticks.ToString() );
		}
	}
	
    /// <summary>
    /// Flags stored directly as 1 or 0 under their own PlayerPrefs keys, outside the JSON profile.
    /// </summary>
    public static bool IsITCRewarded { get { return PlayerPrefs.GetInt("ITC_reward", 0) == 1;} set { PlayerPrefs.SetInt("ITC_reward", value ? 1:0); } }
	public static bool IsSequenceRewarded { get { return PlayerPrefs.GetInt("Seq_Reward", 0) == 1;} set { PlayerPrefs.SetInt("Seq_Reward", value ? 1:0); } }

	#endregion
	#region Methods
    /// <summary>
    /// Compares only the thousands part of each encoded entry, so upgrade digits do not affect
    /// ownership.
    /// </summary>
    public static bool IsBikeOwned(eBike bike)
    {
		foreach( int i in ownedBikes ) {
			if( i / 1000 == ( int )bike ) {
				return true;
			}
		}
		return false;
    }
    /// <summary>
    /// A bike counts as unlocked once its UnlockLevel is at or below the mission level; a bike
    /// without data counts as locked.
    /// </summary>
    public static bool IsBikeUnlocked(eBike bike)
    {
        BikeData bd = BikeDatas.GetBikeDataByID(bike);
        if (bd != null)
            return bd.UnlockLevel <= MissionLevel;
        return false;
    }
    /// <summary>
    /// Returns the first bike in BikeDatas.datas whose unlock level equals lvl exactly, or null if
    /// none does.
    /// </summary>
    public static BikeData GetBikeUnlockedOnLevel(int lvl)
    {
        foreach (BikeData bikeData in BikeDatas.datas)
            if (bikeData.UnlockLevel == lvl)
                return bikeData;
        return null;
    }
	public static int GetBikesOwned()
	{
		return ownedBikes.Count;
	}
	public static int GetBikesMax()
	{
		return BikeDatas.datas.Count;
	}
    /// <summary>
    /// Decodes the digits of the owned entry: for 3241, brake is 241/100 = 2, speed is 41/10 = 4
    /// and handling is 1. An unowned bike, or an upgrade outside the three cases, gives 0.
    /// </summary>
    public static int GetBikeLevel(eBike bike, eUpgrade upgrade)
    {
        foreach (int i in ownedBikes)
        {
            if (i / 1000 == (int)bike)
            {
                int brakeLevel = (i % 1000) / 100;
                int speedLevel = (i % 100) / 10;
                int handlingLevel = (i % 10);
                switch (upgrade)
                {
                    case eUpgrade.brake:
                        return brakeLevel;
                    case eUpgrade.speed:
                        return speedLevel;
                    case eUpgrade.handling:
                        return handlingLevel;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Cost grows as Price × 0.03 × level^1.7, then rounds to the nearest 1000 when above 1000 and
    /// to the nearest 50 otherwise. Example with Price 10000: level 1 gives 300; level 3 gives 300
    /// × 6.47 ≈ 1942, rounded to 2000.
    /// </summary>
    public static int GetUpgradePrice(eBike bike, int level)
    {
        BikeData d = BikeDatas.GetBikeDataByID(bike);
        int price = Mathf.RoundToInt(d.Price * 0.03f * Mathf.Pow(level, 1.7f));
        if (price > 1000)
            price = Mathf.RoundToInt(price / 1000f) * 1000;
        else
            price = Mathf.RoundToInt(price / 50f) * 50;
        return price;
    }
    /// <summary>
    /// Uses the same curve with factor 0.025, rounds to 100 below 1000 and takes a raw price; it
    /// values old-format saves. Example: bikePrice 10000 at level 2 gives 250 × 3.25 ≈ 812, rounded
    /// to 800.
    /// </summary>
    public static int GetUpgradePrice(int bikePrice, int level)
    {
        Debug.Log(level);
        int price = Mathf.RoundToInt(bikePrice * 0.025f * Mathf.Pow(level, 1.7f));
        if (price > 1000)
            price = Mathf.RoundToInt(price / 1000f) * 1000;
        else
            price = Mathf.RoundToInt(price / 100f) * 100;
        return price;
    }
    /// <summary>
    /// Fails without charging if the bike is not owned, the upgrade is already at or above level,
    /// or cash is short. The level is set directly, so jumping several levels costs only the target
    /// level's price.
    /// </summary>
    public static bool PurchaseUpgrade(eBike bike, int level, eUpgrade upgrade)
    {
        if (!IsBikeOwned(bike))
            return false;
        if (GetBikeLevel(bike, upgrade) >= level)
            return false;
        if (cash < GetUpgradePrice(bike, level))
            return false;
        cash -= GetUpgradePrice(bike, level);
        // Re-encodes the entry with one digit changed; level must stay within 0..9 to keep the
        // other digits intact.
        for (int i = 0; i < ownedBikes.Count; i++)
        {
            if (ownedBikes[i] / 1000 == (int)bike)
            {
                int brakeLevel = (ownedBikes[i] % 1000) / 100;
                int speedLevel = (ownedBikes[i] % 100) / 10;
                int handlingLevel = (ownedBikes[i] % 10);
                switch (upgrade)
                {
                    case eUpgrade.brake:
                        brakeLevel = level;
                        break;
                    case eUpgrade.speed:
                        speedLevel = level;
                        break;
                    case eUpgrade.handling:
                        handlingLevel = level;
                        break;
                }
				ownedBikes[i] = (int)bike * 1000 + brakeLevel * 100 + speedLevel * 10 + handlingLevel;
            }
        }
        SaveData();
        return true;
    }
    public static bool IsLevelOwned(eLevel level)
    {
        return ownedLevels.Contains(level);
    }
    /// <summary>
    /// An early purchase costs twice the listed price. A new bike is added as type × 1000, with all
    /// upgrade levels at 0.
    /// </summary>
    public static bool PurchaseBike(eBike bike, bool early=false)
    {
        if (IsBikeOwned(bike))
            return false;
        BikeData bData = null;
        foreach (BikeData data in BikeDatas.datas)
        {
            if (data.BikeType == bike)
            {
                bData = data;
                break;
            }
        }
        if (cash < (early ? bData.Price * 2 : bData.Price))
            return false;
        cash -= early ? bData.Price * 2 : bData.Price;
        ownedBikes.Add((int)bike * 1000);
        SaveData();
        return true;
    }
    /// <summary>
    /// Fails if the level is already owned or cash is short; on success it deducts LevelData.Price
    /// and saves.
    /// </summary>
    public static bool PurchaseLevel(eLevel level)
    {
        if (ownedLevels.Contains(level))
            return false;
        LevelData lData = null;
        foreach (LevelData data in LevelDatas.datas)
        {
            if (data.LevelType == level)
            {
                lData = data;
                break;
            }
        }
        if (cash < lData.Price)
            return false;
        cash -= lData.Price;
        ownedLevels.Add(level);
        SaveData();
        return true;
    }
    public static void EarnCash(int _cash)
    {
        cash += _cash;
        SaveData();
    }
    /// <summary>
    /// Deducts price and saves; it does not change missionLevel.
    /// </summary>
    public static bool SkipMission(int price)
    {
        if (cash < price)
            return false;
        cash -= price;
        SaveData();
        return true;
    }
    /// <summary>
    /// Keeps the highest value for the current mode and saves only when that value rises; modes
    /// other than the three listed are ignored.
    /// </summary>
    public static void SetBestScore(int _score)
    {
        if (GameMode == eGameMode.OneWay)
        {
            if (bestScoreOneWay < _score)
            {
                bestScoreOneWay = _score;
                SaveData();
            }
        }
        else if (GameMode == eGameMode.Reverse)
        {
            if (bestScoreTwoWay < _score)
            {
                bestScoreTwoWay = _score;
                SaveData();
            }
        }
        else if (GameMode == eGameMode.Police)
        {
            if (bestScorePoliceChase < _score)
            {
                bestScorePoliceChase = _score;
                SaveData();
            }
        }
    }
    /// <summary>
    /// Applies the same per-mode rule as SetBestScore, for distance.
    /// </summary>
    public static void SetBestDistance(int _distance)
    {
        if (GameMode == eGameMode.OneWay)
        {
            if (bestDistanceOneWay < _distance)
            {
                bestDistanceOneWay = _distance;
                SaveData();
            }
        }
        else if (GameMode == eGameMode.Reverse)
        {
            if (bestDistanceTwoWay < _distance)
            {
                bestDistanceTwoWay = _distance;
                SaveData();
            }
        }
        else if (GameMode == eGameMode.Police)
        {
            if (bestDistancePoliceChase < _distance)
            {
                bestDistancePoliceChase = _distance;
                SaveData();
            }
        }
    }
    /// <summary>
    /// reviveCount indexes GameLogic.REVIVE_CASH_COST; a count at or past the table's length is
    /// refused, as is a balance below that entry's cost.
    /// </summary>
    public static bool ReviveForCash(int reviveCount)
    {
        if (reviveCount < GameLogic.REVIVE_CASH_COST.Length)
        {
            if (cash < GameLogic.REVIVE_CASH_COST[reviveCount])
                return false;
            else
                cash -= GameLogic.REVIVE_CASH_COST[reviveCount];
        }
        else
            return false;
        SaveData();
        return true;
    }
    /// <summary>
    /// Scales with mission level and caps at 2000: level 0 gives 200, level 4 gives 1000, and level
    /// 9 and above give 2000.
    /// </summary>
    public static int GetRewardedVideoReward()
    {
        return Mathf.Min(200 * (missionLevel + 1), 2000);
    }
    /// <summary>
    /// Turns the profile into string values, with owned bikes and owned levels as lists of strings,
    /// ready for MiniJSON; the keys must match those that FromHashtable reads.
    /// </summary>
    public static Hashtable ToHashtable()
    {
        Hashtable userData = new Hashtable();
        userData.Add("cash", cash.ToString());
        userData.Add("bestScore", bestScoreOneWay.ToString());
        userData.Add("bestScore2", bestScoreTwoWay.ToString());
        userData.Add("bestScore3", bestScorePoliceChase.ToString());

        userData.Add("bestDistance", bestDistanceOneWay.ToString());
        userData.Add("bestDistance2", bestDistanceTwoWay.ToString());
        userData.Add("bestDistance3", bestDistancePoliceChase.ToString());

        userData.Add("selectedBike", selectedBike.ToString());
        userData.Add("gameMode", ((int)(GameMode)).ToString());
        ArrayList bikes = new ArrayList();
        foreach (int bike in ownedBikes)
            bikes.Add(bike.ToString());
        userData.Add("ownedBikes", bikes);
        ArrayList levels = new ArrayList();
        foreach (eLevel level in ownedLevels)
            levels.Add(((int)level).ToString());
        userData.Add("ownedLevels", levels);
        userData.Add("controlType", ((int)controlType).ToString());
        userData.Add("sound", soundEnabled.ToString());
        userData.Add("shadows", shadows.ToString());
        userData.Add("helmet", helmet.ToString());
        userData.Add("postfx", postfx.ToString());
        userData.Add("music", musicEnabled.ToString());
        userData.Add("noAds", hasNoAdsIAP.ToString());
        userData.Add("2xCash", hasDoubleCashIAP.ToString());
        userData.Add("premium", hasPremiumIAP.ToString());
        userData.Add("fbliked", isFacebookLiked.ToString());
        userData.Add("isRated", isRated.ToString());
        userData.Add("playCount", playCount.ToString());
        userData.Add("multiplayerWins", multiplayerWins.ToString());
        userData.Add("multiplayerRank", multiplayerRank.ToString());
        userData.Add("Liv", Lives.ToString());
        userData.Add("tSens", tiltSensitivity.ToString());
        userData.Add("missionLevel", missionLevel.ToString());
        userData.Add("missionParam0", MissionSystem.missionParams[0].ToString());
        userData.Add("missionParam1", MissionSystem.missionParams[1].ToString());
        userData.Add("missionParam2", MissionSystem.missionParams[2].ToString());
        return userData;
    }
    /// <summary>
    /// Resets every field from data; any missing key falls back to a default, and null data loads a
    /// fresh profile. These defaults are the new-player values, such as 1000 cash, tilt 0.5 and
    /// helmet on.
    /// </summary>
    public static void FromHashtable(Hashtable data)
    {
		Lives = USER_MAX_LIVES;
        if (data == null)
        {
            Debug.Log("Data is null");
            data = new Hashtable();

			DateTime now = System.DateTime.Now;
			if( now.Year == 2016 && now.DayOfYear == 319 ) {
				TestUserAdsEnabled = 1;
			} else if( now.Year == 2016 && now.DayOfYear == 320 ) {
				TestUserAdsEnabled = 2;
			}
        }
		// Lives come from the saved value, not a refill; only a missing key gives the full count.
		Lives = data["Liv"] != null ? int.Parse(data["Liv"].ToString()) : USER_MAX_LIVES;
        cash = data["cash"] != null ? int.Parse(data["cash"].ToString()) : User.DEFAULT_CASH;
        bestScoreOneWay = data["bestScore"] != null ? int.Parse(data["bestScore"].ToString()) : 0;
        bestScoreTwoWay = data["bestScore2"] != null ? int.Parse(data["bestScore2"].ToString()) : 0;
        bestScorePoliceChase = data["bestScore3"] != null ? int.Parse(data["bestScore3"].ToString()) : 0;
        bestDistanceOneWay = data["bestDistance"] != null ? int.Parse(data["bestDistance"].ToString()) : 0;
        bestDistanceTwoWay = data["bestDistance2"] != null ? int.Parse(data["bestDistance2"].ToString()) : 0;
        bestDistancePoliceChase = data["bestDistance3"] != null ? int.Parse(data["bestDistance3"].ToString()) : 0;
        selectedBike = data["selectedBike"] != null ? int.Parse(data["selectedBike"].ToString()) : 0;
        // Assigns through the GameMode property, so the mode setter runs here too.
        GameMode = (eGameMode)(data["gameMode"] != null ? int.Parse(data["gameMode"].ToString()) : 0);
        tiltSensitivity = data["tSens"] != null ? float.Parse(data["tSens"].ToString()) : 0.5f;
        // The lists are replaced, not merged, so loading twice does not duplicate entries.
        ArrayList bikes = data["ownedBikes"] as ArrayList;
        ownedBikes = new List<int>();
        if (bikes != null)
            foreach (object bike in bikes)
                ownedBikes.Add(int.Parse(bike.ToString()));
        ArrayList levels = data["ownedLevels"] as ArrayList;
        ownedLevels = new List<eLevel>();
        if (levels != null)
            foreach (object level in levels)
                ownedLevels.Add((eLevel)int.Parse(level.ToString()));
        controlType = (eControlType)(data["controlType"] != null ? int.Parse(data["controlType"].ToString()) : (int)eControlType.TouchOneSide);
        soundEnabled = data["sound"] != null ? bool.Parse(data["sound"].ToString()) : true;
        shadows = data["shadows"] != null ? bool.Parse(data["shadows"].ToString()) : false;
        helmet = data["helmet"] != null ? bool.Parse(data["helmet"].ToString()) : true;
        postfx = data["postfx"] != null ? bool.Parse(data["postfx"].ToString()) : false;
        musicEnabled = data["music"] != null ? bool.Parse(data["music"].ToString()) : true;
        hasNoAdsIAP = data["noAds"] != null ? bool.Parse(data["noAds"].ToString()) : false;
        hasDoubleCashIAP = data["2xCash"] != null ? bool.Parse(data["2xCash"].ToString()) : false;
        hasPremiumIAP = data["premium"] != null ? bool.Parse(data["premium"].ToString()) : false;
        isFacebookLiked = data["fbliked"] != null ? bool.Parse(data["fbliked"].ToString()) : false;
        isRated = data["isRated"] != null ? bool.Parse(data["isRated"].ToString()) : false;
        playCount = data["playCount"] != null ? int.Parse(data["playCount"].ToString()) : 0;
        multiplayerWins = data["multiplayerWins"] != null ? int.Parse(data["multiplayerWins"].ToString()) : 0;
        multiplayerRank = data["multiplayerRank"] != null ? int.Parse(data["multiplayerRank"].ToString()) : -1;
        missionLevel = data["missionLevel"] != null ? int.Parse(data["missionLevel"].ToString()) : 0;
        MissionSystem.missionParams[0] = data["missionParam0"] != null ? float.Parse(data["missionParam0"].ToString()) : 0;
        MissionSystem.missionParams[1] = data["missionParam1"] != null ? float.Parse(data["missionParam1"].ToString()) : 0;
        MissionSystem.missionParams[2] = data["missionParam2"] != null ? float.Parse(data["missionParam2"].ToString()) : 0;
        // A restored no-ads purchase also turns ads off when the ads plugin is present.
        if (hasNoAdsIAP && PluginManager.ads != null)
            PluginManager.ads.AdsEnabled = false;
    }
    /// <summary>
    /// Values an old-format save as refund cash: its cash plus, for each bike, a fixed base price
    /// by type and the price of every upgrade level up to the stored one. Old entries are type × 10
    /// + level, so entry 12 is type 1 at level 2, worth 25000 + 600 + 2000 = 27600. An unknown type
    /// adds nothing.
    /// </summary>
    private static int SumMoneyFromVersion1(string sdata)
    {
        int moneyToReturn = 0;
        Hashtable data = MiniJSON.JsonDecode(sdata) as Hashtable;
        moneyToReturn += data["cash"] != null ? int.Parse(data["cash"].ToString()) : 0;
        ArrayList bikes = data["ownedBikes"] as ArrayList;
        List<int> ownedBikes = new List<int>();
        if (bikes != null)
            foreach (object bike in bikes)
                ownedBikes.Add(int.Parse(bike.ToString()));
        foreach (int entry in ownedBikes)//(i * 10 + bLevel;)
        {
            int bikeTypeID = 0;
            int bikeLevel = 0;
            bikeTypeID = entry / 10;
            bikeLevel = entry % 10;
            int price = 0;
            switch (bikeTypeID)
            {
                case 0:
                    price = 10000;
                    break;
                case 1:
                    price = 25000;
                    break;
                case 2:
                    price = 35000;
                    break;
                case 3:
                    price = 40000;
                    break;
                case 4:
                    price = 60000;
                    break;
                case 5:
                    price = 90000;
                    break;
                case 6:
                    price = 125000;
                    break;
                default:
                    break;
            }
            moneyToReturn += price;
            for (int i = 1; i<=bikeLevel; i++)
            {
                moneyToReturn += GetUpgradePrice(price, i);
            }
        }
        
        return moneyToReturn;
    }
    /// <summary>
    /// An old-format save, meaning stored version 1 with data present, is replaced by a fresh
    /// profile. Its worth plus 50000 is credited, all PlayerPrefs are cleared and the current
    /// version is written. EarnCash runs last because FromHashtable resets cash to its default, and
    /// EarnCash also saves the loaded state.
    /// </summary>
    public static void LoadData()
    {
        int version1Cash = 0;
        int version = PlayerPrefs.GetInt("VERSION", 1);
        string data = PlayerPrefs.GetString("PlayerData", string.Empty);
        if (data != string.Empty && version==1)
        {
            IsPlayerFromVersion1 = true;
            version1Cash = SumMoneyFromVersion1(data) + 50000;
            data = string.Empty;
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("VERSION", VERSION);
            Debug.Log("RESET SAVEDATA VERSION");
        }
        FromHashtable(MiniJSON.JsonDecode(data) as Hashtable);
        // A missing RET key means the timer ends now, so no countdown is running.
        rechargeEndTime = new DateTime(long.Parse(PlayerPrefs.GetString("RET", DateTime.Now.Ticks.ToString())));
		
		EarnCash( version1Cash );
    }
    /// <summary>
    /// Writes the whole profile on each call, including the recharge time and version, then flushes
    /// PlayerPrefs to disk.
    /// </summary>
    public static void SaveData()
    {
        PlayerPrefs.SetString("PlayerData", MiniJSON.JsonEncode(ToHashtable()));
        PlayerPrefs.SetString("RET", rechargeEndTime.Ticks + string.Empty);
        Debug.Log("SET TIME - " + rechargeEndTime.Ticks);
        PlayerPrefs.SetInt("VERSION", VERSION);
        PlayerPrefs.Save();
    }    
	#endregion
	#region Lives
	private static DateTime rechargeEndTime;
    /// <summary>
    /// Seconds until the next life; zero or a negative value means a life is due.
    /// </summary>
    public static double GetRechargeCountdown()
    {
        return (rechargeEndTime - DateTime.Now).TotalSeconds;
    }
    /// <summary>
    /// Starts the recharge timer only when lives were full, so a timer that is already running is
    /// not pushed back.
    /// </summary>
    public static bool ConsumeLives(int amount)
    {
        if (HasPremiumIAP)
            return true;
        if (Lives <= 0)
            return false;
        if (Lives == USER_MAX_LIVES)
            rechargeEndTime = DateTime.Now.AddSeconds(LIVES_RECHARGE_TIME);
        Lives -= amount;
        SaveData();
        return true;
    }
    public static void UpdateLives()
    {
        if (HasPremiumIAP)
            return;
        // Clamps first, because AddLives can raise Lives above the maximum.
        Lives = Math.Min(Lives, USER_MAX_LIVES);
        if (Lives < USER_MAX_LIVES && GetRechargeCountdown() <= 0)
            RecalculateLives();
    }
    public static int GetRechargeLivesPrice(int level)
    {
        // Indexed by level and clamped to the last entry: level 0 costs 100, and level 14 and
        // above cost 5000.
        List<int> prices = new List<int>() { 100, 200, 350, 500, 750, 1000, 1250, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000 
        , 5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000,5000};//ne moze vise od 5000
        return prices[Mathf.Min(level, prices.Count - 1)];
    }
    /// <summary>
    /// Refills lives for free, with the same effect as a paid recharge.
    /// </summary>
    public static void FullRechargeLives()
    {
        Lives = USER_MAX_LIVES;
        rechargeEndTime = DateTime.Now;
        SaveData();
    }
    /// <summary>
    /// The price follows the current mission level; success refills lives and ends the timer.
    /// </summary>
    public static bool PurchaseRechargeLives()
    {
        int price = GetRechargeLivesPrice(User.MissionLevel);
        if (cash < price)
            return false;
        cash -= price;
        Lives = USER_MAX_LIVES;
        rechargeEndTime = DateTime.Now;
        SaveData();
        return true;
    }
    public static void AddLives(int count)
    {
        Lives += count;
        SaveData();
    }
    /// <summary>
    /// Adds one life for each full recharge period that has passed, moving the end time forward 300
    /// s each time, so time spent offline is counted. Example: an end time 700 s in the past with 2
    /// lives gives 5 lives and an end time 200 s ahead, which stops the loop; starting from 4
    /// lives, it stops at the maximum of 6.
    /// </summary>
    public static void RecalculateLives()
    {
        while (GetRechargeCountdown() <= 0 && Lives < USER_MAX_LIVES)
        {
            Lives++;
            rechargeEndTime = rechargeEndTime.AddSeconds(LIVES_RECHARGE_TIME);
            SaveData();
        }
    }
	#endregion
}
