using UnityEngine;

/// <summary>
/// Shown while a purchase runs; PURCHASE_SUCCESSFUL_GO holds the success text, a {0} format for
/// the chips.
/// </summary>
public class StoreKitPurchasePopup : MonoBehaviour
{
	public static StoreKitPurchasePopup manager;

	public GameObject PURCHASE_SUCCESSFUL_GO;

	void Awake()
	{
		manager = this;
	}

	void CloseButtonHasBeenHit()
	{
		Destroy(gameObject);
	}
}
