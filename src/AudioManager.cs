/*
 * Lets callers play, stop, pause, resume or set the volume of a sound by name from a serialized
 * array of Sound entries. Awake must run first: it adds one AudioSource per entry and copies the
 * clip, volume, pitch and loop settings into it. Every other method acts on that stored source. A
 * name that matches no entry only logs a warning. footstepPlay switches between two named sounds
 * on successive calls through the shared playingFt flag.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	private void Awake()
	{
        Debug.Log("im awake");
        foreach (Sound sound in this.sounds)
        {
            Debug.Log("Sound Start : " +sound.name);
            sound.source = base.gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }

	public void _Play(string sound)
	{
        Debug.Log("im playing");
        // Array.Find returns the first entry whose name matches exactly, or null, so an entry
        // whose name repeats an earlier one can never be reached.
        Sound sound2 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound);
		if (sound2 == null)
		{
			Debug.LogWarning("Sound : " + sound + " not found!");
			return;
		}
        Debug.Log("im playing + " + sound2.source.ToString());
        sound2.source.Play();
	}

	public void _Stop(string sound)
	{
		Sound sound2 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound);
		if (sound2 == null)
		{
			Debug.LogWarning("Sound : " + sound + " not found!");
			return;
		}
		sound2.source.Stop();
	}

	public void _Pause(string sound)
	{
		Sound sound2 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound);
		if (sound2 == null)
		{
			Debug.LogWarning("Sound : " + sound + " not found!");
			return;
		}
		sound2.source.Pause();
	}

	public void _Resume(string sound)
	{
		Sound sound2 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound);
		if (sound2 == null)
		{
			Debug.LogWarning("Sound : " + sound + " not found!");
			return;
		}
		sound2.source.UnPause();
	}

	/// <summary>
	/// Sets the volume to vol rather than adding to it.
	/// </summary>
	public void increaseVol(string sound,float vol)
	{
		Sound sound2 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound);
		if (sound2 == null)
		{
			Debug.LogWarning("Sound : " + sound + " not found!");
			return;
		}
		sound2.source.volume = vol;
	}

	/// <summary>
	/// This is a coroutine, so it only runs when started with StartCoroutine. Both names are
	/// checked before the wait, and if either is missing, nothing plays and playingFt is left
	/// unchanged.
	/// </summary>
	public IEnumerator footstepPlay(string sound1, string sound2, float delay)
    {
		Sound s1 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound1);
		if (s1 == null)
		{
			Debug.LogWarning("Sound : " + sound1 + " not found!");
			yield break;
		}
		Sound s2 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound2);
		if (s2 == null)
		{
			Debug.LogWarning("Sound : " + sound2 + " not found!");
			yield break;
		}
		yield return new WaitForSeconds(delay);
		// playingFt starts false, so the first call plays sound2 at volume 0.35 and the next plays
		// sound1 at 0.75. Stop before Play restarts a clip that is still sounding.
		bool playingFt = this.playingFt;
		if (playingFt)
		{
			s1.source.volume = 0.75f;
			s1.source.Stop();
			s1.source.Play();
		}
		else
		{
			s2.source.volume = 0.35f;
			s2.source.Stop();
			s2.source.Play();
		}
		this.playingFt = !this.playingFt;
		yield break;
	}

	public void footstepStop(string sound1, string sound2)
	{
		Sound sound3 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound1);
		if (sound3 == null)
		{
			Debug.LogWarning("Sound : " + sound1 + " not found!");
			return;
		}
		Sound sound4 = Array.Find<Sound>(this.sounds, (Sound item) => item.name == sound2);
		if (sound4 == null)
		{
			Debug.LogWarning("Sound : " + sound2 + " not found!");
			return;
		}
		sound3.source.Stop();
		sound4.source.Stop();
	}

	public Sound[] sounds;

	private bool playingFt;
}
