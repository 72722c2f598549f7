using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.XPath;
using TinyXmlParser;
using System.Security.Cryptography;
using MD5;

/// <summary>
/// Activate garlezo part.
/// </summary>
public class ActivateGarlezoRequest : MonoBehaviour 
{
	[HideInInspector]
	public string url;
	
	// Debug mode for using a fake url
	public bool debugMode = false;
	public TextAsset xmlDebug;
	
	/// <summary>
	/// Raises the awake event, called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad (gameObject); // For keeping it alive even we change the scene
	}
	
	
	/// <summary>
	/// Analyzes the file.
	/// </summary>
	/// <param name="xml">Xml.</param>
	private void AnalyzeFile(string xml)
	{
		// Creating ann XmlDocument type from the result we got from the WWW request
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xml);

		// We read each node, child by child
		int isActive;
		// The root's first child must hold an integer. Any text that does not parse counts as
		// inactive, and the menu button is then allowed.
		if (!int.TryParse(xmlDoc.FirstChild.ChildNodes[0].Text, out isActive))
		{		
			// If we have an error, we set the boolean to true in order to
			// display the menu button even on Loading_Scene
			isActive = 0;	
			GarlezoManager.manager.canDisplayMenuButton = true;
		}
		
		// Check if we can activate Garlezo or not.
		if (isActive == 1)
		{	
			// The root's second child text is passed upward. DontRequireReceiver means no error is
			// raised when nothing handles ActivateGarlezo.
			SendMessageUpwards("ActivateGarlezo", (object) xmlDoc.FirstChild.ChildNodes[1].Text, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Connects to garlezo.
	/// </summary>
	private IEnumerator ConnectToGarlezo() 
	{
		if (debugMode)
		{
			AnalyzeFile(xmlDebug.text);
		}
		else
		{
			WWW wwwMain = new WWW (url);
			yield return wwwMain;

			// The body must also contain "<GARLEZO>", so a response without an error but with some
			// other page still takes the failure branch.
			if (string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>"))
			{
				Debug.Log(wwwMain.text);
				AnalyzeFile (wwwMain.text);
			}
			else
			{
				Debug.Log ("GARLEZO ERROR " +  wwwMain.text);
				GarlezoManager.manager.canDisplayMenuButton = true;
			}			
		}
		// Reached after every branch, so each instance runs its request once. Awake only keeps the
		// object alive across scene loads until this point.
		Destroy(gameObject);
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{	
		StartCoroutine (ConnectToGarlezo());
	}
}
