// Stand-in for the Unity engine, not the engine itself: objects, components, 2D transforms and
// behaviours, with only the members the game's scripts and iTween call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    string object_name;
    internal bool destroyed;

    public virtual string name { get { return object_name; } set { object_name = value; } }

    /// <summary>False for null and for an object that has been destroyed.</summary>
    public static implicit operator bool(Object o) {
      return (object)o != null && !o.destroyed;
    }

    /// <summary>
    /// Copies a GameObject with its children into the scene, as Unity does for prefabs: script
    /// fields that are public are copied, the rest keep their initial values, and references that
    /// point inside the original point inside the copy. Quaternion here is only ever identity.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      GameObject copy = Copy((GameObject)original, copies);
      foreach (Object o in copies.Values) {
        Relink(o, copies);
      }
      copy.transform.position = position;
      copy.transform.eulerAngles = new Vector3(0f, 0f, 0f);
      return copy;
    }

    /// <summary>Removes a GameObject (with its children) or a component at the end of the frame.</summary>
    public static void Destroy(Object obj) {
      Host.doomed.Add(obj);
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
      GameObject copy = new GameObject(original.name);
      copy.tag = original.tag;
      copies[original] = copy;
      copies[original.transform] = copy.transform;
      copy.transform.localPosition = original.transform.localPosition;
      copy.transform.localEulerAngles = original.transform.localEulerAngles;
      for (int i = 1; i < original.components.Count; i++) {
        Component part = original.components[i];
        Component twin;
        if (part.GetType().Assembly == typeof(Object).Assembly) {
          twin = (Component)part.MemberwiseClone();
        } else {
          twin = (Component)Activator.CreateInstance(part.GetType());
          foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            field.SetValue(twin, field.GetValue(part));
          }
        }
        copy.Attach(twin);
        copies[part] = twin;
      }
      foreach (Transform child in original.transform.children) {
        Copy(child.gameObject, copies).transform.parent = copy.transform;
      }
      return copy;
    }

    // Points each field (or array element) that refers into the original at the copy.
    static void Relink(Object o, Dictionary<Object, Object> copies) {
      for (Type type = o.GetType(); type != typeof(Object); type = type.BaseType) {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
          object value = field.GetValue(o);
          Object target = value as Object;
          if (target != null && copies.ContainsKey(target)) {
            field.SetValue(o, copies[target]);
          }
          Array list = value as Array;
          if (list != null && typeof(Object).IsAssignableFrom(list.GetType().GetElementType())) {
            Array relinked = (Array)list.Clone();
            for (int i = 0; i < list.Length; i++) {
              Object item = list.GetValue(i) as Object;
              if (item != null && copies.ContainsKey(item)) {
                relinked.SetValue(copies[item], i);
              }
            }
            field.SetValue(o, relinked);
          }
        }
      }
    }
  }

  public class GameObject : Object {
    public string tag = "Untagged";
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) {
      this.name = name;
      Attach(new Transform());
      Host.objects.Add(this);
    }

    public Transform transform { get { return (Transform)components[0]; } }

    internal void Attach(Component part) {
      part.gameObject = this;
      components.Add(part);
    }

    /// <summary>
    /// Awake is not called here: the host's next frame runs Awake and Start for the new script,
    /// whereas Unity calls Awake inside AddComponent on an active object.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() {
      T part = new T();
      Attach(part);
      return part;
    }

    public T GetComponent<T>() where T : Component {
      foreach (Component part in components) {
        if (part is T && !part.destroyed) return (T)part;
      }
      return null;
    }

    /// <summary>Calls the named method, with the value when it takes one, on every script here.</summary>
    public void SendMessage(string methodName, object value) {
      Host.Send(this, methodName, value);
    }

    /// <summary>
    /// Any tag string works in this stub: a tag no object carries gives an empty array here and
    /// null from FindGameObjectWithTag, while Unity throws for a tag not defined in the project.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) {
      return Host.objects.FindAll(go => go.tag == tag).ToArray();
    }

    public static GameObject FindGameObjectWithTag(string tag) {
      return Host.objects.Find(go => go.tag == tag);
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public bool CompareTag(string tag) {
      return gameObject.tag == tag;
    }

    public T GetComponent<T>() where T : Component {
      return gameObject.GetComponent<T>();
    }

    public T GetComponentInChildren<T>() where T : Component {
      T[] found = GetComponentsInChildren<T>();
      return found.Length > 0 ? found[0] : null;
    }

    /// <summary>This object's components first, then each child's, depth-first in child order.</summary>
    public T[] GetComponentsInChildren<T>() where T : Component {
      List<T> found = new List<T>();
      Collect(transform, found);
      return found.ToArray();
    }

    static void Collect<T>(Transform node, List<T> found) where T : Component {
      foreach (Component part in node.gameObject.components) {
        if (part is T && !part.destroyed) found.Add((T)part);
      }
      foreach (Transform child in node.children) {
        Collect(child, found);
      }
    }
  }

  /// <summary>A 2D transform: a child follows its parent's position and z rotation.</summary>
  public class Transform : Component {
    Vector3 local_position;
    Vector3 local_euler;
    Transform parent_transform;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent {
      get { return parent_transform; }
      set {
        Vector3 world_position = position;
        float world_z = WorldZ();
        if (parent_transform != null) parent_transform.children.Remove(this);
        parent_transform = value;
        if (value != null) value.children.Add(this);
        position = world_position;
        local_euler.z = Wrap(world_z - (value != null ? value.WorldZ() : 0f));
      }
    }

    public Vector3 localPosition { get { return local_position; } set { local_position = value; } }

    public Vector3 position {
      get {
        if (parent_transform == null) return local_position;
        Vector3 origin = parent_transform.position;
        // Only the parent's z angle turns the offset; x and y angles are ignored and there is no
        // scale, unlike Unity's 3D transforms.
        Vector2 turned = Turn(local_position, parent_transform.WorldZ());
        return new Vector3(origin.x + turned.x, origin.y + turned.y, origin.z + local_position.z);
      }
      set {
        if (parent_transform == null) {
          local_position = value;
          return;
        }
        Vector3 origin = parent_transform.position;
        Vector2 turned = Turn(new Vector2(value.x - origin.x, value.y - origin.y), -parent_transform.WorldZ());
        local_position = new Vector3(turned.x, turned.y, value.z - origin.z);
      }
    }

    public Vector3 localEulerAngles {
      get { return local_euler; }
      set { local_euler = new Vector3(value.x, value.y, Wrap(value.z)); }
    }

    public Vector3 eulerAngles {
      get { return new Vector3(local_euler.x, local_euler.y, Wrap(WorldZ())); }
      set {
        float parent_z = parent_transform != null ? parent_transform.WorldZ() : 0f;
        local_euler = new Vector3(value.x, value.y, Wrap(value.z - parent_z));
      }
    }

    /// <summary>The local y axis in world space.</summary>
    public Vector3 up {
      get {
        double z = WorldZ() * Math.PI / 180.0;
        return new Vector3(-(float)Math.Sin(z), (float)Math.Cos(z), 0f);
      }
    }

    public void Rotate(Vector3 eulers) {
      localEulerAngles = new Vector3(local_euler.x + eulers.x, local_euler.y + eulers.y, local_euler.z + eulers.z);
    }

    float WorldZ() {
      return local_euler.z + (parent_transform != null ? parent_transform.WorldZ() : 0f);
    }

    static float Wrap(float degrees) {
      float z = degrees % 360f;
      return z < 0f ? (z + 360f) % 360f : z;
    }

    static Vector2 Turn(Vector2 v, float degrees) {
      double a = degrees * Math.PI / 180.0;
      return new Vector2((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)));
    }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool started;

    /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
    public void StartCoroutine(IEnumerator routine) {
      Host.Resume(new Host.Routine { owner = this, body = routine });
    }
  }

  public class WaitForSeconds {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) {
      this.seconds = seconds;
    }
  }
}
