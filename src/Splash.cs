/*
 * Runs the launch sequence: a coroutine shows a random logo material and animation clip, waits,
 * and then either activates the benchmark object or loads scene 1. Start also sizes the
 * orthographic camera and asks for fullscreen ads to be cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splash : MonoBehaviour
{
	public Camera cam;

	public float fadeOutTime = 0.5f;
	public float fadeWaitTime = 0.5f;
	public float fadeInTime = 0.5f;

	public Animation gardemexSplashAnim;
	public float gardemexWaitTime = 2.0f;

	public MeshRenderer gardemexMesh;
	public List<Material> gardemexMaterials;
	public Animation gardemexAnim;

	public Benchmark benchmark;

	public static bool isAnimFinished = false;
	
	void Awake()
	{
		isAnimFinished = false;
		cam.backgroundColor = Color.white;
	}
	
	void Start()
	{
		// The visible half-width stays at 384 units for any aspect, so 1920x1080 gives 1920/1080 ×
		// 384 ≈ 683.
		cam.orthographicSize = (Screen.height / (float) Screen.width) * 384;
		gardemexMesh.material = gardemexMaterials[UnityEngine.Random.Range(0, gardemexMaterials.Count)];
		StartCoroutine(Matinee());

		PluginManager.ads.CacheFullscreenAd ();
		PluginManager.ads.CacheFullscreenAd ("AppLaunch"); //load launch ad
	}

	IEnumerator Matinee()
	{
		gardemexSplashAnim.gameObject.SetActive(false);

		float t = 0.0f;
		Color c = new Color(1.0f, 1.0f, 1.0f);
		Color c2 = Color.white;
		c.a = 1.0f;

		while (t < 1.0f)
		{
			// A rate of ten per second makes the fade last about 0.1 s at any frame rate.
			t += 10 * Time.deltaTime;
			cam.backgroundColor = Color.Lerp(c2, c, Mathf.Clamp01(t));
			yield return 0;
		}
		
		c.a = 1.0f;
		cam.backgroundColor = c;
		
		gardemexSplashAnim.gameObject.SetActive(true);
		int index = UnityEngine.Random.Range(0, gardemexAnim.GetClipCount());
		int i = 0;
		foreach (AnimationState clip in gardemexAnim) {
			if (i == index) {
				gardemexAnim.Play(clip.name);
				break;
			}
			++i;
		}
		yield return new WaitForSeconds(gardemexWaitTime);
		
		// The benchmark runs only when neither the saved BenchmarkScore nor benchmark.HasScore
		// reports a result.
		if (PlayerPrefs.GetInt("BenchmarkScore", 0) == 0) {
			if (!benchmark.HasScore()) {
				benchmark.gameObject.SetActive(true);
			} else
				Application.LoadLevel((int)eScene.Garage);
		}
		else
			Application.LoadLevel((int)eScene.Garage);
	}
}
