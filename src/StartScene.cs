/*
 * Holds only the static shoulPlay flag, false until some script sets it.
 */
using UnityEngine;

public class StartScene : MonoBehaviour {
	public static bool shoulPlay = false;
}
