/*
 * Holds one lazily created IAP object that tracks hearts and purchase outcomes. HasHeart reports
 * true while hearts are off. Purchases go through SmartIAP, record the SKU with ThatDataManager
 * and set thankYou on success or failed otherwise.
 */
using UnityEngine;

public class IAP {

	private static IAP instance;

	// a purchase's outcome, read and cleared by ThatMainGame
	public bool thankYou=false;
	public bool failed=false;
	public bool canceled=false;

	private bool isUsingHearts=false;
	private int heartCount=0;

	public static IAP Instance()
	{
		if(instance==null)
			instance=new IAP();
		return instance;
	}

	public void SetIsUsingHearts(bool flag)
	{
		isUsingHearts=flag;
	}

	public bool HasHeart()
	{
		if(!isUsingHearts)
			return true;
		return heartCount>0;
	}

	public void ConsumeHeart()
	{
		// Floors at zero, so consuming with 0 hearts leaves 0 rather than -1.
		heartCount=Mathf.Max(0,heartCount-1);
	}

	public void ProduceHeart(int count)
	{
		heartCount+=count;
	}

	public int GetHeartCount()
	{
		return heartCount;
	}

	public void PurchaseIAP(string sku)
	{
		if(SmartIAP.Instance().Purchase(sku))
		{
			ThatDataManager.PurchaseSKU(sku);
			thankYou=true;
		}
		else
		{
			failed=true;
		}
	}

	public void RestorePurchases()
	{
		// Any restore result opens the promotion screen, fading in from alpha 0.
		ThatMainGame.RESTORED_FAILED=!SmartIAP.Instance().Restore();
		ThatMainGame.SHOWING_PROMOTION=true;
		ThatMainGame.PROMOTION_ALPHA=0;
	}
}
