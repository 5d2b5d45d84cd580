// Plays Dot Wave headless: reads commands from standard input, one a line, and prints the screen after each.
//   wait S        run S seconds of frames
//   tap [NAME]    press the mouse for one frame on what the last frame drew as NAME (label text or texture name), else the screen's centre
//   hold S        hold the mouse at the screen's centre for S seconds
//   key K... [S]  hold the keys for one frame (or S seconds), let go of the last one a frame before the others
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Read once, when the class is first used, so a later change of screen size does not move it.
	/// </summary>
	static readonly Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

	public static void Main()
	{
		Player.UsePrefsFile("playerprefs.txt");
		Scene.Load();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A blank or all-space line splits into no words, and Command would fail on words[0],
			// so it is skipped without an echo or a screen print.
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			Command(line);
			PrintScreen();
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any machine locale.
	/// </summary>
	static bool Seconds(string s, out float seconds) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds); }

	// false where the command was not understood or NAME is not on screen
	public static bool Command(string line)
	{
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		float seconds;
		switch (words[0])
		{
			case "wait":
				if (words.Length < 2 || !Seconds(words[1], out seconds))
					break;
				// The mouse is let go first so that a hold given earlier does not carry on through
				// the wait.
				Player.SetInput(false, centre);
				Player.Run(seconds);
				return true;
			case "hold":
				if (words.Length < 2 || !Seconds(words[1], out seconds))
					break;
				Player.SetInput(true, centre);
				Player.Run(seconds);
				return true;
			case "tap":
				Vector3 at = centre;
				if (words.Length > 1)
				{
					string name = string.Join(" ", words, 1, words.Length - 1);
					// An exact label, or the name in square brackets, wins over a prefix match.
					// List.Find returns a pair with a null Key when nothing matches.
					KeyValuePair<string, Rect> found = Player.drawn.Find(d => d.Key == name || d.Key == "[" + name + "]");
					if (found.Key == null)
						found = Player.drawn.Find(d => d.Key.StartsWith(name));
					if (found.Key == null)
					{
						Console.WriteLine(name + " is not on screen");
						return false;
					}
					Rect r = found.Value;
					// The drawn rects count y down from the top and the input counts up from the
					// bottom. A rect at y 100 with height 40 on an 800-high screen gives 800 - 120
					// = 680.
					at = new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2), 0);
				}
				// Down for one frame and up for the next, so the game sees both the press and the
				// release.
				Player.SetInput(true, at);
				Player.Frame();
				Player.SetInput(false, at);
				Player.Frame();
				return true;
			case "key":
				List<KeyCode> keys = new List<KeyCode>();
				seconds = 0;
				for (int i = 1; i < words.Length; i++)
				{
					KeyCode key;
					// Only the last word may be a duration. Words starting with a digit are
					// refused as keys, because Enum.TryParse would take "5" as a raw KeyCode.
					if (i == words.Length - 1 && Seconds(words[i], out seconds))
						continue;
					if (!char.IsDigit(words[i][0]) && Enum.TryParse(words[i], true, out key))
						keys.Add(key);
					else
					{
						Console.WriteLine("no key " + words[i]);
						return false;
					}
				}
				if (keys.Count == 0)
					break;
				Player.SetInput(false, centre, keys.ToArray());
				// With no duration given, the keys are held for one frame at 60 fps.
				Player.Run(seconds > 0 ? seconds : 1 / 60f);
				keys.RemoveAt(keys.Count - 1);
				Player.SetInput(false, centre, keys.ToArray());
				Player.Frame();
				Player.SetInput(false, centre);
				Player.Frame();
				return true;
		}
		Console.WriteLine("commands: wait S, tap [NAME], hold S, key K... [S]");
		return false;
	}

	static void PrintScreen()
	{
		Console.WriteLine("-- screen --");
		foreach (KeyValuePair<string, Rect> d in Player.drawn)
			Console.WriteLine(d.Key);
	}
}
