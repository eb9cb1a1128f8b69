/*
 * Runs the options screen, where the player toggles sound, music, shadows, helmet and post
 * effects, picks one of five control types, steps tilt sensitivity, cycles the language, and opens
 * credits, the Facebook reward or goes back. Show records the starting control type and parks the
 * object 10000 units down before the base show, and Init then fills the visuals and texts. Update
 * matches the tapped transform against each button. Every handler writes the new value into User
 * first and then calls RefreshGUI, so the on/off objects always mirror the stored settings.
 * Leaving through back or escape reports a control change only if the final type differs from the
 * one recorded in Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptionsGUI : GUI_Base {
	/// <summary>
	/// Space only adds a gap of 20 (5*4) in the Inspector and has no effect at runtime.
	/// </summary>
	[Space(5*4)]
	public TextMesh txt_title;
	public TextMesh txt_controls_title;

	[Space(5*2)]
	public Transform btn_shadows;
	public TextMesh txt_shadows_title;
	public Transform btn_sound;
	public TextMesh txt_sounds_title;
	public Transform btn_music;
	public TextMesh txt_music_title;
	public Transform btn_language;
	public TextMesh txt_language_title;
	public TextMesh txt_language;
	public Transform btn_credits;
	public TextMesh txt_credits_title;
	public Transform btn_facebook;
	public TextMesh txt_facebook_title1;
	public TextMesh txt_facebook_title2;
	public Transform btn_back;
	public TextMesh txt_back_title;
	public Transform btn_helmet;
	public TextMesh txt_helmet_title;
	public Transform btn_postfx;
						
	[Space(5*2)]
	public GameObject goSoundOn;
	public GameObject goSoundOff;
	
	[Space(5*2)]
	public GameObject goMusicOn;
	public GameObject goMusicOff;
	
	[Space(5*2)]
	public GameObject goShadowsOff;
	public GameObject goShadowsOn;

	[Space(5*2)]
	public GameObject goHelmetOff;
	public GameObject goHelmetOn;

	[Space(5*2)]
	public GameObject goPostFXOff;
	public GameObject goPostFXOn;

	[Space(5*2)]
    public GameObject goControlSelected_Touch;
    public GameObject goControlSelected_Touch2;
    public GameObject goControlSelected_Tilt;
    public GameObject goControlSelected_Tilt_manual;
    public GameObject goControlSelected_Touch_manual;
	public Transform btn_controlTouch;
    public Transform btn_controlTouch2;
	public Transform btn_controlTilt;
    public Transform btn_controlTiltManual;
    public Transform btn_controlTouchManual;

	[Space(5*2)]
	public Transform btn_tiltSensivityPlus;
	public Transform btn_tiltSensivityMinus;
	public TextMesh txt_tiltSensitivity_title;
	public TextMesh txt_tiltSensitivity_value;

    /// <summary>
    /// Captured in Show and compared on exit, so switching Tilt to TouchOneSide and back to Tilt
    /// sends no ControlModeChanged event.
    /// </summary>
    private eControlType initialControlType;


    /// <summary>
    /// RefreshLocalization gives this renderer the one of the nine materials that matches the
    /// current language.
    /// </summary>
    public MeshRenderer msh_lang;
	public Material mat_lang_ENG, mat_lang_BRA, mat_lang_FRA, mat_lang_ESP, mat_lang_RUS, mat_lang_HUN, mat_lang_THA, mat_lang_IND, mat_lang_TUR;
	
	/// <summary>
	/// Settings visuals are refreshed first, then all localized texts.
	/// </summary>
	public void Init() {
		this.RefreshGUI();
		this.RefreshLocalization();
	}
	
	/// <summary>
	/// Each pair of objects is driven by the same flag with opposite values, so exactly one of
	/// on/off is visible per setting.
	/// </summary>
	private void RefreshGUI() {
		goSoundOn.SetActive(User.SoundEnabled);
		goSoundOff.SetActive(!User.SoundEnabled);
		
		goMusicOn.SetActive(User.MusicEnabled);
		goMusicOff.SetActive(!User.MusicEnabled);
		
		goShadowsOff.SetActive(!User.Shadows);
		goShadowsOn.SetActive(User.Shadows);
		
		goHelmetOff.SetActive(!User.Helmet);
		goHelmetOn.SetActive(User.Helmet);
		
		goPostFXOff.SetActive(!User.PostFX);
		goPostFXOn.SetActive(User.PostFX);

		// Once the like reward is claimed the button stays hidden, so the reward can be taken only
		// once from this screen.
		btn_facebook.gameObject.SetActive(!User.IsFacebookLiked);
		
		// Each marker tests equality with one type, so at most one marker is active; a ControlType
		// outside these five shows none.
		goControlSelected_Tilt.SetActive(User.ControlType == eControlType.Tilt);
        goControlSelected_Touch.SetActive(User.ControlType == eControlType.TouchOneSide);
        goControlSelected_Touch2.SetActive(User.ControlType == eControlType.TouchTwoSides);
        goControlSelected_Tilt_manual.SetActive(User.ControlType == eControlType.Tilt_Manual);
        goControlSelected_Touch_manual.SetActive(User.ControlType == eControlType.TouchOneSide_Manual);
		
		// F1 shows one decimal, so a drifted float such as 0.70000005 still displays as 0.7.
		txt_tiltSensitivity_value.SetText(User.TiltSensitivity.ToString("F1"));
    }

    private void RefreshLocalization() {
        txt_title.SetText(Localization.Localize("OPTIONS_title"));
        txt_controls_title.SetText(Localization.Localize("OPTIONS_controls_title"));
		txt_shadows_title.SetText(Localization.Localize("OPTIONS_shadows_title"));
		txt_sounds_title.SetText(Localization.Localize("OPTIONS_sounds_title"));
		txt_music_title.SetText(Localization.Localize("OPTIONS_music_title"));
		
		txt_facebook_title1.SetText(Localization.Localize("OPTIONS_facebook_title1"));
		// The localized text is a format string whose placeholder gets the formatted 3000, the
		// same amount OnButtonFacebookIE grants.
		txt_facebook_title2.SetText(string.Format(Localization.Localize("OPTIONS_facebook_title2"), Util.FormatCash(3000)));
		txt_helmet_title.SetText(Localization.Localize("OPTIONS_helmet_title"));
		
		txt_tiltSensitivity_title.SetText(Localization.Localize("OPTIONS_tiltsensitivity_title"));

		txt_language_title.SetText(Localization.Localize("OPTIONS_language_title"));

		txt_credits_title.SetText(Localization.Localize("BUTTON_credits"));
		txt_back_title.SetText(Localization.Localize("BUTTON_back"));

		// The top bar is relocalized too, so a language change shows there at once; it is skipped
		// when no top bar exists.
		if(GUI2D.Instance.GetTopBar() != null) {
			GUI2D.Instance.GetTopBar().RefreshLocalization();
		}
		
		// There is no default case, so a language missing from this list keeps whatever flag
		// material was set before.
		switch(Localization.Instance.CurrentLanguageId) {
			case Language.eLanguage.English			: msh_lang.material = mat_lang_ENG; break;
            case Language.eLanguage.Portugal			: msh_lang.material = mat_lang_BRA; break;
            case Language.eLanguage.Spanish				: msh_lang.material = mat_lang_ESP; break;
            case Language.eLanguage.French				: msh_lang.material = mat_lang_FRA; break;
			case Language.eLanguage.Russian				: msh_lang.material = mat_lang_RUS; break;
			case Language.eLanguage.Hungarian			: msh_lang.material = mat_lang_HUN; break;
			case Language.eLanguage.Thai				: msh_lang.material = mat_lang_THA; break;
			case Language.eLanguage.Indonese			: msh_lang.material = mat_lang_IND; break;
			case Language.eLanguage.Turkish				: msh_lang.material = mat_lang_TUR; break;
		}
   }
	
	/// <summary>
	/// The control type is stored before anything can change it. The screen is deactivated and
	/// moved far off-screen before base.Show runs, and escape is routed to the same coroutine as
	/// the back button.
	/// </summary>
	public IEnumerator Show() {			
		this.initialControlType = User.ControlType;

		Dictionary<string, string> analPars = new Dictionary<string, string>();
		PluginManager.analytics.TrackEvent(eEvent.Opened_Options, analPars);
		
		base.gameObject.SetActive(false);
		base.transform.position = Vector3.down * 10000f;
		
		OnEscapePressed = OnButtonBackIE;
		
		yield return GUI2D.Instance.StartCoroutine(base.Show());
	}
	
	/// <summary>
	/// The else-if chain runs at most one handler per frame. Coroutine handlers are started on
	/// GUI2D.Instance, so they run on that object rather than on this screen, which they close.
	/// </summary>
	protected override void Update() {
		base.Update();
			
		if(GUI2D.Instance.tappedObject != null)
		{
			if(GUI2D.Instance.tappedObject == btn_sound) {
				OnButtonSound();
			}
			else if(GUI2D.Instance.tappedObject == btn_music) {
				OnButtonMusic();
			}			
			else if(GUI2D.Instance.tappedObject == btn_language) {
				OnLanguage();
			}
			else if(GUI2D.Instance.tappedObject == btn_controlTilt) {
				this.OnButtonControl(eControlType.Tilt);
			}
			else if(GUI2D.Instance.tappedObject == btn_controlTouch) {
				this.OnButtonControl(eControlType.TouchOneSide);
			}
            else if (GUI2D.Instance.tappedObject == btn_controlTouch2)
            {
                this.OnButtonControl(eControlType.TouchTwoSides);
            }
            else if (GUI2D.Instance.tappedObject == btn_controlTiltManual)
            {
                this.OnButtonControl(eControlType.Tilt_Manual);
            }
            else if (GUI2D.Instance.tappedObject == btn_controlTouchManual)
            {
                this.OnButtonControl(eControlType.TouchOneSide_Manual);
            }
			else if(GUI2D.Instance.tappedObject == btn_shadows) {
				OnButtonShadows();
			}
			else if(GUI2D.Instance.tappedObject == btn_helmet) {
				OnButtonHelmet();
			}
			else if(GUI2D.Instance.tappedObject == btn_postfx) {
				OnButtonPostFX();
			}
			else if(GUI2D.Instance.tappedObject == btn_credits) {
				GUI2D.Instance.StartCoroutine(OnButtonCreditsIE());
			}
			else if(GUI2D.Instance.tappedObject == btn_facebook) {
				GUI2D.Instance.StartCoroutine(OnButtonFacebookIE());
			}
			else if(GUI2D.Instance.tappedObject == btn_back) {
				GUI2D.Instance.StartCoroutine(OnButtonBackIE());
			}
			else if(GUI2D.Instance.tappedObject == btn_tiltSensivityPlus) {
				// Plus and minus pass +1 and -1, which OnButtonTiltSens scales to steps of 0.1.
				OnButtonTiltSens(1);
			}
			else if(GUI2D.Instance.tappedObject == btn_tiltSensivityMinus) {
				OnButtonTiltSens(-1);
			}
		}
	}

	private void OnButtonSound() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		
		// The click is played before the flag flips, and only the flag is changed here; music has
		// its own handler.
		User.SoundEnabled = !User.SoundEnabled;	
		RefreshGUI();
	}

	private void OnButtonShadows() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.Shadows = !User.Shadows;
		RefreshGUI();
	}

	private void OnButtonHelmet() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.Helmet = !User.Helmet;
		RefreshGUI();
	}

	private void OnButtonPostFX() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.PostFX = !User.PostFX;
		RefreshGUI();
	}

	private void OnButtonTiltSens(int dir) {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		// The value moves by 0.1 and is clamped to [0.1, 1]: at 1.0, plus stays at 1.0; at 0.1,
		// minus stays at 0.1; 0.5 with minus gives 0.4.
		User.TiltSensitivity = Mathf.Clamp(User.TiltSensitivity + 0.1f * dir, 0.1f, 1f);
		RefreshGUI();
	}
	
	private void OnButtonMusic() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.MusicEnabled = !User.MusicEnabled;
		// Game music restarts only when it is now enabled and no iPod music is playing; in every
		// other case, including enabled with iPod music playing, it is stopped.
		if(User.MusicEnabled && !User.IsIpodMusicPlaying) {
			SoundManager.Instance.PlayMusic(true);
		}
		else {
			SoundManager.Instance.StopMusic();
		}
		RefreshGUI();
	}

	private void OnLanguage() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		// After advancing the language, both refreshes run so the texts and the flag material
		// update together.
		Localization.Instance.ChangeNextLanguage();
		this.RefreshGUI();
		this.RefreshLocalization();
	}

	private void OnButtonControl(eControlType type) {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		User.ControlType = type;
		this.RefreshGUI();
	}
	
	/// <summary>
	/// This screen closes before credits opens; the coroutine form only matches how Update starts
	/// the other handlers.
	/// </summary>
	private IEnumerator OnButtonCreditsIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		GUI2D.Instance.CloseGUI(this);
		GUI2D.Instance.OpenGUI(GUI2D.eID.credits);
		
		yield break;
	}

	private IEnumerator OnButtonFacebookIE() {
		// When offline, an OK popup is shown and awaited, and no reward is given.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
		}
		else {
			// The liked flag and the 3000 cash are set before the page opens, so the reward is
			// granted on tap whatever happens on the page. RefreshGUI then hides the button.
			if(!User.IsFacebookLiked) {
				User.IsFacebookLiked = true;
				User.EarnCash(3000);
				SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
				Game.Instance.OpenFacebookPage();
				this.RefreshGUI();
			}
		}
	}

	/// <summary>
	/// This is also the escape handler. After closing, it opens whatever screen
	/// TopBarGUI.activeGUIID holds, then sends the control change event if the type differs from
	/// the one stored in Show.
	/// </summary>
	private IEnumerator OnButtonBackIE() { 
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
		GUI2D.Instance.CloseGUI(this);
		GUI2D.Instance.OpenGUI(TopBarGUI.activeGUIID);

        if (initialControlType != User.ControlType)
        {
            Dictionary<string, string> analPars = new Dictionary<string, string>();
            analPars.Add("Mode", User.ControlType.ToString());
            PluginManager.analytics.TrackEvent(eEvent.ControlModeChanged, analPars);
        }
		
		yield break;
	}
}
