/*
 * Drives the player's bike every frame. Input flags are set by outside code or by the tilt and
 * keyboard readers. UpdateControl turns them into speed and sideways motion, bike lean, wheelie,
 * camera offset and engine pitch, and clears them again. Update then reports the new distance to
 * the road, barrier and car generators and to GameLogic. Start must build the bike before the
 * camera and sound setup, because both read values from the spawned prefab. Outside multiplayer
 * the whole world is shifted back every 1000 units, and PlusDistance keeps the total. In
 * multiplayer the path is sampled into a ghost record, which is saved at the z 5000 finish.
 * Crashes are handled by CrashMultiplayer in multiplayer and by GameLogic.OnDie and Die in other
 * modes.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using EZCameraShake;

public class BikeController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the controller wakes and after
    /// it is destroyed.
    /// </summary>
    public static BikeController Instance;
    /// <summary>
    /// Filled in Start. GetCarPool, InitMissions and PutBack all use element 0, so at least one
    /// CarGenerator must exist in the scene.
    /// </summary>
    private CarGenerator[] carGenerators;
    private bool isPaused;
    /// <summary>
    /// Set by Die. Update still runs the distance shift while this is set, but skips control, sound
    /// and reporting until Revive clears it.
    /// </summary>
    private bool isDied;
    private bool isNitro;
    private bool isFinished;
    /// <summary>
    /// While set, MoveBike does nothing and CrashMultiplayer ignores new crashes.
    /// </summary>
    private bool isCrashed;
    /// <summary>
    /// Stays 0 until the first multiplayer crash recovery ends. CrashMultiplayer treats 0 as "no
    /// earlier crash".
    /// </summary>
    private float lastCrashTime;
    /// <summary>
    /// Seconds between recorded ghost samples, so 0.25 gives four samples per second.
    /// </summary>
    public static readonly float recordTime = 0.25f;

    // PLAY MECHANICS
    private float  roadWidth = 18.5f;
    /// <summary>
    /// Magnitude of the steer, mostly in 0..1. The side comes from turnLeft or turnRight.
    /// </summary>
    public float turning = 1;
    /// <summary>
    /// Taken from the bike's Handling table for its handling upgrade level. It scales sideways
    /// speed in MoveBike.
    /// </summary>
    private float steering = 1;
    [HideInInspector]
    public float maxSpeed = 10;
    private float animSpeed = 5;
    /// <summary>
    /// Start countdown in seconds. Tilt input is read only below 1, speed changes only at 1 or
    /// below, and lean is held at zero while it is above 0. Revive sets it back to 4.
    /// </summary>
    public float counter = 4;

    // INPUTS
    // Tilt
    public bool turnRight = false;
    /// <summary>
    /// Both turn flags, like the other input flags, last one frame: UpdateControl clears them after
    /// use.
    /// </summary>
    public bool turnLeft = false;
    
    // Inputs
    public bool nitro = false;
    public bool brake = false;
    /// <summary>
    /// Only matters when isManualAccelerationEnabled is set. Without this or nitro, Acceleration is
    /// zero.
    /// </summary>
    public bool accelerate_manual = false;
    [System.NonSerialized]
    public bool isManualAccelerationEnabled;
    /// <summary>
    /// Out of fuel: the bike brakes to a stop at 1.4 times normal braking, lean is held at zero,
    /// and the off-load mixer snapshot is used.
    /// </summary>
    public bool outoffuel = false;
    /// <summary>
    /// A copy of brake taken before UpdateControl clears the input flags, so other code can still
    /// read it later in the frame.
    /// </summary>
    public bool IsBrakingBike;
    
    
    // INIT DATAS
    [System.NonSerialized]
    public int reviveCount = 0;
    private ICockPit cockPit;
    [HideInInspector]
    public Bike bike;
    public float currentSpeed;
    /// <summary>
    /// Set to 15% of maxSpeed and scaled per gear in the Acceleration property.
    /// </summary>
    private float acceleration;
    /// <summary>
    /// Speed lost per second while braking. InitBikeDatas sets it to four times the bike's Fuel
    /// value.
    /// </summary>
    private float braking;
    private Vector3 camCurrentPos;
    private Vector3 camCurrentRot;
    private Vector3 camStartPos;
    private Vector3 camStartRot;
    /// <summary>
    /// Signed lean, eased toward the steer target. MoveBike also multiplies sideways motion by it,
    /// so the bike drifts only as far as it leans.
    /// </summary>
    private float animBlend = 0;
    /// <summary>
    /// Wheelie amount in 0..1. It rises under nitro and falls back at animSpeed per second.
    /// </summary>
    private float wheelyBlend = 0;

    // INIT CAMERA
    private float camMaxX;
    private float cameraSpeedX;
    private float cameraWheelyY;
    private float cameraWheelyZ;

    // INIT EFFECTS
    public ParticleSystem speedFx;

    // INIT SOUNDS
    public AudioMixer audioMixer;
    AudioSource audio_EngineLoop;
    AudioMixerSnapshot audioState_Onload;
    AudioMixerSnapshot audioState_Offload;
    /// <summary>
    /// One entry per gear: x is the engine pitch at the bottom of the gear and y the pitch at the
    /// top. The array length sets the number of gears.
    /// </summary>
    Vector2[] audio_Pitches;
    private float startPoliceVal = 0.75f;
    float snapshotTransTime = 0.3f;

    /// <summary>
    /// Length of the pitch dip after a gear change, taken from the bike prefab.
    /// </summary>
    private float transmissionDelay;
    private float pitchDecreaseTransmission = 0.2f;
    /// <summary>
    /// Counts down from transmissionDelay after each gear change. It is clamped to 0..10, and any
    /// value above 0 means a shift is in progress.
    /// </summary>
    float transmissionTime;

    public GameObject audio_Helicopter;
    public GameObject audio_PoliceRadio;
    public GameObject audio_PoliceSiren;
    public Animation Helicopter;
    public Animation PoliceRadio;
    public Animation PoliceSiren;
    public Transform BikeFollow;
    public Transform SirenParent;

    public GameObject Lightning;

    /// <summary>
    /// Start sets this to float.MaxValue in multiplayer, so the world is never shifted there.
    /// </summary>
    private float ResetDistance = 1000;
    [HideInInspector]
    public float PlusDistance = 0;

    public Collider gameplayCollider;
    public Collider crashCollider;

    private bool recordMotion = false;
    /// <summary>
    /// Starts above recordTime, so the first recording frame stores a sample at once.
    /// </summary>
    private float currentRecordTime = 1f;
    /// <summary>
    /// Ghost samples of x, z and bike rotation. SaveRecordedMotion hands this list to GhostData.
    /// </summary>
    private List<BikePosition> positions = new List<BikePosition>();

    /// <summary>
    /// Lets a light traffic bump count as a small hit at most once every 5 seconds.
    /// </summary>
    private float lastSmallCollisionTime;

    public float GetDistance()
    {
        // Example: after one shift, a bike at z 0.3 reports 1000.3.
        return transform.position.z + PlusDistance;
    }

	void Awake()
	{
		Instance = this;
	}

    // Use this for initialization
    void Start()
    {
        carGenerators = FindObjectsOfType<CarGenerator>();

        if (User.GameMode == eGameMode.Multiplayer)
        {
            // No shifting in multiplayer, so recorded samples and the fixed finish line at z 5000
            // stay in one coordinate frame.
            ResetDistance = float.MaxValue;

            recordMotion = true;
        }
        else
        {
            ResetDistance = 1000;

            recordMotion = false;
        }

        // Only the two manual control types need the accelerate input. All other types accelerate
        // on their own.
        isManualAccelerationEnabled = (User.ControlType == eControlType.Tilt_Manual || User.ControlType == eControlType.TouchOneSide_Manual);

        // InitBikeDatas spawns the bike, and InitAnimation and InitSound read camera and audio
        // settings from it, so this order is required.
        InitBikeDatas();
		InitAnimation();
        InitSound();
        // Primes the road at distance 0 before the first Update.
        RoadGenerator.Instance.OnDistanceTaken(0);
        // Pause may have been called before Start, while carGenerators was still null. In that
        // case it only set the flag, so the pause is applied again here.
        if(isPaused)
            Pause(true);

        Helicopter.gameObject.SetActive(false);
    }

    public CarPool GetCarPool()
    {
        return carGenerators[0].pool;
    }

    public void EnableHelicopter()
    {
        // Shows the helicopter only in Police mode. UpdateHelicopterAnim plays its flights only
        // while it is active.
        Helicopter.gameObject.SetActive(User.GameMode == eGameMode.Police);
    }

    public void InitMissions()
    {
        carGenerators[0].pool.InitMission();
    }

    public bool IsPaused()
    {
        return isPaused;
    }

    public bool IsCrashed()
    {
        return isCrashed;
    }

    public bool IsFinished()
    {
        return isFinished;
    }

    /// <summary>
    /// Each per-level array of the selected bike is indexed by the player's upgrade level. Example:
    /// a Scooter with speed level 2 gets maxSpeed 68, acceleration 10.2 and, outside multiplayer, a
    /// start speed of 20.4. A brake level of 2 gives braking 4 × 8 = 32.
    /// </summary>
    void InitBikeDatas()
    {
        Debug.Log(User.SelectedBike);
        BikeData bikeData_Player = BikeDatas.GetBikeDataByID((eBike)User.SelectedBike);
        maxSpeed = bikeData_Player.MaxSpeed[User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.speed)];

        if (User.GameMode == eGameMode.Multiplayer)
        {
            // Multiplayer uses a fixed start speed, so every racer starts the same no matter what
            // bike they ride.
            currentSpeed = 20.1f;
        }
        else
            currentSpeed = maxSpeed * 0.3f;

        acceleration = maxSpeed * 0.15f;
        steering = bikeData_Player.Handling[User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.handling)];
        braking = 4 * bikeData_Player.Fuel[User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.brake)];

        // Loads the prefab named in the bike data and puts it at the controller's origin as a
        // child, so it moves with this transform.
        bike = Instantiate(UnityEngine.Resources.Load<Bike>(bikeData_Player.PrefabName));
        bike.transform.parent = transform;
        bike.transform.localPosition = Vector3.zero;

        transmissionDelay = bike.transmissionDelay;
        snapshotTransTime = bike.snapshotTransitionTime;
        pitchDecreaseTransmission = bike.transmissionPitchDecrease;
        startPoliceVal = bikeData_Player.PoliceLimit;
    }

    bool IsTransmission()
    {
        return transmissionTime > 0;
    }

    void InitAnimation()
    {
        camStartPos = bike.camStartPosition;
        camStartRot = bike.camStartRotation;
        camCurrentPos = camStartPos;
        camCurrentRot = camStartRot;
		// In camera mode 0 the camera's grandparent is attached to the bike's camera dummy, so the
		// whole camera rig rides with the bike.
		if (User.CameraMode == 0)
		{
			Camera.main.transform.parent.parent = bike.camDummy;
		}

        camMaxX = bike.cameraMaxX;
        cameraWheelyY = bike.cameraWheelyY;
        cameraWheelyZ = bike.cameraWheelyZ;

    }

    void InitSound()
    {
        audio_EngineLoop = bike.engineSound;
        audio_Pitches = bike.Pitches;

        // The mixer must contain snapshots with these names. AnimateBike blends between the two.
        audioState_Offload = audioMixer.FindSnapshot("Offload");
        audioState_Onload = audioMixer.FindSnapshot("Onload");

        audio_Helicopter.gameObject.SetActive(User.SoundEnabled);
        audio_PoliceSiren.gameObject.SetActive(User.SoundEnabled);
        audio_PoliceRadio.gameObject.SetActive(User.SoundEnabled);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// A Traffic-layer trigger is a hit. Any other trigger is a car passing close by, which plays a
    /// whoosh and, one time in ten, a horn.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Traffic"))
        {
            if (isFinished)
                return;

            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.Game_Crash_01);
            
            // Small hit: speed below 40, the bike more than 2 units behind the other object's z,
            // and over 5 seconds since the last small hit. Example: at speed 35 against a car 3
            // units ahead, the bike drops to speed 10 instead of crashing. Anything else is a full
            // crash.
            if (currentSpeed < 40 && transform.position.z < other.transform.position.z - 2f && Time.time - lastSmallCollisionTime > 5f)
            {
                lastSmallCollisionTime = Time.time;

                currentSpeed = 10;
                turning = 0;
                Camera.main.GetComponent<BikeCamera>().OnCollided();

                CameraShaker.Instance.PlayShake(CameraShaker.eShakeType.SmallHit);
            }
            else
            {
                CameraShaker.Instance.PlayShake(CameraShaker.eShakeType.BigHit);

                if (User.GameMode == eGameMode.Multiplayer)
                {
                    Debug.Log("CRASH - " + other.gameObject.name);
                    StartCoroutine(CrashMultiplayer(false));
                }
                else
                    StartCoroutine(GameLogic.Instance.OnDie(other.gameObject.name));
            }
        }
        else
        {
            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.Game_whoosh);
            if (UnityEngine.Random.value < 0.1f)
                SoundManager.Instance.PlayRandom2D(SoundManager.eSoundClip2D.fx_horn1, 2);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Leaving a non-traffic trigger whose parent has a Car counts as a near miss. The trigger
        // is then turned off, so it cannot fire again for that car.
        if (other.gameObject.layer != LayerMask.NameToLayer("Traffic"))
        {
            Car car = other.transform.parent.GetComponent<Car>();
            if (car == null)
                return;

            GameLogic.Instance.OnNearMiss(car.carType, car.carColor);
            other.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets flags only, and always full turn strength 1. They are used and cleared by the next
    /// UpdateControl.
    /// </summary>
    void KeyboardControl()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            turnLeft = true;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            turnRight = true;
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            accelerate_manual = true;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            brake = true;
        }

        if (Input.GetKey(KeyCode.LeftControl))
        {
            nitro = true;
        }

        turning = 1;
    }

    // Tilt Control
    float turning2 = 0;
    float lastC;
    float lastTurning;
    float lastTurning2;
	/// <summary>
	/// Squares the tripled tilt, times 15, clamped to 0..1, keeping the sign. Example: tilt 0.05
	/// gives 0.15, then 0.0225 × 15 ≈ 0.34. The value is eased at 30 per second, then lerped from
	/// the last turning at a rate that grows with the change since the last frame.
	/// </summary>
	private void TiltControl1()
	{
		float Acceleration = Input.acceleration.x;
		Acceleration *= 3;
		float a = Mathf.Clamp(Acceleration * Acceleration * 15, 0, 1);
		if (Mathf.Sign(Acceleration) != Mathf.Sign(a))
		{
			a = -1 * a;
		}
		Acceleration = a;

		turning2 += (Acceleration - turning2) * Time.deltaTime * 30f;

		turning = Mathf.Abs(turning2);
	
		float sign = Mathf.Sign(turning2);

		turning = Mathf.Lerp(lastTurning, turning, Time.deltaTime * (2f + (Mathf.Abs(turning2-lastTurning2) * 3.5f)));
		lastTurning = turning;
		lastTurning2 = sign * turning;
		if (turning >= 0)
		{
			if (Acceleration < 0)
			{
				turnLeft = true;
			}
			else
			{
				turnRight = true;
			}
		}

		lastC = Acceleration;
	}

    private void TiltControl()
    {
        // User.TiltSensitivity picks a gain between 2 and 9. Mathf.Lerp clamps its factor, so
        // values outside 0..1 act like the nearest end.
        float sensitivity = Mathf.Lerp(2.0f, 9.0f, User.TiltSensitivity);

        // Example: with gain 5.5, tilt 0.1 gives turning 0.55 to the right, and tilt -0.3 gives
        // -1.65, clamped to a full left turn. Zero tilt sets turnRight with turning 0.
        float c = Input.acceleration.x;
        c *= sensitivity;
        if (c < -1) c = -1;
        if (c > 1) c = 1;
        turning = c;
        if (c < 0)
            turnLeft = true;
        else
            turnRight = true;

        turning = Mathf.Abs(turning);
    }

    void UpdateHelicopterAnim()
    {
        if (Helicopter.gameObject.activeSelf && Helicopter.isPlaying == false && waitForNextHelicopter <= 0)
        {
            // Integer Random.Range excludes its upper bound, so clips 1 to 5 are picked. The next
            // flight waits for the clip length plus 10 to 15 seconds.
            string name = "Helicopter_Fly_0" + UnityEngine.Random.Range(1, 6).ToString();
            Helicopter.Play(name);
            waitForNextHelicopter = (Helicopter[name].length + UnityEngine.Random.Range(10f, 15f));
        }

        if (waitForNextHelicopter > 0)
        {
            waitForNextHelicopter -= Time.deltaTime;
        }
    }

    void UpdateRadioAnim()
    {
        if (PoliceRadio.isPlaying == false)
        {
            // Picks one of clips 1 to 3 whenever none is playing. UpdateSirenAnim does the same
            // for the siren.
            string name = "PoliceRadio_0" + UnityEngine.Random.Range(1, 4).ToString();
            PoliceRadio.Play(name);
        }
    }

    void UpdateSirenAnim()
    {
        if (PoliceSiren.isPlaying == false)
        {
            string name = "PoliceSounds_0" + UnityEngine.Random.Range(1, 4).ToString();
            PoliceSiren.Play(name);
        }
    }

    /// <summary>
    /// Moves the bike, car pool, road and barriers back by the same distance along z, so their
    /// relative positions do not change.
    /// </summary>
    void PutBack(float dist)
    {
        Debug.Log("PutBack");
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - dist);

        carGenerators[0].pool.PutBack(dist);
        RoadGenerator.Instance.PutBack(dist);
        BarrierGenerator.Instance.barrierpool.PutBack(dist);
    }

    float waitForNextHelicopter = 0f;
    void Update()
    {
        // Keeps the follow target on the road centreline at the bike's z.
        BikeFollow.position = new Vector3(0, 0, transform.position.z);

        // This shift runs before the pause and death check, so it also happens while paused or
        // dead.
        if (transform.position.z > ResetDistance)
        {
            PutBack(ResetDistance);
            PlusDistance += ResetDistance;
        }

        if (isPaused || isDied)
            return;

        if (counter >= 0)
        {
            counter -= Time.deltaTime;
        }

        // CONTROL
        UpdateControl();
        SoundUpdate();

        if (recordMotion)
        {
            currentRecordTime += Time.deltaTime;
            // Subtracting recordTime instead of resetting to zero keeps the leftover time, so
            // samples stay recordTime apart on average.
            if (currentRecordTime > recordTime)
            {
                currentRecordTime -= recordTime;
                positions.Add(new BikePosition(new Vector2(transform.position.x, transform.position.z), bike.pivot.eulerAngles));
            }
        }

        if (User.GameMode == eGameMode.Police)
        {
            UpdateHelicopterAnim();
            UpdateRadioAnim();
            UpdateSirenAnim();
            SirenParent.transform.localPosition = new Vector3(0, 0, 5);
        }

        // Leaving the road is a crash. The early return skips camera and distance reports for this
        // frame.
        if (Mathf.Abs(transform.position.x) >= roadWidth / 2)
        {
            // CRASH
            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.Game_Crash_01);

            if (User.GameMode == eGameMode.Multiplayer)
                StartCoroutine(CrashMultiplayer(true));
            else
                StartCoroutine(GameLogic.Instance.OnDie("OutOfRoad"));

            return;
        }

        Camera.main.GetComponent<BikeCamera>().Set(camCurrentPos, camCurrentRot, currentSpeed);
        RoadGenerator.Instance.OnDistanceTaken(transform.position.z);
        BarrierGenerator.Instance.OnDistanceTake(transform.position.z + PlusDistance);

        foreach (CarGenerator carGen in carGenerators)
        {
            carGen.OnDistanceTaken(transform.position.z);
        }

        // Reports the total distance, and whether the bike rides left of x = -1 in Reverse mode.
        // It also reports nitro use and whether speed is above 75% of maxSpeed.
        GameLogic.Instance.OnDistanceTaken((transform.position.z + PlusDistance), (transform.position.x < -1) && User.GameMode == eGameMode.Reverse, isNitro, currentSpeed > maxSpeed * 0.75f);

        // last step for control
        isNitro = false;

        if (User.GameMode == eGameMode.Multiplayer)
        {
            // The finish is handled once: isFinished stops it repeating, and MoveBike then coasts
            // the bike to a stop.
            if (transform.position.z >= 5000 && isFinished == false)
            {
                isFinished = true;

                SaveRecordedMotion();

                StartCoroutine(GameLogic.Instance.OnMultiplayerFinished());
            }
        }
    }

    // PLAYER CONTROLS
    void UpdateControl()
    {
        if (counter < 1)
        {
            if (User.ControlType == eControlType.Tilt || User.ControlType == eControlType.Tilt_Manual)
                TiltControl();
        }

        isNitro = nitro;

        MoveBike();
        AnimateBike();

        IsBrakingBike = brake;

        turnLeft = turnRight = nitro = brake = accelerate_manual = false;
    }


    int Gear
    {
        get 
        {
            // One-based gear from equal speed bands. Example: maxSpeed 68 with 5 pitches gives
            // bands of 13.6, so speed 30 is gear 3. At or above maxSpeed the gear is capped at the
            // pitch count.
            return Mathf.Min(bike.Pitches.Length, (int)(currentSpeed / (maxSpeed / bike.Pitches.Length)) + 1);
        }
    }

    float Acceleration
    {
        get
        {
            if (isManualAccelerationEnabled && !nitro && !accelerate_manual) 
                return 0.0f;

            // Each gear takes off 10%: gear 3 gives 70% of the base acceleration, and nitro then
            // multiplies by 1.75.
            float ret = acceleration * (1.0f - Gear * 0.1f);

            if (nitro)
                ret *= 1.75f;

            return ret;
        }
    }

    float RPM
    {
        get 
        {
            // How far the speed is through the current gear band, using the nitro-aware MaxSpeed,
            // with a floor of 5% of the gear count. Example: speed 30, MaxSpeed 68 and 5 gears
            // give (30 − 27.2) / 13.6 ≈ 0.21, raised to the floor of 0.25.
            return Mathf.Max((currentSpeed - (Gear - 1) * (MaxSpeed / audio_Pitches.Length)) / (MaxSpeed / audio_Pitches.Length), audio_Pitches.Length * 0.05f);
        }
    }

    float MaxSpeed
    {
        get
        {
            // Nitro raises the speed cap by 20%. When nitro ends, the cap drops and straight-line
            // driving clamps the speed to it at once.
            if (nitro)
                return maxSpeed * 1.2f;

            return maxSpeed;
        }
    }

    // BIKE
    void MoveBike()
    {
        if (isCrashed)
            return;

        Vector3 to = transform.position;
        if (currentSpeed > 0) 
            to.x += steering * Time.deltaTime * animBlend * (isNitro ? .35f : 1.0f);

        // During the countdown the speed stays at its start value. Only the forward move below is
        // applied.
        if (counter <= 1)
        {
            if (isFinished)
            {
                // After the finish the bike coasts down at 75% of braking and stops at 0.
                currentSpeed -= braking * 0.75f * Time.deltaTime;
                currentSpeed = Mathf.Max(0, currentSpeed);
            }
            else if (brake == false && outoffuel == false)
            {
                // When you turn on bike 
                if (turnLeft || turnRight)
                {
                    // Turning lowers the target speed by up to 10%. Above the target, speed drops
                    // by Acceleration × (1 − turning/2); below it, speed rises by Acceleration ×
                    // (1 − turning/5). Example: MaxSpeed 68 and a full turn give a target of 61.2.
                    float decc = MaxSpeed * (1.0f - (turning / 10f)) - currentSpeed;
                    if (decc < 0)
                    {
                        decc = -Acceleration * (1.0f - (turning / 2f)) * Time.deltaTime;
                    }
                    else
                    {
                        decc = Acceleration * (1.0f - (turning / 5f)) * Time.deltaTime;
                    }
                    currentSpeed += decc;
                }

                // When speed bar acceleration. 
                else
                {
                    currentSpeed += Acceleration * Time.deltaTime;
                    currentSpeed = Mathf.Min(currentSpeed, MaxSpeed);
                }
            }
            else
            {
                // Brake on its own never goes below speed 20. Running out of fuel brakes 1.4 times
                // as hard, down to 0.
                currentSpeed -= (outoffuel ? braking * 1.4f : braking) * Time.deltaTime;
                currentSpeed = Mathf.Max(outoffuel ? 0 : 20, currentSpeed);
            }

        }

        to.z += currentSpeed * Time.deltaTime;

        transform.position = to;
    }

    void AnimateBike()
    {
        float turningAmount = 0f;
        if (turnLeft || turnRight)
        {
            // Signed lean target: negative for left. It is held at zero when out of fuel or during
            // the countdown, and cut to 35% under nitro.
            turningAmount = turnLeft ? -turning : turning;            
        }

        if (outoffuel)
            turningAmount = 0;

        turningAmount *= isNitro ? .35f : 1.0f;

        // counterAnim
        if (counter > 0)
            turningAmount = 0;

        // Speed ratio with a floor of 0.5. The lean follows input faster at high speed, and
        // returns to centre 2.3 times faster again. Out of fuel, the rate is fixed at 1.
        float turningReverseAmount = Mathf.Max(currentSpeed, MaxSpeed * 0.5f) / MaxSpeed;

        if (turnLeft == true || turnRight == true)
            animBlend = Mathf.Lerp(animBlend, turningAmount, Time.deltaTime * 3.0f * (outoffuel ? 1 : turningReverseAmount));
        else
            animBlend = Mathf.Lerp(animBlend, turningAmount, Time.deltaTime * 3.0f * (outoffuel ? 1 : turningReverseAmount * 2.3f));

        if (isNitro)
        {
            animSpeed = 5;
            // Nitro raises the wheelie toward 1 and resets animSpeed to 5. Without nitro, the
            // wheelie falls by animSpeed per second.
            wheelyBlend = Mathf.Lerp(wheelyBlend, 1, animSpeed * Time.deltaTime);
        }
        else
        {
            wheelyBlend -= animSpeed * Time.deltaTime;
        }

        // The first frame the wheelie drops below zero plays one landing shake. animSpeed is then
        // set to 0, so the shake does not repeat until nitro is used again.
        if (wheelyBlend < 0 && animSpeed > 0)
        {
            CameraShaker.Instance.PlayShake(CameraShaker.eShakeType.Wheelie);
            animSpeed = 0;
        }

        wheelyBlend = Mathf.Clamp01(wheelyBlend);

        bike.SetTurning(animBlend, wheelyBlend);

        // Camera sideways speed is 20 × (distance to target)² × speed ratio, capped at 14 ×
        // camMaxX × speed ratio. Example: distance 0.5 at full speed gives 5 units per second.
        cameraSpeedX = Mathf.Abs(turningAmount * camMaxX - camCurrentPos.x);
        cameraSpeedX *= cameraSpeedX * 20 * (currentSpeed / MaxSpeed);
        cameraSpeedX = Mathf.Min(camMaxX * 14 * (currentSpeed / MaxSpeed), cameraSpeedX);


        if (camCurrentPos.x < turningAmount * camMaxX)
            camCurrentPos.x += cameraSpeedX * Time.deltaTime;

        if (camCurrentPos.x > turningAmount * camMaxX)
            camCurrentPos.x -= cameraSpeedX * Time.deltaTime;
        

        // The wheelie lifts the camera and moves it along z. The sideways offset lowers both
        // values by 10% of its size.
        camCurrentPos.y = camStartPos.y + wheelyBlend * cameraWheelyY - (Mathf.Abs(camCurrentPos.x) * 0.1f);
        camCurrentPos.z = camStartPos.z + wheelyBlend * cameraWheelyZ - (Mathf.Abs(camCurrentPos.x) * 0.1f);

        bike.cockpit.UpdateCock(RPM, currentSpeed, Gear);

        if ((GUI2D.Instance.GetHUD() != null))
        {
            GUI2D.Instance.GetHUD().UpdateSpeed(Mathf.RoundToInt(currentSpeed), Mathf.RoundToInt(maxSpeed));
        }

        // Mixer snapshots change only when the off-load state (brake, out of fuel or shifting
        // gear) flips. lastBrake holds last frame's state.
        if ((brake || outoffuel || IsTransmission()) != lastBrake)
        {
            if (brake == true || outoffuel == true || IsTransmission() == true)
            {
                audioMixer.TransitionToSnapshots(new AudioMixerSnapshot[] { audioState_Offload }, new float[] { 1 }, snapshotTransTime);
            }
            else
            {
                audioMixer.TransitionToSnapshots(new AudioMixerSnapshot[] { audioState_Onload }, new float[] { 1 }, snapshotTransTime);
            }
        }

        lastBrake = brake || outoffuel || IsTransmission();
    }

    public void Pause(bool pause)
    {
        isPaused = pause;

        // Before Start there are no generators yet. Only the flag is stored, and Start applies the
        // pause later.
        if (carGenerators == null)
            return;

        foreach (CarGenerator carGen in carGenerators)
        {
            carGen.Pause(pause);
        }

        SoundPause(pause);

        if (pause)
        {
            speedFx.Pause();
            
            PoliceRadio.gameObject.SetActive(false);
            PoliceSiren.gameObject.SetActive(false);
        }
        else
        {
            speedFx.Play();

            // Police audio objects come back only in Police mode. Pausing turns them off in every
            // mode.
            if (User.GameMode == eGameMode.Police)
            {
                PoliceRadio.gameObject.SetActive(true);
                PoliceSiren.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears all state flags, restarts the 4 second countdown and sets speed to 30% of max. With
    /// resetPos the bike goes to the origin and the revive count is set to 0 after the increment.
    /// Without it the bike only moves back to the centreline.
    /// </summary>
    public void Revive(bool resetPos = true)
    {
        isDied = false;
        isPaused = false;
        isCrashed = false;
        isFinished = false;
        reviveCount++;
        counter = 4;
        currentSpeed = maxSpeed * 0.3f;
        Debug.Log("RESTART - " + Time.realtimeSinceStartup);

        if (resetPos)
        {
            transform.position = Vector3.zero;
            reviveCount = 0;
        }
        else
        {
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
        }

        isPaused = false;
        foreach (CarGenerator carGen in carGenerators)
        {
            carGen.Restart();
        }

        BarrierGenerator.Instance.Restart();
        Camera.main.GetComponent<BikeCamera>().Restart();
        SoundPause(false);
        speedFx.Play();

        outoffuel = false;
    }

    public IEnumerator CrashMultiplayer(bool isOutOfRoad)
    {
        if (isCrashed)
            yield break;

        // Ignore Second Crash
        if (Time.time - lastCrashTime < 2 && lastCrashTime > 0)
        {
            if (Mathf.Abs(transform.position.x) < roadWidth * 0.8f && isOutOfRoad == false)
                yield break;
        }

        isCrashed = true;

        Debug.Log("CrashMultiplayer - " + Time.realtimeSinceStartup);

        float speed = currentSpeed;
        currentSpeed = 0;
        Vector3 oPos = transform.position;

        // The tumble is started by name, so StopCoroutine can end it once the camera crash
        // sequence is over.
        StartCoroutine("OnDied", speed);

        yield return GameLogic.Instance.StartCoroutine(Camera.main.GetComponent<BikeCamera>().OnDied(speed));

        StopCoroutine("OnDied");

        transform.rotation = Quaternion.identity;

        // oPos was saved before the tumble. If the tumble carried the bike past the finish line,
        // it restarts at z 5010 instead.
        if (transform.position.z >= 5000)
            oPos.z = 5010;

        transform.position = oPos;
        transform.rotation = Quaternion.identity;

        // After recovery the bike goes on at 40% of maxSpeed from the centreline.
        currentSpeed = maxSpeed * 0.4f;

        Debug.Log("reset multiplayer pos - " + Time.realtimeSinceStartup);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);

        Camera.main.GetComponent<BikeCamera>().Restart();
        isCrashed = false;

        lastCrashTime = Time.time;
    }

    public IEnumerator OnDied(float speed)
    {
        Vector3 pos = transform.position;
        // Random spin scaled by 10 to 20. The speed is capped at 90. Launch velocity is forward
        // 0.5 × speed and upward (0.23 − 0.0005 × speed) × speed. Example: speed 60 gives 12 up
        // and 30 forward.
        Vector3 rot = new Vector3(UnityEngine.Random.Range(-0.005f, 0.005f), UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.5f, 0.5f));
        rot *= UnityEngine.Random.Range(10f, 20f);
        speed = Mathf.Min(speed, 90);
        Vector3 vel = new Vector3(0, 0.23f - speed * 0.0005f, 0.5f) * speed;

        float gravity = -10;
        
        // Out of road fix
        if(pos.x < -8.5f)
            vel.x = 2f;

        if (pos.x > 8.5f)
            vel.x = -2f;

        // Gravity grows stronger each frame and is added to the step, not stored in vel. y never
        // drops below 0.3, vel decays toward zero, and the loop ends once its squared length is
        // 0.5 or less.
        while (vel.sqrMagnitude > 0.5f)
        {
            gravity -= 10 * GameLogic.DeltaTime;
            pos += (vel + Vector3.up * gravity) * GameLogic.DeltaTime;
            if (pos.y < .3f)
                pos.y = .3f;

            transform.position = pos;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rot) * transform.rotation, GameLogic.DeltaTime * 20);

            yield return 0;
            vel = Vector3.Lerp(vel, Vector3.zero, Time.deltaTime);
        }
    }

    /// <summary>
    /// Stops audio and effects, marks the bike dead and crashed, pauses traffic and hides the HUD.
    /// Unless the death was from fuel, it waits for the camera crash sequence. A revive offer is
    /// made only while reviveCount is below the cost table length, the mission level is above 0,
    /// the mode is not multiplayer and a HUD exists. The road is paused last.
    /// </summary>
    public IEnumerator Die(bool fuel = false)
    {
        SoundManager.Instance.Stop2D(SoundManager.eSoundClip2D.siren);

        speedFx.Stop();
        
        SoundStop();
        isDied = true;
        isCrashed = true;

        foreach (CarGenerator carGen in carGenerators)
        {
            carGen.Pause(true);
        }

        float speed = currentSpeed;
        currentSpeed = 0;

        if (GUI2D.Instance.GetHUD() != null)
        {
            GUI2D.Instance.GetHUD().ShowHUD(0);
        }

        if (!fuel)
        {
            yield return GameLogic.Instance.StartCoroutine(Camera.main.GetComponent<BikeCamera>().OnDied(speed));
        }

        if (reviveCount < GameLogic.REVIVE_CASH_COST.Length && User.MissionLevel > 0 && User.GameMode != eGameMode.Multiplayer && (GUI2D.Instance.GetHUD() != null))
        {
            yield return GameLogic.Instance.StartCoroutine(GUI2D.Instance.GetHUD().WaitForRevive(reviveCount));
        }

        // if this is first missions 
        if (User.MissionLevel == 0 && MissionSystem.GetActualLevelProgress() < 1 && (GUI2D.Instance.GetHUD() != null))
        {
            GUI2D.Instance.StartCoroutine(GUI2D.Instance.GetHUD().OnVideoCompleted());
        }

        RoadGenerator.Instance.Pause(true);
    }

    public void SoundUpdate()
    {
        // after finish line is passed no need any sound for bike. 
        if (User.GameMode == eGameMode.Multiplayer)
        {
            // After the multiplayer finish, once the engine loop has stopped, it stays silent.
            if (transform.position.z > 5000 && audio_EngineLoop.isPlaying == false)
                return;
        }

        int newGear = Gear;

        // Any gear change starts the shift countdown, which dips the pitch below.
        if (lastGear != newGear)
        {
            transmissionTime = transmissionDelay;
        }

        lastGear = newGear;

        if(User.SoundEnabled == false && audio_EngineLoop.isPlaying == true)
        {
            audio_EngineLoop.Stop();
        }

        if (User.SoundEnabled == true && audio_EngineLoop.isPlaying == false)
        {
            audio_EngineLoop.Play();
        }

        // The pitch moves from the gear's low value x to its high value y by RPM.
        float pitch = (audio_Pitches[Gear - 1].y - audio_Pitches[newGear - 1].x) * RPM + audio_Pitches[newGear - 1].x;
        if (IsTransmission())
        {
            // The dip is deepest halfway through the shift. Example: with delay 0.4 and 0.2 left,
            // rate is 0 and the full decrease applies. At the start or end of the shift there is
            // no decrease.
            float rate = Mathf.Abs(transmissionTime - (transmissionDelay / 2)) / (transmissionDelay / 2);
            pitch -= pitchDecreaseTransmission * (1 - rate);
        }
        audio_EngineLoop.pitch = pitch;
        transmissionTime -= Time.deltaTime;
        transmissionTime = Mathf.Clamp(transmissionTime, 0, 10);
    }

    private bool lastBrake = false;
    private int lastGear;

    public void SoundStop()
    {
        audio_EngineLoop.Stop();
    }

    public void SoundStart()
    {
        if (User.SoundEnabled)
        {
            audio_EngineLoop.Play();
        }
    }

    /// <summary>
    /// Unpausing resumes the engine only when sound is enabled.
    /// </summary>
    public void SoundPause(bool pause)
    {
        if (pause) 
        {
            audio_EngineLoop.Pause();
        }
        else if(User.SoundEnabled) 
        {
            audio_EngineLoop.UnPause();
        }
    }

    public void SaveRecordedMotion()
    {
        if (recordMotion == false)
            return;

        // Moves the bike forward at maxSpeed until a full sample interval has passed. The final
        // sample then sits one interval after the last regular one.
        currentRecordTime += Time.deltaTime;
        while (currentRecordTime < recordTime)
        {
            currentRecordTime += Time.deltaTime;
            transform.Translate(0, 0, maxSpeed * Time.deltaTime, Space.World);
        }

        positions.Add(new BikePosition(new Vector2(transform.position.x, transform.position.z), bike.pivot.eulerAngles));

        // The ghost stores bike type, upgrade levels, the speed-level max speed, the random seed
        // and the finish time with the samples. It is added to the static list, which is created
        // if needed, and appended to storage.
        GhostData ghostData = new GhostData();
        ghostData.bike = (eBike)User.SelectedBike;
        ghostData.upg_brake = User.GetBikeLevel(bike.bikeType, eUpgrade.brake);
        ghostData.upg_handling = User.GetBikeLevel(bike.bikeType, eUpgrade.handling);
        ghostData.upg_speed = User.GetBikeLevel(bike.bikeType, eUpgrade.speed);
        ghostData.effectiveSpeed = BikeDatas.GetBikeDataByID(bike.bikeType).MaxSpeed[User.GetBikeLevel(bike.bikeType, eUpgrade.speed)];
        ghostData.randomSeed = GameLogic.Instance.zzRandom.GetSeed();
        ghostData.finishTime = GameLogic.Instance.time;
        ghostData.bps = positions;

        if (GhostData.ghostDatas == null)
        {
            GhostData.ghostDatas = new List<GhostData>();
        }
        GhostData.ghostDatas.Add(ghostData);

        GhostData.SaveAppend(ghostData);
    }
}
