/*
 * Runs the whole game loop as one state machine, changing state only through SetState. Start links
 * the sibling manager components to each other, sets the default colours and enters MENU. After
 * that, Update branches each frame on currentGameState and reads the HUD's button flags plus
 * mouse, Space and A input. Menu-like states only scroll the scene sideways through FakeMove. GAME
 * advances the line, timer, camera and colour easing and runs a screen-ray wall check, which calls
 * SetState(DEAD) on a hit. DEAD runs the kill-cam until a tap restarts the round or a heart
 * shortage sends the player to SHOP.
 */
using UnityEngine;
using System.Collections;

public class ThatMainGame : MonoBehaviour
{
	/// <summary>
	/// Only SetState ever assigns currentGameState, so these values change only through that
	/// method.
	/// </summary>
	public enum GameState
	{
		SCORE,
		MENU,
		MODE,
		DIFFICULTY,
		GAME,
		DEAD,
		SHOP,
		RATE,
		CREDIT
	}
	public GameObject mainCameraGO;
	public ThatTriangleManager thatTriangleManager;
	public ThatLineManager thatLineManager;
	public ThatCameraInfo thatCameraInfo;
	public ThatMenuScript thatMenuScript;
	public ThatHudManager thatHudManager;
	public ThatDataManager thatDataManager;
	public ThatSoundManager thatSoundManager;
	public ThatTriangleParticle thatTriangleParticle;
	
	/// <summary>
	/// Looked up by name in Start. It is passed by ref to UpdateCombinedMesh at the end of every
	/// Update, so that call may replace the object it refers to.
	/// </summary>
	GameObject thatCombinedMesh;
	
    /// <summary>
    /// Counts down once per RequestInterstitial call and is reset to 5 whenever a load is started
    /// or an ad is shown.
    /// </summary>
    private int DeathsTillRequest = 5;
    private string appID = "";
    private string zoneID = "";
    private string deathZoneID = "";
	private string appVersion = "";
    /// <summary>
    /// Seconds left before a new load may start. Update lowers it every frame in every state. It
    /// starts at 0, so the first request is never held back by time.
    /// </summary>
    private float TimeTillRequest;

	/// <summary>
	/// Set to 0.8 when the player dies. InDeath and the DEAD-state restart click both wait for it
	/// to reach 0 or below.
	/// </summary>
	private float fDeathAnimationTimer;
	/// <summary>
	/// Set true on entering GAME and cleared only on a GAME frame where no mouse button, Space or A
	/// is held. This lets the press that started the round be told apart from later presses.
	/// </summary>
	public bool startDisableInput;
	/// <summary>
	/// While true, the DEAD branch of Update drops the restart click.
	/// </summary>
	public static bool isSaving;

    /// <summary>
    /// Starts as GAME, so the SetState(MENU) call in Start does not take the "came from DEAD" path.
    /// </summary>
    private GameState currentGameState = GameState.GAME;
    /// <summary>
    /// Scene point that FakeMove scrolls in menu states. It is also where each round starts and
    /// where the death explosion is reused. Its y and z are kept at 0.
    /// </summary>
    Vector3 currentPosition = Vector3.zero;

    /// <summary>
    /// Each call counts one death. A load starts only when no interstitial is cached and either the
    /// 30 s cooldown has run out or five calls have passed. Example: with TimeTillRequest at 12,
    /// calls take the counter 5→4→3→2→1 and do nothing; the fifth call brings it to 0, starts a
    /// load and resets both counters.
    /// </summary>
    public void RequestInterstitial()
    {
        DeathsTillRequest--;

        if (!AdmobAdListener.HasInterstitial)
        {
            if (TimeTillRequest <= 0 || DeathsTillRequest <= 0)
            {
				AdmobAd.Instance().LoadInterstitialAd(true);
                TimeTillRequest = 30.0f;
                DeathsTillRequest = 5;
            }
        }
    }

	/// <summary>
	/// A cached ad is shown and its flag cleared, so the RequestInterstitial calls that follow see
	/// no cached ad and may start loading the next one. With nothing cached, only the last call
	/// runs, and it counts this death.
	/// </summary>
	void ShowDeathAd()
    {
        if (AdmobAdListener.HasInterstitial)
        {
            AdmobAd.Instance().ShowInterstitialAd();
            AdmobAdListener.HasInterstitial = false;

            RequestInterstitial();

            TimeTillRequest = 30.0f;
            DeathsTillRequest = 5;
        }

        RequestInterstitial();
    }

    /// <summary>
    /// Shared full-screen fade value. Every state change sets it to 1, and Update lowers it by 1.6
    /// per second, clamped to [0, 1], so a full fade takes 0.625 s.
    /// </summary>
    public static float fFullScreenAlpha = 1;


    /// <summary>
    /// Check For Promotion &amp; Update PlayerPrefs
    /// </summary>
    /// <returns>Is in the period of promotion or was</returns>
    public static bool CheckForPromotion()
    {
        bool SaveData = true;
        IS_PROMOTION = false;

        if (System.DateTime.Now.Year == 2014)
        {
            if (System.DateTime.Now.Month == 10)
            {
                int MonthDay = System.DateTime.Now.Day;
                int MonthHour = System.DateTime.Now.Hour;

                if (MonthDay == 15 || MonthDay == 16 || MonthDay == 17)
                {
                    IS_PROMOTION_GUI = true;
                    IS_PROMOTION = true;

                    if (!ThatDataManager.IAP_Is20SongUnlock)
                    {
                        ThatDataManager.PurchaseIs20SongUnlock();
                        ThatDataManager.SetIs20SongUnlock(true);
                        ThatDataManager.Is20SongUnlock = true;
                    }
                    if (!ThatDataManager.IAP_IsDashLine)
                    {
                        ThatDataManager.PurchaseIsDashLine();
                        ThatDataManager.SetIsDashLine(false);
                    }
                    if (!ThatDataManager.IAP_IsReverseColor)
                    {
                        ThatDataManager.PurchaseIsReverseColor();
                        ThatDataManager.SetIsReverseColor(false);
                    }
                }
            }
        }

        ThatDataManager.StoreUnlocked = SaveData;

        return IS_PROMOTION;
    }
	
	/// <summary>
	/// Order matters here. CheckForPromotion runs first, so IS_PROMOTION is known by the end of
	/// Start. Component references are fetched before they are handed to each other, and both are
	/// done before any MyStart call or the first Update.
	/// </summary>
	void Start ()
	{
		CheckForPromotion();

		GG.Init();
		
		// The field holds whatever SetMainGame returns, so that call has to hand back the
		// ThatCameraInfo component for the later member accesses to work.
		thatCameraInfo = mainCameraGO.GetComponent<ThatCameraInfo>().SetMainGame(this);
		thatLineManager = GetComponent<ThatLineManager>();
		thatTriangleManager = GetComponent<ThatTriangleManager>();
		thatMenuScript = GetComponent<ThatMenuScript>();
		thatHudManager = GetComponent<ThatHudManager>();
		thatDataManager = GetComponent<ThatDataManager>();
		thatSoundManager = GetComponent<ThatSoundManager>();
		// GameObject.Find returns null when no active object has this name. That null would then
		// reach UpdateCombinedMesh every frame.
		thatCombinedMesh = GameObject.Find("ThatCombineMesh");
		
		// Aims for 60 frames per second and locks the screen to landscape.
		Application.targetFrameRate = 60;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// I hate OOP for game development :/
		thatHudManager.thatMainGame = this;
		// These links are assigned by hand rather than looked up by each component. They must be
		// in place before the MyStart calls below and before the first Update.
		thatCameraInfo.thatDataManager = thatDataManager;
        thatCameraInfo.thatHudManager = thatHudManager;
		thatCameraInfo.thatSoundManager = thatSoundManager;
        thatHudManager.thatDataManager = thatDataManager;
		thatDataManager.thatSoundManager = thatSoundManager;
        thatHudManager.thatSoundManager = thatSoundManager;
		
		// Set default colors
		thatLineManager.lineColorTarget = new Color(0.1f, 0.1f, 0.1f, 1);
		thatTriangleManager.topColorTarget = new Color(0.6f, 0.9f, 0.8f, 1);
		thatTriangleManager.botColorTarget = new Color(0.6f, 0.9f, 0.8f, 1);
		thatTriangleManager.wallColorTarget = new Color(0.1f, 0.4f, 0.35f, 1);
		thatTriangleManager.collideColorTarget = new Color(0.9f, 0.9f, 0, 1);
		
		// Set current = target
		thatLineManager.lineColor = thatLineManager.lineColorTarget;
		// Copying target to current means the first frames show these colours directly rather than
		// easing toward them from unset values.
		thatTriangleManager.topColor = thatTriangleManager.topColorTarget;
		thatTriangleManager.botColor = thatTriangleManager.botColorTarget;
		thatTriangleManager.wallColor = thatTriangleManager.wallColorTarget;
		thatTriangleManager.collideColor = thatTriangleManager.collideColorTarget;
		
		// The MyStart calls run after the colours and cross-links are set, in this fixed order.
		thatMenuScript.MyStart();
		thatLineManager.MyStart();
		thatCameraInfo.MyStart();
		thatTriangleManager.MyStart();

		// The forced call picks a random palette. Because the state is still GAME here, it gives
		// the camera a wall-based background, and SetState(MENU) right after replaces that with
		// white.
		UpdateColors(true);
        SetState(GameState.MENU);
		
		thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);

		// During the promotion window the overlay is shown, and Update fades it in from alpha 0.
		// GG.Login is called only outside the window.
		if(IS_PROMOTION)
		{
			SHOWING_PROMOTION = true;
			PROMOTION_ALPHA = 0;
		}
		else
		{
			GG.Login();
		}
	}
	
	/// <summary>
	/// -1 before the first pick. After that it holds the last palette index and is passed back into
	/// ThatUtil.RandomIndex with the array length.
	/// </summary>
	int randomColorIndex = -1;
    public Color[] colors;
    /// <summary>
    /// Seconds until the next automatic palette change. It starts at 5 and is reset to a random 4–6
    /// s after each change.
    /// </summary>
    float autoUpdateColorTimer = 5;
	/// <summary>
	/// Picks a new palette target when T is held, the call is forced, or the timer has run out. On
	/// every call it then eases each current colour toward its target through ThatUtil.LerpColor
	/// and pushes the results to the HUD, camera background and particle material. Its callers are
	/// Start, entry to GAME, each GAME frame and the reverse-colour toggle, so the automatic timer
	/// and easing advance only while playing.
	/// </summary>
	void UpdateColors(bool forcedInput = false)
	{
		autoUpdateColorTimer -= Time.deltaTime;
		if(Input.GetKey(KeyCode.T) || forcedInput || autoUpdateColorTimer < 0)
		{
            autoUpdateColorTimer = Random.Range(4.0f, 6.0f);
			// With the colors array unassigned or empty, the targets keep their previous values,
			// but the easing and background updates below still run.
			if(colors != null && colors.Length > 0 )
			{
                if (ThatDataManager.IsReverseColor)
                {
                    randomColorIndex = ThatUtil.RandomIndex(randomColorIndex, colors.Length);
                    Color c = colors[randomColorIndex];

                    // In reverse mode the wall takes the full palette colour. Alpha is forced to 1
                    // because the palette entry's own alpha is copied along with it.
                    thatTriangleManager.topColorTarget = c;
                    thatTriangleManager.botColorTarget = c;
                    thatTriangleManager.wallColorTarget = c;
                    thatTriangleManager.wallColorTarget.a = 1;
                    // The line colour sits 5% of the way from the wall colour toward the bottom
                    // colour, so it stays close to the wall colour.
                    thatLineManager.lineColorTarget = Color.Lerp(thatTriangleManager.wallColorTarget, thatTriangleManager.botColorTarget, 0.05f);
                }
                else
                {

                    randomColorIndex = ThatUtil.RandomIndex(randomColorIndex, colors.Length);
                    Color c = colors[randomColorIndex];

                    thatTriangleManager.topColorTarget = c;
                    thatTriangleManager.botColorTarget = c;
                    // In normal mode the wall is 15% of the palette colour. Example: (0.6, 0.9,
                    // 0.8, 1) gives (0.09, 0.135, 0.12, 0.15), and the next line restores alpha to
                    // 1 because the multiply scaled it too.
                    thatTriangleManager.wallColorTarget = c * 0.15f;
                    thatTriangleManager.wallColorTarget.a = 1;
                    thatLineManager.lineColorTarget = Color.Lerp(thatTriangleManager.wallColorTarget, thatTriangleManager.botColorTarget, 0.05f);
                }
			}
		}
		
		ThatUtil.LerpColor(ref thatLineManager.lineColor, thatLineManager.lineColorTarget, 1);
		ThatUtil.LerpColor(ref thatTriangleManager.topColor, thatTriangleManager.topColorTarget, 1);
		ThatUtil.LerpColor(ref thatTriangleManager.botColor, thatTriangleManager.botColorTarget, 1);
		ThatUtil.LerpColor(ref thatTriangleManager.wallColor, thatTriangleManager.wallColorTarget, 1);
		ThatUtil.LerpColor(ref thatTriangleManager.collideColor, thatTriangleManager.collideColorTarget, 1);
		
		ThatHudManager.renderColor = thatTriangleManager.topColor;
        // The background is 12% of the eased wall colour in reverse mode and 80% of it otherwise,
        // with alpha set to 1. Example: a wall of 0.09 red gives 0.072 red in normal mode. MENU
        // always gets white.
        if (ThatDataManager.IsReverseColor)
        {
            Color c = thatTriangleManager.wallColor * 0.12f;
            c.a = 1;
            thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = InMenu() ? Color.white : c;
        }
        else
        {
            Color c = thatTriangleManager.wallColor * 0.8f;
            c.a = 1;
            thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = InMenu() ? Color.white : c;
        }
		thatTriangleParticle.renderer.material.SetColor("_ThatColor", thatLineManager.lineColor);
	}
	
	/// <summary>
	/// Turns the world point into a screen pixel, then casts the camera ray through that pixel. The
	/// test is therefore what the camera sees in front of the point, not a 3D overlap at it. Only
	/// the first collider hit counts, and only if it has a TriangleAnimation whose IsWall is true.
	/// scriptOut is written only on a hit and otherwise keeps the caller's value.
	/// </summary>
	public bool CheckCollision(Vector3 positionToCheck, ref TriangleAnimation scriptOut)
	{
		Camera c = mainCameraGO.GetComponent<Camera>();
		
		Vector3 screenPos = c.WorldToScreenPoint(positionToCheck);
		
		Ray ray = c.ScreenPointToRay(screenPos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			TriangleAnimation thatAnimationn = hit.collider.gameObject.GetComponent<TriangleAnimation>();
			if(thatAnimationn != null)
			{
				if(thatAnimationn.IsWall())
				{
					scriptOut = thatAnimationn;
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Gives the same answer as InGame.
	/// </summary>
	public bool PlayerIsAlive()
	{
		return currentGameState == GameState.GAME;
	}
	
	public bool InMode()
	{
		return currentGameState == GameState.MODE;
	}
	
	public bool InScore()
	{
		return currentGameState == GameState.SCORE;
	}
	
	public bool InGame()
	{
		return currentGameState == GameState.GAME;
	}
	
	public bool InRate()
	{
		return currentGameState == GameState.RATE;
	}
	
	public bool InShop()
	{
		return currentGameState == GameState.SHOP;
	}
	
	/// <summary>
	/// Turns true only once the 0.8 s death animation timer has run down, not at the moment of
	/// death.
	/// </summary>
	public bool InDeath()
	{
		return currentGameState == GameState.DEAD && fDeathAnimationTimer <= 0;
	}
	
	public bool InMenu()
	{
		return currentGameState == GameState.MENU;
	}
	
	public bool InDifficulty()
	{
		return currentGameState == GameState.DIFFICULTY;
	}
	
	public bool InCredit()
	{
		return currentGameState == GameState.CREDIT;
	}
	
	/// <summary>
	/// Fires at most once per round, since entering GAME clears the flag. Because bestTime counts
	/// too, a player whose best is already 30 or more triggers the unlock call on the first GAME
	/// frame of every round.
	/// </summary>
	public void UpdateAchievement()
	{
		if(InGame() && !thatDataManager.unlockedAchievementAfter30Seconds)
		{
			if(thatDataManager.currentTime >= 30 || thatDataManager.bestTime >= 30)
			{
				GG.UnlockAchievement(thatDataManager.GetAchievementID());
				thatDataManager.unlockedAchievementAfter30Seconds = true;
			}
		}
	}
	
	/// <summary>
	/// Counted down during GAME and reset to a random 9–11 s by each RandomizePattern call.
	/// </summary>
	public float fTimeTillRandomizePattern = 20;
	/// <summary>
	/// Draws FanOut, FanInFanOut or FanIn with 27% each and LerpToNormal with 19%. It stops at the
	/// first draw that differs from the pattern held on entry. If every draw matches that pattern,
	/// it is kept.
	/// </summary>
	public void RandomizePattern()
	{
		ThatCameraInfo.ThatPattern prevPattern = thatCameraInfo.currentPattern;
		int loopCount = 10;
		// The pre-decrement from 10 allows at most nine draws, with loopCount taking the values 9
		// down to 1.
		while(--loopCount > 0)
		{
			float pr = UnityEngine.Random.Range(0.0f, 1.0f);
			if (pr < 0.27f)
			{
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanOut;
			}
			else if (pr < 0.54f)
			{
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanInFanOut;
			}
			else if (pr < 0.81f)
			{
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanIn;
			}
			else
			{
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.LerpToNormal;
			}
			
			// If we are using a different pattern, we can safely break from the random loop >_>
			if (prevPattern != thatCameraInfo.currentPattern)
			{
				break;
			}
		}
		fTimeTillRandomizePattern = UnityEngine.Random.Range(9.0f, 11.0f);
	}
	
	/// <summary>
	/// Runs the entry actions for newState and assigns currentGameState at the end. Inside a case,
	/// the field therefore still holds the old state, and the MENU case relies on this to detect a
	/// return from DEAD. GAME and DEAD assign it partway through, so only the calls after that
	/// point see the new state. The DIFFICULTY case leaves the camera background untouched.
	/// </summary>
	void SetState(GameState newState)
	{
		switch(newState)
		{
		case GameState.MENU:
			{
				thatSoundManager.FadeOutBGM();
				fFullScreenAlpha = 1;
               
				// Coming back from a death, the menu scroll carries on from where the line
				// crashed. From any other state it continues from the stored position. Zeroing y
				// and z keeps the scroll on the x axis.
				if(currentGameState == GameState.DEAD)
				{
					currentPosition = thatLineManager.GetCurrentPosition();
				}
				currentPosition.y = currentPosition.z = 0;
				
				thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = Color.white;
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanIn;
				break;	
			}
		case GameState.SCORE:
			{
				fFullScreenAlpha = 1;
				thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = Color.white;
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanOut;
				break;
			}
		case GameState.SHOP:
			{
				fFullScreenAlpha = 1;
				thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = Color.white;
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.LerpToNormal;
				break;	
			}
		case GameState.CREDIT:
			{
				fFullScreenAlpha = 1;
				thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = Color.white;
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanInFanOut;
				break;	
			}
		case GameState.MODE:
			{
				fFullScreenAlpha = 1;
				thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = Color.white;
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanOut;
				break;
			}
		case GameState.RATE:
			{
				fFullScreenAlpha = 1;
				thatCameraInfo.renderCamera.GetComponent<Camera>().backgroundColor = Color.white;
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanOut;
				break;
			}
		case GameState.DIFFICULTY:
			{
				fFullScreenAlpha = 1;
				thatDataManager.LoadBestTime();
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.FanOut;
				break;
			}
		case GameState.GAME:
			{
				fFullScreenAlpha = 1;
				// SetGameStats runs first, so the line speed and spike settings are in place
				// before StartGame. Snapping lineColor right after UpdateColors makes the line
				// begin in its target colour with no fade. StartGame gets currentPosition, so the
				// round begins where the menu scroll stopped.
				SetGameStats();
				UpdateColors();
				thatLineManager.lineColor = thatLineManager.lineColorTarget;
				thatDataManager.CurrentTapCounter = 0;
				thatDataManager.unlockedAchievementAfter30Seconds = false;
				thatSoundManager.playedHighScore = false;
				thatHudManager.maxScoreWidth = 0;
				thatSoundManager.FadeInBGM();
				startDisableInput = true;
				
				currentGameState = GameState.GAME;
				
				thatDataManager.ResetTime();
				thatCameraInfo.Reset();
				thatTriangleManager.ResetInfo();
				thatLineManager.StartGame(currentPosition);
				RandomizePattern();
				
				thatTriangleParticle.ExplodeAt(currentPosition);
				thatSoundManager.Play(thatSoundManager.audioBegin, 1, 1);
				thatDataManager.LoadBestTime();
				break;	
			}
		// Every death spends a heart and submits the larger of the current and best times, so a
		// short run resubmits the best. LoadBestTime is called before SaveBestTime is given this
		// run's time. The crash point becomes currentPosition, with y and z cleared, for the menu
		// scroll and the next round.
		case GameState.DEAD:
			{
                IAP.Instance().ConsumeHeart();
				GG.SubmitScore(thatDataManager.GetLeaderBoardID(), Mathf.Max(thatDataManager.currentTime, thatDataManager.bestTime));
				GG.IncrementAchievement(thatDataManager.GetAchievementAliasTapTapTap(), thatDataManager.CurrentTapCounter);
				GG.IncrementAchievement(thatDataManager.GetAchievementAliasCrash100(), 1);
				GG.IncrementAchievement(thatDataManager.GetAchievementAliasCrash1000(), 1);
				thatTriangleParticle.ExplodeAt(thatLineManager.GetCurrentPosition());
				thatDataManager.CurrentTapCounter = 0;
				thatDataManager.LoadBestTime();
				thatDataManager.SaveBestTime(thatDataManager.currentTime);
				thatSoundManager.FadeOutBGM();
				thatCameraInfo.InitKillCam(); // Reset camera zoom
				
				currentGameState = GameState.DEAD;
				
				currentPosition = thatLineManager.GetCurrentPosition();
				currentPosition.y = currentPosition.z = 0;
				fDeathAnimationTimer = 0.8f;
				
				thatCameraInfo.currentPattern = ThatCameraInfo.ThatPattern.LerpToNormal;
				StartCoroutine("PlayDeathAudio");
				break;
			}
		}
		currentGameState = newState;
		return;
	}
	
	/// <summary>
	/// Waits 0.2 s, plays a random clip and waits another 0.2 s, then shows the death ad outside
	/// the promotion window unless ads were removed. Random.Range with int arguments excludes the
	/// maximum, so any index from 0 to Length−1 can come up; audioGG needs at least one clip.
	/// </summary>
	IEnumerator PlayDeathAudio()
	{
		yield return new WaitForSeconds(0.2f);
		thatSoundManager.Play(thatSoundManager.audioGG[UnityEngine.Random.Range(0,thatSoundManager.audioGG.Length)], 1, 1);
		yield return new WaitForSeconds(0.2f);

		if (!IS_PROMOTION)
		{
            if (!ThatDataManager.removeAdsPurchased)
            {
                ShowDeathAd();
            }
		}
	}
	
	/// <summary>
	/// IS_PROMOTION is set by CheckForPromotion. SHOWING_PROMOTION keeps the overlay up, and
	/// PROMOTION_ALPHA is its opacity from 0 to 1, driven in Update.
	/// </summary>
	public static bool IS_PROMOTION;
	public static bool SHOWING_PROMOTION;
	public static bool RESTORED_FAILED;
	public static bool IS_PROMOTION_GUI;
	public static float PROMOTION_ALPHA;
	
	
	/// <summary>
	/// Starts at 0, so SetIsUsingHearts(false) is sent on the first frame. After that the timer
	/// resets to 2 s and fires again at 0.1, about every 1.9 s.
	/// </summary>
	float timerCheckForAd = 0;
	/// <summary>
	/// Each frame first advances the promotion overlay, timers and IAP result flags, then runs the
	/// branch for the current state. The combined mesh is updated after that, and prevGetMouseDown
	/// is recorded last, so during the next frame it holds this frame's button state.
	/// </summary>
	void Update()
	{
		if (SHOWING_PROMOTION)
		{
			// The overlay fades in at 2 per second, reaching full in 0.5 s. Only once it is fully
			// shown does a click dismiss it. Input is then ignored for 0.3 s so the same tap does
			// not press a button underneath. Hidden, it fades out at 0.75 per second, about 1.33
			// s.
			PROMOTION_ALPHA += 2 * Time.deltaTime;
			if (PROMOTION_ALPHA > 1)
			{
				PROMOTION_ALPHA = 1;
				
				if (Input.GetMouseButtonDown(0))
				{
					SHOWING_PROMOTION = false;
					ThatUtil.ignoreInputDuration = 0.3f;
				}
			}
		}
		else
		{
			PROMOTION_ALPHA = Mathf.Max(PROMOTION_ALPHA - Time.deltaTime * 0.75f, 0);
		}
		
        // Both countdowns run in every state, so the ad cooldown also expires while the player is
        // in menus.
        TimeTillRequest -= Time.deltaTime;

		timerCheckForAd -= Time.deltaTime;

		if (timerCheckForAd <= 0.1f)
		{
			bool isUsingHearts = false;

			IAP.Instance().SetIsUsingHearts(isUsingHearts);

			timerCheckForAd = 2.0f;
		}

		
		ThatUtil.ignoreInputDuration -= Time.deltaTime;
		fFullScreenAlpha -= 1.6f * Time.deltaTime;
		fFullScreenAlpha = Mathf.Clamp(fFullScreenAlpha, 0, 1);
		// Lowered once per frame while the mouse, Space or A is held, so it counts held frames
		// rather than seconds.
		if(Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.A))
		{
			ThatUtil.ignoreInputTapDelay--;
		}

		// IAP result flags are polled every frame and cleared once read. A thank-you also plays
		// its sound once.
		if (IAP.Instance().thankYou)
		{
			thatSoundManager.Play(thatSoundManager.audioThankYou, 1, 1);
            IAP.Instance().thankYou = false;
		}
		if (IAP.Instance().failed)
		{
		    IAP.Instance().failed = false;
		}
		if (IAP.Instance().canceled)
		{
		    IAP.Instance().canceled = false;
		}


        if (currentGameState == GameState.MENU)
        {
			// Holding P, O, K and E together in the menu erases all PlayerPrefs.
			if (Input.GetKey(KeyCode.P) && Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.E)) 
            {
                PlayerPrefs.DeleteAll();
            }

			// Menu states scroll the scene at a fraction of the line's start speed: 0.25 here, 0.1
			// to 0.125 elsewhere.
			FakeMove(0.25f);
	
	

			// The else-if chain lets only the first set flag act each frame, and the heart button
			// always wins.
			if (thatHudManager.rectGlobalHeartPressed)
			{
		    	HeartPressed();
			}
			else if (thatHudManager.rectMenuScorePressed)
			{
				SetState(GameState.SCORE);
				thatSoundManager.Play(thatSoundManager.audioHighscore, 1, 1);
			}
			else if (thatHudManager.rectMenuPlayPressed)
			{
	            SetState(GameState.MODE);
                thatSoundManager.Play(thatSoundManager.audioMode, 1, 1);
			}
			else if (thatHudManager.rectMenuStorePressed)
			{
				SetState(GameState.RATE);
			}
			else if(thatHudManager.rectMenuCreditPressed)
			{
				SetState(GameState.CREDIT);
				thatSoundManager.Play(thatSoundManager.audioMusic, 1, 1);
			}
            else if (thatHudManager.rectMenuVoicePressed && !prevGetMouseDown)
            {
                ThatDataManager.EnableVoice = !ThatDataManager.EnableVoice;
            }
            else if (thatHudManager.rectMenuMusicPressed && !prevGetMouseDown)
            {
                ThatDataManager.EnableMusic = !ThatDataManager.EnableMusic;
            }
		}
		else if (currentGameState == GameState.CREDIT)
		{
			FakeMove(0.1f);

			if (thatHudManager.rectGlobalHeartPressed)
			{
				HeartPressed();
			}
			else if(thatHudManager.rectCreditBackPressed)
			{
				thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
				SetState(GameState.MENU);
			}
			    else if (Input.GetMouseButtonDown(0))
			{
				if (ThatDataManager.StoreUnlocked)
				{
					thatHudManager.showCreditBonus = !thatHudManager.showCreditBonus;
				}
			}
		}
		else if (currentGameState == GameState.RATE)
		{
			FakeMove(0.12f);
			// With the store unlocked, RATE works as the shop screen. Otherwise it shows the rate
			// prompt with its yes, no and back buttons.
			if (ThatDataManager.StoreUnlocked)
			{
				if(thatHudManager.rectRateBackPressed)
				{
					thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
					SetState(GameState.MENU);
				}
				else if(thatHudManager.rectShop10SongPressed)
				{
					// Each item starts a purchase if not yet bought, and otherwise toggles the
					// owned option. The short input block keeps one tap from toggling it again on
					// the next frames.
					ThatUtil.ignoreInputDuration = 0.1f;
					if(!ThatDataManager.IAP_Is20SongUnlock)
					{
						IAP.Instance().PurchaseIAP("unlock_10_songs");
					}
					else
					{
						ThatDataManager.SetIs20SongUnlock(!ThatDataManager.Is20SongUnlock);
					}
				}
				else if(thatHudManager.rectShopReverseColorPressed)
				{
					ThatUtil.ignoreInputDuration = 0.1f;
					if(!ThatDataManager.IAP_IsReverseColor)
					{
						IAP.Instance().PurchaseIAP("unlock_reverse_color");
					}
					else
					{
						ThatDataManager.SetIsReverseColor(!ThatDataManager.IsReverseColor);
					}
					// A forced palette pick right after the toggle recomputes the wall and line
					// targets under the new colour mode at once.
					UpdateColors(true);
				}
				else if(thatHudManager.rectShopSpikyLinePressed)
				{
					ThatUtil.ignoreInputDuration = 0.1f;
					if(!ThatDataManager.IAP_IsDashLine)
					{
						IAP.Instance().PurchaseIAP("unlock_spiky_line");
					}
					else
					{
						ThatDataManager.SetIsDashLine(!ThatDataManager.IsDashLine);
					}
				}
				else if(thatHudManager.rectShopRestorePurchases)
				{
					// Restoring purchases also hides the promotion GUI.
					IS_PROMOTION_GUI = false;
					ThatUtil.ignoreInputDuration = 0.1f;
					IAP.Instance().RestorePurchases();
				}
			}
			else
			{
				if(thatHudManager.rectGlobalHeartPressed)
				{
					HeartPressed();
				}
				else if(thatHudManager.rectRateBackPressed)
				{
					thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
					SetState(GameState.MENU);
				}
				else if(thatHudManager.rectRateNoPressed)
				{
					thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
					SetState(GameState.MENU);
				}
				else if(thatHudManager.rectRateYesPressed)
				{
					// After the thank-you sound, input is ignored for 1 s, the menu is shown and
					// GG_Rate starts, which waits 0.9 s.
					thatSoundManager.Play(thatSoundManager.audioThankYou, 1, 1);
					ThatUtil.SetIgnoreInput(1.0f);
					SetState(GameState.MENU);
					StartCoroutine("GG_Rate");
				}
			}
		}
		else if(currentGameState == GameState.SCORE)
		{
			FakeMove(0.125f);

			if(thatHudManager.rectGlobalHeartPressed)
			{
				HeartPressed();
			}
			else if(thatHudManager.rectScoreMenuPressed)
			{
				thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
				SetState(GameState.MENU);
			}
			else if(thatHudManager.rectScoreAchievementPressed)
			{
				// Each score-screen button plays its sound, blocks input and starts a coroutine.
				// The coroutine waits about as long as the input block (0.8 s, or 0.6 s for login)
				// before calling GG.
				thatSoundManager.Play(thatSoundManager.audioAchievements, 1, 1);
				ThatUtil.SetIgnoreInput(0.8f);
				StartCoroutine("GG_ShowAchievements");
			}
			else if(thatHudManager.rectScoreLeaderboardPressed)
			{
				thatSoundManager.Play(thatSoundManager.audioLeaderBoard, 1, 1);
				ThatUtil.SetIgnoreInput(0.8f);
            	StartCoroutine("GG_ShowAllLeaderboards");
			}
			else if(thatHudManager.rectScoreLoginPressed)
			{
				thatSoundManager.Play(thatSoundManager.audioSignIn, 1, 1);
				ThatUtil.SetIgnoreInput(0.58f);
            	StartCoroutine("GG_Login");
			}
		}
		else if(currentGameState == GameState.MODE)
		{
			FakeMove(0.125f);

			if(thatHudManager.rectGlobalHeartPressed)
			{
				HeartPressed();
			}
			else if(thatHudManager.rectModeMenuPressed)
			{
				thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
				SetState(GameState.MENU);
			}
			else if (thatHudManager.rectModeTutorialPressed)
            {
                // The tutorial forces mode 0 and difficulty 0, clears the phase, elapsed time and
                // wall-touch state, then goes straight to GAME. Skipping DIFFICULTY matters
                // because that state clears IsTutorial.
                thatDataManager.SetMode(0);
                thatDataManager.SetDifficulty(0);
				ThatDataManager.IsTutorial = true;
				ThatDataManager.TutorialPhase5ElaspedTime = 0;

				ThatLineManager.WallTouchState = 0;
				ThatDataManager.TutorialPhase = 0;
				SetState(GameState.GAME);
				thatSoundManager.Play(thatSoundManager.audioRandom, 1, 1);
            }
            else if(thatHudManager.rectModeRandomPressed)
			{
				thatDataManager.SetMode(0);
				SetState(GameState.DIFFICULTY);
				thatSoundManager.Play(thatSoundManager.audioRandom, 1, 1);
			}
			else if(thatHudManager.rectModeRotationPressed)
			{
				thatDataManager.SetMode(1);
				SetState(GameState.DIFFICULTY);
				thatSoundManager.Play(thatSoundManager.audioRotation, 1, 1);
			}
		}
		else if(currentGameState == GameState.DIFFICULTY)
		{
			// Cleared on every DIFFICULTY frame, so a round started from here is never a tutorial.
			ThatDataManager.IsTutorial = false;
			
			FakeMove(0.125f);
			
			if(thatHudManager.rectGlobalHeartPressed)
			{
				HeartPressed();
			}
			else if(thatHudManager.rectDifficultyLeftPressed || thatHudManager.rectDifficultyRightPressed)
			{
				// nothing here, we used this line's collision to ignore input within this rect
			}
			else if(thatHudManager.rectDifficultyModePressed)
			{
				thatSoundManager.Play(thatSoundManager.audioMode, 1, 1);
				SetState(GameState.MODE);
			}
			else if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.Space))
			{
				// Unlocked?
				if(thatDataManager.isUnlocked)
				{
                    if (IAP.Instance().HasHeart())
                    {
                        SetState(GameState.GAME);
                    }
                    else
                    {
                        if (ThatUtil.ignoreInputDuration <= 0)
                            StartCoroutine("Need_More_Hearts");
                    }
				}
				else
				{
					thatSoundManager.Play(thatSoundManager.audioLocked, 1, 1);
				}
			}
		}
		else if(currentGameState == GameState.GAME)
		{
			if(!Input.GetMouseButton(0) && !Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.A))
			{
				startDisableInput = false; // Allow input
			}
			
			// Counts press-down frames only, so holding the button adds one tap.
			if(Input.GetMouseButtonDown(0))
			{
				thatDataManager.CurrentTapCounter++;
			}
			
			// Colours and the line advance first, then the triangles and camera follow the line's
			// new position. A wall hit calls SetState(DEAD) partway through the frame, but
			// UpdateTutorial still runs afterwards. The timer stays still while the tutorial is
			// active.
			UpdateAchievement();
			UpdateColors();
			thatLineManager.GameUpdate();
			
			thatTriangleManager.SetCurrentLinePosition(thatLineManager.GetCurrentPosition());
			thatCameraInfo.SetPosition(thatLineManager.GetCurrentPosition());
			if (!ThatDataManager.IsTutorial)
			{
				thatDataManager.IncreaseTime(Time.deltaTime);
			}
			thatCameraInfo.EndKillCam(); // Zoom out
			
			
			// Decrements and tests in one expression, drawing a new pattern once the 9–11 s
			// countdown goes negative.
			if((fTimeTillRandomizePattern -= Time.deltaTime) < 0)
			{
				RandomizePattern();
			}
			
			// Collision check
			TriangleAnimation thatScript = null;
			if(CheckCollision(thatLineManager.GetCurrentPosition(), ref thatScript))
			{
				SetState(GameState.DEAD);
			}

			UpdateTutorial();
		}
		else if(currentGameState == GameState.DEAD)
		{
			// The line, triangles and kill-cam keep updating after death while the 0.8 s animation
			// timer runs down.
			if(fDeathAnimationTimer >= 0)
			{
				fDeathAnimationTimer -= Time.deltaTime;
			}
			
			thatLineManager.DeadUpdate();
			thatTriangleManager.SetCurrentLinePosition(thatLineManager.GetCurrentPosition());
			thatCameraInfo.SetPosition(thatLineManager.GetCurrentPosition());
			thatCameraInfo.UpdateKillCam();
			
			// Uses held input rather than press-down, so a press kept down through the death
			// restarts as soon as the death screen is settled and the timer is done. Ignored input
			// or an ongoing save cancels it.
			bool click = (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.A))
							&& thatHudManager.deathScreenOffset == 0 && fDeathAnimationTimer <= 0;
			if(ThatUtil.ignoreInputDuration > 0)
			{
				click = false;
			}

			
			if (isSaving)
			{
				click = false; // Don't allow player to get past death screen if we are currently saving.
			}

			if(thatHudManager.rectGlobalHeartPressed)
			{
				HeartPressed();
			}
            else if (thatHudManager.rectDeadMenuButtonPressed)
            {
                SetState(GameState.MENU);
                thatSoundManager.Play(thatSoundManager.audioDotWave, 1, 1);
            }
            else if(thatHudManager.rectDeadRemoveAdsButtonPressed)
            {
				ThatUtil.ignoreInputDuration = 0.5f;
				SmartIAP.Instance().Purchase(ThatDataManager.removeAdsSKU);
            }
            else if(thatHudManager.rectDeadRateButtonPressed)
            {
                ThatUtil.SetIgnoreInput(0.05f);
            }
            else if(thatHudManager.rectDeadPictureButtonPressed)
            {
                ThatUtil.SetIgnoreInput(0.05f);
            }
            else if(click)
            {
                // A restart needs a heart. Otherwise the player is sent to the shop through
                // Need_More_Hearts.
                if (IAP.Instance().HasHeart())
                {
                    SetState(GameState.GAME);
                }
                else
                {
                    if (ThatUtil.ignoreInputDuration <= 0)
                        StartCoroutine("Need_More_Hearts");
                }
            }
		}
		
		// Last update step is most likely edge width + color
		thatTriangleManager.UpdateCombinedMesh(ref thatCombinedMesh);
		
		// Read by the menu voice and music toggles on the next frame.
		prevGetMouseDown = Input.GetMouseButton(0);
	}
	
	private bool prevGetMouseDown = false;
	
	/// <summary>
	/// Advances while IsTutorial is set. WallTouchState must read 1, then 2, then 1, then 2 to step
	/// the phase from 0 up to 4. Phase 4 then accumulates time until TutorialPhase5Duration ends
	/// the tutorial, and from then on GAME frames advance the timer. Phase values outside 0–4
	/// change nothing.
	/// </summary>
	public void UpdateTutorial()
	{
		if (ThatDataManager.IsTutorial)
		{
			switch(ThatDataManager.TutorialPhase)
			{
				case 0:
					if (ThatLineManager.WallTouchState == 1)
					{
						ThatDataManager.TutorialPhase = 1;
					}
					break;
					
				case 1:
					if (ThatLineManager.WallTouchState == 2)
					{
						ThatDataManager.TutorialPhase = 2;
					}
					break;
					
				case 2:
					if (ThatLineManager.WallTouchState == 1)
					{
						ThatDataManager.TutorialPhase = 3;
					}
					break;
					
				case 3:
					if (ThatLineManager.WallTouchState == 2)
					{
						ThatDataManager.TutorialPhase = 4;
					}
					break;
					
				case 4:
					ThatDataManager.TutorialPhase5ElaspedTime += Time.deltaTime;
					if (ThatDataManager.TutorialPhase5ElaspedTime >= ThatDataManager.TutorialPhase5Duration)
					{
						ThatDataManager.IsTutorial = false;
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Reachable from every state with a heart button. It plays the hearts sound and enters SHOP.
	/// </summary>
	void HeartPressed()
	{
		thatSoundManager.Play(thatSoundManager.audioHearts, 1, 1);
		SetState(ThatMainGame.GameState.SHOP);
	}
	
	/// <summary>
	/// Moves along x by StartLineSpeed × deltaTime × √3 × amount. Example: speed 17 at 1/60 s with
	/// amount 0.25 gives 17/60 × 1.732 × 0.25 ≈ 0.123 units per frame. Triangles and camera then
	/// follow, and the kill-cam zoom is ended.
	/// </summary>
	void FakeMove(float amount)
	{
		 currentPosition += Vector3.right * ThatLineManager.StartLineSpeed * Time.deltaTime * Mathf.Sqrt(3) * amount;
		thatTriangleManager.SetCurrentLinePosition(currentPosition);
		thatCameraInfo.SetPosition(currentPosition);
		thatCameraInfo.EndKillCam(); // Zoom out
	}
	
	/// <summary>
	/// Mode 0 turns auto-spin off and mode 1 turns it on; any other mode keeps the previous
	/// setting. Difficulties 0–5 each set the full parameter group. Across them, line speed rises
	/// 17, 18, 19, 21, 22, 24 and dMulti rises from 1.0 to 1.3 in steps of 0.06. Any other value
	/// keeps the previous round's settings. midTurnRate is redrawn within the level's range every
	/// round.
	/// </summary>
	void SetGameStats()
	{
		int mode = thatDataManager.currentMode;
		int difficulty = thatDataManager.currentDifficulty;
		
		if(mode == 0) // Normal
		{
			ThatCameraInfo.enableAutoSpin = false;
		}
		else if(mode == 1) // Rotation
		{
			ThatCameraInfo.enableAutoSpin = true;
		}
		
		if(difficulty == 0) // Easy
		{
			thatTriangleManager.spikeBase = -3;
			thatTriangleManager.spikeTip = 2;
			thatTriangleManager.pauseMin = 1;
			thatTriangleManager.pauseMax = 4;
			ThatLineManager.StartLineSpeed = 17;
			ThatCameraInfo.switchCameraCooldownInit = 3.2f;
			ThatCameraInfo.switchCameraCooldownOffset = 0.4f;
			
			ThatCameraInfo.timeTillShake = 20;
			ThatCameraInfo.timeTillSpin = 30;
			ThatCameraInfo.dMulti = 1.0f;
			TriangleAnimation.midTurnRate = UnityEngine.Random.Range(0.1f, 0.2f);
			
		}
		if(difficulty == 1) // Normal
		{
			thatTriangleManager.spikeBase = -2;
			thatTriangleManager.spikeTip = 2;
			thatTriangleManager.pauseMin = 1;
			thatTriangleManager.pauseMax = 4;
			ThatLineManager.StartLineSpeed = 18;
			ThatCameraInfo.switchCameraCooldownInit = 3.0f;
			ThatCameraInfo.switchCameraCooldownOffset = 0.4f;
			
			ThatCameraInfo.timeTillShake = 20;
			ThatCameraInfo.timeTillSpin = 30;
			ThatCameraInfo.dMulti = 1.06f;
			TriangleAnimation.midTurnRate = UnityEngine.Random.Range(0.1f, 0.2f);
			
		}
		
		if(difficulty == 2) // Hard
		{
			thatTriangleManager.spikeBase = -2;
			thatTriangleManager.spikeTip = 3;
			thatTriangleManager.pauseMin = 1;
			thatTriangleManager.pauseMax = 3;
			ThatLineManager.StartLineSpeed = 19;
			ThatCameraInfo.switchCameraCooldownInit = 2.8f;
			ThatCameraInfo.switchCameraCooldownOffset = 0.5f;
			
			ThatCameraInfo.timeTillShake = 15;
			ThatCameraInfo.timeTillSpin = 20;
			ThatCameraInfo.dMulti = 1.12f;
			TriangleAnimation.midTurnRate = UnityEngine.Random.Range(0.1f, 0.2f);
		}
		// Levels 3 and beyond lower pauseMin to 0 and shorten the shake and spin timers further.
		if(difficulty == 3)
		{
			thatTriangleManager.spikeBase = -2;
			thatTriangleManager.spikeTip = 3;
			thatTriangleManager.pauseMin = 0;
			thatTriangleManager.pauseMax = 3;
			ThatLineManager.StartLineSpeed = 21;
			ThatCameraInfo.switchCameraCooldownInit = 2.6f;
			ThatCameraInfo.switchCameraCooldownOffset = 0.4f;
			
			ThatCameraInfo.timeTillShake = 13;
			ThatCameraInfo.timeTillSpin = 16;
			ThatCameraInfo.dMulti = 1.18f;
			TriangleAnimation.midTurnRate = UnityEngine.Random.Range(0.1f, 0.3f);
		}
		if(difficulty == 4)
		{
			thatTriangleManager.spikeBase = -2;
			thatTriangleManager.spikeTip = 3;
			thatTriangleManager.pauseMin = 0;
			thatTriangleManager.pauseMax = 2;
			ThatLineManager.StartLineSpeed = 22;
			ThatCameraInfo.switchCameraCooldownInit = 2.4f;
			ThatCameraInfo.switchCameraCooldownOffset = 0.4f;
			
			ThatCameraInfo.timeTillShake = 10;
			ThatCameraInfo.timeTillSpin = 15;
			ThatCameraInfo.dMulti = 1.24f;
			TriangleAnimation.midTurnRate = UnityEngine.Random.Range(0.2f, 0.4f);
		}
		if(difficulty == 5)
		{
			thatTriangleManager.spikeBase = -1;
			thatTriangleManager.spikeTip = 3;
			thatTriangleManager.pauseMin = 0;
			thatTriangleManager.pauseMax = 2;
			ThatLineManager.StartLineSpeed = 24;
			ThatCameraInfo.switchCameraCooldownInit = 2.2f;
			ThatCameraInfo.switchCameraCooldownOffset = 0.4f;
			
			ThatCameraInfo.timeTillShake = 5;
			ThatCameraInfo.timeTillSpin = 10;
			ThatCameraInfo.dMulti = 1.3f;
			TriangleAnimation.midTurnRate = UnityEngine.Random.Range(0.4f, 0.9f);
		}
	}
	
	/// <summary>
	/// The 0.82 s input block outlasts the 0.8 s wait before SHOP. The tap that started this cannot
	/// trigger another copy or a restart in the meantime.
	/// </summary>
	IEnumerator Need_More_Hearts()
	{
		ThatUtil.ignoreInputDuration = 0.82f;
        thatSoundManager.Play(thatSoundManager.audioNeedMoreHearts, 1, 1);
        yield return new WaitForSeconds(0.8f);
		SetState(GameState.SHOP);
	}
	
    /// <summary>
    /// The delay lets the button's sound play before GG is called.
    /// </summary>
    IEnumerator GG_ShowAllLeaderboards()
    {
        yield return new WaitForSeconds(0.8f);
        GG.ShowAllLeaderboards();
    }
	
    IEnumerator GG_ShowAchievements()
    {
        yield return new WaitForSeconds(0.8f);
        GG.ShowAchievements();
    }

    IEnumerator GG_Login()
    {
        yield return new WaitForSeconds(0.6f);
        GG.Login();
    }

    IEnumerator GG_Rate()
    {
        yield return new WaitForSeconds(0.9f);
    }
}
