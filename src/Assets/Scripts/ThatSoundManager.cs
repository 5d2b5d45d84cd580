/*
 * Plays background music and one-shot voice clips. Start picks a random opening track, and Update
 * fades the master volume, picks the next track near the end of the current one and crossfades the
 * two sources. FadeOutBGM and FadeInBGM set the fade direction. Play spawns a temporary object for
 * each voice clip.
 */
using UnityEngine;

public class ThatSoundManager : MonoBehaviour {

	public bool playedHighScore=false;
	public AudioClip audioHearts,audioNeedMoreHearts,audioBegin,audioCrank,audioCurve,audioDotWave,audioFlat,audioFlip,audioHard,audioHarder,audioHardest,audioHardestest,audioImpossible,audioInverse,audioLean,audioShake,audioShield,audioSlide,audioSlow,audioSpin,audioWave;
	public AudioClip audioNormal,audioEven,audioRandom,audioRotation,audioOMG,audioTurn,audioTwist,audioReverse,audioHighscore,audioScore,audioMusic;
	public AudioClip audioSignIn,audioSignOut,audioThankYou,audioRate,audioAchievements,audioLeaderBoard,audioMode,audioLocked;
	public AudioClip[] audioGG;
	public AudioClip[] audioBGM;
	public AudioSource audioSourceCurrent,audioSourceNext;

	/// <summary>
	/// -1 in nextIndex means no follow-up track has been chosen yet. Update and FadeInBGM test for
	/// this value.
	/// </summary>
	private int currentIndex=-1,nextIndex=-1;

	private float currentVolume=0.0f,fadeRate=0.0f;
	public AudioClip cameraSnap;

	private float timeBeforeSearch=10.0f; // when time passes this, start finding new track to play
	private float fadeTime=5.0f; // when within fadeTime of ending, start fading in next song

	// Use this for initialization
	void Start () {
		// Without the unlock only the first 10 entries of audioBGM can play, so the array needs at
		// least 10 clips.
		if(ThatDataManager.Is20SongUnlock)
			currentIndex=Random.Range(0,audioBGM.Length);
		else
			currentIndex=Random.Range(0,10);

		audioSourceCurrent.clip=audioBGM[currentIndex];
		audioSourceCurrent.time=Random.Range(0,4.0f);
	}

	// Update is called once per frame
	void Update () {
		// At a rate of ±1 this multiplier takes the volume across its whole 0..1 range in about
		// 0.67 seconds.
		currentVolume+=fadeRate*Time.deltaTime*1.5f;
		currentVolume=Mathf.Clamp(currentVolume,0.0f,1.0f);

		// The fade level still advances while music is disabled, so re-enabling resumes at the
		// faded volume.
		if(!ThatDataManager.EnableMusic)
			return;

		float timeLeft=audioSourceCurrent.clip.length-audioSourceCurrent.time;

		// Once under 10 seconds remain, a track different from the current one is queued silently
		// on the second source, only once per track.
		if(nextIndex==-1 && timeLeft<timeBeforeSearch)
		{
			if(ThatDataManager.Is20SongUnlock)
				nextIndex=ThatUtil.RandomIndex(currentIndex,audioBGM.Length);
			else
				nextIndex=ThatUtil.RandomIndex(currentIndex,10);

			audioSourceNext.clip=audioBGM[nextIndex];
			audioSourceNext.volume=0.0f;
			audioSourceNext.time=0.0f;
		}
		
		float maxVolume=0.26f;
		// During a fade-in, a current source that has stopped is replaced by the queued track,
		// which keeps its playback position. Then the pair resets to the no-next state.
		if(fadeRate>0.0f && !audioSourceCurrent.isPlaying)
		{
			audioSourceCurrent.clip=audioSourceNext.clip;
			audioSourceCurrent.time=audioSourceNext.time;
			if(audioSourceNext.isPlaying)
				audioSourceNext.Stop();
			audioSourceNext.clip=null;
			audioSourceNext.time=0.0f;
			currentIndex=nextIndex;
			nextIndex=-1;
			
			audioSourceCurrent.Play();
		}

		if(timeLeft<fadeTime)
		{
			// Example: with 2.5 s left the ratio is 0.5, so each source plays at half of
			// currentVolume*0.26. The next track rises as the current one falls.
			float ratio=timeLeft/fadeTime;
			audioSourceCurrent.volume=currentVolume*maxVolume*ratio;
			audioSourceNext.volume=currentVolume*maxVolume*(1.0f-ratio);

			if(!audioSourceNext.isPlaying)
			{
				// The incoming track starts somewhere in its first 10 seconds rather than at its
				// beginning.
				audioSourceNext.time=Random.Range(0.0f,10.0f);
				audioSourceNext.Play();
			}
		}
		else
		{
			audioSourceCurrent.volume=currentVolume*maxVolume;
			audioSourceNext.volume=0.0f;
		}


		// The source is paused only after a fade-out has reached zero volume.
		if(fadeRate<0.0f && currentVolume<=0.0f)
			audioSourceCurrent.Pause();
	}

	public void FadeOutBGM()
	{
		fadeRate=-1.0f;
	}

	public void FadeInBGM()
	{
		fadeRate=1.0f;
		// A queued track is promoted first, so resuming plays it rather than restarting the track
		// that was ending.
		if(nextIndex!=-1)
		{
			audioSourceCurrent.clip=audioSourceNext.clip;
			audioSourceCurrent.time=audioSourceNext.time;
			if(audioSourceNext.isPlaying)
				audioSourceNext.Stop();
			audioSourceNext.clip=null;
			audioSourceNext.time=0.0f;
			currentIndex=nextIndex;
			nextIndex=-1;
		}
		audioSourceCurrent.Play();
	}

	/// <summary>
	/// Returns null when voice is disabled, so callers must check the result. Otherwise the
	/// temporary object destroys itself after the clip's length.
	/// </summary>
	public AudioSource Play(AudioClip clip, float volume=1.0f, float pitch=1.0f)
	{
		if(!ThatDataManager.EnableVoice)
			return null;

		GameObject go= new GameObject("Audio: "+clip.name);
		go.transform.position=Vector3.zero;

		AudioSource source=go.AddComponent<AudioSource>();
		source.clip=clip;
		source.volume=volume;
      	source.pitch = pitch;
		source.Play();

		Destroy(go,clip.length);
		return source;
	}
}
