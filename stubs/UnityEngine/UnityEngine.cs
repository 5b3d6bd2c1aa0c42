// A plain stand-in for the Unity engine, which is not on these machines: only the members that
// the game's scripts call, with enough behaviour for them to run. Engine.Step plays one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public int frame; public float wake; }
		internal static List<Routine> routines = new List<Routine>();
		internal static HashSet<Object> kept = new HashSet<Object>();
		static int frame;

		// One frame: time goes on by deltaTime, each script's Update runs, then the coroutines that are due
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frame++;
			Input.now = Input.mouseHeld;
			foreach (Component c in GameObject.all.SelectMany(g => g.components).ToList())
				c.GetType().GetMethod("Update", flags)?.Invoke(c, null);
			Input.before = Input.now;
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && frame > r.frame && Time.time >= r.wake)
				{
					routines.Remove(r);
					Run(r);
				}
		}

		internal static void Run(Routine r)
		{
			if (!r.body.MoveNext())
				return;
			r.frame = frame;
			// A WaitForEndOfFrame, like any yield other than WaitForSeconds, resumes on the next
			// Step, whereas Unity resumes it at the end of the same frame.
			r.wake = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(r);
		}

		// As a scene load: every object goes but those kept with DontDestroyOnLoad; the input is let go
		public static void Clear()
		{
			GameObject.all.RemoveAll(g => !kept.Contains(g));
			routines.Clear();
			Input.touches = new Touch[0];
			Input.mouseHeld = Input.now = Input.before = false;
		}
	}

	public class Object
	{
		public virtual string name { get; set; }
		public static void DontDestroyOnLoad(Object target) { Engine.kept.Add(target); }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public static GameObject Find(string name) => all.FindLast(g => g.name == name);
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		// The script is made and its Awake runs at once
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			typeof(T).GetMethod("Awake", Engine.flags)?.Invoke(component, null);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		// Runs the method up to its first yield; the frame steps resume it
		public void StartCoroutine(string methodName, params object[] value)
		{
			var body = (IEnumerator)GetType().GetMethod(methodName, Engine.flags).Invoke(this, value);
			Engine.Run(new Engine.Routine { owner = this, name = methodName, body = body });
		}

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class Transform : Component
	{
		/// <summary>
		/// These are plain fields: moving a parent leaves its children in place, unlike Unity,
		/// where children follow their parent.
		/// </summary>
		public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
		List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// relativeTo is ignored and the angles are simply added, whereas Unity turns the object in
		/// self or world space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { eulerAngles = eulerAngles + axis * angle; }
	}

	public enum Space { World, Self }

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		// The object's place and scale; a text is as wide as its letters and as high as one
		public Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				Vector3 scale = transform.localScale;
				return new Bounds(transform.position, text == null ? scale : new Vector3(text.text.Length * text.characterSize * scale.x, text.characterSize * scale.y, 0));
			}
		}
	}

	// A box about its object's place
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// isPlaying stays true once it is set, unlike Unity, where it turns false when the clip
		/// ends.
		/// </summary>
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
	}

	public class Camera : Component
	{
		/// <summary>
		/// Set by hand here, whereas Unity finds the enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main;
		public float fieldOfView = 60;
		/// <summary>
		/// The screen is a fixed 640 by 1136 here; in Unity these values are read-only and come
		/// from the screen.
		/// </summary>
		public int pixelWidth = 640, pixelHeight = 1136;
		public float aspect => (float)pixelWidth / pixelHeight;

		// Flat: a hundred pixels from the screen's centre are one unit from the camera's place
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3((position.x - pixelWidth / 2f) / 100, (position.y - pixelHeight / 2f) / 100, position.z);
		/// <summary>
		/// Every ray points along +z from the flat point and ignores the camera's rotation and
		/// field of view, unlike Unity's perspective rays.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), new Vector3(0, 0, 1));
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest box that the ray passes through
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider box in GameObject.all.SelectMany(g => g.components.OfType<Collider>()))
			{
				Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < nearest)
				{
					nearest = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public override string ToString() => $"({x:F1}, {y:F1})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Any index other than 0 or 1 gives z, unlike Unity, which throws for indices outside 0 to
		/// 2.
		/// </summary>
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		/// <summary>
		/// Only y is kept, whereas Unity's Quaternion holds x, y, z and w.
		/// </summary>
		public float y;

		// Turned about z, then x, then y, as the engine turns
		public static Quaternion Euler(float x, float y, float z)
		{
			double r = Math.PI / 360;
			return new Quaternion { y = (float)(Math.Sin(y * r) * Math.Cos(x * r) * Math.Cos(z * r) - Math.Cos(y * r) * Math.Sin(x * r) * Math.Sin(z * r)) };
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// What the caller sets before a step: the touches, the mouse's place and whether button 0 is held
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		internal static bool now, before;
		public static int touchCount => touches.Length;
		public static bool GetMouseButtonDown(int button) => button == 0 && now && !before;
		public static bool GetMouseButton(int button) => button == 0 && now;
		public static bool GetMouseButtonUp(int button) => button == 0 && !now && before;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
		public float deltaTime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}
