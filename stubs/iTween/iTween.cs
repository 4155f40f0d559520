// Small working replacement for the iTween tweening plug-in, not the plug-in itself: only the members
// the game's scripts call. Each call adds an iTween component to its target that eases one value
// over "time" seconds after "delay", then sends "oncomplete" and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
  public enum EaseType { linear, easeInOutQuad }

  string kind;
  Hashtable args;
  float elapsed;
  bool begun;
  float[] from;
  SpriteRenderer[] renderers;

  /// <summary>Pairs names and values: Hash("time", 1, "delay", 2).</summary>
  public static Hashtable Hash(params object[] args) {
    Hashtable table = new Hashtable();
    for (int i = 0; i + 1 < args.Length; i += 2) {
      table[args[i]] = args[i + 1];
    }
    return table;
  }

  /// <summary>Sends "onupdate" each frame with a value eased from "from" to "to".</summary>
  public static void ValueTo(GameObject target, Hashtable args) {
    Launch(target, "value", args);
  }

  /// <summary>Moves the target's position to "x", "y".</summary>
  public static void MoveTo(GameObject target, Hashtable args) {
    Launch(target, "move", args);
  }

  /// <summary>Fades the alpha of every SpriteRenderer in the target and its children to "a".</summary>
  public static void ColorTo(GameObject target, Hashtable args) {
    Launch(target, "color", args);
  }

  static void Launch(GameObject target, string kind, Hashtable args) {
    iTween tween = target.AddComponent<iTween>();
    tween.kind = kind;
    tween.args = args;
  }

  float Number(string key, float fallback) {
    return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
  }

  void Update() {
    elapsed += Time.deltaTime;
    float delay = Number("delay", 0f);
    if (elapsed < delay) return;
    if (!begun) {
      begun = true;
      Begin();
    }
    float time = Number("time", 1f);
    float t = time > 0f ? Mathf.Min(1f, (elapsed - delay) / time) : 1f;
    if (args.Contains("easetype") && (EaseType)args["easetype"] == EaseType.easeInOutQuad) {
      t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
    }
    Apply(t);
    if (time <= 0f || elapsed - delay >= time) {
      if (args.Contains("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], null);
      Destroy(this);
    }
  }

  // Takes the start values when the tween begins, after its delay.
  void Begin() {
    if (kind == "value") {
      from = new float[] { Number("from", 0f) };
    } else if (kind == "move") {
      from = new float[] { transform.position.x, transform.position.y };
    } else {
      renderers = GetComponentsInChildren<SpriteRenderer>();
      from = new float[renderers.Length];
      for (int i = 0; i < renderers.Length; i++) {
        from[i] = renderers[i].color.a;
      }
    }
  }

  void Apply(float t) {
    if (kind == "value") {
      gameObject.SendMessage((string)args["onupdate"], from[0] + (Number("to", 0f) - from[0]) * t);
    } else if (kind == "move") {
      Vector3 p = transform.position;
      transform.position = new Vector3(from[0] + (Number("x", from[0]) - from[0]) * t, from[1] + (Number("y", from[1]) - from[1]) * t, p.z);
    } else {
      for (int i = 0; i < renderers.Length; i++) {
        Color c = renderers[i].color;
        renderers[i].color = new Color(c.r, c.g, c.b, from[i] + (Number("a", from[i]) - from[i]) * t);
      }
    }
  }
}
