// Stand-in for the Unity engine, not the engine: the values, components and attributes that the
// game's scripts use, written from what they call. Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		/// <summary>
		/// Keeps the given Euler angles as they are, whereas Unity's Quaternion holds x, y, z and w
		/// and reports eulerAngles within 0 to 360.
		/// </summary>
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
		public static Color blue => new Color(0, 0, 1, 1);
		public static Color green => new Color(0, 1, 0, 1);
		public static Color red => new Color(1, 0, 0, 1);
		public static Color Lerp(Color a, Color b, float t) => new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0, 1);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	public class Camera : Behaviour { }
	public class AudioListener : Behaviour { }
	public class AudioSource : Behaviour
	{
		public float pitch = 1;
	}
	/// <summary>
	/// Has no mass, gravity or collisions; Engine.Frame moves it by its velocity and slows it by
	/// its drag.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
	}
	public class Sprite : Object { }

	public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
	public class SpaceAttribute : System.Attribute { public SpaceAttribute(float height) { } }
	public class ContextMenuAttribute : System.Attribute { public ContextMenuAttribute(string itemName) { } }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<System.Action> listeners = new List<System.Action>();
		public void AddListener(System.Action call) => listeners.Add(call);
		public void Invoke() { foreach (var call in listeners) call(); }
	}
}
