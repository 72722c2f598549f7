/*
 * Fetches game settings from the server once at startup and applies them. Start clears the in-game
 * message fields, then FetchParameters sends a GET built from urlGameParametersRequest plus the
 * formatted query. Only a reply with no error that contains "<GARLEZO>" is read; its root children
 * can carry an alert, an in-game message, a credits bonus and two floats kept in PlayerPrefs.
 * gain7777 and dailyCredits fall back to their inspector defaults, which are written to
 * PlayerPrefs the first time they are read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.XPath;
using System.Security.Cryptography;
using MD5;
using TinyXmlParser;

public class GameParameters : MonoBehaviour 
{	
	public string urlGameParametersRequest;
	public string formatStringGameParametersRequest;
	
	public string gameName;
	public string gameVersion;
	
	public string hmacMd5Key;		// Key for encode of HmacMd5 :
	
	public static GameParameters manager;
	
	public float gain7777DEFAULT;
	public float dailyCreditsDEFAULT;
	
	// Game Parameters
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
	
	
	
	// STRING TO SEND THE REQUEST
	private string stringGameParametersRequest
	{	
		get
		{
			// Fills slot {7} of the format string and, combined with hmacMd5Key, produces the hash
			// in slot {8}.
			string deviceIDmd5 = SystemInfo.deviceUniqueIdentifier;
			
			// Slots {0}-{2} and {3}-{5} both receive platform, game name and version, and {6}
			// receives the language. A format string with a placeholder above {8} throws
			// FormatException.
			return string.Format(formatStringGameParametersRequest, 
								
					plateformName, gameName, gameVersion, 
					plateformName, gameName, gameVersion, LANG.manager.lang,
					deviceIDmd5, getMd5Hash(hmacMd5Key, deviceIDmd5));
        }
    }
	
	
	public float gain7777
	{
		get {
			// On first read the default is saved, so later reads return the stored value even if
			// the inspector default changes.
			if (!PlayerPrefs.HasKey("GAIN_7777"))
            PlayerPrefs.SetFloat("GAIN_7777", gain7777DEFAULT);
        	return PlayerPrefs.GetFloat("GAIN_7777");
		
		}
        set { PlayerPrefs.SetFloat("GAIN_7777", value); }
    }
	
	public float dailyCredits
    {
        get
        {
            if (!PlayerPrefs.HasKey("DAILY_CREDITS"))
                PlayerPrefs.SetFloat("DAILY_CREDITS", dailyCreditsDEFAULT);
        	return PlayerPrefs.GetFloat("DAILY_CREDITS");
		
		}
        set { PlayerPrefs.SetFloat("DAILY_CREDITS", value); }
    }
	
	// --------------------------------
	// Manager Awake
	// --------------------------------
	void Awake() 
	{
		// The first instance becomes the shared manager and survives scene loads. Later copies
		// destroy themselves.
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		// Sinon on detruit
		else
			Destroy(gameObject);	
	}


	
	// -------------------------------------------------
	// Init
	// -------------------------------------------------
	private void Init () 
	{
		displayMsgInGame = false;
		textToDisplayInGame = string.Empty;
	}
	
	// -------------------------------------------------
	// FetchParameters
	// -------------------------------------------------
	public bool displayMsgInGame;
	public string textToDisplayInGame;
	
	private IEnumerator FetchParameters() 
	{
		string url = urlGameParametersRequest + stringGameParametersRequest;
		WWW www = new WWW (url);
		
		yield return www;

		// On a network error, or a reply without the marker, nothing is changed and the request is
		// not retried.
		if (string.IsNullOrEmpty(www.error) && 
			www.text.Contains ("<GARLEZO>"))
		{
			Debug.Log ("Fetched GAME Parameters: " + www.text);
			
			// Creating ann XmlDocument type from the result we got from the WWW request
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.LoadXml (www.text);
			
			// Check if there is a MAJ to display
			XmlNode nodeAlertTitle = xmlDoc.FirstChild["ALERT_TITLE"];
			XmlNode nodeAlertMsg = xmlDoc.FirstChild["ALERT_MSG"];
			XmlNode nodeInGameMsg = xmlDoc.FirstChild["INGAME_MSG"];		
			XmlNode nodeGain7777 = xmlDoc.FirstChild["GAIN7777"];		
			XmlNode nodeDailyCredits = xmlDoc.FirstChild["DAILY_CREDITS"];		
			XmlNode nodeCredits = xmlDoc.FirstChild["CREDITS"];	

			// We read each node, child by child
			if (nodeAlertTitle != null && !string.IsNullOrEmpty (nodeAlertTitle.Text) &&
				nodeAlertMsg != null && !string.IsNullOrEmpty (nodeAlertMsg.Text))
			{
				CreditsManager.ShowAlert (nodeAlertTitle.Text, nodeAlertMsg.Text, "OK");
			}
			
			if (nodeInGameMsg != null && !string.IsNullOrEmpty (nodeInGameMsg.Text))
			{
				displayMsgInGame = true;
				textToDisplayInGame = nodeInGameMsg.Text;
			}
			
			int previousCreditsValue;
			if (nodeCredits != null && int.TryParse (nodeCredits.Text, out previousCreditsValue))
			{
				// Adds the received value to the current credits instead of replacing them, so
				// every successful fetch that carries a CREDITS node grants it again.
				CreditsManager.manager.credits += previousCreditsValue;
			}
			
			float value;
			// Parsing uses the current culture. A value that does not parse leaves the stored
			// setting unchanged.
			if (nodeGain7777 != null && float.TryParse (nodeGain7777.Text, out value))
			{
				gain7777 = value;
			}
			
			if (nodeDailyCredits != null && float.TryParse (nodeDailyCredits.Text, out value))
			{
				dailyCredits = value;
			}
		}
	}
	
	private void Start()
	{
		Init ();
		StartCoroutine (FetchParameters ());
	}
	
	public string getMd5Hash(string key, string input)
	{		
		MD5.MD5 md5 = new MD5.MD5();
		md5.init();


		// The key is appended after an underscore, so input "abc" with key "k" hashes "abc_k". The
		// result is returned as a hex string.
		string completeStr = input + "_" + key;
		
		md5.update(completeStr.ToCharArray (), (ulong)completeStr.Length);
		
		md5.md5final();
		return md5.toHexString();
	}
}
