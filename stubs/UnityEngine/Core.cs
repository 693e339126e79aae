// Stand-in for the Unity engine, not Unity: objects, components, the transform hierarchy and the
// frame loop, with only the members the game's scripts call. The host (example/, tests/) drives
// it through the Engine class at the end of this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive (Object o)
		{
			return !(o is null) && !o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public static bool operator == (Object a, Object b)
		{
			return Alive (a) ? ReferenceEquals (a, b) : !Alive (b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			// Gives the bare name in this stub; Unity's ToString adds the type in parentheses
			// after the name.
			return name;
		}

		internal Object Copy ()
		{
			return (Object)MemberwiseClone ();
		}

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be copied here, since the cast throws for a component, while
			// Unity also copies a component's whole object and returns the copy's component.
			return ((GameObject)original).Clone (null);
		}

		public static void DontDestroyOnLoad (Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static void DestroyImmediate (Object o)
		{
			Component c = o as Component;
			if (c != null) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				return;
			}
			GameObject go = (GameObject)o;
			foreach (Transform child in go.transform)
				DestroyImmediate (child.gameObject);
			go.transform.parent = null;
			foreach (Component k in go.components)
				k.destroyed = true;
			go.destroyed = true;
			GameObject.all.Remove (go);
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			Component[] found = GameObject.all.Where (g => g.activeInHierarchy)
				.SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
			Array result = Array.CreateInstance (type, found.Length);
			Array.Copy (found, result, found.Length);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool keep;
		bool active = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			// Awake waits for the next Engine.Frame in this stub, unlike Unity, which calls Awake
			// inside AddComponent on an active object.
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only sets the flag in this stub; no OnEnable or OnDisable is called, as Unity would
			// call them.
			active = value;
		}

		public void SendMessage (string method)
		{
			// A method that no component has is skipped silently here, whereas Unity's default
			// SendMessage logs an error for a missing receiver.
			foreach (Component c in components.ToArray ())
				Engine.Call (c, method, null, false);
		}

		public void SendMessage (string method, object value)
		{
			foreach (Component c in components.ToArray ())
				Engine.Call (c, method, value, true);
		}

		/// <summary>Finds an active object by name, or by a path of names such as "A/B".</summary>
		public static GameObject Find (string name)
		{
			string[] path = name.Split ('/');
			IEnumerable<Transform> level = all.Where (g => g.transform.parent is null).Select (g => g.transform);
			if (path.Length == 1)
				level = all.Select (g => g.transform);
			GameObject found = null;
			foreach (string part in path) {
				found = level.Select (t => t.gameObject).FirstOrDefault (g => g.name == part && g.activeInHierarchy);
				if (found is null)
					return null;
				level = found.transform.children;
			}
			return found;
		}

		internal GameObject Clone (Transform parent)
		{
			GameObject copy = new GameObject (name);
			copy.layer = layer;
			copy.active = active;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where (c => !(c is Transform))) {
				Component k = (Component)c.Copy ();
				k.gameObject = copy;
				if (k is MonoBehaviour)
					((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
				copy.components.Add (k);
			}
			foreach (Transform child in transform)
				child.gameObject.Clone (copy.transform);
			copy.transform.parent = parent;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public Renderer renderer { get { return gameObject.renderer; } }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string method, float delay)
		{
			InvokeRepeating (method, delay, -1);
		}

		public void InvokeRepeating (string method, float delay, float rate)
		{
			Engine.invokes.Add (new Engine.Invocation { target = this, method = method, due = Time.time + delay, rate = rate });
		}

		public void CancelInvoke ()
		{
			Engine.invokes.RemoveAll (i => i.target == this);
		}

		public void CancelInvoke (string method)
		{
			Engine.invokes.RemoveAll (i => i.target == this && i.method == method);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return _parent is null ? localPosition : _parent.TransformPoint (localPosition); }
			set { localPosition = _parent is null ? value : _parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return _parent is null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent is null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (!(_parent is null))
					_parent.children.Remove (this);
				_parent = value;
				if (!(value is null))
					value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return _parent is null ? this : _parent.root; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, p);
			return _parent is null ? local : _parent.TransformPoint (local);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (!(_parent is null))
				p = _parent.InverseTransformPoint (p);
			p = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	/// <summary>The host's side: runs frames, builds scenes through Application.LoadLevel, resets.</summary>
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		internal static List<Invocation> invokes = new List<Invocation> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Every object of the scene, active or not.</summary>
		public static GameObject[] Objects { get { return GameObject.all.ToArray (); } }

		/// <summary>Takes an object out of the scene, so that it serves as a prefab for Instantiate.</summary>
		public static void MakePrefab (GameObject go)
		{
			GameObject.all.Remove (go);
		}

		/// <summary>Drops the scene and builds scene n at once (Application.LoadLevel waits for the frame's end).</summary>
		public static void Load (int n)
		{
			Application.LoadLevel (n);
			Application.Load ();
		}

		/// <summary>Back to a new process: no objects, no saved prefs, time and input at zero.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in Objects)
				Object.DestroyImmediate (go);
			invokes.Clear ();
			PlayerPrefs.DeleteAll ();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.SetPointer (0, 0, false);
			Input.EndFrame ();
			Application.loadedLevel = 0;
		}

		/// <summary>One frame of the given seconds: Awake, Start, FixedUpdate, physics, Update, Invokes, LateUpdate, OnGUI.</summary>
		public static void Frame (float seconds = 0.02f)
		{
			Time.unscaledDeltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.awoken && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					Call (b, "Awake", null, false);
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call (b, "Start", null, false);
				}
			}
			if (Time.timeScale > 0) {
				Each ("FixedUpdate");
				Physics.Step (Time.deltaTime);
			}
			Each ("Update");
			foreach (Invocation i in invokes.ToArray ()) {
				if (i.due > Time.time || !invokes.Contains (i) || i.target.destroyed || !i.target.gameObject.activeInHierarchy)
					continue;
				if (i.rate < 0)
					invokes.Remove (i);
				else
					i.due += i.rate;
				Call (i.target, i.method, null, false);
			}
			Each ("LateUpdate");
			Each ("OnGUI");
			Input.EndFrame ();
			if (Application.pending >= 0)
				Application.Load ();
		}

		static MonoBehaviour[] Behaviours ()
		{
			return GameObject.all.ToArray ().SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray ();
		}

		static void Each (string method)
		{
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Call (b, method, null, false);
			}
		}

		/// <summary>Calls a method of any access by name; an exception is printed and the caller goes on.</summary>
		internal static void Call (object target, string method, object value, bool hasValue)
		{
			Type type = target.GetType ();
			MethodInfo m;
			if (!methods.TryGetValue ((type, method), out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length <= 1);
				methods [(type, method)] = m;
			}
			if (m == null)
				return;
			try {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}
	}
}
