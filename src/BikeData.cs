using UnityEngine;

public class BikeData
{
    public eBike BikeType;
    public eBikeCategory BikeCategory = eBikeCategory.superbike;
    public string Name = "Bike";
    public float[] MaxSpeed;
    public float[] Handling;
    public float[] Fuel;
    public int UnlockLevel = 1;
    public int Price = 10;
    public bool Premium = false;
    public float ScoreMultiplier = 1.0f;
    public string PrefabName;
    public float PoliceLimit;
    public string PicLink = string.Empty;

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
