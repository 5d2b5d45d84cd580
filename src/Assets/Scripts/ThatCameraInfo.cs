using UnityEngine;

/// <summary>
/// Follows the line sideways. It shakes after timeTillShake seconds of a run, spins after
/// timeTillSpin seconds (or at once with enableAutoSpin), and closes in on the crash.
/// </summary>
public class ThatCameraInfo : MonoBehaviour {

	public enum ThatPattern
	{
		NoChange,
		LerpToNormal,
		FanIn,
		FanInFanOut,
		FanOut
	}
	public ThatPattern currentPattern=ThatPattern.NoChange;

	public GameObject renderCamera;
	public ThatDataManager thatDataManager;
	public ThatHudManager thatHudManager;
	public ThatSoundManager thatSoundManager;

	// set per mode and difficulty by ThatMainGame.SetGameStats
	public static bool enableAutoSpin=false;
	public static float switchCameraCooldownInit=3.0f;
	public static float switchCameraCooldownOffset=0.4f;
	public static float timeTillShake=20.0f;
	public static float timeTillSpin=30.0f;
	public static float dMulti=1.0f;

	// world x of the left and right edges of the view in the triangles' plane
	public float TrueLeft=0.0f;
	public float TrueRight=0.0f;

	private ThatMainGame thatMainGame;

	private float bandHeight=3.9f; // the rows of triangles reach about +-3.9
	private float distance=10.0f; // from the camera to the triangles' plane
	private float viewRadius=0.0f; // half the view's diagonal, so the edges cover it at any turn
	private float lineMarker=0.4f; // where the line sits from TrueLeft to TrueRight, where the triangles are settled

	private Vector3 linePosition=Vector3.zero;
	private Vector3 shake=Vector3.zero;
	private float killCam=0.0f; // 0 normal, 1 zoomed in on the crash
	private float runTime=0.0f;
	private float switchCameraCooldown=0.0f;
	private float spin=0.0f;
	private float spinRate=0.0f;
	private bool isShaking=false;

	public ThatCameraInfo SetMainGame(ThatMainGame _thatMainGame)
	{
		thatMainGame=_thatMainGame;
		return this;
	}

	public ThatCameraInfo MyStart()
	{
		// Sets the field of view so the ±3.9 band fills the height at distance 10. That is 2 *
		// atan(0.39), about 42.6 degrees.
		GetComponent<Camera>().fieldOfView=2.0f*Mathf.Atan(bandHeight/distance)*Mathf.Rad2Deg;
		float halfWidth=bandHeight*Screen.width/Screen.height;
		// On a 16:9 screen halfWidth is 6.93, so viewRadius = sqrt(6.93² + 3.9²), about 7.95.
		viewRadius=Mathf.Sqrt(halfWidth*halfWidth+bandHeight*bandHeight);
		UpdateCamera();
		return this;
	}

	public void MyUpdate()
	{
		// This uses the radius rather than the half width, so the edges still cover the screen
		// when the view is turned.
		TrueLeft=transform.position.x-viewRadius;
		TrueRight=transform.position.x+viewRadius;
	}

	public float GetLeftX()
	{
		return TrueLeft;
	}

	public void SetPosition(Vector3 _linePosition)
	{
		linePosition=_linePosition;
		UpdateCamera();
	}

	public void Reset()
	{
		runTime=0.0f;
		switchCameraCooldown=0.0f;
		spin=0.0f;
		spinRate=0.0f;
		isShaking=false;
		shake=Vector3.zero;
		killCam=0.0f;
		UpdateCamera();
	}

	public void InitKillCam()
	{
		killCam=0.0f;
		shake=Vector3.zero;
	}

	public void UpdateKillCam()
	{
		// Scaled by frame time, this nears 1 but never quite reaches it.
		killCam=Mathf.Lerp(killCam,1.0f,Time.deltaTime*2.0f);
		UpdateCamera();
	}

	public void EndKillCam()
	{
		killCam=Mathf.Lerp(killCam,0.0f,Time.deltaTime*4.0f);
		UpdateCamera();
	}

	void Update()
	{
		if(thatMainGame!=null && thatMainGame.PlayerIsAlive())
		{
			runTime+=Time.deltaTime;

			// isShaking stays true until Reset, so the shake sound plays once per run.
			if(!isShaking && runTime>=timeTillShake)
			{
				isShaking=true;
				thatSoundManager.Play(thatSoundManager.audioShake,1,1);
			}
			if(isShaking)
				shake=new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f),0)*0.05f*dMulti;

			if(enableAutoSpin || runTime>=timeTillSpin)
			{
				switchCameraCooldown-=Time.deltaTime;
				if(switchCameraCooldown<=0.0f)
				{
					// Each time the cooldown runs out, the spin speed and its direction are picked
					// anew.
					switchCameraCooldown=switchCameraCooldownInit+ThatUtil.GetBidirectionalFloat(switchCameraCooldownOffset);
					spinRate=ThatUtil.GetBidirectionalFloat(Random.Range(15.0f,30.0f)*dMulti);
					thatSoundManager.Play(thatSoundManager.audioSpin,1,1);
				}
				spin=ThatUtil.Wrap(spin+spinRate*Time.deltaTime,360.0f);
			}
		}
		else
		{
			// ease the turn back to none
			float turn=spin>180.0f ? spin-360.0f : spin;
			spin=ThatUtil.Wrap(Mathf.Lerp(turn,0.0f,Time.deltaTime*3.0f),360.0f);
		}
		UpdateCamera();
	}

	// the camera keeps the line left of the screen's centre, or closes in on it at a kill
	void UpdateCamera()
	{
		// With lineMarker 0.4 the camera sits 0.2 * viewRadius ahead of the line, about 1.59 at a
		// radius of 7.95.
		float followX=linePosition.x+(0.5f-lineMarker)*2.0f*viewRadius;
		// At killCam 0 the view is at y 0 and z -10. At 1 it is centred on the line at 0.4 of that
		// distance.
		transform.position=new Vector3(Mathf.Lerp(followX,linePosition.x,killCam),linePosition.y*killCam,-distance*Mathf.Lerp(1.0f,0.4f,killCam))+shake;
		transform.rotation=Quaternion.Euler(0,0,spin);
		MyUpdate();
	}
}
