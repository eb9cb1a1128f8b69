/*
 * Drives the in-race HUD of a bike game: score, distance and combo readouts, mission rows, the
 * start countdown, multiplayer race progress, tutorials, the control-scheme picker and the revive
 * offer. ShowHUD(n) is the one switch deciding which panel is visible, and it records n in
 * hudState. Update polls GUI2D's tapped object for one-shot buttons and raycasts every touch for
 * held driving buttons, writing flags onto BikeController. In the revive flow, WaitForRevive
 * offers a video or cash revive and counts it down. OnButtonRevive then plays an ad or charges
 * cash, and OnVideoCompleted or OnVideoCancelled clears reviveBtnTappedState, which releases
 * WaitForRevive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds on GUI_Base, which supplies Show, Update, OnDestroy, isShown and OnEscapePressed; the
/// public fields are wired in the editor.
/// </summary>
public class HUD : GUI_Base
{
#region Editor Variables
    [UnityEngine.Space(20)]
    [UnityEngine.Header("HUD ELEMENTS")] 
    public Transform btnPause;
    public Transform btnTurnLeft;
    public Transform btnTurnRight;
    public Transform btnBrake;
    public Transform btnNitro;
    public Transform btnAcceleration;

    [Space(10)]
    public TextMesh txt_score;
    public TextMesh txt_distance;
    public TextMesh txt_scoreMul;
    public TextMesh txt_scoreParams;
    public TextMesh txt_comboMul;
    public TextMesh txt_counter;

    [Space(10)]
    public MeshRenderer[] rend_inputIcons;
    
    [Space(10)]
    public GameObject[] goLightsOff;
    public GameObject[] goLightsOn;

    [Space(10)]
    public Progressbar pb_comboTime;

    [Space(10)]
    public GameObject goScore;
    public GameObject goCombo;

    [Space(10)]
    public GameObject goHUD;

    [Space(20)]
    [UnityEngine.Header("VIDEO REVIVE ELEMENTS")]
    public GameObject goReviveForVideo;
    public Transform btnReviveVideo;
    public MeshRenderer rend_reviveVideo;
    public Transform btnReviveBackgroundVideo;

    [UnityEngine.Header("CASH REVIVE ELEMENTS")]
    public GameObject goReviveForCash;
    public Transform btnReviveCash;
    public MeshRenderer rend_reviveCash;
    public TextMesh txt_reviveCash;
    public Transform btnReviveBackgroundCash;

    [UnityEngine.Header("HELMET OVERLAY")]
    public MeshRenderer helmet;
    public MeshRenderer helmet_broken;

    [UnityEngine.Header("MISSION COMPLETED")]
    public Transform trMissionCompleted;
    public TextMesh txtMissionCompletedTitle;

    [UnityEngine.Header("CONTROL TYPES")]
    public Transform goControlTouchOneSide;
    public Transform goControlTouchTwoSides;
    public Transform goControlTilt;
    public Transform goControlTouchOneSideManual;
    public Transform goControlTiltManual;

    [UnityEngine.Header("CONTROL SELECT")]
    public GameObject goControlSelect;
    public GameObject goControlSelected_Touch;
    public GameObject goControlSelected_Touch2;
    public GameObject goControlSelected_Tilt;
    public GameObject goControlSelected_TouchManual;
    public GameObject goControlSelected_TiltManual;
    public Transform btn_controlTouch;
    public Transform btn_controlTouch2;
    public Transform btn_controlTilt;
    public Transform btn_controlTouchManual;
    public Transform btn_controlTiltManual;
    public Transform btn_selectControl;

    [UnityEngine.Header("MISSIONS")]
    public GameObject[] goMissionParams;
    public TextMesh[] txt_missionTitles;
    public TextMesh[] txt_missionValues;
    public GameObject[] goMissionCompleted;
    public GameObject[] goMissionFailed;
    public GameObject[] goMissionOncomingTraffic;
    public GameObject[] goMissionPoliceChase;
    public ParticleSystem[] psMissionCompleted;
    public Progressbar[] progressBars;

    [UnityEngine.Header("TUTORIAL")]
    public GameObject goTutorialBrake;
    public GameObject goTutorialWheelie;
    public GameObject goTutorialManual;
    public Transform btnTutorialBrakeOk;
    public Transform btnTutorialWheelieOk;
    public Transform btnTutorialManualOk;
    /// <summary>
    /// Loaded from PlayerPrefs keys TUT1 to TUT3 in Init and set once in Update when the matching
    /// tutorial appears, so each tutorial shows at most once per install.
    /// </summary>
    public bool wasTutorial1 = false;
    public bool wasTutorial2 = false;
    public bool wasTutorial3 = false;

    [UnityEngine.Header("POLICE CHASE")]
    public GameObject goSiren;
    public Transform trPoliceRoadblockMessage;
    public MeshRenderer rendSirenLightRed;
    public MeshRenderer rendSirenLightBlue;
    public TextMesh txt_Star;
    public ParticleSystem ps_levelUp;

    [UnityEngine.Header("MULTIPLAYER")]
    public GameObject goSinglePlayer;
    public GameObject goMultiPlayer;
    public  Transform btnMultiplayerExit;
    public TextMesh txt_multiplayer_elapsed_time;
    public Progressbar pb_multiplayer_my;
    public Progressbar pb_multiplayer_enemy;
    public HUD_MultiplayerPlayerInfo multiplayer_playerInfo1;
    public HUD_MultiplayerPlayerInfo multiplayer_playerInfo2;
    public GameObject icon_enemy_progress;
    public GameObject icon_my_progress;
    public GameObject goEnemyInfos;
    public TextMesh txt_enemyInfo_distance;
    public MeshRenderer pic_enemyInfo_profile;
    public GameObject goMultiPlayerFinished;
    public GameObject goMultiPlayerEnemyFinished;
    public TextMesh txt_multiplayer_todo;
#endregion
  
    int c = 0;
    float hideWheelieTime = 0;
    float hideOnComingTrafficTime = 0;
    float hideTopSpeedTime = 0;
    /// <summary>
    /// Seconds spent within 5 units of max speed, accumulated by UpdateSpeed and reset to 0 as soon
    /// as speed drops below that.
    /// </summary>
    float topSpeedTime = 0;
    /// <summary>
    /// Set by UpdateSpeed and read by UpdateScores to add the high-speed line.
    /// </summary>
    bool isHighSpeed = false;
    /// <summary>
    /// Latches true once the enemy's progress reaches 1; nothing in this class sets it back to
    /// false.
    /// </summary>
    bool isEnemyFinished = false;

    /// <summary>
    /// Serialises ShowMissionCompleted banners: each call waits until this is 0, then holds it at 1
    /// while its banner is on screen.
    /// </summary>
    int missionsInQueue = 0;

    /// <summary>
    /// True only in HUD state 1, so Escape (pause) works only during normal play.
    /// </summary>
    bool isEscEnabled = true;

    /// <summary>
    /// Static, so it survives between HUD instances; when false, the next Init starts with the
    /// countdown already finished and then sets it back to true, so the skip applies to one Init
    /// only.
    /// </summary>
    public static bool needCounter = true;
    /// <summary>
    /// Seconds left of the start countdown; starting from 4, the first frame truncates to 3, so the
    /// display runs 3, 2, 1, then GO.
    /// </summary>
    float counter = 4;
    string scoreParams = string.Empty;

    /// <summary>
    /// Caches of the last shown values so text is rebuilt only on change; -1 makes the first
    /// UpdateScores call always write.
    /// </summary>
    int lastComboMult = -1;
    float lastDistance = -1;
    int lastScore = -1;

    /// <summary>
    /// Localized strings filled in Show; param_startsIn is used as a string.Format pattern.
    /// </summary>
    string param_highSpeedStr = string.Empty;
    string param_wheelieStr = string.Empty;
    string param_onComingStr = string.Empty;
    string param_startsIn = string.Empty;

    /// <summary>
    /// Seconds left on the revive offer; a background tap subtracts 2 and a revive tap sets it to
    /// 0, ending WaitForRevive's loop.
    /// </summary>
    float reviveT = 0;
    [System.NonSerialized]
    public bool IsReviveInProgress = false;

    /// <summary>
    /// 1 from a revive tap until OnVideoCompleted or OnVideoCancelled resets it to 0; WaitForRevive
    /// does not return while it is above 0.
    /// </summary>
    int reviveBtnTappedState = 0;
    /// <summary>
    /// Only picks the analytics label ("Cash" or "Video") logged by OnVideoCompleted.
    /// </summary>
    bool isCashRevive = false;

    /// <summary>
    /// Prepares the HUD for a run: countdown, control layout, tutorial flags, first-play control
    /// picker, helmet overlay and multiplayer opponent picture.
    /// </summary>
    public void Init()
    {
        if (!needCounter)
        {
            counter = 0;
        }
        needCounter = true;
        // Hidden here; ShowHUD(1) activates it again, which is what starts the countdown.
        txt_counter.gameObject.SetActive(false);

        RefreshControls();

        wasTutorial1 = PlayerPrefs.GetInt("TUT1", 0) == 1;
        wasTutorial2 = PlayerPrefs.GetInt("TUT2", 0) == 1;
        wasTutorial3 = PlayerPrefs.GetInt("TUT3", 0) == 1;

        // First play: time is frozen and the bike paused while the control picker (state 4) is
        // shown with the current scheme checked; OnButtonControlSelect undoes both.
        if (User.PlayCount == 0)
        {
            Time.timeScale = 0;
            BikeController.Instance.Pause(true);
            ShowHUD(4);

            goControlSelected_Tilt.SetActive(User.ControlType == eControlType.Tilt);
            goControlSelected_Touch.SetActive(User.ControlType == eControlType.TouchOneSide);
            goControlSelected_Touch2.SetActive(User.ControlType == eControlType.TouchTwoSides);
            goControlSelected_TiltManual.SetActive(User.ControlType == eControlType.Tilt_Manual);
            goControlSelected_TouchManual.SetActive(User.ControlType == eControlType.TouchOneSide_Manual);
            
        }
        else
        {
            ShowHUD(1);
        }

        // Started on GUI2D, so the coroutine belongs to GUI2D and keeps running when this object
        // is deactivated, as Show does.
        GUI2D.Instance.StartCoroutine(FlashInputButtons());

        // Both overlays are hidden when the user has no helmet or CameraMode is 1; otherwise their
        // active state is left as set in the scene.
        if (!User.Helmet || User.CameraMode == 1)
        {
            helmet.gameObject.SetActive(false);
            helmet_broken.gameObject.SetActive(false);            
        }

        // Stretched to the screen size on every Init, whether or not the overlay is visible.
        helmet.transform.localScale = new Vector3(Game.GetScreenWidth(), Game.GetScreenHeight(), 1);
        helmet_broken.transform.localScale = new Vector3(Game.GetScreenWidth(), Game.GetScreenHeight(), 1);

        goSiren.SetActive(false);
        trPoliceRoadblockMessage.gameObject.SetActive(false);

        if (User.GameMode == eGameMode.Multiplayer)
        {
            // Uses the opponent picture only when one is loaded; otherwise the material keeps its
            // current texture.
            if (MultiplayerVersusGUI.player2.pic != null)
            {
                pic_enemyInfo_profile.material.mainTexture = MultiplayerVersusGUI.player2.pic;
            }            
        }
    }

    /// <summary>
    /// Starts hidden and far below the scene, binds Escape to pause, caches localized strings and
    /// enables one mission row per mission before waiting for base.Show.
    /// </summary>
    public IEnumerator Show()
    {
        gameObject.SetActive(false);
        transform.position = Vector3.down * 10000;

        OnEscapePressed = OnButtonPauseIE;

        param_highSpeedStr = Localization.Localize("HUD_param_highspeed");
        param_wheelieStr = Localization.Localize("HUD_param_wheelie");
        param_onComingStr = Localization.Localize("HUD_param_oncoming");
        param_startsIn = Localization.Localize("HUD_param_startsin");

        goMissionParams[0].SetActive(false);
        goMissionParams[1].SetActive(false);
        goMissionParams[2].SetActive(false);

        MissionSystem.Level l = MissionSystem.GetActualLevel();
        // Rows beyond the level's mission count stay hidden from the loop above.
        for (int i = 0; i < l.missions.Count; i++)
        {
            goMissionParams[i].gameObject.SetActive(true);
            txt_missionTitles[i].SetText(l.missions[i].ToStringShortName(), true);
        }

        // Run through GUI2D and awaited, so callers yielding on Show wait for the base transition.
        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    protected override bool IsEscEnabled()
    {
        return isShown && isEscEnabled;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Each frame: triggers one-time tutorials by bike position, dispatches taps and held touches,
    /// refreshes missions and animates the countdown.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // Manual-acceleration tutorial at z above 150 on levels up to 1; it is checked before the
        // brake tutorial at 300. With a non-manual scheme the flag is never set, so the test
        // repeats every frame.
        if (wasTutorial3 == false && User.MissionLevel <= 1)
        {
            if (BikeController.Instance.transform.position.z > 150)
            {
                if (User.ControlType == eControlType.Tilt_Manual || User.ControlType == eControlType.TouchOneSide_Manual)
                {
                    ShowHUD(7);

                    BikeController.Instance.Pause(true);
                    PlayerPrefs.SetInt("TUT3", 1);
                    wasTutorial3 = true;
                }
            }
        }

        // Tutorials pause the bike but leave Time.timeScale alone; OnButtonTutorial resumes both.
        if (wasTutorial1 == false && User.MissionLevel <= 1)
        {
            if (BikeController.Instance.transform.position.z > 300)
            {
                ShowHUD(5);

                BikeController.Instance.Pause(true);
                PlayerPrefs.SetInt("TUT1", 1);
                wasTutorial1 = true;
            }
        }


        // Wheelie tutorial at mission level 2, as soon as the bike is past z 0.
        if (wasTutorial2 == false && User.MissionLevel == 2)
        {
            if (BikeController.Instance.transform.position.z > 0)
            {
                ShowHUD(6);

                BikeController.Instance.Pause(true);
                PlayerPrefs.SetInt("TUT2", 1);
                wasTutorial2 = true;
            }
        }

        // A tap resolves to at most one handler: the first button in this chain that matches.
        if (GUI2D.Instance.tappedObject != null)
        {
            if (GUI2D.Instance.tappedObject == btnPause)
                GUI2D.Instance.StartCoroutine(OnButtonPauseIE());
            else if (GUI2D.Instance.tappedObject == btnReviveVideo)
                OnButtonRevive(true);
            else if (GUI2D.Instance.tappedObject == btnReviveCash)
                OnButtonRevive(false);
            else if (GUI2D.Instance.tappedObject == btnReviveBackgroundVideo)
                OnButtonReviveBackground();
            else if (GUI2D.Instance.tappedObject == btnReviveBackgroundCash)
                OnButtonReviveBackground();
            else if (GUI2D.Instance.tappedObject == btn_controlTilt)
                OnButtonControl(eControlType.Tilt);
            else if (GUI2D.Instance.tappedObject == btn_controlTouch)
                OnButtonControl(eControlType.TouchOneSide);
            else if (GUI2D.Instance.tappedObject == btn_controlTouch2)
                OnButtonControl(eControlType.TouchTwoSides);
            else if (GUI2D.Instance.tappedObject == btn_controlTiltManual)
                OnButtonControl(eControlType.Tilt_Manual);
            else if (GUI2D.Instance.tappedObject == btn_controlTouchManual)
                OnButtonControl(eControlType.TouchOneSide_Manual);
            else if (GUI2D.Instance.tappedObject == btn_selectControl)
                OnButtonControlSelect();
            else if (GUI2D.Instance.tappedObject == btnTutorialBrakeOk || GUI2D.Instance.tappedObject == btnTutorialWheelieOk || GUI2D.Instance.tappedObject == btnTutorialManualOk)
                OnButtonTutorial();
            else if (GUI2D.Instance.tappedObject == btnMultiplayerExit)
                OnButtonMultiplayerExit();
        }

        // Held controls are read from raw touches, not from tappedObject, so a flag is set on
        // every frame a finger stays on a button, and several fingers can drive different buttons
        // at once; Vector2.zero makes the raycast a point test.
        for (int i = 0; i < Input.touchCount; i++)
        {
            RaycastHit2D r = Physics2D.Raycast(GUI2D.Instance.GetComponent<Camera>().ScreenToWorldPoint(Input.touches[i].position), Vector2.zero); 

            if (r.transform != null)
            {
                if (r.transform == btnTurnLeft)
                    OnButtonTurnLeft();
                else if (r.transform == btnTurnRight)
                    OnButtonTurnRight();
                else if (r.transform == btnBrake)
                    OnButtonBrake();
                else if (r.transform == btnNitro)
                    OnButtonNitro();
                else if (r.transform == btnAcceleration)
                    OnButtonAcceleration();
            }
        }

        // Mission rows are recomputed every frame, not only when values change.
        RefreshMissions();

        // The countdown runs only while txt_counter is active; once counter drops below 0 the text
        // hides and counter resets to 4 for the next ShowHUD(1).
        if (txt_counter.gameObject.activeSelf)
        {
            counter -= Time.deltaTime;

            if (counter < 0)
            {
                txt_counter.gameObject.SetActive(false);
                txt_multiplayer_todo.gameObject.SetActive(false);
                counter = 4;
            }

            float counterScale = 1;
            // Digits shrink as they count down: counter 3.4 gives "3" at scale 1 - 3 × 0.15 =
            // 0.55, and 1.2 gives "1" at 0.85.
            if (counter >= 1)
            {
                counterScale = 1 - ((int)counter * 0.15f);
                Color counterColor = txt_counter.color;
                counterColor.a = 1;
                txt_counter.color = counterColor;
                txt_counter.SetText(((int)counter).ToString(), true);
            }
            else
            {
                // For GO, rcounter goes from 1 at counter 1 to 0 at counter 0.5, so the text grows
                // from scale 1 to 2.1 while fading out, then stays invisible until counter goes
                // below 0.
                float rcounter = Mathf.Clamp01((counter - 0.5f) / 0.5f);
                Color counterColor = txt_counter.color;
                counterScale = 1f + (1 - rcounter) * 1.1f;
                counterColor.a = rcounter;
                txt_counter.color = counterColor;
                txt_counter.SetText(string.Empty, true);
                txt_counter.SetText("GO", true);
            }

            txt_counter.transform.localScale = new Vector3(counterScale, counterScale, counterScale);
        }        
    }

    /// <summary>
    /// Shows star + 1, so a star index of 0 displays as 1; also plays the level-up particles and
    /// sound.
    /// </summary>
    public void UpdateStar(int star)
    {
        txt_Star.SetText((star + 1).ToString(), true);
        ps_levelUp.Play();
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Pursuit_Level_01);
    }

#region Button callbacks
    /// <summary>
    /// Stores the chosen scheme, logs it to analytics and moves the checkmark; buttons are not
    /// re-laid out until OnButtonControlSelect calls RefreshControls.
    /// </summary>
    void OnButtonControl(eControlType type)
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

        User.ControlType = type;
        Dictionary<string, string> pars = new Dictionary<string, string>();
        pars.Add("Mode", User.ControlType.ToString());
        PluginManager.analytics.TrackEvent(eEvent.ControlModeChanged, pars);

        goControlSelected_Tilt.SetActive(User.ControlType == eControlType.Tilt);
        goControlSelected_Touch.SetActive(User.ControlType == eControlType.TouchOneSide);
        goControlSelected_Touch2.SetActive(User.ControlType == eControlType.TouchTwoSides);
        goControlSelected_TiltManual.SetActive(User.ControlType == eControlType.Tilt_Manual);
        goControlSelected_TouchManual.SetActive(User.ControlType == eControlType.TouchOneSide_Manual);

        // Manual acceleration is enabled only for the two manual schemes.
        BikeController.Instance.isManualAccelerationEnabled = (User.ControlType == eControlType.Tilt_Manual || User.ControlType == eControlType.TouchOneSide_Manual);
    }

    /// <summary>
    /// Closes the first-play picker: restores time and bike, returns to state 1 and lays out
    /// buttons for the chosen scheme.
    /// </summary>
    void OnButtonControlSelect()
    {
        Time.timeScale = 1;
        BikeController.Instance.Pause(false);
        ShowHUD(1);
        RefreshControls();
    }

    /// <summary>
    /// Resumes from a tutorial popup back to the gameplay HUD.
    /// </summary>
    void OnButtonTutorial()
    {
        Time.timeScale = 1;
        BikeController.Instance.Pause(false);
        ShowHUD(1);
        // ShowHUD(1) just reactivated the countdown; a negative counter makes the next Update hide
        // it and reset it to 4, so the countdown does not replay after a tutorial.
        counter = -1;
    }

    /// <summary>
    /// Deletes the opponent cache, then loads the garage scene by its build index.
    /// </summary>
    void OnButtonMultiplayerExit()
    {
        MultiplayerVersusGUI.DeleteOpponentCacheFromDisc();
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        Application.LoadLevel((int)eScene.Garage);
    }
#endregion

    /// <summary>
    /// Per mission row, decides between a finished or failed icon and live text plus progress bar.
    /// </summary>
    void RefreshMissions()
    {
        MissionSystem.Level l = MissionSystem.GetActualLevel();
        for (int i = 0; i < l.missions.Count; i++)
        {
            bool failed = false;
            // Failed when unfinished and past its positive time limit, or, for one-match missions,
            // past a positive maxDistance.
            if (!MissionSystem.IsMissionFinished(i) && l.missions[i].timeLimit > 0 && MissionSystem.ingameParams.time > l.missions[i].timeLimit)
            {
                failed = true;
            }
            if (!MissionSystem.IsMissionFinished(i) && l.missions[i].maxDistance > 0 && MissionSystem.ingameParams.distance > l.missions[i].maxDistance && l.missions[i].isOneMatch)
            {
                failed = true;
            }

            if (MissionSystem.IsMissionFinished(i) || failed)
            {
                goMissionCompleted[i].SetActive(!failed);
                goMissionFailed[i].SetActive(failed);
                goMissionOncomingTraffic[i].SetActive(false);
                goMissionPoliceChase[i].SetActive(false);
                txt_missionTitles[i].gameObject.SetActive(false);
                txt_missionValues[i].gameObject.SetActive(false);
                progressBars[i].gameObject.SetActive(false);
            }
            else
            {
                goMissionCompleted[i].SetActive(false);
                goMissionFailed[i].SetActive(false);
                goMissionOncomingTraffic[i].SetActive(l.missions[i].isOnlyOpposingLane);
                goMissionPoliceChase[i].SetActive(l.missions[i].isPoliceChase || l.missions[i].type == MissionSystem.Mission.eType.reachPoliceLevel);
                txt_missionTitles[i].gameObject.SetActive(true);
                txt_missionValues[i].gameObject.SetActive(true);

                if (l.missions[i].maxDistance > 0 && l.missions[i].minDistance > MissionSystem.ingameParams.distance)
                {
                    // Before the distance window opens, shows the remaining distance divided by
                    // 1000, the same scaling UpdateScores uses for its km label.
                    txt_missionValues[i].SetText(string.Format(param_startsIn, Util.FormatFloat((l.missions[i].minDistance - MissionSystem.ingameParams.distance) / 1000f)), true);
                }
                else
                {
                    txt_missionValues[i].SetText(MissionSystem.ToStringParamProgress(i), true);
                }

                // Distance-window missions show the bar only once distance exceeds minDistance.
                if (l.missions[i].maxDistance > 0)
                {
                    progressBars[i].gameObject.SetActive(MissionSystem.ingameParams.distance > l.missions[i].minDistance);
                }

                // Bars count down what remains: timeLimit 60 with time 15 gives 0.75; minDistance
                // 1000, maxDistance 3000 and distance 1500 give 1 - 500 / 2000 = 0.75. A timeLimit
                // of exactly -1 with no maxDistance hides the bar.
                if (l.missions[i].timeLimit == -1 && l.missions[i].maxDistance <= 0)
                {
                    progressBars[i].gameObject.SetActive(false);
                }
                else if (l.missions[i].timeLimit > 0)
                {
                    progressBars[i].SetProgress(1 - Mathf.Clamp01(MissionSystem.ingameParams.time / l.missions[i].timeLimit));
                }
                else
                {
                    progressBars[i].SetProgress(1 - Mathf.Clamp01((MissionSystem.ingameParams.distance - l.missions[i].minDistance) / (l.missions[i].maxDistance - l.missions[i].minDistance)));
                }
            }
        }
    }

    /// <summary>
    /// Places the shared driving buttons at the named children of the layout chosen by
    /// User.ControlType, defaulting to the two-sided touch layout; a button whose child is absent
    /// stays hidden.
    /// </summary>
    void RefreshControls()
    {
        Transform trControlParent = goControlTouchTwoSides;
        switch (User.ControlType)
        {
            case eControlType.TouchOneSide:
                trControlParent = goControlTouchOneSide;
                break;
            case eControlType.TouchTwoSides:
                trControlParent = goControlTouchTwoSides;
                break;
            case eControlType.Tilt:
                trControlParent = goControlTilt;
                break;
            case eControlType.TouchOneSide_Manual:
                trControlParent = goControlTouchOneSideManual;
                break;
            case eControlType.Tilt_Manual:
                trControlParent = goControlTiltManual;
                break;
        }

        btnTurnLeft.gameObject.SetActive(false);
        if (trControlParent.FindChild("TurnLeft") != null)
        {
            btnTurnLeft.gameObject.SetActive(true);
            btnTurnLeft.transform.position = trControlParent.FindChild("TurnLeft").transform.position;
        }

        btnTurnRight.gameObject.SetActive(false);
        if (trControlParent.FindChild("TurnRight") != null)
        {
            btnTurnRight.gameObject.SetActive(true);
            btnTurnRight.transform.position = trControlParent.FindChild("TurnRight").transform.position;
        }

        btnBrake.gameObject.SetActive(false);
        if (trControlParent.FindChild("Brake") != null)
        {
            btnBrake.gameObject.SetActive(true);
            btnBrake.transform.position = trControlParent.FindChild("Brake").transform.position;
        }

        btnNitro.gameObject.SetActive(false);
        // The nitro button uses the layout's "Wheelie" child and is shown only from mission level
        // 2.
        if (trControlParent.FindChild("Wheelie") != null)
        {
            btnNitro.gameObject.SetActive(User.MissionLevel >= 2);
            btnNitro.transform.position = trControlParent.FindChild("Wheelie").transform.position;
        }

        btnAcceleration.gameObject.SetActive(false);
        if (trControlParent.FindChild("Acceleration") != null)
        {
            btnAcceleration.gameObject.SetActive(true);
            btnAcceleration.transform.position = trControlParent.FindChild("Acceleration").transform.position;
        }
    }
    
#region Public interface
    /// <summary>
    /// Refreshes score, distance, multipliers, combo bar, bonus lines and siren; score and distance
    /// text are rebuilt only when their values change.
    /// </summary>
    public void UpdateScores(int _score, int _distance, int _combo, int _comboMult, float _scoreMult, float _comboTimeT, float wheelieTime, float onComingTrafficTime, bool isPoliceChase)
    {
        if (lastScore != _score)
        {
            lastScore = _score;
            txt_score.SetText(Util.FormatCash(_score));
        }

        // The integer distance is divided by 1000 and compared with the float cache, e.g. 2350
        // shows as 2.35 formatted, plus " km".
        if (lastDistance != _distance / 1000f)
        {
            lastDistance = (_distance / 1000f);
            txt_distance.SetText(Util.FormatFloat(lastDistance)+" km");
        }
        // The score multiplier is rounded to an integer for display, so 1.4 shows "x1".
        txt_scoreMul.SetText("x" + (Mathf.RoundToInt(_scoreMult)));
        txt_comboMul.SetText("x" + (_comboMult));
        pb_comboTime.SetProgress(_comboTimeT);

        // Rebuilt on every call in a fixed order (high speed, wheelie, oncoming), each line ending
        // in a newline.
        scoreParams = string.Empty;
        if (isHighSpeed)
        {
            scoreParams += param_highSpeedStr + "\n";
        }
        if (wheelieTime > 0)
        {
            scoreParams += param_wheelieStr + "\n";
        }
        if (onComingTrafficTime > 0)
        {
            scoreParams += param_onComingStr + "\n";
        }
        txt_scoreParams.SetText(scoreParams);

        if (lastComboMult != _comboMult)
        {
            lastComboMult = _comboMult;

            // show/hide combo
            goCombo.SetActive(_comboMult > 0);
        }

        if (goSiren.activeSelf != isPoliceChase)
        {
            goSiren.SetActive(isPoliceChase);
        }

        // Red alpha is max(sin(20t), 0) and blue is its complement, so the lights alternate about
        // 3.2 times a second (20 / 2π).
        if (isPoliceChase)
        {
            Color c = rendSirenLightRed.material.color;
            c.a = Mathf.Max(Mathf.Sin(Time.time * 20f), 0);
            rendSirenLightRed.material.color = c;

            Color c2 = rendSirenLightBlue.material.color;
            c2.a = 1 - c.a;
            rendSirenLightBlue.material.color = c2;
        }
    }

    /// <summary>
    /// High speed means at least 80% of max: with max 200, from 160; top-speed time accumulates
    /// from 195 upward.
    /// </summary>
    public void UpdateSpeed(int _speed, int _maxspeed)
    {
        isHighSpeed = _speed >= _maxspeed * 0.8f;

        if (_speed >= _maxspeed - 5)
        {
            topSpeedTime +=  Time.deltaTime;
        }
        else
        {
            topSpeedTime = 0;
        }
    }

    float lastTime = -1;
    /// <summary>
    /// Vector3.zero marks "not placed yet", so the first computed position is taken directly
    /// instead of smoothed.
    /// </summary>
    Vector3 enemyScreenPosSmoothed = Vector3.zero;

    /// <summary>
    /// Updates the race bars, progress icons and enemy label; once own progress reaches 1 it
    /// returns early, freezing the display.
    /// </summary>
    public void UpdateMultiplayer(float time, float progress, float enemyTime, float enemyProgress, Vector3 enemyPos)
    {
        if (progress >= 1)
        {
            return;
        }

        if (lastTime != time / 0.1f)
        {
            lastTime = time;
            txt_multiplayer_elapsed_time.SetText(Util.GetFormattedTimeMillisec(time));
        }

        pb_multiplayer_my.SetProgress(Mathf.Clamp01(progress));
        pb_multiplayer_enemy.SetProgress(Mathf.Clamp01(enemyProgress));

        Vector3 pos = icon_my_progress.transform.localPosition;
        // Progress 0 to 1 maps to local x 0 to 950 on the track bar.
        pos.x = Mathf.Lerp(0f, 950f, progress);
        icon_my_progress.transform.localPosition = pos;

        pos = icon_enemy_progress.transform.localPosition;
        pos.x = Mathf.Lerp(0f, 950f, enemyProgress);
        icon_enemy_progress.transform.localPosition = pos;

        // Gaps use 5000 per unit of progress: 0.42 against 0.40 gives 100. A tie counts as this
        // player leading, because the first call uses ≥ and the second uses >.
        multiplayer_playerInfo1.UpdateStats(Mathf.RoundToInt(((progress - enemyProgress) * 5000)), time, progress >= 1f, progress >= enemyProgress, true);
        multiplayer_playerInfo2.UpdateStats(Mathf.RoundToInt(((enemyProgress - progress) * 5000)), enemyTime, enemyProgress >= 1f, enemyProgress > progress, false);


        // Shown as "+100 m" when ahead; a negative gap keeps its own minus sign.
        float enemyDistance = Mathf.RoundToInt(((progress - enemyProgress) * 5000));
        txt_enemyInfo_distance.SetText((enemyDistance > 0 ? "+" : string.Empty) + enemyDistance + " m", true);
                
        // The label floats above the enemy by 15% of how far they lead, at least 5: leading by 100
        // gives 15, otherwise 5.
        Vector3 enemyInfoPos = enemyPos + Vector3.up * Mathf.Max(-enemyDistance * 0.15f, 5f);
        Vector3 screenPos;
        // Within 3 units ahead of the camera, or behind it, the label is pinned on the GUI camera:
        // t rises from 0 at 3 units to 1 at 0, y moves from viewport 0.8 to 0.2, and x follows the
        // lateral offset from the bike / 20, clamped to ±0.4 (10 units right gives 0.9).
        float enemyDist = enemyInfoPos.z - Camera.main.transform.position.z;
        if (enemyDist < 3)
        {
            float t = (3f - Mathf.Max(enemyDist, 0)) / 3f;
                        
            enemyInfoPos.z = Camera.main.transform.position.z + t * 3;
            enemyInfoPos.y = Camera.main.transform.position.y - t * 0.2f;
            screenPos = GUI2D.Instance.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(Mathf.Clamp((enemyInfoPos.x - BikeController.Instance.transform.position.x) / 20f, -0.4f, 0.4f) + 0.5f, 0.8f - t * 0.6f, 0));
        }
        else
        {
            // Otherwise the main camera's viewport point is reused on the GUI camera, so the label
            // tracks the enemy on screen.
            Vector3 viewP = Camera.main.WorldToViewportPoint(enemyInfoPos);
            screenPos = GUI2D.Instance.GetComponent<Camera>().ViewportToWorldPoint(viewP);
        }
        screenPos.z = 0;
        if (enemyScreenPosSmoothed == Vector3.zero)
        {
            enemyScreenPosSmoothed = screenPos;
        }
        else
        {
            // Each frame closes 20 × deltaTime of the gap, about a third at 60 fps.
            enemyScreenPosSmoothed += (screenPos - enemyScreenPosSmoothed) * Time.deltaTime * 20f;
        }
        goEnemyInfos.transform.position = enemyScreenPosSmoothed;
    
        if (enemyProgress >= 1)
        {
            isEnemyFinished = true;
        }
        goMultiPlayerEnemyFinished.SetActive(isEnemyFinished);
    }

    /// <summary>
    /// Clears the timer and plays the finish animation; callers yielding on it wait 3 seconds.
    /// </summary>
    public IEnumerator OnMultiplayerFinish(float time)
    {
        txt_multiplayer_elapsed_time.SetText(string.Empty, true);
        goMultiPlayerFinished.SetActive(true);
        goMultiPlayerFinished.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Queues behind any banner on screen; no yield between the zero check and the increment, so
    /// two waiting calls cannot both start.
    /// </summary>
    public IEnumerator ShowMissionCompleted(MissionSystem.Mission mission)
    {
        while (missionsInQueue > 0)
        {
            yield return 0;
        }

        missionsInQueue++;

        List<MissionSystem.Mission> m = MissionSystem.GetActualLevel().missions;
        // Particles play on the first mission row whose type matches, so two missions of one type
        // both flash the first row.
        for (int i = 0; i < m.Count; i++)
        {
            if (m[i].type == mission.type)
            {
                psMissionCompleted[i].Play(true);
                break;
            }
        }

        txtMissionCompletedTitle.SetText(mission.ToString(), true);

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Mission_Complete_01);

        float t = 0;
        Vector3 pos = trMissionCompleted.localPosition;
        // Slides in from y 150 to 0 in 0.5 s (t grows at 2 per second), holds 5 s, slides out 0.5
        // s, about 6 s per banner.
        while (t < 1)
        {
            t+= Time.deltaTime * 2;
            pos.y = Mathf.Lerp(150, 0, t);
            trMissionCompleted.localPosition = pos;
            yield return 0;
        }

        yield return new WaitForSeconds(5);

        t=0;
        while (t < 1)
        {
            t+= Time.deltaTime * 2;
            pos.y = Mathf.Lerp(0, 150, t);
            trMissionCompleted.localPosition = pos;
            yield return 0;
        }

        missionsInQueue--;
    }

    /// <summary>
    /// Blinks the roadblock message for 2 s while cos(10t) &gt; 0, a period of about 0.63 s, and
    /// ends hidden.
    /// </summary>
    public IEnumerator ShowPoliceRoadblockMessage()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

        float t = 0;
        while (t < 2)
        {
            t += Time.deltaTime;

            trPoliceRoadblockMessage.gameObject.SetActive(Mathf.Cos(t * 10) > 0);

            yield return 0;
        }

        trPoliceRoadblockMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Last state passed to ShowHUD: 1 play, 2 video revive, 3 cash revive, 4 control picker, 5 to
    /// 7 tutorials; any other value shows none of these panels.
    /// </summary>
    public int hudState = -1;

    /// <summary>
    /// Activates the one panel matching n and hides the rest; only those panels are null-checked,
    /// and the other objects used here must be assigned.
    /// </summary>
    public void ShowHUD(int n)
    {
        hudState = n;
        isEscEnabled = (n == 1);

        if (goHUD != null)
            goHUD.SetActive(n == 1);

        if (goReviveForVideo != null)
            goReviveForVideo.SetActive(n == 2);

        if (goReviveForCash != null)
            goReviveForCash.SetActive(n == 3);

        if (goControlSelect != null)
            goControlSelect.SetActive(n == 4);

        if (goTutorialBrake != null)
            goTutorialBrake.SetActive(n == 5);

        if (goTutorialWheelie != null)
            goTutorialWheelie.SetActive(n == 6);

        if (goTutorialManual != null)
            goTutorialManual.SetActive(n == 7);

        // Every switch to state 1 restarts the countdown from counter, so after a revive it shows
        // 3, 2, 1, GO again unless counter was set negative.
        txt_counter.gameObject.SetActive(n == 1);
        txt_multiplayer_todo.gameObject.SetActive(txt_counter.gameObject.activeSelf);

        Debug.Log("---------------------- SHOW HUD - "+n);

        // Nitro is forced hidden below mission level 2, whatever RefreshControls did.
        if (User.MissionLevel < 2)
        {
            btnNitro.gameObject.SetActive(false);
        }

        goSinglePlayer.SetActive(User.GameMode != eGameMode.Multiplayer);
        goMultiPlayer.SetActive(User.GameMode == eGameMode.Multiplayer);
        goMultiPlayerFinished.SetActive(false);
    }

    /// <summary>
    /// Awaited by the caller; returns at once under 5 plays, or when neither a video ad nor enough
    /// cash for REVIVE_CASH_COST[reviveCount] is available, with video preferred over cash.
    /// </summary>
    public IEnumerator WaitForRevive(int reviveCount)
    {
        if (User.PlayCount < 5)
        {
            yield break;
        }

        if (PluginManager.ads.IsVideoAdAvailable())
        {
            ShowHUD(2);
        }
        else if (User.Cash >= GameLogic.REVIVE_CASH_COST[reviveCount])
        {
            ShowHUD(3);
            txt_reviveCash.SetText("$"+Util.FormatCash(GameLogic.REVIVE_CASH_COST[reviveCount]), true);
        }
        else
        {
            yield break;
        }
        
        // A 4 s offer: the button's _Alpha rises as 1 - reviveT / 4, e.g. 0.5 after 2 s; taps
        // shorten or end it through reviveT.
        reviveT = 4;
        while (reviveT > 0)
        {
            reviveT -= Time.deltaTime;

            if (rend_reviveVideo != null)
            {
                rend_reviveVideo.material.SetFloat("_Alpha", 1 - reviveT / 4f);
            }

            if (rend_reviveCash != null)
            {
                rend_reviveCash.material.SetFloat("_Alpha", 1 - reviveT / 4f);
            }

            yield return 0;
        }

        // Without a revive, all panels are hidden (state 0) when the offer runs out.
        if (!GameLogic.wasRevived)
        {
            ShowHUD(0);
        }

        yield return new WaitForSeconds(0.2f);

        // A tapped revive keeps the caller waiting until OnVideoCompleted or OnVideoCancelled
        // resets the state.
        while (reviveBtnTappedState > 0)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Fades the input icons' alpha from 0.75 to 0.45 at 0.05 per second, about 6 s.
    /// </summary>
    IEnumerator FlashInputButtons()
    {
        Color c = Color.white;
        c.a = 0.75f;
        while (c.a > 0.45f)
        {
            c.a -= Time.deltaTime * 0.05f;
            foreach (MeshRenderer mr in rend_inputIcons)
            {
                if (mr == null || mr.material == null)
                {
                    yield break;
                }
                mr.material.color = c;
            }
            yield return 0;
        }
    }
#endregion

#region Button callbacks

    /// <summary>
    /// Bound to Escape in Show as well as to the pause button: pauses the bike, closes this GUI and
    /// opens the pause GUI.
    /// </summary>
    IEnumerator OnButtonPauseIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
        BikeController.Instance.Pause(true);
        GUI2D.Instance.CloseGUI(this);
        GUI2D.Instance.OpenGUI(GUI2D.eID.pause, GUI2D.eID.garage, GUI2D.eID.hud);

        yield break;
    }

    /// <summary>
    /// Sets the direction flag and turning on BikeController; this class never clears them.
    /// </summary>
    void OnButtonTurnLeft()
    {
        BikeController.Instance.turnLeft = true;
        BikeController.Instance.turning = 1;
    }

    void OnButtonTurnRight()
    {
        BikeController.Instance.turnRight = true;
        BikeController.Instance.turning = 1;
    }

    /// <summary>
    /// Brake, nitro and manual acceleration are ignored while BikeController.Instance.counter is 1
    /// or more.
    /// </summary>
    void OnButtonBrake()
    {
        if (BikeController.Instance.counter < 1)
           BikeController.Instance.brake = true;
    }

    void OnButtonNitro()
    {
        if (BikeController.Instance.counter < 1)
            BikeController.Instance.nitro = true;
    }

    void OnButtonAcceleration()
    {
        if (BikeController.Instance.counter < 1)
            BikeController.Instance.accelerate_manual = true;
    }

    /// <summary>
    /// Ends the offer (reviveT 0) and returns to play. If the video button is tapped but no ad is
    /// available any more, the cash path is taken instead.
    /// </summary>
    void OnButtonRevive(bool forVideo)
    {
        reviveBtnTappedState = 1;
        IsReviveInProgress = true;

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

        reviveT = 0;
        ShowHUD(1);
        isCashRevive = false;
        if (forVideo && PluginManager.ads.IsVideoAdAvailable())
        {
            SoundManager.Instance.StopAmbient();
            SoundManager.Instance.StopMusic();
            BikeController.Instance.SoundPause(true);

            // Audio is stopped and OnVideoCompleted registered as Game.LastVideoAction before the
            // ad is shown.
            Game.LastVideoAction = OnVideoCompleted;
            isCashRevive = false;
            PluginManager.ads.ShowVideoAd();
        }
        else
        {
            // Cash is charged for the bike's reviveCount and the revive runs at once on GUI2D.
            User.ReviveForCash(BikeController.Instance.reviveCount);
            isCashRevive = true;
            GUI2D.Instance.StartCoroutine(OnVideoCompleted());
        }
    }

    /// <summary>
    /// Shortens the offer by 2 s, so two taps end a fresh 4 s offer.
    /// </summary>
    void OnButtonReviveBackground()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
        reviveT -= 2f;
    }

    /// <summary>
    /// Logs the revive type, clears reviveBtnTappedState so WaitForRevive can return, revives game
    /// and bike, and waits for the end of frame before restarting music and ambient (type 1 on
    /// TropicalStorm, else 0).
    /// </summary>
    public IEnumerator OnVideoCompleted()
    {
        Dictionary<string, string> analPars = new Dictionary<string, string>();
        analPars.Add("Type", isCashRevive ? "Cash" : "Video");
        PluginManager.analytics.TrackEvent(eEvent.Revive, analPars);

        reviveBtnTappedState = 0;
        GameLogic.Instance.Revive();
        GameLogic.wasRevived = true;
        BikeController.Instance.Revive(false);
        ShowHUD(1);
        yield return new WaitForEndOfFrame();
        SoundManager.Instance.PlayMusic(false);
        SoundManager.Instance.PlayAmbient((SoundManager.eAmbientType) (RoadGenerator.Instance.levelData.LevelType == eLevel.TropicalStorm ? 1 : 0));
        IsReviveInProgress = false;
        yield return 0;
    }

    /// <summary>
    /// Clears the revive flags, hides every panel (state 0) and restarts music, so WaitForRevive
    /// returns with no revive.
    /// </summary>
    public void OnVideoCancelled()
    {
        reviveBtnTappedState = 0;
        IsReviveInProgress = false;
        GameLogic.wasRevived = false;
        ShowHUD(0);
        SoundManager.Instance.PlayMusic(false);
    }
#endregion
}
