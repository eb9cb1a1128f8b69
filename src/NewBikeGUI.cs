/*
 * Shows a popup for a newly available bike. Init stores the bike and sets the description text and
 * picture, and Show parks and displays the panel. Buy and escape select that bike and go to the
 * garage scene, while skip only closes this popup.
 */
using UnityEngine;
using System.Collections;

public class NewBikeGUI : GUI_Base
{
    [Space(20f)]
    public Transform btn_buy;
    public Transform btn_skip;
    public Material pic;
    public TextMesh txt_desc;

    eBike bike;

    public void Init(eBike bikeType, string desc)
    {
        Debug.Log("init new bike gui");

        bike = bikeType;
        txt_desc.SetText(desc);

        string prefabName = string.Empty;
        // If several entries share the bike type, the last one's prefab name is used for the
        // picture.
        foreach (BikeData bData in BikeDatas.datas)
        {
            if (bData.BikeType == bikeType)
                prefabName = bData.PrefabName;
        }
        pic.mainTexture = Resources.Load<Texture2D>("pic_" + prefabName);
    }

    protected override void Update()
    {
        base.Update();

        if (GUI2D.Instance.tappedObject != null)
        {
            // These are two separate checks, but a single tapped object can match only one of the
            // buttons.
            if (GUI2D.Instance.tappedObject == btn_buy)
                GUI2D.Instance.StartCoroutine(OnButtonGarageIE());
            
            if (GUI2D.Instance.tappedObject == btn_skip)
                GUI2D.Instance.StartCoroutine(OnButtonSkipIE());
        }
    }

    public IEnumerator Show()
    {
        gameObject.SetActive(false);
        Vector3 pos = transform.position;
        pos.y = 10000f;
        transform.position = pos;

        OnEscapePressed = OnButtonGarageIE;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    IEnumerator OnButtonSkipIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(btn_skip);
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        // Unlike buy, this closes only this popup through GUI2D and stays in the current scene.
        yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseNewBikeGUI());
    }

    IEnumerator OnButtonGarageIE()
    {
        // Resets the garage's stored index to -1 and stores this bike as the user's selection
        // before leaving.
        GarageGUI._selectedBikeIdx = -1;
        User.SelectedBike = (int)bike;

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
        Application.LoadLevel((int)eScene.Garage);
    }
}
