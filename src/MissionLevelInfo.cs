/*
 * Shows the mission level number, its cash reward and a new-bike line when that level unlocks a
 * bike, plus a circular progress ring with a marker. SetToBeforeMatch and SetToAfterMatch fill it
 * from pre-match or current state. AnimateProgress eases the ring between two values.
 */
using UnityEngine;
using System.Collections;

public class MissionLevelInfo : MonoBehaviour 
{
	const float					SPEED = 0.3f;

	public TextMesh				txt_level;
	public MeshRenderer			rend_progress;
	public Transform			progress_lens;
	public TextMesh				txt_reward_cash;

	private float				newProgress;
	
	public void SetToBeforeMatch()
	{
		// Levels are stored from zero and shown from one.
		txt_level.text = (MissionSystem.levelBeforeMatch + 1) + string.Empty;
		string reward = string.Empty;
		reward += "$" + Util.FormatCash(MissionSystem.GetLevel(MissionSystem.levelBeforeMatch).cashReward);
		BikeData bd = User.GetBikeUnlockedOnLevel(MissionSystem.levelBeforeMatch);
		if (bd != null) reward += "\n" + Localization.Localize("MISSIONLEVEL_new_bike"); 
		txt_reward_cash.SetText(reward, true);
		
		SetProgress(MissionSystem.progressBeforeMatch);
	}

	public void SetToAfterMatch()
	{
		txt_level.text = User.MissionLevel + 1 + string.Empty;
		string reward = string.Empty;
		reward += "$" + Util.FormatCash(MissionSystem.GetActualLevel().cashReward);
		BikeData bd = User.GetBikeUnlockedOnLevel(User.MissionLevel);
		if (bd != null) reward += "\n" + Localization.Localize("MISSIONLEVEL_new_bike");
		txt_reward_cash.SetText(reward, true);

		SetProgress(MissionSystem.GetActualLevelProgress());
	}

	public IEnumerator AnimateProgress(float from, float to)
	{
		float t = 0f;

		while(t < 1f)
		{
			// SPEED 0.3 makes the tween last about 3.3 seconds.
			t += SPEED * Time.deltaTime;

			float p = Util.Sinerp(from, to, t);
			SetProgress(p);

			yield return 0;
		}
	}

	private void SetProgress(float progress)
	{
		rend_progress.material.SetFloat("_Alpha", 1f - progress);

		float radius = 92f;

		// The marker moves on a circle of radius 92 around the ring's position shifted by (-20,
		// -12). It starts at the top, and a quarter of progress rotates it 90 degrees to (-92, 0)
		// from that centre.
		Vector3 offset = Quaternion.Euler(0f, 0f, 360f * progress) * Vector3.up * radius;
		Vector3 originPos = rend_progress.transform.localPosition;
		originPos.x -= 20f;
		originPos.y -= 12f;
		
		Vector3 pos = progress_lens.localPosition;
		pos.x = originPos.x + offset.x;
		pos.y = originPos.y + offset.y;
		progress_lens.localPosition = pos;
	}
}
