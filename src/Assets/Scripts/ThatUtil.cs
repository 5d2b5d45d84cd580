/*
 * Static helpers: easing toward a target, a random sign, frame-scaled color lerp, a random index
 * different from the current one, a non-negative wrap, and a click test gated by global input
 * locks.
 */
using UnityEngine;

public class ThatUtil {

	public static int ignoreInputTapDelay=0;
	public static float ignoreInputDuration=0.0f;

	/// <summary>
	/// The step toward target is clamped to ±maxDelta, and accel is eased toward it. Example:
	/// current 0, target 10, maxDelta 2 gives delta 2.
	/// </summary>
	public static float TweenInterpolate(float current, float target,ref float accel, float maxDelta, float speed, float accelRate)
	{
		// saturate delta
		float delta=target-current;
		if(delta>maxDelta)
			delta=maxDelta;
		if(delta<-maxDelta)
			delta=-maxDelta;
		accel=Mathf.Lerp(accel,delta,Time.deltaTime*accelRate);
		
		return current+accel*Time.deltaTime*speed;
	}

	public static float GetBidirectionalFloat(float requestFloat)
	{
		if(Random.Range(0.0f,1.0f)>0.5f)
			return -requestFloat;
		return requestFloat;
	}

	public static void LerpColor(ref Color current,Color target,float amount=1.0f)
	{
		current=Color.Lerp(current,target,amount*Time.deltaTime);
	}

	public static int RandomIndex(int _currentIndex, int _maxCount)
	{
		// Retries until the result differs from _currentIndex. A count of 1 or less returns 0.
		while(true)
		{
			if(_maxCount>1)
			{
				int _rand=Random.Range(0,_maxCount);
				if(_currentIndex!=_rand)
					return _rand;
			}
			else
				return 0;
		}
	}

	public static float Wrap(float num, float mod)
	{
		// mod must be positive for this loop to end. Example: Wrap(-7,5) goes -2, then 3, and
		// returns 3.
		while (num < 0)
			num += mod;
		return num % mod;
	}

	public static int Wrap(int num, int mod)
	{
		while (num < 0)
			num += mod;
		return num % mod;
	}

	// set how long to ignore input
	public static void SetIgnoreInput(float value=1.0f)
	{
		ignoreInputDuration=value;
	}

	public static bool InputPressedWithinRect(Rect rect)
	{
		if(ThatMainGame.isSaving)
			return false;

		if (ThatMainGame.SHOWING_PROMOTION)
			return false;
		
		if(ignoreInputDuration>0.0f || ignoreInputTapDelay>0)
			return false;
		
		Vector3 p = Input.mousePosition;
		// Mouse y is flipped to a top-left origin to match Rect, and only the press frame counts.
		p.y = Screen.height - p.y;
		
		if (UnityEngine.Input.GetMouseButtonDown(0) && rect.Contains(p))
		{
			return true;
		}
		return false;
	}
}
