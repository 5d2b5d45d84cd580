using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the example starts it: a cleared scene, the game's statics as a new process has them, the example's scene.
public abstract class Game
{
	protected ThatMainGame main;
	protected StringWriter output = new StringWriter();

	/// <summary>
	/// Taken once, on the first Start, and written back on every Start so each test sees the
	/// statics as they were then. Reference values come back as the same objects, so changes inside
	/// them stay.
	/// </summary>
	static Dictionary<FieldInfo, object> statics;

	protected ThatMainGame Start(int seed = 1, string prefsFile = null)
	{
		Player.Clear();
		if (statics == null)
		{
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(ThatMainGame).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
						statics[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> s in statics)
			s.Key.SetValue(null, s.Value);
		UnityEngine.Random.seed = seed;
		if (prefsFile != null)
			Player.UsePrefsFile(prefsFile);
		// Cleared so Said and Count see only this Start's output; one test starts twice.
		output.GetStringBuilder().Clear();
		Console.SetOut(output);
		main = Scene.Load();
		Play("wait 1");
		return main;
	}

	protected void Play(params string[] commands)
	{
		foreach (string c in commands)
			Assert.True(Program.Command(c), c);
	}

	protected bool Shows(string text) { return Player.drawn.Exists(d => d.Key == text); }

	protected bool Said(string text) { return output.ToString().Contains(text); }

	protected int Count(string text) { return output.ToString().Split(text).Length - 1; }

	// from the menu to a run of the first difficulty of a mode
	protected void StartRun(string mode = "Random")
	{
		Play("tap Play", "wait 0.5", "tap " + mode, "wait 0.5", "tap");
	}

	// no input until the line hits a wall, then on to the death screen
	protected void Die()
	{
		// At most 300 waits of 0.1, so a line alive after 30 seconds fails.
		for (int i = 0; i < 300 && main.PlayerIsAlive(); i++)
			Play("wait 0.1");
		Assert.False(main.PlayerIsAlive());
		Play("wait 1.5");
	}

	protected string Prefs(string text)
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, text);
		return path;
	}

	protected T Get<T>() where T : Component { return main.GetComponent<T>(); }
}
