/*
 * Reports purchase, spend and win events to tracking URLs. Each public Track method starts a
 * coroutine that sends a GET to its own base URL followed by a query built from its own format
 * string. The reply is not used, except that the win request is logged. Each query ends with an
 * MD5 of the device identifier and the event values, combined with hmacMd5Key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Security.Cryptography;
using MD5;

// For In App purchase Tracking

public class InAppPurchaseTracking : MonoBehaviour 
{
	public static InAppPurchaseTracking manager;
	
	public string gameName;
	public string gameVersion;
	public string urlTrackingBuyRequest;
	public string urlTrackingSpendRequest;
	public string urlTrackingWinRequest;
	public string formatStringParametersBuyRequest;
	public string formatStringParametersSpendRequest;
	public string formatStringParametersWinRequest;
	


	public string hmacMd5Key;		// Key for encode of HmacMd5 :


	
	// Plateform
	public string plateformName
	{
		get 
		{
			string result = string.Empty;

			result = "ANDROID";
			if (string.IsNullOrEmpty (result)) result = "UNKNOWN";
	
			return result;
		}
	}
	
	// Hash Md5
	public string getMd5Hash(string key, string input)
	{		
		MD5.MD5 md5 = new MD5.MD5();
		md5.init();


		// Input "abc" with key "k" hashes "abc_k". The character count is passed as the length.
		string completeStr = input + "_" + key;
		
		md5.update(completeStr.ToCharArray (), (ulong)completeStr.Length);
		
		md5.md5final();
		return md5.toHexString();
	}




	// STRING TO SEND THE REQUEST
	private string stringParametersBuyRequest(string cid, int c)
	{	
		string deviceIDmd5 = SystemInfo.deviceUniqueIdentifier;
		
		// Slots {0}-{5} repeat platform, game name and version twice. {6} is the language, {7} the
		// device identifier, {8} cid, {9} c and {10} the hash. Device id "D", cid "pack", c 5 and
		// key "K" give the hashed string "D_pack_5_K".
		return string.Format(formatStringParametersBuyRequest, 
                plateformName, gameName, gameVersion, 
                plateformName, gameName, gameVersion, LANG.manager.lang,
                deviceIDmd5, cid, c, 
                getMd5Hash(hmacMd5Key, deviceIDmd5 + "_" + cid + "_" + c.ToString())); 
    }
	
	private string stringParametersWinRequest(string item, int c)
	{	
		string deviceIDmd5 = SystemInfo.deviceUniqueIdentifier;
		
		// Uses the same slot layout and hash as the buy request, with item in place of cid.
		return string.Format(formatStringParametersWinRequest, 
                plateformName, gameName, gameVersion, 
                plateformName, gameName, gameVersion, LANG.manager.lang,
                deviceIDmd5, item, c, 
                getMd5Hash(hmacMd5Key, deviceIDmd5 + "_" + item + "_" + c.ToString()));
    }
	
	private string stringParametersSpendRequest(string item, int c)
	{	
		string deviceIDmd5 = SystemInfo.deviceUniqueIdentifier;
		
		return string.Format(formatStringParametersSpendRequest, 
                plateformName, gameName, gameVersion, 
                plateformName, gameName, gameVersion, LANG.manager.lang,
                deviceIDmd5, item, c, 
                getMd5Hash(hmacMd5Key, deviceIDmd5 + "_" + item + "_" + c.ToString()));
    }


	/// <summary>
	/// Tracks the in app buy.
	/// </summary>
	/// <param name="cid">Cid.</param>
	/// <param name="c">C.</param>
	public void TrackInAppBuy(string cid, int c)
	{
		// Returns at once. The request runs in a coroutine on this object, so it stops if the
		// object is destroyed.
		StartCoroutine (TrackInAppBuyCoroutine(cid, c));
	}
	
	private IEnumerator TrackInAppBuyCoroutine(string cid, int c)
	{
		string url = urlTrackingBuyRequest + stringParametersBuyRequest(cid, c);
		WWW www = new WWW (url);
		
		yield return www;
	}
	
	public void TrackInAppSpend(string item, int c)
	{
		StartCoroutine (TrackInAppSpendCoroutine(item, c));
	}
	
	private IEnumerator TrackInAppSpendCoroutine(string item, int c)
	{
		string url = urlTrackingSpendRequest + stringParametersSpendRequest(item, c);
		WWW www = new WWW (url);
		
		yield return www;
	}
	
	/// <summary>
	/// Tracks the in app win.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="c">C.</param>
	public void TrackInAppWin(string item, int c)
	{
		StartCoroutine (TrackInAppWinCoroutine(item, c));
	}
	
	private IEnumerator TrackInAppWinCoroutine(string item, int c)
	{
		string url = urlTrackingWinRequest + stringParametersWinRequest(item, c);
		
		Debug.Log ("TrackInAppWinCoroutine: " + url);
		WWW www = new WWW (url);
		
		yield return www;
		
		Debug.Log ("TrackInAppSpendCoroutine OK: " + url + "       " + www.text + "     " + www.error);
	}

	// Awake de ce gameObject
	void Awake() 
	{
		// The first instance becomes manager and survives scene loads. Later instances are not
		// destroyed, but they never replace it.
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	// Start
	void Start ()
	{
	}
	
}
