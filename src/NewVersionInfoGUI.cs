/*
 * Shows an information popup. Its OK button and the escape key both play the button shine and
 * sound, then navigate back from this GUI without leaving the scene.
 */
using UnityEngine;
using System.Collections;

public class NewVersionInfoGUI : GUI_Base
{
    [Space(20f)]
    public Transform btn_ok;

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
        // The panel is made inactive and moved to y 10000 before base.Show, like the other popups.
        gameObject.SetActive(false);
        Vector3 pos = transform.position;
        pos.y = 10000f;
        transform.position = pos;

        OnEscapePressed = OnButtonCloseIE;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    IEnumerator OnButtonCloseIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(btn_ok);
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        GUI2D.Instance.HandleNavigationBack(this);
        yield break;
    }
}
