// Stand-in for the Unity engine, not Unity: input, time, scenes, prefs, physics, camera, rendering
// data and logging, with only the members the game's scripts call and the host's setters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum ForceMode { Force, Impulse }

	public enum DepthTextureMode { None, Depth, DepthNormals }

	public enum LightShadows { None, Hard, Soft }

	public class RequireComponent : Attribute
	{
		public RequireComponent (Type type)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>One pointer (button 0) and the keys; Down and Up hold for the frame in which the state changed.</summary>
	public static class Input
	{
		static bool mouse, mouseBefore;
		static HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysBefore = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;

		public static bool GetMouseButton (int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouse && !mouseBefore; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && !mouse && mouseBefore; }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key) && !keysBefore.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return !keys.Contains (key) && keysBefore.Contains (key); }

		/// <summary>Host: the pointer in screen pixels (y up from the bottom) and whether it is pressed.</summary>
		public static void SetPointer (float x, float y, bool down)
		{
			mousePosition = new Vector3 (x, y, 0);
			mouse = down;
		}

		/// <summary>Host: a key held or released.</summary>
		public static void SetKey (KeyCode key, bool down)
		{
			if (down)
				keys.Add (key);
			else
				keys.Remove (key);
		}

		internal static void EndFrame ()
		{
			mouseBefore = mouse;
			keysBefore = new HashSet<KeyCode> (keys);
		}
	}

	public static class Screen
	{
		public static int width = 1000, height = 800;
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1, unscaledDeltaTime, realtimeSinceStartup;
	}

	public static class Application
	{
		public static int loadedLevel;
		internal static int pending = -1;

		/// <summary>Host: builds scene n into the emptied scene.</summary>
		public static Action<int> sceneBuilder;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel (int n)
		{
			pending = n;
		}

		internal static void Load ()
		{
			foreach (GameObject go in Engine.Objects.Where (g => g.transform.parent is null && !g.keep))
				Object.DestroyImmediate (go);
			loadedLevel = pending;
			pending = -1;
			if (sceneBuilder != null)
				sceneBuilder (loadedLevel);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int otherwise = 0) { return values.TryGetValue (key, out object v) ? (int)v : otherwise; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static string GetString (string key, string otherwise = "") { return values.TryGetValue (key, out object v) ? (string)v : otherwise; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Resources
	{
		/// <summary>Finds a file of that name in the Resources folder beside the program.</summary>
		public static Object Load (string path)
		{
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources");
			bool found = Directory.Exists (dir) && Directory.GetFiles (dir, path + ".*").Length > 0;
			return found ? new AudioClip { name = path } : null;
		}
	}

	public class AudioClip : Object
	{
	}

	public static class GUI
	{
		/// <summary>True in the frame the pointer goes down inside the rectangle (GUI y runs down from the top).</summary>
		public static bool Button (Rect r, string text)
		{
			return Input.GetMouseButtonDown (0) && r.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	/// <summary>A box of size at the local center, tested by its world bounds.</summary>
	public class Collider : Behaviour
	{
		public Vector3 center, size = Vector3.one;

		internal void Bounds (Vector3 offset, out Vector3 min, out Vector3 max)
		{
			min = Vector3.one * float.MaxValue;
			max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3 ((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f);
				Vector3 p = transform.TransformPoint (center + Vector3.Scale (size, corner)) + offset;
				min = Vector3.Min (min, p);
				max = Vector3.Max (max, p);
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public float mass = 1;
		internal Vector3 force;
		internal bool sleeping;

		public void AddForce (Vector3 f, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			if (mode == ForceMode.Impulse)
				velocity += f / mass;
			else
				force += f;
		}

		/// <summary>Pushes away from the point, weaker with distance, nothing past the radius.</summary>
		public void AddExplosionForce (float power, Vector3 at, float radius, float upwards)
		{
			Vector3 away = transform.position - at;
			if (away.magnitude <= radius)
				AddForce (away.normalized * power * (1 - away.magnitude / radius));
		}

		public void WakeUp () { sleeping = false; }
		public bool IsSleeping () { return sleeping; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		static Collider[] Colliders ()
		{
			return Engine.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<Collider> ().Where (c => c.enabled).ToArray ();
		}

		/// <summary>The nearest collider on a layer in the mask.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit ();
			foreach (Collider c in Colliders ().Where (c => (layerMask & 1 << c.gameObject.layer) != 0)) {
				Vector3 min, max;
				c.Bounds (Vector3.zero, out min, out max);
				float near = 0, far = distance;
				for (int a = 0; a < 3; a++) {
					float o = a == 0 ? ray.origin.x : a == 1 ? ray.origin.y : ray.origin.z;
					float d = a == 0 ? ray.direction.x : a == 1 ? ray.direction.y : ray.direction.z;
					float lo = a == 0 ? min.x : a == 1 ? min.y : min.z, hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = MathF.Max (near, MathF.Min (t1, t2));
					far = MathF.Min (far, MathF.Max (t1, t2));
				}
				if (near <= far && (hit.collider is null || near < hit.distance))
					hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
			}
			return !(hit.collider is null);
		}

		/// <summary>Moves awake, non-kinematic bodies under gravity and their forces; a body that would enter
		/// another collider keeps its place: it slides if only its fall is stopped, else it rests asleep.</summary>
		internal static void Step (float dt)
		{
			Collider[] colliders = Colliders ();
			foreach (Rigidbody rb in Engine.Objects.Where (g => g.activeInHierarchy).Select (g => g.rigidbody).Where (r => !(r is null))) {
				if (rb.isKinematic || rb.sleeping)
					continue;
				rb.velocity += (gravity + rb.force / rb.mass) * dt;
				rb.force = Vector3.zero;
				Vector3 step = rb.velocity * dt;
				if (Blocked (rb, step, colliders)) {
					rb.velocity.y = step.y = 0;
					if (step.sqrMagnitude == 0 || Blocked (rb, step, colliders)) {
						rb.velocity = Vector3.zero;
						rb.sleeping = true;
						continue;
					}
				}
				rb.transform.position += step;
			}
		}

		static bool Blocked (Rigidbody rb, Vector3 step, Collider[] colliders)
		{
			foreach (Collider own in colliders.Where (c => c.gameObject == rb.gameObject)) {
				Vector3 a, b, min, max;
				own.Bounds (step, out a, out b);
				foreach (Collider other in colliders.Where (c => c.gameObject != rb.gameObject)) {
					other.Bounds (Vector3.zero, out min, out max);
					if (a.x < max.x && b.x > min.x && a.y < max.y && b.y > min.y && a.z < max.z && b.z > min.z)
						return true;
				}
			}
			return false;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public DepthTextureMode depthTextureMode;

		public static Camera main {
			get { return Engine.Objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => !(c is null) && c.enabled); }
		}

		float Tan { get { return MathF.Tan (fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>Perspective, looking along the transform's forward axis.</summary>
		public Ray ScreenPointToRay (Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 d = new Vector3 ((2 * p.x / Screen.width - 1) * Tan * aspect, (2 * p.y / Screen.height - 1) * Tan, 1);
			return new Ray (transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 v = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3 ((v.x / v.z / (Tan * aspect) + 1) * Screen.width / 2, (v.y / v.z / Tan + 1) * Screen.height / 2, v.z);
		}
	}

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.Soft;
	}

	public class Animator : Behaviour
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();

		public Material[] materials { get { return new[] { material }; } set { material = value [0]; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool copied;

		/// <summary>The first read makes a copy of the shared mesh and keeps it as this filter's own.</summary>
		public Mesh mesh {
			get {
				if (!copied) {
					sharedMesh = (Mesh)sharedMesh.Copy ();
					copied = true;
				}
				return sharedMesh;
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Nothing of it is called; WaitForLifeAnimator only names the namespace.</summary>
	public interface ILocalUser
	{
	}
}
