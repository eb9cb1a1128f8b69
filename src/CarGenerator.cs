/*
 * Spawns and retires the traffic for one road direction as the bike advances. The caller passes
 * the bike's distance to OnDistanceTaken. That method places the next car once LastCarPos plus the
 * planned gap falls within ShowDistance, marks cars the bike passes as overtaken and raises
 * mission events, and returns cars to the CarPool once they are RemoveDistance behind. Gap sizes
 * come from MinD and MaxD, which shrink with distance travelled and with traffic jams. In
 * Multiplayer, Start builds a fixed list of virtual cars, and each becomes a real car when it
 * comes within view.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarGenerator : MonoBehaviour
{
    public List<Car> currentCars = new List<Car>();
    public CarPool pool;
    public bool Backward;
    public float ShowDistance = 200;
    public float RemoveDistance = 40;
    /// <summary>
    /// Most recently placed car; its z plus lastDistance gives the position of the next one.
    /// </summary>
    Car lastCar;
    /// <summary>
    /// Planned gap before the next car.
    /// </summary>
    float lastDistance;
    float lastCarPos;
    public static bool isTrafficJam = false;
    public bool pauseEmit = false;
    /// <summary>
    /// Static tuning values shared by every generator.
    /// </summary>
    public static float minDistanceBetweenCars = 70;
    public static float maxDistanceBetweenCars = 300;

    public static float minFollowingDistance = 20;
    public static float distanceToDoubleTraffic = 7000;
    /// <summary>
    /// Resuming removes the last placed car and clears the gap, so the next spawn starts from a
    /// fresh position ahead of the bike.
    /// </summary>
    public void PauseEmitCars(bool pause)
    {
        pauseEmit = pause;
        if (!pause)
        {
            if (lastCar != null)
            {
                for (int i = currentCars.Count - 1; i >= 0; i--)
                    if (currentCars[i] == lastCar)
                    {
                        DeSpawn(currentCars[i]);
                    }
                if (currentCars.Contains(lastCar))
                    currentCars.Remove(lastCar);
            }
            lastCar = null;
            lastDistance = 0;
        }
    }

    public float MinD
    {
        get
        {
            if (User.GameMode == eGameMode.Multiplayer)
                return 75;

            // disLevel reaches 0.5 at distance 7000 and is capped at 0.3. In a jam for this
            // direction it rises 2.5 times as fast, still capped at 0.3, but falls back to 0 past
            // 7000.
            float disLevel = (BikeController.Instance.GetDistance() / distanceToDoubleTraffic) * 0.5f;
            if ((Backward && GameLogic.Instance.isTrafficJamBackward) || (!Backward && GameLogic.Instance.isTrafficJam))
            {
                if (disLevel > 0.5f)
                    disLevel = 0;
                else
                    disLevel = Mathf.Min(disLevel * 2.5f, 0.3f);
            }
            else
            {
                disLevel = Mathf.Min(disLevel, 0.3f);
            }


            // Example: bike maxSpeed 85 gives 70 + 20 * 3.5 = 140. At distance 2800, disLevel is
            // 0.2, so the result is 112, or 156.8 for a backward generator.
            float kmhLevel = BikeController.Instance.maxSpeed - 65;
            float defMinDis = minDistanceBetweenCars + kmhLevel * 3.5f;
            if (Backward)
                defMinDis *= 1.4f;
            defMinDis *= (1.0f - disLevel);
            return defMinDis;
        }
    }
    public float MaxD
    {
        get
        {
            if (User.GameMode == eGameMode.Multiplayer)
                return 200;
            // Same scheme as MinD, but with a 0.7 cap and triple rate in a jam; in Police mode a
            // jam never drops back to 0.
            float disLevel = (BikeController.Instance.GetDistance() / distanceToDoubleTraffic) * 0.5f;
            if ((Backward && GameLogic.Instance.isTrafficJamBackward) || (!Backward && GameLogic.Instance.isTrafficJam))
            {
                if (disLevel > 0.5f && User.GameMode != eGameMode.Police)
                    disLevel = 0;
                else
                    disLevel = Mathf.Min(disLevel * 3, 0.7f);
            }
            else
            {
                disLevel = Mathf.Min(disLevel, 0.7f);
            }

            // Example: maxSpeed 85 and distance 2800 give (300 + 70) * 0.8 = 296.
            float kmhLevel = BikeController.Instance.maxSpeed - 65;

            float defMaxDis = maxDistanceBetweenCars + kmhLevel * 3.5f;

            if (Backward)
                defMaxDis *= 1.4f;
            defMaxDis *= (1.0f - disLevel);
            return defMaxDis;
        }
    }

    void Awake()
    {
        // In Reverse mode the generator on the negative-x side runs backward traffic; every other
        // case runs forward traffic.
        if (User.GameMode == eGameMode.Reverse)
            if (transform.position.x < 0)
            {
                Backward = true;
            }
            else
            {
                Backward = false;
            }
        else
            Backward = false;
    }



    // Use this for initialization
    void Start()
    {
        // Backward traffic measures its first gap from -200.
        lastCarPos = Backward ? -200 : 0;
        if (User.GameMode == eGameMode.Multiplayer)
        {
            // Virtual cars are laid out up to 5000 using the Multiplayer gaps of 75–200, the first
            // gap 75 larger, each with a speed drawn from 28 to 30.
            lastDistance = GameLogic.Instance.zzRandom.Range(MinD, MaxD)+75;
            float pos = 0;
            carDummies = new List<CarDummy>();
            while(pos<5000)
            {
                pos += lastDistance;
                CarDummy dum = new CarDummy();
                dum.pos = pos;
                dum.speed = GameLogic.Instance.zzRandom.Range(28, 30);
                carDummies.Add(dum);
                lastDistance = GameLogic.Instance.zzRandom.Range(MinD, MaxD);
            }
        }
    }


    List<CarDummy> carDummies;
    class CarDummy
    {
        public float pos;
        public float speed;
    }


    /// <summary>
    /// Zero means no car is placed yet; outside Multiplayer this is the last car's world z.
    /// </summary>
    float LastCarPos
    {
        get
        {
            if (User.GameMode == eGameMode.Multiplayer)
            {
                return lastCarPos;
            }
            else
                return lastCar != null ? lastCar.transform.position.z : 0;
        }
    }

    void SpawnNewCar(float distance)
    {
        float pos = 0;
        // With no last car, the first one goes a random gap plus 200 ahead. Any position closer
        // than 190 ahead of the bike is replaced by a random gap plus 190.
        if (LastCarPos == 0)
        {
            pos = distance + GameLogic.Instance.zzRandom.Range(MinD, MaxD) + 200;
        }
        else
        {
            pos = LastCarPos + lastDistance;
        }
        if (pos < distance + 190)
        {
            pos = distance + GameLogic.Instance.zzRandom.Range(MinD, MaxD) + 190;
        }
        lastCar = Spawn();
        // An empty pool leaves lastCar null, so the next call takes the no-car branch.
        if (lastCar == null)
            return;
        lastCar.isBackward = Backward;
        lastCar.transform.parent = transform;
        lastCar.transform.localPosition = new Vector3(0, 0, pos);
        lastCar.transform.localEulerAngles = new Vector3(0, Backward ? 180 : 0, 0);
        lastCar.InitMission();
        lastCarPos = pos;

        // Next gap: 85% chance of a random value between MinD and MaxD, 10% a tight 30 units, 5%
        // twice MaxD.
        float spawnRandom = GameLogic.Instance.zzRandom.Value();
        if (spawnRandom < 0.85f)
        {
            lastDistance = GameLogic.Instance.zzRandom.Range(MinD, MaxD);
        }
        else if (spawnRandom < 0.95)
        {
            lastDistance = 30;
        }
        else
        {
            lastDistance = (MaxD * 2);
        }
        currentCars.Add(lastCar);
        // A car spawned within 10 units in z of another active car gets that car's speed + 5,
        // capped at its own maxSpeed.
        foreach (Car c in pool.GetActiveCars())
        {
            if (c != lastCar)
            {
                if (Mathf.Abs(c.transform.position.z - lastCar.transform.position.z) < 10)
                {
                    lastCar.currentSpeed = Mathf.Min(lastCar.maxSpeed, c.currentSpeed + 5);
                }
            }
        }
    }

    /// <summary>
    /// Places a virtual car at its stored position and speed, with no gap logic.
    /// </summary>
    void SpawnNewCarMultiplayer(CarDummy carDummy)
    {
        float pos = 0;
        pos = carDummy.pos;

        lastCar = Spawn();
        if (lastCar == null)
            return;
        lastCar.isBackward = Backward;
        lastCar.transform.parent = transform;
        lastCar.transform.localPosition = new Vector3(0, 0, pos);
        lastCar.transform.localEulerAngles = new Vector3(0, Backward ? 180 : 0, 0);
        lastCar.InitMission();
        lastCar.currentSpeed = carDummy.speed;
        lastCarPos = pos;

        currentCars.Add(lastCar);
    }

    public void OnDistanceTaken(float distance)
    {
        if(User.GameMode == eGameMode.Multiplayer)
        {
            // Virtual cars advance at their own speed. One that is less than 25 ahead of the
            // previous entry gets that entry's speed + 1 so it pulls away. Stepping i back after
            // removing a spawned entry keeps the next entry from being skipped.
            for (int i = 0; i < carDummies.Count; i++)
            {
                CarDummy dum = carDummies[i];
                dum.pos += dum.speed * Time.deltaTime;
                if (i > 0 && dum.pos < carDummies[i - 1].pos + 25)
                {
                    dum.speed = carDummies[i - 1].speed + 1;
                }
                if (dum.pos <= distance + ShowDistance)
                {
                    SpawnNewCarMultiplayer(dum);
                    carDummies.RemoveAt(i);
                    i--;
                }
            }
            // Real cars whose carAhead is within 25 units push that car to their speed + 1.
            foreach (Car car in pool.GetActiveCars())
            {
                if (car.carAhead != null)
                    if (car.carAhead.transform.position.z < car.transform.position.z + 25)
                    {
                        car.carAhead.currentSpeed = car.currentSpeed + 1;
                    }
            }
        }
        else
        if (!pauseEmit)
            if (LastCarPos + lastDistance <= distance + ShowDistance)
            {
                // At most one car is placed per call, so a large jump in distance fills in over
                // the following calls.
                SpawnNewCar(distance);
            }

        // Walks backward so RemoveAt does not shift entries not yet visited.
        for (int i = currentCars.Count-1; i >= 0; i--)
        {
            // Once a car is 5 units behind the bike it counts as overtaken exactly once and slows
            // to 10. For forward traffic this raises the generic event plus one event for its type
            // and one for its color.
            if (currentCars[i].transform.position.z+5 < distance && !currentCars[i].wasOverTaken)
            {
                currentCars[i].wasOverTaken = true;
                currentCars[i].currentSpeed = 10;

                if (!Backward)
                {
                    MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeCars);
                    switch (currentCars[i].carType)
                    {
                        case eCarType.ambulance:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeAmbulance);
                            break;
                        case eCarType.bus:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeBus);
                            break;
                        case eCarType.firetruck:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeFireTruck);
                            break;
                        case eCarType.policecar:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakePolice);
                            break;
                        case eCarType.sportcar:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeSportcar);
                            break;
                        case eCarType.taxi:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeTaxi);
                            break;
                    }

                    switch (currentCars[i].carColor)
                    {
                        case eCarColor.red:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeRedCars);
                            break;
                        case eCarColor.grey:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeGreyCars);
                            break;
                        case eCarColor.white:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeWhiteCars);
                            break;
                        case eCarColor.blue:
                            MissionSystem.OnEvent(MissionSystem.Mission.eType.overTakeBlueCars);
                            break;
                    }
                }
            }

            // Cars that fall RemoveDistance (40 by default) behind the bike go back to the pool.
            if (currentCars[i].transform.position.z + RemoveDistance < distance)
            {
                Car c = currentCars[i];
                currentCars.RemoveAt(i);
                DeSpawn(c);
            }
        }
    }

    Car Spawn()
    {
        return pool.Spawn();
    }

    void DeSpawn(Car car)
    {
        pool.DeSpawn(car);
    }

    /// <summary>
    /// Passes the pause state to every car this generator placed.
    /// </summary>
    public void Pause(bool pause)
    {
        isPaused = pause;
        foreach (Car car in currentCars)
            car.Pause(pause);
    }

    bool isPaused = false;
    /// <summary>
    /// Returns all cars to the pool and resets placement so the next spawn uses the no-car branch,
    /// then unpauses the cars.
    /// </summary>
    public void Restart()
    {
        for (int i = currentCars.Count - 1; i >= 0; i--)
            DeSpawn(currentCars[i]);
        currentCars.Clear();
        lastDistance = 0;
        lastCarPos = 0;
        lastCar = null;
        Pause(false);
    }
}
