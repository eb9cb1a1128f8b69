using System.Collections;
using UnityEngine;

public class Progressbar : MonoBehaviour
{
	// Scaled along x from 0 (empty) to 1 (full).
	public Transform scaler;

	public void SetProgress(float progress)
	{
		StopAllCoroutines();
		Apply(progress);
	}

	// Fills from "from" to "to" in "time" seconds.
	public void SetProgress(float from, float to, float time)
	{
		StopAllCoroutines();
		StartCoroutine(Animate(from, to, time));
	}

	IEnumerator Animate(float from, float to, float time)
	{
		float t = 0.0f;
		while (t < 1.0f)
		{
			t = Mathf.Clamp01(t + Time.deltaTime / time);
			Apply(Mathf.Lerp(from, to, t));
			yield return 0;
		}
	}

	void Apply(float progress)
	{
		Vector3 scale = scaler.localScale;
		scale.x = Mathf.Clamp01(progress);
		scaler.localScale = scale;
	}
}
