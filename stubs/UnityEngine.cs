// A plain stand-in for the Unity engine, which can't run here: only the members that src/ calls,
// plus what a host or a test needs to set a scene up and run it. No renderer, no physics; the GUI
// calls print what they draw. A host or a test sets the input, the time and the frame's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null gives false here; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool (Object obj) { return !ReferenceEquals(obj, null); }

		/// <summary>
		/// Drops the object from the live list at once; Unity destroys it only after the current
		/// frame's updates.
		/// </summary>
		public static void Destroy (Object obj) { GameObject.live.Remove(obj as GameObject); }

		public static T FindObjectOfType<T> () where T : Component {
			return GameObject.live.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> live = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public bool activeSelf = true;

		public GameObject (string name) {
			this.name = name;
			live.Add(this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Inactive objects are found too here, unlike Unity, whose Find returns only active ones.
		/// </summary>
		public static GameObject Find (string name) { return live.FirstOrDefault(o => o.name == name); }

		// Calls methodName, private or public, on each component that has it, as the engine does.
		public void SendMessage (string methodName, object value = null) {
			foreach (Component component in components.ToArray()) {
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public new string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		public static void print (object message) { Console.WriteLine(message); }
	}

	public class Transform {
		public Quaternion localRotation;
	}

	public class Collider : Component { }

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque, steerAngle, rpm;
	}

	public class Texture : Object { }

	public class Texture2D : Texture {
		// A blank placeholder of that size.
		public Texture2D (int width, int height) { }
	}

	public class Sprite : Object { }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public override string ToString () { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString () { return "(x " + x + ", y " + y + ", " + width + "x" + height + ")"; }
	}

	// What GUI.matrix holds: a rotation about a pivot.
	public struct Matrix4x4 {
		public float angle;
		public Vector2 pivot;
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Repeat (float t, float length) { return t - (float)Math.Floor(t / length) * length; }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Clamp (float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float DeltaAngle (float current, float target) { return Repeat(target - current + 180, 360) - 180; }
		public static float MoveTowards (float current, float target, float maxDelta) { return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta; }
	}

	public static class Time {
		public static float deltaTime = 0.02f;
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Ended }

	/// <summary>
	/// A class here, where Unity's Touch is a struct, so a change to phase or position is seen by
	/// every holder of the same touch.
	/// </summary>
	public class Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set for the current frame by a host or a test. A key is held for one frame, so held is pressed;
	// keysUp were let go.
	public static class Input {
		public static List<KeyCode> keys = new List<KeyCode>(), keysUp = new List<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static bool GetKey (KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// True on every frame the key is held here; Unity's GetKeyDown is true only on the frame
		/// the key goes down.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains(key); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt (string key) { return values.GetValueOrDefault(key); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void DeleteAll () { values.Clear(); }
	}

	public static class Application {
		public static string loadedLevelName = "";
		/// <summary>
		/// Only records the name; Unity also loads the scene and destroys the old one's objects.
		/// </summary>
		public static void LoadLevel (string name) { loadedLevelName = name; }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class GUI {
		public static Matrix4x4 matrix;
		public static void DrawTexture (Rect position, Texture image) {
			MonoBehaviour.print("DrawTexture " + image.name + " " + position + " rotated " + matrix.angle + " about " + matrix.pivot);
		}
		public static void Box (Rect position, string text) { MonoBehaviour.print("Box " + text + " " + position); }
	}

	public static class GUIUtility {
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint) {
			GUI.matrix = new Matrix4x4 { angle = GUI.matrix.angle + angle, pivot = pivotPoint };
		}
	}

	public static class GUILayout {
		public static void BeginArea (Rect screenRect, Texture image) { MonoBehaviour.print("Area " + image.name + " " + screenRect); }
		public static void EndArea () { }
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
	}

	public class Button : Component {
		public Image image { get { return GetComponent<Image>(); } }
	}
}
