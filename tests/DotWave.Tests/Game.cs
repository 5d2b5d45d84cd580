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

	protected T Get<T>() where T : Component { return main.GetComponent<T>(); }
}
