/*
 * Downloads one picture from url, re-encodes it as PNG and writes it to the persistent data
 * folder, named by the last URL segment up to its first dot, the same name CatalogManager looks
 * for. Then it destroys itself, whether or not the download worked.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class FetchPicture : MonoBehaviour {
	
	[HideInInspector]
	public string url;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	IEnumerator RetrievePicture()
	{
		WWW wwwMain = new WWW(url);
		yield return wwwMain;
		if ( string.IsNullOrEmpty(wwwMain.error) )
		{
			byte[] png = wwwMain.texture.EncodeToPNG();
			string[] spl = url.Split('/');
			string path = CatalogManager.manager.appDocumentsFolder;
			path = path + "/" + spl[spl.Length-1].Split('.')[0] + ".png";
			
			
			FileStream cache = new FileStream(path, FileMode.Create);
			cache.Write(png, 0, png.Length);
			cache.Close();
		}
		
		Destroy(gameObject);
	}

	void Start () {
		StartCoroutine(RetrievePicture());
	}
}
