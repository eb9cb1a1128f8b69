/*
 * Offers cash for sharing a newly bought bike on Facebook. Init works out the reward and the
 * prompt text. The share button posts with the given picture and sets success and failure
 * callbacks on Game. Success pays the reward, and both callbacks then close through
 * GUI2D.CloseMotorShareGUI after the button shine.
 */
using UnityEngine;
using System.Collections;

public class MotorShareGUI : GUI_Base 
{
	[Space(20)]
	public Transform			btn_no;
	public Transform			btn_share;
	
	private string				pic;
	public TextMesh				txt_desc;

	private int					cashReward;

	public void Init(string pic)
	{
		// The level index is clamped to 0..100, so at level 0 the first level is read.
		MissionSystem.Level lev = MissionSystem.GetLevel(Mathf.Clamp(User.MissionLevel - 1, 0, 100));
		// The reward is twice the previous level's cash, kept within 3000..12000. For example, a
		// 1000 reward gives 3000, 4000 gives 8000, and 8000 gives 12000.
		cashReward = Mathf.Clamp(lev.cashReward * 2, 3000, 12000);

		txt_desc.SetText(string.Format(Localization.Localize("POPUP_share"), "<color=#FF8>$" + cashReward + "</color>"), true);

		this.pic = pic;
	}
	
	#region UPDATE
	override protected void Update() 
	{
		base.Update();

		if (GUI2D.Instance.tappedObject != null)
		{
			if (GUI2D.Instance.tappedObject == btn_no)
				GUI2D.Instance.StartCoroutine(OnButtonNoIE());
			else if (GUI2D.Instance.tappedObject == btn_share)
				OnFacebookButton();
		}
	}
	#endregion
	
	public IEnumerator Show()
	{
		gameObject.SetActive(false);

		Vector3 pos = transform.position;
		pos.y = 10000f;
		transform.position = pos;

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_PopUp, 1);

		OnEscapePressed = OnButtonNoIE;
		
		yield return GUI2D.Instance.StartCoroutine(base.Show());
	}

	#region BUTTON CALLBACKS
	private IEnumerator OnButtonYesIE()
	{
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_share);
		// A short pause lets the shine show before the screen closes.
		yield return new WaitForSeconds(0.15f);
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseMotorShareGUI());
	}

	private IEnumerator OnButtonNoIE()
	{
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_no);
		yield return new WaitForSeconds(0.15f);
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);
		
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseMotorShareGUI());
	}

	private void OnFacebookButton()
	{
		// Hidden right away so a second tap cannot start another share.
		btn_share.gameObject.SetActive(false);

		var msgData = new System.Collections.Generic.Dictionary<string,string>();
		msgData.Add("contentUrl", "http://download.example/applink.htm");
		msgData.Add("contentTitle", "Highway Traffic Rider");
		msgData.Add("contentDescription", "I have just bought a new bike!");
		msgData.Add("photoUrl", pic);
	
		Game.LastShareAction = OnFacebookShare;
		Game.LastShareFailedAction = OnFacebookShareFailed;
		PluginManager.social.Share(eSocialAdapter.Facebook, msgData);
	}

	void OnFacebookShare(eSocialAdapter adapter)
	{
		// The cash is paid before the closing sequence starts.
		User.EarnCash(cashReward);
		StartCoroutine(OnButtonYesIE());
	}

	void OnFacebookShareFailed(eSocialAdapter adapter, string error)
	{
		StartCoroutine(OnButtonNoIE());
	}
	#endregion
}
