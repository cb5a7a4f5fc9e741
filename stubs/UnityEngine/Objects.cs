// Engine stand-in (not Unity): objects, components and scripts, as the scripts in src/ use them.
// Host.cs runs their messages; nothing here draws or simulates physics.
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
		public string name;

		// A destroyed object equals null and converts to false, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => this == o as Object;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o)
		{
			// Takes effect at once here; Unity waits until the end of the current frame.
			o.destroyed = true;
			if (o is GameObject g)
			{
				Host.objects.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform t in g.transform.children.ToArray()) Destroy(t.gameObject);
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
		}

		/// <summary>
		/// Only this object is flagged here; Load still destroys its unflagged children, which
		/// Unity would keep with the root.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).kept = true;

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) =>
			Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only sets the flag here; Unity also sends OnEnable or OnDisable at once.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		// Scripts are made through their non-public constructor too (AdsControl has a protected one).
		public T AddComponent<T>() where T : Component
		{
			// Awake is not sent here until the next Host.Load or Host.Frame, while Unity sends it
			// during AddComponent on an active object.
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// This object's and its active children's.
		public T[] GetComponentsInChildren<T>() => components.OfType<T>()
			.Concat(transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles => rotation.eulerAngles;

		public Transform parent
		{
			get => _parent;
			set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal int guiDepth;

		// Runs to the first yield at once; the host resumes it each frame.
		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { owner = this, body = routine };
			if (r.Step()) Host.routines.Add(r);
		}

		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType()
			.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		float until;

		// False once it has ended, or its object is gone or inactive. WaitForSeconds counts scaled time.
		internal bool Step()
		{
			if (!owner || !owner.gameObject.activeInHierarchy) return false;
			if (Time.time < until - 1e-4f) return true;
			if (!body.MoveNext()) return false;
			until = Time.time + (body.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}
	}
}
