/*
 * Holds the hostess media entries, each pairing a voice clip and its delay with a body animation
 * and an optional morph animation. Awake indexes the inspector list by name, and GetMediaFromName
 * serves entries from that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class HostessMedia : MonoBehaviour
{
	public static HostessMedia manager;
	
	public TextAsset xmlFile;
	public List<MEDIA> listMedias = new List<MEDIA> ();
	private Dictionary<string, MEDIA> dicoMedias = new Dictionary<string, MEDIA> ();

	[System.Serializable]
	public class MEDIA
	{
		public string name;
		public AudioClip audioClip;
		public float audioDelay;
		public AnimationClip animClip;
		public AnimationClip morphAnimClip;
	}

	void Awake ()
	{
		if (!manager) {
			manager = this;
		}
		foreach (MEDIA media in listMedias) {
			// A repeated name makes Add throw; GetMediaFromName returns null for an unknown name.
			dicoMedias.Add (media.name, media);
		}
	}

	public MEDIA GetMediaFromName (string name)
	{
		MEDIA media = null;
		dicoMedias.TryGetValue (name, out media);
		return media;
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
