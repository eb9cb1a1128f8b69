/*
 * Shows a message popup: Init activates only the goTypes entry whose index equals type and sets
 * the text, and an OK tap or escape closes it through GUI2D.ClosePopupGUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGUI : GUI_Base {
	[Space(5*4)]
	public Transform btn_ok;
	
	public TextMesh txt_desc;
	public GameObject[] goTypes;
	public static class eType { public const int ok = 1; }
	
	#region Public Methods
	
	/// <summary>
	/// eType.ok is 1, so it shows goTypes[1]; a type outside the array leaves every entry hidden.
	/// </summary>
	public void Init(int type, string desc) {
		for(int i=0; i<goTypes.Length; i++) {
			goTypes[i].SetActive(i == type);
		}
		
		txt_desc.SetText(desc);
	}
	
	protected override void Update () {
		base.Update();
		
		if(GUI2D.Instance.tappedObject != null) {		
			if(GUI2D.Instance.tappedObject == btn_ok) {
				GUI2D.Instance.StartCoroutine(OnButtonCloseIE());
			}
		}
	}
	
	public IEnumerator Show() {
		base.gameObject.SetActive(false);
		Vector3 pos = base.transform.position; pos.y = 10000f; base.transform.position = pos;
		
		OnEscapePressed = OnButtonCloseIE;
		
		yield return GUI2D.Instance.StartCoroutine(base.Show());
	}

	#endregion //Public Methods
	
	#region Callbacks
	
	/// <summary>
	/// This waits until ClosePopupGUI finishes, so a caller that yields on this coroutine resumes
	/// only after the popup has closed.
	/// </summary>
	private IEnumerator OnButtonCloseIE() {
		GUI2D.Instance.PlayFX_YellowButtonShine(btn_ok);
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ClosePopupGUI());
	}

	#endregion //Callbacks
}
