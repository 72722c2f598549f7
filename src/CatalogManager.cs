/*
 * Keeps one persistent catalogue of entries (name, market link, description, picture link,
 * texture) and shows it in a popup. Start spawns a RetrieveCatalog child whose result comes back
 * by message: FeedCatalog stores the parsed XML as four '|'-joined PlayerPrefs strings, requests
 * pictures not yet cached on disk, then calls BuildCatalog, which the fetcher also calls directly
 * when the download fails. BuildCatalog rebuilds the list from those strings with 1x1 placeholder
 * textures and fills them from cached PNGs. The popup can only open after a build succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CatalogManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; FetchPicture and RetrieveCatalog reach this object
	/// through it.
	/// </summary>
	public static CatalogManager manager;
	
	/// <summary>
	/// One entry; BuildCatalog fills every field from the stored strings, and texture starts as a
	/// 1x1 placeholder.
	/// </summary>
	public class CatalogItem
	{
		public Texture2D texture;
		public string name;
		public string urlMarket;
		public string description;
		public string urlPix;
	}
	
	public GameObject goRetrieveCatalog;
	public GameObject goFetchPicture;
	public GameObject catalogPopup;
	
	public string urlCatalog;
	/// <summary>
	/// Filled by stringParametersCatalog with seven arguments, indexes 0 to 6.
	/// </summary>
	public string formatStringParametersCatalog;
	
	#region DEBUG
	/// <summary>
	/// When set, RetrieveCatalog sends its bundled XML text instead of downloading.
	/// </summary>
	public bool debugMode;
	#endregion
	
	/// <summary>
	/// Set true only when BuildCatalog gets through its checks; Start resets it.
	/// </summary>
	[HideInInspector]
	public bool catalogRequestOver = false;
	
	public List<CatalogItem> catalog = new List<CatalogItem>();
	
	/// <summary>
	/// Cached PNGs are written by FetchPicture and looked for by the loaders here, all under this
	/// one folder.
	/// </summary>
	public string appDocumentsFolder {
		get {
			string s = string.Empty;
			
			s = Application.persistentDataPath;
			Debug.Log("Application.persistentDataPath: " + s);
			
			return s;
		}
	}
	
	public bool canDisplayCatalog {
		get { return catalogRequestOver && catalog != null && catalog.Count>0; }
	}
	
	/// <summary>
	/// Indexes 0–2 and 3–5 carry the same platform name, game name and version, and index 6 the
	/// language. Both GarlezoManager.manager and LANG.manager must exist when this is read.
	/// </summary>
	public string stringParametersCatalog { get {
			return string.Format(formatStringParametersCatalog,
				GarlezoManager.manager.plateformName,
				GarlezoManager.manager.gameName,
				GarlezoManager.manager.gameVersion,
				
				GarlezoManager.manager.plateformName,
				GarlezoManager.manager.gameName,
				GarlezoManager.manager.gameVersion,
				
				LANG.manager.lang
			);
		}
	}
	
	/// <summary>
	/// The first instance becomes manager and later ones are destroyed, so one catalogue survives
	/// scene loads.
	/// </summary>
	void Awake () {

		if(!manager) {
			manager = this;
		} else {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
		catalogRequestOver = false;
		
		// The fetch is asynchronous; catalogRequestOver stays false until its reply leads to a
		// complete BuildCatalog.
		GameObject go = Instantiate(goRetrieveCatalog) as GameObject;
		RetrieveCatalog rc = go.GetComponent(typeof(RetrieveCatalog)) as RetrieveCatalog;
		// Parenting is what lets the fetcher's SendMessageUpwards calls reach FeedCatalog and
		// BuildCatalog on this object.
		rc.transform.parent = transform;
		// Instantiate does not run the fetcher's Start until later, so setting url here is in
		// time.
		rc.url = urlCatalog + stringParametersCatalog;
	}
	
	public void OpenCatalogPopup() {
		if (!canDisplayCatalog) return;
		
		// Retries every entry still at 1x1, picking up pictures FetchPicture has saved since the
		// last build.
		LoadTexturesFromFiles();
		
		GameObject goCatalog = Instantiate(catalogPopup) as GameObject;
		DontDestroyOnLoad(goCatalog);
		
		goCatalog.transform.position = new Vector3(0, 0, 1000);
		
		CatalogPopup catalogPopupScript = goCatalog.GetComponent(typeof(CatalogPopup)) as CatalogPopup;
		
		// CatalogPopup gets an empty url whenever activateGarlezo is false.
		if (!GarlezoManager.manager.activateGarlezo) {
			catalogPopupScript.urlGarlezo = string.Empty;
		} else {
			catalogPopupScript.urlGarlezo = GarlezoManager.manager.urlGarlezoFromLogo;
		}
	}
	
	/// <summary>
	/// Loads one image URL into the existing texture of catalog[indexInCatalog]; on error that
	/// texture stays as it was. The index is looked up in whatever list is current when the
	/// download ends.
	/// </summary>
	IEnumerator LoadTextureFromFile(string url, int indexInCatalog)
	{
		Debug.Log("LoadTextureFromFile - starting www: " + url);
		WWW wwwMain = new WWW(url);
		yield return wwwMain;
		if ( string.IsNullOrEmpty(wwwMain.error) )
		{
			Debug.Log("LoadTextureFromFile NO ERROR: " + url);
			wwwMain.LoadImageIntoTexture(catalog[indexInCatalog].texture);
		} else
		{
			Debug.Log("LoadTextureFromFile ERROR: " + wwwMain.error + "     url=" + url);
		}
	}
	
	private void LoadTexturesFromFiles() {
		Debug.Log("LoadTexturesFromFiles    catalog: " + catalog.Count);
		string docsFolder = appDocumentsFolder;
		for (int i=0; i<catalog.Count; ++i) {
			// Width 1 marks an unfilled placeholder; an entry whose load failed stays 1x1 and is
			// tried again next call.
			if (catalog[i].texture.width == 1) {
				string[] spl = catalog[i].urlPix.Split('/');
				// The file name is the last URL segment up to its first dot, saved as .png. For
				// example, .../game.v2.jpg gives game.png, and .../game gives game.png.
				string name = spl[spl.Length-1].Split('.')[0];
				StartCoroutine(LoadTextureFromFile("file://" + docsFolder + "/" + name + ".png", i));
			}
		}
	}
	
	private void LoadTexturesFromWeb() {
		for (int i=0; i<catalog.Count; ++i) {
			if (catalog[i].texture!=null) continue;
			StartCoroutine(LoadTextureFromFile(catalog[i].urlPix, i));
		}
	}
	
	public void BuildCatalog() {
		Debug.Log("BuildCatalog ");
		
		// If any of the four keys is missing, nothing was ever saved, and empty names mean an empty
		// catalogue: either way the catalogue is left as it was.
		if (!PlayerPrefs.HasKey("CATALOG_NAMES") || !PlayerPrefs.HasKey("CATALOG_URLSPIX") || !PlayerPrefs.HasKey("CATALOG_URLSMARKET") || !PlayerPrefs.HasKey("CATALOG_DESCRIPTIONS") || PlayerPrefs.GetString("CATALOG_NAMES").Length == 0) return;
		
		string[] urlsPix = PlayerPrefs.GetString("CATALOG_URLSPIX").Split('|');
		string[] urlsMarket = PlayerPrefs.GetString("CATALOG_URLSMARKET").Split('|');
		string[] names = PlayerPrefs.GetString("CATALOG_NAMES").Split('|');
		string[] descriptions = PlayerPrefs.GetString("CATALOG_DESCRIPTIONS").Split('|');
		
		// Every list must hold one item per name. A '|' inside a value adds an item, so the lists
		// no longer match and the stored catalogue is refused.
		if (urlsPix.Length != names.Length || urlsMarket.Length != names.Length || descriptions.Length != names.Length) {
			Debug.Log("BuildCatalog WRONG COUNT");
			Debug.Log(PlayerPrefs.GetString("CATALOG_URLSPIX"));
			Debug.Log(PlayerPrefs.GetString("CATALOG_URLSMARKET"));
			Debug.Log(PlayerPrefs.GetString("CATALOG_NAMES"));
			Debug.Log(PlayerPrefs.GetString("CATALOG_DESCRIPTIONS"));
			return;
		}
		
		// A fresh list replaces the old one, so every entry starts as a 1x1 placeholder for
		// LoadTexturesFromFiles to fill.
		catalog = new List<CatalogItem>();
		for (int i=0; i<names.Length; ++i) {
			CatalogItem ci = new CatalogItem();
			ci.name = names[i];
			ci.urlMarket = urlsMarket[i];
			ci.description = descriptions[i];
			ci.urlPix = urlsPix[i];
			ci.texture = new Texture2D(1, 1);
			
			catalog.Add(ci);
		}
		
		catalogRequestOver = true;
		
		LoadTexturesFromFiles();
	}
	
	#region Fetch pictures from Xml and save them if not present
	/// <summary>
	/// Uses the same cache name rule as LoadTexturesFromFiles and spawns a FetchPicture for each
	/// file not on disk. Downloads finish later, so they show only after a later load, such as the
	/// one in OpenCatalogPopup.
	/// </summary>
	private void FetchPicturesIfNotPresent() {
		string[] urlsPix = PlayerPrefs.GetString("CATALOG_URLSPIX").Split('|');
		
		string docsFolder = appDocumentsFolder;
		for (int i=0; i<urlsPix.Length; ++i) {
			string[] urlParts = urlsPix[i].Split('/');
			string fileName = docsFolder + "/" + urlParts[urlParts.Length-1].Split('.')[0] + ".png";
			if (!File.Exists(fileName)) {
				Debug.Log(fileName + "  NOT EXISTS LOCALLY .. MUST FETCH IT FROM WEB");
				
				GameObject go = Instantiate(goFetchPicture) as GameObject;
				FetchPicture fp = go.GetComponent(typeof(FetchPicture)) as FetchPicture;
				fp.url = urlsPix[i];
			} else {
				Debug.Log(fileName + "  EXISTS LOCALLY ");
			}
		}
	}
	
	private void FeedCatalog(string xml) {
		// Text without the expected marker tag is ignored: nothing is stored or rebuilt.
		if (!xml.Contains("<GARLEZO>")) return;
		
		TinyXmlParser.XmlDocument document = new TinyXmlParser.XmlDocument();
		document.LoadXml(xml);
		
		string names = string.Empty;
		string urlsPix = string.Empty;
		string urlsMarket = string.Empty;
		string descriptions = string.Empty;
		
		// A '|' goes before every value but the first, so nodes A and B give "A|B": one item per
		// node in each list.
		foreach (TinyXmlParser.XmlNode node in document.FirstChild.ChildNodes) {
			if (names.Length == 0) names += node.Attributes["FriendlyName"];
			else names += "|" + node.Attributes["FriendlyName"];
			
			if (urlsPix.Length == 0) urlsPix += node.Attributes["UrlPicture"];
			else urlsPix += "|" + node.Attributes["UrlPicture"];
			
			if (urlsMarket.Length == 0) urlsMarket += node.Attributes["UrlMarket"];
			else urlsMarket += "|" + node.Attributes["UrlMarket"];
			
			if (descriptions.Length == 0) descriptions += node.Attributes["Description"];
			else descriptions += "|" + node.Attributes["Description"];
		}
		
		// The strings persist, so a later run whose fetch fails can still rebuild the catalogue
		// from them.
		PlayerPrefs.SetString("CATALOG_NAMES", names);
		PlayerPrefs.SetString("CATALOG_URLSPIX", urlsPix);
		PlayerPrefs.SetString("CATALOG_URLSMARKET", urlsMarket);
		PlayerPrefs.SetString("CATALOG_DESCRIPTIONS", descriptions);
		
		// Downloads are started before BuildCatalog, which loads only what is already on disk.
		FetchPicturesIfNotPresent();
		
		BuildCatalog();
	}
	#endregion
}
