// Stand-in for the Unity engine, which can't be had here: the frame step, a simple 2D physics, the
// clock, keys, resources and scene loading, and what the host sets for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// The host's side. view is half the width and height that the camera sees about the origin.
/// </summary>
public static class Engine
{
    public static readonly List<GameObject> roots = new List<GameObject>();
    public static Action<int> build;
    public static Vector3 view;
    public static int scene;
    internal static int frame;
    internal static readonly List<GameObject> doomed = new List<GameObject>();
    static readonly List<(MonoBehaviour owner, IEnumerator body, float time)> routines = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    // Destroys every object and sets the clock back, as a new run of the player.
    public static void Reset()
    {
        roots.ToList().ForEach(Kill);
        routines.Clear();
        frame = 0;
    }

    public static void Step()
    {
        if (SceneManager.pending >= 0)
        {
            roots.Where(g => !g.kept).ToList().ForEach(Kill);
            build(scene = SceneManager.pending);
            SceneManager.pending = -1;
        }
        Scripts(Live()).Where(b => !b.awoken).ToList().ForEach(Wake);
        foreach (MonoBehaviour b in Scripts(Live()).Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        Send("FixedUpdate");
        Physics();
        Send("Update");
        var due = routines.FindAll(r => r.time <= Time.time && !r.owner.destroyed);
        routines.RemoveAll(r => r.time <= Time.time || r.owner.destroyed);
        due.ForEach(r => Resume(r.owner, r.body));
        foreach (SpriteRenderer r in Live().Select(g => g.GetComponent<SpriteRenderer>()).Where(r => r))
        {
            bool was = r.visible;
            r.visible = Math.Abs(r.transform.position.x) <= view.x && Math.Abs(r.transform.position.y) <= view.y;
            if (was && !r.visible)
            {
                Send(r.gameObject, "OnBecameInvisible");
            }
        }
        doomed.ForEach(Kill);
        doomed.Clear();
        Input.last = new HashSet<KeyCode>(Input.held);
        frame++;
    }

    // Every active live object, parents first.
    internal static List<GameObject> Live() => roots.ToList().SelectMany(Tree).ToList();

    internal static IEnumerable<GameObject> Tree(GameObject g)
    {
        IEnumerable<GameObject> children = g.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject));
        return g.activeSelf && !g.dying ? children.Prepend(g) : Enumerable.Empty<GameObject>();
    }

    static List<MonoBehaviour> Scripts(IEnumerable<GameObject> objects) => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    internal static void Enable(GameObject g) => Scripts(Tree(g)).ForEach(Wake);

    static void Wake(MonoBehaviour b)
    {
        if (!b.awoken)
        {
            b.awoken = true;
            b.Send("Awake");
        }
        b.Send("OnEnable");
    }

    static void Send(string message) => Scripts(Live()).ForEach(b => b.Send(message));

    static void Send(GameObject g, string message, params object[] args) => Scripts(new[] { g }).ForEach(b => b.Send(message, args));

    internal static void Resume(MonoBehaviour owner, IEnumerator body)
    {
        if (body.MoveNext())
        {
            routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2)));
        }
    }

    static void Kill(GameObject g)
    {
        g.transform.Cast<Transform>().ToList().ForEach(t => Kill(t.gameObject));
        g.destroyed = true;
        g.components.ForEach(c => c.destroyed = true);
        roots.Remove(g);
        g.transform.parent?.children.Remove(g.transform);
    }

    /// <summary>
    /// Bodies move with no gravity. A pair of boxes with a body that has just begun to overlap
    /// sends OnTriggerEnter2D to both when either is a trigger, else OnCollisionEnter2D, and the
    /// bodies bounce on the axis of least overlap.
    /// </summary>
    static void Physics()
    {
        List<GameObject> live = Live();
        foreach (GameObject g in live.Where(g => g.GetComponent<Rigidbody2D>()))
        {
            g.transform.position += g.GetComponent<Rigidbody2D>().velocity * Time.deltaTime;
        }
        List<Collider2D> colliders = live.Select(g => g.GetComponent<Collider2D>()).Where(c => c).ToList();
        HashSet<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                Vector3 d = a.transform.position - b.transform.position;
                float overlapX = (a.size.x + b.size.x) / 2 - Math.Abs(d.x);
                float overlapY = (a.size.y + b.size.y) / 2 - Math.Abs(d.y);
                if (!a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>() || overlapX <= 0 || overlapY <= 0 || !now.Add((a, b)) || touching.Contains((a, b)))
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                    continue;
                }
                Send(a.gameObject, "OnCollisionEnter2D", new Collision2D());
                Send(b.gameObject, "OnCollisionEnter2D", new Collision2D());
                foreach (Rigidbody2D body in new[] { a, b }.Select(c => c.GetComponent<Rigidbody2D>()).Where(r => r))
                {
                    Vector3 v = body.velocity;
                    body.velocity = overlapX < overlapY ? new Vector3(-v.x, v.y) : new Vector3(v.x, -v.y);
                }
            }
        }
        touching = now;
    }
}

/// <summary>
/// A frame is 0.02 s of game time, so runs are repeatable.
/// </summary>
public static class Time
{
    public static float deltaTime => 0.02f;

    public static float time => Engine.frame * deltaTime;
}

public enum KeyCode
{
    LeftArrow,
    RightArrow,
    Space
}

/// <summary>
/// The host holds keys in held; a key is down on the first frame that it is held.
/// </summary>
public static class Input
{
    public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    internal static HashSet<KeyCode> last = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
}

/// <summary>
/// The prefabs and art that the host registers by name.
/// </summary>
public static class Resources
{
    public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

    public static Object Load(string path) => prefabs.GetValueOrDefault(path);

    public static Object Load(string path, Type systemTypeInstance) => systemTypeInstance.IsInstanceOfType(Load(path)) ? Load(path) : null;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Mathf
{
    public static float Log(float f) => (float)Math.Log(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
}
