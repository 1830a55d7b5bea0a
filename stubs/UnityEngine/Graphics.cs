//stand-in for the Unity engine's math, rendering, physics, audio and asset types: plain, nothing is drawn or played
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Compares floats exactly, unlike Unity, where == is also true for vectors that differ by
		/// a tiny amount.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v * (1 / m) : zero; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }

		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public override string ToString() { return "Center: " + center + ", Size: " + size; }
	}

	public struct Plane
	{
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize(direction); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }

		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		/// <summary>
		/// Max is never returned, since NextDouble stays below 1. Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }
	}

	public class Renderer : Behaviour
	{
		private bool _visible;

		public Bounds bounds;

		//set by the host; a change sends OnBecameVisible or OnBecameInvisible to its object
		public bool isVisible
		{
			get { return _visible; }
			set
			{
				if (_visible == value) return;
				_visible = value;
				if (!Engine.Building) gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Behaviour
	{
		public Bounds bounds;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Takes the first camera on any active object, unlike Unity, which returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

		/// <summary>
		/// Returns the world position unchanged, unlike Unity, which projects it to screen pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public static class Physics
	{
		//hits the nearest active collider whose bounds the ray crosses within the distance
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject go in Engine.Objects)
			{
				Collider collider = go.activeSelf ? go.GetComponent<Collider>() : null;
				float distance;
				if (collider != null && collider.enabled && Crosses(ray, collider.bounds, out distance) && distance <= maxDistance && distance < hitInfo.distance)
					hitInfo = new RaycastHit { collider = collider, distance = distance };
			}
			return hitInfo.collider != null;
		}

		private static bool Crosses(Ray ray, Bounds box, out float distance)
		{
			float enter = float.MinValue, exit = float.MaxValue;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { box.center.x - box.size.x / 2, box.center.y - box.size.y / 2, box.center.z - box.size.z / 2 };
			float[] max = { box.center.x + box.size.x / 2, box.center.y + box.size.y / 2, box.center.z + box.size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1e-6f)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			//a ray that starts inside a collider does not hit it
			distance = enter;
			return enter >= 0 && enter <= exit;
		}
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera) { return new Plane[6]; }

		/// <summary>
		/// Always true, so every box counts as inside the view. Unity tests the box against the six
		/// planes.
		/// </summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) { return true; }
	}

	public static class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }

		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class Mesh : Object
	{
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, panStereo, spatialBlend;
		public bool loop, mute;
		public int priority = 128;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
		/// does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }

		public void PlayOneShot(AudioClip oneShot) { isPlaying = oneShot != null; }

		public void Stop() { isPlaying = false; }
	}

	public class Cloth : Behaviour
	{
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, bool> Parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { Parameters[name] = value; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}
