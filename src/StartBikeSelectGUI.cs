/*
 * First-run bike picker: the player highlights one of the first two BikeDatas entries. Confirming
 * grants that bike, makes it the selected bike, saves, and switches to the garage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartBikeSelectGUI : GUI_Base
{
    [Space(20)]
    public Transform btn_select;

    public Transform btn_bike1;
    public Transform btn_bike2;

    [Space(10)]
    public TextMesh txt_bike1;
    public TextMesh txt_bike2;
    public GameObject go_bike1_selected;
    public GameObject go_bike2_selected;

    /// <summary>
    /// Starts at 0, so the first bike is highlighted until another is tapped.
    /// </summary>
    private int selectedBike;    
    
    public void Init()
    {
        RefreshGUI();
    }

    public IEnumerator Show()
    {
        gameObject.SetActive(false);
        transform.position = Vector3.down * 10000;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    protected override void Update()
    {
        base.Update();

        //Click
        if(GUI2D.Instance.tappedObject != null)
        {
			if( GUI2D.Instance.tappedObject == btn_bike1 )
				OnButtonBike(0);
			else if( GUI2D.Instance.tappedObject == btn_bike2 )
				OnButtonBike(1);
            else if( GUI2D.Instance.tappedObject == btn_select )
                OnButtonSelect();
        }
    }

    private void RefreshGUI()
    {
        txt_bike1.SetText(BikeDatas.datas[0].Name);
        txt_bike2.SetText(BikeDatas.datas[1].Name);

        // Exactly one highlight is active, since selectedBike is only ever set to 0 or 1.
        go_bike1_selected.SetActive(selectedBike == 0);
        go_bike2_selected.SetActive(selectedBike == 1);
    }

    //-----------------------// ON BUTTONS //-----------------------//
    
    private void OnButtonBike(int idx)
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);
        selectedBike = idx;

        RefreshGUI();
    }

	private void OnButtonSelect()
	{
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);
        GUI2D.Instance.PlayFX_YellowButtonShine(btn_select);

        // Grant, select, then save, so both changes are persisted before this screen closes and
        // the garage opens.
        User.PurchaseBike(BikeDatas.datas[selectedBike].BikeType, false);
        // SelectedBike stores the bike type cast to int, not the list index.
        User.SelectedBike = (int)BikeDatas.datas[selectedBike].BikeType;
        User.SaveData();
        GUI2D.Instance.CloseGUI(this);
        GUI2D.Instance.OpenGUI(GUI2D.eID.garage);
    }
}
