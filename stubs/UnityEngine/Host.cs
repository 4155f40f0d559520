// Stand-in for the Unity engine, not the engine itself: the player's frame loop and the host services
// (time, screen, input, prefs, scene loading, resources) the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  /// <summary>The Unity player's part: the scene table, the objects of the loaded scene and the frame loop.</summary>
  public static class Host {
    /// <summary>Scene builders by name; a builder makes the scene's objects.</summary>
    public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    /// <summary>Called with the scene's name after each load.</summary>
    public static Action<string> on_load;
    /// <summary>Set by Application.Quit.</summary>
    public static bool quit;

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Object> doomed = new List<Object>();
    static readonly List<Routine> routines = new List<Routine>();
    static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
    static string pending_level;
    static double time;
    static int frame;

    internal class Routine {
      public MonoBehaviour owner;
      public IEnumerator body;
      public double resume_at;
      public int frame;
    }

    /// <summary>Starts the player afresh (empty prefs, no input, time scale 1) at the named scene.</summary>
    public static void Boot(string scene) {
      PlayerPrefs.prefs.Clear();
      Input.Hold(new Dictionary<string, float>(), new string[0]);
      Time.timeScale = 1f;
      AudioListener.volume = 1f;
      quit = false;
      Load(scene);
    }

    /// <summary>
    /// One frame of 0.02 s x timeScale: Awake and Start for new scripts, FixedUpdate and a physics
    /// step (unless time is stopped), Update, coroutines, OnGUI, removals, a pending level load.
    /// </summary>
    public static void Frame() {
      Time.deltaTime = 0.02f * Time.timeScale;
      time += Time.deltaTime;
      frame++;
      List<MonoBehaviour> fresh = Scripts().Where(s => !s.started).ToList();
      foreach (MonoBehaviour script in fresh) {
        Call(script, "Awake", null);
      }
      foreach (MonoBehaviour script in fresh) {
        script.started = true;
        Call(script, "Start", null);
      }
      if (Time.timeScale > 0f) {
        Each("FixedUpdate");
        Physics2D.Step(Time.deltaTime);
      }
      Each("Update");
      foreach (Routine routine in routines.ToList()) {
        if (routine.frame < frame && time + 1e-5 >= routine.resume_at) {
          routines.Remove(routine);
          Resume(routine);
        }
      }
      GUI.labels.Clear();
      Each("OnGUI");
      foreach (Object obj in doomed.ToList()) {
        Remove(obj);
      }
      doomed.Clear();
      if (pending_level != null) {
        Load(pending_level);
      }
      Input.down.Clear();
    }

    internal static void LoadLevel(string name) {
      pending_level = name;
    }

    static void Load(string name) {
      foreach (GameObject go in objects.ToList()) {
        Remove(go);
      }
      routines.Clear();
      doomed.Clear();
      Physics2D.touching.Clear();
      pending_level = null;
      Application.loadedLevelName = name;
      scenes[name]();
      if (on_load != null) on_load(name);
    }

    static void Remove(Object obj) {
      GameObject go = obj as GameObject;
      if (go == null) {
        Component part = (Component)obj;
        part.destroyed = true;
        part.gameObject.components.Remove(part);
        return;
      }
      foreach (Transform child in go.transform.children.ToList()) {
        Remove(child.gameObject);
      }
      if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
      go.destroyed = true;
      foreach (Component part in go.components) {
        part.destroyed = true;
      }
      objects.Remove(go);
    }

    static IEnumerable<MonoBehaviour> Scripts() {
      return objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());
    }

    static void Each(string message) {
      foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToList()) {
        if (script.enabled && !script.destroyed) Call(script, message, null);
      }
    }

    internal static void Resume(Routine routine) {
      if (!routine.owner || !routine.body.MoveNext()) return;
      WaitForSeconds wait = routine.body.Current as WaitForSeconds;
      routine.resume_at = time + (wait != null ? wait.seconds : 0f);
      routine.frame = frame;
      routines.Add(routine);
    }

    /// <summary>Sends a message to every script on the object, as the engine's messages and SendMessage do.</summary>
    internal static void Send(GameObject go, string message, object value) {
      if (!go) return;
      foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList()) {
        Call(script, message, value);
      }
    }

    static void Call(MonoBehaviour script, string message, object value) {
      string key = script.GetType().FullName + "." + message;
      MethodInfo method;
      if (!methods.TryGetValue(key, out method)) {
        method = script.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        methods[key] = method;
      }
      if (method == null) return;
      ParameterInfo[] parameters = method.GetParameters();
      object[] args = parameters.Length == 0 ? null : new object[] { value };
      method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
  }

  public static class Time {
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1f;
  }

  public static class Screen {
    public static int width { get { return 1920; } }
    public static int height { get { return 1080; } }
  }

  public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

  /// <summary>The input device: named axes, and buttons or keys held; each is "down" on its first frame.</summary>
  public static class Input {
    static Dictionary<string, float> axes = new Dictionary<string, float>();
    static HashSet<string> held = new HashSet<string>();
    internal static readonly HashSet<string> down = new HashSet<string>();

    /// <summary>From the next frame on, holds these axis values and these buttons or keys (down on that frame).</summary>
    public static void Hold(Dictionary<string, float> axis_values, IEnumerable<string> buttons) {
      axes = new Dictionary<string, float>(axis_values);
      held = new HashSet<string>(buttons);
      down.Clear();
      down.UnionWith(held);
    }

    public static float GetAxis(string axisName) {
      float value;
      return axes.TryGetValue(axisName, out value) ? value : 0f;
    }

    public static float GetAxisRaw(string axisName) {
      return GetAxis(axisName);
    }

    public static bool GetButton(string buttonName) {
      return held.Contains(buttonName);
    }

    public static bool GetButtonDown(string buttonName) {
      return down.Contains(buttonName);
    }

    public static bool GetKeyDown(KeyCode key) {
      return down.Contains(key.ToString());
    }
  }

  /// <summary>Saved settings, kept in memory for the player's run.</summary>
  public static class PlayerPrefs {
    internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

    public static bool HasKey(string key) { return prefs.ContainsKey(key); }
    public static void SetFloat(string key, float value) { prefs[key] = value; }
    public static void SetInt(string key, int value) { prefs[key] = value; }
    public static void SetString(string key, string value) { prefs[key] = value; }

    public static float GetFloat(string key) {
      object value;
      return prefs.TryGetValue(key, out value) && value is float ? (float)value : 0f;
    }

    public static int GetInt(string key) {
      object value;
      return prefs.TryGetValue(key, out value) && value is int ? (int)value : 0;
    }

    public static string GetString(string key) {
      object value;
      return prefs.TryGetValue(key, out value) && value is string ? (string)value : "";
    }
  }

  public static class Application {
    public static string loadedLevelName { get; internal set; }

    /// <summary>Loads the scene at the end of this frame.</summary>
    public static void LoadLevel(string name) {
      Host.LoadLevel(name);
    }

    public static void Quit() {
      Host.quit = true;
    }
  }

  public static class Resources {
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>The asset registered under the path, or null.</summary>
    public static Object Load(string path) {
      Object asset;
      return assets.TryGetValue(path, out asset) ? asset : null;
    }

    /// <summary>Registers a prefab: it and its children leave the scene and serve only as an original.</summary>
    public static void Add(string path, GameObject prefab) {
      foreach (Transform part in prefab.transform.GetComponentsInChildren<Transform>()) {
        Host.objects.Remove(part.gameObject);
      }
      assets[path] = prefab;
    }
  }
}
