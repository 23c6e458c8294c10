// Part of the stand-in for the Unity engine: not Unity's code, a plain replacement written for this
// game so that its scripts run here. Objects and their components, the hierarchy, Instantiate,
// Destroy and the look-ups. Destroy takes effect at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
  public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    internal virtual bool IsDestroyed { get { return destroyed; } }

    static bool IsNull(Object o) { return (object)o == null || o.IsDestroyed; }

    /// <summary>A destroyed object equals null, as in Unity.</summary>
    public static bool operator ==(Object a, Object b) {
      if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
      return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return base.Equals(o); }
    public override int GetHashCode() { return base.GetHashCode(); }

    /// <summary>
    /// Copies a GameObject with its children and components. References into the copied hierarchy
    /// point at the copies, serializable plain objects and their lists and arrays are copied, and
    /// references to anything else are kept.
    /// </summary>
    public static Object Instantiate(Object original) {
      // The cast means only a GameObject can be copied in this stub. Passing a component throws
      // InvalidCastException, unlike Unity, whose Instantiate also copies a single component.
      GameObject source = (GameObject)original;
      Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
      GameObject copy = source.CloneTree(null, copies);
      copy.name = source.name + "(Clone)";
      foreach (KeyValuePair<object, object> pair in copies) {
        if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, copies);
      }
      foreach (object o in copies.Values) {
        MonoBehaviour b = o as MonoBehaviour;
        if (b != null && b.gameObject.Live) Loop.Awake(b);
      }
      return copy;
    }

    static void CopyFields(object from, object to, Dictionary<object, object> copies) {
      const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
      for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
        foreach (FieldInfo f in t.GetFields(all)) f.SetValue(to, CopyValue(f.GetValue(from), copies));
      }
    }

    static object CopyValue(object value, Dictionary<object, object> copies) {
      if (value == null) return null;
      object copy;
      if (value is Object) return copies.TryGetValue(value, out copy) ? copy : value;
      Type t = value.GetType();
      Array array = value as Array;
      if (array != null) {
        Array newArray = Array.CreateInstance(t.GetElementType(), array.Length);
        for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
        return newArray;
      }
      if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
        IList list = (IList)Activator.CreateInstance(t);
        foreach (object e in (IList)value) list.Add(CopyValue(e, copies));
        return list;
      }
      if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) {
        copy = RuntimeHelpers.GetUninitializedObject(t);
        CopyFields(value, copy, copies);
        return copy;
      }
      return value;
    }

    /// <summary>Takes a GameObject with its children, or one component.</summary>
    public static void Destroy(Object o) {
      if (o == null) return;
      GameObject go = o as GameObject;
      if (go != null) {
        go.DestroyTree();
        return;
      }
      // A Transform reaches here and is only flagged, since it is never in the components list.
      // Unity refuses to destroy a Transform and logs an error instead.
      Component c = (Component)o;
      c.destroyed = true;
      c.gameObject.components.Remove(c);
    }

    /// <summary>
    /// Only the components lists are searched, and the Transform is kept apart from them, so asking
    /// for Transform gives null here. Unity returns one.
    /// </summary>
    public static Object FindObjectOfType(Type type) {
      foreach (GameObject go in GameObject.all) {
        if (!go.Live) continue;
        foreach (Component c in go.components) {
          if (type.IsInstanceOfType(c)) return c;
        }
      }
      return null;
    }
  }

  public sealed class GameObject : Object {
    /// <summary>Every object not destroyed, prefabs among them, in the order they were made.</summary>
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    internal bool activeSelf = true;
    internal bool prefab;

    public string tag = "Untagged";
    public Transform transform { get; private set; }
    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

    public GameObject(string name) {
      this.name = name;
      transform = new Transform();
      transform.gameObject = this;
      all.Add(this);
    }

    internal bool ActiveInHierarchy {
      get { return activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy); }
    }

    /// <summary>Live objects update, collide, show and can be found; prefabs are only templates.</summary>
    internal bool Live {
      get { return !destroyed && !transform.root.gameObject.prefab && ActiveInHierarchy; }
    }

    /// <summary>
    /// The Transform is held apart from the components list, so GetComponent&lt;Transform&gt;()
    /// gives null in this stub. Unity returns the object's transform.
    /// </summary>
    public T GetComponent<T>() where T : Component {
      foreach (Component c in components) {
        T found = c as T;
        if (found != null) return found;
      }
      return null;
    }

    public T AddComponent<T>() where T : Component, new() {
      return (T)AddComponent(typeof(T));
    }

    Component AddComponent(Type type) {
      foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
        if (!components.Exists(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
      }
      Component added = Attach(type);
      MonoBehaviour b = added as MonoBehaviour;
      if (b != null && Live) Loop.Awake(b);
      return added;
    }

    Component Attach(Type type) {
      Component added = (Component)Activator.CreateInstance(type);
      added.gameObject = this;
      components.Add(added);
      return added;
    }

    public void SetActiveRecursively(bool state) {
      activeSelf = state;
      foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
    }

    /// <summary>
    /// An unknown tag gives null here, unlike Unity, which throws a UnityException for a tag that
    /// is not defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) {
      foreach (GameObject go in all) {
        if (go.tag == tag && go.Live) return go;
      }
      return null;
    }

    internal GameObject CloneTree(Transform parent, Dictionary<object, object> copies) {
      GameObject copy = new GameObject(name);
      copy.tag = tag;
      copy.activeSelf = activeSelf;
      copies[this] = copy;
      copies[transform] = copy.transform;
      copy.transform.localPosition = transform.localPosition;
      copy.transform.localRotation = transform.localRotation;
      copy.transform.localScale = transform.localScale;
      if (parent != null) copy.transform.Attach(parent);
      foreach (Component c in components) copies[c] = copy.Attach(c.GetType());
      foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, copies);
      return copy;
    }

    internal void DestroyTree() {
      foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
      destroyed = true;
      all.Remove(this);
      transform.Attach(null);
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

    public override string name {
      get { return gameObject.name; }
      set { gameObject.name = value; }
    }

    internal override bool IsDestroyed { get { return destroyed || gameObject.destroyed; } }

    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

    /// <summary>
    /// Calls the named method, private ones too, on every component of this object and of each
    /// parent. Unity's default, RequireReceiver, logs an error when nobody took it.
    /// </summary>
    public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
      bool taken = false;
      for (Transform t = transform; t != null; t = t.parent) {
        foreach (Component c in t.gameObject.components.ToArray()) taken |= Loop.Send(c, methodName, value);
      }
      if (!taken) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
  }

  public class MonoBehaviour : Component {
    internal bool awoken, started;

    /// <summary>Runs the routine up to its first yield now, the rest in the frames that follow.</summary>
    public void StartCoroutine(IEnumerator routine) { Loop.StartCoroutine(this, routine); }
  }

  /// <summary>Children follow their parent's position and rotation; scale stays the object's own.</summary>
  public sealed class Transform : Component {
    Transform m_parent;
    float m_localAngle;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);

    internal Transform() { }

    /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
    public Transform parent {
      get { return m_parent; }
      set {
        Vector3 p = position;
        float a = angle;
        Attach(value);
        position = p;
        angle = a;
      }
    }

    internal Transform root { get { return m_parent == null ? this : m_parent.root; } }

    internal void Attach(Transform newParent) {
      if (m_parent != null) m_parent.children.Remove(this);
      m_parent = newParent;
      if (newParent != null) newParent.children.Add(this);
    }

    internal float angle {
      get { return (m_parent == null ? 0 : m_parent.angle) + m_localAngle; }
      set { m_localAngle = value - (m_parent == null ? 0 : m_parent.angle); }
    }

    public Vector3 position {
      get { return m_parent == null ? localPosition : m_parent.position + Vector3.Rotate(m_parent.angle, localPosition); }
      set { localPosition = m_parent == null ? value : Vector3.Rotate(-m_parent.angle, value - m_parent.position); }
    }

    public Quaternion localRotation {
      get { return Quaternion.Euler(0, 0, m_localAngle); }
      set { m_localAngle = value.angle; }
    }

    public Vector3 eulerAngles {
      get { return new Vector3(0, 0, Mathf.Repeat(angle, 360)); }
      // Only the z angle is kept and x and y of the value are ignored, while Unity rotates about
      // all three axes.
      set { angle = value.z; }
    }

    public Vector3 up { get { return Vector3.Rotate(angle, new Vector3(0, 1, 0)); } }
  }
}
