// Plain stand-in for the default ad network (TORSALIX): it registers with AdManager as its default
// provider, fetches the ad from AdManager's own request URL, shows it on the host's screen and
// reports success, failure and done back to AdManager. Built with the host, as it needs the game's
// AdManager and IAdProvider.
using System.Collections;
using UnityEngine;

public class TorsalixAdProvider : MonoBehaviour, IAdProvider
{
	/// <summary>The ad shown now, or null (host-facing).</summary>
	public string shownAd;

	// Only the provider beside the kept AdManager registers; a second copy's AdManager destroys itself.
	void Start()
	{
		if (GetComponent<AdManager>() == AdManager.manager)
			AdManager.manager.adProvider_TorsaLix = this;
	}

	public void DisplayInterstitialAd() { StartCoroutine(FetchAd(AdManager.manager.GetIntersticialAdSpecificServerRequest(), true)); }
	public void DisplayBannerAd() { StartCoroutine(FetchAd(AdManager.manager.GetBannerAdSpecificServerRequest(), false)); }
	public void HideBannerAd() { shownAd = null; }
	public void CancelInterstitialAd() { StopAllCoroutines(); shownAd = null; }

	IEnumerator FetchAd(string url, bool interstitial)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
		{
			shownAd = www.text;
			Engine.Show("ad: " + www.text);
			AdManager.manager.AdDisplaySuccess(AdManager.AdProviderType.TORSALIX);
			AdManager.manager.AdDisplayDone(AdManager.AdProviderType.TORSALIX);
		}
		else
		{
			Engine.Show("ad: request failed (" + www.error + ")");
			if (interstitial)
				AdManager.manager.AdIntersticielDisplayFail(AdManager.AdProviderType.TORSALIX);
			else
				AdManager.manager.AdDisplayFail(AdManager.AdProviderType.TORSALIX);
		}
	}
}
