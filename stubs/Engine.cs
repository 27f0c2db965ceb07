// A plain stand-in for the Unity engine, not Unity: objects, behaviours, time, input, audio (the speakers are
// standard output) and the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Destroying a component removes its whole GameObject here, unlike Unity, which removes only
    /// that component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f) => PlayerLoop.destroys.Add((obj as GameObject ?? ((Component)obj).gameObject, Time.time + t));

    /// <summary>
    /// The copy is active even when the original is not, unlike Unity, whose clone keeps the
    /// original's active state.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        var from = original.gameObject;
        var copy = new GameObject(from.name) { tag = from.tag };
        foreach (var component in from.components.Where(c => c is not Transform))
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return (T)copy.components[from.components.IndexOf(original)];
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool active = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        PlayerLoop.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SetActive(bool value) => active = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.objects.Find(o => o.active && o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;

    public Vector3 forward => rotation.Towards(0);

    public Vector3 up => rotation.Towards(-90);

    public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
}

public static class Time
{
    public const float deltaTime = 0.02f;
    public static float time;

    // Within a thousandth of a second, below a frame's float error.
    internal static bool Reached(float due) => time + 0.001f >= due;
}

public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

public static class Input
{
    // Host: what is held in the coming frame.
    public static HashSet<KeyCode> held = new();
    public static bool mouseHeld;
    public static Vector3 mousePosition;
    internal static bool mouseBefore;

    public static bool GetKey(KeyCode key) => held.Contains(key);

    /// <summary>
    /// Only button 0 is ever reported here; Unity also reports buttons 1 and 2.
    /// </summary>
    public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

    public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !mouseBefore;
}

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    float end;

    public bool isPlaying => !Time.Reached(end);

    public void Play() => PlayOneShot(clip, 1);

    /// <summary>
    /// volumeScale is ignored here; Unity scales the sound by it.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        if (clip != null)
        {
            end = Time.time + clip.length;
            Console.WriteLine($"{gameObject.name} plays {clip.name}");
        }
    }
}

// A renderer's: nothing here.
public class ParticleSystem : Component
{
    public void Play() { }

    public void Stop() { }
}

public class AsyncOperation
{
    public float progress;
    public bool isDone;
    internal int scene;
}

// Host: the scene, the build's scenes and the frames.
public static class PlayerLoop
{
    public static Action[] scenes;
    public static List<GameObject> objects = new();
    internal static List<(GameObject obj, float due)> destroys = new();
    static List<(IEnumerator routine, float due)> coroutines = new();
    static HashSet<MonoBehaviour> started = new();
    static HashSet<(Collider, Collider)> touching = new();
    static int frame;

    public static void Load(int index)
    {
        objects.Clear();
        destroys.Clear();
        coroutines.Clear();
        started.Clear();
        SceneManager.loading = null;
        scenes[index]();
    }

    public static void Step()
    {
        Send(Active<MonoBehaviour>().Where(started.Add), "Start");
        // FixedUpdate runs exactly once per frame at a fixed 0.02 s step, whereas Unity may run it
        // zero or several times per rendered frame.
        Send(Active<MonoBehaviour>(), "FixedUpdate");
        foreach (var body in Active<Rigidbody>())
        {
            body.transform.position += body.velocity * Time.deltaTime;
        }
        Collide();
        Send(Active<MonoBehaviour>(), "Update");
        foreach (var coroutine in coroutines.Where(c => Time.Reached(c.due)).ToList())
        {
            coroutines.Remove(coroutine);
            Resume(coroutine.routine);
        }
        Send(Active<MonoBehaviour>(), "LateUpdate");
        var loading = SceneManager.loading;
        if (loading != null && loading.progress < 0.9f)
        {
            loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
        }
        else if (loading != null)
        {
            Load(loading.scene);
            loading.progress = 1;
            loading.isDone = true;
        }
        foreach (var destroy in destroys.Where(d => Time.Reached(d.due)).ToList())
        {
            destroys.Remove(destroy);
            objects.Remove(destroy.obj);
        }
        Input.mouseBefore = Input.mouseHeld;
        Time.time = ++frame * Time.deltaTime;
    }

    internal static List<T> Active<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

    // Runs to the next yield: null waits a frame, WaitForSeconds its seconds.
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime)));
        }
    }

    // The messages are the scripts' private methods, found by name.
    static void Send(IEnumerable<MonoBehaviour> behaviours, string message, params object[] args)
    {
        foreach (var behaviour in behaviours.ToList())
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }

    static void Collide()
    {
        var colliders = Active<Collider>();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                // Any two spheres touch here, with or without a Rigidbody, and only
                // OnCollisionEnter is sent. Unity needs a Rigidbody and also sends Stay and Exit.
                if (Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Send(a.gameObject.components.OfType<MonoBehaviour>(), "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Send(b.gameObject.components.OfType<MonoBehaviour>(), "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
        }
        touching = now;
    }
}
