// A stand-in for Unity's objects, components and scene, for the jam's scripts: not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // Clones a GameObject with its components and children; its scripts' public fields that point into it point to the clone.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<object, object>();
        var clone = ((GameObject)original).Clone(null, map);
        foreach (var m in map.Values.OfType<MonoBehaviour>())
            foreach (var f in m.GetType().GetFields())
                if (f.GetValue(m) is object v && map.TryGetValue(v, out var c)) f.SetValue(m, c);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    public static void Destroy(Object obj) => Destroy(obj, 0f);
    /// <summary>
    /// Here a due Destroy removes only GameObjects, so destroying a component does nothing, unlike
    /// Unity, which removes the component.
    /// </summary>
    public static void Destroy(Object obj, float t) => Application.destroys.Add(new(obj, Time.time + t));

    public static T FindObjectOfType<T>() where T : class => GameObject.All<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public static readonly List<GameObject> scene = new(); // the loaded scene's objects; prefabs stay out
    /// <summary>
    /// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
    /// defined.
    /// </summary>
    public string tag = "Untagged";
    public Transform transform;
    internal readonly List<Component> components = new();
    bool active = true;

    // For the host: a child is in the scene with its parent; a prefab is out of it.
    public GameObject(string name, GameObject parent = null, bool prefab = false)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        transform.parent = parent?.transform;
        if (parent == null ? !prefab : scene.Contains(parent)) scene.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        // No Awake is called here, unlike Unity, which calls Awake while adding the component;
        // this stub's first call is Start, on the next frame.
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    public T[] GetComponentsInChildren<T>() where T : class =>
        Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    internal static List<T> All<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    internal GameObject Clone(GameObject parent, Dictionary<object, object> map)
    {
        var g = new GameObject(name, parent) { tag = tag, active = active };
        g.transform.position = transform.position;
        g.transform.rotation = transform.rotation;
        map[this] = g;
        map[transform] = g.transform;
        foreach (var c in components.Skip(1))
        {
            var copy = (Component)c.Copy();
            copy.gameObject = g;
            g.components.Add(copy);
            map[c] = copy;
        }
        foreach (var t in transform.children) t.gameObject.Clone(g, map);
        return g;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    internal object Copy() => MemberwiseClone();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Calls the script's method of that name; what it throws is written out and the frame goes on.
    public void SendMessage(string methodName, object value = null)
    {
        // Only this one script gets the call, and a missing method does nothing, unlike Unity,
        // which calls every script on the object and by default logs an error when none receives.
        var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
    }
}

// Positions are world positions: moving a transform moves its children too. Rotations do not carry to children.
public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Quaternion rotation = Quaternion.LookRotation(new Vector3(0, 0, 1));
    Vector3 pos;
    Transform parentTransform;

    public Vector3 position
    {
        get => pos;
        set
        {
            foreach (var c in children) c.position += value - pos;
            pos = value;
        }
    }
    public Vector3 forward => rotation.forward;
    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            parentTransform?.children.Add(this);
        }
    }
    public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    public void DetachChildren() => children.ToList().ForEach(c => c.parent = null);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

// Stands for a facing direction only: no real rotations.
public struct Quaternion
{
    public Vector3 forward;
    public static Quaternion LookRotation(Vector3 forward) => new() { forward = forward.normalized };
}
