/*
 * Runs a yes/no popup that picks the game mode. Init stores two callbacks and localizes the button
 * labels; Yes runs the two-way callback and No the one-way one, then the popup closes. Escape is
 * routed to No, so backing out starts one-way play.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameModeGUI : GUI_Base {
	
	[Space(20)]
	public Transform btn_yes;
	public Transform btn_no;
	public TextMesh txt_desc;
	public GameObject[] goTypes;
	public TextMesh txt_no, txt_yes;
	
	Action oneWay, twoWay;
	
	//********************************************************
	
	public void Init(System.Action PlayOnOneWay, System.Action PlayOnTwoWay){
		
		// Init must run before any tap or escape, since the handlers invoke these delegates
		// directly and would throw a NullReferenceException if they were null.
		oneWay = PlayOnOneWay;
		twoWay = PlayOnTwoWay;
		
		txt_no.SetText(Localization.Localize("BUTTON_no"));
		txt_yes.SetText(Localization.Localize("BUTTON_yes"));
	}
	
	protected override void Update () {
		
		base.Update ();
		
		if(GUI2D.Instance.tappedObject!=null){
			if(GUI2D.Instance.tappedObject == btn_no) GUI2D.Instance.StartCoroutine(OnButtonNoIE());
			if(GUI2D.Instance.tappedObject == btn_yes) GUI2D.Instance.StartCoroutine(OnButtonYesIE());
		}
		
	}
	
	public IEnumerator Show(){
		
		gameObject.SetActive(false);
		Vector3 pos = transform.position;
		pos.y = 10000;
		transform.position = pos;

		OnEscapePressed = OnButtonNoIE;
		yield return GUI2D.Instance.StartCoroutine (base.Show ());

	}
	
	//********************************************************
	
	IEnumerator OnButtonYesIE(){
		
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_yes);
		// The mode callback runs before the sound plays and before ClosePopupGUI is awaited.
		twoWay();
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ClosePopupGUI());
		
		yield break;
		
	}
	
	IEnumerator OnButtonNoIE(){
		
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_no);
		oneWay();
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ClosePopupGUI());
		
		yield break;
		
	}

}
