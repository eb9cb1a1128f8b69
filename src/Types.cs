/*
 * Shared enums naming the game's achievements, ad and analytics providers, bikes, traffic cars,
 * control schemes, tracked events, game modes, purchases, leaderboards, levels, upgrades, social
 * services and stores. Most members take implicit values in declaration order. Inserting or
 * reordering a member therefore renumbers every later one, which changes any stored or serialized
 * integer.
 */
using System;

public enum eAchievement
{
    Reach1000Score,
    Reach3000Score,
    Reach9000Score,
    UpgradeBike,
    UpgradeBikeMax,
    Wheely3Sec,
    Wheely5Sec,
    Wheely10Sec,
    Combo3,
    Combo5,
    Combo10,
}

public enum eAdNetwork
{
    Editor,
    UnityAds,
    Chartboost,
    AdColony,
    AppLovin,
    Supersonic,
    Admob,
    Heyzap,
    Woobi,
    Facebook,
    Vungle,
}

public enum eAnalytics
{
    Editor,
    Flurry,
    Fiksu,
}

public enum eBike
{
    Scooter,
    Speedster,
    Crusier,
    Fighter,
    Adventurer,
    MondaTH11,
    MondaCBR,
    DemonK1,
    Indian,
    CannonFR,
    CB600,
    KiwiNinja,
    SizukuX1000,
}

public enum eBikeCategory
{
    scooter,
    crossmotor,
    superbike,
    harley,
}

public enum eCarColor
{
    red,
    white,
    orange,
    brown,
    green,
    grey,
    blue,
    yellow
}

public enum eCarType
{
    normal,
    ambulance,
    policecar,
    sportcar,
    pickup,
    van,
    firetruck,
    bus,
    taxi
}

/// <summary>
/// Serializable so LUTMode and LUTSplit can be kept in serialized fields, which store the integer
/// value.
/// </summary>
[Serializable]
public enum LUTMode
{
    Single,
    Dual
}

[Serializable]
public enum LUTSplit
{
    None,
    Horizontal,
    Vertical
}

public enum eControlType
{
    TouchOneSide,
    Tilt,
    TouchTwoSides,
    TouchOneSide_Manual,
    Tilt_Manual,
}

public enum eEvent
{
    ControlModeChanged,
    Play,
    Die,
    DiePoliceChase,
    Levelup,
    Revive,
    Opened_Options,
    Opened_PremiumMembership,
    Opened_Shop,
    Opened_ShopFree,
    IAPBought,
    VideoWatched_FreeCash,
    VideoWatched_DoubleCash,
    VideoWatched_FreeEnergy,
    RechargeEnergy,
    SkipMission,
    BuyBike,
    UpgradeBike,
    DeviceModel,
    UnlockPoliceChase,
    MultiplayerFinished,
}

/// <summary>
/// The only enum in this file with explicit values, so its numbers stay fixed if members are
/// reordered.
/// </summary>
public enum eGameMode
{
    Normal = 0,
    OneWay = 0,
    Reverse = 1,
    Police = 2,
    Multiplayer = 3
}

public enum eIAP
{
    NoAds_NC,
    DoubleCash_NC,
    IapPack0_C,
    IapPack1_C,
    IapPack2_C,
    IapPack3_C,
    Premium_NC
}

public enum eLeaderboard
{
    OneWayScore,
    OneWayDistance,
    TwoWayScore,
    TwoWayDistance,
    MaxCombo,
    PoliceScore,
    PoliceDistance,
    PoliceLevel,
    MultiplayerWins
}

/// <summary>
/// Adding a level at the end keeps every existing level's integer value unchanged.
/// </summary>
public enum eLevel
{
    Tropical,
    Tropical2,
    Tropical3,

    TropicalNight,
    TropicalSunset,
    TropicalSunset2,
    TropicalStorm,
    TropicalTwilight,
    TropicalOvercast,
    TropicalAlgae,

    CityDay,

    CityNightStorm,
    CityNight,
    CityNightSunset,
    CityNightTwilight,
    CityNightOvercast,
    CityNightAlgae,

    CityDay2
}

public enum eUpgrade
{
    speed,
    handling,
    brake,
}

public enum eSocialAdapter
{
    Editor,
    Facebook,
    GooglePlayServices,
    GameCenter,
    GameCircle,
}

public enum eStore
{
    AppStore,
    GooglePlay,
    Amazon,
    WindowsPhone,
    Mac,
    Steam,
    Samsung,
    SlideMe,
    Yandex,
    GetJar,
    PlayStation,
    XBox,
}
