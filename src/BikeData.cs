/*
 * Static catalogue of every bike's fixed stats. Each BikeData keeps arrays indexed by upgrade
 * level 0..4, and the static constructor builds the list and a fixed colour palette once.
 * GetBikeDataByID finds a bike by a linear search and returns null when the type is not listed.
 * BikeController reads MaxSpeed, Handling, Fuel as braking, PrefabName and PoliceLimit from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeData
{
    public eBike BikeType;
    public eBikeCategory BikeCategory = eBikeCategory.superbike;
    public string Name = "Bike";
    /// <summary>
    /// Indexed by the speed upgrade level. BikeController uses it as maxSpeed, and the ghost record
    /// stores it as the effective speed.
    /// </summary>
    public float[] MaxSpeed;
    public float[] Handling;
    /// <summary>
    /// Holds the values passed as braking. BikeController multiplies the brake-level value by 4 to
    /// get its braking rate.
    /// </summary>
    public float[] Fuel;
    /// <summary>
    /// Player level needed. In the list the starters and premium bikes use 0.
    /// </summary>
    public int UnlockLevel = 1;
    public int Price = 10;
    public bool Premium = false;
    public float ScoreMultiplier = 1.0f;
    public string PrefabName;
    /// <summary>
    /// Copied into BikeController's startPoliceVal. Every listed bike uses 0.75.
    /// </summary>
    public float PoliceLimit;
    public string PicLink = string.Empty;

    /// <summary>
    /// level is stored as UnlockLevel and braking as Fuel. Arrays are kept by reference, not
    /// copied.
    /// </summary>
    public BikeData(eBike bikeType, eBikeCategory bikeCategory, string name, string prefabName, int level, int price, float scoreMul, float policeLimit, 
        float[] maxSpeed, float[] handling, float[] braking, string picLink, 
        bool premium = false)
    {
        Name = name;
        BikeCategory = bikeCategory;
        UnlockLevel = level;
        Price = price;
        ScoreMultiplier = scoreMul;

        BikeType = bikeType;
        MaxSpeed = maxSpeed;
        Handling = handling;
        Fuel = braking;
        Premium = premium;
        PoliceLimit = policeLimit;

        PrefabName = prefabName;

        PicLink = picLink;
    }
}

public static class BikeDatas
{
    public static List<BikeData> datas;

    public static List<Color> bikeColors;

    static BikeDatas()
    {
        // List order is the catalogue order. GetBikeDataByID returns the first entry of a type, so
        // each eBike should appear once.
        var list = new List<BikeData>();

        // Speeds (km/h) run within 60..110, handling within 5..25 and brakes within 5..20, the ranges of
        // BikeUpgradeGUI's bars; one value for each upgrade level 0..4.
        // The two starter bikes come first and cost no more than a new player's cash (User.DEFAULT_CASH).
        list.Add(new BikeData(eBike.Scooter, eBikeCategory.scooter, "Scooter", "Scooter", 0, 1000, 1.0f, 0.75f,
            new float[] { 62, 65, 68, 71, 74 }, new float[] { 8, 9, 10, 11, 12 }, new float[] { 6, 7, 8, 9, 10 }, "http://images.example/scooter.png"));

        list.Add(new BikeData(eBike.Speedster, eBikeCategory.superbike, "Speedster", "Speedster", 0, 1000, 1.0f, 0.75f,
            new float[] { 64, 67, 70, 73, 76 }, new float[] { 7, 8, 9, 10, 11 }, new float[] { 6, 7, 8, 9, 10 }, "http://images.example/speedster.png"));

        // The next seven cost what the first version's seven bikes did (User.SumMoneyFromVersion1).
        list.Add(new BikeData(eBike.Crusier, eBikeCategory.harley, "Cruiser", "Crusier", 2, 10000, 1.0f, 0.75f,
            new float[] { 68, 71, 74, 77, 80 }, new float[] { 9, 10, 11, 12, 13 }, new float[] { 7, 8, 9, 10, 11 }, "http://images.example/crusier.png"));

        list.Add(new BikeData(eBike.Fighter, eBikeCategory.superbike, "Fighter", "Fighter", 4, 25000, 1.05f, 0.75f,
            new float[] { 72, 75, 78, 81, 84 }, new float[] { 10, 11, 12, 13, 14 }, new float[] { 8, 9, 10, 11, 12 }, "http://images.example/fighter.png"));

        list.Add(new BikeData(eBike.Adventurer, eBikeCategory.crossmotor, "Adventurer", "Adventurer", 6, 35000, 1.1f, 0.75f,
            new float[] { 75, 78, 81, 84, 87 }, new float[] { 12, 13, 14, 15, 16 }, new float[] { 9, 10, 11, 12, 13 }, "http://images.example/adventurer.png"));

        list.Add(new BikeData(eBike.MondaTH11, eBikeCategory.crossmotor, "Monda TH11", "MondaTH11", 8, 40000, 1.1f, 0.75f,
            new float[] { 78, 81, 84, 87, 90 }, new float[] { 13, 14, 15, 16, 17 }, new float[] { 10, 11, 12, 13, 14 }, "http://images.example/mondath11.png"));

        list.Add(new BikeData(eBike.MondaCBR, eBikeCategory.superbike, "Monda CBR", "MondaCBR", 10, 60000, 1.15f, 0.75f,
            new float[] { 82, 85, 88, 91, 94 }, new float[] { 14, 15, 16, 17, 18 }, new float[] { 11, 12, 13, 14, 15 }, "http://images.example/mondacbr.png"));

        list.Add(new BikeData(eBike.DemonK1, eBikeCategory.superbike, "Demon K1", "DemonK1", 12, 90000, 1.2f, 0.75f,
            new float[] { 86, 89, 92, 95, 98 }, new float[] { 15, 16, 17, 18, 19 }, new float[] { 12, 13, 14, 15, 16 }, "http://images.example/demonk1.png"));

        list.Add(new BikeData(eBike.Indian, eBikeCategory.harley, "Indian", "Indian", 14, 125000, 1.25f, 0.75f,
            new float[] { 88, 91, 94, 97, 100 }, new float[] { 16, 17, 18, 19, 20 }, new float[] { 13, 14, 15, 16, 17 }, "http://images.example/indian.png"));

        list.Add(new BikeData(eBike.CannonFR, eBikeCategory.superbike, "Cannon FR", "CannonFR", 16, 150000, 1.3f, 0.75f,
            new float[] { 92, 95, 98, 101, 104 }, new float[] { 17, 18, 19, 20, 21 }, new float[] { 14, 15, 16, 17, 18 }, "http://images.example/cannonfr.png"));

        list.Add(new BikeData(eBike.CB600, eBikeCategory.superbike, "CB600", "CB600", 18, 200000, 1.35f, 0.75f,
            new float[] { 95, 98, 101, 104, 107 }, new float[] { 18, 19, 20, 21, 22 }, new float[] { 15, 16, 17, 18, 19 }, "http://images.example/cb600.png"));

        // Premium bikes need the premium membership instead of a level.
        list.Add(new BikeData(eBike.KiwiNinja, eBikeCategory.superbike, "Kiwi Ninja", "KiwiNinja", 0, 150000, 1.4f, 0.75f,
            new float[] { 96, 99, 102, 105, 108 }, new float[] { 19, 20, 21, 22, 23 }, new float[] { 15, 16, 17, 18, 19 }, "http://images.example/kiwininja.png", true));

        list.Add(new BikeData(eBike.SizukuX1000, eBikeCategory.superbike, "Sizuku X1000", "SizukuX1000", 0, 250000, 1.5f, 0.75f,
            new float[] { 98, 101, 104, 107, 110 }, new float[] { 20, 21, 22, 23, 24 }, new float[] { 16, 17, 18, 19, 20 }, "http://images.example/sizukux1000.png", true));

        datas = list;

        // Eight colours, referred to by their position in this list.
        bikeColors = new List<Color>()
        {
            new Color(1.0f, 1.0f, 1.0f), // white
            new Color(0.1f, 0.1f, 0.1f), // black
            new Color(0.8f, 0.1f, 0.1f), // red
            new Color(1.0f, 0.5f, 0.0f), // orange
            new Color(1.0f, 0.85f, 0.0f), // yellow
            new Color(0.1f, 0.6f, 0.2f), // green
            new Color(0.1f, 0.3f, 0.8f), // blue
            new Color(0.5f, 0.5f, 0.5f), // grey
        };
    }

    /// <summary>
    /// Linear search for the first bike of that type, returning null when none matches.
    /// InitBikeDatas and SaveRecordedMotion use the result without a null check.
    /// </summary>
    public static BikeData GetBikeDataByID(eBike bike)
    {
        foreach (BikeData data in datas)
        {
            if (data.BikeType == bike)
                return data;
        }
        return null;
    }
}
