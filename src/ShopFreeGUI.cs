/*
 * Free-cash shop screen: Update reads GUI2D's tapped object and routes it to a handler that pays
 * cash at once (Facebook like), stores a callback and hands off to a plugin (rewarded video,
 * share), or opens an outside page (store downloads, offer wall). Each one-time reward is gated by
 * a persisted User flag that is checked before paying. Init fills the labels and the video reward,
 * and LateUpdate keeps the share countdown running until a share succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopFreeGUI : GUI_Base
{
    [Space(20)]
    public Transform btn_back;

    public Transform btn_downloadSequence;
    public TextMesh lbl_download_sequence;

    public Transform btn_downloadITC;
    public TextMesh lbl_download_itc;

    public Transform btn_watchVideo;
    public Transform btn_offerWall;

    public Transform btn_facebookShare;
    public TextMesh lbl_share_time;

	public Transform btn_facebook;
	public TextMesh txt_facebook_title1;
	public TextMesh txt_facebook_title2;

    //Ad row
    [Space(10)]
    public TextMesh txt_video_price;

	// Free cash
	[Space(10)]
	public Transform cashPackScroller;

	/// <summary>
	/// Drag state for UpdateScroll: the press flag, the last pointer position and a horizontal
	/// velocity that decays each frame.
	/// </summary>
	private bool isDown;
	private Vector3 dragStart;
	private float scrollSpeed;

    /// <summary>
    /// Stays 1000 until Init sets it from User.GetRewardedVideoReward(). The same value is shown in
    /// txt_video_price and paid by OnVideoCompleted.
    /// </summary>
    private int videoReward = 1000;

    public void Init()
    {
        videoReward = User.GetRewardedVideoReward();

		txt_facebook_title1.SetText(Localization.Localize("OPTIONS_facebook_title1"));
        txt_facebook_title2.SetText(string.Format(Localization.Localize("OPTIONS_facebook_title2"), Util.FormatCash(3000)));

        txt_video_price.SetText("+$" + Util.FormatCash(videoReward));

        // Starts as the already-shared text. LateUpdate overwrites it with a countdown each frame
        // while the share flag is false.
        lbl_share_time.SetText(Localization.Localize("SHOP_already_shared"));

        //ITC
        if(User.IsITCRewarded)
            lbl_download_itc.SetText(Localization.Localize("SHOP_already_downloaded"));
        else
            lbl_download_itc.SetText(Localization.Localize("LABEL_download"));
        //Sequence
        if(User.IsSequenceRewarded)
            lbl_download_sequence.SetText(Localization.Localize("SHOP_already_downloaded"));
        else
            lbl_download_sequence.SetText(Localization.Localize("LABEL_download"));
        
		RefreshGUI();
	}

    /// <summary>
    /// Runs through Game.LastVideoAction once the rewarded video finishes. It logs the event with
    /// no parameters, then pays videoReward.
    /// </summary>
    private IEnumerator OnVideoCompleted()
    {
        var analPars = new Dictionary<string, string>() {
        };
        PluginManager.analytics.TrackEvent(eEvent.VideoWatched_FreeCash, analPars);
        
        User.EarnCash(videoReward);
        yield return 0;
    }

    public void RefreshGUI()
    {
        btn_facebook.gameObject.SetActive(!User.IsFacebookLiked);
    }

    public IEnumerator Show()
    {
        // With an integer Cash, dividing and then multiplying drops the last three digits, so
        // 12345 becomes 12000 and analytics sees cash in steps of 1000.
        var analPars = new Dictionary<string, string>() {
            {"Cash", (User.Cash/1000*1000).ToString()},
        };
        PluginManager.analytics.TrackEvent(eEvent.Opened_ShopFree, analPars);

        gameObject.SetActive(false);
        transform.position = Vector3.down * 10000;

        // The back key reuses the back button's handler.
        OnEscapePressed = OnButtonBackIE;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    protected override void Update()
    {
        base.Update();

        //Click
        if(GUI2D.Instance.tappedObject != null)
        {
			// Only the first match in this chain is handled per frame.
			if( GUI2D.Instance.tappedObject == btn_back )
				GUI2D.Instance.StartCoroutine(OnButtonBackIE());
			else if( GUI2D.Instance.tappedObject == btn_facebook )
				GUI2D.Instance.StartCoroutine(OnButtonFacebookIE());
            else if( GUI2D.Instance.tappedObject == btn_downloadITC )
                OnDownloadITC();
            else if( GUI2D.Instance.tappedObject == btn_downloadSequence )
                OnDownloadSequence();
            else if( GUI2D.Instance.tappedObject == btn_watchVideo )
                GUI2D.Instance.StartCoroutine(OnVideoAdIE());
            else if( GUI2D.Instance.tappedObject == btn_facebookShare )
                OnFacebookShare();
            else if( GUI2D.Instance.tappedObject == btn_offerWall )
                OnOfferWall();
        }
    }

    private void LateUpdate()
    {
        var now = System.DateTime.Now;

        // Counts down to local midnight: at 14:20:05 the label shows 09:39:54.
        if(!User.IsFacebookShared)
            lbl_share_time.text = (23-now.Hour).ToString("00") + ":" + (59-now.Minute).ToString("00") + ":" + (59-now.Second).ToString("00");
    }

	private bool IsValidScrollInputPosition()
	{
		float y = Input.mousePosition.y;
		return y < Screen.height - 100 && y > 150f;
	}

	private void UpdateScroll()
	{
		if(Input.GetMouseButtonDown(0) && IsValidScrollInputPosition())
		{
			if(Input.mousePosition.x < Screen.width)
			{
				this.isDown = true;
				this.dragStart = Input.mousePosition;
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			this.isDown = false;
		}

		if(this.isDown)
		{
			float dif = (Input.mousePosition - this.dragStart).x;
			dif /= Screen.width;
			this.dragStart = Input.mousePosition;
			// The drag delta is a fraction of screen width, and dragStart moves each frame. Only
			// new movement adds speed, and the same swipe gives the same push at any resolution.
			scrollSpeed += dif * 300000.0f * Time.deltaTime;
		}
		// Damping: at 60 fps the speed loses about 8% (5/60) of itself per frame.
		scrollSpeed -= scrollSpeed * Time.deltaTime * 5f;

        float padding = Game.GetScreenWidth() * 0.5f;
        Vector3 pos = cashPackScroller.transform.position;

        pos.x += scrollSpeed * Time.deltaTime;
        
        float scrollerWidth = 1300f;

        // The clamp range follows screen width. With GetScreenWidth() 800, padding 400 gives right
        // -400 and left -900. With 1600, right is -650 and left is min(-350, -650) = -650, so the
        // strip is fixed.
        float right = Mathf.Max(-scrollerWidth/2, -padding);
        float left = Mathf.Min(right-scrollerWidth + padding * 2, right);

        pos.x = Mathf.Clamp(pos.x, left, right);

		cashPackScroller.transform.position = pos;
	}

    //-----------------------// ON BUTTONS //-----------------------//

    private IEnumerator OnButtonBackIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);

        GUI2D.Instance.HandleNavigationBack(this);

        yield break;
    }

    //Facebook
	private IEnumerator OnButtonFacebookIE()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
		}
		else
		{
            if(!User.IsFacebookLiked)
            {
                // Setting the flag before paying means a second tap cannot pay the 3000 again.
                User.IsFacebookLiked = true;
                User.EarnCash(3000);

                SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);
                Game.Instance.OpenFacebookPage();
                RefreshGUI();
            }
		}
	}
    
    /// <summary>
    /// Unity calls this with pause false when the app returns to the foreground, for example after
    /// the store page opened by a download button. Each detected install pays 10000 once, guarded
    /// by its flag.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if(!pause)
        {
            if(!User.IsITCRewarded && Game.IsAppInstalled("com.dorlevio.itc"))
            {
                User.EarnCash(10000);
                User.IsITCRewarded = true;
            }  
            if(!User.IsSequenceRewarded && Game.IsAppInstalled("com.dorlevio.sequence"))
            {
                User.EarnCash(10000);
                User.IsSequenceRewarded = true;
            }  
        }
    }

    private void OnDownloadSequence()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorlevio.sequence");
    }    

    private void OnDownloadITC()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorlevio.itc");
    }

    private IEnumerator OnVideoAdIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else
        {
            // && short-circuits, so the static counter shared with ShopGUI rises only when an ad
            // is available. Post-increment lets 0, 1 and 2 through, which allows three videos
            // before the no-video popup.
            if(PluginManager.ads.IsVideoAdAvailable() && ShopGUI.numFreeCashVideos ++ < 3)
            {
                // Stored before the ad starts so that completion pays through OnVideoCompleted.
                Game.LastVideoAction = OnVideoCompleted;
                PluginManager.ads.ShowVideoAd();
            }
            else
                yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_novideoad")));
        }
    }

    private void OnOfferWall()
    {
        PluginManager.ads.ShowOfferwall(eAdNetwork.Supersonic);
    }

    private void OnFacebookShare()
    {
        if(User.IsFacebookShared)
            return;

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("contentUrl", "http://download.ralbenia.example/applink.htm");
        dict.Add("contentTitle", "Highway Traffic Rider");
        dict.Add("contentDescription", "Download Highway Traffic Rider for free!");
        // Int Random.Range excludes the upper bound, so any entry can be picked; Game.links needs
        // at least one entry.
        dict.Add("photoUrl", Game.links[UnityEngine.Random.Range(0, Game.links.Count)]);

        // Set before Share so the plugin's success path reaches OnFacebookShareSuccess.
        Game.LastShareAction = OnFacebookShareSuccess;

        PluginManager.social.Share(eSocialAdapter.Facebook, dict);
    }    

    public void OnFacebookShareSuccess(eSocialAdapter adapter)
    {
        User.IsFacebookShared = true;
        User.LastFacebookShareTime = DateTime.Now;

        User.EarnCash(3000);
        // LateUpdate stops writing the countdown once IsFacebookShared is set, so the
        // already-shared text put back here stays.
        lbl_share_time.SetText(Localization.Localize("SHOP_already_shared"));
    }
}
