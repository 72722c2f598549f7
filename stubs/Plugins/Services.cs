// Plain stand-ins for the outside services: the billing service (available, every purchase
// answers unpaid; only a test's own call makes the next one pay) and the leaderboard (records the
// reported score and shows it on the host's screen).
using System.Collections.Generic;
using UnityEngine;

public class BillingRequest
{
	public string productCode;
	public bool paid;
	public float answerTime;
	public bool isDone { get { return Time.time >= answerTime; } }
}

public static class BillingService
{
	static bool payNextPurchase;

	public static bool isAvailable { get { return true; } }

	/// <summary>For tests only: the next purchase answers paid.</summary>
	public static void PayNextPurchaseForTest() { payNextPurchase = true; }

	// The answer comes a second later, as the store's would.
	public static BillingRequest Purchase(string productCode)
	{
		BillingRequest request = new BillingRequest { productCode = productCode, paid = payNextPurchase, answerTime = Time.time + 1 };
		payNextPurchase = false;
		Engine.Show("billing: purchase " + productCode);
		return request;
	}
}

public static class Leaderboard
{
	public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	public static void ReportScore(long score, string leaderboardId)
	{
		scores[leaderboardId] = score;
		Engine.Show("leaderboard " + leaderboardId + ": " + score);
	}
}
