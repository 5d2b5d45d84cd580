/*
 * Draws every screen of the game's immediate-mode GUI and records which on-screen button was hit
 * this pass in public flags. The screens are the menu, mode, difficulty, score, credits, store or
 * rate, death screen, in-game timer, and the full-screen fade, promotion and saving overlays.
 * Update reads the current state from thatMainGame and moves one offset per screen between 1
 * (hidden) and 0 (in place). OnGUI draws a screen only while its offset is below 1, using the
 * offset to slide it in. OnGUI clears all flags first, then sets each one from a Button helper
 * that draws a bordered box and returns a hit test from ThatUtil. Update itself consumes the two
 * difficulty arrow flags.
 */
using UnityEngine;

public class ThatHudManager : MonoBehaviour {
	/// <summary>
	/// When true, every Button call shows its second string instead of its first. Store item names
	/// and song titles pass the same string twice, so they stay unchanged.
	/// </summary>
	public static bool IsChinese = false;
	public GUISkin guiSkin;
	public ThatMainGame thatMainGame;
	public ThatSoundManager thatSoundManager;

	public Texture2D cameraTexture;

	/// <summary>
	/// front tints borders and default text; back is a 60% opaque black fill drawn behind buttons
	/// and panels.
	/// </summary>
	public Color front = new Color(1,1,1,1.0f);
	public Color back = new Color(0,0,0,0.6f);

	/// <summary>
	/// Selects the second song list on the credits screen, but only while
	/// ThatDataManager.StoreUnlocked is also true.
	/// </summary>
	public bool showCreditBonus;
	public static Color renderColor = Color.white;

	public bool rectShopSpikyLinePressed = false;
	public bool rectShopReverseColorPressed = false;
	public bool rectShop10SongPressed = false;
	public bool rectShopRestorePurchases = false;

	public bool rectMenuStorePressed = false;

	public bool rectRateBackPressed = false;
	public bool rectRateYesPressed = false;
	public bool rectRateNoPressed = false;
	public bool rectCreditBackPressed = false;

	public bool rectMenuCreditPressed = false;
	public bool rectMenuVoicePressed = false;
	public bool rectMenuMusicPressed = false;
	public bool rectMenuScorePressed = false;
	public bool rectMenuPlayPressed = false;

	public bool rectModeMenuPressed = false;
	public bool rectModeTutorialPressed = false;
	public bool rectModeRandomPressed = false;
	public bool rectModeRotationPressed = false;

	public bool rectDeadMenuButtonPressed = false;
	public bool rectDeadPictureButtonPressed = false;
	public bool rectDeadRateButtonPressed = false;
	public bool rectDeadRemoveAdsButtonPressed = false;

	public bool rectDifficultyLeftPressed = false;
	public bool rectDifficultyRightPressed = false;
	public bool rectDifficultyModePressed = false;

	public bool rectScoreMenuPressed = false;
	public bool rectScoreLoginPressed = false;
	public bool rectScoreLogoutPressed = false;
	public bool rectGlobalHeartPressed = false;
	public bool rectScoreLeaderboardPressed = false;
	public bool rectScoreAchievementPressed = false;
	

	public Texture2D heartTexture;
	public Texture2D voiceOffTexture;
	public Texture2D voiceOnTexture;
	public Texture2D musicOffTexture;
	public Texture2D musicOnTexture;
	public Texture2D arrowUpTexture;
	public Texture2D arrowDownTexture;
	public ThatDataManager thatDataManager;

	/// <summary>
	/// Resets every press flag. OnGUI calls this before drawing anything, so flags of screens
	/// hidden in this pass stay false and no press survives from an earlier pass. A newly added
	/// flag must also be cleared here, or it keeps its last value after its screen slides away.
	/// </summary>
	public void CleanButtons ()
	{
		// Store
		rectShop10SongPressed = false;
		rectShopReverseColorPressed = false;
		rectShopSpikyLinePressed = false;
		rectShopRestorePurchases = false;
		
		// Menu
		rectMenuStorePressed = false;
		
		// Rate
		rectRateBackPressed = false;
		rectRateYesPressed = false;
		rectRateNoPressed = false;
		
		// Credits
		rectCreditBackPressed = false;
		
		// Menu
		rectMenuCreditPressed = false;
		rectMenuVoicePressed = false;
		rectMenuMusicPressed = false;
		rectMenuScorePressed = false;
		rectMenuPlayPressed = false;
		
		// Mode
		rectModeMenuPressed = false;
		rectModeTutorialPressed = false;
		rectModeRandomPressed = false;
		rectModeRotationPressed = false;
		
		// Death
		rectDeadMenuButtonPressed = false;
		rectDeadPictureButtonPressed = false;
		rectDeadRateButtonPressed = false;
		rectDeadRemoveAdsButtonPressed = false;
		
		// Difficulty
		rectDifficultyLeftPressed = false;
		rectDifficultyRightPressed = false;
		rectDifficultyModePressed = false;
		
		// Score
		rectScoreMenuPressed = false;
		rectScoreLoginPressed = false;
		rectScoreLogoutPressed = false;
		rectGlobalHeartPressed = false;
		rectScoreLeaderboardPressed = false;
		rectScoreAchievementPressed = false;
	}

	/// <summary>
	/// Slide position of each screen: 1 means fully off-screen and not drawn, 0 means settled.
	/// Drawing code multiplies it by a screen dimension, so at 0.5 a full-width button sits half a
	/// screen width away from its final spot.
	/// </summary>
	public float shopOffset = 1.0f;
	public float creditOffset = 1.0f;
	public float rateOffset = 1.0f;
	public float menuOffset = 1.0f;
	public float gameOffset = 1.0f;
	public float scoreOffset = 1.0f;
	public float modeOffset = 1.0f;
	public float deathScreenOffset = 1.0f;
	public float difficultyOffset = 1.0f;

	/// <summary>
	/// savingAlpha is the 0..1 fade of the saving overlay. timeSince drives its dot animation and
	/// restarts from 0 whenever the overlay has fully faded out.
	/// </summary>
	private float savingAlpha;
	private float timeSince;

	/// <summary>
	/// Most negative shift seen so far for the in-game timer box. It only ever decreases, so the
	/// box grows with wider time text but never shrinks back.
	/// </summary>
	public float maxScoreWidth;

	/// <summary>
	/// State of mouse button 0 at the end of the previous Update, used to act on a press only once.
	/// </summary>
	private bool prevGetMouseDown;

	/// <summary>
	/// Credits lines: a header entry followed by ten titles, eleven rows per list.
	/// </summary>
	string[] str = new string[] {">>> TeknoAxe <<<","\"As We Are\"","\"Baby Plays Electro Games\"","\"Bubble G-Funk Electro\"","\"Chiptune Does Dubstep\"","\"Jeff the Killer Goes on Vacation\"","\"Jetlag Dubstep\"","\"Robot Bunny Hop\"","\"Stepping on the Off Beat\"","\"Tap Dancing in the Shadows\"","\"WWWWub\""};
	string[] str2 = new string[] {">>> TeknoAxe - Bonus <<<","\"The Views are Frozen Man\"","\"B Sinewaves\"","\"Groovy Hubris\"","\"Just Keep On\"","\"Hovercraft Two Point Oh\"","\"Government Shutdown Loop\"","\"Part Time Rocket Pilot\"","\"Goofy Dubstep Completed\"","\"Eight Bit Robot Dance\"","\"Sinister Electro Loop\""};

	/// <summary>
	/// When set, the in-game timer box is not drawn. It is toggled with Space+D while the menu is
	/// visible.
	/// </summary>
	bool HideTimeDebug;


	 // Update is called once per frame
	 void Update () {
		// Moves 2 units per second, so the overlay takes 0.5 s to fade fully in or out.
		savingAlpha = Mathf.Clamp(savingAlpha+(ThatMainGame.isSaving ? 2.0f : -2.0f) * Time.deltaTime ,0.0f,1.0f);
		if (savingAlpha > 0.0) {
			// At 1.5 per second, one full dot cycle in OnGUI lasts about 0.67 s.
			timeSince += Time.deltaTime * 1.5f;
		} else {
			timeSince = 0;
		}
		
		// The toggle only reacts while the menu is at least partly visible.
		if (menuOffset < 1.0 && Input.GetKey(KeyCode.Space) && Input.GetKeyDown(KeyCode.D)) {
			HideTimeDebug = !HideTimeDebug;
		}
		
		float moveSpeed = 2.4f;
		// gameOffset is the only offset that slides both ways. At 2.4 per second, a full slide
		// takes about 0.42 s in each direction.
		gameOffset += (thatMainGame.InGame() ? -moveSpeed : moveSpeed) * Time.deltaTime;
		gameOffset = Mathf.Clamp(gameOffset,0,1);
		
		// For every other screen, an active state slides the offset toward 0 at the same speed.
		// Otherwise, adding 1.0 and clamping snaps it to 1 in one frame, so leaving a screen hides
		// it at once without a slide-out.
		deathScreenOffset += (thatMainGame.InDeath() ? -moveSpeed * Time.deltaTime : 1.0f);
		deathScreenOffset = Mathf.Clamp(deathScreenOffset,0,1);
		
		menuOffset += (thatMainGame.InMenu() ? -moveSpeed * Time.deltaTime : 1.0f);
		menuOffset = Mathf.Clamp(menuOffset,0,1);

		scoreOffset += (thatMainGame.InScore() ? -moveSpeed * Time.deltaTime : 1.0f);
		scoreOffset = Mathf.Clamp(scoreOffset,0,1);
		
		modeOffset += (thatMainGame.InMode() ? -moveSpeed * Time.deltaTime : 1.0f);
		modeOffset = Mathf.Clamp(modeOffset,0,1);

		difficultyOffset += (thatMainGame.InDifficulty() ? -moveSpeed * Time.deltaTime : 1.0f);
		difficultyOffset = Mathf.Clamp(difficultyOffset,0,1);
		
		rateOffset += (thatMainGame.InRate() ? -moveSpeed * Time.deltaTime : 1.0f);
		rateOffset = Mathf.Clamp(rateOffset,0,1);
		
		creditOffset += (thatMainGame.InCredit() ? -moveSpeed * Time.deltaTime : 1.0f);
		creditOffset = Mathf.Clamp(creditOffset,0,1);
		
		shopOffset += (thatMainGame.InShop() ? -moveSpeed * Time.deltaTime : 1.0f);
		shopOffset = Mathf.Clamp(shopOffset,0,1);
		
		// The flags were set by OnGUI. A step is taken only if the mouse was not already held at
		// the previous Update, so holding an arrow changes the difficulty by one step rather than
		// once per frame.
		if (rectDifficultyLeftPressed && !prevGetMouseDown) {
			thatDataManager.MinusDifficulty();
		}
		if (rectDifficultyRightPressed && !prevGetMouseDown) {
			thatDataManager.PlusDifficulty();
		}
		
		// Must come after the two checks above, so that they compare against the previous frame's
		// state.
		prevGetMouseDown = Input.GetMouseButton(0);
	 }

	/// <summary>
	/// Draws the back fill, a front-coloured border of thickness 1% of screen height, and centred
	/// text sized to 66% of h, then returns the hit test for the box. Example: on a 1000 px tall
	/// screen, a box at (100,200,300,50) gets 10 px borders and a 33 pt font, and its left strip is
	/// (90,190,10,70).
	/// </summary>
	bool Button(string text, string chinese,float x,float y,float w,float h) {
		float bWidth = Screen.height*0.01f;
		
		Rect rect = new Rect(x,y,w,h);
		
		GUI.color = back;
		GUI.DrawTexture(rect,whitePixel);

		GUI.color = front;
 
		// The left and right strips are h plus two border thicknesses tall so that they fill the
		// corners; the top and bottom strips span only w.
		GUI.DrawTexture(new Rect(x-bWidth,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y-bWidth,w,bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x+w,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y+h,w,bWidth),whitePixel);
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int)(h*0.66f);
		GUI.Label(rect,IsChinese ? chinese : text);
		
		return ThatUtil.InputPressedWithinRect(rect);
	}
	
	/// <summary>
	/// Same as the previous Button, but the caller chooses the text alignment.
	/// </summary>
	bool Button(string text, string chinese,float x,float y,float w,float h, TextAnchor anchor) {
		float bWidth = Screen.height*0.01f;
		
		Rect rect = new Rect(x,y,w,h);
		
		GUI.color = back;
		GUI.DrawTexture(rect,whitePixel);
		
		GUI.color = front;
		
		GUI.DrawTexture(new Rect(x-bWidth,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y-bWidth,w,bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x+w,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y+h,w,bWidth),whitePixel);
		
		GUI.skin.label.alignment = anchor;
		GUI.skin.label.fontSize = (int)(h*0.66f);
		GUI.Label(rect,IsChinese ? chinese : text);
		
		return ThatUtil.InputPressedWithinRect(rect);
	}

	/// <summary>
	/// Draws only a black icon; no fill, border or text is drawn. Shifting x left by h places this
	/// icon one icon-square to the left of the Button_Image_Sound icon when both get the same
	/// arguments, as DrawSound and DrawMusic do.
	/// </summary>
	bool Button_Image_MUSIC(string text, string chinese,float x,float y,float w,float h, TextAnchor anchor, Texture2D texture, Color highLightColor) {
		x -= h;
		
		float bWidth = Screen.height*0.01f;
		
		Rect rect = new Rect(x,y,w,h);
		GUI.skin.label.fontSize = (int)(h*0.66f);
		
		float pivot = Screen.width-w;
		// The hit box's x is shifted by paddingFix, which reduces to w - h - textWidth - 0.2h
		// independent of the screen width. For example, with w=450, h=80 and text measuring 0, the
		// box moves 354 px to the right.
		float padding = Screen.width-h-GUI.skin.label.CalcSize(new GUIContent(text)).x-h*0.2f;
		float paddingFix = padding-pivot;
		
		rect.x += paddingFix;
		
		GUI.color = Color.black;
		
		// Insets the icon by 10.4% of h on every side inside the rightmost h-by-h square.
		float paddingTexture = 0.104f*h;
		GUI.DrawTexture(new Rect(x+w-h+paddingTexture,y+paddingTexture,h-paddingTexture-paddingTexture,h-paddingTexture-paddingTexture),texture);
		
		return ThatUtil.InputPressedWithinRect(rect);
	}
	
	/// <summary>
	/// Draws the icon in black, filling the rightmost h-by-h square of the box with no inset. The
	/// label is drawn one square further left, and the press is tested on the paddingFix-shifted
	/// box.
	/// </summary>
	bool Button_Image_Sound(string text, string chinese,float x,float y,float w,float h, TextAnchor anchor, Texture2D texture, Color highLightColor) {
		float bWidth = Screen.height*0.01f;
		
		Rect rect = new Rect(x,y,w,h);
		GUI.skin.label.fontSize = (int)(h*0.66f);
		
		float pivot = Screen.width-w;
		float padding = Screen.width-h-GUI.skin.label.CalcSize(new GUIContent(text)).x-h*0.2f;
		float paddingFix = padding-pivot;
		
		rect.x += paddingFix;
		
		GUI.color = Color.black;
		
		float paddingTexture = 0.00f*h;
		GUI.DrawTexture(new Rect(x+w-h+paddingTexture,y+paddingTexture,h-paddingTexture-paddingTexture,h-paddingTexture-paddingTexture),texture);
		
		GUI.skin.label.alignment = anchor;
		GUI.skin.label.fontSize = (int)(h*0.66f);
		
		// The label is drawn at x - h, and then the shift is undone so the hit test uses the
		// shifted box rather than the label position.
		rect.x -= h+paddingFix;
		GUI.Label(rect,IsChinese ? chinese : text);
		rect.x += h+paddingFix;
		
		return ThatUtil.InputPressedWithinRect(rect);
	}
	

	/// <summary>
	/// A square 13.5% of screen height wide, centred near 49% of the width and hanging from the top
	/// edge. At offset 1 it is lifted by its full height, so it sits just above the screen.
	/// </summary>
	bool Button_Image_Camera(float offset) {
		float baseWidth = Screen.height*0.135f;
		
		float x = Screen.width*0.49f-baseWidth/2.0f;
		Rect rect = new Rect(x,-baseWidth*offset,baseWidth,baseWidth);
		
		
		GUI.color = Color.white;
		
		GUI.DrawTexture(rect,cameraTexture);
		
		return ThatUtil.InputPressedWithinRect(rect);
	}

	/// <summary>
	/// Like Button_Image_Sound, but also draws a black fill and a border in highLightColor around
	/// the shifted box, and insets the icon by 15% of h.
	/// </summary>
	bool Button_Image(string text, string chinese,float x,float y,float w,float h, TextAnchor anchor, Texture2D texture, Color highLightColor) {
		float bWidth = Screen.height*0.01f;
		
		Rect rect = new Rect(x,y,w,h);
		GUI.skin.label.fontSize = (int)(h*0.66f);
		
		float pivot = Screen.width-w;
		float padding = Screen.width-h-GUI.skin.label.CalcSize(new GUIContent(text)).x-h*0.2f;
		float paddingFix = padding-pivot;
		
		rect.x += paddingFix;
		
		GUI.color = Color.black;
		GUI.DrawTexture(rect,whitePixel);
		
		GUI.color = highLightColor;
		
		GUI.DrawTexture(new Rect(rect.x-bWidth,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(rect.x,y-bWidth,w,bWidth),whitePixel);
		GUI.DrawTexture(new Rect(rect.x+w,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(rect.x,y+h,w,bWidth),whitePixel);
		
		
		
		float paddingTexture = 0.15f*h;
		GUI.DrawTexture(new Rect(x+w-h+paddingTexture,y+paddingTexture,h-paddingTexture-paddingTexture,h-paddingTexture-paddingTexture),texture);
		
		GUI.skin.label.alignment = anchor;
		GUI.skin.label.fontSize = (int)(h*0.66f);
		
		rect.x -= h+paddingFix;
		GUI.Label(rect,IsChinese ? chinese : text);
		rect.x += h+paddingFix;
		
		return ThatUtil.InputPressedWithinRect(rect);
	}

	/// <summary>
	/// Button with caller-chosen colours: textColor tints both the border and the text, and
	/// backColor tints the fill.
	/// </summary>
	bool Button(string text, string chinese, float x,float y,float w,float h,Color textColor, Color backColor) {
		float bWidth = Screen.height*0.01f;
		
		Rect rect = new Rect(x,y,w,h);
		
		GUI.color = backColor;
		GUI.DrawTexture(rect,whitePixel);
		
		GUI.color = textColor;
		
		GUI.DrawTexture(new Rect(x-bWidth,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y-bWidth,w,bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x+w,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y+h,w,bWidth),whitePixel);
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int)(h*0.66f);
		GUI.Label(rect,IsChinese ? chinese : text);
		
		return ThatUtil.InputPressedWithinRect(rect);
	}
	
	/// <summary>
	/// bPercentage sets the border thickness as a fraction of screen height; the credits rows use
	/// 0.005 for a thinner line than the default 0.01.
	/// </summary>
	bool Button(string text, string chinese, float x,float y,float w,float h,Color textColor, Color backColor, float bPercentage) {
		float bWidth = Screen.height*bPercentage;
		
		Rect rect = new Rect(x,y,w,h);
		
		GUI.color = backColor;
		GUI.DrawTexture(rect,whitePixel);
		
		GUI.color = textColor;
		
		GUI.DrawTexture(new Rect(x-bWidth,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y-bWidth,w,bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x+w,y-bWidth,bWidth,h+bWidth+bWidth),whitePixel);
		GUI.DrawTexture(new Rect(x,y+h,w,bWidth),whitePixel);
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int)(h*0.66f);
		GUI.Label(rect,IsChinese ? chinese : text);
		
		return ThatUtil.InputPressedWithinRect(rect);
	}


	public Texture2D whitePixel;
	/// <summary>
	/// Unity may call this several times per frame. Each call redraws everything in order, so later
	/// blocks, such as the fade and saving overlays, appear on top.
	/// </summary>
	void OnGUI () {
		CleanButtons();
		
		// A 1x1 white texture is created once. GUI.color then tints it to draw every filled
		// rectangle and border.
		if (whitePixel == null) {
			whitePixel = new Texture2D(1,1,TextureFormat.ARGB32,false);
			whitePixel.SetPixel(0,0,Color.white);
			whitePixel.Apply();
		}
	
		GUI.skin = guiSkin;
		
		float width = Screen.width;
		float height = Screen.height;
		// Saved so that the sizes changed by the screens can be restored before the overlays are
		// drawn.
		int originalFontSize = GUI.skin.label.fontSize;
		
		// These sizes are fractions of screen height for the corner "Menu" buttons, so those
		// buttons keep their proportions on wide screens.
		float bottomButtonHeight = 0.13f;
		float bottomButtonWidth = 0.47f;
		
		float topCenterButtonHeight = 0.51f;
		float topCenterButtonWidth = 0.7f;
		
		if (shopOffset < 1.0f) {
			GUI.color = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			DrawHearts(shopOffset);
		}
		
		if (menuOffset < 1.0f) {
		
			GUI.color = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
			// Play slides in from the right edge. The title below it slides in from the left, with
			// black text and border over a fully transparent fill.
			rectMenuPlayPressed = Button("Play",">>> 开始 <<<",width*0.0f+width*menuOffset,height*0.6f,width*1.0f,height*0.15f);
		
			rectMenuCreditPressed = Button(".Wave","点阵浪潮",width*0.0f-width*menuOffset,height*0.1f,width*1.0f,height*0.2f,Color.black,new Color(1,1,1,0));
			
			DrawSound(menuOffset);
			DrawMusic(menuOffset);
		}
		
		if (creditOffset < 1.0f) {
			GUI.color = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			
			// The back button sits in the top-left corner and slides out diagonally by exactly its
			// own width and height, so at offset 1 it is just off-screen.
			rectCreditBackPressed = Button("<<< Menu","<<< 菜单",0.0f-height*bottomButtonWidth*creditOffset,0.0f-height*bottomButtonHeight*creditOffset,height*bottomButtonWidth,height*bottomButtonHeight);
			
			if (showCreditBonus && ThatDataManager.StoreUnlocked) {
				for (int i = 0; i < str2.Length; i++) {
					// Odd rows slide in from the right and even rows from the left. Each row is
					// 6.5% of the height, starting at 25%, so the eleventh row starts at 90%.
					Button(str2[i],str2[i],width*0.0f+width*creditOffset*(i%2 == 1 ? 1 : -1),height*0.25f+height*0.065f*i,width*1.0f,height*0.065f,Color.white,Color.black,0.005f);
				}
			}
			
			else {
				for (int i = 0; i < str.Length; i++) {
					Button(str[i],str[i],width*0.0f+width*creditOffset*(i%2 == 1 ? 1 : -1),height*0.25f+height*0.065f*i,width*1.0f,height*0.065f,Color.white,Color.black,0.005f);
				}
			}
			DrawHearts(creditOffset);
		}
		if (rateOffset < 1.0f) {
			// Once the store is unlocked, the rate screen shows the store items instead of the
			// rating prompt.
			if (ThatDataManager.StoreUnlocked) {
				
				GUI.color = Color.white;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				rectRateBackPressed = Button("<<< Menu","<<< 菜单",0.0f-height*bottomButtonWidth*rateOffset,0.0f-height*bottomButtonHeight*rateOffset,height*bottomButtonWidth,height*bottomButtonHeight);
				string s = "Restore Purchases";
				rectShopRestorePurchases = Button(s,s,width*0.0f-width*rateOffset,height*0.25f,width*1.0f,height*0.1f);
				
				string str = "10 More Songs";
				string strExtra = string.Empty;
				// The On/Off suffix appears only after the item is bought, and then it shows the
				// current toggle state.
				if (ThatDataManager.IAP_Is20SongUnlock) {
					strExtra = (ThatDataManager.Is20SongUnlock ? " >>On<<" : " >>Off<<");
				}
				str += strExtra;
				rectShop10SongPressed = Button(str,str,width*0.0f+width*rateOffset,height*0.4f,width*1.0f,height*0.15f);
				
				string str2 = "Reverse Colors";
				string str2Extra = string.Empty;
				if (ThatDataManager.IAP_IsReverseColor) {
					str2Extra = (ThatDataManager.IsReverseColor ? " >>On<<" : " >>Off<<");
				}
				str2 += str2Extra;
				rectShopReverseColorPressed = Button(str2,str2,width*0.0f-width*rateOffset,height*0.6f,width*1.0f,height*0.15f);
				
				string str3 = "Spiky Line";
				string str3Extra = string.Empty;
				if (ThatDataManager.IAP_IsDashLine) {
					str3Extra = (ThatDataManager.IsDashLine ? " >>On<<" : " >>Off<<");
				}
				str3 += str3Extra;
				rectShopSpikyLinePressed = Button(str3,str3,width*0.0f+width*rateOffset,height*0.8f,width*1.0f,height*0.15f);
			} else {
				GUI.color = Color.white;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				rectRateBackPressed = Button("<<< Menu","<<< 菜单",0.0f-height*bottomButtonWidth*rateOffset,0.0f-height*bottomButtonHeight*rateOffset,height*bottomButtonWidth,height*bottomButtonHeight);
				
				rectRateYesPressed = Button("Rate?",">>> 评分 <<<",width*0.00f+width*rateOffset,height*0.4f,width*1.0f,height*0.15f);
				rectRateNoPressed = Button("No" ,"别",width*0.00f-width*rateOffset,height*0.6f,width*1.0f,height*0.15f);
				// The OR keeps the earlier "Rate?" result, so either button sets
				// rectRateYesPressed.
				rectRateYesPressed = Button("Yes","是的",width*0.00f+width*rateOffset,height*0.80f,width*1.0f,height*0.15f) || rectRateYesPressed;
			}
			
			DrawHearts(rateOffset);
		}
		
		if (modeOffset < 1.0f) {
			GUI.color = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			
			rectModeMenuPressed = Button("<<< Menu","<<< 菜单",0.0f-height*bottomButtonWidth*modeOffset,0.0f-height*bottomButtonHeight*modeOffset,height*bottomButtonWidth,height*bottomButtonHeight);
			
			rectModeTutorialPressed = Button("Tutorial (*)","教程",width*0.00f-width*modeOffset,height*0.3f,width*1.0f,height*0.15f);
			rectModeRandomPressed = Button("Random   (**)","随机",width*0.00f+width*modeOffset,height*0.5f,width*1.0f,height*0.15f);
			rectModeRotationPressed = Button("Rotation (***)","旋转",width*0.00f-width*modeOffset,height*0.7f,width*1.0f,height*0.15f);
			
			DrawHearts(modeOffset);
		}
		
		if (scoreOffset < 1.0f) {
			GUI.color = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;

			rectScoreMenuPressed = Button("<<< Menu","<<< 菜单",0.0f-height*bottomButtonWidth*scoreOffset,0.0f-height*bottomButtonHeight*scoreOffset,height*bottomButtonWidth,height*bottomButtonHeight);
			
			rectScoreLeaderboardPressed = Button("Leaderboard","排行榜",width*0.00f-width*scoreOffset,height*0.6f,width*1.0f,height*0.15f);
			rectScoreAchievementPressed = Button("Achievements","成就",width*0.00f+width*scoreOffset,height*0.8f,width*1.0f,height*0.15f);
			
			DrawHearts(scoreOffset);
		}
		
		if (difficultyOffset < 1.0f) {
			
			// Limiting these key checks to the Repaint event keeps one key release from acting
			// once for every OnGUI call in that frame.
			if (Event.current.type == EventType.Repaint && Input.GetKey(KeyCode.Space) && Input.GetKeyUp(KeyCode.D)) {
				IAP.Instance().ConsumeHeart();
			}
			if (Event.current.type == EventType.Repaint && Input.GetKey(KeyCode.Space) && Input.GetKeyUp(KeyCode.F)) {
				IAP.Instance().ProduceHeart(1);
			}
			
			bool hasHearts = IAP.Instance().HasHeart();
			// While the selected difficulty is locked, red text names the requirement: 30 seconds
			// on the difficulty below it.
			if (!thatDataManager.isUnlocked){
				if (IsChinese) {
					string s = "在" + thatDataManager.GetCurrentDifficultyMinusOne() + "等级中坚持30秒解锁";
					Button(s,s,0.0f+width*difficultyOffset,height*0.66f,width*1.0f,height*0.07f,Color.red,Color.black);
				} else {
					string s = "Reach 30 Seconds On " + thatDataManager.GetCurrentDifficultyMinusOne();
					Button(s,s,0.0f+width*difficultyOffset,height*0.66f,width*1.0f,height*0.07f,Color.red,Color.black);
				}
				Button("LOCKED","锁定",0.0f+width*difficultyOffset,height*0.22f,width*1.0f,height*0.07f,Color.red,Color.black);
			}
			
			// The mode and difficulty names use the default colours only when the difficulty is
			// unlocked and a heart is available; otherwise they are drawn in red on black.
			if (thatDataManager.isUnlocked && hasHearts) {
				Button(thatDataManager.GetCurrentMode(),thatDataManager.GetCurrentMode(),0.0f-width*difficultyOffset,height*0.3f,width*1.0f,height*0.15f);
				Button(thatDataManager.GetCurrentDifficulty(),thatDataManager.GetCurrentDifficulty(),0.0f+width*difficultyOffset,height*0.5f,width*1.0f,height*0.15f);
			} else {
				Button(thatDataManager.GetCurrentMode(),thatDataManager.GetCurrentMode(),0.0f-width*difficultyOffset,height*0.3f,width*1.0f,height*0.15f, Color.red, Color.black);
				Button(thatDataManager.GetCurrentDifficulty(),thatDataManager.GetCurrentDifficulty(),0.0f+width*difficultyOffset,height*0.5f,width*1.0f,height*0.15f, Color.red, Color.black);
			}
			
			rectDifficultyModePressed = Button("<<< Style","<<< 模式",0.0f-height*0.5f*difficultyOffset,0.0f-height*bottomButtonHeight*difficultyOffset,height*0.5f,height*bottomButtonHeight);
			
			// The arrows are squares of 40% by 20% of screen height. The right one is anchored so
			// that its right edge meets the screen edge when the screen is settled.
			rectDifficultyLeftPressed = Button("<<<","<<<",width*0.00f-height*0.4f*difficultyOffset,height*0.75f,height*0.4f,height*0.2f);
			rectDifficultyRightPressed = Button(">>>",">>>",width-height*0.4f+height*0.4f*difficultyOffset,height*0.75f,height*0.4f,height*0.2f);
			
			DrawHearts(difficultyOffset);
		}
		
		// This block and the next share the same condition: this one draws the death-screen
		// buttons and the next draws the time panel.
		if (deathScreenOffset < 1.0f) {
			rectDeadMenuButtonPressed = Button("<<< Menu","<<< 菜单",0.0f-height*bottomButtonWidth*deathScreenOffset,0.0f-height*bottomButtonHeight*deathScreenOffset,height*bottomButtonWidth,height*bottomButtonHeight);

			Button("Play Dot Wave on Android/IOS","N/A",0.00f+width*deathScreenOffset,height*0.175f,width*1.00f,height*0.08f);
		}
		
		if (deathScreenOffset < 1.0f) {
			float bWidth = height*0.01f;
			
			// The panel slides in from the left and gets borders on its top, bottom and right
			// sides only.
			float x = 0.0f-deathScreenOffset*width;
			float y = height*0.3f;
			float w = width;
			float h = height*0.4f;

			GUI.color = front;
			GUI.DrawTexture(new Rect(x,y-bWidth,w,bWidth),whitePixel);
			
			GUI.color = back;
			GUI.DrawTexture(new Rect(x,y,w,h),whitePixel);
			
			GUI.color = front;
			GUI.DrawTexture(new Rect(x,y+h,w,bWidth),whitePixel);
			
			GUI.color = front;
			GUI.DrawTexture(new Rect(x+w,y,bWidth,h),whitePixel);
	
			GUI.color = front;
			
			bool useBestTime = false;
			// With no best time recorded yet, the current run is shown as the best.
			if (thatDataManager.bestTime <= 0.0f) {
				useBestTime = true;
			}
			
			float tempTime = useBestTime ? thatDataManager.currentTime : thatDataManager.bestTime;
			string str = (IsChinese ? "最好成绩: " : "Best: ") + FormatTimeLeft(tempTime) + FormatTimeRight(tempTime);
			string str2 = string.Empty + FormatTimeLeft(thatDataManager.currentTime) + FormatTimeRight(thatDataManager.currentTime);
			
			GUI.skin.label.fontSize = (int)(h*0.28f);
			
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			GUI.Label(new Rect(x+width*0.07f,y+h*-0.05f,width,h*0.45f),str);

			// The underline spans the measured "Best" text plus 7% of the width. The high-score
			// sound plays once the panel is within 0.1 of settled, and playedHighScore keeps it
			// from repeating on later passes.
			if (!useBestTime && thatDataManager.NewHighScore()) {
				float highlightWidth = GUI.skin.label.CalcSize(new GUIContent(str)).x;
				highlightWidth += width*0.07f;
				GUI.DrawTexture(new Rect(x+width*0.035f,y+h*0.16f,highlightWidth,h*0.05f),whitePixel);
			
				if (deathScreenOffset <= 1.0f*0.1f && thatSoundManager.playedHighScore == false) {
					thatSoundManager.Play(thatSoundManager.audioHighscore,1.0f,1.0f);
					thatSoundManager.playedHighScore = true;
				}
			}
			
			// The "New" line uses a slightly smaller font (32% rather than 36% of the panel
			// height) to make room for its prefix.
			if (thatDataManager.NewHighScore()) {
				GUI.skin.label.fontSize = (int)(h*0.32f);
			} else {
				GUI.skin.label.fontSize = (int)(h*0.36f);
			}
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			
			if (thatDataManager.NewHighScore()) {
				GUI.Label(new Rect(x+width*0.07f,y+h*0.2f,width*2.0f,h*0.65f),(IsChinese ? "高分" : "New: ") + str2);
			} else {
				GUI.Label(new Rect(x+width*0.07f,y+h*0.2f,width*2.0f,h*0.65f),str2);
			}
			
			GUI.skin.label.fontSize = (int)(h*0.18f);
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			
			// The mode and difficulty line turns red when no hearts remain.
			if (IAP.Instance().GetHeartCount() == 0) {
				GUI.color = Color.red;
			}
			string unlock = "<" + thatDataManager.GetCurrentMode() + "><" + thatDataManager.GetCurrentDifficulty() + ">";
			GUI.Label(new Rect(x+width*0.07f,y+h*0.66f,width,h*0.36f),unlock);
		}
		
		
		
		if (gameOffset < 1.0f) {
			
			if (ThatDataManager.IsTutorial) {
				int tutorialPhase = ThatDataManager.TutorialPhase;
				
				// Phases 0 and 2 show the up arrow with "Hold!", phases 1 and 3 show the down
				// arrow with "Release!", and phase 4 shows "Avoid!". Any other phase draws
				// nothing.
				if (tutorialPhase == 0 || tutorialPhase == 2) {
					DrawTutorialSinWaveTexture(arrowUpTexture);
					DrawTutorialTextDirection("Hold!");
				}
				else if (tutorialPhase == 1 || tutorialPhase == 3) {
					DrawTutorialSinWaveTexture(arrowDownTexture);
					DrawTutorialTextDirection("Release!");
				}
				else if (tutorialPhase == 4) {
					DrawTutorialTextAvoid("Avoid!");
				}
			}
		}
		
		
		if (gameOffset < 1.0f && !HideTimeDebug) {
			// The box is 0.48 of screen height wide (four times 0.12) and slides in from the
			// right.
			float tempBWidth = height*0.12f;
			float dist = tempBWidth*4.0f;
			float distFix = dist*gameOffset;
			
			Rect rectScoreTotal = new Rect(width-dist+distFix,0,dist,tempBWidth);
			Rect rectScoreTotali = rectScoreTotal;
			
			GUI.skin.label.fontSize = (int)(rectScoreTotal.height*0.62f);
			
			string numbers = FormatTimeLeft(thatDataManager.currentTime);
			string numbers2 = FormatTimeRight(thatDataManager.currentTime);
			
			float widthTest = GUI.skin.label.CalcSize(new GUIContent(string.Empty+numbers+numbers2)).x;
			
			// A negative shift of text width plus 4% of height. Keeping only the smallest value
			// seen stops the box from jittering as digits change width.
			float minScoreWidth = -widthTest-height*0.04f;
			if (minScoreWidth < maxScoreWidth) {
				maxScoreWidth = minScoreWidth;
			}
			
			// This places the box's left edge at the screen width, plus the slide offset, plus
			// maxScoreWidth. For example, with 200 px of text on a 1000 px tall screen, the
			// settled box starts 240 px from the right edge.
			rectScoreTotal.x += rectScoreTotal.width+maxScoreWidth;
			
			// The text uses the unshifted rectangle raised by 1.5% of height, not the shifted box.
			rectScoreTotali.y -= height*0.015f;
			
			Rect rectScoreTotalTa = rectScoreTotal;
			rectScoreTotalTa.height *= 0.8f;
			
			GUI.color = back;
			GUI.DrawTexture(rectScoreTotalTa,whitePixel);
			
			GUI.color = front;
			
			float bWidth = height*0.01f;
			
			Rect rect1 = rectScoreTotalTa;
			rect1.x -= bWidth;
			rect1.width = bWidth;
			GUI.DrawTexture(rect1,whitePixel);
			
			Rect rect2 = rectScoreTotalTa;
			rect2.x -= bWidth;
			rect2.width += bWidth;
			rect2.y += rect2.height;
			rect2.height = bWidth;
			GUI.DrawTexture(rect2,whitePixel);
			
			Rect extraNumberRect = rectScoreTotali;
			Rect extraNumber2Rect = rectScoreTotali;
			
			// The seconds part is right-aligned in the left 70% and the hundredths part is
			// left-aligned in the remaining 30%, so the join between them stays fixed while the
			// digits change.
			extraNumberRect.width *= 0.7f;
			extraNumber2Rect.width -= extraNumberRect.width;
			extraNumber2Rect.x += extraNumberRect.width;
			
			GUI.skin.label.alignment = TextAnchor.MiddleRight;
			GUI.Label(extraNumberRect,string.Empty+numbers);
			
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			GUI.Label(extraNumber2Rect,string.Empty+numbers2);
		}
		
		
		// Restored here so the overlays below start from the skin's own font size.
		GUI.skin.label.fontSize = originalFontSize;
		
		
		// The fade is drawn after all screens so that it darkens everything beneath it.
		if (ThatMainGame.fFullScreenAlpha > 0.0f) {
			Color fade = Color.black;
			fade.a = ThatMainGame.fFullScreenAlpha;
			GUI.color = fade;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),whitePixel);
			
			GUI.color = Color.white;
		}
		
		// Promotion and restore messages appear over a 92% black cover, with all text fading in
		// with PROMOTION_ALPHA.
		if (ThatMainGame.PROMOTION_ALPHA > 0.0f) {
			GUI.color = new Color(0,0,0,ThatMainGame.PROMOTION_ALPHA*0.92f);
			GUI.DrawTexture(new Rect(0,0,(int)width,(int)height),whitePixel);
			
			GUI.color = new Color(1,1,1,ThatMainGame.PROMOTION_ALPHA);
			
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			if (ThatMainGame.IS_PROMOTION_GUI) {
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.4f),(int)width,(int)(height*0.1f)), "Promo Period!");
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.5f),(int)width,(int)(height*0.1f)), "No Ads! Everything Unlocked!");
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.6f),(int)width,(int)(height*0.1f)), "Tap To Continue!");
			}
			else if (!ThatMainGame.RESTORED_FAILED) {
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.4f),(int)width,(int)(height*0.1f)), "Purchases has been restored!");
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.5f),(int)width,(int)(height*0.1f)), ">.<");
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.6f),(int)width,(int)(height*0.1f)), "Have fun! :D");
			}
			else {
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.4f),(int)width,(int)(height*0.1f)), "Unable to connect to server !");
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.5f),(int)width,(int)(height*0.1f)), ">.<");
				GUI.skin.label.fontSize = (int)(Screen.height*0.07f);
				GUI.Label(new Rect(0.0f,(int)(height*0.6f),(int)width,(int)(height*0.1f)), "Try again later!");
			}
		}
		
		if (savingAlpha > 0.0f) {
			// The saving overlay is drawn last, over a half-strength black cover, so it stays on
			// top of every other layer.
			GUI.color = new Color(0,0,0,savingAlpha*0.5f);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),whitePixel);
	
			GUI.color = new Color(1,1,1,savingAlpha);
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			
			GUI.skin.label.fontSize = (int)(Screen.height*0.1f);
			Vector2 size = GUI.skin.label.CalcSize(new GUIContent("..."));
			
			string str = string.Empty;
			// The dot phase shows 0, 1, 2 and then 3 dots, one quarter of each cycle apart.
			float dotsPhase = (timeSince%1.0f);
			
			if (dotsPhase < 0.25f) {
				str = string.Empty;
			} else if (dotsPhase < 0.5f) {
				str = ".";
			} else if (dotsPhase < 0.75f) {
				str = "..";
			} else {
				str = "...";
			}
			
			// The text starts at the left edge of where a centred "..." would begin and is
			// left-aligned, so the dots grow to the right without the first dot moving.
			GUI.Label(new Rect(Screen.width*0.5f-size.x*0.5f,0.0f*height,width,height),str);
		}
	}
	
	/// <summary>
	/// Draws screen-centred text in the wall colour, with alpha = clamp01((1 - elapsed/duration) *
	/// 3). The text stays opaque for the first two thirds of the phase and then fades out: with
	/// duration 3, alpha is 1 at t=2 and 0.5 at t=2.5.
	/// </summary>
	void DrawTutorialTextAvoid(string str) {
		Color c = thatMainGame.thatTriangleManager.wallColor;
		float timeElasped = ThatDataManager.TutorialPhase5ElaspedTime;
		float duration = ThatDataManager.TutorialPhase5Duration;
		
		c.a = Mathf.Clamp01((1.0f-(timeElasped/duration))*3.0f);
		
		GUI.color = c;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int)(Screen.height*0.15f);
		GUI.Label(new Rect(0.0f,0.0f,Screen.width+0.0f,Screen.height+0.0f),str);
	}

	/// <summary>
	/// Draws fully opaque wall-coloured text at 10% of screen height, centred in an area that
	/// starts 10% down the screen.
	/// </summary>
	void DrawTutorialTextDirection(string str) {
		Color c = thatMainGame.thatTriangleManager.wallColor;
		c.a = 1.0f;
		GUI.color = c;
		
		float height = Screen.height;
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		GUI.skin.label.fontSize = (int)(Screen.height*0.1f);
		GUI.Label(new Rect(0.0f,height*0.1f,Screen.width+0.0f,height*1.1f),str);
	}

	void DrawTutorialSinWaveTexture(Texture2D texture) {
		float width = Screen.width;
		float height = Screen.height;
		
		
		float baseWidth = Screen.height*0.1f;
		
		float x = Screen.width*0.5f-baseWidth/2.0f;
		// Bobs the arrow by up to 4% of screen height at 8 rad/s, a period of about 0.79 s.
		float sinOffset = Mathf.Sin(Time.timeSinceLevelLoad*8.0f)*Screen.height*0.04f;
		Rect rect = new Rect(x,height*0.5f-baseWidth/2.0f+sinOffset,baseWidth,baseWidth);
		
		
		GUI.color = thatMainGame.thatTriangleManager.wallColor;
		
		GUI.DrawTexture(rect,texture);
	}

	void DrawHearts(float offset) {
	}
	
	/// <summary>
	/// The icon box slides in from the right: x goes from the full width at offset 1 to 55% of the
	/// width at offset 0. The current voice setting chooses the on or off texture.
	/// </summary>
	void DrawSound(float offset) {
		float width = Screen.width;
		float height = Screen.height;

		if (ThatDataManager.EnableVoice) {
			rectMenuVoicePressed = Button_Image_Sound(string.Empty,string.Empty,0.55f*width+0.45f*width*offset,height*0.005f,width*0.45f,height*0.13f-height*0.05f,TextAnchor.MiddleCenter,voiceOnTexture,Color.black);
		 }
		else {
			rectMenuVoicePressed = Button_Image_Sound(string.Empty,string.Empty,0.55f*width+0.45f*width*offset,height*0.005f,width*0.45f,height*0.13f-height*0.05f,TextAnchor.MiddleCenter,voiceOffTexture,Color.black);
		}
	}
	
	/// <summary>
	/// Uses the same arguments as DrawSound, so the music icon lands one square to the left of the
	/// voice icon.
	/// </summary>
	void DrawMusic(float offset) {
		float width = Screen.width;
		float height = Screen.height;
		
		if (ThatDataManager.EnableMusic) {
			rectMenuMusicPressed = Button_Image_MUSIC(string.Empty,string.Empty,0.55f*width+0.45f*width*offset,height*0.005f,width*0.45f,height*0.13f-height*0.05f,TextAnchor.MiddleCenter,musicOnTexture,Color.black);
		}
		else {
			rectMenuMusicPressed = Button_Image_MUSIC(string.Empty,string.Empty,0.55f*width+0.45f*width*offset,height*0.005f,width*0.45f,height*0.13f-height*0.05f,TextAnchor.MiddleCenter,musicOffTexture,Color.black);
		}
	}
	
	/// <summary>
	/// Returns whole seconds, with minutes only from 60 s upward. For example, 75.25 gives "1:15",
	/// 65 gives "1:05" and 5.2 gives "5".
	/// </summary>
	public string FormatTimeLeft(float time) {
		string output = string.Empty;
		
		if (time >= 60.0f) {
			int min = (int)(time)/60;
			output += min + ":";
		}
		
		// Seconds are padded to two digits only when a minutes part precedes them.
		int sec = (((int)time%60));
		if (sec < 10 && time >= 60.0f) {
			output += "0";
		}
		output += sec;
		
		return output;
	}
	
	
	/// <summary>
	/// Returns hundredths of a second, truncated and padded to two digits. For example, 75.25 gives
	/// ":25" and 3.0 gives ":00", so together with FormatTimeLeft 75.25 shows as "1:15:25".
	/// </summary>
	public string FormatTimeRight(float time) {
		string output = ":";
		
		int sec = (int)((time%60-(int)(time%60))*100.0f);
		
		if (sec < 10) {
			output +="0";
		}
		output += sec;
		
		return output;
	}
}
