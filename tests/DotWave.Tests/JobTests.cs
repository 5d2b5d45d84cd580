/*
 * Each test resets the game with Start and drives it with text commands through Play. It then
 * checks the labels and named textures the last GUI pass recorded (Shows), the console log (Said),
 * and fields of the game's managers. Calling Start again in the same test restores the recorded
 * statics, so the same seed gives the same run. A file made by Prefs is not reset by Start, which
 * is how best times and unlocks are carried from one Start to the next.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test a job, played through the example's scene and commands.
public class JobTests : Game
{
	[Fact]
	public void StartShowsTheMenuWithTheIntroVoiceAndLogsIn()
	{
		Start();
		Assert.True(Shows(".Wave") && Shows("Play") && Shows("[voiceOn]") && Shows("[musicOn]"));
		Assert.True(Said("sound: audioDotWave") && Said("GG.Login()"));
		// With no bonus songs unlocked, the menu music must be one of the first ten clips in
		// audioBGM, index 0 to 9 inclusive.
		int track = System.Array.IndexOf(Get<ThatSoundManager>().audioBGM, Get<ThatSoundManager>().audioSourceCurrent.clip);
		Assert.InRange(track, 0, 9);
	}

	[Fact]
	public void MenuIconsTurnVoicesAndMusicOffAndOn()
	{
		Start();
		Play("tap voiceOn");
		Assert.True(Shows("[voiceOff]") && !ThatDataManager.EnableVoice);
		Play("tap Play", "wait 0.5");
		// With voice off, entering the mode screen logs no mode announcement.
		Assert.False(Said("sound: audioMode"));
		Play("tap <<< Menu", "wait 0.5", "tap voiceOff", "tap musicOn");
		Assert.True(Shows("[voiceOn]") && Shows("[musicOff]") && !ThatDataManager.EnableMusic);
		StartRun();
		Play("wait 0.5");
		// Music was turned off, so the current source plays at volume zero. Voice was turned back
		// on, so the run's start voice is still logged.
		Assert.Equal(0, Get<ThatSoundManager>().audioSourceCurrent.volume);
		Assert.True(Said("sound: audioBegin"));
	}

	[Fact]
	public void CreditsListTheSongsAndTheBonusSongs()
	{
		Start();
		Play("tap .Wave", "wait 0.5");
		Assert.True(Shows(">>> TeknoAxe <<<") && Shows("\"As We Are\"") && Said("sound: audioMusic"));
		// A tap that names no button turns the credits page. After the bonus page the pages come
		// round to the first again.
		Play("tap");
		Assert.True(Shows(">>> TeknoAxe - Bonus <<<") && Shows("\"Groovy Hubris\""));
		Play("tap");
		Assert.True(Shows(">>> TeknoAxe <<<"));
		Play("tap <<< Menu");
		Assert.True(main.InMenu() && Shows("Play"));
	}

	[Fact]
	public void PlayOpensTheModeScreen()
	{
		Start();
		Play("tap Play", "wait 0.5");
		Assert.True(main.InMode() && Shows("Tutorial (*)") && Shows("Random   (**)") && Shows("Rotation (***)") && Shows("<<< Menu"));
	}

	[Fact]
	public void DifficultyScreenStepsThroughLockedAndUnlockedDifficulties()
	{
		Start();
		Play("tap Play", "wait 0.5", "tap Rotation", "wait 0.5");
		Assert.True(Shows("Rotation") && Shows("Hard"));
		// Rotation opens on Hard, and two steps right reach Hardest. Hardest is open on a fresh
		// game and announces itself.
		Play("tap >>>", "tap >>>");
		Assert.True(Shows("Hardest") && !Shows("LOCKED") && Said("sound: audioHardest"));
		Play("tap >>>");
		// Hardestest is locked until Hardest has a best time of at least 30 seconds.
		Assert.True(Shows("Hardestest") && Shows("LOCKED") && Shows("Reach 30 Seconds On Hardest"));
		Play("tap");
		// Tapping on a locked difficulty plays the locked sound and stays on the screen.
		Assert.True(main.InDifficulty() && Said("sound: audioLocked"));
		// From Hardestest, four steps left go 3, 2, 1, 0 and then wrap to OMG, the sixth and last.
		// One step right then wraps back to Hard.
		Play("tap <<<", "tap <<<", "tap <<<", "tap <<<");
		Assert.True(Shows("OMG") && Shows("LOCKED"));
		Play("tap >>>", "tap <<< Style", "wait 0.5");
		Assert.True(main.InMode());
		Play("tap Random", "wait 0.5", "tap");
		Assert.True(main.InGame());
	}

	[Fact]
	public void ARunCountsTimeUntilTheLineHitsAWall()
	{
		Start(5);
		StartRun();
		Play("hold 0.3", "wait 0.5");
		// The 0.8 s of holding and waiting must show as more than 0.7 s on the run timer.
		Assert.True(main.InGame() && main.thatDataManager.currentTime > 0.7f);
		Assert.True(Shows(FormatTimeNow()));
		Die();
		// Die leaves the line where it crashed, and a collision test at that point must find a
		// wall triangle.
		Vector3 crash = Get<ThatLineManager>().GetCurrentPosition();
		TriangleAnimation wall = null;
		Assert.True(main.CheckCollision(crash, ref wall) && wall.IsWall());
	}

	string FormatTimeNow() { return main.thatHudManager.FormatTimeRight(main.thatDataManager.currentTime); }

	[Fact]
	public void RotationModeTurnsTheCameraFromTheStartAndRandomModeDoesNot()
	{
		Start(4);
		StartRun("Rotation");
		Play("wait 0.5");
		Assert.True(main.InGame() && Said("sound: audioSpin"));
		// Compared to two decimal places, the camera is already turned in Rotation mode. In Random
		// mode it stays at zero to four places.
		Assert.NotEqual(0, main.mainCameraGO.transform.rotation.z, 2);
		Start(4);
		StartRun("Random");
		Play("wait 0.5");
		Assert.True(main.InGame() && !Said("sound: audioSpin"));
		Assert.Equal(0, main.mainCameraGO.transform.rotation.z, 4);
	}

	[Fact]
	public void TutorialAsksToHoldAndReleaseThenToAvoid()
	{
		Start();
		Play("tap Play", "wait 0.5", "tap Tutorial", "wait 0.2");
		Assert.True(Shows("Hold!") && Shows("[arrowUp]"));
		// A 0.6 s hold carries the line to the top, which moves the prompt on to release.
		Play("hold 0.6");
		Assert.True(Shows("Release!") && Shows("[arrowDown]"));
		Play("wait 0.8");
		Assert.True(Shows("Hold!"));
		Play("hold 0.6", "wait 0.8");
		// After two climbs and falls the tutorial shows Avoid! with the timer still at zero. About
		// two seconds later it ends and the timer runs.
		Assert.True(Shows("Avoid!") && main.thatDataManager.currentTime == 0);
		Play("wait 2.1");
		Assert.True(!Shows("Avoid!") && !ThatDataManager.IsTutorial && main.thatDataManager.currentTime > 0);
	}

	[Fact]
	public void DeathScreenKeepsTheBestSendsTheScoreAndStartsAgain()
	{
		// This seeds a best of 0.5 s for the first Random difficulty, so the run beats it. The
		// death screen shows the old best as 0:50.
		string prefs = Prefs("RAND-1=0.5\n");
		Start(5, prefs);
		StartRun();
		Die();
		float time = main.thatDataManager.currentTime;
		Assert.True(Shows("Best: 0:50") && Shows("New: " + main.thatHudManager.FormatTimeLeft(time) + FormatTimeNow()) && Shows("<Random><Hard>"));
		Assert.True(Said("sound: audioHighscore") && Said("GG.SubmitScore(LEADERBOARD_ID_01, " + time + ")") && Said("sound: audioGG"));
		// The new best is written at once, in the same round-trip float format that SetFloat uses.
		Assert.Contains("RAND-1=" + time.ToString("R", System.Globalization.CultureInfo.InvariantCulture), File.ReadAllText(prefs));
		// A hold on the death screen starts the next run, and the second death brings the
		// interstitial.
		Play("hold 0.1");
		Assert.True(main.InGame());
		Die();
		Assert.True(Said("AdmobAd: interstitial shown"));
		Play("tap <<< Menu", "wait 0.5");
		Assert.True(main.InMenu() && Shows("Play"));
	}

	[Fact]
	public void BestTimesAndUnlocksSurviveARestartUntilPokeClearsThem()
	{
		// A best of 31 s on the third Random difficulty is over the 30 s needed to unlock the
		// fourth.
		string prefs = Prefs("RAND-3=31\n");
		Start(5, prefs);
		StartRun();
		Die();
		float best = main.thatDataManager.currentTime;
		Start(6, prefs);
		Play("tap Play", "wait 0.5", "tap Random", "wait 0.5");
		Assert.Equal(best, main.thatDataManager.bestTime);
		// Three steps left from Hard go 0, 5, 4, 3, landing on Hardestest, which the seeded best
		// keeps open.
		Play("tap <<<", "tap <<<", "tap <<<");
		Assert.True(Shows("Hardestest") && !Shows("LOCKED"));
		// Typing POKE on the menu empties the prefs file, so the next Start finds the difficulty
		// locked again and no best time.
		Play("tap <<< Style", "wait 0.5", "tap <<< Menu", "wait 0.5", "key P O K E");
		Assert.Equal("", File.ReadAllText(prefs).Trim());
		Start(6, prefs);
		Play("tap Play", "wait 0.5", "tap Random", "wait 0.5", "tap <<<", "tap <<<", "tap <<<");
		Assert.True(Shows("LOCKED") && main.thatDataManager.bestTime == 0);
	}

	[Fact]
	public void KeysChangeColoursHideTheTimerAndTakeAndGiveHearts()
	{
		Start();
		// Space then D, pressed on the menu, stops the run timer from being drawn.
		Play("key Space D");
		StartRun();
		Play("wait 0.5");
		Assert.False(Shows(FormatTimeNow()));
		Color before = main.thatTriangleManager.topColorTarget;
		Play("key T");
		Assert.NotEqual(before, main.thatTriangleManager.topColorTarget);
		Start();
		// Three steps right from Hard reach the locked Hardestest. Space F there gives hearts, and
		// Space D takes every one of them away.
		Play("tap Play", "wait 0.5", "tap Random", "wait 0.5", "tap >>>", "tap >>>", "tap >>>", "key Space F");
		Assert.True(main.InDifficulty() && IAP.Instance().GetHeartCount() > 0);
		Play("key Space D");
		Assert.Equal(0, IAP.Instance().GetHeartCount());
	}
}
