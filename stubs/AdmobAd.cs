// Stand-in for the AdMob ads plugin: no ad network is reached; a requested interstitial counts as loaded at once.
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd(bool show)
	{
		AdmobAdListener.HasInterstitial = true;
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdmobAd: interstitial shown");
	}
}

// what the ads plugin's listener is told: an interstitial has loaded
public class AdmobAdListener
{
	public static bool HasInterstitial;
}
