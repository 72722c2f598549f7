// Plain stand-in for the default ad network (TORSALIX): it registers with AdManager as its default
// provider, fetches the ad from AdManager's own request URL and then its picture, shows it on the
// host's screen and reports success, failure and done back to AdManager. Built with the host, as it
// needs the game's AdManager and IAdProvider.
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
		// The answer (Fmt=Pix_URL) is the URL of the ad's picture.
		string pictureUrl = www.text.Trim();
		if (string.IsNullOrEmpty(www.error))
		{
			www = new WWW(pictureUrl);
			yield return www;
		}
		Texture2D picture = new Texture2D(1, 1);
		if (string.IsNullOrEmpty(www.error) && picture.LoadImage(www.bytes))
		{
			shownAd = pictureUrl;
			Engine.Show("ad: " + pictureUrl + " (" + picture.width + "x" + picture.height + ")");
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
