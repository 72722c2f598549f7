/// <summary>
/// An ad network as AdManager drives it.
/// </summary>
public interface IAdProvider
{
	void DisplayInterstitialAd();
	void DisplayBannerAd();
	void HideBannerAd();
	void CancelInterstitialAd();
}
