using System.Collections;
using UnityEngine;

// The race camera: BikeController places it behind the bike every frame.
public class BikeCamera : MonoBehaviour
{
	bool isDied = false;

	public void Set(Vector3 position, Vector3 rotation, float speed)
	{
		if (isDied)
			return;

		transform.localPosition = position;
		transform.localEulerAngles = rotation;
	}

	// A small knock: the camera jolts forward and settles at the next Set.
	public void OnCollided()
	{
		transform.localPosition += Vector3.forward * 0.5f;
	}

	// After a crash the camera stops following and backs away, farther the faster the bike went.
	public IEnumerator OnDied(float speed)
	{
		isDied = true;

		Vector3 from = transform.localPosition;
		Vector3 to = from + new Vector3(0.0f, 1.0f, -2.0f) * Mathf.Clamp(speed / 30.0f, 0.5f, 3.0f);
		float t = 0.0f;
		while (t < 1.0f)
		{
			t = Mathf.Clamp01(t + Time.deltaTime / 1.5f);
			transform.localPosition = Vector3.Lerp(from, to, Util.Sinerp(0.0f, 1.0f, t));
			yield return 0;
		}
	}

	public void Restart()
	{
		isDied = false;
	}
}
