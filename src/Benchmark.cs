using System.Collections;
using UnityEngine;

// Started by the Splash on a first launch: counts how many frames the device draws in a few
// seconds, keeps that as BenchmarkScore and opens the garage.
public class Benchmark : MonoBehaviour
{
	public float measureTime = 2.0f;

	public bool HasScore()
	{
		return PlayerPrefs.HasKey("BenchmarkScore");
	}

	IEnumerator Start()
	{
		// The first frames after loading are slow whatever the device.
		yield return 0;
		yield return 0;

		int frames = 0;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < measureTime)
		{
			frames++;
			yield return 0;
		}

		PlayerPrefs.SetInt("BenchmarkScore", Mathf.Max(1, Mathf.RoundToInt(frames / (Time.realtimeSinceStartup - start))));
		PlayerPrefs.Save();

		Application.LoadLevel((int)eScene.Garage);
	}
}
