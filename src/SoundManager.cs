/*
 * Central audio hub: Awake registers a single instance and indexes the inspector-assigned 2D clips
 * by asset name and the 3D template sources by GameObject name. Enum values become those keys
 * through ToString, so each enum name must match an asset name exactly. Each 2D sound gets a new
 * child object with its own AudioSource, and each 3D sound is a clone of a template placed at a
 * world position. Both kinds are tracked in lists that the stop methods prune of destroyed entries
 * before searching, while music and ambience use four fixed sources that are only started and
 * stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SoundManager :  MonoBehaviour
{
	public enum eSoundClip2D
	{
		fx_combo_over,
		fx_purchase_success,
		fx_nearmiss,
		fx_police,
		fx_horn1,
		fx_horn2,
		GUI_Button_01,
		GUI_Button_02,
		GUI_Mission_Complete_01,
		GUI_PopUp,
		GUI_Progress_01,
		Game_Crash_01,
		Game_Crash_02,
		Game_whoosh,
		Game_Nearmiss_01,
		AMB_Thunder_01,
		AMB_Thunder_02,
		AMB_Thunder_03,
		GUI_Level_Up,
		GUI_Menu_Mission_Complete_01,
		siren,
		GUI_Pursuit_Level_01,
	};
	
	public enum eSoundClip3D
	{
		fx_motor
	};
	
	public enum eAmbientType
	{
		Normal,
		Storm,
	};
	
	/// <summary>
	/// Overwritten by every Awake, so the manager that woke most recently is the one other code
	/// reaches.
	/// </summary>
	public static SoundManager Instance = null;
	
	public AudioSource menuMusic;
	public AudioSource gameMusic;
	public AudioSource ambient;
	public AudioSource ambientStorm;
	
	Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
	public List<AudioClip> l_sounds = new List<AudioClip>();
	
	List<AudioSource> sources = new List<AudioSource>();
	
	Dictionary<string, AudioSource> sounds3D = new Dictionary<string, AudioSource>();
	public List<AudioSource> l_sounds3D = new List<AudioSource>();
	
	List<AudioSource> sources3D = new List<AudioSource>();
	
	/// <summary>
	/// Kept in PlayerPrefs under "Volume" with a default of 1 and read at each play, so a change
	/// affects only sounds started after it.
	/// </summary>
	public float Volume
	{
		get
		{
			return PlayerPrefs.GetFloat("Volume", 1);
		}
		set
		{
			PlayerPrefs.SetFloat("Volume", value);
		}
	}
	
	public AudioClip GetSound(string name)
	{
		AudioClip sound = null;
		sounds.TryGetValue(name, out sound);
		return sound;
	}
	
	public AudioSource GetSound3D(string name)
	{
		AudioSource sound = null;
		sounds3D.TryGetValue(name, out sound);
		return sound;
	}
	
	void Awake()
	{
		Instance = this;
		LoadSounds();
	}
	
	void Start()
	{
		if (!User.MusicEnabled || User.IsIpodMusicPlaying )
			return;
		
		// Scene index 1 gets menu music and any other scene gets race music.
		PlayMusic(Application.loadedLevel == 1);
	}
	
	public void PlayMusic(bool garage = true)
	{
		if (!User.MusicEnabled || User.IsIpodMusicPlaying )
			return;

		// Each branch starts its track only if it is not already playing, so repeated calls do not
		// restart it, and then stops the other track.
		if (garage) {
			if (menuMusic.isPlaying == false) {
				menuMusic.Play ();
				Debug.Log ("------------- PLAY MENU MUSIC");
			}
			
			gameMusic.Stop();
		} else {
			if (gameMusic.isPlaying == false)
				gameMusic.Play();
			menuMusic.Stop();
			Debug.Log ("------------- STOP MENU MUSIC");
		}
		
	}

	public void StopMusic()
	{
		menuMusic.Stop();
		gameMusic.Stop();
		Debug.Log ("------------- STOP MENU MUSIC");
	}
	
	/// <summary>
	/// Ambience is gated by the sound-effect setting, not the music setting, while StopAmbient
	/// stops both sources whatever the settings.
	/// </summary>
	public void PlayAmbient(eAmbientType type)
	{
		switch(type)
		{
			case eAmbientType.Normal:
				if (User.SoundEnabled && !ambient.isPlaying)
					ambient.Play();
				break;
			
			case eAmbientType.Storm:
				if (User.SoundEnabled && !ambientStorm.isPlaying)
					ambientStorm.Play();
				break;
		}
	}
	
	public void StopAmbient()
	{
		ambient.Stop();
		ambientStorm.Stop();
	}
	
	/// <summary>
	/// On a duplicate name the first entry is kept and the later one is only logged, and null list
	/// slots are skipped.
	/// </summary>
	public void LoadSounds()
	{
		foreach (AudioClip sfx in l_sounds)
		{
			if (sfx != null)
			{
				if (!sounds.ContainsKey(sfx.name))
				{
					sounds.Add(sfx.name, sfx);
				}
				else
				{
					Debug.Log("Dictionary - sound already contains : "+sfx.name+" key!");
				}
			}
		}
		
		foreach (AudioSource audio in l_sounds3D)
		{
			if (audio != null)
			{
				if (!sounds3D.ContainsKey(audio.name))
				{
					sounds3D.Add(audio.name, audio);
				}
				else
				{
					Debug.Log("Dictionary - sound already contains : "+audio.name+" key!");
				}
			}
		}
	}

	public void Play2D(eSoundClip2D clip, int loop = 1)
	{
		Play2D(clip, loop, 1f);
	}
	
	public void PlayRandom2D(eSoundClip2D clip, int max = 1, int loop = 1)
	{
		// Random.Range excludes its upper bound, so this picks one of max consecutive enum values
		// starting at clip: AMB_Thunder_01 with max 3 yields Thunder_01, _02 or _03. Variants must
		// therefore sit next to each other in enum order.
		Play2D((eSoundClip2D)((int)clip + UnityEngine.Random.Range(0, max)), loop, 1.0f);
	}
	
	public AudioSource PlayRandom3D(eSoundClip3D clip, Vector3 pos, int max = 1, int loop = 1)
	{
		return Play3D((eSoundClip3D)((int)clip + UnityEngine.Random.Range(0, max)), pos, loop);
	}

	
	public AudioSource Play3D(eSoundClip3D clip, Vector3 pos, int loop, bool one)
	{
		if(one)
		{
			// Rebuilding the list drops sources whose objects were destroyed, since Unity treats
			// those as equal to null. The call then returns null without playing if any tracked
			// source plays the registered template's clip.
			List<AudioSource> updatedSources = new List<AudioSource>();
			
			foreach (AudioSource thisAudio in sources3D)
			{
				if (thisAudio != null)
					updatedSources.Add(thisAudio);
			}
			
			sources3D = updatedSources;
			
			foreach (AudioSource thisAudio in sources3D)
			{
				if (thisAudio.clip.name == GetSound3D(clip.ToString()).clip.name)
				{
					return null;
				}
			}
		}
		
		return Play3D(clip, pos, loop);
	}
	
	public void Play2D(eSoundClip2D clip, int loop, float pitch)
	{
		AudioClip thisclip = null;
		thisclip = GetSound(clip.ToString());
		
		if (thisclip != null)
		{
			Play2D(thisclip, Volume, pitch, loop);
			return;
		}

	}
	
	public AudioSource Play3D(eSoundClip3D clip, Vector3 pos, int loop = 1)
	{
		AudioSource aSource = null;
		aSource = GetSound3D(clip.ToString());
		if (aSource != null)
		{
			return Play3D(aSource, pos, Volume, loop);
		}
		return null;
	}
	
	public AudioSource Play3D(eSoundClip3D clip, Vector3 pos, bool dontDestroy)
	{
		AudioSource aSource = null;
		aSource = GetSound3D(clip.ToString());
		if (aSource != null)
		{
			return Play3D(aSource, pos, Volume, 1, dontDestroy);
		}
		return null;	
	}

	public void Stop2D(eSoundClip2D clip)
	{
		List<AudioSource> updatedSources = new List<AudioSource>();
		
		foreach (AudioSource thisAudio in sources)
		{
			if (thisAudio != null)
				updatedSources.Add(thisAudio);
		}
		
		sources = updatedSources;
		
		// Stopping keeps the object alive, and one with a positive loop count is still destroyed
		// when its timer ends.
		foreach (AudioSource thisAudio in sources)
		{
			if (thisAudio.clip == GetSound(clip.ToString()))
			{
				thisAudio.Stop();
			}
		}
	}

	public void Stop3D(eSoundClip3D clip)
	{
		List<AudioSource> updatedSources = new List<AudioSource>();
		
		foreach (AudioSource thisAudio in sources3D)
		{
			if (thisAudio != null)
				updatedSources.Add(thisAudio);
		}
		
		sources3D = updatedSources;
		
		foreach (AudioSource thisAudio in sources3D)
		{
			// Matching is by clip name, so every tracked 3D instance of that clip is stopped.
			if (thisAudio.clip.name == GetSound3D(clip.ToString()).clip.name)
			{
				thisAudio.Stop();
			}
		}
	}
	
	public void Play2D(AudioClip clip, float volume, float pitch, int loop)
	{
		if (!User.SoundEnabled)
			return;
		
		GameObject audioObject = new GameObject("Audio: " + clip.name);

		audioObject.transform.position = transform.position;
		audioObject.transform.parent = transform;
		AudioSource source = audioObject.AddComponent<AudioSource>();

		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.spatialBlend = 0f;
		source.Play();
		
		// Loop count 1 plays once, 0 loops forever and is never destroyed here, and n above 1
		// loops until destroyed after n clip lengths, so a 2 s clip with loop 3 lasts 6 s.
		if (loop > 1 || loop == 0)
		{
			source.loop = true;
		}

		if (loop > 0)
		{
			Destroy(audioObject, (clip.length * loop));
		}

		sources.Add(source);
	}
	
	public AudioSource Play3D(AudioSource template, Vector3 pos, float volume, int loop, bool dontDestroy = false)
	{
		if (!User.SoundEnabled)
			return null;
		
		if (template == null)
			return null;
		
		// The clone copies the template's settings, so its 3D behaviour comes from the entry in
		// l_sounds3D.
		AudioSource source = Instantiate(template);
		source.transform.parent = transform;
		source.transform.position = pos;
		source.volume = volume;
		
		source.Play();
		
		if (loop > 1 || loop == 0)
			source.loop = true;
		
		// With dontDestroy the clone is neither timed out nor tracked, so Stop3D cannot reach it
		// and the caller owns the returned source.
		if (!dontDestroy)
		{
			if (loop > 0)
				Destroy(source.gameObject, (template.clip.length * loop));
			
			sources3D.Add(source);
		}
		
		return source;
	}
}
