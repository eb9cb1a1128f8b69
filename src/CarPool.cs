/*
 * Keeps a fixed set of car instances and moves them between an inactive and an active list, so
 * traffic is reused rather than created at run time. StartPool, run from Awake, makes two hidden
 * copies of each prefab, or five of police cars in Police mode. Spawn picks an inactive car,
 * reinitializes it and marks it active; DeSpawn hides it and returns it. In Police mode a counter
 * spaces police cars by a density taken from BalanceTheGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarPool : MonoBehaviour
{
    public Car[] carTypes;
    private List<Car> activeCars = new List<Car>();
    private List<Car> inactiveCars = new List<Car>();
    private int instances = 2;

    public List<Car> GetActiveCars()
    {
        return activeCars;
    }

    void Awake()
    {
        StartPool();
        if (User.GameMode == eGameMode.Police)
            SetSiren(true);
    }

    /// <summary>
    /// In Police mode every car's siren is switched on, whatever value on has.
    /// </summary>
    public void SetSiren(bool on)
    {
        if (User.GameMode == eGameMode.Police)
        {
            foreach (Car c in activeCars)
                c.SetSiren(true);
            foreach (Car c in inactiveCars)
                c.SetSiren(true);
        }
        else
        {
            foreach (Car c in activeCars)
                c.SetSiren(on);
            foreach (Car c in inactiveCars)
                c.SetSiren(on);
        }
    }

    /// <summary>
    /// Shifts every car, active or inactive, back by dist along world z.
    /// </summary>
    public void PutBack(float dist)
    {
        foreach (Car c in activeCars)
        {
            c.transform.position = new Vector3(c.transform.position.x,c.transform.position.y,c.transform.position.z-dist);
        }
        foreach (Car c in inactiveCars)
        {
            c.transform.position = new Vector3(c.transform.position.x, c.transform.position.y, c.transform.position.z - dist);
        }
    }
    /// <summary>
    /// Counts Police-mode spawns to decide when the next police car is due.
    /// </summary>
    int cop = 0;
    /// <summary>
    /// Runs after Awake has filled the pool, so every car already has its arrow when missions are
    /// set.
    /// </summary>
    void Start()
    {
        foreach (Car car in activeCars)
        {
            car.CreateArrow();
        }
        foreach (Car car in inactiveCars)
        {
            car.CreateArrow();
        }
    }

    public void InitMission()
    {
        foreach (Car c in activeCars)
            c.InitMission();
    }

    public void StartPool()
    {
        int copies = instances;
        for (int j = 0; j < carTypes.Length; j++)
        {
            if (User.GameMode == eGameMode.Police)
                if (carTypes[j].carType== eCarType.policecar)
                        copies = 5;
                else
                    copies = instances;
            for (int ii = 0; ii < copies; ii++)
            {
                Car inst = Instantiate(carTypes[j]);
                inst.gameObject.SetActive(false);
                inst.transform.parent = transform;
                inactiveCars.Add(inst);
            }
        }
    }

    public Car Spawn()
    {
        Car car = null;
        if (User.GameMode == eGameMode.Police)
        {
            if (inactiveCars.Count == 0)
                return null;
            // Example with density 3: counts 0, 3 and 6 take the first inactive police car, the
            // others a random car. If no police car is free the count stays the same, so the next
            // spawn tries again.
            if (cop % BalanceTheGame.policeDensity[Mathf.Min(BalanceTheGame.policeDensity.Count - 1, GameLogic.GetPoliceLevel)] == 0)
            {
                Car current = null;
                foreach (Car c in inactiveCars)
                    if (c.carType== eCarType.policecar)
                    {
                        current = c;
                        break;
                    }
                if (current != null)
                {
                    car = current;
                    cop++;
                }
                else
                    car = inactiveCars[(int)GameLogic.Instance.zzRandom.Range(0, inactiveCars.Count)];
            }
            else
            {

                car = inactiveCars[(int)GameLogic.Instance.zzRandom.Range(0, inactiveCars.Count)];
                cop++;
            }
        }
        else
        {
            if (inactiveCars.Count == 0)
                return null;
            car = inactiveCars[(int)GameLogic.Instance.zzRandom.Range(0, inactiveCars.Count)];
        }
        // The car is activated and reinitialized before the list swap, and its lights follow the
        // level's NeedFlashLight.
        car.gameObject.SetActive(true);
        car.ReInit();
        car.SwitchLights(RoadGenerator.Instance.levelData.NeedFlashLight);
        inactiveCars.Remove(car);
        activeCars.Add(car);
        return car;
    }

    public void DeSpawnAll()
    {
        
        for (int i = activeCars.Count - 1; i >= 0; i--)
            DeSpawn(activeCars[i]);
    }

    /// <summary>
    /// Hides the car and moves it from the active list to the inactive list.
    /// </summary>
    public void DeSpawn(Car car)
    {
        if (car != null)
        if (this != null)
        {
            if (car.gameObject != null)
                car.gameObject.SetActive(false);
            if (inactiveCars != null)
                inactiveCars.Add(car);
            if (activeCars.Contains(car))
                activeCars.Remove(car);
        }
    }
}
