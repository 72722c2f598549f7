/*
 * Shows the player's chip count from CreditsManager and lets it be raised or an in-app purchase
 * popup opened. Start applies the daily refund before writing the text, so the shown count
 * includes it, and hides the buy button when StoreKitCustomManager reports buying is not possible.
 */
using UnityEngine;

public class RaiseYourInitialStack : MonoBehaviour {
	public static RaiseYourInitialStack manager;
	public int startStack;
	
	public SpriteText psrTxtCurrentStack;
	public GameObject button;
	
	public GameObject inAppPurchasePopupPrefab;
	private GameObject inAppPurchasePopup;
	
	public GameObject sprTxtInstructionsMiniGame;
	public GameObject miniGame7777;
	
	public void DisplayMiniGameInfos(bool display) {
		sprTxtInstructionsMiniGame.SetActive(display);
		miniGame7777.SetActive(display);
	}
	
	/// <summary>
	/// True while the popup made by ChooseYourInitialStackHasBeenHit exists; Unity's null test
	/// turns false once it is destroyed.
	/// </summary>
	public bool inAppIsOn {
		get { return inAppPurchasePopup != null; }
	}
	
	void Start () {
		if (!manager) {
			manager = this;
		}
		
		CreditsManager.manager.ManageDailyRefund();
		
		SetStackText();
		
		if (!StoreKitCustomManager.manager.canBuy) {
			ActivateBuyButton(false);
		}
	}
	
	public void IncreaseStack(int value) {
		CreditsManager.manager.credits += value;
		SetStackText();
	}
	
	private void SetStackText() {
		// Without LANG.manager the text uses the raw keys instead.
		if (LANG.manager) {
			psrTxtCurrentStack.Text = LANG.TEXT("CURRENT_STACK") + "\n" + CreditsManager.manager.credits.ToString() + " " + LANG.TEXT("CHIPS");
		} else {
			psrTxtCurrentStack.Text = "CURRENT_STACK\n" + CreditsManager.manager.credits.ToString() + " CHIPS";
		}
	}
	
	private void ActivateBuyButton(bool activate) {
		button.SetActive(activate);
	}
	
	private void ChooseYourInitialStackHasBeenHit() {
		Debug.Log("ChooseYourInitialStackHasBeenHit");
		inAppPurchasePopup = Instantiate(inAppPurchasePopupPrefab) as GameObject;
	}
}
