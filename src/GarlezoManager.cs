using UnityEngine;

/// <summary>
/// Asks the server whether Garlezo is active, through an ActivateGarlezoRequest made its child so
/// that the request's answer reaches it by message.
/// </summary>
public class GarlezoManager : MonoBehaviour
{
	public static GarlezoManager manager;

	public GameObject activateGarlezoRequestPrefab;
	public string urlActivateGarlezo;

	public string gameName;
	public string gameVersion;

	[HideInInspector]
	public bool canDisplayMenuButton = false;
	[HideInInspector]
	public bool activateGarlezo = false;
	[HideInInspector]
	public string urlGarlezoFromLogo = string.Empty;

	public string plateformName
	{
		get { return "ANDROID"; }
	}

	void Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}

	void Start()
	{
		GameObject go = Instantiate(activateGarlezoRequestPrefab) as GameObject;
		go.transform.parent = transform;
		go.GetComponent<ActivateGarlezoRequest>().url = urlActivateGarlezo;
	}

	private void ActivateGarlezo(string url)
	{
		activateGarlezo = true;
		urlGarlezoFromLogo = url;
	}

	public void OpenWebGarlezo(string url)
	{
		Application.OpenURL(url);
	}
}
