/*
 * Drives one play session: Start sets up the table, and step tracks the phase of the round. The
 * loading, battle, in-game menu and purchase popups are created from prefabs, and each one counts
 * as shown while its reference is not null. StartBattle enters the battle phase and hides the
 * hands panel. BattleEnded brings back the deal buttons, cards and panel and adds the gain, then
 * either animates the win or applies the daily refund and fits the bet to the remaining credits.
 * Leaving the game loads the scene one build index below the current one.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public GameObject loadingScreenGOPrefab;
	[HideInInspector]
	public GameObject loadingScreenGO;

	public GameObject backButtonGO;

	public GameObject battlePopupGOPrefab;
	private GameObject battlePopupGO;

	public static GameManager manager;

	[HideInInspector]
	public float timeStartGame;

	[HideInInspector]
	public int score;

	private GameObject menuInGame;
	public GameObject menuInGamePrefab;

	/// <summary>
	/// Only animation blocks dealing (see canDeal); battle is set by StartBattle, and dealReInit is
	/// set once a battle ends.
	/// </summary>
	public enum STEP { holdcancel, dealInit, dealReInit, animation, battle }

	public STEP step;

	/// <summary>
	/// Set once an ad-bearing loading screen has been created, so Start and SendStartGameMessage
	/// create it at most once per instance; later SendStartGameMessage calls send START_GAME to the
	/// hostess instead.
	/// </summary>
	protected bool loadingScreenWithAdDisplayed;

	public GameObject loadingMenuPleaseWaitGOPrefab;

	public GameObject inAppPurchasePopupPrefab;
	private GameObject inAppPurchasePopup;

	void Awake ()
	{
		// A later instance does not destroy itself; the static keeps the first one.
		if (!manager) {
			manager = this;
		}
	}

	public string mode {
		get {
			return "NA";
		}
	}

	public float elapsedTime {
		get {
			return Time.time - timeStartGame;
		}
	}

	public bool isLoadingScreenDisplayed {
		get {
			return loadingScreenGO != null;
		}
	}

	public bool battlePopupIsDisplayed {
		get {
			return battlePopupGO != null;
		}
	}

	public bool menuIngameIsDisplayed {
		get {
			return menuInGame != null;
		}
	}

	public void SendStartGameMessage ()
	{
		// While ads are active and none has been shown yet, the loading screen takes the place of
		// the START_GAME event for this call.
		if (AdManager.manager != null && !AdManager.noMorePubs && !loadingScreenWithAdDisplayed) {
			loadingScreenWithAdDisplayed = true;
			loadingScreenGO = Instantiate (loadingScreenGOPrefab) as GameObject;
		} else {
			HostessManager.manager.AddEvent (HostessManager.EVENTTYPE.START_GAME, Time.time);
		}
	}

	public bool canDeal {
		get {
			return step != STEP.animation;
		}
	}

	// Use this for initialization
	void Start ()
	{
		step = STEP.dealInit;
		ShowBackButton (true);
		CardsManager.manager.InitGame ();
		SoundsManager.manager.PlayMusic ();
		if (LoadingScreenTutorial.manager == null && AdManager.manager != null && !AdManager.noMorePubs) {
			loadingScreenWithAdDisplayed = true;
			loadingScreenGO = Instantiate (loadingScreenGOPrefab) as GameObject;
		}
	}
		
	public void ShowBackButton (bool active)
	{
		backButtonGO.SetActive (active);
	}
	
	
	public void BattleEnded (int gain)
	{
		CardsManager.manager.SetBankMoney ();
		CardsManager.manager.buttonDeal.SetActive (true);
		CardsManager.manager.buttonCollect.SetActive (false);
		CardsManager.manager.buttonDouble.SetActive (false);
		CardsManager.manager.buttonDeal.GetComponentInChildren<SpriteText> ().Text = "New\nDeal";

		CardsManager.manager.ActivateCards (true);
		CardsManager.manager.PositionCards (false);

		HandsPanelManager.manager.gameObject.SetActive (true);
		HandsPanelManager.manager.StopHighlight ();
		// Added before the branch, so a zero gain leaves the total unchanged.
		CardsManager.manager.creditsGained += gain;

		if (gain > 0) {
			CardsManager.manager.buttonBetValue.GetComponent<BetValueButtonAnimation> ().StartAnimation (1.1f);
			CardsManager.manager.buttonBank.GetComponent<BetValueButtonAnimation> ().StartAnimation (1.1f);
			CardsManager.manager.DisplayMessage (string.Format (LANG.manager ? LANG.TEXT ("CONGRATULATIONS_YOU_WON") : "Bravo blalabla {0} jetons", gain) , true);
			CardsManager.manager.AnimateGain (gain);
		} else {
			// The refund runs before the credit check below, so chips just granted turn the
			// lost-all case into the play-again message.
			CreditsManager.manager.ManageDailyRefund ();
			CardsManager.manager.SetBankMoney ();
			if (CreditsManager.manager.credits > 0) {
				CardsManager.manager.buttonBetValue.GetComponent<BetValueButtonAnimation> ().StartAnimation (1.1f);
				CardsManager.manager.buttonBank.GetComponent<BetValueButtonAnimation> ().StartAnimation (1.1f);
				CardsManager.manager.DisplayMessage (LANG.manager ? LANG.TEXT ("PLAY_AGAIN") : "Joue encore", true);
			} else {
				CardsManager.manager.buttonBetValue.GetComponent<BetValueButtonAnimation> ().StartAnimation (1.5f);
				CardsManager.manager.buttonBank.GetComponent<BetValueButtonAnimation> ().StartAnimation (1.5f);
				CardsManager.manager.DisplayMessage (LANG.manager ? LANG.TEXT ("BUY_MORE_CREDITS_AT_BANK") : "Ach???te des cr???dits ??? la banque", false);
			}
			CardsManager.manager.SetBetValueAccordingToCredits ();
			CardsManager.manager.SetDealAndBetValueButtonAccordingToCredits ();
		}

		ShowBackButton (true);
		// dealReInit marks that the next deal follows a finished battle rather than the first
		// deal.
		step = STEP.dealReInit;
	}


	public void StartBattle (int initGain)
	{
		// Guarded so a second call while the popup exists neither spawns another nor changes its
		// initGain.
		if (battlePopupGO == null) {
			step = STEP.battle;
			battlePopupGO = Instantiate (battlePopupGOPrefab) as GameObject;
			BattleManager battleManager = battlePopupGO.GetComponent <BattleManager> ();
			battleManager.initGain = initGain;
			HandsPanelManager.manager.gameObject.SetActive (false);


		}
	}

	private void LoadPreviousLevel ()
	{
		// Relies on the scene to return to being at the build index just before this one.
		Application.LoadLevel (Application.loadedLevel - 1);
	}

	public void MenuButtonHasBeenHitFromInGameMenu ()
	{

		GameObject o = Instantiate (loadingMenuPleaseWaitGOPrefab) as GameObject;
		o.GetComponentInChildren<SpriteText> ().Text = LANG.TEXT ("OPENING_MENU") + "\n" + LANG.TEXT ("PLEASE_WAIT");
		o.transform.position = new Vector3 (0, -4, -9);
	
		// The short delay gives the please-wait overlay time to appear before the level load
		// starts.
		Invoke ("LoadPreviousLevel", 0.1f);
	}

	private void BackButtonHasBeenHit ()
	{

		// Opens the in-game menu only if none is already open.
		if (menuInGame == null) {
			menuInGame = Instantiate (menuInGamePrefab) as GameObject;
		}
		
	}

	public bool inAppIsOn {
		get {
			return inAppPurchasePopup != null;
		}
	}

	public void BuyChipsButtonHasBeenHit ()
	{
		Debug.Log ("BuyChipsButtonHasBeenHit");
		// Only one purchase popup at a time; further hits do nothing while it exists.
		if (!inAppIsOn) {
			inAppPurchasePopup = Instantiate (inAppPurchasePopupPrefab) as GameObject;
		}
	}
}
