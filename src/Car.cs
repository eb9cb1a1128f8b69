/*
 * Drives one pooled traffic car. Each frame it moves the car forward at currentSpeed, spins its
 * wheels, shows or hides its mission arrow, and keeps it from driving through slower cars ahead by
 * trading speed with them. The neighbour checks scan the pool's active car list, reached through
 * BikeController, and compare world positions within a 15-unit band along z. In Police game mode,
 * police cars also steer sideways toward the bike with a per-car aggressivity and periodic
 * weaving. ReInit, run by the pool on spawn, picks a random speed; InitMission then checks the
 * level's unfinished missions to decide whether the car needs an arrow.
 */
using System.Collections.Generic;
using UnityEngine;

public class Car : MonoBehaviour
{
    public GameObject[] flares;
    public GameObject nearmiss;
    public eCarColor carColor;
    public eCarType carType;
    public float minSpeed = 15;
    public float maxSpeed = 30;
    public bool isBackward;
    public float randomX = 0.4f;
    public bool wasOverTaken;
    public GameObject siren;
    public Transform[] wheels;
    public void SetSiren(bool on)
    {
        if (siren != null)
            siren.SetActive(on);
    }
    public void SwitchLights(bool on)
    {
        foreach (GameObject flare in flares)
            flare.SetActive(on);
    }
    /// <summary>
    /// Distance window from the last matching mission that has a maxDistance (x is its start, y its
    /// end). y stays 0 when no window applies, and that turns off the range test in Update.
    /// </summary>
    Vector2 range = Vector2.zero;
    /// <summary>
    /// Scratch positions reused by the three neighbour checks; they carry no meaning between calls.
    /// </summary>
    Vector3 moveLeftPosCar = Vector3.zero;
    Vector3 moveLeftPosActual = Vector3.zero;
    bool retCanMoveForward = true;
    Vector3 moveForwardPosCar = Vector3.zero;
    Vector3 moveForwardPosActual = Vector3.zero;
    Vector3 moveRightPosCar = Vector3.zero;
    Vector3 moveRightPosActual = Vector3.zero;
    /// <summary>
    /// Set by InitMission when some unfinished mission targets this car; Update only manages the
    /// arrow while this is true.
    /// </summary>
    bool needArrow = false;
    public float currentSpeed;
    bool isPaused = false;
    /// <summary>
    /// Accumulated wheel spin in degrees; it grows by 1200 per second and is never wrapped.
    /// </summary>
    float wheelX = 0;

    Transform Arrow;
    /// <summary>
    /// Creates the arrow once, as a child at the car's origin. Later calls return at once, so the
    /// pool's Start, Update and InitMission can all call it.
    /// </summary>
    public void CreateArrow()
    {
        if (Arrow != null)
            return;
        Arrow = Instantiate(Game.Instance.Arrow);
        Arrow.parent = transform;
        Arrow.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Per-car factor in 0.5–1.3 that multiplies the level aggressivity from BalanceTheGame.
    /// </summary>
    float thisPoliceCarAgressivity;
    /// <summary>
    /// Seconds until the next weave; the value goes negative while the car is weaving.
    /// </summary>
    float nextPoliceCarSlalomTime;
    Transform _transform;
    void Awake()
    {
        _transform = transform;
    }
    void Start()
    {
        if (nearmiss != null)
        {
            BoxCollider col = GetComponent<BoxCollider>();
            BoxCollider colnear = nearmiss.GetComponent<BoxCollider>();
            // The near-miss trigger shares the car box's center and is 1.6 wider and 1.35 longer;
            // a 2 x 4.5 car box gives a 3.6 x 5.85 trigger.
            colnear.center = col.center;
            colnear.size = new Vector3(col.size.x + 1.6f, col.size.y, col.size.z + 1.35f);
        }
        thisPoliceCarAgressivity = GameLogic.Instance.zzRandom.Range(0.5f, 1.3f);
        nextPoliceCarSlalomTime = GameLogic.Instance.zzRandom.Range(0, 10.0f);
    }

    float policeAngle;

    void PoliceAI()
    {
        // Lateral steer direction is -1, 0 or +1 toward the bike, with a 1.7-unit dead zone so the
        // car stops correcting once it is roughly aligned.
        float d = BikeController.Instance.transform.position.x - this._transform.position.x;
        if (Mathf.Abs(d) > 1.7f)
        {
            if (d > 0)
                d = 1;
            else
                d = -1;
        }
        else
        {
            d = 0;
        }
        bool l = CanMoveLeft();
        bool r = CanMoveRight();
        // If the side the car wants to move to is blocked by a nearby car, steering toward it is
        // cancelled.
        if (d < 0 && !l)
            d = 0;
        else if (d > 0 && !r)
            d = 0;

        // The police level index is clamped to the table's last entry, so levels past the table
        // reuse the hardest value. Example: a table value of 1.0 and a car factor of 1.2 give d =
        // ±1.2.
        float aggresivity = BalanceTheGame.policeAggresivity[Mathf.Min(BalanceTheGame.policeAggresivity.Count - 1, GameLogic.GetPoliceLevel)] * thisPoliceCarAgressivity;
        d *= aggresivity;

        // When the countdown passes zero, the car weaves for three seconds, until -3. It weaves
        // only with both sides free and within 5 units of x = 0, then waits 5–15 s again.
        nextPoliceCarSlalomTime -= Time.deltaTime;
        if (nextPoliceCarSlalomTime < 0)
        {
            if (l && r)
            {
                if (Mathf.Abs(transform.position.x) < 5)
                    d += (Mathf.Sin(nextPoliceCarSlalomTime * Mathf.PI * 1.57f * aggresivity) * 1.5f)*aggresivity;
            }

            if (nextPoliceCarSlalomTime < -3)
            {
                nextPoliceCarSlalomTime = GameLogic.Instance.zzRandom.Range(5, 15.0f);
            }
        }

        // Yaw eases toward d * 2.5 degrees, closing 15 times the gap per second, and the car
        // slides sideways at 2 * d units per second. With d = 1.2 that is 2.4 units/s and a
        // 3-degree target.
        policeAngle += Util.AngleDiff(policeAngle, d * 2.5f) * Time.deltaTime * 15.0f;
        _transform.position = new Vector3(_transform.position.x + d * Time.deltaTime * 2.0f, _transform.position.y, _transform.position.z);
        _transform.eulerAngles = new Vector3(0, policeAngle, 0);
    }
    /// <summary>
    /// Blocked when any other active car lies within 15 units along z and less than 5 units to the
    /// left in world x.
    /// </summary>
    bool CanMoveLeft()
    {
        bool retCanMoveLeft = true;
        CarPool pool = BikeController.Instance.GetCarPool();
        List<Car> activeCars = pool.GetActiveCars();
        moveLeftPosActual = _transform.position;
        foreach (Car car in activeCars)
        {
            if (car == this)
                continue;
            moveLeftPosCar = car._transform.position;
            if (Mathf.Abs(moveLeftPosCar.z - moveLeftPosActual.z) < 15)
                if (moveLeftPosCar.x < moveLeftPosActual.x && moveLeftPosCar.x - moveLeftPosActual.x > -5)
                {
                    retCanMoveLeft = false;
                    break;
                }
        }
        return retCanMoveLeft;
    }
    public Car carAhead;
    /// <summary>
    /// Blocked by another active car up to 15 units ahead in z and within 4 units in x, unless that
    /// car is faster. carAhead keeps the last such car checked, faster ones included, so it is
    /// always set when this returns false.
    /// </summary>
    bool CanMoveForward()
    {
        retCanMoveForward = true;
        CarPool pool = BikeController.Instance.GetCarPool();
        List<Car> activeCars = pool.GetActiveCars();
        moveForwardPosActual = _transform.position;
        foreach (Car car in activeCars)
        {
            if (car == this)
                continue;
            moveForwardPosCar = car._transform.position;
            if (moveForwardPosCar.z > moveForwardPosActual.z)
                if (moveForwardPosCar.z - moveForwardPosActual.z < 15)
                    if (Mathf.Abs(moveForwardPosCar.x - moveForwardPosActual.x) < 4)
                {
                    carAhead = car;

                    if (carAhead.currentSpeed > currentSpeed)
                        continue;

                    retCanMoveForward = false;
                    break;
                }
        }
        return retCanMoveForward;
    }
    /// <summary>
    /// Mirror of CanMoveLeft for cars less than 5 units to the right.
    /// </summary>
    bool CanMoveRight()
    {
        bool retCanMoveRight = true;
        CarPool pool = BikeController.Instance.GetCarPool();
        List<Car> activeCars = pool.GetActiveCars();
        moveRightPosActual = _transform.position;
        foreach (Car car in activeCars)
        {
            if (car == this)
                continue;
            moveRightPosCar = car._transform.position;
            if (Mathf.Abs(moveRightPosCar.z - moveRightPosActual.z) < 15)
                if (moveRightPosCar.x > moveRightPosActual.x && moveRightPosCar.x - moveRightPosActual.x < 5)
                {
                    retCanMoveRight = false;
                    break;
                }
        }
        return retCanMoveRight;
    }

    // Update is called once per frame
    void Update()
    {

        if (isPaused)
            return;
        // Police steering runs before the forward move, so both apply in the same frame.
        if (User.GameMode == eGameMode.Police)
            if (this.carType == eCarType.policecar)
            {
                PoliceAI();
            }
        // Moves along the car's own forward axis, so cars turned 180 degrees by a backward
        // generator drive toward negative z.
        _transform.localPosition += _transform.forward * currentSpeed * Time.deltaTime;

        wheelX += 1200 * Time.deltaTime;
        foreach (Transform wheel in wheels)
            wheel.localEulerAngles = new Vector3(wheelX, 0, 0);



        // The arrow shows only while the car's z plus the bike's PlusDistance lies inside the
        // mission window. When range.y is 0, the arrow keeps the state InitMission gave it.
        if (needArrow && range.y > 0)
        {
            if (Arrow == null)
                CreateArrow();

            bool state = (_transform.position.z + BikeController.Instance.PlusDistance > range.x) && (_transform.position.z + BikeController.Instance.PlusDistance < range.y);
            if (Arrow.gameObject.activeSelf != state)
                Arrow.gameObject.SetActive(state);
        }
        // Speed trade with the blocking car ahead, skipped in Multiplayer. If that car is free
        // itself and this speed + 5 stays within this car's maxSpeed, it is pushed to this speed +
        // 5; otherwise this car drops to its speed - 5. Example: this 20, ahead 18, maxSpeed 30
        // makes the car ahead 25; with maxSpeed 24 this car drops to 13.
        if (!CanMoveForward())
        {
            if (User.GameMode != eGameMode.Multiplayer)
            {
                if (carAhead.CanMoveForward() && carAhead.currentSpeed + 5 <= maxSpeed)
                {
                    carAhead.currentSpeed = currentSpeed + 5;
                }
                else
                {
                    currentSpeed = carAhead.currentSpeed - 5;
                }
            }
        }
    }

    public void Pause(bool pause)
    {
        isPaused = pause;
    }

    /// <summary>
    /// Called by the pool on every spawn. It re-enables the near-miss trigger and clears the
    /// overtaken flag so a reused car counts again.
    /// </summary>
    public void ReInit()
    {
        nearmiss.SetActive(true);
        isPaused = false;
        wasOverTaken = false;
        currentSpeed = GameLogic.Instance.zzRandom.Range(minSpeed, maxSpeed);
        if (User.GameMode == eGameMode.Police)
            if (this.carType == eCarType.policecar)
            {
                // Police cars in Police mode get 1–2 times the speed, so a 15–30 range can reach
                // 60.
                currentSpeed *= GameLogic.Instance.zzRandom.Range(1.0f, 2.0f);
            }
    }

    /// <summary>
    /// Mission types not listed in the switch are skipped. Overtake missions match only
    /// forward-moving cars, and isOnlyOpposingLane missions match only backward-moving ones.
    /// </summary>
    public void InitMission()
    {
        needArrow = false;
        range = Vector2.zero;
        if (User.GameMode != eGameMode.Multiplayer)
        {
            MissionSystem.Level level = MissionSystem.GetActualLevel();
            for (int i = 0; i < level.missions.Count; i++)
            {
                MissionSystem.Mission mission = level.missions[i];
                if (MissionSystem.IsMissionFinished(i))
                    continue;

                bool need = false;
                switch (mission.type)
                {
                    case MissionSystem.Mission.eType.overTakeAmbulance:
                        if (!this.isBackward && this.carType == eCarType.ambulance)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissAmbulance:
                        if (this.carType == eCarType.ambulance)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeBlueCars:
                        if (!this.isBackward && this.carColor == eCarColor.blue)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissBlueCars:
                        if (this.carColor == eCarColor.blue)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeBus:
                        if (!this.isBackward && this.carType == eCarType.bus)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissBus:
                        if (this.carType == eCarType.bus)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeFireTruck:
                        if (!this.isBackward && this.carType == eCarType.firetruck)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissFireTruck:
                        if (this.carType == eCarType.firetruck)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeGreyCars:
                        if (!this.isBackward && this.carColor == eCarColor.grey)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissGreyCars:
                        if (this.carColor == eCarColor.grey)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakePolice:
                        if (!this.isBackward && this.carType == eCarType.policecar)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissPolice:
                        if (this.carType == eCarType.policecar)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeRedCars:
                        if (!this.isBackward && this.carColor == eCarColor.red)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissRedCars:
                        if (this.carColor == eCarColor.red)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeSportcar:
                        if (!this.isBackward && this.carType == eCarType.sportcar)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissSportcar:
                        if (this.carType == eCarType.sportcar)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeTaxi:
                        if (!this.isBackward && this.carType == eCarType.taxi)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissTaxi:
                        if (this.carType == eCarType.taxi)
                            need = true;
                        break;

                    case MissionSystem.Mission.eType.overTakeWhiteCars:
                        if (!this.isBackward && this.carColor == eCarColor.white)
                            need = true;
                        break;
                    case MissionSystem.Mission.eType.nearMissWhiteCars:
                        if (this.carColor == eCarColor.white)
                            need = true;
                        break;
                    default:
                        continue;
                }

                if (mission.isOnlyOpposingLane && !isBackward)
                {
                    need = false;
                }
                if (mission.isPoliceChase && User.GameMode != eGameMode.Police)
                    need = false;
                if (need)
                    needArrow = true;

                // A distance-limited mission stores its window and keeps the arrow only if the car
                // is already inside it; a later limited match overwrites range.
                if (need && mission.maxDistance > 0)
                {
                    range.x = mission.minDistance;
                    range.y = mission.maxDistance;
                    if (needArrow)
                        needArrow = (_transform.position.z + BikeController.Instance.PlusDistance > range.x) && (_transform.position.z + BikeController.Instance.PlusDistance < range.y);
                }
            }
        }
        // After this the arrow always exists and its state follows needArrow, so Multiplayer cars
        // end with it hidden.
        if (Arrow == null)
            CreateArrow();
        Arrow.gameObject.SetActive(needArrow);
    }
}
