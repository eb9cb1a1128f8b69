/*
 * Shows one racer's panel in a versus race. Init sets the player picture when one is given.
 * UpdateStats is called repeatedly with the racer's distance and time, and it swaps between the
 * in-race and finished panels.
 */
using UnityEngine;
using System.Collections;

public class HUD_MultiplayerPlayerInfo : MonoBehaviour
{
	bool						wasFirst = true;

	public GameObject			goIngame;
	public GameObject			goFinished;

	public TextMesh				txt_distance;
	public TextMesh				txt_time;

	public GameObject			goFirst;
	public GameObject			goSecond;

	public MeshRenderer			pic_player;

	public Transform			trPosFirst;
	public Transform			trPosSecond;

	public void Init(MultiplayerVersusGUI.MultiplayerPlayerInfo info)
	{
		if (info.pic != null)
			pic_player.material.mainTexture = info.pic;
	}

	#region UPDATE
	public void UpdateStats(int distance, float time, bool isFinished, bool isFirst, bool isMe)
	{
		// Distance is shown only for the local player, and other racers get an empty text.
		txt_distance.SetText(isMe ? distance + " m" : string.Empty, false);
		txt_time.SetText(Util.GetFormattedTime(time), false);

		goIngame.SetActive(!isFinished);
		goFinished.SetActive(isFinished);

		if (isFirst && !wasFirst)
		{
		}
		wasFirst = isFirst;
	}

	IEnumerator MoveToPlace(bool isFirst)
	{
		Vector3 startPos = transform.position;
		Vector3 endPos = startPos;
		// Only the height changes, snapping to the first- or second-place anchor, and second place
		// also shrinks to 0.8 scale.
		endPos.y = isFirst ? trPosFirst.position.y : trPosSecond.position.y;

		StartCoroutine(GUIAnimation.PlayAnim(gameObject, startPos, endPos, 20f));

		Vector3 startScale = transform.localScale;
		Vector3 endScale = isFirst ? Vector3.one : new Vector3(0.8f, 0.8f, 0.8f);

		StartCoroutine(GUIAnimation.PlayScale(gameObject, startScale, endScale, 20f));

		yield break;
	}
	#endregion
}
