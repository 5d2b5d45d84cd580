/*
 * Measures how far the line moves along x in half a second on two Random difficulties, from one
 * seeded start each, and requires the sixth to be clearly faster.
 */
using UnityEngine;
using Xunit;

public class SpeedTest : Game
{
	float GroundCoveredInHalfASecond(params string[] toDifficulty)
	{
		Play("tap Play", "wait 1", "tap Random", "wait 1");
		Play(toDifficulty);
		Play("tap");
		float x = Get<ThatLineManager>().GetCurrentPosition().x;
		Play("wait 0.5");
		Assert.True(main.PlayerIsAlive());
		return Get<ThatLineManager>().GetCurrentPosition().x - x;
	}

	[Fact]
	public void TheSixthDifficultyRunsFasterThanTheFirst()
	{
		// A 30 s best on RAND-5 unlocks the sixth difficulty, which one step left from the first
		// reaches by wrapping.
		string prefs = Prefs("RAND-5=30\n");
		Start(2, prefs);
		float first = GroundCoveredInHalfASecond();
		Start(2, prefs);
		float sixth = GroundCoveredInHalfASecond("tap <<<", "wait 0.2");
		Assert.Equal("OMG", main.thatDataManager.GetCurrentDifficulty());
		// The sixth must cover more than 1.3 times the first's distance.
		Assert.True(sixth > first * 1.3f, first + " " + sixth);
	}
}
