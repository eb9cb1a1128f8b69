/*
 * Shows the level-up reward screen. Init reads the finished level, lays out the refill, cash and
 * optional bike rewards, and at once pays the cash, refills lives and saves. The Facebook button
 * shares the new level number and sets OnShared as Game.LastShareAction. When that callback fires,
 * it pays the same cash reward a second time.
 */
using UnityEngine;
using System.Collections;

public class MissionLevelUpGUI : GUI_Base 
{
	[Space(20)]
	public Transform			rewardRefill;
	public Transform			rewardCash;
	public Transform			rewardBike;

	[Space(10)]
	public TextMesh				txt_level;
	public TextMesh				txt_cashReward;
	public TextMesh				txt_cashRewardFB;

	[Space(10)]
	public Transform			btnContinue;
	public Transform			btnFacebook;

	private MissionSystem.Level	missionLevel;
	
	public void Init()
	{
		int missionLevelNum = User.MissionLevel;
		// The cash comes from the level below User.MissionLevel, while the bike check and the
		// shown number use User.MissionLevel itself.
		missionLevel = MissionSystem.GetLevel(missionLevelNum - 1);

		BikeData bd = User.GetBikeUnlockedOnLevel(missionLevelNum);

		Vector3 pos = rewardRefill.transform.localPosition;
		// With a bike, the three rewards sit at -300, 0 and 300. Without one, two sit at -150 and
		// 150, and the bike panel moves to 100000, off screen.
		pos.x = bd != null ? -300f : -150f;
		rewardRefill.transform.localPosition = pos;

		pos = rewardCash.transform.localPosition;
		pos.x = bd != null ? 0f : 150f;
		rewardCash.transform.localPosition = pos;
		
		pos = rewardBike.transform.localPosition;
		pos.x = bd != null ? 300f : 100000f;
		rewardBike.transform.localPosition = pos;

		txt_level.text = missionLevelNum + 1 + string.Empty;

		txt_cashReward.SetText("$" + Util.FormatCash(missionLevel.cashReward), true);
		txt_cashRewardFB.SetText("+$" + Util.FormatCash(missionLevel.cashReward), true);

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Level_Up, 1);

		// Rewards are granted during setup, so they are kept whether the screen is left by back or
		// by sharing.
		User.EarnCash(missionLevel.cashReward);
		User.FullRechargeLives();
		User.SaveData();
	}

	void OnShared(eSocialAdapter adapter)
	{
		User.EarnCash(missionLevel.cashReward);
	}

    #region NEW UPDATE

    override protected void Update() 
	{
		base.Update();

		if (GUI2D.Instance.tappedObject != null)
		{
			if (GUI2D.Instance.tappedObject == btnContinue)
				GUI2D.Instance.StartCoroutine(OnButtonCloseIE());

			if (GUI2D.Instance.tappedObject == btnFacebook)
				GUI2D.Instance.StartCoroutine(OnButtonFacebookIE());
		}
	}
	#endregion
	
	public IEnumerator Show()
	{
		gameObject.SetActive(false);

		Vector3 pos = transform.position;
		pos.y = 10000f;
		transform.position = pos;

		OnEscapePressed = OnButtonCloseIE;
		
		yield return GUI2D.Instance.StartCoroutine(base.Show());
	}

	#region BUTTON CALLBACKS
	private IEnumerator OnButtonCloseIE()
	{
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);

		GUI2D.Instance.HandleNavigationBack(this);

		yield break;
	}

	private IEnumerator OnButtonFacebookIE()
	{
		// Hidden at once so a second tap cannot start another share.
		btnFacebook.gameObject.SetActive(false);
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);

		var msgData = new System.Collections.Generic.Dictionary<string,string>();
		msgData.Add("contentUrl", "http://download.example/applink.htm");
		msgData.Add("contentTitle", "Highway Traffic Rider");
		msgData.Add("contentDescription", "I have just reached level " + txt_level.text);
		// Picks a random picture from Game.links.
		msgData.Add("photoUrl", Game.links[UnityEngine.Random.Range(0, Game.links.Count)]);

		// Set before Share so the callback is in place when the social plugin reports success.
		Game.LastShareAction = OnShared;
		PluginManager.social.Share(eSocialAdapter.Facebook, msgData);

		// The screen closes straight away, without waiting for the share result.
		GUI2D.Instance.HandleNavigationBack(this);

		yield break;
	}
	#endregion

}
