/*
 * Runs the missions screen. Show parks the screen, calls Init to fill the level info and up to
 * three mission rows, opens it, and then runs Actualize. On a level up, Actualize fills the old
 * level's missions and hands over to the level-up screen. Otherwise it animates the progress
 * earned in the match. Both paths then redraw the rows from the current state and slide the bottom
 * bar in. Update routes taps to skip, next and back, and a paid skip reruns Actualize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Velnelix.NET;

public class MissionGUI : GUI_Base 
{
	[Space(20)]
	public MissionElement[]			missions;
	public MissionLevelInfo			levelInfo;

	[Space(20)]
	public Transform				btn_next;
	public Transform				btn_back;

	[Space(20)]
	public Transform				goBottom;


	/// <summary>
	/// When true, Init draws the pre-match state so Actualize can animate up to the results.
	/// </summary>
	private bool					needAnim = false;
	private int						type = 0;

	/// <summary>
	/// type picks the buttons: back shows for 0 and 2, next shows for 2 here and for 1 or 2 once
	/// Show finishes.
	/// </summary>
	public void Init(bool needAnim, int type, GUI2D.eID id)
	{
		TopBarGUI.activeGUIID = id;

		this.needAnim = needAnim;

		this.type = type;
		btn_back.gameObject.SetActive(type == 0 || type == 2);
		btn_next.gameObject.SetActive(type == 2);

		SoundManager.Instance.PlayMusic(true);
		SoundManager.Instance.StopAmbient();
	}
	
	override protected void Update() 
	{
		base.Update();

		if (GUI2D.Instance.tappedObject != null)
		{
			// Each skip button maps to its row index, and only the first three rows are checked.
			if (GUI2D.Instance.tappedObject == missions[0].btn_skip)
				OnBtnSkip(0);
			else if (GUI2D.Instance.tappedObject == missions[1].btn_skip)
				OnBtnSkip(1);
			else if (GUI2D.Instance.tappedObject == missions[2].btn_skip)
				OnBtnSkip(2);
			else if (GUI2D.Instance.tappedObject == btn_next)
				OnBtnNext();
			else if (GUI2D.Instance.tappedObject == btn_back)
				StartCoroutine(OnBtnClose());
		}
	}

	public void Init()
	{
		Vector3 p = goBottom.localPosition;
		// Parks the bottom bar far below, so AnimateBottom sees a negative y and slides it in.
		p.y = -10000f;
		goBottom.localPosition = p;

		if (needAnim)
		{
			levelInfo.SetToBeforeMatch();
			MissionSystem.Level lev = MissionSystem.GetLevel(MissionSystem.levelBeforeMatch);

			for (int i = 0; i < missions.Length; i++)
			{
				if (i < lev.missions.Count)
				{
					missions[i].gameObject.SetActive(true);
					missions[i].SetToBeforeMatch(lev.missions[i], i);
				}
				else
				{
					missions[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			levelInfo.SetToAfterMatch();
			MissionSystem.Level lev = MissionSystem.GetActualLevel();

			for (int i = 0; i < missions.Length; i++)
			{
				if (i < lev.missions.Count)
				{
					missions[i].gameObject.SetActive(true);
					missions[i].SetToAfterMatch(lev.missions[i]
						, MissionSystem.missionParams[i]
						, MissionSystem.IsMissionFinished(i)
						, !MissionSystem.IsMissionFinishedBeforeMatch(User.MissionLevel, i));
				}
					
				else
				{
					missions[i].gameObject.SetActive(false);
				}
			}

			GUI2D.Instance.StartCoroutine(AnimateBottom()); 
		}
	}

	IEnumerator AnimateBottom()
	{
		Vector3 p = goBottom.localPosition;
		// A bar already at or above zero is in place, so later calls do nothing.
		if (p.y >= 0f)
			yield break;

		float t = 0f;
		while(t < 1f)
		{
			t += Time.deltaTime * 2f;

			// Eases y from -300 up to 0 over about half a second.
			p.y = Util.Sinerp(-300f, -0f, Mathf.Clamp01(t));
			if(goBottom != null)
				goBottom.localPosition = p;
			yield return 0;
		}
	}

	IEnumerator Actualize()
	{
		yield return new WaitForSeconds(0.5f);

		// On a level up, the old level's ring fills to 1 while each unfinished mission tweens to
		// its target. The rows run one after another because each Animate is awaited.
		if (MissionSystem.needToHandleLevelUp)
		{
			StartCoroutine(levelInfo.AnimateProgress(MissionSystem.progressBeforeMatch
				, 1f));

			MissionSystem.Level missionLevel = MissionSystem.GetLevel(MissionSystem.levelBeforeMatch);
			for (int i = 0; i < missions.Length; i++)
			{
				if (i < missionLevel.missions.Count)
				{
					missions[i].gameObject.SetActive(true);

					if (!MissionSystem.IsMissionFinishedBeforeMatch(MissionSystem.levelBeforeMatch, i))
					{
						yield return StartCoroutine(missions[i].Animate(MissionSystem.missionParamsBeforeMatch[i]
							, missionLevel.missions[i].paramReach
							, missionLevel.missions[i].paramReach));

						// Full progress with completedNow false marks the row done without
						// replaying the effect.
						missions[i].SetToAfterMatch(missionLevel.missions[i]
							, missionLevel.missions[i].paramReach
							, true, false);
					}
				}
				else
				{
					missions[i].gameObject.SetActive(false);
				}
			}

			MissionSystem.needToHandleLevelUp = false;

			GUI2D.Instance.CloseGUI(this);
			// The level-up screen returns to results if this screen came from results, and to the
			// menu otherwise.
			GUI2D.Instance.OpenGUI(GUI2D.eID.mission_levelup, continueToMenu == GUI2D.eID.results ? GUI2D.eID.results : GUI2D.eID.menu);
		}
		else if (needAnim)
		{
			StartCoroutine(levelInfo.AnimateProgress(MissionSystem.progressBeforeMatch
				, MissionSystem.GetActualLevelProgress()));
			
			MissionSystem.Level missionLevel = MissionSystem.GetActualLevel();
			for (int i = 0; i < missions.Length; i++)
			{
				if (i < missionLevel.missions.Count)
				{
					missions[i].gameObject.SetActive(true);
					yield return StartCoroutine(missions[i].Animate(MissionSystem.missionParamsBeforeMatch[i]
						, MissionSystem.missionParams[i]
						, missionLevel.missions[i].paramReach));

					missions[i].SetToAfterMatch(missionLevel.missions[i]
						, MissionSystem.missionParams[i]
						, MissionSystem.IsMissionFinished(i)
						, !MissionSystem.IsMissionFinishedBeforeMatch(User.MissionLevel, i));
				}
				else
				{
					missions[i].gameObject.SetActive(false);
				}
			}
		}

		// Runs after every branch, including the level-up hand-off, so the rows always end on the
		// current level.
		GUI2D.Instance.StartCoroutine(AnimateBottom()); 

		levelInfo.SetToAfterMatch();
		MissionSystem.Level lev = MissionSystem.GetActualLevel();

		for (int i = 0; i < missions.Length; i++)
		{
			if (i < lev.missions.Count)
			{
				missions[i].gameObject.SetActive(true);
				// Passes false so this final redraw never replays a completion effect.
				missions[i].SetToAfterMatch(lev.missions[i]
					, MissionSystem.missionParams[i]
					, MissionSystem.IsMissionFinished(i)
					, false);
			}
			else
			{
				missions[i].gameObject.SetActive(false);
			}
		}

		MissionSystem.needToHandleLevelUp = false;
	}
	
	public IEnumerator Show()
	{
		gameObject.SetActive(false);
		
		Vector3 pos = transform.position;
		pos.x = 10000f;
		transform.position = pos;

		Init();

		// Escape acts as back only when the back button is visible.
		if (btn_back.gameObject.activeSelf)
			OnEscapePressed = OnBtnClose;

		yield return GUI2D.Instance.StartCoroutine(base.Show());
		yield return StartCoroutine(Actualize());

		// Next is offered only after Actualize finishes, so it cannot cut the animation short.
		btn_next.gameObject.SetActive(type == 1 || type == 2);
	}

	private void OnBtnSkip(int idx)
	{
		GUI2D.Instance.PlayFX_YellowButtonShine(missions[idx].btn_skip);

		GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(string.Format(Localization.Localize("POPUP_skip_mission"), Util.FormatCash(MissionSystem.GetSkipPrice(User.MissionLevel))),
            Localization.Localize("BUTTON_skip"),
            Localization.Localize("BUTTON_cancel"),
            delegate ()
		{
			// If SkipMission fails, the user is asked whether to open the shop instead.
			if (MissionSystem.SkipMission(idx))
			{
				var dictParameters = new Dictionary<string, string>();
				dictParameters.Add("Level_Idx", User.MissionLevel.ToString() + "_" + idx.ToString());
				PluginManager.analytics.TrackEvent(eEvent.SkipMission, dictParameters);

				if (GUI2D.Instance.GetHUD() == null)
					MissionSystem.OnMatchFinished();

				// On a level up, Actualize plays the full sequence, so the single-row effect is
				// left out.
				if (!MissionSystem.needToHandleLevelUp)
					missions[idx].PlayEffect();

				GUI2D.Instance.StartCoroutine(Actualize());
			}
			else
			{
                GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"),
                        Localization.Localize("BUTTON_yes"),
                        Localization.Localize("BUTTON_no"),
                        delegate ()
				{
					GUI2D.Instance.CloseGUI(this);
					// The shop returns here when this screen came from results, and to the menu
					// otherwise.
					GUI2D.Instance.OpenGUI(GUI2D.eID.shop, continueToMenu == GUI2D.eID.results ? GUI2D.eID.mission : GUI2D.eID.menu);
				},
                    null));
			}
		},
        null));
	}

	private void OnBtnNext()
	{
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

		GUI2D.Instance.HandleNavigationNext(this);
	}

	private IEnumerator OnBtnClose()
	{
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);
		
		GUI2D.Instance.HandleNavigationBack(this);

		yield break;
	}
}
