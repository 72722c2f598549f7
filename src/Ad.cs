using UnityEngine;

/// <summary>
/// An ad placement: when it starts it asks AdManager for its ad.
/// </summary>
public class Ad : MonoBehaviour
{
	public string adPlacementName;
	public bool interstitial = true;
	// Size of the ad view, relative to the screen.
	public Vector2 relativeSize = Vector2.one;

	void Start()
	{
		RequestAd();
	}

	void RequestAd()
	{
		if (AdManager.manager != null)
		{
			if (interstitial)
				AdManager.manager.DisplayInterstitialAd(this);
			else
				AdManager.manager.DisplayBannerAd(this);
		}
	}

	public Vector2 GetPixelSize()
	{
		return new Vector2(relativeSize.x * Screen.width, relativeSize.y * Screen.height);
	}

	public void ForceResendAdRequest()
	{
		RequestAd();
	}
}
