using System;
using System.IO;
using UnityEngine;

// The engine is one static world: tests never run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh engine and a fresh save file for each test.
public static class TestSupport
{
	public static void FreshEngine()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"));
		Engine.Reset();
	}
}
