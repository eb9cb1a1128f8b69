/*
 * Draws one mission row: its title, its current and target values, a progress bar with a sliding
 * lens marker, and a skip button with its price. SetToBeforeMatch or SetToAfterMatch fills the row
 * and remembers the mission. SetProgress and Animate later use that mission to format values and
 * to decide whether the skip button shows. Animate tweens the bar from the old value to the new
 * one over about a second.
 */
using UnityEngine;
using System.Collections;

public class MissionElement : MonoBehaviour 
{
	const float						SPEED = 1f;

	public GameObject				goInProgress;
	public GameObject				goCompleted;

	public TextMesh					txt_title;
	public TextMesh					txt_progress;
	public TextMesh					txt_progress_max;
	public Transform				btn_skip;
	public TextMesh					txt_skip_price;
	public Progressbar				pb_progress;
	public Transform				pb_progress_lens;

	private MissionSystem.Mission	mission;
	
	private int						titleWidth = 500;
	private int						titleHeight = 60;
	private float					maxCharSize = 4.7f;

	public void SetToBeforeMatch(MissionSystem.Mission mission, int idx)
	{
		this.mission = mission;

		bool isFinished = MissionSystem.IsMissionFinishedBeforeMatch(MissionSystem.levelBeforeMatch, idx);

		goInProgress.SetActive(!isFinished);
		goCompleted.SetActive(isFinished);

		txt_title.SetText(mission.ToString(), true);
		btn_skip.gameObject.SetActive(false);
		txt_skip_price.SetText("$" + Util.FormatCash(MissionSystem.GetSkipPrice(MissionSystem.levelBeforeMatch)), true);
		// Starts from the progress stored before the match, so Animate can later tween up from it.
		SetProgress(MissionSystem.missionParamsBeforeMatch[idx], mission.paramReach, false);

		Debug.Log("BEFORE MATCH - " + mission.ToString() + " " + MissionSystem.missionParamsBeforeMatch[idx]);
	}

	public void SetToAfterMatch(MissionSystem.Mission mission, float progress, bool isCompleted, bool isCompletedNow)
	{
		this.mission = mission;

		Debug.Log("SET AFTER - " + mission.ToString() + " " + (isCompleted && isCompletedNow));

		// The effect plays only for a mission that is complete now and was not complete before
		// this match.
		if (isCompleted && isCompletedNow)
		{
			PlayEffect();
		}

		goInProgress.SetActive(!isCompleted);
		goCompleted.SetActive(isCompleted);
		
		txt_title.SetText(mission.ToString(), true);
		SetProgress(progress, mission.paramReach, false);
		txt_skip_price.SetText("$" + Util.FormatCash(MissionSystem.GetSkipPrice(User.MissionLevel)), true);
		// The skip button stays hidden for the nomission type.
		btn_skip.gameObject.SetActive(!(mission.type == MissionSystem.Mission.eType.nomission));
	}

	public void PlayEffect()
	{
		if (this == null || gameObject == null)
			return;
		
		Animation anim = GetComponent<Animation>();
		if (anim == null)
			return;
		
		anim.Play();

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Menu_Mission_Complete_01, 1);
	}

	public IEnumerator Animate(float progressFrom, float progressTo, float maxProgress)
	{
		// With nothing to animate, the row only restores the skip button, and only while the value
		// is still short of the target.
		if (Mathf.Approximately(progressFrom, progressTo))
		{
			if (progressTo < maxProgress && btn_skip != null)
				btn_skip.gameObject.SetActive(!(mission.type == MissionSystem.Mission.eType.nomission));

			yield break;
		}

		btn_skip.gameObject.SetActive(false);

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Progress_01, 11);

		float t = 0f;
		while (t < 1f)
		{
			// SPEED 1 makes the tween last about one second, and Lerp clamps t once it passes 1.
			t += SPEED * Time.deltaTime;

			float p = Mathf.Lerp(progressFrom, progressTo, t);
			SetProgress(p, maxProgress, true);

			yield return 0;
		}
		
		btn_skip.gameObject.SetActive(!(mission.type == MissionSystem.Mission.eType.nomission));
	}

	private void SetProgress(float progress, float maxProgress, bool isAnimating)
	{
		txt_progress.SetText(mission.ToStringParam(progress), true);
		txt_progress_max.SetText(mission.ToStringParam(maxProgress), true);
		pb_progress.SetProgress(progress / maxProgress);
		
		Vector3 p = pb_progress_lens.localPosition;
		// Maps the completed fraction onto -280..280, so half done gives 0. At zero progress the
		// lens is parked at 10000, off the bar, and every position gets a further 20 to the right.
		if (progress > 0f)
			p.x = Mathf.Lerp(-280f, 280f, progress / maxProgress);
		else
			p.x = 10000f;

		pb_progress_lens.localPosition = p + Vector3.right * 20f;
	}

	public void DisableSkip()
	{
		btn_skip.gameObject.SetActive(false);
	}
}
