/*
 * Shows a popup announcing that multiplayer is unlocked. Its OK button and the escape key both
 * close every GUI and load the garage scene.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerUnlockedGUI : GUI_Base
{
    public Transform btn_ok;

    public void Init()
    {
        
    }

    protected override void Update()
    {
        base.Update();

        if (GUI2D.Instance.tappedObject != null)
        {
            if (GUI2D.Instance.tappedObject == btn_ok)
                GUI2D.Instance.StartCoroutine(OnButtonCloseIE());
        }
    }

    public IEnumerator Show()
    {
        // The panel is made inactive and moved to y 10000 before base.Show runs, the same setup
        // the other popups here use.
        gameObject.SetActive(false);
        Vector3 pos = transform.position;
        pos.y = 10000f;
        transform.position = pos;

        OnEscapePressed = OnButtonCloseIE;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    IEnumerator OnButtonCloseIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
        Application.LoadLevel((int)eScene.Garage);
    }
}
