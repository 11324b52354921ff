// Stand-in for the Unity engine: objects, components and the scene hierarchy, with only what the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's objects, components and scene hierarchy, with the scene roots and running
	/// coroutines held by SceneManager.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// a destroyed object compares equal to null, as in Unity
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		// a deep copy of a GameObject; fields that point inside the copied hierarchy point at the copy
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<object, object>();
			var copy = Copy((GameObject)(object)original, map);
			copy.name += "(Clone)";
			foreach (var c in map.Values.OfType<Component>().ToList())
				for (var t = c.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			return (T)(object)copy;
		}

		static GameObject Copy(GameObject g, Dictionary<object, object> map)
		{
			var c = new GameObject(g.name) { tag = g.tag, active = g.active };
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.rotation = g.transform.rotation;
			foreach (var k in g.components.Skip(1)) // the first is the transform, made with the object
			{
				var n = (Component)k.MemberwiseClone();
				c.components.Add(n);
				map[k] = n;
			}
			foreach (var t in g.transform.children)
				Copy(t.gameObject, map).transform.parent = c.transform;
			return c;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is IList list && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list)
					n.Add(Remap(e, map));
				return n;
			}
			return v != null && map.TryGetValue(v, out var m) ? m : v;
		}

		/// <summary>
		/// This takes effect at once and accepts only a GameObject, so a component throws a cast
		/// error; Unity defers destruction to the end of the frame and can remove a single
		/// component.
		/// </summary>
		public static void Destroy(Object obj) => ((GameObject)obj).Kill();

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Component => SceneManager.Active(SceneManager.roots).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, kept;
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			SceneManager.roots.Add(transform);
		}

		public bool activeSelf => active;

		internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable message is sent.
		/// </summary>
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType))
					AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() where T : Component => SceneManager.Active(new List<Transform> { transform }).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => SceneManager.Active(SceneManager.roots).Where(g => g.tag == tag).ToArray();

		public void SendMessage(string methodName, params object[] args)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				SceneManager.Call(b, methodName, args);
		}

		internal void Kill()
		{
			transform.parent = null;
			SceneManager.roots.Remove(transform);
			Mark();
		}

		void Mark()
		{
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(t => t.gameObject.Mark());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// runs to its first yield at once, then one step a frame
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				SceneManager.routines.Add(routine);
		}
	}

	// world position is the parent's plus the local one; rotation does not pass to children
	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent is null ? value : value - _parent.position;
		}

		public Transform parent
		{
			get => _parent;
			set
			{
				(_parent?.children ?? SceneManager.roots).Remove(this);
				(value?.children ?? SceneManager.roots).Add(this);
				_parent = value;
			}
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public Vector3 right => rotation * new Vector3(1, 0, 0);

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void Translate(Vector3 translation) => position += rotation * translation;

		public Matrix4x4 localToWorldMatrix => new Matrix4x4 { m = System.Numerics.Matrix4x4.CreateFromQuaternion(rotation.q) * System.Numerics.Matrix4x4.CreateTranslation(position.n) };
	}
}
