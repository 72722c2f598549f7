/*
 * Gets the catalogue XML and passes it up to the parent CatalogManager by SendMessageUpwards, then
 * destroys itself. In debug mode the bundled xmlDebug text is sent with no download. A failed
 * download, or one lacking the marker tag, sends BuildCatalog instead, which rebuilds from the
 * catalogue saved earlier.
 */
using System;
using System.Collections;
using UnityEngine;

public class RetrieveCatalog : MonoBehaviour {

	public TextAsset xmlDebug;
	
	[HideInInspector]
	public string url;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	IEnumerator FetchCatalog()
	{
		if (CatalogManager.manager != null) {
			if (CatalogManager.manager.debugMode) {
				SendMessageUpwards("FeedCatalog", xmlDebug.text, SendMessageOptions.DontRequireReceiver);
			} else {
				Debug.Log("RetrieveCatalog: " + url);
				WWW wwwMain = new WWW(url);
				yield return wwwMain;
				if ( string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>") )
				{
					Debug.Log("RetrieveCatalog NO ERROR: " + wwwMain.text);
					SendMessageUpwards("FeedCatalog", wwwMain.text, SendMessageOptions.DontRequireReceiver);
				} else
				{
					Debug.Log("RetrieveCatalog ERROR: " + wwwMain.error);
					SendMessageUpwards("BuildCatalog", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(FetchCatalog());
	}
}
