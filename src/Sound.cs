/*
 * Settings for one named clip; AudioManager fills in its source at run time.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public string audioName;
    public AudioClip audioClip;
    public float volume;
    public bool loop;
    public bool playOnAwake;
    public AudioSource source;
}
