// Stand-in for the Unity engine's 2D physics (Box2D), not the engine itself: rigidbodies and circle
// colliders.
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
  }

  public class Collider2D : Behaviour {
    public bool isTrigger;
  }

  public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
  }

  public class Collision2D {
    /// <summary>The other side's rigidbody object, else its collider's object.</summary>
    public GameObject gameObject;
    public Vector2 relativeVelocity;
  }
}
