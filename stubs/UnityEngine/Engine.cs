// A plain stand-in for the Unity engine, so that the game's scripts run here: objects, components,
// transforms and the frame loop that Unity itself runs. Transforms keep world values only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // equality stays by reference, as in Unity

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public static T Instantiate<T>(T original) where T : Object =>
        Instantiate(original, Owner(original).transform.position, Owner(original).transform.rotation);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = Owner(original);
        GameObject copy = source.Copy(position, rotation);
        object made = original is GameObject ? copy : copy.components[source.components.IndexOf((Component)(object)original)];
        return (T)made;
    }

    static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

    public static void Destroy(Object obj)
    {
        // Destroy acts at once here, unlike Unity, which destroys the object at the end of the
        // current frame.
        if (obj != null) obj.Remove();
    }

    public static void Destroy(Object obj, float seconds) => Engine.delayed.Add((obj, Engine.now + seconds));

    // No other scene is ever loaded here, so every object already stays.
    public static void DontDestroyOnLoad(Object obj) { }

    // The components of type T on active objects of the scene, as Unity finds them.
    public static T[] FindObjectsOfType<T>() =>
        Engine.objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>()).ToArray();

    internal virtual void Remove() => destroyed = true;

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b) =>
        ReferenceEquals(a, b) || (((object)a == null || a.destroyed) && ((object)b == null || b.destroyed));

    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public string name;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; private set; }

    /// <summary>
    /// An unnamed object is called "GameObject" here, while Unity names it "New Game Object".
    /// </summary>
    public GameObject(string name = "GameObject")
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Only Awake is sent here; Unity also calls OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value)
    {
        activeSelf = value;
        Wake();
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        if (component is Transform place)
        {
            components.Remove(transform);
            transform = place;
        }
        components.Add(component);
        Wake();
        return component;
    }

    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
        {
            script.Send(methodName, value);
        }
    }

    // Awake runs once for each script, when its object is first active in the scene.
    void Wake()
    {
        if (!activeSelf || !Engine.objects.Contains(this)) return;
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
        {
            if (script.awake || script.destroyed) continue;
            script.awake = true;
            script.Send("Awake");
        }
    }

    internal GameObject Copy(Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
        copy.components.Clear();
        foreach (Component component in components)
        {
            Component made = component.Clone();
            made.gameObject = copy;
            copy.components.Add(made);
        }
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.children = new List<Transform>();
        copy.transform.parent = null;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.Wake();
        return copy;
    }

    internal override void Remove()
    {
        base.Remove();
        components.ForEach(component => component.destroyed = true);
        // Only this object leaves the scene and its children stay, whereas Unity destroys the
        // children with it.
        transform.SetParent(null);
        Engine.objects.Remove(this);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    /// <summary>
    /// Inactive children are searched too here; Unity skips them by default.
    /// </summary>
    public T GetComponentInChildren<T>()
    {
        T found = GetComponent<T>();
        foreach (Transform child in transform.children)
        {
            if (found != null) break;
            found = child.GetComponentInChildren<T>();
        }
        return found;
    }

    internal virtual Component Clone() => (Component)MemberwiseClone();

    internal override void Remove()
    {
        base.Remove();
        gameObject.components.Remove(this);
    }
}

public class MonoBehaviour : Component
{
    internal bool awake, started;

    // Runs the routine to its first yield; no caller here needs more of it.
    public void StartCoroutine(IEnumerator routine) => routine.MoveNext();

    internal void Send(string message, params object[] args)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
        GetType().GetMethod(message, flags)?.Invoke(this, args);
    }

    internal override Component Clone()
    {
        var copy = (MonoBehaviour)base.Clone();
        copy.awake = copy.started = false;
        return copy;
    }
}

public class Transform : Component
{
    internal List<Transform> children = new List<Transform>();
    internal Transform parent;
    public Vector3 position;
    public Quaternion rotation = Quaternion.Euler(0, 0, 0);
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
    public Vector3 right => rotation.Rotate(new Vector3(1, 0, 0));
    public int childCount => children.Count;

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        parent?.children.Add(this);
    }
}

public class RectTransform : Transform { }

public class WaitForSeconds
{
    public WaitForSeconds(float seconds) { }
}

public static class Time
{
    /// <summary>
    /// A fixed step of one sixtieth of a second here; in Unity it is the measured time of the last
    /// frame.
    /// </summary>
    public static float deltaTime => 1f / 60;
}

// The engine's own part: the scene, its frames and the objects made as prefabs outside it.
public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(Object target, float time)> delayed = new List<(Object, float)>();
    internal static float now;

    // Takes the object out of the scene, as a prefab asset is: its scripts never run, its copies do.
    public static GameObject Prefab(GameObject go)
    {
        objects.Remove(go);
        return go;
    }

    public static void Frame()
    {
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (script.started || script.destroyed || !script.gameObject.activeSelf) continue;
            script.started = true;
            script.Send("Start");
        }
        // FixedUpdate runs once per frame here; Unity runs it on its own fixed step, 0.02 seconds
        // by default, zero or more times a frame.
        Each("FixedUpdate");
        foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.Step(Time.deltaTime);
        }
        Each("Update");
        now += Time.deltaTime;
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
        {
            if (!source.loop && now - source.startedAt >= (source.clip?.length ?? 0)) source.Stop();
        }
        foreach (var due in delayed.Where(due => due.time <= now).ToList())
        {
            delayed.Remove(due);
            Object.Destroy(due.target);
        }
    }

    static void Each(string message)
    {
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (script.started && !script.destroyed && script.gameObject.activeSelf) script.Send(message);
        }
    }

    // Destroys every object of the scene, so that the next scene starts from none.
    public static void Clear()
    {
        objects.ToList().ForEach(Object.Destroy);
        delayed.Clear();
    }
}
