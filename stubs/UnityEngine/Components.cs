// A plain stand-in for the Unity engine's built-in components and PlayerPrefs, so that the game's
// scripts run here. There is no renderer, sound device or physics engine behind them.
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Component { }

public class Collider2D : Component { }

public class SpriteRenderer : Component
{
    public Color color;
}

public class TrailRenderer : Component
{
    // No trail is drawn here, so there are no points to clear.
    public void Clear() { }
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

// Moved each frame by its velocity under gravity; a force adds force times the step, at mass 1.
public class Rigidbody2D : Component
{
    System.Numerics.Vector2 velocity;

    public void AddForce(Vector2 force) => velocity += new System.Numerics.Vector2(force.x, force.y) * Time.deltaTime;

    internal void Step(float seconds)
    {
        velocity += new System.Numerics.Vector2(0, -9.81f) * seconds;
        transform.position = transform.position + new Vector3(velocity.X, velocity.Y, 0) * seconds;
    }
}

// Holds no samples: only the length they would play for.
public class AudioClip : Object
{
    public float length { get; private set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { length = (float)lengthSamples / frequency };
}

// Nothing is heard: a source plays until stopped or, unless it loops, until its clip has run out.
public class AudioSource : Component
{
    internal float startedAt;
    public float volume = 1;
    public AudioClip clip;
    public bool loop;
    public bool playOnAwake = true;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
        startedAt = Engine.now;
    }

    public void Stop() => isPlaying = false;
}

// Kept in memory for the run.
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => saved.GetValueOrDefault(key) is int value ? value : defaultValue;

    public static void SetInt(string key, int value) => saved[key] = value;

    public static float GetFloat(string key, float defaultValue = 0) => saved.GetValueOrDefault(key) is float value ? value : defaultValue;

    public static void SetFloat(string key, float value) => saved[key] = value;

    public static void DeleteAll() => saved.Clear();
}
