// Stand-in for the SmartIAP billing store: no store is reached, so a purchase answers unpaid and there is nothing to restore.
using UnityEngine;

public class SmartIAP
{
	static SmartIAP instance;

	// only a test sets it, to have the store answer paid
	public bool answersPaid;

	public static SmartIAP Instance()
	{
		if (instance == null)
			instance = new SmartIAP();
		return instance;
	}

	public bool Purchase(string sku)
	{
		Debug.Log("SmartIAP.Purchase(" + sku + "): " + (answersPaid ? "paid" : "unpaid"));
		return answersPaid;
	}

	// no server to ask
	public bool Restore()
	{
		return false;
	}
}
