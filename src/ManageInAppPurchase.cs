/*
 * Drives a chip-purchase screen. Buttons pick a product by index and start a store purchase. A
 * purchase-success event adds the gain to the credits and refreshes every screen that shows the
 * stack. The handler is subscribed in Start and removed in OnDestroy, so it runs only while this
 * screen exists. Going back refreshes the stack texts and shows an options alert once per session.
 */
using UnityEngine;
using System;

public class ManageInAppPurchase : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value across scene loads for the life of the app.
	/// </summary>
	protected static bool refundAlertAlreadyShown = false;

	public SpriteText psrTxtCurrentStack;
	public GameObject backButton;

	void SetCurrentStackText()
	{
		// Without a language manager, the raw keys are shown around the credit count.
		if(LANG.manager)
		{
			psrTxtCurrentStack.Text = LANG.TEXT("CURRENT_STACK")
		    + "\n" + CreditsManager.manager.credits.ToString()
		    + " "
		    + LANG.TEXT("CHIPS");
		}else{
			psrTxtCurrentStack.Text = "CURRENT_STACK"
		    + "\n" + CreditsManager.manager.credits.ToString()
		    + " CHIPS";
		}
	}

	void Start() 
	{
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent += PurchaseSuccessful;
		SetCurrentStackText();
	}

	void OnDestroy()
	{
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent -= PurchaseSuccessful;
		CancelInvoke();
	}
	

	void PurchaseSuccessful(string productCode, int gain)
	{
		CreditsManager.manager.credits+=gain;

		if(StoreKitPurchasePopup.manager!=null)
		{

			SetButtonText manageButtonText = StoreKitPurchasePopup.manager.PURCHASE_SUCCESSFUL_GO.GetComponent<SetButtonText>();

			// The text is applied before it is read for formatting below, and the component is
			// then removed.
			if(manageButtonText!=null)
			{
				manageButtonText.ApplyText();
				Destroy(manageButtonText);
			}

			SpriteText txt = StoreKitPurchasePopup.manager.PURCHASE_SUCCESSFUL_GO.GetComponent<SpriteText>();
			
			// The success text is a format string: {0} receives the gain, so 500 chips turns "{0}
			// chips" into "500 chips".
			txt.Text = String.Format(txt.Text, gain);
		}
		
		SetCurrentStackText();

		if(RaiseYourInitialStack.manager)
			RaiseYourInitialStack.manager.SendMessage("SetStackText");

		if(CardsManager.manager)
		{
			CardsManager.manager.SetDealAndBetValueButtonAccordingToCredits(true);
			CardsManager.manager.SendMessage("SetBankMoney");
		}

		if(AdManager.manager)
		{
			AdManager.manager.NoMorePubs();
		}

		// Tracking runs after credits and all visible texts are updated.
		InAppPurchaseTracking.manager.TrackInAppBuy(productCode, gain);

		Debug.Log ("PurchaseSuccessful: "+productCode+ " " + gain);
	}
	/// <summary>
	/// Does nothing when the store manager is missing or cannot buy; indexProd must lie within
	/// products.
	/// </summary>
	void StartPurchasing(int indexProd)
	{
		if(StoreKitCustomManager.manager!=null && StoreKitCustomManager.manager.canBuy)
		{
			StoreKitCustomManager.manager.StartPurchasing(StoreKitCustomManager.manager.products[indexProd].code);
		}
	}

    /// <summary>
    /// Each ChipsLevelN handler buys product N-1, so the six buttons cover products 0 to 5.
    /// </summary>
    void ChipsLevel1HasBeenHit()
    {
		Debug.Log("ChipsLevel1HasBeenHit");
		StartPurchasing(0);
    }

    void ChipsLevel2HasBeenHit()
    {
		Debug.Log("ChipsLevel2HasBeenHit");        
		StartPurchasing(1);
    }

    void ChipsLevel3HasBeenHit()
    {
		Debug.Log("ChipsLevel3HasBeenHit");
		StartPurchasing(2);
    }

    void ChipsLevel4HasBeenHit()
    {
		Debug.Log("ChipsLevel4HasBeenHit");        
		StartPurchasing(3);
    }

    void ChipsLevel5HasBeenHit()
    {
		Debug.Log("ChipsLevel5HasBeenHit");
		StartPurchasing(4);
    }

    void ChipsLevel6HasBeenHit()
    {
		Debug.Log("ChipsLevel6HasBeenHit");        
		StartPurchasing(5);
    }

	void BackButtonHasBeenHit()
	{
		if(RaiseYourInitialStack.manager)
			RaiseYourInitialStack.manager.SendMessage("SetStackText");
		
		if(CardsManager.manager)
			CardsManager.manager.SendMessage("SetBankMoney");

		// The alert appears only on the first back press in the session.
		if(refundAlertAlreadyShown==false)
		{
			CreditsManager.ShowAlert(LANG.TEXT("GET_CHIPS_OPTIONS_TITLE"), LANG.TEXT("GET_CHIPS_OPTIONS_MSG"), "OK");
			refundAlertAlreadyShown=true;
		}

		Destroy(gameObject);
	}

}
