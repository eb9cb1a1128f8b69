/*
 * Runs a credits screen whose only action is going back. The back button and the escape handler
 * both play the button sound and navigate back.
 */
using UnityEngine;
using System.Collections;

public class CreditsGUI : GUI_Base {
	
	[Space(20)]
	public Transform btn_back;

	public void Init(){

	}
	public IEnumerator Show(){

		gameObject.SetActive(false);
		// Vector3.down * 10000 is (0, -10000, 0), so x and z are reset as well as y.
		transform.position = Vector3.down*10000f;

		OnEscapePressed = OnButtonBackIE;

		yield return GUI2D.Instance.StartCoroutine (base.Show ());

	}
	
	protected override void Update () {
		
		base.Update ();

		if(GUI2D.Instance.tappedObject!=null)
			if(GUI2D.Instance.tappedObject == btn_back) 
				GUI2D.Instance.StartCoroutine(OnButtonBackIE());
		
	}		

	IEnumerator OnButtonBackIE(){
		
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);
		GUI2D.Instance.HandleNavigationBack(this);
		
		yield break;
	}

}
