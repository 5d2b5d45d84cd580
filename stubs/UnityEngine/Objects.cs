// Stand-in for the Unity engine: game objects, components and behaviours. Nothing is drawn and no sound is made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		/// <summary>
		/// A delay of zero removes the object at once, unlike Unity, which waits until the end of
		/// the frame.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
				Player.Destroy(obj, t);
		}

		/// <summary>
		/// Only a GameObject can be cloned, and the copy keeps the original's name, while Unity
		/// clones any Object and adds "(Clone)" to the name.
		/// </summary>
		public static Object Instantiate(Object original) { return ((GameObject)original).Clone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, destroyed;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T), null); }

		// Awake runs at once, after a copy's fields are filled
		internal Component Add(Type type, Component source)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (source != null)
				c.CopyFrom(source);
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				Player.behaviours.Add(b);
				// Awake runs even on an inactive object, unlike Unity, which waits for activation.
				b.Send("Awake");
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public void SetActive(bool value) { active = value; }

		public static GameObject Find(string name)
		{
			return Player.objects.Find(go => go.active && go.name == name);
		}

		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.transform.CopyFrom(transform);
			foreach (Component c in components)
				if (c != transform)
					copy.Add(c.GetType(), c);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// as Unity's Instantiate does: what is serialized (the public fields) is copied
		internal virtual void CopyFrom(Component source)
		{
			// Private serialized fields are not copied, and references to the original's own
			// objects stay on the original, where Unity points them at the clone's.
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				f.SetValue(this, f.GetValue(source));
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.position = position;
				m.rotation = rotation;
				m.scale = localScale;
				return m;
			}
		}

		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started, destroyed;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal bool isActive { get { return !destroyed && gameObject.active && !gameObject.destroyed; } }

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			return m;
		}

		internal object Send(string message)
		{
			MethodInfo m = Method(GetType(), message);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				// The exception leaves the frame, while Unity logs it and goes on to the other
				// scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public void StartCoroutine(string methodName) { Player.StartCoroutine(this, (IEnumerator)Send(methodName)); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		internal Vector3[] verts = new Vector3[0];
		internal int[] triangles = new int[0];
		internal Color[] cols = new Color[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}

		public Color[] colors { set { cols = (Color[])value.Clone(); } }

		public void SetTriangles(int[] indices, int submesh) { triangles = (int[])indices.Clone(); }

		public void Clear()
		{
			verts = new Vector3[0];
			triangles = new int[0];
			cols = new Color[0];
		}

		// nothing to optimize in a mesh that is never drawn
		public void Optimize() { }

		// each instance's mesh placed by its matrix, one after the other
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			List<Color> c = new List<Color>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
					continue;
				foreach (int i in ci.mesh.triangles)
					t.Add(i + v.Count);
				foreach (Vector3 p in ci.mesh.verts)
					v.Add(ci.transform.MultiplyPoint3x4(p));
				for (int i = 0; i < ci.mesh.verts.Length; i++)
					c.Add(i < ci.mesh.cols.Length ? ci.mesh.cols[i] : Color.white);
			}
			verts = v.ToArray();
			triangles = t.ToArray();
			cols = c.ToArray();
		}

		internal Mesh Copy() { return (Mesh)MemberwiseClone(); }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool own;

		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; own = false; }
		}

		// the first use of mesh gives this filter its own copy of a shared mesh
		public Mesh mesh
		{
			get
			{
				if (shared != null && !own)
				{
					shared = shared.Copy();
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}

		internal override void CopyFrom(Component source) { shared = ((MeshFilter)source).shared; }
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		Material made;

		public Material material
		{
			get { return made ?? (made = new Material()); }
			set { made = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public static class Physics
	{
		// the ray against the triangles of each active mesh collider; the nearest hit
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			// Triangles hit from behind count too, and only collider is filled in, unlike Unity,
			// which by default misses back faces and also gives point and distance.
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Player.objects)
			{
				if (!go.active)
					continue;
				foreach (Component c in go.components)
				{
					MeshCollider col = c as MeshCollider;
					if (col == null || col.sharedMesh == null)
						continue;
					Matrix4x4 m = go.transform.localToWorldMatrix;
					Mesh mesh = col.sharedMesh;
					for (int i = 0; i + 2 < mesh.triangles.Length; i += 3)
					{
						float d;
						if (Hit(ray, m.MultiplyPoint3x4(mesh.verts[mesh.triangles[i]]), m.MultiplyPoint3x4(mesh.verts[mesh.triangles[i + 1]]),
							m.MultiplyPoint3x4(mesh.verts[mesh.triangles[i + 2]]), out d) && d < nearest)
						{
							nearest = d;
							hit.collider = col;
						}
					}
				}
			}
			return hit.collider != null;
		}

		static bool Hit(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance)
		{
			distance = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (det > -1e-8f && det < 1e-8f)
				return false;
			Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
			float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det;
			if (u < 0 || v < 0 || u + v > 1)
				return false;
			distance = Vector3.Dot(e2, q) / det;
			return distance >= 0;
		}
	}

	// a perspective camera looking along its transform's forward axis
	public class Camera : Component
	{
		public Color backgroundColor;
		public float fieldOfView = 60;

		Vector2 Extent()
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(t * Screen.width / Screen.height, t);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.rotation.Inverse() * (p - transform.position);
			Vector2 e = Extent();
			return new Vector3((l.x / (l.z * e.x) + 1) * 0.5f * Screen.width, (l.y / (l.z * e.y) + 1) * 0.5f * Screen.height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector2 e = Extent();
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * e.x, (p.y / Screen.height * 2 - 1) * e.y, 1);
			// The ray starts at the camera's position, where Unity's starts on the near plane.
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public enum TextureFormat { ARGB32 }

	// placeholder art: a texture is known by its name
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

		public void SetPixel(int x, int y, Color color) { }

		public void Apply() { }
	}

	// placeholder sound: a clip is a name and a length
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	// the speaker: Play prints the clip's name; a playing source's time runs on with the frames
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			Debug.Log("sound: " + clip.name);
		}

		public void Stop()
		{
			playing = false;
			time = 0;
		}

		public void Pause() { playing = false; }

		internal void Run(float deltaTime)
		{
			if (!playing)
				return;
			// Time grows by the frame's time whatever the pitch, unlike Unity, where a higher
			// pitch runs through the clip faster.
			time += deltaTime;
			if (time >= clip.length)
				Stop();
		}
	}
}
