// Stand-in for Stan's Assets' Ultimate Mobile UM_InAppPurchaseManager (the store can't be had here: every purchase answers unpaid).
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_InAppPurchaseManager : Singleton<UM_InAppPurchaseManager>
{
	private static readonly UM_InAppClient client = new UM_InAppClient();
	private static bool paidAnswerForTest;

	// The products the app registers (as in the plug-in's settings); the store lists these.
	public static readonly List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

	public static event Action<UM_PurchaseResult> OnPurchaseFinished = delegate { };

	private readonly Queue<string> pendingPurchases = new Queue<string>();

	public static UM_InAppClient Client
	{
		get { return client; }
	}

	// Tests only: the one way to have purchases answer paid.
	public static void SetPaidAnswerForTest(bool paid)
	{
		paidAnswerForTest = paid;
	}

	// Answered on the next frame through OnPurchaseFinished.
	public void Purchase(string productId)
	{
		pendingPurchases.Enqueue(productId);
	}

	void Update()
	{
		int count = pendingPurchases.Count;
		for (int i = 0; i < count; i++)
		{
			string productId = pendingPurchases.Dequeue();
			bool paid = paidAnswerForTest;
			Debug.Log("billing purchase " + productId + " " + (paid ? "paid" : "unpaid"));
			OnPurchaseFinished(new UM_PurchaseResult(productId, paid));
		}
	}
}
