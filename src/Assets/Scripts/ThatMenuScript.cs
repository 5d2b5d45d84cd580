using UnityEngine;

/// <summary>
/// MyStart is public and runs only when another script calls it, not automatically like Start.
/// </summary>
public class ThatMenuScript : MonoBehaviour {
	
	// Use this for initialization
	public void MyStart () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
