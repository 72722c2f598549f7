/*
 * Loads the font set that best matches the screen width and serves it by name. Start picks the
 * fontByScreenWidth entry whose screenWidth is closest to Screen.width, copies its non-null
 * fontByName entries into dico keyed by Name, then spawns the language manager. The three lookup
 * methods only work after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontManager : MonoBehaviour 
{
	[System.Serializable]
	public class fontByName
	{
		public string Name;
		public Font smallFont;
		public Font mediumFont;
		public Font bigFont;
	}
	
	[System.Serializable]
	public class fontByScreenWidth
	{
		public int screenWidth;
		public fontByName[] fonts;
	}
	
	public GameObject languageManager;			// LANGUAGE MANAGER
	public static FontManager manager;			// THIS MANAGER
		
	public fontByScreenWidth[] fonts;		// ARRAY of DeviceFonts
	private Dictionary<string,fontByName> dico = new Dictionary<string,fontByName>();
	
	
	/// <summary>
	/// Throws KeyNotFoundException if name was not registered in Start. mediumFont and bigFont
	/// behave the same way.
	/// </summary>
	public Font smallFont(string name) 
	{ 
		return dico[name].smallFont; 
	}
	
	public Font mediumFont(string name) 
	{ 
		return dico[name].mediumFont; 
	}
	
	public Font bigFont(string name) 
	{ 
		return dico[name].bigFont; 
	}
	
	
	// --------------------------------
	// Manager Awake
	// --------------------------------
	void Awake() 
	{
		// The first instance becomes the shared manager and survives scene loads. Any later copy
		// destroys itself.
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
	// Start
	// -------------------------------------------------
	private void Start () 
	{		
		// FONTS
		// -------------------------------------------------
		int finalFontSize = 0;
		float minDiff = 10000;
		int i;
		
		// Define wich font size size we need
		for (i = 0; i < fonts.Length; i++)
		{
			// Strict less-than keeps the earlier entry on a tie. With widths 480, 800 and 1280 on
			// a 720 screen, the differences are 240, 80 and 560, so index 1 wins.
			if (Mathf.Abs(fonts[i].screenWidth - Screen.width) < minDiff)
			{
				minDiff = Mathf.Abs(fonts[i].screenWidth - Screen.width);
				finalFontSize = i;
			}
		}
		
		// Needs at least one entry in fonts, because index 0 is used when no entry is closer.
		for (int j = 0; j < fonts[finalFontSize].fonts.Length; j++)
		{
			if (fonts[finalFontSize].fonts[j] != null)
			{
				// Add throws if two entries share a Name.
				dico.Add (fonts[finalFontSize].fonts[j].Name, fonts[finalFontSize].fonts[j]);
			}
		}
		
		// LANGUAGE MANAGER
		// -------------------------------------------------
		Instantiate(languageManager);
	}
}
