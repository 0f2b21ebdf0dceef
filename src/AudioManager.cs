/*
 * Singleton that gives every Sound entry its own AudioSource at Awake, then plays, stops or sets
 * the volume of those sources by name. Effects and music keep separate levels, saved in
 * PlayerPrefs under "Sound" and "Music" with 0.5 as the default. SetSound and SetMusic save a new
 * level and apply it to the sources. Start copies the saved levels into the sliders and starts the
 * "Intro" music. The object is kept across scene loads.
 */
using UnityEngine.UI;
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Slider musicSlider;
    public Slider soundSlider;
    float musicValue;

    public static AudioManager audioInstance;
    public Sound[] sounds;
    public Sound[] music;

    float SoundValue;

    void Awake()
    {
        // The first instance becomes audioInstance, and any later copy destroys its own
        // gameObject.
        if (audioInstance == null)
        {
            audioInstance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        SoundValue = PlayerPrefs.GetFloat("Sound", 0.5f);

        foreach (Sound s in sounds)
        { 
            // With a source per entry, several sounds can play at the same time.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.volume = s.volume;
            s.source.clip = s.audioClip;
            s.source.loop = s.loop;
            s.source.playOnAwake = s.playOnAwake;

            // Overwrites the per-entry volume set above, so every effect starts at the saved
            // "Sound" level.
            s.source.volume = PlayerPrefs.GetFloat("Sound", 0.5f);
        }

        foreach(Sound m in music)
        {
            m.source = gameObject.AddComponent<AudioSource>();
            m.source.volume = m.volume;
            m.source.clip = m.audioClip;
            m.source.loop = m.loop;
            m.source.playOnAwake = m.playOnAwake;
            // Likewise every music source starts at the saved "Music" level, not at m.volume.
            m.source.volume = PlayerPrefs.GetFloat("Music", 0.5f);
        }
    }

    void Start()
    {
        // Update reapplies musicValue to every music source each frame. A music volume set any way
        // other than SetMusic lasts one frame at most.
        musicValue = PlayerPrefs.GetFloat("Music", 0.5f);

        if (musicSlider != null)
        {
            musicSlider.value = PlayerPrefs.GetFloat("Music", 0.5f);
        }
        if(soundSlider != null)
        {

            soundSlider.value = PlayerPrefs.GetFloat("Sound", 0.5f);
        }


        // Only music is started automatically; effects wait for PlaySound.
        PlayMusic("Intro");
    }

    // Update is called once per frame
    void Update()
    {
        foreach(Sound m in music)
        {
            m.source.volume = musicValue;
        }
    }

    public void PlaySound (string name)
    {
        // Uses the level read in Awake or last set by SetSound. Levels of 0.2 or below play nothing.
        if (SoundValue > 0.2f)
        {
            // Array.Find returns the first entry whose audioName matches, so duplicate names reach
            // only the first one.
            Sound s = Array.Find(sounds, sound => sound.audioName == name);
            s.source.Play();
        }
    }
    public void PlayMusic (string name)
    {

        Sound m = Array.Find(music, sound => sound.audioName == name);
        m.source.Play();
    }
     
    public void StopSound (string name)
    {
        Sound s = Array.Find(sounds, sound => sound.audioName == name);
        s.source.Stop();

    }

    public void StopMusic(string name)
    {
        Sound m = Array.Find(music, sound => sound.audioName == name);
        m.source.Stop();

    }

    /// <summary>
    /// Stops playback on every source, music and effects alike, without changing their volumes.
    /// </summary>
    public void StopAllAudio()
    {
        foreach (Sound m in music)
        {
            m.source.Stop();
        }
        foreach (Sound s in sounds)
        {
            s.source.Stop();
        }
    }
    /// <summary>
    /// Only restores the saved volumes and does not call Play, so sources stopped by StopAllAudio
    /// stay silent until they are played by name.
    /// </summary>
    public void PlayAllAudio()
    {
        foreach (Sound m in music)
        {
            m.source.volume = PlayerPrefs.GetFloat("Music", 0.5f);
        }
        foreach (Sound s in sounds)
        {
            s.source.volume = PlayerPrefs.GetFloat("Sound", 0.5f);
        }
    }
    public void SetMusic(float value)
    {
        // Also stored in musicValue so Update keeps this level.
        musicValue = value;
        PlayerPrefs.SetFloat("Music", value);

        foreach(Sound m in music)
        {
            m.source.volume = value;
        }
    }
    public void SetSound(float value)
    {
        SoundValue = value;
        PlayerPrefs.SetFloat("Sound", value);

        foreach (Sound s in sounds)
        {
            s.source.volume = value;
        }
    }


}
