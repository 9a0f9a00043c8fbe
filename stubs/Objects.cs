// Stand-in for the Unity engine: objects, components and the object tree of the loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    // A destroyed object equals null, as the engine's do.
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    // A copy of the object with copies of its components.
    public static GameObject Instantiate(GameObject original)
    {
        // Only the object's own components are copied, not its children, and the copies keep the
        // original's awoken and started flags, so copies of a woken original get no Awake or
        // Start; Unity copies the whole hierarchy and wakes the copy.
        var copy = new GameObject(original.name) { tag = original.tag };
        foreach (var c in original.components)
        {
            var part = (Component)c.MemberwiseClone();
            part.gameObject = copy;
            copy.components.Add(part);
        }
        copy.SetActive(original.activeSelf);
        return copy;
    }

    public static void Destroy(Object o)
    {
        // Destruction happens at once here and only takes a GameObject, so a component fails this
        // cast; Unity destroys at the end of the frame and can remove a single component.
        var g = (GameObject)o;
        g.transform.parent?.children.Remove(g.transform);
        foreach (var part in g.Tree().ToList())
        {
            part.destroyed = true;
            part.components.ForEach(c => c.destroyed = true);
            GameObject.scene.Remove(part);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class MonoBehaviour : Component
{
    public bool enabled = true;
    internal bool awoken, started;

    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
}

public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored here; Unity adds the required component.
    /// </summary>
    public RequireComponent(Type type)
    {
    }
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new();
    internal List<Component> components = new();
    public Transform transform { get; }
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        transform.gameObject = this;
        scene.Add(this);
        foreach (var type in types.Where(t => t != typeof(RectTransform)))
        {
            AddComponent(type);
        }
    }

    public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        Wake();
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

    public void SetActive(bool value)
    {
        activeSelf = value;
        Wake();
    }

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

    // Awake runs once, as soon as the object is active.
    void Wake()
    {
        var sleeping = Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        foreach (var m in sleeping.Where(m => !m.awoken).ToList())
        {
            m.awoken = true;
            Engine.Send(m, "Awake");
        }
    }
}

public class Transform : Component
{
    public Transform parent { get; private set; }
    internal List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent ? parent.TransformPoint(localPosition) : localPosition;
        set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
    }

    public Quaternion rotation
    {
        get => parent ? parent.rotation * localRotation : localRotation;
        set => localRotation = parent ? parent.rotation.inverse * value : value;
    }

    public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
    internal Vector3 InverseTransformPoint(Vector3 point) => rotation.inverse * (point - position);
    public Transform Find(string name) => children.FirstOrDefault(t => t.gameObject.name == name);
    public Transform GetChild(int index) => children[index];

    public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }

    // Keeps the world position and rotation.
    public void SetParent(Transform parent)
    {
        // A null parent throws here, while Unity's SetParent(null) makes the transform a root.
        var (worldPosition, worldRotation) = (position, rotation);
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent.children.Add(this);
        SetPositionAndRotation(worldPosition, worldRotation);
    }
}

public class RectTransform : Transform
{
}
