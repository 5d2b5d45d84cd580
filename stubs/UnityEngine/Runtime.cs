// Stand-in for the Unity engine: screen, time, input, saved preferences, immediate-mode GUI and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen
	{
		/// <summary>
		/// Always 1280 by 720, unlike Unity, which reports the device's screen.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 1/60 s per frame; targetFrameRate changes nothing here.
		/// </summary>
		public static float deltaTime { get { return 1 / 60f; } }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time; } }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { A, D, E, F, K, O, P, T, Space }

	public static class Input
	{
		internal static bool mouse, mouseDown;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		// y from the bottom of the screen
		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// Buttons 1 and 2 are never held here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}

	// the pass that OnGUI is called for: the frame's input events, then the drawing
	public enum EventType { Layout, Repaint }

	public class Event
	{
		public static Event current = new Event();

		public EventType type;
	}

	// kept in a plain key=value file that the host names, else in memory only
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int i = line.IndexOf('=');
					if (i > 0)
						values[line.Substring(0, i)] = line.Substring(i + 1);
				}
		}

		/// <summary>
		/// Each set writes the file at once; Unity keeps changes until PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, string value)
		{
			values[key] = value;
			Save();
		}

		static void Save()
		{
			if (file == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			string s;
			return values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			string s;
			return values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

	public class GUIContent
	{
		internal string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;

		// a character is half as wide as the font is high
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * fontSize * 0.5f, fontSize); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	// what an OnGUI pass draws is kept, each label's text and each named texture with its rect
	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current = defaultSkin;

		public static Color color = Color.white;

		// null means the default skin
		public static GUISkin skin
		{
			get { return current; }
			set { current = value ?? defaultSkin; }
		}

		public static void Label(Rect position, string text)
		{
			if (!string.IsNullOrEmpty(text))
				Player.drawn.Add(new KeyValuePair<string, Rect>(text, position));
		}

		public static void DrawTexture(Rect position, Texture2D image)
		{
			if (image != null && !string.IsNullOrEmpty(image.name))
				Player.drawn.Add(new KeyValuePair<string, Rect>("[" + image.name + "]", position));
		}
	}
}
