/*
 * Holds per-level lighting, fog, sky, lens-flare, post-effect and water settings, and pushes the
 * scene-wide ones into Unity when ApplyLevelData is called. LevelDatas builds a fixed list of
 * these in its static constructor the first time it is touched, and exposes it through the shared
 * datas field. ApplyLevelData writes to RoadGenerator.Instance's light and lens flare, to
 * RenderSettings and to named scene objects, so RoadGenerator.Instance must be set up first;
 * calling it again with another entry switches the scene over.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelData
{
    /// <summary>
    /// LevelDatas gives each entry its own value here, while names repeat ("Tropical_clearsky" and
    /// "CityDay_clearsky" each appear twice), so match on this field rather than on Name.
    /// </summary>
    public eLevel LevelType;

    /// <summary>
    /// These field initializers are always overwritten, since the only constructor assigns every
    /// field.
    /// </summary>
    public string Name = "Level";

    public int Price;

    /// <summary>
    /// These three drive RoadGenerator.Instance.directionalLight; the rotation is applied as Euler
    /// angles in degrees.
    /// </summary>
    public Color DirectionalLightColor = Color.white;
    public float DirectionalLightIntensity = 1;
    public Vector3 DirectionalLightRotation = Vector3.zero;

    public Color FogColor = Color.white;
    /// <summary>
    /// Fog distances go straight to RenderSettings. A negative start already puts some fog at the
    /// camera: in linear mode, a start of -30 and an end of 250 leave (250 - 0) / (250 + 30) ≈ 0.89
    /// of the scene colour at distance zero.
    /// </summary>
    public float FogStart = 100;
    public float FogEnd = 300;

    /// <summary>
    /// When true, ApplyLevelData hides RoadGenerator.Instance.lensFlare; when false, it shows it.
    /// </summary>
    public bool NeedFlashLight;
    /// <summary>
    /// ApplyLevelData loads SkyboxName2 from Resources when User.Shadows is set, and SkyboxName
    /// otherwise. Several levels give both the same name, so for them the setting makes no
    /// difference to the sky.
    /// </summary>
    public string SkyboxName = string.Empty;
    public string SkyboxName2 = string.Empty;
    public float Ambient = 1f;
    public Color AmbientColor;
    /// <summary>
    /// Name of the child under the LensFlares object to switch on. An empty string switches every
    /// child off and hides LensDirt.
    /// </summary>
    public string LensFlareName = string.Empty;
    /// <summary>
    /// ParticleId, NeedShadow and the bloom, LUT and water fields below are not applied by
    /// ApplyLevelData. ParticleId is -1 in most entries and 0 in the two storm entries.
    /// </summary>
    public int ParticleId = -1;

    public bool NeedShadow = true;

    public float BloomIntensity;
    public float BloomTreshold;
    public float BloomSize;

    public string LutTexture = string.Empty;

    /// <summary>
    /// Water colours take an alpha as well; for example, 90/255 ≈ 0.35 in the daytime entries, and
    /// 1 in the algae entries.
    /// </summary>
    public string  WaterCubemap = string.Empty;
    public Color WaterColor = Color.gray;
    public Color WaterReflColor = Color.gray;
    public Color WaterFog = Color.white;
    public float WaterFogStart;
    public float WaterFogEnd;


    /// <summary>
    /// Takes every setting positionally, in the same order as the fields are declared. A new entry
    /// must follow that order exactly, because many neighbouring parameters share a type, so a swap
    /// still compiles.
    /// </summary>
    public LevelData(eLevel levelType, string name, int price, Color directionalLightColor, float directionalLightIntensity, Vector3 directionalLightRotation,
        Color fogColor, float fogStart, float fogEnd, bool needFlashLight, string skyBoxName, string skyBoxName2, float ambient, Color ambientColor, string lensFlareName, int particleId, bool needShadow
        , float bloomIntensity, float bloomTreshold, float bloomSize, string lutTexture, string waterCubemap, Color waterColor, Color waterReflColor, Color waterFog, float waterFogStart, float waterFogEnd)
    {
        LevelType = levelType;
        Name = name;
        Price = price;

        DirectionalLightColor = directionalLightColor;
        DirectionalLightIntensity = directionalLightIntensity;
        DirectionalLightRotation = directionalLightRotation;

        FogColor = fogColor;
        FogStart = fogStart;
        FogEnd = fogEnd;
        NeedFlashLight = needFlashLight;
        SkyboxName = skyBoxName;     
        SkyboxName2 = skyBoxName2;     
        Ambient = ambient;
        AmbientColor = ambientColor;
        LensFlareName = lensFlareName;
        ParticleId = particleId;
        NeedShadow = needShadow;
        
        BloomIntensity = bloomIntensity;
        BloomSize = bloomSize;        
        BloomTreshold = bloomTreshold;

        LutTexture = lutTexture;

        WaterColor = waterColor;
        WaterCubemap = waterCubemap;
        WaterReflColor = waterReflColor;
        WaterFog = waterFog;
        WaterFogStart = waterFogStart;
        WaterFogEnd = waterFogEnd;
    }

    /// <summary>
    /// Needs RoadGenerator.Instance to exist with directionalLight and lensFlare assigned, since
    /// the first lines dereference them.
    /// </summary>
    public void ApplyLevelData()
    {

        RoadGenerator.Instance.directionalLight.color = DirectionalLightColor;
        RoadGenerator.Instance.directionalLight.transform.eulerAngles = DirectionalLightRotation;
        RoadGenerator.Instance.directionalLight.intensity = DirectionalLightIntensity;

        RoadGenerator.Instance.lensFlare.gameObject.SetActive(!NeedFlashLight);

        RenderSettings.fogColor = FogColor;
        RenderSettings.fogStartDistance = FogStart;
        RenderSettings.fogEndDistance = FogEnd;


        RenderSettings.ambientIntensity = Ambient;

        RenderSettings.ambientSkyColor = AmbientColor;

        // Resources.Load returns null for a name it can't find, which leaves the scene with no
        // skybox material.
        RenderSettings.skybox = Resources.Load<Material>(User.Shadows ? SkyboxName2 : SkyboxName);

        // GameObject.Find returns only active objects, so either lookup may be null; both results
        // are checked before use.
        var lensFlares = GameObject.Find("LensFlares");
        var lensDirt = GameObject.Find("LensDirt");
        // LensDirt is only switched off here, when the level names no flare; a level that names
        // one leaves LensDirt as it was.
        if (lensDirt != null && LensFlareName == string.Empty)
        {
            lensDirt.SetActive(false);
        }

        if (lensFlares != null)
        {
            // Only a child whose name equals LensFlareName is enabled and all others are disabled,
            // so switching levels also turns off the previous level's flare.
            for (int i = 0; i < lensFlares.transform.childCount; i++)
            {
                var child = lensFlares.transform.GetChild(i);
                child.gameObject.SetActive(child.name == LensFlareName);
            }
        }


        // Frees assets that nothing references any more, such as a skybox material replaced above.
        Resources.UnloadUnusedAssets();
    }
}

/// <summary>
/// Static table of level settings, built once by the static constructor on first access.
/// </summary>
public static class LevelDatas
{
    /// <summary>
    /// The position in this list follows the order of the Add calls below, from Tropical to
    /// CityNightAlgae; to find a level by type, match LevelType.
    /// </summary>
    public static List<LevelData> datas;

    static LevelDatas()
    {
        // Colour channels are written as byte values over 255 to get Unity's 0–1 range, e.g.
        // 164/255.0f ≈ 0.64. The .0f or f suffix keeps the division in floating point, since
        // 164/255 in integers would be 0.
        var list = new List<LevelData>();

        // The only entry naming "LensFlare3"; its light runs at intensity 1.4 and its fog spans
        // 200 to 400.
        list.Add(new LevelData(eLevel.Tropical, "Tropical", 0, new Color(255 / 255.0f, 250 / 255.0f, 236 / 255.0f), 1.4f, new Vector3(29.7f, 336.3f, 0),
            new Color(164 / 255.0f, 183 / 255.0f, 188 / 255.0f), 200, 400, false,"tropical_new", "tropical_new_postfx", 1f, new Color(213 / 255.0f, 217 / 255.0f, 212 / 255.0f),
             "LensFlare3", -1,
             true,   0.85f, 0.58f, 2, "TR_Lut_Tropical", "cloudy", new Color(231/255.0f, 231/255.0f, 231/255.0f, 90/255f),
             new Color(92/255.0f, 92/255.0f, 92/255.0f), new Color(193 / 255.0f, 216 / 255.0f, 233 / 255.0f), 50, 200
            )
        );

        // Shares its Name with the entry below. The blue channel is given as a plain 1, the same
        // as 255/255.
        list.Add(new LevelData(eLevel.Tropical2, "Tropical_clearsky", 0, new Color(255 / 255.0f, 248 / 255.0f, 225 / 255.0f), 1.5f, new Vector3(70, 200, 0),
            new Color(164 / 255.0f, 183 / 255.0f, 188 / 255.0f), 200, 300, false,"tropical_2_new", "tropical_2_new_postfx", 0.7f, new Color(193 / 255.0f, 189 / 255.0f, 179 / 255.0f),
            "LensFlare5", -1,
            true, 0.44f, 0.35f, 1, "TR_Lut_Tropical2", "cloudy", new Color(231/255.0f, 231/255.0f, 231/255.0f, 90/255f),
            new Color(92/255.0f, 92/255.0f, 92/255.0f), new Color(221 / 255.0f, 243/255.0f, 1), 50, 200
            )
        );

        // Matches the CityDay entry except for ambient intensity, which is 1 here and 0.8 there.
        list.Add(new LevelData(eLevel.Tropical3, "Tropical_clearsky", 0, new Color(250 / 255.0f, 240/255.0f, 210/255.0f), 1.5f, new Vector3(45, 50, 0),
            new Color(210 / 255.0f, 232/255.0f, 230/255.0f), 200, 350, false,"tropical_3_new", "tropical_3_new_postfx", 1, new Color(200 / 255.0f, 196/255.0f, 187/255.0f),
            string.Empty, -1,
            true, 0.31f, 0.53f, 2.7f, "TR_Lut_Tropical3", "cloudy", new Color(210/255.0f, 210/255.0f, 210/255.0f, 90/255f),
            new Color(92/255.0f, 92/255.0f, 92/255.0f), new Color(194 / 255.0f, 222 / 255.0f, 242 / 255.0f), 50, 200
            )
        );

        // Sets NeedFlashLight, which hides the lens flare, and turns NeedShadow off. CityNight
        // repeats every value apart from type and name.
        list.Add(new LevelData(eLevel.TropicalNight, "TropicalNight", 0, new Color(163/255.0f, 168 / 255.0f, 236/255.0f), 0.2f, new Vector3(29.7f, 336.3f, 0),
            new Color(12 / 255.0f, 17 / 255.0f, 25 / 255.0f), 200, 300, true,"tropical_night", "tropical_night_postfx", 0.4f, new Color(129/255.0f, 129/255.0f, 161/255.0f),
            string.Empty, -1,
            false, 0.5f, 0.13f, 2.5f, "TR_Lut_Tropical_Night", "skyboxnightcubemap", new Color(53/255.0f, 53/255.0f, 53/255.0f, 219/255f),
            new Color(32/255.0f, 32/255.0f, 32/255.0f), new Color(10 / 255.0f, 15 / 255.0f, 23 / 255.0f), 50, 200
            )
        );

        // Sets NeedFlashLight and also names LensFlare1, so the lensFlare object is hidden while
        // the LensFlare1 child is enabled. CityNightSunset repeats every value apart from type and
        // name.
        list.Add(new LevelData(eLevel.TropicalSunset2, "TropicalSunset2", 0, new Color(234 / 255.0f, 173 / 255.0f, 95 / 255.0f), 1.2f, new Vector3(14, 180, 0),
            new Color(95 / 255.0f, 45 / 255.0f, 30 / 255.0f), 200, 300, true, "tropical_sunset2", "tropical_sunset2_postfx", 0.7f, new Color(180/255.0f, 130/255.0f, 95/255.0f),
            "LensFlare1", -1,
            true, 0.75f, 0.3f, 2.2f, "TR_Lut_Tropical_Sunset", "skyboxsunset_cubemap", new Color(62/255.0f, 62/255.0f, 62/255.0f, 250/255f),
            new Color(43/255.0f, 43/255.0f, 43/255.0f), new Color(98 / 255.0f, 49 / 255.0f, 34 / 255.0f), 50, 200
            )
        );

        // Fog starts at 0, and both skybox names are the same. CityNightStorm repeats this entry
        // except for a bloom intensity of 0.8 instead of 0.3.
        list.Add(new LevelData(eLevel.TropicalStorm, "TropicalStorm", 0, new Color(124 / 255.0f, 124 / 255.0f, 124 / 255.0f), 0.5f, new Vector3(29.7f, 174.3f, 0),
            new Color(60/255.0f, 60/255.0f, 60/255.0f), 0, 200, true, "tropical_storm", "tropical_storm", 0.4f, new Color(128 / 255.0f, 128 / 255.0f, 132 / 255.0f),
            string.Empty, 0,
            false, 0.3f, 0.21f, 1f, "TR_Lut_Storm", "skybox_storm_cubemap", new Color(38 / 255.0f, 38 / 255.0f, 38 / 255.0f, 245 / 255.0f),
            new Color(69 / 255.0f, 69 / 255.0f, 69 / 255.0f), new Color(57/255.0f, 55/255.0f, 53/255.0f), 50, 200
            )
        );


        // Its water fog ends at 250 rather than 200. CityNightTwilight repeats every value apart
        // from type and name.
        list.Add(new LevelData(eLevel.TropicalTwilight, "TropicalTwilight", 0, new Color(179 / 255.0f, 137 / 255.0f, 95 / 255.0f), 0.8f, new Vector3(12, 183, 177),
            new Color(41/255.0f, 34/255.0f, 30/255.0f), 200, 350, true, "tropical_twilight", "tropical_twilight", 0.65f, new Color(127/255.0f, 99/255.0f, 83/255.0f),
            string.Empty, -1,
            true, 0.7f, 0.2f, 4f, "TR_Lut_Twilight", "Skybox_Twilight_Cubemap", new Color(47 / 255.0f, 31 / 255.0f, 27 / 255.0f, 243 / 255.0f),
            new Color(60 / 255.0f, 64 / 255.0f, 71 / 255.0f), new Color(66/255.0f, 52/255.0f, 51/255.0f), 50, 250)
        );

        // CityNightOvercast differs in light intensity (0.6 vs 0.7), rotation ((70, 70, 0) vs (12,
        // 183, 177)) and fog end (170 vs 250).
        list.Add(new LevelData(eLevel.TropicalOvercast, "TropicalOvercast", 0, new Color(174 / 255.0f, 174 / 255.0f, 174 / 255.0f), 0.7f, new Vector3(12, 183, 177),
            new Color(115/255.0f, 121/255.0f, 123/255.0f), -30, 250, true, "tropical_overcast", "tropical_overcast", 1f, new Color(75 / 255.0f, 80 / 255.0f, 81 / 255.0f),
            string.Empty, -1,
            true, 0.9f, 0.46f, 1f, "TR_Lut_TropicalOvercast", "skybox_storm_cubemap", new Color(9 / 255.0f, 9 / 255.0f, 9 / 255.0f, 224 / 255.0f),
            new Color(28 / 255.0f, 28 / 255.0f, 28 / 255.0f), new Color(122/255.0f, 127/255.0f, 129/255.0f), -30, 100
            )
        );

        // Fog starts at -50 here. CityNightAlgae differs only in having NeedShadow off.
        list.Add(new LevelData(eLevel.TropicalAlgae, "TropicalAlgae", 0, new Color(255 / 255.0f, 249 / 255.0f, 208 / 255.0f), 0.6f, new Vector3(31, 140, 0),
            new Color(116 / 255.0f, 96 / 255.0f, 51 / 255.0f), -50, 250, true, "tropical_algae", "tropical_algae_postfx", 0.5f, new Color(220 / 255.0f, 190 / 255.0f, 137 / 255.0f),
            "LensFlare2", -1,
            true, 0.7f, 0.46f, 2f, "TR_Lut_Algae", "algae_2048_6sided", new Color(4/255.0f, 4/255.0f, 4/255.0f, 1),
             new Color(126 / 255.0f, 126 / 255.0f, 126 / 255.0f), new Color(140 / 255.0f, 140 / 255.0f, 82 / 255.0f), -30, 100
            )
        );

        //CITY
        list.Add(new LevelData(eLevel.CityDay, "CityDay_clearsky", 0, new Color(250 / 255.0f, 240 / 255.0f, 210 / 255.0f), 1.5f, new Vector3(45, 50, 0),
            new Color(210 / 255.0f, 232 / 255.0f, 230 / 255.0f), 200, 350, false, "tropical_3_new", "tropical_3_new_postfx", 0.8f, new Color(200 / 255.0f, 196 / 255.0f, 187 / 255.0f),
            string.Empty, -1,
            true, 0.31f, 0.53f, 2.7f, "TR_Lut_Tropical3", "cloudy", new Color(210 / 255.0f, 210 / 255.0f, 210 / 255.0f, 90 / 255f),
            new Color(92 / 255.0f, 92 / 255.0f, 92 / 255.0f), new Color(194 / 255.0f, 222 / 255.0f, 242 / 255.0f), 50, 200
            )
        );


        // Repeats Tropical2 except for a darker ambient colour, 162/159/151 instead of
        // 193/189/179.
        list.Add(new LevelData(eLevel.CityDay2, "CityDay_clearsky", 0, new Color(255 / 255.0f, 248 / 255.0f, 225 / 255.0f), 1.5f, new Vector3(70, 200, 0),
            new Color(164 / 255.0f, 183 / 255.0f, 188 / 255.0f), 200, 300, false,"tropical_2_new", "tropical_2_new_postfx", 0.7f, new Color(162 / 255.0f, 159 / 255.0f, 151 / 255.0f),
            "LensFlare5", -1,
            true,0.44f,0.35f,1f,"TR_Lut_Tropical2","cloudy",new Color(231 / 255f,231 / 255f,231 / 255f,90 / 255f),
            new Color(92 / 255f, 92 / 255f, 92 / 255f),new Color(221 / 255f, 243 / 255f, 255 / 255f), 50, 200
            )
        );

        list.Add(new LevelData(eLevel.CityNightStorm, "CityNightStorm", 0, new Color(124 / 255.0f, 124 / 255.0f, 124 / 255.0f), 0.5f, new Vector3(29.7f, 174.3f, 0),
                    new Color(60 / 255.0f, 60 / 255.0f, 60 / 255.0f), 0, 200, true,"tropical_storm", "tropical_storm", 0.4f, new Color(128 / 255.0f, 128 / 255.0f, 132 / 255.0f),
                    string.Empty, 0,
                    false, 0.8f, 0.21f, 1f, "TR_Lut_Storm", "skybox_storm_cubemap", new Color(38 / 255.0f, 38 / 255.0f, 38 / 255.0f, 245 / 255.0f),
            new Color(69 / 255.0f, 69 / 255.0f, 69 / 255.0f), new Color(57 / 255.0f, 55 / 255.0f, 53 / 255.0f), 50, 200
                )
              );

        list.Add(new LevelData(eLevel.CityNight, "CityNight", 0, new Color(163 / 255.0f, 168 / 255.0f, 236 / 255.0f), 0.2f, new Vector3(29.7f, 336.3f, 0),
            new Color(12 / 255.0f, 17 / 255.0f, 25 / 255.0f), 200, 300, true,
            "tropical_night", "tropical_night_postfx", 0.4f, new Color(129 / 255.0f, 129 / 255.0f, 161 / 255.0f),
            string.Empty, -1,
            false, 0.5f, 0.13f, 2.5f, "TR_Lut_Tropical_Night", "skyboxnightcubemap", new Color(53 / 255.0f, 53 / 255.0f, 53 / 255.0f, 219 / 255f),
            new Color(32 / 255.0f, 32 / 255.0f, 32 / 255.0f), new Color(10 / 255.0f, 15 / 255.0f, 23 / 255.0f), 50, 200
            )
        );

        list.Add(new LevelData(eLevel.CityNightSunset, "TropicalNightSunset", 0, new Color(234 / 255.0f, 173 / 255.0f, 95 / 255.0f), 1.2f, new Vector3(14, 180, 0),
            new Color(95 / 255.0f, 45 / 255.0f, 30 / 255.0f), 200, 300, true, "tropical_sunset2",
            "tropical_sunset2_postfx", 0.7f, new Color(180 / 255.0f, 130 / 255.0f, 95 / 255.0f),
            "LensFlare1", -1,
            true, 0.75f, 0.3f, 2.2f, "TR_Lut_Tropical_Sunset", "skyboxsunset_cubemap", new Color(62 / 255.0f, 62 / 255.0f, 62 / 255.0f, 250 / 255f),
            new Color(43 / 255.0f, 43 / 255.0f, 43 / 255.0f), new Color(98 / 255.0f, 49 / 255.0f, 34 / 255.0f), 50, 200
            )
        );

  

        list.Add(new LevelData(eLevel.CityNightTwilight, "CityNightTwilight", 0, new Color(179 / 255.0f, 137 / 255.0f, 95 / 255.0f), 0.8f, new Vector3(12, 183, 177),
            new Color(41 / 255.0f, 34 / 255.0f, 30 / 255.0f), 200, 350, true, "tropical_twilight", "tropical_twilight", 0.65f, new Color(127 / 255.0f, 99 / 255.0f, 83 / 255.0f),
            string.Empty, -1,
            true, 0.7f, 0.2f, 4f, "TR_Lut_Twilight", "Skybox_Twilight_Cubemap", new Color(47 / 255.0f, 31 / 255.0f, 27 / 255.0f, 243 / 255.0f),
            new Color(60 / 255.0f, 64 / 255.0f, 71 / 255.0f), new Color(66 / 255.0f, 52 / 255.0f, 51 / 255.0f), 50, 250)
        );

        list.Add(new LevelData(eLevel.CityNightOvercast, "CityNightOvercast", 0, new Color(174 / 255.0f, 174 / 255.0f, 174 / 255.0f), 0.6f, new Vector3(70, 70, 0),
            new Color(115 / 255.0f, 121 / 255.0f, 123 / 255.0f), -30, 170, true, "tropical_overcast", "tropical_overcast", 1f, new Color(75 / 255.0f, 80 / 255.0f, 81 / 255.0f),
            string.Empty, -1,
            true, 0.9f, 0.46f, 1f, "TR_Lut_TropicalOvercast", "skybox_storm_cubemap", new Color(9 / 255.0f, 9 / 255.0f, 9 / 255.0f, 224 / 255.0f),
            new Color(28 / 255.0f, 28 / 255.0f, 28 / 255.0f), new Color(122 / 255.0f, 127 / 255.0f, 129 / 255.0f), -30, 100
            )
        );

        list.Add(new LevelData(eLevel.CityNightAlgae, "CityNightAlgae", 0, new Color(255 / 255.0f, 249 / 255.0f, 208 / 255.0f), 0.6f, new Vector3(31, 140, 0),
            new Color(116 / 255.0f, 96 / 255.0f, 51 / 255.0f), -50, 250, true, "tropical_algae", "tropical_algae_postfx", 0.5f, new Color(220 / 255.0f, 190 / 255.0f, 137 / 255.0f),
            "LensFlare2", -1,
            false, 0.7f, 0.46f, 2f, "TR_Lut_Algae", "algae_2048_6sided", new Color(4 / 255.0f, 4 / 255.0f, 4 / 255.0f, 1),
            new Color(126/255.0f, 126/255.0f, 126/255.0f), new Color(140 / 255.0f, 140 / 255.0f, 82 / 255.0f), -30, 100
            )
        );

        // The finished list is published in one assignment after all the Add calls.
        datas = list;

    }

}
