// The host's part: the scene as Unity would load it, with blank placeholder art.
using System.Reflection;
using UnityEngine;

public static class Scene
{
	static AudioClip Clip(string name, float seconds)
	{
		// Creates a silent mono clip at 44100 Hz, so 1 second gives 44100 samples and 30 seconds
		// gives 1,323,000.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static GameObject Drawn(string name)
	{
		// Gets a mesh filter and renderer but no mesh, so it draws nothing until a mesh is
		// assigned.
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	public static ThatMainGame Load()
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		// The camera info refers back to the camera object it sits on.
		mainCamera.AddComponent<ThatCameraInfo>().renderCamera = mainCamera;

		GameObject game = new GameObject("ThatGame");
		ThatMainGame mainGame = game.AddComponent<ThatMainGame>();
		ThatLineManager lineManager = game.AddComponent<ThatLineManager>();
		ThatTriangleManager triangleManager = game.AddComponent<ThatTriangleManager>();
		game.AddComponent<ThatMenuScript>();
		ThatHudManager hud = game.AddComponent<ThatHudManager>();
		game.AddComponent<ThatDataManager>();
		ThatSoundManager sound = game.AddComponent<ThatSoundManager>();
		// The sound manager gets two sources on the same object, one as current and one as next.
		sound.audioSourceCurrent = game.AddComponent<AudioSource>();
		sound.audioSourceNext = game.AddComponent<AudioSource>();

		lineManager.thatLineGO = Drawn("ThatLine");
		lineManager.thatLineHeadGO = Drawn("ThatLineHead");
		Drawn("ThatCombineMesh");
		mainGame.thatTriangleParticle = Drawn("ThatTriangleParticle").AddComponent<ThatTriangleParticle>();
		// The game and the triangle manager share one camera object.
		mainGame.mainCameraGO = triangleManager.mainCameraGO = mainCamera;
		mainGame.colors = new Color[] { new Color(0.6f, 0.9f, 0.8f, 1), new Color(0.9f, 0.7f, 0.5f, 1), new Color(0.7f, 0.7f, 0.95f, 1), new Color(0.95f, 0.6f, 0.7f, 1) };

		// Only fields typed exactly AudioClip match, so the AudioClip[] fields audioGG and
		// audioBGM are filled separately below.
		foreach (FieldInfo f in typeof(ThatSoundManager).GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(sound, Clip(f.Name, 1));
		sound.audioGG = new AudioClip[] { Clip("audioGG0", 1), Clip("audioGG1", 1), Clip("audioGG2", 1) };
		// the songs, named after the credits' titles: the list, then the bonus list
		sound.audioBGM = new AudioClip[20];
		for (int i = 0; i < 20; i++)
		{
			// Titles come from the HUD's private str array for songs 0–9 and str2 for 10–19. Index
			// i % 10 + 1 skips element 0, so song 13 reads str2[4], and each array needs at least
			// 11 entries.
			string[] titles = (string[])typeof(ThatHudManager).GetField(i < 10 ? "str" : "str2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hud);
			sound.audioBGM[i] = Clip(titles[i % 10 + 1].Trim('"'), 30);
		}
		// A public Texture2D field named like logoTexture gets a 1×1 texture named logo.
		foreach (FieldInfo f in typeof(ThatHudManager).GetFields())
			if (f.FieldType == typeof(Texture2D) && f.Name.EndsWith("Texture"))
			{
				Texture2D texture = new Texture2D(1, 1);
				texture.name = f.Name.Substring(0, f.Name.Length - "Texture".Length);
				f.SetValue(hud, texture);
			}
		return mainGame;
	}
}
