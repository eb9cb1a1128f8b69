/*
 * Drives the top bar. It refreshes cash, bike count, level and level progress twice a second, and
 * turns taps on its buttons into coroutines that close open screens and open the options or shop
 * screen. Taps are read from GUI2D.Instance.tappedObject, and the coroutines run on
 * GUI2D.Instance. Static fields keep the last tap time, last progress and active screen id, shared
 * across instances.
 */
using UnityEngine;
using System.Collections;

public class TopBarGUI : GUI_Base
{
	[Space(20)]
	public Transform btn_freeCash;
	public TextMesh lbl_freeCash;
	public Transform btn_moreCash;
	public TextMesh lbl_moreCash;
	public Transform btn_options;
	public Transform btn_missions;

	[Space(10)]
	public TextMesh txt_bikeCount;
	public TextMesh txt_cash;

	[Space(10)]
	public TextMesh lbl_levelTitle;
	public TextMesh txt_level;
	public Progressbar pb_level;

	static float lastSavedLevelProgress = 0;

	/// <summary>
	/// Starts at 0, so the first Update refreshes at once. After that, RefreshGUI does its work
	/// only every 0.5 seconds.
	/// </summary>
	float refreshCountdown;

	void RefreshGUI()
	{
		refreshCountdown -= Time.deltaTime;
		if (refreshCountdown > 0) return;
		refreshCountdown = 0.5f;

		txt_cash.SetText("$" + Util.FormatCash(User.Cash));
		txt_bikeCount.SetText(string.Format(Localization.Localize("TOPBAR_own_bike"), User.GetBikesOwned(), User.GetBikesMax()));

		// The level is shown one-based: MissionLevel 0 displays 1.
		txt_level.SetText((User.MissionLevel + 1) + string.Empty);

		float levelProgress = MissionSystem.GetActualLevelProgress();
		// A start value is passed only when progress has grown since the last refresh. Going from
		// 0.3 to 0.5 calls SetProgress(0.3, 0.5, 1), while a drop to 0.1 calls SetProgress(0.1).
		if (lastSavedLevelProgress > 0 && lastSavedLevelProgress < levelProgress)
		{
			pb_level.SetProgress(lastSavedLevelProgress, levelProgress, 1);
		}
		else
		{
			pb_level.SetProgress(levelProgress);
		}
		lastSavedLevelProgress = levelProgress;
	}

	/// <summary>
	/// Reruns GUI_TextMesh.Start on the three labels to reload their localized text, so each label
	/// must carry a GUI_TextMesh.
	/// </summary>
	public void RefreshLocalization()
	{
		lbl_freeCash.GetComponent<GUI_TextMesh>().Start();
		lbl_moreCash.GetComponent<GUI_TextMesh>().Start();
		lbl_levelTitle.GetComponent<GUI_TextMesh>().Start();
	}

	static float lastTapTime = 0;

	protected override void Update()
	{
		base.Update();

		RefreshGUI();

		// Taps within one second of the last handled tap are ignored. The missions button still
		// sets the timer, although its coroutine does nothing.
		if (Time.time - lastTapTime < 1) return;
		
		if (GUI2D.Instance.tappedObject != null)
		{
			if (GUI2D.Instance.tappedObject == btn_freeCash)
			{
				lastTapTime = Time.time;
				GUI2D.Instance.StartCoroutine(OnButtonFreeCashIE());
			}
			else if (GUI2D.Instance.tappedObject == btn_moreCash)
			{
				lastTapTime = Time.time;
				GUI2D.Instance.StartCoroutine(OnButtonMoreCashIE());
			}
			else if (GUI2D.Instance.tappedObject == btn_options)
			{
				lastTapTime = Time.time;
				GUI2D.Instance.StartCoroutine(OnButtonOptionsIE());
			}
			else if (GUI2D.Instance.tappedObject == btn_missions)
			{
				lastTapTime = Time.time;
				GUI2D.Instance.StartCoroutine(OnButtonMissionsIE());
			}
		}
	}

	public static GUI2D.eID activeGUIID = GUI2D.eID.none;

	IEnumerator OnButtonOptionsIE()
	{
		if (activeGUIID == GUI2D.eID.options) yield break;

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_options);
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
		GUI2D.Instance.OpenGUI(GUI2D.eID.options, activeGUIID);
	}

	IEnumerator OnButtonMoreCashIE()
	{
		if (activeGUIID == GUI2D.eID.shop) yield break;

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_moreCash);
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
		GUI2D.Instance.OpenGUI(GUI2D.eID.shop, activeGUIID);
	}

	IEnumerator OnButtonFreeCashIE()
	{
		if (activeGUIID == GUI2D.eID.shop) yield break;

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_freeCash);
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
		GUI2D.Instance.OpenGUI(GUI2D.eID.shop, activeGUIID);
	}

	IEnumerator OnButtonMissionsIE()
	{
		yield break;
	}
}
