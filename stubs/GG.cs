// Stand-in for the GG game-services plugin (sign-in, achievements, leaderboards): no service is reached, each call is printed.
using UnityEngine;

public class GG
{
	public static void Init() { Debug.Log("GG.Init()"); }

	public static void Login() { Debug.Log("GG.Login()"); }

	public static void UnlockAchievement(string achievementID) { Debug.Log("GG.UnlockAchievement(" + achievementID + ")"); }

	public static void SubmitScore(string leaderBoardID, float score) { Debug.Log("GG.SubmitScore(" + leaderBoardID + ", " + score + ")"); }

	public static void IncrementAchievement(string achievementID, int steps) { Debug.Log("GG.IncrementAchievement(" + achievementID + ", " + steps + ")"); }

	public static void ShowAllLeaderboards() { Debug.Log("GG.ShowAllLeaderboards()"); }

	public static void ShowAchievements() { Debug.Log("GG.ShowAchievements()"); }
}
