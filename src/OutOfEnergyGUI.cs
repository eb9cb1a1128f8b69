/*
 * Runs the out-of-lives screen. It shows the countdown to the next recharge and offers a paid full
 * refill, one life for watching a video ad, or closing. Init marks this screen as the top bar's
 * active one and shows the refill price for the current mission level. Update handles taps,
 * redraws the countdown every frame and closes the screen by itself once lives are above zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OutOfEnergyGUI : GUI_Base {
	[Space(5*4)]
	public Transform btn_close;
	public Transform btn_refill;
	public Transform btn_videoAd;
	
	public TextMesh txt_time;
	public TextMesh txt_refillPrice;

	#region Public Methods
	
	public void Init() {
		TopBarGUI.activeGUIID = GUI2D.eID.outofenergy;

		txt_refillPrice.SetText("$" + User.GetRechargeLivesPrice(User.MissionLevel));
    }
	
	protected override void OnDestroy () {
		base.OnDestroy();
	}
	
	/// <summary>
	/// Stored as Game.LastVideoAction. It adds one life, which makes Update auto-close the screen
	/// on a later frame.
	/// </summary>
	private IEnumerator OnVideoCompleted() {
        Dictionary<string, string> analPars = new Dictionary<string, string>();
        PluginManager.analytics.TrackEvent(eEvent.VideoWatched_FreeEnergy, analPars);

		User.Lives++;
		yield return 0;
	}

	/// <summary>
	/// One-shot guard: Lives &gt; 0 stays true for many frames, so without it a close coroutine
	/// would start every frame. It is never reset, so an instance auto-closes at most once.
	/// </summary>
	bool canAutoClose = true;
	
	protected override void Update() {
		base.Update();
		
		if(GUI2D.Instance.tappedObject != null) {
			if(GUI2D.Instance.tappedObject == btn_close) {
				GUI2D.Instance.StartCoroutine(OnButtonCloseIE());
			}
			
			if(GUI2D.Instance.tappedObject == btn_refill) {
				GUI2D.Instance.StartCoroutine(OnButtonRefillIE());
			}

			if(GUI2D.Instance.tappedObject == btn_videoAd) {
				GUI2D.Instance.StartCoroutine(OnButtonVideoIE());
			}
		}
		
		txt_time.SetText(Util.GetFormattedTime2((float)User.GetRechargeCountdown()));
		
		if(User.Lives > 0 && canAutoClose) {
			canAutoClose = false;
			GUI2D.Instance.StartCoroutine(OnButtonCloseIE());
		}
	}
	
	public IEnumerator Show() {
		base.gameObject.SetActive(false);
		Vector3 pos = base.transform.position; pos.y = 10000f; base.transform.position = pos;
		
		OnEscapePressed = OnButtonCloseIE;
		
		yield return GUI2D.Instance.StartCoroutine(base.Show());
	}
	
	IEnumerator OnButtonCloseIE() {
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_close);
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
		GUI2D.Instance.HandleNavigationBack(this);
		yield break;
	}

	IEnumerator OnButtonRefillIE() {
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_refill);
		// On a successful purchase, lives are fully recharged and the screen navigates back.
		// Otherwise a yes/no popup is awaited, where yes closes this screen and opens the shop and
		// no does nothing.
		if(User.PurchaseRechargeLives())
        {
            Dictionary<string, string> analPars = new Dictionary<string, string>();
            PluginManager.analytics.TrackEvent(eEvent.RechargeEnergy, analPars);
			
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
			User.FullRechargeLives();
			GUI2D.Instance.HandleNavigationBack(this);
		}
		else {
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), delegate {
				GUI2D.Instance.CloseGUI(this);
				GUI2D.Instance.OpenGUI(GUI2D.eID.shop, GUI2D.eID.gm_select_results);
			}, null));
		}
		
		yield break;
	}
	
	IEnumerator OnButtonVideoIE() {
        // The callback is set before the ad is shown so it is ready when the video completes. With
        // no ad, the popup is started on Game.Instance and not awaited.
        if (PluginManager.ads.IsVideoAdAvailable())
        {
			Game.LastVideoAction = OnVideoCompleted;
			PluginManager.ads.ShowVideoAd();
        }
        else {
            Game.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_novideoad")));
        }

        yield break;
    }

	#endregion //Public Methods
}
