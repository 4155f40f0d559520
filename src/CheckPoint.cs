/*
 * Takes its number from the object's name, dropping the first 13 characters and the last one.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
    public int num;

    public CheckPoint() {
    }

    private void Start() {
        num = int.Parse(name.Substring(13, name.Length - 14));
    }
}
