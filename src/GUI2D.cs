/*
 * A single scene component that owns the menu and in-game screens. It clones each screen from an
 * assigned prefab, keeps the live clone in a matching field and in the guis list, and hides and
 * destroys it when the screen closes. OpenGUI maps an eID to the right Show coroutine and sets
 * that screen's back and next targets. HandleNavigationBack and HandleNavigationNext close the
 * current screen and open the target stored on it. The Show and Close coroutines wait for each
 * screen's own Show and Hide animations, and modal ones such as popups and yes/no dialogs keep
 * yielding until the screen leaves guis. Each frame, Update also turns a short press and release
 * into tappedObject through a 2D raycast from this object's camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake stores this component in Instance, and other code reaches the screens through it. The
/// camera used for tap raycasts must sit on this same GameObject.
/// </summary>
public class GUI2D : MonoBehaviour
{
	// singleton instance
	public static GUI2D Instance;

	/// <summary>
	/// Screen identifiers used as navigation targets. none is the default for back and next and
	/// matches no case in OpenGUI, so opening it only shows the top bar.
	/// </summary>
	public enum eID
	{
		none,
		garage,
		/// <summary>
		/// menu has the same underlying value as garage, so OpenGUI(eID.menu) runs the garage case;
		/// a switch cannot list both labels.
		/// </summary>
		menu = garage,
		options,
		credits,
		shop,
		shopfree,
		mission,
		mission_results,
		mission_results_afterLevelUp,
		mission_levelup,
		gm_select,
		gm_select_results,
		hud,
		pause,
		results,
		newversioninfo,
		outofenergy,
		outofenergy_multi,
		buypremium,
		buypremium_results,
		startBikeSelect,
		multiplayer_versus,
		multiplayer_results
	}

	// prefabs
	[HideInInspector]
	public TopBarGUI topBarGUI;
	/// <summary>
	/// Each p_ field is the prefab to clone. Its hidden partner just above holds the live clone
	/// while that screen is open.
	/// </summary>
	public TopBarGUI p_TopBarGUI;

	[HideInInspector]
	public BlackBgGUI blackBgGUI;
	public BlackBgGUI p_BlackBgGUI;

	[HideInInspector]
	public GarageGUI garageGUI;
	public GarageGUI p_GarageGUI;

	[HideInInspector]
	public GameModeSelectorGUI gameModeSelectorGUI;
	public GameModeSelectorGUI p_GameModeSelectorGUI;

	[HideInInspector]
	public HUD Hud;
	public HUD p_Hud;

	[HideInInspector]
	public PauseGUI pauseGUI;
	public PauseGUI p_PauseGUI;

	[HideInInspector]
	public ResultsGUI resultsGUI;
	public ResultsGUI p_ResultsGUI;

	[HideInInspector]
	public OptionsGUI optionsGUI;
	public OptionsGUI p_OptionsGUI;

	[HideInInspector]
	public ShopGUI shopGUI;
	public ShopGUI p_ShopGUI;

	[HideInInspector]
	public ShopFreeGUI shopFreeGUI;
	public ShopFreeGUI p_ShopFreeGUI;

	[HideInInspector]
	public PopupGUI popupGUI;
	public PopupGUI p_PopupGUI;

	[HideInInspector]
	public CreditsGUI creditsGUI;
	public CreditsGUI p_CreditsGUI;
	
	[HideInInspector]
	public YesNoGUI yesNoGUI;
	public YesNoGUI p_YesNoGUI;

	[HideInInspector]
	public MissionGUI missionGUI;
	public MissionGUI p_MissionGUI;

	[HideInInspector]
	public MissionLevelUpGUI missionLevelUpGUI;
	public MissionLevelUpGUI p_MissionLevelUpGUI;

	[HideInInspector]
	public NewVersionInfoGUI newVersionInfoGUI;
	public NewVersionInfoGUI p_NewVersionInfoGUI;

	[HideInInspector]
	public OutOfEnergyGUI outOfEnergyGUI;
	public OutOfEnergyGUI p_OutOfEnergyGUI;

	[HideInInspector]
	public BuyPremiumGUI buyPremiumGUI;
	public BuyPremiumGUI p_BuyPremiumGUI;

	[HideInInspector]
	public StartBikeSelectGUI startBikeSelectGUI;
	public StartBikeSelectGUI p_StartBikeSelectGUI;

	[HideInInspector]
	public NewBikeGUI newBikeGUI;
	public NewBikeGUI p_NewBikeGUI;

	[HideInInspector]
	public MultiplayerUnlockedGUI multiplayerUnlockedGUI;
	public MultiplayerUnlockedGUI p_MultiplayerUnlockedGUI;

	[HideInInspector]
	public MotorShareGUI motorShareGUI;
	public MotorShareGUI p_MotorShareGUI;

	[HideInInspector]
	public GameModeGUI gameModeGUI;
	public GameModeGUI p_GameModeGUI;

	[HideInInspector]
	public MultiplayerVersusGUI multiplayerVersusGUI;
	public MultiplayerVersusGUI p_MultiplayerGUI;

	[HideInInspector]
	public MultiplayerResultsGUI multiplayerResultsGUI;
	public MultiplayerResultsGUI p_MultiplayerResultsGUI;

	/// <summary>
	/// Cleared at the start of every Update and set only on the frame a tap is released, so readers
	/// must check it within that same frame.
	/// </summary>
	[HideInInspector]
	public Transform tappedObject;

	/// <summary>
	/// Screen position of the last left-button press, kept until release to measure how far the
	/// pointer moved.
	/// </summary>
	private Vector3 mouseDownPos;

	/// <summary>
	/// Screens that are currently open. A screen is added just before its Show animation and
	/// removed before its Hide, and WaitForGUI polls this list to learn when a screen has closed.
	/// </summary>
	public List<GUI_Base> guis = new List<GUI_Base>();

	public HUD GetHUD()
	{
		return Hud;
	}

	/// <summary>
	/// Instance is assigned here, so it is still null for any code that runs before this object's
	/// Awake.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	// Update is called once per frame
	void Update()
	{
		UpdateInput();
	}

	/// <summary>
	/// A release counts as a tap only when the pointer moved less than 58 screen pixels times the
	/// width aspect scale, with the scale clamped to at least 1. With a scale of 1.5 the limit is
	/// 87 pixels; with 0.8 it stays 58.
	/// </summary>
	private void UpdateInput()
	{
		tappedObject = null;
		if (Input.GetMouseButtonDown(0))
		{
			mouseDownPos = Input.mousePosition;
		}

		if (Input.GetMouseButtonUp(0) && Vector3.Distance(mouseDownPos, Input.mousePosition) < 58.0f * Mathf.Max(1.0f, Game.GetWidthAspectScale()))
		{
			// The world point is narrowed to Vector2, which drops z for the 2D physics query.
			Vector2 pos = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
			// A zero direction makes the ray test only the collider under that point. When nothing
			// is there, hit.transform is null and tappedObject stays null.
			RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
			tappedObject = hit.transform;
		}
	}

	/// <summary>
	/// The target is read before closing. CloseGUI only starts the hide coroutine, so the old
	/// screen animates out while the target opens in the same frame.
	/// </summary>
	public void HandleNavigationBack(GUI_Base from)
	{
		eID back = from.backToMenu;
		CloseGUI(from);
		OpenGUI(back);
	}

	/// <summary>
	/// Mirrors back navigation but uses continueToMenu; a target of none only shows the top bar.
	/// </summary>
	public void HandleNavigationNext(GUI_Base from)
	{
		eID next = from.continueToMenu;
		CloseGUI(from);
		OpenGUI(next);
	}

	/// <summary>
	/// Picks the close coroutine from the runtime type of gui and starts it without waiting. That
	/// coroutine acts on the stored field for the type, not on the passed object itself.
	/// </summary>
	public void CloseGUI(GUI_Base gui)
	{
		if (gui is GarageGUI)
			StartCoroutine(CloseGarageGUI());

		if (gui is OptionsGUI)
			StartCoroutine(CloseOptionsGUI());

		if (gui is ShopGUI)
			StartCoroutine(CloseShopGUI());

		if (gui is ShopFreeGUI)
			StartCoroutine(CloseShopFreeGUI());

		if (gui is HUD)
			StartCoroutine(CloseHUD());

		if (gui is GameModeSelectorGUI)
			StartCoroutine(CloseGameModeSelectorGUI());

		if (gui is ResultsGUI)
			StartCoroutine(CloseResultsGUI());

		if (gui is PauseGUI)
			StartCoroutine(ClosePauseGUI());

		if (gui is PopupGUI)
			StartCoroutine(ClosePopupGUI());

		if (gui is NewBikeGUI)
			StartCoroutine(CloseNewBikeGUI());

		if (gui is MotorShareGUI)
			StartCoroutine(CloseMotorShareGUI());

		if (gui is GameModeGUI)
			StartCoroutine(CloseGameModeGUI());

		if (gui is CreditsGUI)
			StartCoroutine(CloseCreditsGUI());

		if (gui is YesNoGUI)
			StartCoroutine(CloseYesNoGUI());

		if (gui is MissionGUI)
			StartCoroutine(CloseMissionGUI());

		if (gui is MissionLevelUpGUI)
			StartCoroutine(CloseMissionLevelUpGUI());

		if (gui is NewVersionInfoGUI)
			StartCoroutine(CloseNewVersionInfoGUI());

		if (gui is OutOfEnergyGUI)
			StartCoroutine(CloseOutOfEnergyGUI());

		if (gui is BuyPremiumGUI)
			StartCoroutine(CloseBuyPremiumGUI());

		if (gui is StartBikeSelectGUI)
			StartCoroutine(CloseStartBikeSelectGUI());

		if (gui is MultiplayerVersusGUI)
			StartCoroutine(CloseMultiplayerVersusGUI());

		if (gui is MultiplayerResultsGUI)
			StartCoroutine(CloseMultiplayerResultsGUI());
	}

	/// <summary>
	/// Does nothing while the garage is closed.
	/// </summary>
	public void RefreshGarageGUINewGame()
	{
		if (garageGUI != null)
		{
			garageGUI.RefreshNewGame();
		}
	}

	/// <summary>
	/// back is read only by the options, shop, shopfree and mission_levelup cases; every other case
	/// sets fixed targets. Each SetNavigation call relies on StartCoroutine running the Show
	/// coroutine up to its first yield before returning. By then the field holds the new clone
	/// whenever no earlier one had to be closed first.
	/// </summary>
	public void OpenGUI(eID id, eID back = eID.none, eID next = eID.none)
	{
		Debug.Log("OPEN  -" + id);
		// Every screen except the in-race HUD gets the top bar. Nothing in this method hides it
		// again; that is done by CloseAll or HideTopBarGUI.
		if (id != eID.hud) ShowTopBarGUI();
		switch (id)
		{
			case eID.garage:
				StartCoroutine(ShowGarageGUI());
				garageGUI.SetNavigation(eID.none,eID.mission);
				break;
			case eID.options:
				StartCoroutine(ShowOptionsGUI());
				optionsGUI.SetNavigation(back,eID.none);
				break;
			case eID.credits:
				StartCoroutine(ShowCreditsGUI());
				creditsGUI.SetNavigation(eID.options,eID.none);
				break;
			case eID.shop:
				StartCoroutine(ShowShopGUI());
				shopGUI.SetNavigation(back, eID.none);
				break;
			case eID.shopfree:
				StartCoroutine(ShowShopFreeGUI());
				shopFreeGUI.SetNavigation(back, eID.none);
				break;
			case eID.mission:
				// The mission screen opens with type 2 from the menu flow and type 1 after a race.
				// needAnim is true only for mission_results, and id records which of the three
				// entries was used.
				StartCoroutine(ShowMissionGUI(false,2,id));
				missionGUI.SetNavigation(eID.garage, eID.gm_select);
				break;
			case eID.mission_results:
				StartCoroutine(ShowMissionGUI(true,1,id));
				missionGUI.SetNavigation(eID.none, eID.results);
				break;
			case eID.mission_results_afterLevelUp:
				StartCoroutine(ShowMissionGUI(false,1,id));
				missionGUI.SetNavigation(eID.none, eID.results);
				break;
			case eID.mission_levelup:
				StartCoroutine(ShowMissionLevelUpGUI());
				missionLevelUpGUI.SetNavigation(back,eID.none);
				break;
			// gm_select and gm_select_results open the same screen. Only its back target differs:
			// mission or garage.
			case eID.gm_select:
				StartCoroutine(ShowGameModeSelectorGUI());
				gameModeSelectorGUI.SetNavigation(eID.mission, eID.none);
				break;
			case eID.gm_select_results:
				StartCoroutine(ShowGameModeSelectorGUI());
				gameModeSelectorGUI.SetNavigation(eID.garage, eID.none);
				break;
			case eID.hud:
				StartCoroutine(ShowHUD());
				Hud.SetNavigation(eID.none, eID.none);
				break;
			case eID.pause:
				StartCoroutine(ShowPauseGUI());
				pauseGUI.SetNavigation(eID.garage, eID.hud);
				break;
			case eID.results:
				StartCoroutine(ShowResultsGUI());
				// Premium owners always continue to mode select. Other players are sent to the
				// premium offer when PlayCount % 15 is 14, for example at counts 14, 29 and 44. At
				// 15 the remainder is 0, so they continue normally.
				if (User.HasPremiumIAP)
				{
					resultsGUI.SetNavigation(eID.garage, eID.gm_select_results);
				}
				else if (User.PlayCount % 15 == 14) // HACK: Every 15 race, we advertise for IAP
				{
					resultsGUI.SetNavigation(eID.garage, eID.buypremium_results);
				}
				else
				{
					resultsGUI.SetNavigation(eID.garage, eID.gm_select_results);
				}
				break;
			case eID.newversioninfo:
				StartCoroutine(ShowNewVersionInfoGUI());
				// Players who own the Scooter or the Speedster go back to the garage. Others are
				// sent to pick a starting bike first.
				if (User.IsBikeOwned(eBike.Scooter) || User.IsBikeOwned(eBike.Speedster))
				{
					newVersionInfoGUI.SetNavigation(eID.garage, eID.none);
				}
				else
				{
					newVersionInfoGUI.SetNavigation(eID.startBikeSelect, eID.none);
				}
				break;
			case eID.outofenergy:
				StartCoroutine(ShowOutOfEnergyGUI());
				outOfEnergyGUI.SetNavigation(eID.gm_select_results, eID.none);
				break;
			// Opens the same screen as outofenergy, but back returns to the multiplayer versus
			// screen instead of mode select.
			case eID.outofenergy_multi:
				StartCoroutine(ShowOutOfEnergyGUI());
				outOfEnergyGUI.SetNavigation(eID.multiplayer_versus, eID.none);
				break;
			case eID.buypremium:
				StartCoroutine(ShowBuyPremiumGUI());
				buyPremiumGUI.SetNavigation(eID.garage, eID.none);
				break;
			case eID.buypremium_results:
				StartCoroutine(ShowBuyPremiumGUI());
				buyPremiumGUI.SetNavigation(eID.gm_select_results, eID.none);
				break;
			case eID.startBikeSelect:
				StartCoroutine(ShowStartBikeSelectGUI());
				// Both directions lead to the garage, so leaving the bike picker either way ends
				// there.
				startBikeSelectGUI.SetNavigation(eID.garage, eID.garage);
				break;
			case eID.multiplayer_versus:
				StartCoroutine(ShowMultiplayerVersusGUI());
				multiplayerVersusGUI.SetNavigation(eID.gm_select, eID.none);
				break;
			case eID.multiplayer_results:
				StartCoroutine(ShowMultiplayerResultsGUI());
				// Uses the same premium-offer rule as single-player results.
				if (User.HasPremiumIAP)
				{
					multiplayerResultsGUI.SetNavigation(eID.garage, eID.gm_select_results);
				}
				else if (User.PlayCount % 15 == 14) // HACK: Every 15 race, we advertise for IAP
				{
					multiplayerResultsGUI.SetNavigation(eID.garage, eID.buypremium_results);
				}
				else
				{
					multiplayerResultsGUI.SetNavigation(eID.garage, eID.gm_select_results);
				}
				break;
		}
	}

	/// <summary>
	/// Closes screens one after another, each waiting for its Hide animation before the next
	/// starts. Total time is therefore the sum of the open screens' hide times, and a null field is
	/// passed over at once. The top bar stays unless includingTopBar is true.
	/// </summary>
	public IEnumerator CloseAll(bool includingTopBar = false)
	{
		yield return Instance.StartCoroutine(CloseGarageGUI());
		yield return Instance.StartCoroutine(CloseOptionsGUI());
		yield return Instance.StartCoroutine(CloseShopGUI());
		yield return Instance.StartCoroutine(CloseShopFreeGUI());
		yield return Instance.StartCoroutine(CloseHUD());
		yield return Instance.StartCoroutine(CloseGameModeSelectorGUI());
		yield return Instance.StartCoroutine(CloseResultsGUI());
		yield return Instance.StartCoroutine(ClosePauseGUI());
		yield return Instance.StartCoroutine(ClosePopupGUI());
		yield return Instance.StartCoroutine(CloseNewBikeGUI());
		yield return Instance.StartCoroutine(CloseMotorShareGUI());
		yield return Instance.StartCoroutine(CloseGameModeGUI());
		yield return Instance.StartCoroutine(CloseCreditsGUI());
		yield return Instance.StartCoroutine(CloseYesNoGUI());
		yield return Instance.StartCoroutine(CloseMissionGUI());
		yield return Instance.StartCoroutine(CloseOutOfEnergyGUI());
		yield return Instance.StartCoroutine(CloseBuyPremiumGUI());
		yield return Instance.StartCoroutine(CloseMultiplayerVersusGUI());
		yield return Instance.StartCoroutine(CloseMultiplayerResultsGUI());

		if (includingTopBar)
			HideTopBarGUI();
	}

	/// <summary>
	/// Always rebuilds. An existing garage is hidden and destroyed first, then a new clone is
	/// initialised, added to guis and animated in.
	/// </summary>
	IEnumerator ShowGarageGUI()
	{
		Debug.Log("User.SelectedBike: " + User.SelectedBike.ToString());

		if (garageGUI != null)
		{
			yield return Instance.StartCoroutine(CloseGarageGUI());
		}
		garageGUI = Instantiate(p_GarageGUI);
		garageGUI.Init();
		guis.Add(garageGUI);
		yield return StartCoroutine(garageGUI.Show());
	}

	IEnumerator CloseGarageGUI()
	{
		Debug.Log("CLOSE");
		if (garageGUI != null)
		{
			// Removal from guis comes before Hide, so anything waiting in WaitForGUI resumes at
			// once. The object is destroyed only after Hide finishes, and the field is cleared so
			// the next Show creates a fresh clone.
			if (guis.Contains(garageGUI)) guis.Remove(garageGUI);
			yield return StartCoroutine(garageGUI.Hide());
			Destroy(garageGUI.gameObject);
			garageGUI = null;
		}
	}

	/// <summary>
	/// Unlike the garage, an options screen that is already open is kept as it is rather than
	/// rebuilt.
	/// </summary>
	IEnumerator ShowOptionsGUI()
	{
		if (optionsGUI != null)
		{
			yield break;
		}
		optionsGUI = Instantiate(p_OptionsGUI);
		optionsGUI.Init();
		guis.Add(optionsGUI);
		yield return StartCoroutine(optionsGUI.Show());
	}

	IEnumerator CloseOptionsGUI()
	{
		if (optionsGUI != null)
		{
			if (guis.Contains(optionsGUI)) guis.Remove(optionsGUI);
			yield return StartCoroutine(optionsGUI.Hide());
			Destroy(optionsGUI.gameObject);
			optionsGUI = null;
		}
	}

	IEnumerator ShowShopGUI()
	{
		if (shopGUI != null)
		{
			yield break;
		}
		shopGUI = Instantiate(p_ShopGUI);
		shopGUI.Init();
		guis.Add(shopGUI);
		yield return StartCoroutine(shopGUI.Show());
	}

	IEnumerator CloseShopGUI()
	{
		if (shopGUI != null)
		{
			if (guis.Contains(shopGUI)) guis.Remove(shopGUI);
			yield return StartCoroutine(shopGUI.Hide());
			Destroy(shopGUI.gameObject);
			shopGUI = null;
		}
	}

	/// <summary>
	/// Follows the same keep-if-open rule as the shop.
	/// </summary>
	IEnumerator ShowShopFreeGUI()
	{
		if (shopFreeGUI != null)
		{
			yield break;
		}
		shopFreeGUI = Instantiate(p_ShopFreeGUI);
		shopFreeGUI.Init();
		guis.Add(shopFreeGUI);
		yield return StartCoroutine(shopFreeGUI.Show());
	}

	IEnumerator CloseShopFreeGUI()
	{
		if (shopFreeGUI != null)
		{
			if (guis.Contains(shopFreeGUI)) guis.Remove(shopFreeGUI);
			yield return StartCoroutine(shopFreeGUI.Hide());
			Destroy(shopFreeGUI.gameObject);
			shopFreeGUI = null;
		}
	}

	/// <summary>
	/// Modal: after Show it keeps yielding until the popup leaves guis. A caller that yields on
	/// this coroutine therefore resumes only once the popup is closed. An open popup is replaced,
	/// not stacked.
	/// </summary>
	public IEnumerator ShowPopupGUI(int type, string text)
	{
		if (popupGUI != null)
		{
			yield return Instance.StartCoroutine(ClosePopupGUI());
		}
		popupGUI = Instantiate(p_PopupGUI);
		popupGUI.Init(type, text);
		guis.Add(popupGUI);
		yield return StartCoroutine(popupGUI.Show());
		yield return StartCoroutine(WaitForGUI(popupGUI));
	}

	public IEnumerator ClosePopupGUI()
	{
		if (popupGUI != null)
		{
			if (guis.Contains(popupGUI)) guis.Remove(popupGUI);
			yield return StartCoroutine(popupGUI.Hide());
			Destroy(popupGUI.gameObject);
			popupGUI = null;
		}
	}

	/// <summary>
	/// Follows the popup's modal pattern, with the bike and text passed to Init.
	/// </summary>
	public IEnumerator ShowNewBikeGUI(eBike type, string text)
	{
		if (newBikeGUI != null)
		{
			yield return Instance.StartCoroutine(CloseNewBikeGUI());
		}
		newBikeGUI = Instantiate(p_NewBikeGUI);
		newBikeGUI.Init(type, text);
		guis.Add(newBikeGUI);
		yield return StartCoroutine(newBikeGUI.Show());
		yield return StartCoroutine(WaitForGUI(newBikeGUI));
	}

	public IEnumerator CloseNewBikeGUI()
	{
		if (newBikeGUI != null)
		{
			if (guis.Contains(newBikeGUI)) guis.Remove(newBikeGUI);
			yield return StartCoroutine(newBikeGUI.Hide());
			Destroy(newBikeGUI.gameObject);
			newBikeGUI = null;
		}
	}

	public IEnumerator ShowMultiplayerUnlockedGUI()
	{
		if (multiplayerUnlockedGUI != null)
		{
			yield return Instance.StartCoroutine(CloseMultiplayerUnlockedGUI());
		}
		multiplayerUnlockedGUI = Instantiate(p_MultiplayerUnlockedGUI);
		multiplayerUnlockedGUI.Init();
		guis.Add(multiplayerUnlockedGUI);
		yield return StartCoroutine(multiplayerUnlockedGUI.Show());
		yield return StartCoroutine(WaitForGUI(multiplayerUnlockedGUI));
	}

	public IEnumerator CloseMultiplayerUnlockedGUI()
	{
		if (multiplayerUnlockedGUI != null)
		{
			if (guis.Contains(multiplayerUnlockedGUI)) guis.Remove(multiplayerUnlockedGUI);
			yield return StartCoroutine(multiplayerUnlockedGUI.Hide());
			Destroy(multiplayerUnlockedGUI.gameObject);
			multiplayerUnlockedGUI = null;
		}
	}

	/// <summary>
	/// Modal like the popup; pic is passed to Init.
	/// </summary>
	public IEnumerator ShowMotorShareGUI(string pic)
	{
		if (motorShareGUI != null)
		{
			yield return Instance.StartCoroutine(CloseMotorShareGUI());
		}
		motorShareGUI = Instantiate(p_MotorShareGUI);
		motorShareGUI.Init(pic);
		guis.Add(motorShareGUI);
		yield return StartCoroutine(motorShareGUI.Show());
		yield return StartCoroutine(WaitForGUI(motorShareGUI));
	}

	public IEnumerator CloseMotorShareGUI()
	{
		if (motorShareGUI != null)
		{
			if (guis.Contains(motorShareGUI)) guis.Remove(motorShareGUI);
			yield return StartCoroutine(motorShareGUI.Hide());
			Destroy(motorShareGUI.gameObject);
			motorShareGUI = null;
		}
	}

	/// <summary>
	/// Both actions are passed to Init. This coroutine does not call them itself; it only waits
	/// until the screen closes.
	/// </summary>
	public IEnumerator ShowGameModeGUI(Action yesAction, Action noAction)
	{
		if (gameModeGUI != null)
		{
			yield return Instance.StartCoroutine(CloseGameModeGUI());
		}
		gameModeGUI = Instantiate(p_GameModeGUI);
		gameModeGUI.Init(yesAction, noAction);
		guis.Add(gameModeGUI);
		yield return StartCoroutine(gameModeGUI.Show());
		yield return StartCoroutine(WaitForGUI(gameModeGUI));
	}

	public IEnumerator CloseGameModeGUI()
	{
		if (gameModeGUI != null)
		{
			if (guis.Contains(gameModeGUI)) guis.Remove(gameModeGUI);
			yield return StartCoroutine(gameModeGUI.Hide());
			Destroy(gameModeGUI.gameObject);
			gameModeGUI = null;
		}
	}

	/// <summary>
	/// The HUD is reused if it already exists and is re-initialised every time. CloseHUD is what
	/// destroys it.
	/// </summary>
	private IEnumerator ShowHUD()
	{
		if (Hud == null)
		{
			Hud = Instantiate(p_Hud);
		}
		Hud.Init();
		guis.Add(Hud);
		yield return StartCoroutine(Hud.Show());
	}

	IEnumerator CloseHUD()
	{
		if (Hud != null)
		{
			if (guis.Contains(Hud)) guis.Remove(Hud);
			yield return StartCoroutine(Hud.Hide());
			Destroy(Hud.gameObject);
			Hud = null;
		}
	}

	/// <summary>
	/// Returns null while no HUD exists instead of throwing; GetHUDHelmetBroken below works the
	/// same way.
	/// </summary>
	public MeshRenderer GetHUDHelmet()
	{
		if (Hud == null)
			return null;
		return Hud.helmet;
	}

	public MeshRenderer GetHUDHelmetBroken()
	{
		if (Hud == null)
			return null;
		return Hud.helmet_broken;
	}

	/// <summary>
	/// Replaces any open selector before cloning a new one. The versus, results, version-info,
	/// energy, premium, bike-select, pause and credits screens below use the same replace-then-show
	/// pattern.
	/// </summary>
	IEnumerator ShowGameModeSelectorGUI()
	{
		if (gameModeSelectorGUI != null)
		{
			yield return Instance.StartCoroutine(CloseGameModeSelectorGUI());
		}
		gameModeSelectorGUI = Instantiate(p_GameModeSelectorGUI);
		gameModeSelectorGUI.Init();
		guis.Add(gameModeSelectorGUI);
		yield return StartCoroutine(gameModeSelectorGUI.Show());
	}

	IEnumerator CloseGameModeSelectorGUI()
	{
		if (gameModeSelectorGUI != null)
		{
			if (guis.Contains(gameModeSelectorGUI)) guis.Remove(gameModeSelectorGUI);
			yield return StartCoroutine(gameModeSelectorGUI.Hide());
			Destroy(gameModeSelectorGUI.gameObject);
		}
	}

	IEnumerator ShowMultiplayerVersusGUI()
	{
		if (multiplayerVersusGUI != null)
		{
			yield return Instance.StartCoroutine(CloseMultiplayerVersusGUI());
		}
		multiplayerVersusGUI = Instantiate(p_MultiplayerGUI);
		multiplayerVersusGUI.Init();
		guis.Add(multiplayerVersusGUI);
		yield return StartCoroutine(multiplayerVersusGUI.Show());
	}

	IEnumerator CloseMultiplayerVersusGUI()
	{
		if (multiplayerVersusGUI != null)
		{
			if (guis.Contains(multiplayerVersusGUI)) guis.Remove(multiplayerVersusGUI);
			yield return StartCoroutine(multiplayerVersusGUI.Hide());
			Destroy(multiplayerVersusGUI.gameObject);
		}
	}

	IEnumerator ShowMultiplayerResultsGUI()
	{
		if (multiplayerResultsGUI != null)
		{
			yield return Instance.StartCoroutine(CloseMultiplayerResultsGUI());
		}
		multiplayerResultsGUI = Instantiate(p_MultiplayerResultsGUI);
		guis.Add(multiplayerResultsGUI);
		yield return StartCoroutine(multiplayerResultsGUI.Show());
	}

	IEnumerator CloseMultiplayerResultsGUI()
	{
		if (multiplayerResultsGUI != null)
		{
			if (guis.Contains(multiplayerResultsGUI)) guis.Remove(multiplayerResultsGUI);
			yield return StartCoroutine(multiplayerResultsGUI.Hide());
			Destroy(multiplayerResultsGUI.gameObject);
		}
	}

	IEnumerator ShowResultsGUI()
	{
		if (resultsGUI != null)
		{
			yield return Instance.StartCoroutine(CloseResultsGUI());
		}
		resultsGUI = Instantiate(p_ResultsGUI);
		resultsGUI.Init();
		guis.Add(resultsGUI);
		yield return StartCoroutine(resultsGUI.Show());
	}

	IEnumerator CloseResultsGUI()
	{
		if (resultsGUI != null)
		{
			if (guis.Contains(resultsGUI)) guis.Remove(resultsGUI);
			yield return StartCoroutine(resultsGUI.Hide());
			Destroy(resultsGUI.gameObject);
		}
	}

	IEnumerator ShowNewVersionInfoGUI()
	{
		if (newVersionInfoGUI != null)
		{
			yield return Instance.StartCoroutine(CloseNewVersionInfoGUI());
		}
		newVersionInfoGUI = Instantiate(p_NewVersionInfoGUI);
		guis.Add(newVersionInfoGUI);
		yield return StartCoroutine(newVersionInfoGUI.Show());
	}

	IEnumerator CloseNewVersionInfoGUI()
	{
		if (newVersionInfoGUI != null)
		{
			if (guis.Contains(newVersionInfoGUI)) guis.Remove(newVersionInfoGUI);
			yield return StartCoroutine(newVersionInfoGUI.Hide());
			Destroy(newVersionInfoGUI.gameObject);
		}
	}

	IEnumerator ShowOutOfEnergyGUI()
	{
		if (outOfEnergyGUI != null)
		{
			yield return Instance.StartCoroutine(CloseOutOfEnergyGUI());
		}
		outOfEnergyGUI = Instantiate(p_OutOfEnergyGUI);
		outOfEnergyGUI.Init();
		guis.Add(outOfEnergyGUI);
		yield return StartCoroutine(outOfEnergyGUI.Show());
	}

	IEnumerator CloseOutOfEnergyGUI()
	{
		if (outOfEnergyGUI != null)
		{
			if (guis.Contains(outOfEnergyGUI)) guis.Remove(outOfEnergyGUI);
			yield return StartCoroutine(outOfEnergyGUI.Hide());
			Destroy(outOfEnergyGUI.gameObject);
		}
	}

	IEnumerator ShowBuyPremiumGUI()
	{
		if (buyPremiumGUI != null)
		{
			yield return Instance.StartCoroutine(CloseBuyPremiumGUI());
		}
		buyPremiumGUI = Instantiate(p_BuyPremiumGUI);
		buyPremiumGUI.Init();
		guis.Add(buyPremiumGUI);
		yield return StartCoroutine(buyPremiumGUI.Show());
	}

	IEnumerator CloseBuyPremiumGUI()
	{
		if (buyPremiumGUI != null)
		{
			if (guis.Contains(buyPremiumGUI)) guis.Remove(buyPremiumGUI);
			yield return StartCoroutine(buyPremiumGUI.Hide());
			Destroy(buyPremiumGUI.gameObject);
		}
	}

	IEnumerator ShowStartBikeSelectGUI()
	{
		if (startBikeSelectGUI != null)
		{
			yield return Instance.StartCoroutine(CloseStartBikeSelectGUI());
		}
		startBikeSelectGUI = Instantiate(p_StartBikeSelectGUI);
		startBikeSelectGUI.Init();
		guis.Add(startBikeSelectGUI);
		yield return StartCoroutine(startBikeSelectGUI.Show());
	}

	IEnumerator CloseStartBikeSelectGUI()
	{
		if (startBikeSelectGUI != null)
		{
			if (guis.Contains(startBikeSelectGUI)) guis.Remove(startBikeSelectGUI);
			yield return StartCoroutine(startBikeSelectGUI.Hide());
			Destroy(startBikeSelectGUI.gameObject);
		}
	}

	/// <summary>
	/// The three Refresh methods do nothing while their screen is closed, so they can be called
	/// from anywhere.
	/// </summary>
	public void RefreshResultsGUI()
	{
		if (resultsGUI != null)
		{
			resultsGUI.RefreshGUI();
		}
	}

	public void RefreshShopGUI()
	{
		if (shopGUI != null)
		{
			shopGUI.RefreshGUI();
		}
	}

	public void RefreshShopFreeGUI()
	{
		if (shopFreeGUI != null)
		{
			shopFreeGUI.RefreshGUI();
		}
	}

	/// <summary>
	/// The bar is cloned once and afterwards only moved. Showing puts its anchor at y equal to half
	/// the screen height, for example 5 for a height of 10, at z = -10.
	/// </summary>
	public void ShowTopBarGUI()
	{
		if (topBarGUI == null)
		{
			topBarGUI = Instantiate(p_TopBarGUI);
		}
		topBarGUI.transform.position = new Vector3(0.0f, Game.GetScreenHeight()/2.0f, -10.0f);
	}

	public TopBarGUI GetTopBar()
	{
		return topBarGUI;
	}

	/// <summary>
	/// Hiding parks the bar far away at y = 100000 instead of destroying it, so GetTopBar still
	/// returns it.
	/// </summary>
	public void HideTopBarGUI()
	{
		if (topBarGUI != null)
		{
			topBarGUI.transform.position = new Vector3(0.0f, 100000.0f, -10.0f);
		}
	}

	/// <summary>
	/// A mission screen that is already open is kept, so the needAnim, type and id of a second open
	/// request are not applied.
	/// </summary>
	IEnumerator ShowMissionGUI(bool needAnim, int type, eID id)
	{
		if (missionGUI != null)
		{
			yield break;
		}
		missionGUI = Instantiate(p_MissionGUI);
		missionGUI.Init(needAnim,type,id);
		guis.Add(missionGUI);
		yield return StartCoroutine(missionGUI.Show());
	}

	IEnumerator CloseMissionGUI()
	{
		if (missionGUI != null)
		{
			if (guis.Contains(missionGUI)) guis.Remove(missionGUI);
			yield return StartCoroutine(missionGUI.Hide());
			Destroy(missionGUI.gameObject);
			missionGUI = null;
		}
	}

	IEnumerator ShowMissionLevelUpGUI()
	{
		if (missionLevelUpGUI != null)
		{
			yield break;
		}
		missionLevelUpGUI = Instantiate(p_MissionLevelUpGUI);
		missionLevelUpGUI.Init();
		guis.Add(missionLevelUpGUI);
		yield return StartCoroutine(missionLevelUpGUI.Show());
	}

	IEnumerator CloseMissionLevelUpGUI()
	{
		if (missionLevelUpGUI != null)
		{
			if (guis.Contains(missionLevelUpGUI)) guis.Remove(missionLevelUpGUI);
			yield return StartCoroutine(missionLevelUpGUI.Hide());
			Destroy(missionLevelUpGUI.gameObject);
			missionLevelUpGUI = null;
		}
	}

	/// <summary>
	/// Placed at z = 10 and its AnimIn started without waiting, so this returns before the
	/// animation completes.
	/// </summary>
	public void ShowBlackBgGUI()
	{
		if (blackBgGUI == null)
		{
			blackBgGUI = Instantiate(p_BlackBgGUI);
		}
		blackBgGUI.transform.position = new Vector3(0.0f, 0.0f, 10.0f);
		StartCoroutine(blackBgGUI.AnimIn());
	}

	public IEnumerator HideBlackBgGUI()
	{
		if (blackBgGUI != null)
		{
			// A y below 1000 is taken to mean the background is on screen, so AnimOut plays only
			// then. Afterwards it is parked at y = 100000 like the top bar, so a second call skips
			// the animation.
			if (blackBgGUI.transform.position.y < 1000.0f)
			{
				yield return StartCoroutine(AnimOutBlackBgGUI());
			}
			blackBgGUI.transform.position = new Vector3(0.0f, 100000.0f, -10.0f);
		}
		yield break;
	}

	/// <summary>
	/// Runs only the out animation and leaves the background where it is.
	/// </summary>
	public IEnumerator AnimOutBlackBgGUI()
	{
		if (blackBgGUI != null)
		{
			yield return StartCoroutine(blackBgGUI.AnimOut());
		}
		yield break;
	}

	IEnumerator ShowPauseGUI()
	{
		if (pauseGUI != null)
		{
			yield return Instance.StartCoroutine(ClosePauseGUI());
		}
		pauseGUI = Instantiate(p_PauseGUI);
		pauseGUI.Init();
		guis.Add(pauseGUI);
		yield return StartCoroutine(pauseGUI.Show());
	}

	IEnumerator ClosePauseGUI()
	{
		if (pauseGUI != null)
		{
			if (guis.Contains(pauseGUI)) guis.Remove(pauseGUI);
			yield return StartCoroutine(pauseGUI.Hide());
			Destroy(pauseGUI.gameObject);
		}
	}

	IEnumerator ShowCreditsGUI()
	{
		if (creditsGUI != null)
		{
			yield return Instance.StartCoroutine(CloseCreditsGUI());
		}
		creditsGUI = Instantiate(p_CreditsGUI);
		creditsGUI.Init();
		guis.Add(creditsGUI);
		yield return StartCoroutine(creditsGUI.Show());
	}

	IEnumerator CloseCreditsGUI()
	{
		if (creditsGUI != null)
		{
			if (guis.Contains(creditsGUI)) guis.Remove(creditsGUI);
			yield return StartCoroutine(creditsGUI.Hide());
			Destroy(creditsGUI.gameObject);
		}
	}

	/// <summary>
	/// actionNo may be omitted, and both actions go to Init. Yielding the WaitForGUI enumerator
	/// directly makes Unity run it as a nested coroutine. It waits the same way as the
	/// StartCoroutine form used by the other modals.
	/// </summary>
	public IEnumerator ShowYesNoGUI(string desc, string btnYes, string btnNo, Action actionYes, Action actionNo = null)
	{
		if (yesNoGUI != null)
		{
			yield return Instance.StartCoroutine(CloseYesNoGUI());
		}
		yesNoGUI = Instantiate(p_YesNoGUI);
		yesNoGUI.Init(desc, btnYes, btnNo, actionYes, actionNo);
		guis.Add(yesNoGUI);
		yield return StartCoroutine(yesNoGUI.Show());
		yield return WaitForGUI(yesNoGUI);
	}

	public IEnumerator CloseYesNoGUI()
	{
		if (yesNoGUI != null)
		{
			if (guis.Contains(yesNoGUI)) guis.Remove(yesNoGUI);
			yield return StartCoroutine(yesNoGUI.Hide());
			Destroy(yesNoGUI.gameObject);
			yesNoGUI = null;
		}
	}

	/// <summary>
	/// Yielding 0 waits one frame, so the list is checked once per frame. The coroutine ends
	/// immediately if gui is not in guis.
	/// </summary>
	public IEnumerator WaitForGUI(GUI_Base gui)
	{
		while (guis.Contains(gui))
		{
			yield return 0;
		}

	}

	/// <summary>
	/// Prefab for the shine effect spawned by PlayFX_YellowButtonShine.
	/// </summary>
	public ParticleSystem p_fxYellowButtonShine;

	public void PlayFX_YellowButtonShine(Transform btn)
	{
		ParticleSystem fx = Instantiate(p_fxYellowButtonShine);
		// The effect is placed at the button's first child, moved 5 units toward negative z, so
		// btn must have at least one child. The clone is started here and is not destroyed by this
		// method.
		fx.transform.position = btn.GetChild(0).position + new Vector3(0.0f, 0.0f, -5.0f);
		fx.Play();
	}
}
