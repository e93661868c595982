// Stand-in for Unity's engine (not Unity): objects, the hierarchy and components, as the game calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    string objName;
    internal bool destroyed;

    public virtual string name { get { return objName; } set { objName = value; } }

    internal virtual bool IsDestroyed => destroyed;

    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

    public static bool operator ==(Object a, Object b)
    {
        if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => !IsNull(o);

    public override bool Equals(object o) => ReferenceEquals(this, o);

    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

    public override string ToString() => name;

    // Copies the hierarchy with its components; references inside it point at the copies.
    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
        var map = new Dictionary<Object, Object>();
        GameObject copy = CloneTree(src, map);
        foreach (var pair in map)
        {
            if (!(pair.Key is Component) || pair.Key is Transform) continue;
            // Only public fields are copied, and all of them whatever their type; Unity copies
            // serialized fields instead, which include private fields marked SerializeField and
            // leave out public ones of types it cannot serialize.
            foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(pair.Key);
                if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                f.SetValue(pair.Value, v);
            }
        }
        copy.name = src.name + "(Clone)";
        copy.transform.position = src.transform.position;
        Engine.AwakeTree(copy);
        return (T)map[original];
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original);
        (copy as GameObject ?? ((Component)(Object)copy).gameObject).transform.position = position;
        return copy;
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
        dst.active = src.active;
        dst.transform.localPosition = src.transform.localPosition;
        dst.transform.localScale = src.transform.localScale;
        map[src] = dst;
        map[src.transform] = dst.transform;
        foreach (Component c in src.components.Where(c => !(c is Transform)))
            map[c] = dst.Attach((Component)Activator.CreateInstance(c.GetType(), true));
        foreach (Transform child in src.transform.children)
            CloneTree(child.gameObject, map).transform.SetParent(dst.transform, false);
        return dst;
    }

    // Takes effect at the end of the frame, or after t seconds of scaled time.
    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj) Engine.destroyQueue.Add((obj, Time.time + t));
    }

    public static Object FindObjectOfType(Type type)
    {
        return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;
    internal bool asset;
    public string tag = "Untagged";
    public int layer;
    public Transform transform { get; }

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = (Transform)Attach(new Transform());
        Engine.all.Add(this);
    }

    internal Component Attach(Component c)
    {
        c.go = this;
        components.Add(c);
        return c;
    }

    internal bool IsAsset => transform.root.gameObject.asset;

    public bool activeSelf => active;

    public bool activeInHierarchy
    {
        get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
        // Only Awake is sent on activation; Unity would also send OnEnable here, and OnDisable
        // when deactivating, which this stub never calls.
        active = value;
        Engine.AwakeTree(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = (T)Attach(new T());
        if (c is MonoBehaviour m && activeInHierarchy && !IsAsset) Engine.Awaken(m);
        return c;
    }

    public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

    // Calls the method on every component that has one.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component c in components.ToList())
        {
            MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
            // A missing method is skipped silently, unlike Unity, whose default SendMessage logs
            // an error when no component has a receiver.
            if (m != null && !c.destroyed)
                Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public bool CompareTag(string t) => tag == t;

    public static GameObject Find(string name)
    {
        return Engine.all.FirstOrDefault(g => g.name == name && !g.destroyed && !g.IsAsset && g.activeInHierarchy);
    }
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;

    public Transform transform => go.transform;

    public override string name { get { return go.name; } set { go.name = value; } }

    internal override bool IsDestroyed => destroyed || go.destroyed;

    public bool CompareTag(string t) => go.CompareTag(t);

    public T GetComponent<T>() => go.GetComponent<T>();

    public T[] GetComponentsInChildren<T>()
    {
        var found = new List<T>();
        Collect(transform, found);
        return found.ToArray();
    }

    static void Collect<T>(Transform t, List<T> found)
    {
        if (!t.gameObject.activeInHierarchy) return;
        found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
        foreach (Transform child in t.children) Collect(child, found);
    }

    public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
}

public class Behaviour : Component
{
    public bool enabled = true;

    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var co = new Coroutine { routine = routine, owner = this };
        Engine.coroutines.Add(co);
        Engine.Advance(co);
        return co;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }
}

// Positions without rotation: the world position is the parent's plus the local one scaled.
public sealed class Transform : Component, IEnumerable
{
    Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

    public Vector3 position
    {
        get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
        set { localPosition = parentT == null ? value : Vector3.Divide(value - parentT.position, parentT.lossyScale); }
    }

    // Setting it keeps the world position and scale.
    public Transform parent { get { return parentT; } set { SetParent(value, true); } }

    public Transform root => parentT == null ? this : parentT.root;

    public void SetParent(Transform p, bool worldPositionStays)
    {
        Vector3 pos = position, scale = lossyScale;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        if (!worldPositionStays) return;
        position = pos;
        localScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    public void Translate(Vector3 translation) { position += translation; }
}
