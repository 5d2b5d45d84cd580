// Stand-in for the Unity engine: the player's part, which the host (example/, tests) drives one frame at a time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		// what the last frame's OnGUI drew, in order: label texts and "[name]" of named textures, rects with y from the top
		public static readonly List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float due;
			public int frame;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static bool mouse;
		static Vector3 mousePosition;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static int frame;

		// PlayerPrefs are read from and kept in this file
		public static void UsePrefsFile(string path) { PlayerPrefs.Load(path); }

		// the input for the next frames: mouse button 0, the mouse's position (y from the bottom) and the keys held
		public static void SetInput(bool mouseHeld, Vector3 position, params KeyCode[] heldKeys)
		{
			mouse = mouseHeld;
			mousePosition = position;
			keys.Clear();
			keys.UnionWith(heldKeys);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)System.Math.Round(seconds * 60); i > 0; i--)
				Frame();
		}

		// one frame in Unity's order
		public static void Frame()
		{
			frame++;
			Input.mouseDown = mouse && !Input.mouse;
			Input.mouse = mouse;
			Input.mousePosition = mousePosition;
			Input.down = new HashSet<KeyCode>(keys);
			Input.down.ExceptWith(Input.held);
			Input.up = new HashSet<KeyCode>(Input.held);
			Input.up.ExceptWith(keys);
			Input.held = new HashSet<KeyCode>(keys);

			// the frame's input events reach OnGUI before Update
			OnGUI(EventType.Layout);

			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.isActive)
					{
						b.started = more = true;
						b.Send("Start");
					}
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActive)
					b.Send("Update");

			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner.isActive)
					routines.Remove(r);
				else if (r.frame < frame && Time.time >= r.due - 1e-4f)
					Step(r);
			}
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Time.time >= d.Value - 1e-4f)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			foreach (GameObject go in objects)
				if (go.active)
					foreach (Component c in go.components)
						if (c is AudioSource)
							((AudioSource)c).Run(Time.deltaTime);

			drawn.Clear();
			OnGUI(EventType.Repaint);
			behaviours.RemoveAll(b => b.destroyed || b.gameObject.destroyed);
			Time.time += Time.deltaTime;
		}

		static void OnGUI(EventType type)
		{
			Event.current.type = type;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActive)
					b.Send("OnGUI");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.steps = steps;
			routines.Add(r);
			Step(r);
		}

		// runs to the next yield; a WaitForSeconds sets when it goes on, anything else the next frame
		static void Step(Routine r)
		{
			r.frame = frame;
			if (!r.steps.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.due = Time.time + (wait != null ? wait.seconds : 0);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (t > 0)
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else
				DestroyNow(obj);
		}

		/// <summary>
		/// Neither OnDisable nor OnDestroy is sent, unlike Unity.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component c = (Component)obj;
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour)
				((MonoBehaviour)c).destroyed = true;
		}

		// an empty scene, no input, no time passed, preferences in memory only
		public static void Clear()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroys.Clear();
			drawn.Clear();
			SetInput(false, Vector3.zero);
			Input.mouse = Input.mouseDown = false;
			Input.held.Clear();
			Time.time = 0;
			frame = 0;
			GUI.color = Color.white;
			GUI.skin = null;
			GUI.skin.label = new GUIStyle();
			PlayerPrefs.file = null;
			PlayerPrefs.values.Clear();
		}
	}
}
