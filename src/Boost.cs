/*
 * Makes the sprite fully opaque and plays the sound when a vehicle's collider enters the trigger,
 * then fades it back to half transparency.
 */
using UnityEngine;

public class Boost : MonoBehaviour {
    private float count;
    private SpriteRenderer sr;
    private AudioSource sound;

    public Boost() {
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        sound = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        // Tests the collider's parent; a collider with no parent is not a vehicle's.
        if (coll.transform.parent && coll.transform.parent.CompareTag("Vehicle")) {
            count = 1f;
            sound.Play();
        }
    }

    private void Update() {
        // count drops by one per second and stops at 0.5, so alpha falls from 1 to 0.5 in half a
        // second.
        count = Mathf.Max(0.5f, count - Time.deltaTime);
        if (sr.color.a != count) {
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, count);
        }
    }
}
