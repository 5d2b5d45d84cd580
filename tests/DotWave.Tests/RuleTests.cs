/*
 * Each test checks one manager or helper directly and sets the game's statics by hand where
 * driving the real input would be slow or imprecise. Results are asserted with concrete numbers.
 * Any test that calls Start gets a fresh copy of those statics, so setting them by hand does not
 * leak into the next test. The formatting and wrapping checks need no scene at all.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on, related cases grouped.
public class RuleTests : Game
{
	[Fact]
	public void DataManagerUnlocksWrapsKeepsTheLargerBestAndRecordsPurchases()
	{
		// ROTA-3 at 30 s opens the fourth Rotation difficulty. ROTA-4 at 29.9 s is the best time
		// that is already stored for it.
		Start(1, Prefs("ROTA-3=30\nROTA-4=29.9\n"));
		ThatDataManager data = main.thatDataManager;
		data.SetMode(1);
		data.SetDifficulty(0);
		// Stepping down from 0 wraps to 5, whose key is ROTA-6. It is locked because no ROTA-5
		// best is stored.
		data.MinusDifficulty();
		Assert.True(data.currentDifficulty == 5 && data.GetCurrentKey() == "ROTA-6" && !data.isUnlocked);
		data.PlusDifficulty();
		Assert.True(data.currentDifficulty == 0 && data.isUnlocked);
		data.SetDifficulty(3);
		data.MarkIsUnlocked();
		Assert.True(data.isUnlocked);
		// Changing mode keeps difficulty 3 but reads the RAND-4 key, and nothing unlocks that one.
		data.SetMode(0);
		Assert.True(data.GetCurrentKey() == "RAND-4" && !data.isUnlocked);
		data.SetMode(1);
		// Difficulty 4 stays locked because 29.9 s on ROTA-4 falls short of 30.
		data.PlusDifficulty();
		Assert.False(data.isUnlocked);
		data.SetDifficulty(3);
		// Only a larger time replaces the best: 10 leaves 29.9 in place, and 40 replaces it.
		data.SaveBestTime(10);
		Assert.Equal(29.9f, data.LoadBestTime());
		data.SaveBestTime(40);
		Assert.Equal(40, data.LoadBestTime());

		// Each SKU sets only its own pref. Removing ads does not unlock the songs.
		ThatDataManager.PurchaseSKU("dotwave.remove_ads");
		Assert.True(ThatDataManager.removeAdsPurchased && PlayerPrefs.GetInt("remove_ads", 0) == 1 && !ThatDataManager.IAP_Is20SongUnlock);
		ThatDataManager.PurchaseSKU("unlock_10_songs");
		Assert.True(ThatDataManager.IAP_Is20SongUnlock && PlayerPrefs.GetInt("gggg", 0) == 1);
	}

	[Fact]
	public void HudFormatsTimesUnderAndOverAMinute()
	{
		// Times under a minute give seconds and hundredths, as in 5:25. From a minute up, the
		// seconds are padded to two digits: 65.5 gives 1:05:50 and 600.75 gives 10:00:75.
		ThatHudManager hud = new GameObject("HUD").AddComponent<ThatHudManager>();
		Assert.Equal("5:25", hud.FormatTimeLeft(5.25f) + hud.FormatTimeRight(5.25f));
		Assert.Equal("9:00", hud.FormatTimeLeft(9) + hud.FormatTimeRight(9));
		Assert.Equal("1:05:50", hud.FormatTimeLeft(65.5f) + hud.FormatTimeRight(65.5f));
		Assert.Equal("10:00:75", hud.FormatTimeLeft(600.75f) + hud.FormatTimeRight(600.75f));
	}

	[Fact]
	public void LineClimbsFallsAndStaysInTheBand()
	{
		Start();
		Play("tap Play", "wait 0.5", "tap Random", "wait 0.5", "hold 0.2");
		ThatLineManager line = Get<ThatLineManager>();
		Assert.True(main.InGame() && line.GetCurrentPosition().y == 0);
		Start();
		Play("tap Play", "wait 0.5", "tap Tutorial", "hold 0.15");
		line = Get<ThatLineManager>();
		// The line climbs while held, reaching between 1 and 3 after 0.15 s.
		Assert.InRange(line.GetCurrentPosition().y, 1, 3);
		Play("hold 0.3");
		// The line stops at 3.75 at the top, which sets WallTouchState to 1. The bottom stop is
		// -3.75, which sets it to 2. With the dashed line on, the top stop becomes 3.8.
		Assert.True(line.GetCurrentPosition().y == 3.75f && ThatLineManager.WallTouchState == 1);
		Play("wait 0.1");
		Assert.InRange(line.GetCurrentPosition().y, 2, 3.7f);
		Play("wait 0.6");
		Assert.True(line.GetCurrentPosition().y == -3.75f && ThatLineManager.WallTouchState == 2);
		ThatDataManager.IsDashLine = true;
		Play("hold 0.7");
		Assert.Equal(3.8f, line.GetCurrentPosition().y);
	}

	[Fact]
	public void UtilWrapsPicksAnotherIndexAndRefusesInputWhileIgnoringIt()
	{
		// Wrap maps -1 to 5 and 13 to 1 for six items, and -0.5 to 359.5 for degrees. RandomIndex
		// never returns the current index, except with a single item, where 0 is all it can give.
		Assert.True(ThatUtil.Wrap(-1, 6) == 5 && ThatUtil.Wrap(13, 6) == 1 && ThatUtil.Wrap(-0.5f, 360f) == 359.5f);
		for (int i = 0; i < 100; i++)
		{
			int next = ThatUtil.RandomIndex(2, 4);
			Assert.True(next != 2 && next >= 0 && next < 4);
		}
		Assert.Equal(0, ThatUtil.RandomIndex(0, 1));

		Start();
		// The mouse y of 620 is counted from the bottom, so on the stub's 720-high screen it is
		// 100 from the top. That point is inside the rect at 50,50 and outside the one at 50,600.
		Player.SetInput(true, new Vector3(100, 620, 0));
		Player.Frame();
		Rect rect = new Rect(50, 50, 100, 100);
		Assert.True(ThatUtil.InputPressedWithinRect(rect) && !ThatUtil.InputPressedWithinRect(new Rect(50, 600, 100, 100)));
		// An ignore time, a save in progress and a promotion each refuse the press on their own.
		ThatUtil.SetIgnoreInput(0.5f);
		Assert.False(ThatUtil.InputPressedWithinRect(rect));
		ThatUtil.SetIgnoreInput(0);
		ThatMainGame.isSaving = true;
		Assert.False(ThatUtil.InputPressedWithinRect(rect));
		ThatMainGame.isSaving = false;
		ThatMainGame.SHOWING_PROMOTION = true;
		Assert.False(ThatUtil.InputPressedWithinRect(rect));
	}

	[Fact]
	public void TutorialPhasesFollowTopAndBottomTouchesThenTwoSeconds()
	{
		Start();
		ThatDataManager.IsTutorial = true;
		ThatDataManager.TutorialPhase = 0;
		// The phase moves on only when the touched wall changes. A top touch moves it from an even
		// phase, a bottom touch from an odd one, and a repeated touch does nothing.
		int[] touches = { 2, 1, 1, 2, 2, 1, 1, 2 };
		int[] phases = { 0, 1, 1, 2, 2, 3, 3, 4 };
		for (int i = 0; i < touches.Length; i++)
		{
			ThatLineManager.WallTouchState = touches[i];
			main.UpdateTutorial();
			Assert.Equal(phases[i], ThatDataManager.TutorialPhase);
		}
		// At the stub's fixed 1/60 s a frame, 120 updates make two seconds. The tutorial is still
		// on after 119 and off after 121.
		for (int i = 0; i < 119; i++)
			main.UpdateTutorial();
		Assert.True(ThatDataManager.IsTutorial);
		main.UpdateTutorial();
		main.UpdateTutorial();
		Assert.False(ThatDataManager.IsTutorial);
	}

	[Fact]
	public void InterstitialShowsOnTheSecondDeathThenAfterFiveMoreUnlessAdsAreRemoved()
	{
		Start(5, Prefs("remove_ads=1\n"));
		StartRun();
		Die();
		Play("hold 0.1");
		Die();
		Assert.False(Said("interstitial shown"));
		Start(5);
		StartRun();
		// With no prefs, the interstitial comes on the second death and again on the seventh, five
		// deaths later.
		int[] shown = { 0, 1, 1, 1, 1, 1, 2 };
		for (int death = 0; death < shown.Length; death++)
		{
			if (death > 0)
				Play("hold 0.1");
			Die();
			Assert.Equal(shown[death], Count("AdmobAd: interstitial shown"));
		}
	}

	[Fact]
	public void SoundPicksAmongAllSongsOnceUnlockedAndPlaysNoVoiceWhenOff()
	{
		string prefs = Prefs("vvvvvv=1\n");
		bool bonusTrack = false;
		// With this pref set, one of seeds 1 to 19 must pick a clip at index 10 or above.
		for (int seed = 1; seed < 20 && !bonusTrack; seed++)
		{
			Start(seed, prefs);
			ThatSoundManager sound = Get<ThatSoundManager>();
			bonusTrack = System.Array.IndexOf(sound.audioBGM, sound.audioSourceCurrent.clip) >= 10;
		}
		Assert.True(bonusTrack);
		ThatDataManager.EnableVoice = false;
		// With voice off, Play returns null and logs nothing.
		Assert.Null(Get<ThatSoundManager>().Play(Get<ThatSoundManager>().audioBegin));
		Assert.False(Said("sound: audioBegin"));
	}

	[Fact]
	public void HeartsInUseAndNoneLeftStopARun()
	{
		Start();
		IAP iap = IAP.Instance();
		// Without heart use on, a run is allowed even at zero hearts, and consuming one does not
		// take the count below zero.
		iap.ConsumeHeart();
		Assert.True(iap.HasHeart() && iap.GetHeartCount() == 0);
		Play("tap Play", "wait 0.5", "tap Random", "wait 0.5");
		iap.SetIsUsingHearts(true);
		Assert.False(iap.HasHeart());
		// Starting a run with no hearts plays the need-more-hearts voice, and after a second the
		// shop opens.
		Play("tap");
		Assert.True(main.InDifficulty() && Said("sound: audioNeedMoreHearts"));
		Play("wait 1");
		Assert.True(main.InShop());
		iap.ProduceHeart(2);
		Assert.True(iap.HasHeart() && iap.GetHeartCount() == 2);
	}

	[Fact]
	public void PurchasesThroughTheUnpaidStoreUnlockNothing()
	{
		Start();
		// While the store is not paid, a purchase fails and unlocks nothing, and the failure flag
		// clears within 0.1 s. Once it is paid, the same purchase unlocks the songs.
		IAP.Instance().PurchaseIAP("unlock_10_songs");
		Assert.True(IAP.Instance().failed && !IAP.Instance().thankYou && !ThatDataManager.IAP_Is20SongUnlock);
		Play("wait 0.1");
		Assert.False(IAP.Instance().failed);
		SmartIAP.Instance().answersPaid = true;
		IAP.Instance().PurchaseIAP("unlock_10_songs");
		Play("wait 0.1");
		Assert.True(ThatDataManager.IAP_Is20SongUnlock && Said("sound: audioThankYou"));
		IAP.Instance().RestorePurchases();
		Play("wait 0.6");
		Assert.True(Shows("Unable to connect to server !"));
	}

	[Fact]
	public void CameraShakesThenTurnsChangingItsTurnOnItsCooldown()
	{
		Start(4);
		StartRun();
		// The shake comes at 0.1 s and the first turn at 0.2 s, with turns 0.3 s apart. After 0.95
		// s that makes three turns, at 0.2, 0.5 and 0.8 s.
		ThatCameraInfo.timeTillShake = 0.1f;
		ThatCameraInfo.timeTillSpin = 0.2f;
		ThatCameraInfo.switchCameraCooldownInit = 0.3f;
		ThatCameraInfo.switchCameraCooldownOffset = 0;
		Play("wait 0.15");
		Transform camera = main.mainCameraGO.transform;
		Assert.True(Said("sound: audioShake") && camera.position.y != 0 && camera.rotation.z == 0);
		Play("wait 0.8");
		Assert.True(main.InGame() && Count("sound: audioSpin") == 3 && camera.rotation.z != 0);
	}

	[Fact]
	public void KillCamZoomsInOnTheCrashAndOutOnANewRun()
	{
		Start(5);
		StartRun("Rotation");
		Die();
		Transform camera = main.mainCameraGO.transform;
		Vector3 crash = Get<ThatLineManager>().GetCurrentPosition();
		// The kill cam moves to within 0.5 of the crash's x and closer than z -5. The turn falls
		// back to near zero, and a new run puts the camera back at z -10.
		Assert.True(camera.position.z > -5 && System.Math.Abs(camera.position.x - crash.x) < 0.5f);
		Assert.InRange(camera.rotation.z, -0.02f, 0.02f);
		Play("hold 0.1");
		Assert.True(main.InGame() && camera.position.z == -10);
	}
}
