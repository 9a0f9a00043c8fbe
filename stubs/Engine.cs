// Stand-in for the Unity engine: the frame loop, simple physics messages, input and time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<(MonoBehaviour target, string method, float time)> invokes = new();
    internal static HashSet<(SphereCollider, SphereCollider)> touching = new();

    // Runs one frame of the given length, in the engine's order.
    public static void Step(float seconds)
    {
        Time.deltaTime = seconds;
        Time.time += seconds;
        foreach (var m in Running().Where(m => !m.started))
        {
            m.started = true;
            Send(m, "Start");
        }
        foreach (var m in Running())
        {
            Send(m, "Update");
        }
        foreach (var body in All<Rigidbody>())
        {
            // Bodies move only by velocity here, with no gravity; Unity's Rigidbody falls under
            // gravity by default.
            body.transform.position += body.velocity * seconds;
        }
        Contacts();
        foreach (var m in Running())
        {
            Send(m, "LateUpdate");
        }
        foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
        {
            invokes.Remove(call);
            Send(call.target, call.method);
        }
        Input.previous = Input.held;
    }

    // Calls a message by name, private ones too.
    internal static void Send(MonoBehaviour target, string method, params object[] args)
    {
        if (target)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }
    }

    static List<T> All<T>() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
    static IEnumerable<MonoBehaviour> Running() => All<MonoBehaviour>().Where(m => m.enabled);

    // Messages for colliders that start or stop overlapping.
    static void Contacts()
    {
        var colliders = All<SphereCollider>();
        foreach (var (a, b) in colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))))
        {
            bool overlap = (a.transform.position - b.transform.position).magnitude <= a.radius + b.radius;
            bool trigger = a.isTrigger || b.isTrigger;
            if ((overlap ? touching.Add((a, b)) : touching.Remove((a, b))) && (trigger || overlap))
            {
                // Any pair gets messages here, and solid contacts get only OnCollisionEnter; Unity
                // needs a Rigidbody on one side and also sends OnCollisionExit and the Stay
                // messages.
                string message = trigger ? (overlap ? "OnTriggerEnter" : "OnTriggerExit") : "OnCollisionEnter";
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                {
                    self.gameObject.components.OfType<MonoBehaviour>().ToList()
                        .ForEach(m => Send(m, message, trigger ? other : new Collision { gameObject = other.gameObject }));
                }
            }
        }
    }
}

public static class Input
{
    internal static Dictionary<string, float> held = new(), previous = held;

    // The stand-in's own: the axes and buttons held from now on.
    public static void Hold(Dictionary<string, float> values) => held = values;
    /// <summary>
    /// An axis that was never set gives 0 here, with no smoothing; Unity throws for an axis that is
    /// not set up and smooths keyboard axes.
    /// </summary>
    public static float GetAxis(string axisName) => held.GetValueOrDefault(axisName);
    public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
    // True on the frame a held button is let go.
    public static bool GetButtonUp(string buttonName) => previous.GetValueOrDefault(buttonName) != 0 && !GetButton(buttonName);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
}

public class Collider : Component
{
    public bool isTrigger;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public class Collision
{
    public GameObject gameObject;
}

public class Rigidbody : Component
{
    public Vector3 velocity, angularVelocity;

    public Quaternion rotation
    {
        get => transform.rotation;
        set => transform.rotation = value;
    }
}
