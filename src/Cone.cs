/*
 * Knocks the cone over once its speed passes 12: it turns off its collider, adds heavy drag, and
 * shows the broken sprite pointed along the motion.
 */
using UnityEngine;

public class Cone : MonoBehaviour {
    public SpriteRenderer broken_sprite;
    private Rigidbody2D rigidbody_2D;
    private Vector2 vel;

    public Cone() {
    }

    private void Start() {
        rigidbody_2D = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate() {
        vel = rigidbody_2D.velocity;
        if (vel.magnitude > 12f) {
            // This runs every physics step, so these settings are set again while speed stays
            // above 12.
            GetComponent<Collider2D>().enabled = false;
            rigidbody_2D.drag = 10f;
            rigidbody_2D.angularDrag = 20f;
            broken_sprite.color = new Color(1f, 1f, 1f, 1f);
            // Minus 90 turns the sprite along the velocity.
            broken_sprite.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg - 90f);
        }
    }
}
