/*
 * Runs the pause menu during a match. It lists the current level's missions, lets the player
 * resume or quit to the garage, and shows a fullscreen ad after 5 seconds with no taps. Init
 * switches to menu music and stops ambient sound. Show resets the ad timer and records the control
 * type, which both exits compare to decide whether to report a change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseGUI : GUI_Base {
	[Space(5*4)]
	public MissionElement[] missions;
	public Transform btn_continue;
	public Transform btn_exit;

    private eControlType initialControlType;
    /// <summary>
    /// Seconds left before the fullscreen ad. Any tap resets it to 5, and after the ad it is set to
    /// 99999 (about 27.8 hours), so at most one ad plays until Show resets it.
    /// </summary>
    private float adCountdown;
    

	#region Public Methods
	
	private const float AD_COUNTDOWN_TIME = 5f;

	public void Init() {
		RefreshGUI();
		
		SoundManager.Instance.PlayMusic(true);
		SoundManager.Instance.StopAmbient();
		
		MissionSystem.Level level = MissionSystem.GetActualLevel();
		
		// The mission slots are fixed. With 3 slots and 2 missions, slot 2 is hidden. The last
		// argument is true for a mission that was not already finished before this match, and
		// skipping is disabled in every shown slot.
		for(int i=0; i<this.missions.Length; i++) {
			if(i < level.missions.Count) {
				this.missions[i].gameObject.SetActive(true);
				this.missions[i].SetToAfterMatch(
					level.missions[i], 
					MissionSystem.missionParams[i], 
					MissionSystem.IsMissionFinished(i), 
					!MissionSystem.IsMissionFinishedBeforeMatch(User.MissionLevel, i)
				);
				this.missions[i].DisableSkip();
			}
			else {
				this.missions[i].gameObject.SetActive(false);
			}
		}
	}
	
	private void RefreshGUI() {
	}

	public IEnumerator Show() {
        this.initialControlType = User.ControlType;
        this.adCountdown = AD_COUNTDOWN_TIME;

		base.gameObject.SetActive(false);
		base.transform.position = Vector3.down * 10000f;

        OnEscapePressed = OnButtonResumeIE;

		yield return GUI2D.Instance.StartCoroutine(base.Show());
	}
		
	protected override void Update() {
		base.Update();
		
		if(GUI2D.Instance.tappedObject != null) {
            if (GUI2D.Instance.tappedObject == btn_exit)
            {
				GUI2D.Instance.StartCoroutine(this.OnButtonGarageIE());
			}
			else if(GUI2D.Instance.tappedObject == btn_continue) {
				GUI2D.Instance.StartCoroutine(this.OnButtonResumeIE());
			}

            // Any tapped object, even one that is not a button here, restarts the idle countdown.
            adCountdown = AD_COUNTDOWN_TIME;
        }

        adCountdown -= Time.deltaTime;
        if (adCountdown < 0)
        {
            adCountdown = 99999f;
            PluginManager.ads.ShowFullscreenAd();
        }
    }

	#endregion //Public Methods
	
	#region Callbacks
	
	private IEnumerator OnButtonGarageIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);

        if (this.initialControlType != User.ControlType)
        {
            Dictionary<string, string> analPars = new Dictionary<string, string>();
            analPars.Add("Mode", User.ControlType.ToString());
            PluginManager.analytics.TrackEvent(eEvent.ControlModeChanged, analPars);
        }

		// The match is canceled in MissionSystem before the garage scene is loaded by its build
		// index.
		MissionSystem.OnMatchCanceled();
		Application.LoadLevel((int)eScene.Garage);
		
		yield break;
	}
	
	private IEnumerator OnButtonResumeIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		GUI2D.Instance.HideTopBarGUI();
		// Resuming reverses Init: it unpauses the bike, switches to in-game music and restarts the
		// ambient sound, using storm ambience only on TropicalStorm levels.
		HUD.needCounter = false;
		BikeController.Instance.Pause(false);
		SoundManager.Instance.PlayMusic(false);
		SoundManager.Instance.PlayAmbient(RoadGenerator.Instance.levelData.LevelType == eLevel.TropicalStorm ? SoundManager.eAmbientType.Storm : SoundManager.eAmbientType.Normal);

        if (this.initialControlType != User.ControlType)
        {
            Dictionary<string, string> analPars = new Dictionary<string, string>();
            analPars.Add("Mode", User.ControlType.ToString());
            PluginManager.analytics.TrackEvent(eEvent.ControlModeChanged, analPars);
        }

        GUI2D.Instance.HandleNavigationNext(this);
		yield break;
	}
	
	#endregion //Callbacks
}
