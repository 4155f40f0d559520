// Stand-in for the Unity engine's 2D physics (Box2D), not the engine itself: rigidbodies with drag,
// circle colliders, trigger and collision messages, and elastic bounces.
using System.Collections.Generic;

namespace UnityEngine {
  public class Rigidbody2D : Component {
    public float mass = 1f;
    public float drag;
    public float angularDrag = 0.05f;
    public Vector2 velocity;
    Vector2 force;

    /// <summary>Adds a force for the next physics step.</summary>
    public void AddForce(Vector2 force) {
      this.force = this.force + force;
    }

    internal void Integrate(float dt) {
      velocity = (velocity + force * (dt / mass)) * (1f / (1f + drag * dt));
      force = Vector2.zero;
      Vector3 p = transform.position;
      transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
    }
  }

  public class Collider2D : Behaviour {
    public bool isTrigger;

    internal virtual float Radius() {
      return 0f;
    }

    /// <summary>The first Rigidbody2D on this object or a parent.</summary>
    internal Rigidbody2D Body() {
      for (Transform node = transform; node != null; node = node.parent) {
        Rigidbody2D body = node.gameObject.GetComponent<Rigidbody2D>();
        if (body != null) return body;
      }
      return null;
    }
  }

  public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;

    internal override float Radius() {
      return radius;
    }
  }

  public class Collision2D {
    /// <summary>The other side's rigidbody object, else its collider's object.</summary>
    public GameObject gameObject;
    public Vector2 relativeVelocity;
  }

  /// <summary>
  /// One physics step: moves every rigidbody, then checks each pair of enabled colliders where at
  /// least one side has a rigidbody and the two don't share one.
  /// </summary>
  internal static class Physics2D {
    internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    internal static void Step(float dt) {
      List<Collider2D> colliders = new List<Collider2D>();
      foreach (GameObject go in Host.objects.ToArray()) {
        foreach (Component part in go.components.ToArray()) {
          if (part is Rigidbody2D) ((Rigidbody2D)part).Integrate(dt);
          if (part is Collider2D && ((Collider2D)part).enabled) colliders.Add((Collider2D)part);
        }
      }
      List<Rigidbody2D> bodies = colliders.ConvertAll(c => c.Body());
      HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
      for (int i = 0; i < colliders.Count; i++) {
        for (int j = i + 1; j < colliders.Count; j++) {
          Collider2D a = colliders[i], b = colliders[j];
          Rigidbody2D body_a = bodies[i], body_b = bodies[j];
          if (body_a == body_b) continue;
          Vector2 gap = (Vector2)b.transform.position - (Vector2)a.transform.position;
          if (gap.magnitude >= a.Radius() + b.Radius()) continue;
          bool began = !touching.Contains((a, b));
          now.Add((a, b));
          if (a.isTrigger || b.isTrigger) {
            string message = began ? "OnTriggerEnter2D" : "OnTriggerStay2D";
            Tell(a, message, b);
            Tell(b, message, a);
          } else {
            Vector2 v_a = body_a != null ? body_a.velocity : Vector2.zero;
            Vector2 v_b = body_b != null ? body_b.velocity : Vector2.zero;
            Bounce(body_a, body_b, gap);
            if (began) {
              Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = Side(b), relativeVelocity = v_a - v_b });
              Tell(b, "OnCollisionEnter2D", new Collision2D { gameObject = Side(a), relativeVelocity = v_b - v_a });
            }
          }
        }
      }
      foreach ((Collider2D, Collider2D) pair in touching) {
        if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) {
          Tell(pair.Item1, "OnTriggerExit2D", pair.Item2);
          Tell(pair.Item2, "OnTriggerExit2D", pair.Item1);
        }
      }
      touching = now;
    }

    static GameObject Side(Collider2D c) {
      Rigidbody2D body = c.Body();
      return body != null ? body.gameObject : c.gameObject;
    }

    // Exchanges the velocities along the line of centres as in an elastic collision by mass, while
    // the two still approach; a side without a rigidbody does not move.
    static void Bounce(Rigidbody2D a, Rigidbody2D b, Vector2 gap) {
      float length = gap.magnitude;
      if (length == 0f) return;
      Vector2 n = gap * (1f / length);
      float u_a = a != null ? Dot(a.velocity, n) : 0f;
      float u_b = b != null ? Dot(b.velocity, n) : 0f;
      if (u_a - u_b <= 0f) return;
      if (a == null) {
        b.velocity = b.velocity - n * (2f * u_b);
      } else if (b == null) {
        a.velocity = a.velocity - n * (2f * u_a);
      } else {
        float total = a.mass + b.mass;
        float after_a = ((a.mass - b.mass) * u_a + 2f * b.mass * u_b) / total;
        float after_b = ((b.mass - a.mass) * u_b + 2f * a.mass * u_a) / total;
        a.velocity = a.velocity + n * (after_a - u_a);
        b.velocity = b.velocity + n * (after_b - u_b);
      }
    }

    static float Dot(Vector2 a, Vector2 b) {
      return a.x * b.x + a.y * b.y;
    }

    // A message goes to the collider's object and, when different, to its rigidbody's object.
    static void Tell(Collider2D c, string message, object value) {
      Host.Send(c.gameObject, message, value);
      GameObject body = Side(c);
      if (body != c.gameObject) Host.Send(body, message, value);
    }
  }
}
