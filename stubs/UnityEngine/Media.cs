// Stand-in for the Unity engine, not the engine itself: camera, sound, sprites, textures and the
// immediate-mode GUI as plain data holders. GUI.labels is the screen the host prints.
using System.Collections.Generic;

namespace UnityEngine {
  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public Color(float r, float g, float b) : this(r, g, b, 1f) {
    }

    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
  }

  public struct Rect {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }
  }

  public class Camera : Behaviour {
    public float orthographicSize = 5f;
    public Color backgroundColor;

    /// <summary>The first camera on an object tagged MainCamera.</summary>
    public static Camera main {
      get {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
          Camera camera = go.GetComponent<Camera>();
          if (camera != null) return camera;
        }
        return null;
      }
    }
  }

  public class AudioClip : Object {
  }

  public enum AudioRolloffMode { Logarithmic, Linear }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    public float pitch = 1f;
    public float spatialBlend;
    public float maxDistance = 500f;
    public AudioRolloffMode rolloffMode;
    public bool isPlaying { get; private set; }

    /// <summary>
    /// This only sets isPlaying, which then stays true for good; in Unity, isPlaying turns false
    /// again when a clip that does not loop has finished.
    /// </summary>
    public void Play() {
      isPlaying = true;
    }
  }

  public static class AudioListener {
    public static float volume = 1f;
  }

  public class ParticleSystem : Component {
    public float emissionRate;
    public bool enableEmission;
    public Color startColor = Color.white;
  }

  public class Sprite : Object {
  }

  public class SpriteRenderer : Behaviour {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class Texture : Object {
  }

  public class Texture2D : Texture {
    public Texture2D(int width, int height) {
    }

    public void SetPixel(int x, int y, Color color) {
    }

    public void Apply() {
    }
  }

  public class GUISkin : Object {
  }

  public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft, MiddleCenter, LowerLeft }

  public class GUIStyleState {
    public Color textColor;
    public Texture2D background;
  }

  public class GUIStyle {
    public int fontSize;
    public TextAnchor alignment;
    public GUIStyleState normal = new GUIStyleState();
  }

  public static class GUI {
    public static GUISkin skin;
    public static Color color = Color.white;
    /// <summary>The labels drawn in the current OnGUI pass, in order: the screen.</summary>
    public static readonly List<(string text, GUIStyle style)> labels = new List<(string text, GUIStyle style)>();

    public static void Label(Rect position, string text, GUIStyle style) {
      labels.Add((text, style));
    }

    /// <summary>
    /// Box and DrawTexture neither draw nor record anything, so only labels reach the printed
    /// screen, whereas Unity draws all three.
    /// </summary>
    public static void Box(Rect position, string text, GUIStyle style) {
    }

    public static void DrawTexture(Rect position, Texture image) {
    }
  }
}
