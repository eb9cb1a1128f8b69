using System.Collections;
using UnityEngine;

public static class GUIAnimation
{
	// Moves go from "from" to "to", easing out; a speed of 10 takes a second.
	public static IEnumerator PlayAnim(GameObject go, Vector3 from, Vector3 to, float speed)
	{
		float t = 0.0f;
		while (t < 1.0f && go != null)
		{
			t = Mathf.Clamp01(t + Time.deltaTime * speed * 0.1f);
			go.transform.position = Vector3.Lerp(from, to, Util.Sinerp(0.0f, 1.0f, t));
			yield return 0;
		}
	}

	// Scales go from "from" to "to", easing out; a speed of 10 takes a second.
	public static IEnumerator PlayScale(GameObject go, Vector3 from, Vector3 to, float speed)
	{
		float t = 0.0f;
		while (t < 1.0f && go != null)
		{
			t = Mathf.Clamp01(t + Time.deltaTime * speed * 0.1f);
			go.transform.localScale = Vector3.Lerp(from, to, Util.Sinerp(0.0f, 1.0f, t));
			yield return 0;
		}
	}

	// Shakes go around where it stands by up to "strength" units, the shake dying away at "speed"
	// units a second, and puts it back.
	public static IEnumerator PlayShake(GameObject go, float strength, float speed)
	{
		Vector3 pos = go.transform.localPosition;
		while (strength > 0.0f && go != null)
		{
			go.transform.localPosition = pos + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0.0f);
			strength -= speed * Time.deltaTime;
			yield return 0;
		}
		if (go != null)
			go.transform.localPosition = pos;
	}
}
