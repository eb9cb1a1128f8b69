using System.Collections.Generic;
using UnityEngine;

public class CarPool : MonoBehaviour
{
    public Car[] carTypes;
    private List<Car> activedCars = new List<Car>();
    private List<Car> deactivedCars = new List<Car>();
    private int instances = 2;

    public List<Car> GetActiveCars()
    {
        return activedCars;
    }

    void Awake()
    {
        StartPool();
        if (User.GameMode == eGameMode.Police)
            SetSiren(true);
    }

    public void SetSiren(bool on)
    {
        if (User.GameMode == eGameMode.Police)
        {
            foreach (Car c in activedCars)
                c.SetSiren(true);
            foreach (Car c in deactivedCars)
                c.SetSiren(true);
        }
        else
        {
            foreach (Car c in activedCars)
                c.SetSiren(on);
            foreach (Car c in deactivedCars)
                c.SetSiren(on);
        }
    }

    public void PutBack(float dist)
    {
        foreach (Car c in activedCars)
        {
            c.transform.position = new Vector3(c.transform.position.x,c.transform.position.y,c.transform.position.z-dist);
        }
        foreach (Car c in deactivedCars)
        {
            c.transform.position = new Vector3(c.transform.position.x, c.transform.position.y, c.transform.position.z - dist);
        }
    }
    int cop = 0;
    void Start()
    {
        foreach (Car car in activedCars)
        {
            car.CreateArrow();
        }
        foreach (Car car in deactivedCars)
        {
            car.CreateArrow();
        }
    }

    public void InitMission()
    {
        foreach (Car c in activedCars)
            c.InitMission();
    }

    public void StartPool()
    {
        int i = instances;
        for (int j = 0; j < carTypes.Length; j++)
        {
            if (User.GameMode == eGameMode.Police)
                if (carTypes[j].carType== eCarType.policecar)
                        i = 5;
                else
                    i = 2;
            for (int ii = 0; ii < i; ii++)
            {
                Car inst = Instantiate(carTypes[j]) as Car;
                inst.gameObject.SetActive(false);
                inst.transform.parent = transform;
                deactivedCars.Add(inst);
            }
        }
    }

    public Car Spawn()
    {
        Car car = null;
        if (User.GameMode == eGameMode.Police)
        {
            if (deactivedCars.Count == 0)
                return null;
            if (cop % BalanceTheGame.policeDensity[Mathf.Min(BalanceTheGame.policeDensity.Count - 1, GameLogic.GetPoliceLevel)] == 0)
            {
                Car current = null;
                foreach (Car c in deactivedCars)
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
                    car = deactivedCars[(int)GameLogic.Instance.zzRandom.Range(0, deactivedCars.Count)];
            }
            else
            {

                car = deactivedCars[(int)GameLogic.Instance.zzRandom.Range(0, deactivedCars.Count)];
                cop++;
            }
        }
        else
        {
            if (deactivedCars.Count == 0)
                return null;
            car = deactivedCars[(int)GameLogic.Instance.zzRandom.Range(0, deactivedCars.Count)];
        }
        car.gameObject.SetActive(true);
        car.ReInit();
        car.SwitchLights(RoadGenerator.Instance.levelData.NeedFlashLight);
        deactivedCars.Remove(car);
        activedCars.Add(car);
        return car;
    }

    public void DeSpawnAll()
    {
        
        for (int i = activedCars.Count - 1; i >= 0; i--)
            DeSpawn(activedCars[i]);
    }

    public void DeSpawn(Car car)
    {
        if (car != null)
        if (this != null)
        {
            if (car.gameObject != null)
                car.gameObject.SetActive(false);
            if (deactivedCars != null)
                deactivedCars.Add(car);
            if (activedCars.Contains(car))
                activedCars.Remove(car);
        }
    }
}
