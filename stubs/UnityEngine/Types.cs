// Stand-in for the Unity engine: maths, attributes, input types and the built-in components that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's maths, attributes, input types and built-in components, and reports sound
	/// and particles on the console.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal System.Numerics.Vector3 n => new System.Numerics.Vector3(x, y, z);

		internal static Vector3 From(System.Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.n + b.n);

		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.n - b.n);

		public static Vector3 operator -(Vector3 a) => From(-a.n);

		public static Vector3 operator *(Vector3 a, float d) => From(a.n * d);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
		internal System.Numerics.Quaternion q;

		public static Quaternion identity => new Quaternion { q = System.Numerics.Quaternion.Identity };

		// degrees about z, then x, then y
		public static Quaternion Euler(Vector3 euler) => new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * MathF.PI / 180, euler.x * MathF.PI / 180, euler.z * MathF.PI / 180) };

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(System.Numerics.Vector3.Transform(point.n, rotation.q));
	}

	public struct Matrix4x4
	{
		internal System.Numerics.Matrix4x4 m;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type) => this.type = type;
	}

	public enum KeyCode
	{
		Escape
	}

	public enum TouchPhase
	{
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// a box of this size about the object's position
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(Collider other)
		{
			var d = transform.position - other.transform.position;
			var s = size + other.size;
			return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
		}
	}

	// a blank placeholder: a name and a length, no sound
	public class AudioClip : Object
	{
		public float length;
	}

	// stands in for the speaker by printing what it plays
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		float end;

		public bool isPlaying => Time.time < end;

		public void Play()
		{
			end = Time.time + clip.length;
			Console.WriteLine("sound: " + clip.name + " at volume " + volume);
		}
	}

	// fires the animation event that the level set for a trigger, by SendMessage on its object
	public class Animator : Behaviour
	{
		public Dictionary<string, string> events = new Dictionary<string, string>();

		public void SetTrigger(string trigger)
		{
			if (events.TryGetValue(trigger, out var method))
				gameObject.SendMessage(method);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true from here on, whereas in Unity it goes false once the system
			// finishes.
			isPlaying = true;
			Console.WriteLine("particles: " + name);
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		// the vertices, each moved by its instance's transform, and the triangles, joined
		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>();
			var t = new List<int>();
			foreach (var c in combine)
			{
				t.AddRange(c.mesh.triangles.Select(i => i + v.Count));
				v.AddRange(c.mesh.vertices.Select(p => Vector3.From(System.Numerics.Vector3.Transform(p.n, c.transform.m))));
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		/// <summary>
		/// Unity's mesh property gives the filter its own copy while sharedMesh gives the shared
		/// asset; here both are one object.
		/// </summary>
		public Mesh sharedMesh => mesh;
	}

	public class MeshRenderer : Component
	{
	}

	public class TextAsset : Object
	{
		readonly string text;

		public TextAsset(string text) => this.text = text;

		public override string ToString() => text;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		float current;

		public float value
		{
			get => current;
			set
			{
				// Unity clamps the value to the slider's range and fires the event only on a
				// change; this stub does neither.
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => listeners.Add(call);

		public void Invoke(T0 arg0) => listeners.ForEach(l => l(arg0));
	}
}
