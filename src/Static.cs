/*
 * Holds the track count that Setup uses to pick a random level.
 */
using UnityEngine;

public class Static : MonoBehaviour 
{
	public static int total_levels = 14;

}
