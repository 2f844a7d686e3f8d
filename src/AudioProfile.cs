/*
 * Serializable pair of a name and an AudioClip for Unity to store.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioProfile
{
	public string name;
	public AudioClip clip;
}
