/*
 * Drives the game-mode selection screen, where the player picks one of four modes and starts a
 * run. Init sets up locks, the fuel panel and texts, and may show a fullscreen ad. Update then
 * routes each tap to a handler once the ad delay has passed, and it redraws the fuel bar every
 * frame. Pressing play goes through CheckGameMode, which can block the start with a popup or a
 * lane-switch prompt; that prompt's OnButtonYes and OnButtonNo callbacks then consume a life and
 * start the run.
 */
using UnityEngine;
using System.Collections;

public class GameModeSelectorGUI : GUI_Base {

	[Space(20)]
	public Transform	btn_back;
	public Transform	btn_play;
	public Transform	btn_oneWay;
	public Transform	btn_twoWay;
	public Transform	btn_police;
	public Transform	btn_multi;
	public Transform	btn_ranking;

	[Space(10)]
	// High Scores
	public TextMesh txt_highscore_oneWay;
	public TextMesh txt_highscore_twoWay;
	public TextMesh txt_highscore_policeChase;
	public TextMesh txt_highscore_multi;

	// Selected Mode
	public GameObject	go_OneWay_selected;
	public GameObject	go_TwoWay_selected;
	public GameObject	go_Police_selected;
	public GameObject	go_Multi_selected;

	// Locking Level
	public GameObject	go_TwoWay_locked;
	public GameObject	go_Police_locked;
	public GameObject	go_Multi_locked;

	// Fuel
	[Space(10)]
	public GameObject	goFuel;
	public Progressbar	pbFuel;
	public MeshRenderer	rendFuel;
	public TextMesh		txt_fuelTime;
	public TextMesh		txt_twoWayUnlockLevel;
	public TextMesh		txt_policeUnlockLevel;
	public TextMesh		txt_multiUnlockLevel;

	/// <summary>
	/// Seconds left during which taps are ignored; Init sets it to 1 when it shows an ad, and
	/// Update counts it down.
	/// </summary>
	private float denyTime		= 0;
	/// <summary>
	/// Set once a life has been spent to start a run, so repeated play taps do nothing; this class
	/// only ever sets it to true.
	/// </summary>
	private bool isPlayTapped	= false;
	private string strFull		= string.Empty;
	/// <summary>
	/// Static, so the count carries over between openings of the screen.
	/// </summary>
	private static int checkGameModes = 0;

	public static int multiplayerSeed;

	// ********************************
	// GUI
	// ********************************

	public void Init() {
		TopBarGUI.activeGUIID = GUI2D.eID.gm_select;

		goFuel.SetActive(! User.HasPremiumIAP);


		// add lockings for special modes
		bool modeTwoWaysUnlocked = User.MissionLevel >= User.GM_TWOWAY_UNLOCK_LEVEL;
		bool modePoliceChaseUnlocked = User.MissionLevel >= User.GM_POLICE_UNLOCK_LEVEL;
		bool modeMultiplayerUnlocked = User.MissionLevel >= User.GM_MULTIPLAYER_UNLOCK_LEVEL;
		
		go_TwoWay_locked.SetActive(! modeTwoWaysUnlocked);
		go_Police_locked.SetActive(! modePoliceChaseUnlocked);
		go_Multi_locked.SetActive(! modeMultiplayerUnlocked);
		
		btn_twoWay.GetComponent<BoxCollider2D>().enabled = modeTwoWaysUnlocked;
		btn_police.GetComponent<BoxCollider2D>().enabled = modePoliceChaseUnlocked;
		btn_multi.GetComponent<BoxCollider2D>().enabled = modeMultiplayerUnlocked;
		
		// Shows the constant plus one, so an unlock constant of 4 reads as 5, while MissionLevel
		// only has to reach 4.
		txt_twoWayUnlockLevel.SetText(User.GM_TWOWAY_UNLOCK_LEVEL + 1 + string.Empty);
		txt_policeUnlockLevel.SetText(User.GM_POLICE_UNLOCK_LEVEL + 1 + string.Empty);
		txt_multiUnlockLevel.SetText(User.GM_MULTIPLAYER_UNLOCK_LEVEL + 1 + string.Empty);

		strFull = Localization.Localize("GAMEMODESELECTION_full");

		RefreshModes();

		denyTime = 0;
		// The nested ifs act as one condition. The counter rises on every Init, and an ad shows
		// only when count%3 is not 1: counts 2 and 3 show one, count 4 doesn't. It also needs more
		// than five plays, ads enabled and the test flag not equal to 1.
		GameLogic.PossibleAdCount++;
		if( GameLogic.PossibleAdCount%3 != 1 )
		if( User.PlayCount > 5 )
		if( PluginManager.ads.AdsEnabled == true )
		if( User.TestUserAdsEnabled != 1 ) {
			denyTime = 1;
			PluginManager.ads.ShowFullscreenAd();
		}
	}

	public IEnumerator Show() {
		// The screen is deactivated and moved far below view before the base show runs.
		gameObject.SetActive(false);
		transform.position = Vector3.down * 10000;
		OnEscapePressed = OnButtonBackIE;
		yield return GUI2D.Instance.StartCoroutine( base.Show() );
		MissionSystem.OnResetLastMatchData();
	}

	// *******************************
	// ****  U N I T Y   M E T H O D  
	// *******************************

	protected override void Update() {
		base.Update();

		denyTime -= Time.deltaTime;

		// At most one handler starts per frame, chosen by comparing the tapped object with each
		// button transform.
		if( GUI2D.Instance.tappedObject != null && denyTime <= 0 ) {
			if( GUI2D.Instance.tappedObject == btn_oneWay ) {
				GUI2D.Instance.StartCoroutine(OnButtonNormalIE());
			}
			else if( GUI2D.Instance.tappedObject == btn_twoWay ) {
				GUI2D.Instance.StartCoroutine(OnButtonReverseIE());
			}
			else if( GUI2D.Instance.tappedObject == btn_police ) {
				GUI2D.Instance.StartCoroutine(OnButtonPoliceChaseIE());
			}
			else if( GUI2D.Instance.tappedObject == btn_multi ) {
				GUI2D.Instance.StartCoroutine(OnButtonMultiIE());
			}
			else if( GUI2D.Instance.tappedObject == btn_back ) {
				GUI2D.Instance.StartCoroutine(OnButtonBackIE());
			}
			else if( GUI2D.Instance.tappedObject == btn_play ) {
				GUI2D.Instance.StartCoroutine(OnButtonPlayIE());
			}
			else if( GUI2D.Instance.tappedObject == btn_ranking ) {
				OnButtonRanking();
			}
		}
		// Called every frame outside the tap check, so the recharge countdown keeps updating while
		// taps are blocked.
		RefreshEnergy();
	}

	// ********************************
	// METHODS
	// ********************************

	private void RefreshModes() {

		// highscore
		txt_highscore_oneWay.SetText(Util.FormatCash(User.BestScoreOneWay));
		txt_highscore_twoWay.SetText(Util.FormatCash(User.BestScoreTwoWay));
		txt_highscore_policeChase.SetText(Util.FormatCash(User.BestScorePoliceChase));
		txt_highscore_multi.SetText(Util.FormatCash(User.MultiplayerWins));

		// selected
		go_OneWay_selected.SetActive(User.GameMode == eGameMode.Normal);
		go_TwoWay_selected.SetActive(User.GameMode == eGameMode.Reverse);
		go_Police_selected.SetActive(User.GameMode == eGameMode.Police);
		go_Multi_selected.SetActive(User.GameMode == eGameMode.Multiplayer);
	}

	private void RefreshEnergy() {
		int numFuel					= User.Lives;
		int maxFuel					= User.USER_MAX_LIVES;
		// The 1f factor forces float division, so 3 of 5 lives gives 0.6 rather than 0.
		float fuelProgress			= numFuel*1f/maxFuel;
		pbFuel.SetProgress(fuelProgress);

		rendFuel.material.mainTextureScale = new Vector2(fuelProgress, 1);

		// Below the maximum the recharge countdown shows; at the maximum the localized text loaded
		// in Init shows.
		if( numFuel < maxFuel )
			txt_fuelTime.SetText(Util.GetFormattedTime(User.GetRechargeCountdown()));
		else
			txt_fuelTime.SetText(strFull);
	}

	
	// *******************************
	// ****  B U T T O N   E V E N T S
	// *******************************

	private IEnumerator OnButtonNormalIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.GameMode = eGameMode.Normal;
		RefreshModes();
		yield break;
	}

	private IEnumerator OnButtonReverseIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.GameMode = eGameMode.Reverse;
		RefreshModes();
		yield break;
	}

	private IEnumerator OnButtonPoliceChaseIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.GameMode = eGameMode.Police;
		RefreshModes();
		yield break;
	}

	private IEnumerator OnButtonMultiIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.GameMode = eGameMode.Multiplayer;
		RefreshModes();
		yield break;
	}

	private IEnumerator OnButtonBackIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);

		// When the loaded scene index is 1, back navigation goes through GUI2D; from any other
		// scene the Garage scene is loaded.
		if( Application.loadedLevel == 1 ) {
			GUI2D.Instance.HandleNavigationBack(this);
		}
		else {
			Application.LoadLevel((int)eScene.Garage);
		}
		yield break;
	}

	private IEnumerator OnButtonPlayIE() {

		if( isPlayTapped ) {
			yield break;
		}
		
		// A true result means a popup or the lane-switch prompt has taken over, so no life is
		// consumed here.
		if( CheckGameMode() ) {
			yield break;
		}
		
		// The life is taken before any transition; if none is left, the out-of-energy screen
		// replaces this one.
		if( User.ConsumeLives(1) ) {
			isPlayTapped = true;

			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

			
			if( ! User.HasPremiumIAP ) {
				yield return new WaitForSeconds(.1f);
			}


			if( User.GameMode == eGameMode.Multiplayer ) {
				GUI2D.Instance.CloseGUI(this);
				GUI2D.Instance.OpenGUI(GUI2D.eID.multiplayer_versus);
			}
			else {
				GUI2D.Instance.StartCoroutine( GUI2D.Instance.CloseAll(true) );
				Application.LoadLevel( "game" );
			}
		}
		else {
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
			GUI2D.Instance.CloseGUI(this);
			GUI2D.Instance.OpenGUI(GUI2D.eID.outofenergy);
		}
	}

	private void OnButtonRanking() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		PluginManager.social.ShowLeaderboards();
	}




	/// <summary>
	/// Returns true when starting must stop. Multiplayer needs network reachability and a Google
	/// Play Games login, and each failure shows an OK popup. Reverse always passes. Every other
	/// mode, multiplayer included, then goes on to the mission scan.
	/// </summary>
	private bool CheckGameMode() {

		if( User.GameMode == eGameMode.Multiplayer ) {
			// Internet connection available?
			if( Application.internetReachability == NetworkReachability.NotReachable ) {
				GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")) );
				return true;
			}

			if( PluginManager.social.IsLoggedIn(eSocialAdapter.GooglePlayServices) == false ) {
				GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_login_googleplayservices")) );
				return true;
			}
		}

		if( User.GameMode == eGameMode.Reverse ) {
			return false;
		}

		// check if player needs to drive in opposite lane in actual mission
		MissionSystem.Level level = MissionSystem.GetActualLevel();


		bool needsSwitch = false;
		// Looks for any unfinished mission that is limited to the opposing lane or timed in the
		// opposite lane; the first match ends the scan.
		for( int i=0; i<level.missions.Count; i++ ) {
			if(
				(level.missions[i].isOnlyOpposingLane == true
					|| level.missions[i].type == MissionSystem.Mission.eType.oppositeLaneTime)
				&& MissionSystem.IsMissionFinished(i) == false
			) {
				needsSwitch = true;
				break;
			}
		}

		if( needsSwitch == true ) {
			// Post-increment: counter values 0, 3 and 6 show the prompt and return true, while 1,
			// 2, 4 and 5 return false and let play go on.
			if( checkGameModes++%3 != 0 ) {
				return false;
			}
			StartCoroutine( GUI2D.Instance.ShowGameModeGUI(OnButtonNo, OnButtonYes) );
		}
		return needsSwitch;
	}

	/// <summary>
	/// Switches to Reverse, then starts the run as the play handler does, but without checking
	/// isPlayTapped or waiting for non-premium users.
	/// </summary>
	void OnButtonYes() {
		StartCoroutine( GUI2D.Instance.CloseGameModeGUI() );
		User.GameMode = eGameMode.Reverse;
		
		if( User.ConsumeLives(1) ) {
			isPlayTapped = true;

			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

			
			if( User.GameMode == eGameMode.Multiplayer ) {
				GUI2D.Instance.CloseGUI(this);
				GUI2D.Instance.OpenGUI(GUI2D.eID.multiplayer_versus);
			}
			else {
				GUI2D.Instance.StartCoroutine( GUI2D.Instance.CloseAll(true) );
				Application.LoadLevel( "game" );
			}
		}
		else {
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
			GUI2D.Instance.CloseGUI(this);
			GUI2D.Instance.OpenGUI(GUI2D.eID.outofenergy);
		}
	}

	/// <summary>
	/// Keeps the chosen mode and starts the run the same way as OnButtonYes.
	/// </summary>
	void OnButtonNo() {
		StartCoroutine( GUI2D.Instance.CloseGameModeGUI() );
		
		if( User.ConsumeLives(1) ) {
			isPlayTapped = true;
			
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

			
			if( User.GameMode == eGameMode.Multiplayer ) {
				GUI2D.Instance.CloseGUI(this);
				GUI2D.Instance.OpenGUI(GUI2D.eID.multiplayer_versus);
			}
			else {
				GUI2D.Instance.StartCoroutine( GUI2D.Instance.CloseAll(true) );
				Application.LoadLevel( "game" );
			}
		}
		else {
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
			GUI2D.Instance.CloseGUI(this);
			GUI2D.Instance.OpenGUI(GUI2D.eID.outofenergy);
		}
	}
} // class
