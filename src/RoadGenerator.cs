/*
 * Sets up a play by choosing a level and applying its particles, post effect, water materials and
 * shadows. It then builds the road from a pool of inactive pieces. On each distance update it
 * places a new piece when the road's far end comes within ShowDistance. It returns pieces to the
 * pool once they are more than RemoveDistance behind. It can also forward the distance to
 * RoadCurve. PutBack shifts every piece when the world is moved, and Restart empties the road so
 * the next update starts again at z 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadGenerator : MonoBehaviour
{
    public static RoadGenerator Instance;

    public float ShowDistance = 200; // in meter
    public float RemoveDistance = 40; // in meter
    public bool curvingEnabled = false;

    public GameObject[] particles;
    public GameObject rainDrops;

    public Light directionalLight;
    public GameObject lensFlare;

    public RoadCurve roadCurve;

    private Road lastRoad;

    public Material[] waterMats;

    public LevelData levelData;

    public string[] roadTypesIsland_str;
    public string[] roadTypesCity_str;
    public string[] roadTypesCityNight_str;
    
    private List<Road> currentRoads = new List<Road>();
    private List<Road> inactiveRoads = new List<Road>();

    /// <summary>
    /// Number of copies of each road prefab in the pool.
    /// </summary>
    private int instances = 2;

    void Awake()
    {
        Instance = this;


        // Indexes of levels without and with the flashlight flag.
        List<int> levelsWithoutFlashlight = new List<int>();
        List<int> levelsWithFlashlight = new List<int>();

        for( int i = 0; i < LevelDatas.datas.Count; i++)
        {
            if (!LevelDatas.datas[i].NeedFlashLight)
            {
                levelsWithoutFlashlight.Add(i);
            }

            else
            {
                levelsWithFlashlight.Add(i);
            }
        }

        if(User.PlayCount < 3)
        {//first two plays are on easy level always
            // With fewer than three plays, the level comes only from indexes 0 to 2, so at least
            // three levels must exist.
            this.levelData = LevelDatas.datas[UnityEngine.Random.Range(0, 3)];
        }
        else
        {
            //%55 to have level without flashlight on every play
            if (UnityEngine.Random.value < 0.55)
            {
                this.levelData = LevelDatas.datas[levelsWithoutFlashlight[UnityEngine.Random.Range(0, levelsWithoutFlashlight.Count)]];
            }

            else
            {
                this.levelData = LevelDatas.datas[levelsWithFlashlight[UnityEngine.Random.Range(0, levelsWithFlashlight.Count)]];
            }
        }


        this.levelData.ApplyLevelData();

        foreach (var v in particles)
        {
            v.SetActive(false);
        }

        // A ParticleId of -1 means the level has no particle effect.
        if (levelData.ParticleId != -1)
        {
            particles[levelData.ParticleId].SetActive(true);
        }

        rainDrops.SetActive(levelData.ParticleId == 0);

        // The camera's RainDrop effect is kept only when shadows are on, the level is a storm, and
        // RainDrop.CanUse is true.
        if (!(User.Shadows == true && (levelData.LevelType == eLevel.CityNightStorm || levelData.LevelType == eLevel.TropicalStorm) && RainDrop.CanUse))
        {
            var _rainDrop = Camera.main.gameObject.GetComponent<RainDrop>();
            if (_rainDrop != null)
            {
                Destroy(_rainDrop);
            }
        }

        if (User.Shadows == false)
        {
            // The shadows setting also controls whether the post effect exists at all; when it
            // does, the bloom and colour lookup texture come from the level.
            Destroy(Camera.main.gameObject.GetComponent<ZZPostEffect>());
        }
        else
        {
            var _pe = Camera.main.gameObject.GetComponent<ZZPostEffect>();
            _pe.Bloom_Intensity = levelData.BloomIntensity;
            _pe.Bloom_BlurSize = levelData.BloomSize;
            _pe.Bloom_Threshold = levelData.BloomTreshold;

            _pe.ColorCorrection_LUT = Resources.Load<Texture2D>(levelData.LutTexture);
        }

        // These are shared material assets, so the changes reach every object that uses them.
        foreach (var v in waterMats)
        {
            v.SetTexture("_Cube2", Resources.Load<Cubemap>(levelData.WaterCubemap));
            v.SetColor("_Color", levelData.WaterColor);
            v.SetColor("_ReflectColor", levelData.WaterReflColor);
            v.SetFloat("_FogStart", levelData.WaterFogStart);
            v.SetFloat("_FogEnd", levelData.WaterFogEnd);
            v.SetColor("_FogColor", levelData.WaterFog);
        }

        
        #region prepare roads
        StartPool();
        #endregion
        
        #region assign directional light
        // Hard shadows are used only when the user setting and the level both ask for them.
        directionalLight.shadows = ((User.Shadows == true && levelData.NeedShadow == true) ? LightShadows.Hard : LightShadows.None);
        #endregion
    }

    /// <summary>
    /// Moves every piece, pooled ones included, back by dist on z, so placement from lastRoad still
    /// lines up after a shift.
    /// </summary>
    public void PutBack(float dist)
    {
        foreach (Road _r in currentRoads)
        {
            _r.transform.position = new Vector3(_r.transform.position.x, _r.transform.position.y, _r.transform.position.z - dist);
        }

        foreach (Road _r in inactiveRoads)
        {
            _r.transform.position = new Vector3(_r.transform.position.x, _r.transform.position.y, _r.transform.position.z - dist);
        }
    }

    // distance in meter
    public void OnDistanceTaken(float distance)
    {
        // At most one piece is added per call. For example, with the last piece at z 100 and a
        // length of 100, a distance of 150 gives 200 < 350, so a new piece goes at z 200.
        if (lastRoad == null || lastRoad.transform.position.z + lastRoad.length < distance + ShowDistance)
        {
            float posZ = 0;

            if (lastRoad != null)
            {
                posZ = lastRoad.transform.localPosition.z + lastRoad.length;
            }

            lastRoad = Spawn();
            lastRoad.transform.localPosition = new Vector3(0, 0, posZ);

            currentRoads.Add(lastRoad);
        }


        // Walks backwards so removing an entry doesn't skip the next one. A piece at z 0 with a
        // length of 100 is returned once the distance passes 140.
        for(int i = currentRoads.Count - 1; i >= 0; i--)
        {
            if(currentRoads[i].transform.position.z + currentRoads[i].length + RemoveDistance < distance)
            {
                Road road = currentRoads[i];
                currentRoads.Remove(road);
                DeSpawn(road);
            }
        }


        if (curvingEnabled && roadCurve != null)
        {
            roadCurve.SetDistanceTaken(distance);
        }
    }

    public void Pause(bool pause)
    {
        if (levelData.ParticleId >= 0)
        {
            particles[levelData.ParticleId].SetActive(pause);
        }
    }

    /// <summary>
    /// Returns every active piece to the pool. Clearing lastRoad makes the next update place a
    /// piece at z 0.
    /// </summary>
    public void Restart()
    {
        for (int i = currentRoads.Count - 1; i >= 0; i--)
        {
            DeSpawn(currentRoads[i]);
        }
        currentRoads.Clear();
        lastRoad = null;

        if (levelData.ParticleId >= 0)
        {
            particles[levelData.ParticleId].SetActive(true);
        }

    }

    private void StartPool()
    {
        string[] _types;
        // Picks the prefab set by matching text in the level type's enum name; any other type uses
        // the city set.
        if (levelData.LevelType.ToString().Contains("Tropical"))
        {
            _types = roadTypesIsland_str;
        }
        else if (levelData.LevelType.ToString().Contains("CityNight"))
        {
            _types = roadTypesCityNight_str;
        }
        else
        {
            _types = roadTypesCity_str;
        }

        for (int i = 0; i < instances; i++)
        {
            for (int j = 0; j <  _types.Length; j++)
            {
                // Prefabs are loaded from Resources by name, and each one must carry a Road
                // component.
                Road _road = Instantiate(Resources.Load<Road>(_types[j]));
                _road.gameObject.SetActive(false);
                _road.transform.parent = this.transform;
                inactiveRoads.Add(_road);
            }

        }
    }

    private Road Spawn()
    {
        // Takes a random inactive piece, so the pool must not be empty when this is called.
        Road _r = inactiveRoads[Random.Range(0, inactiveRoads.Count)];
        _r.gameObject.SetActive(true);
        inactiveRoads.Remove(_r);

        return _r;
    }

    private void DeSpawn(Road road)
    {
        road.gameObject.SetActive(false);
        inactiveRoads.Add(road);
    }
}
