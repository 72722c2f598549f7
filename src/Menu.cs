/*
 * Runs the main menu. It brings panels in through the panel manager, launches the game by loading
 * the next scene, fills a more-games list from the catalog, and toggles sound and voice. The first
 * launch shows the tutorial loading screen and records in PlayerPrefs that it was seen; later
 * launches show a please-wait overlay instead. Each frame on the main panel, play and more-games
 * dim when there are no credits or no catalog, and Escape quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
	public const string TUTORIAL_ALREADY_DISPLAYED = "TUTORIAL_ALREADY_DISPLAYED";

	public static Menu manager;
	public UIPanelManager panelManager;

	public UIScrollList listMoreGames;
	public GameObject moreGamesListItemPrefab;

	public GameObject instructionsPopupPrefab;
	private GameObject instructionsPopup;

	public GameObject moreGamesButtonGO;
	public GameObject playButtonGO;

	public SpriteText sprTxtSpinToWin;
	public SpriteText sprTxtSound;
	public SpriteText sprTxtVoice;

	public GameObject loadingGamePleaseWaitGOPrefab;
	public GameObject loadingScreenTutorialGOPrefab;
	[HideInInspector]
	public GameObject loadingScreenGO;

	/// <summary>
	/// Only the first instance becomes the static manager; later ones leave it unchanged.
	/// </summary>
	void Awake()
	{
		if(!manager)
			manager = this;
	}

	/// <summary>
	/// Unity objects compare equal to null once destroyed, so this turns false when the loading
	/// screen destroys itself.
	/// </summary>
	public bool isLoadingScreenDisplayed
	{
		get
		{
			return (loadingScreenGO != null);
		}
	}

	public bool isInstructionsPopupDisplayed
	{
		get
		{
			return (instructionsPopup != null);
		}
	}

	void BringMainPanelIn()
	{
		panelManager.BringIn("MainPanel", UIPanelManager.MENU_DIRECTION.Auto);
	}

	void LoadNextLevel()
	{
		Application.LoadLevel(Application.loadedLevel + 1);
	}

	/// <summary>
	/// Stored as 1 or 0 under the key; a missing key or any other value reads as false.
	/// </summary>
	protected bool tutorialAlreadyDiplayed
	{
		get
		{
			return PlayerPrefs.GetInt(TUTORIAL_ALREADY_DISPLAYED, 0)==1;
		}
		set
		{
			PlayerPrefs.SetInt(TUTORIAL_ALREADY_DISPLAYED, value?1:0);
		}
	}
	
	void LaunchGame()
	{	
		// First launch: the flag is saved before the tutorial screen is created, so a second
		// launch takes the please-wait branch.
		if(tutorialAlreadyDiplayed==false)
		{
			
			tutorialAlreadyDiplayed = true;
			// Only the tutorial screen is kept in loadingScreenGO; the please-wait overlay is not
			// tracked by isLoadingScreenDisplayed.
			loadingScreenGO = Instantiate(loadingScreenTutorialGOPrefab) as GameObject;
		}
		else
		{
			GameObject go=Instantiate(loadingGamePleaseWaitGOPrefab) as GameObject;

			if(LANG.manager)
			{
				go.GetComponentInChildren<SpriteText>().Text = LANG.TEXT("OPENING_GAME")+ "\n" + LANG.TEXT("PLEASE_WAIT");
			}
			else
			{
				go.GetComponentInChildren<SpriteText>().Text = "OPENING_GAME"+ "\n" + "PLEASE_WAIT";
			}
		}

		// The scene load runs 0.1 s later, after the overlay has been created.
		Invoke("LoadNextLevel", 0.1f);
	}

	void InitMoreGamesList()
	{	
		Debug.Log ("InitMoreGamesList - catalog:"+CatalogManager.manager.catalog.Count);

		listMoreGames.ClearList(true);
		
		List<CatalogManager.CatalogItem> catalog=CatalogManager.manager.catalog;

		for(int i = 0; i < catalog.Count; i++)
		{
			Debug.Log("InitMoreGamesList: "+catalog[i].name);

			// Each item carries its catalog entry as Data and calls MoreGamesListButtonHasBeenHit
			// on this menu, which opens the selected entry's market URL.
			UIListItem item = listMoreGames.CreateItem(moreGamesListItemPrefab, catalog[i].description) as UIListItem;
			item.Data = catalog[i];
			item.scriptWithMethodToInvoke = this;
			item.methodToInvoke = "MoreGamesListButtonHasBeenHit";

			GamePicture picture =  item.GetComponent<GamePicture>();
			if(picture!=null)
			{	
				// A missing texture clears any earlier picture before the material is refreshed.
				if(catalog!=null && catalog[i].texture!=null)
				{
					picture.picture= catalog[i].texture;
				}
				else
				{
					picture.picture= null;
				}
				picture.SetRendererMaterialPicture();
			}
		}
	}

	void MenuButtonHasBeenHitFromMoreGames()
	{
		RaiseYourInitialStack.manager.DisplayMiniGameInfos(true);
	}
	void MoreGamesListButtonHasBeenHit()
	{
		Application.OpenURL((listMoreGames.SelectedItem.Data as CatalogManager.CatalogItem).urlMarket);
	}

	void MoreGamesButtonHasBeenHit()
	{
		Debug.Log("MoreGamesButtonHasBeenHit");
		// Ignored while the catalog is unavailable, matching the dimmed button in Update.
		if(CatalogManager.manager!=null && CatalogManager.manager.canDisplayCatalog)
		{
			RaiseYourInitialStack.manager.DisplayMiniGameInfos(false);
			
			InitMoreGamesList();
			panelManager.BringIn("MoreGamesPanel", UIPanelManager.MENU_DIRECTION.Auto);	
		}
	}

	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Invoke("BringMainPanelIn",0.1f);

		// When purchases are possible, the initial-stack chooser opens at once.
		if(StoreKitCustomManager.manager.canBuy)
			RaiseYourInitialStack.manager.SendMessage("ChooseYourInitialStackHasBeenHit");

		// The translated text is a format string whose {0} receives the 7777 gain.
		sprTxtSpinToWin.Text = string.Format(LANG.TEXT("FREEZE_COUNTER_7777"),GameParameters.manager.gain7777);
	}
	
	void PlayButtonHasBeenHit()
	{
		// Play does nothing at zero or negative credits.
		if(CreditsManager.manager.credits>0)
			LaunchGame();
	}

	void InstructionsButtonHasBeenHit()
	{
		// Opening the instructions also marks the tutorial as seen, so the next launch skips it.
		tutorialAlreadyDiplayed = true;
		instructionsPopup = Instantiate(instructionsPopupPrefab) as GameObject;
	}

	void InitSoundsButton()
	{
		// Picks translated text, else the raw key, else a generic label when there is no sound
		// manager.
		sprTxtSound.Text = LANG.manager&&SoundsManager.manager?LANG.TEXT(SoundsManager.manager.isSoundON? "SOUND_ON":"SOUND_OFF"):
			SoundsManager.manager?(SoundsManager.manager.isSoundON? "SOUND_ON":"SOUND_OFF"):"SOUND";

		sprTxtVoice.Text = LANG.manager&&SoundsManager.manager?LANG.TEXT(SoundsManager.manager.isVoiceON? "VOICE_ON":"VOICE_OFF"):
			SoundsManager.manager?(SoundsManager.manager.isVoiceON? "VOICE_ON":"VOICE_OFF"):"VOICE";
	}

	void SoundButtonHasBeenHit()
	{
		if(SoundsManager.manager)
		{
			SoundsManager.manager.SwitchSound();
		}

		InitSoundsButton();
	}

	void VoiceButtonHasBeenHit()
	{
		if(SoundsManager.manager)
		{
			SoundsManager.manager.SwitchVoice();
		}
		
		InitSoundsButton();
	}

	void OptionsButtonHasBeenHit()
	{
		InitSoundsButton();
		panelManager.BringIn("OptionsPanel", UIPanelManager.MENU_DIRECTION.Auto);
	}

	void Update ()
	{
		if(panelManager.CurrentPanel!=null && panelManager.CurrentPanel.name.Equals("MainPanel"))
		{
			UIButton playButton=playButtonGO.GetComponent<UIButton>();
			SpriteText sprTxtPlay=playButtonGO.GetComponentInChildren<SpriteText>();

			// Only alpha changes: 1 with credits, 0.3 without; the colour channels are kept.
			playButton.SetColor(new Color(playButton.color.r, playButton.color.g, playButton.color.b, CreditsManager.manager.credits>0?1:0.3f));
			sprTxtPlay.SetColor(new Color(sprTxtPlay.color.r, sprTxtPlay.color.g, sprTxtPlay.color.b, CreditsManager.manager.credits>0?1:0.3f));

			UIButton moreGamesButton=moreGamesButtonGO.GetComponent<UIButton>();
			SpriteText sprTxtMoreGames=moreGamesButtonGO.GetComponentInChildren<SpriteText>();


			if(moreGamesButton!=null)
				moreGamesButton.SetColor(new Color(moreGamesButton.color.r, moreGamesButton.color.g, moreGamesButton.color.b, CatalogManager.manager!=null && CatalogManager.manager.canDisplayCatalog?1:0.3f));

			if(sprTxtMoreGames!=null)
				sprTxtMoreGames.SetColor(new Color(sprTxtMoreGames.color.r, sprTxtMoreGames.color.g, sprTxtMoreGames.color.b,  CatalogManager.manager!=null && CatalogManager.manager.canDisplayCatalog?1:0.3f));
		}

		// GetKey is true on every frame the key is held, so Quit is requested each of those
		// frames.
		if(Input.GetKey(KeyCode.Escape)) 
		{
			Application.Quit(); 
		}
	}

}
