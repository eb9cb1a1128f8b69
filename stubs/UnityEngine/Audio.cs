// Stand-in for the game engine's sound (UnityEngine, UnityEngine.Audio): sources, clips and mixers are
// plain objects that keep what is set on them and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, whereas in Unity a non-looping source stops by
		/// itself at the clip's end.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; time = 0; }
		public void Pause() { playing = false; }
		public void UnPause() { playing = true; }
		public float spatialBlend;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo(float timeToReach) { }
	}

	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot s;
			// An unknown name makes a new snapshot here, where Unity gives null.
			if (!snapshots.TryGetValue(name, out s)) snapshots[name] = s = new AudioMixerSnapshot { name = name };
			return s;
		}
	}
}
