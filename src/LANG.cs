using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Language manager created by FontManager. The strings of every language sit in one XML file,
/// one element per key with one attribute per language.
/// </summary>
public class LANG : MonoBehaviour
{
	public enum LANGUAGE { EN, FR }

	public static LANG manager;

	public TextAsset xmlFile;
	public LANGUAGE lang;

	private Dictionary<string, string> texts = new Dictionary<string, string>();

	void Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			return;
		}

		lang = Application.systemLanguage == SystemLanguage.French ? LANGUAGE.FR : LANGUAGE.EN;

		TinyXmlParser.XmlDocument document = new TinyXmlParser.XmlDocument();
		document.LoadXml(xmlFile.text);
		foreach (TinyXmlParser.XmlNode node in document.FirstChild.ChildNodes)
		{
			string text;
			if (node.Attributes.TryGetValue(lang.ToString(), out text))
			{
				texts[node.Name] = text.Replace("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// An unknown key gives an empty string.
	/// </summary>
	public static string TEXT(string key)
	{
		string text;
		return manager.texts.TryGetValue(key, out text) ? text : string.Empty;
	}
}
