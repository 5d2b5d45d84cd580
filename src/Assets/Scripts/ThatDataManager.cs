/*
 * Keeps the game's settings and progress: static feature, purchase, audio and tutorial flags, plus
 * the per-instance mode and difficulty choice that sets the best-time save key, the unlock state,
 * the shown names and the achievement and leaderboard IDs. Awake reads the stored flags into the
 * statics, and the Set and Purchase methods write each flag to both the static field and
 * PlayerPrefs, so the two stay in step. Mode and difficulty changes go through SetMode,
 * PlusDifficulty or MinusDifficulty, which recompute isUnlocked and reload bestTime from the key
 * for the new selection. Names and IDs sit in flat arrays, found by adding the difficulty counts
 * of earlier modes to currentDifficulty.
 */
using UnityEngine;

public class ThatDataManager : MonoBehaviour {

    public bool isUnlocked = true;

    /// <summary>
    /// The Is flags are written by the Set methods and the IAP_ flags by the Purchase methods, each
    /// under its own PlayerPrefs key, and all six are read back in Awake.
    /// </summary>
    public static bool IsReverseColor = false;
    public static bool IsDashLine = false;
    public static bool Is20SongUnlock = false;

    public static bool IAP_IsReverseColor = false;
    public static bool IAP_IsDashLine = false;
    public static bool IAP_Is20SongUnlock = false;

    public static bool StoreUnlocked = false;
    public static bool TempStoreUnlocked = false;

    public bool unlockedAchievementAfter30Seconds = false;

    public float currentTime = 0.0f;

    public static  string removeAdsSKU = "remove_ads";
    
    public static bool removeAdsPurchased;

    static public bool EnableMusic= true;
    static public bool EnableVoice = true;


    public static float TutorialPhase5Duration = 2.0f;
    public static float TutorialPhase5ElaspedTime = 0.0f;
    public static bool IsTutorial = false;

    public static int TutorialPhase = 1;



    string[] modesName = { "Random", "Rotation" };
    string[] modesNameChinese = {"随机", "旋转"};
    string[] modesNameSaveAlias = { "RAND", "ROTA" };
    /// <summary>
    /// One difficulty count per mode; the flat name, alias, achievement and leaderboard arrays hold
    /// one block per mode in this order, so these counts must add up to their length of 12.
    /// </summary>
    int[] modesDifficultyCount = { 6, 6 };
    string[] modeDifficultyName = { 
        "Hard", "Harder", "Hardest", "Hardestest", "Impossible", "OMG",
        "Hard", "Harder", "Hardest", "Hardestest", "Impossible", "OMG" };
    string[] modeDifficultyNameChinese = {
        "普通", "困难", "极难", "挑战", "变态", "抓狂",
        "普通", "困难", "极难", "挑战", "变态", "抓狂" };
    /// <summary>
    /// Joined after a mode alias to form the best-time key, e.g. mode 1 with difficulty 2 gives
    /// "ROTA" + "-3" = "ROTA-3".
    /// </summary>
    string[] modeDifficultyNameSaveAlias = { "-1", "-2", "-3", "-4", "-5", "-6", "-1", "-2", "-3", "-4", "-5", "-6" };
    string achievementAliasTapTapTap = "ACHIEVEMENT_ID_TAP_TAP_TAP";
    string achievementAliasCrash100 = "ACHIEVEMENT_ID_CRASH_100";
    string achievementAliasCrash1000 = "ACHIEVEMENT_ID_CRASH_1000";
    string[] achievementID = { 
        "ACHIEVEMENT_ID_01",
        "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03", "ACHIEVEMENT_ID_04", 
        "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06", "ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08", "ACHIEVEMENT_ID_09", "ACHIEVEMENT_ID_10", "ACHIEVEMENT_ID_11", "ACHIEVEMENT_ID_12" };
    string[] leaderBoardID = { 
       "LEADERBOARD_ID_01",
        "LEADERBOARD_ID_02", "LEADERBOARD_ID_03", "LEADERBOARD_ID_04", "LEADERBOARD_ID_05", "LEADERBOARD_ID_06", "LEADERBOARD_ID_07", "LEADERBOARD_ID_08", "LEADERBOARD_ID_09", "LEADERBOARD_ID_10", "LEADERBOARD_ID_11", "LEADERBOARD_ID_12" };

    /// <summary>
    /// Stored as 1 or 0 so that Awake can restore the choice on the next launch.
    /// </summary>
    public static void SetIs20SongUnlock(bool flag)
    {
        Is20SongUnlock = flag;

        PlayerPrefs.SetInt("vvvvvv", flag ? 1 : 0);
    }


    public static void SetIsReverseColor(bool flag)
    {
        IsReverseColor = flag;

        PlayerPrefs.SetInt("vvvvv", flag ? 1 : 0);
    }


    public static void SetIsDashLine(bool flag)
    {
        IsDashLine = flag;

        PlayerPrefs.SetInt("vvvv", flag ? 1 : 0);
    }

    void Awake()
    {
        // Only a stored 1 reads as true; a missing key falls back to 0 and so to false.
        removeAdsPurchased = PlayerPrefs.GetInt(removeAdsSKU, 0) == 1 ? true : false;

        IAP_IsReverseColor = PlayerPrefs.GetInt("gggggg", 0) == 1 ? true : false;
        IAP_IsDashLine = PlayerPrefs.GetInt("ggggg", 0) == 1 ? true : false;
        IAP_Is20SongUnlock = PlayerPrefs.GetInt("gggg", 0) == 1 ? true : false;

        Is20SongUnlock = PlayerPrefs.GetInt("vvvvvv", 0) == 1 ? true : false;
        IsReverseColor = PlayerPrefs.GetInt("vvvvv", 0) == 1 ? true : false;
        IsDashLine = PlayerPrefs.GetInt("vvvv", 0) == 1 ? true : false;
    }

    /// <summary>
    /// The checks are separate ifs using Contains, so one SKU string holding several of these
    /// substrings triggers every matching purchase, and an unmatched SKU changes nothing but is
    /// still printed.
    /// </summary>
    public static void PurchaseSKU(string sku)
    {
        if (sku.Contains("remove_ads"))
        {
            PurchaseRemoveAds();
        }
        if (sku.Contains("unlock_10_songs"))
        {
            PurchaseIs20SongUnlock();
        }
        if (sku.Contains("unlock_reverse_color"))
        {
            PurchaseIsReverseColor();
        }
        if (sku.Contains("unlock_spiky_line"))
        {
            PurchaseIsDashLine();
        }

        print("Purchased: " + sku);
    }

    public static void PurchaseRemoveAds()
    {
        // Purchase methods only ever write 1, so nothing in this class clears an owned item.
        PlayerPrefs.SetInt(removeAdsSKU, 1);
        removeAdsPurchased = true;
    }

    public static void PurchaseIsReverseColor()
    {
        PlayerPrefs.SetInt("gggggg", 1);
        IAP_IsReverseColor = true;
    }

    public static void PurchaseIsDashLine()
    {
        PlayerPrefs.SetInt("ggggg", 1);
        IAP_IsDashLine = true;
    }

    public static void PurchaseIs20SongUnlock()
    {
        PlayerPrefs.SetInt("gggg", 1);
        IAP_Is20SongUnlock = true;
    }


	// Use this for initialization
	void Start () {
        currentTime = 0.0f;
	}

    public void ResetTime()
    {
        currentTime = 0.0f;
    }

    /// <summary>
    /// Adds whatever delta the caller passes in; currentTime returns to zero only through Start or
    /// ResetTime.
    /// </summary>
    public void IncreaseTime(float deltaTime)
    {
        currentTime += deltaTime;
    }

    public bool NewHighScore()
    {
        // Strictly greater, so tying the stored best does not count; bestTime must have been
        // loaded for the current key first.
        return currentTime > bestTime;
    }

    public string GetAchievementAliasTapTapTap()
    {
        return achievementAliasTapTapTap;
    }

    public string GetAchievementAliasCrash100()  
    {
        return achievementAliasCrash100;
    }

    public string GetAchievementAliasCrash1000()
    {
        return achievementAliasCrash1000;
    }

    public string GetCurrentKey()
    {
        return "" + modesNameSaveAlias[currentMode] + modeDifficultyNameSaveAlias[currentDifficulty];
    }

    public float LoadBestTime()
    {
        // Also caches the value in bestTime, which NewHighScore and SaveBestTime compare against.
        bestTime = PlayerPrefs.GetFloat(GetCurrentKey(), 0.0f);

        return bestTime;
    }

    public void SaveBestTime(float currentTime)
    {
        // Keeps the larger of the two, so a worse run never lowers the stored best; this relies on
        // bestTime having been loaded for the same key.
        float toSave = Mathf.Max(currentTime, bestTime);

        PlayerPrefs.SetFloat(
            GetCurrentKey(),
            toSave);
    }

    /// <summary>
    /// Difficulties 0 to 2 are always open; from 3 up, the previous difficulty in the same mode
    /// needs a stored best of at least 30, e.g. mode 0 difficulty 3 checks key "RAND-3".
    /// </summary>
    public void MarkIsUnlocked()
    {
        if (currentDifficulty >= 3)
        {
            int previousDifficulty = currentDifficulty - 1;
            if (PlayerPrefs.GetFloat("" + modesNameSaveAlias[currentMode] + modeDifficultyNameSaveAlias[previousDifficulty], 0.0f) >= 30.0f)
            {
                isUnlocked = true;
            }
            else
            {
                isUnlocked = false;
            }
        }
        else
        {
            isUnlocked = true;
        }
    }

    public int currentMode;
    public int currentDifficulty;
    /// <summary>
    /// Each mode maps difficulties 0 to 5 to the same clips; any other mode or difficulty value
    /// plays nothing.
    /// </summary>
    private void PlaySound()
    {
        if (currentMode == 0)
        {
            if (currentDifficulty == 0)
            {
                thatSoundManager.Play(thatSoundManager.audioHard, 1.0f, 1.0f);
            }
            if (currentDifficulty == 1)
            {
                thatSoundManager.Play(thatSoundManager.audioHarder, 1.0f, 1.0f);
            }
            if (currentDifficulty == 2)
            {
                thatSoundManager.Play(thatSoundManager.audioHardest, 1.0f, 1.0f);
            }
            if (currentDifficulty == 3)
            {
                thatSoundManager.Play(thatSoundManager.audioHardestest, 1.0f, 1.0f);
            }
            if (currentDifficulty == 4)
            {
                thatSoundManager.Play(thatSoundManager.audioImpossible, 1.0f, 1.0f);
            }
            if (currentDifficulty == 5)
            {
                thatSoundManager.Play(thatSoundManager.audioOMG, 1.0f, 1.0f);
            }
        }
        if (currentMode == 1)
        {
            if (currentDifficulty == 0)
            {
                thatSoundManager.Play(thatSoundManager.audioHard, 1.0f, 1.0f);
            }
            if (currentDifficulty == 1)
            {
                thatSoundManager.Play(thatSoundManager.audioHarder, 1.0f, 1.0f);
            }
            if (currentDifficulty == 2)
            {
                thatSoundManager.Play(thatSoundManager.audioHardest, 1.0f, 1.0f);
            }
            if (currentDifficulty == 3)
            {
                thatSoundManager.Play(thatSoundManager.audioHardestest, 1.0f, 1.0f);
            }
            if (currentDifficulty == 4)
            {
                thatSoundManager.Play(thatSoundManager.audioImpossible, 1.0f, 1.0f);
            }
            if (currentDifficulty == 5)
            {
                thatSoundManager.Play(thatSoundManager.audioOMG, 1.0f, 1.0f);
            }
        }
    }

    public void SetMode(int newIndex)
    {
        currentMode = newIndex;
        // Keeps the old difficulty within the new mode's range before keys and indexes are built
        // from it.
        currentDifficulty = Mathf.Clamp(currentDifficulty, 0, modesDifficultyCount[currentMode] - 1);
        MarkIsUnlocked();
        LoadBestTime();
    }

    public void MinusDifficulty()
    {
        // Wraps around, so with 6 difficulties going down from 0 gives 5.
        currentDifficulty--;
        if (currentDifficulty < 0)
        {
            currentDifficulty += modesDifficultyCount[currentMode];
        }
        MarkIsUnlocked();
        LoadBestTime();
        PlaySound();
    }

    public void PlusDifficulty()
    {
        // Wraps around, so going up from 5 returns to 0.
        currentDifficulty++;
        if (currentDifficulty >= modesDifficultyCount[currentMode])
        {
            currentDifficulty -= modesDifficultyCount[currentMode];
        }
        MarkIsUnlocked();
        LoadBestTime();
        PlaySound();
    }

    public ThatSoundManager thatSoundManager;

    /// <summary>
    /// Assigns the value as given and reloads bestTime for the resulting key.
    /// </summary>
    public void SetDifficulty(int newDifficulty)
    {
        currentDifficulty = newDifficulty;
        LoadBestTime();
    }

    public float bestTime;

    public string GetCurrentMode()
    {
        // The language follows the static flag on ThatHudManager.
        if (ThatHudManager.IsChinese)
        {
            return modesNameChinese[currentMode];
        }
        return modesName[currentMode];
    }

    public string GetCurrentDifficulty()
    {
        // Skips the blocks of earlier modes, e.g. mode 1 gives count 6, and difficulty 2 then
        // reads index 8.
        int count = 0;
        for (int i = 0; i < currentMode; i++)
        {
            count += modesDifficultyCount[i];
        }

        if (ThatHudManager.IsChinese)
        {
            return modeDifficultyNameChinese[count + currentDifficulty];
        }
        return modeDifficultyName[count + currentDifficulty];
    }

    public string GetCurrentDifficultyMinusOne()
    {
        int count = 0;
        for (int i = 0; i < currentMode; i++)
        {
            count += modesDifficultyCount[i];
        }

        if (ThatHudManager.IsChinese)
        {
            // Max stops at the first difficulty, so difficulty 0 returns its own name rather than
            // reading into the previous mode's block.
            return modeDifficultyNameChinese[count + Mathf.Max(0, currentDifficulty - 1)];
        }
        return modeDifficultyName[count + Mathf.Max(0, currentDifficulty - 1)];
    }

    public string GetAchievementID()
    {
        int count = 0;
        for (int i = 0; i < currentMode; i++)
        {
            count += modesDifficultyCount[i];
        }

        // Uses the same flat index as the name arrays, so the order of achievementID must match
        // theirs.
        return achievementID[count + currentDifficulty];
    }

    public string GetLeaderBoardID()
    {
        int count = 0;
        for (int i = 0; i < currentMode; i++)
        {
            count += modesDifficultyCount[i];
        }

        // Uses the same flat index as GetAchievementID, so leaderboard entries line up with
        // achievements one to one.
        return leaderBoardID[count + currentDifficulty];
    }

    public int CurrentTapCounter;
}
