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
		Assert.Contains("sound: audioDotWave", output.ToString());
		Assert.Contains("GG.Login()", output.ToString());
		int track = System.Array.IndexOf(Get<ThatSoundManager>().audioBGM, Get<ThatSoundManager>().audioSourceCurrent.clip);
		Assert.InRange(track, 0, 9);
	}
}
