/*
 * Keeps one persistent instance that instantiates a popup, starts a billing purchase for a product
 * code and polls the request in a coroutine once per frame until it is done. A paid request whose
 * code matches a listed product raises onSuccessfulPurchaseEvent with that product's code and
 * chips and activates the popup's success object. Any other outcome destroys the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sells the chips products through the billing service and tells who listens when a purchase is
/// paid.
/// </summary>
public class StoreKitCustomManager : MonoBehaviour
{
	[System.Serializable]
	public class Product
	{
		public string code;
		public int chips;
	}

	public static StoreKitCustomManager manager;

	public List<Product> products = new List<Product>();
	public GameObject purchasePopupPrefab;
	private GameObject purchasePopup;

	public event Action<string, int> onSuccessfulPurchaseEvent;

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

	public bool canBuy
	{
		get { return BillingService.isAvailable && products.Count > 0; }
	}

	public void StartPurchasing(string code)
	{
		// While the popup reference is alive, a further call starts nothing; once the popup is
		// destroyed, Unity's null comparison lets a new purchase begin.
		if (purchasePopup == null)
		{
			purchasePopup = Instantiate(purchasePopupPrefab) as GameObject;
			StartCoroutine(Purchase(BillingService.Purchase(code)));
		}
	}

	private IEnumerator Purchase(BillingRequest request)
	{
		while (!request.isDone)
			yield return null;

		Product product = products.Find(p => p.code == request.productCode);
		if (request.paid && product != null)
		{
			if (onSuccessfulPurchaseEvent != null)
				onSuccessfulPurchaseEvent(product.code, product.chips);
			StoreKitPurchasePopup.manager.PURCHASE_SUCCESSFUL_GO.SetActive(true);
		}
		else
		{
			Destroy(purchasePopup);
		}
	}
}
