/*
 * Holds only the static success and failed flags, both starting false.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	public static bool success = false;
	public static bool failed = false;
}
