/*
 * Keeps the player's chip balance in PlayerPrefs behind one persistent instance and tops it up at
 * most once per UTC day when it reaches zero. The credits getter seeds the stored value from
 * initCredits on first read; the setter clamps at zero and, on a new best balance, stores it and
 * sends it to the social score board when SocialNetManager exists. ManageDailyRefund compares the
 * stored refund date with today to choose between granting dailyCredits and showing a get-chips
 * alert.
 */
using UnityEngine;
using System;
using System.Text;

public class CreditsManager : MonoBehaviour
{
	public static CreditsManager manager;

	public int initCredits;

	void Awake ()
	{
		// The first instance survives scene loads; any later copy destroys its own object, so the
		// static keeps pointing at one object.
		if (!manager) {
			manager = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}

	public int credits {
		get {
			if (!PlayerPrefs.HasKey ("CREDITS")) {
				PlayerPrefs.SetInt ("CREDITS", initCredits);
			}
			return PlayerPrefs.GetInt ("CREDITS");
		}
		set {
			PlayerPrefs.SetInt ("CREDITS", Mathf.Max (value, 0));
			// Reads back the clamped stored value, so a write of -5 stores 0 and is compared with
			// the best balance as 0.
			if (manager.credits > PlayerPrefs.GetInt ("BEST_STACK", 0)) {
				PlayerPrefs.SetInt ("BEST_STACK", Mathf.Max (manager.credits, PlayerPrefs.GetInt ("BEST_STACK", 0)));
				if (SocialNetManager.manager != null) {
					SocialNetManager.manager.GameCenterSetBestScore (PlayerPrefs.GetInt ("BEST_STACK"), "JokerPokerLB1");
				}
			}
		}
	}

	private bool latestRefundIsMoreThanOneDayOld {
		get {
			// Truncated to the UTC date so the difference counts calendar days: a refund at 23:59
			// and a check at 00:01 the next day give 1 day.
			DateTime today = new DateTime (DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
			string strLatestDate = PlayerPrefs.GetString ("LATEST_DAILY_REFUND");
			// Expects the year-month-day form that ManageDailyRefund writes.
			string[] tabDate = strLatestDate.Split (new char[] { '-' });
			DateTime latestRefundDate = new DateTime (int.Parse (tabDate [0]), int.Parse (tabDate [1]), int.Parse (tabDate [2]));
			return (today - latestRefundDate).Days > 0;
		}
	}

	public static void ShowAlert (string alertTitle, string alertText, string alertButtonText = "OK")
	{
		EtceteraAndroid.showAlert (alertTitle, alertText, "OK");
	}

	public void ManageDailyRefund ()
	{
		if (credits == 0) {
			if (!PlayerPrefs.HasKey ("LATEST_DAILY_REFUND") || latestRefundIsMoreThanOneDayOld) {
			
				credits += (int)GameParameters.manager.dailyCredits;
				PlayerPrefs.SetString ("LATEST_DAILY_REFUND", string.Format ("{0:D04}-{1:D02}-{2:D02}", DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day));
			
				ShowAlert (LANG.TEXT ("DAILY_REFUND"), string.Format (LANG.TEXT ("DAILY_REFUND_MSG"), (int)GameParameters.manager.dailyCredits), "OK");
			} else {
				ShowAlert (LANG.TEXT ("GET_CHIPS_OPTIONS_TITLE"), LANG.TEXT ("GET_CHIPS_OPTIONS_MSG"), "OK");
			}
		}
	}
}
