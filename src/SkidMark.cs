/*
 * After a 30-second delay, fades the object's alpha linearly to zero over 5 seconds, then destroys
 * it.
 */
using UnityEngine;

public class SkidMark : MonoBehaviour 
{
	public void StartDestroying()
	{
		iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", 5, "delay", 30, "oncomplete", "Dstroy", "easetype", iTween.EaseType.linear));
	}

	void Dstroy()
	{
		Destroy(gameObject);
	}
}
