/*
 * Keeps a loading overlay alive across a scene load and shows its skip and buy buttons only once
 * GameManager.manager exists, hiding the loading text at the same time. The skip and buy handlers
 * share one flag, so only the first of them acts. The one that acts destroys the overlay and hands
 * control to GameManager.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public static LoadingScreen manager;
	public GameObject[] tutorialsGOPrefabs;
	public GameObject buttonSkip;
	public SpriteText sprTxtButtonSkip;
	public SpriteText sprTxtLoading;
	public GameObject buttonBuy;

	void Awake()
	{
		manager = this;

		// this avoid the object to be deleted when another scene is loaded
		DontDestroyOnLoad(gameObject);
	}


	void Start () 
	{
		buttonSkip.SetActive(false);
		if(buttonBuy)
			buttonBuy.SetActive(false);
	}
	
	/// <summary>
	/// Set by whichever of skip or buy runs first, so repeated hits do nothing.
	/// </summary>
	bool destroyed = false;

	void SkipButtonHasBeenHit()
	{
		if(destroyed)
			return;

		destroyed = true;

		Destroy (gameObject);
		// The overlay goes at once, and the start message reaches GameManager one second later.
		GameManager.manager.Invoke("SendStartGameMessage",1);
	}

	void BuyButtonHasBeenHit()
	{
		if(destroyed)
			return;

		destroyed = true;
		
		Debug.Log("BuyButtonHasBeenHit");
		GameManager.manager.BuyChipsButtonHasBeenHit();
		// With buy, the overlay lives another 0.2 s after notifying GameManager.
		Destroy (gameObject, 0.2f);
	}

	void Update () 
	{	
		if(buttonBuy)
			buttonBuy.SetActive(GameManager.manager != null);

		buttonSkip.SetActive(GameManager.manager != null);
		// The loading text is shown exactly while the buttons are hidden.
		sprTxtLoading.gameObject.SetActive(GameManager.manager == null);

		// Alpha follows |sin(2πt)|, so the skip label fades in and out twice per second.
		sprTxtButtonSkip.SetColor(new Color(sprTxtButtonSkip.color.r,
		                                    sprTxtButtonSkip.color.g,
		                                    sprTxtButtonSkip.color.b,
		                                    Mathf.Abs(Mathf.Sin(Time.time*2*Mathf.PI/1)) ));
	}
}
