/*
 * Serializable settings for one named audio clip, edited inline in inspector lists.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class Sound
{
	public string name;

	public AudioClip clip;

	[Range(0f, 1f)]
	public float volume;

	[Range(0.1f, 3f)]
	public float pitch;

	[Range(0f, 256f)]
	public int priority;

	public bool loop;

	public bool awake;

	public AudioMixerGroup mixerGroup;

	[HideInInspector]
	public AudioSource source;
}
