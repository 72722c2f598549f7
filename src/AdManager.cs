using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class AdManager : MonoBehaviour_CustomBase
{
	public static string baseURL = "http://www.adserver.example/ads/";
	protected const string REQUEST_ACTION_AD_PROVIDERS	= "ADNETWORKS";
	protected const string REQUEST_ACTION_AD			= "PUB";
	protected const string REQUEST_ACTION_CLICK_TRACK	= "CLICK";
	
	protected const float adIntersticielRequestTimeoutDuration 	= 10f;
	protected const float adBannerRequestTimeoutDuration 		= 10f;
	
	
	public enum AdProviderType
	{
		TORSALIX,
		ADMOB,
		MILLENNIAL,
		INMOBI,
		SAMSUNGADHUB
	}
	
	public enum BannerAdType
	{
		NONE,
		
    	Universal_SmartBanner,
    	Universal_Banner_320x50,
		
    	Tablets_IAB_MRect_300x250,
    	Tablets_IAB_Banner_468x60,
    	Tablets_IAB_LeaderBoard_728x90,
    	
    	Tablets_IAB_SkyScraper_160x600
	}
	
	public enum BannerAdPositionLayout
	{
		Top_Centered,
		Top_Left,
		Top_Right,
		
		Bottom_Centered,
		Bottom_Left,
		Bottom_Right,
		
		Middle_Centered,
		Middle_Left,
		Middle_Right
	}
	
	public enum DebugType
	{
		LOG,
		WARNING,
		ERROR
	}
	
	public const 	AdProviderType 	defaultAdProviderType 	= AdProviderType.TORSALIX;
	
	public	event	Action		OnAdDisplaySuccess;
	public	event	Action		OnAdDisplayFail;
	public	event	Action		OnAdDisplayDone;
	public	event	Action		OnAdClicked;
	
	public		string 		applicationNameOnServer 	= string.Empty;
	public		string 		applicationVersionOnServer 	= "1.0";
	
	public 		bool 		useAdProviderListRequest 	= true;
	protected	float 		lastTimeAdNetworksListWasRequested = -100;
	public 		float 		adNetworksRequestPeriodInSeconds = 60f * 60f * 24f;
	public 		float 		limitTimeForAdNetworksRequest = 5f;
	
	private static AdManager _manager = null;
	
	public 		bool		debug 					= false;
	
	protected 	bool		_adNetworksListInitialized = false;
	protected 	float 		adIntersticielRequestTimeoutTime = -100;
	protected 	float 		adBannerRequestTimeoutTime = -100;
	
	private		bool		_adIntersticielRequested = false;
	private		bool		_adBannerRequested	= false;
	
	 [HideInInspector]
	public		Ad			lastAdRequestFrom		= null;
	
	protected	bool		_adSystemFailed 		= false;
	protected	float		lastTimeAdSystemFailed 	= -100;
	public 		float		adSystemFailRetryPeriod	= 600F;
	
	protected	int			adProviderIndex			= 0;
	
	public 		List<AdProviderType> adProviderCascade = null;
	
	public IAdProvider		adProvider_TorsaLix		= null;
	public IAdProvider		adProvider_AdMob				= null;
	public IAdProvider		adProvider_Millenial			= null;
	public IAdProvider		adProvider_InMobi				= null;
	public IAdProvider		adProvider_SamsungAdHub			= null;
	
	
	
	
	protected virtual void Awake()
	{
        if (manager == null)
        {
            manager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Debug.LogError("More than one AdManager, destroying this one.");
            Destroy(this);
            return;
        }
	}
	
	public static AdManager manager {
		get
		{
			return _manager;
		}
		private set
		{
			_manager = value;
		}
	}

	public static void DebugLog(string debugString, Component comp = null, DebugType debugType = DebugType.LOG)
	{
		if(manager == null || manager.debug)
		{
			string c;    
			if (comp != null) 
			{ 
		        c = comp.gameObject.name + "(" + comp.name + ") " + Time.time.ToString("00.00") + ": " + debugString;
		    }
		    else
			{ 
		        c = "AdManager Static " + Time.time.ToString("00.00") + " : " + debugString;    
		    }
			
			switch(debugType)
			{
			case DebugType.LOG:
				Debug.Log(c);
				break;
			case DebugType.WARNING:
				Debug.LogWarning(c);
				break;
			case DebugType.ERROR:
				Debug.LogError(c);
				break;
			default:
				Debug.Log(c);
				break;
			}
		  	
		}  
	}
	
	protected string GetCommonServerRequestParameters()
	{
		string neworkReachabilityTypeStr = string.Empty;
		switch(Application.internetReachability)
		{
		case NetworkReachability.NotReachable:
			neworkReachabilityTypeStr = "n";					// no internet
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			neworkReachabilityTypeStr = "c";					// carrier
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			neworkReachabilityTypeStr = "w";					// wifi
			break;
		}
		
		string devicePlatform = string.Empty;
		#if UNITY_ANDROID
			devicePlatform = "ANDROID";
		#elif UNITY_IPHONE
			devicePlatform = "IPHONE";
		#endif
		#if UNITY_WP8
			devicePlatform = "WP8";
		#endif
		#if UNITY_WINRT
			devicePlatform = "WINRT";
		#endif
		
		if(string.IsNullOrEmpty(devicePlatform))
		{
			devicePlatform = "UNKNOWN";
		}
		
		
		return "Sid=" + applicationNameOnServer 
				    + "&V=" + applicationVersionOnServer 
					    + "&SupCat=App"
						    + "&pf=" + devicePlatform 
						    	+ "&UDID=" + SystemInfo.deviceUniqueIdentifier 
								+ "&Lang=" + Application.systemLanguage.ToString().Substring(0, 2).ToUpper() 
								+ "&Key=YOUR_SERVER_KEY"
								+ "&nwt=" + neworkReachabilityTypeStr;
	}
	
	protected string GetBannerAdSpecificServerRequestParameters()
	{
		string adSpecificParameters = "Dw=" + Screen.width + "&Dh=" + Screen.height 
										+ "&Fmt=Pix_URL";
		if(lastAdRequestFrom != null)
		{
			Vector2 adViewSize = lastAdRequestFrom.GetPixelSize();
			adSpecificParameters += "&Pwa=" + Mathf.RoundToInt(adViewSize.x) + "&Pha=" + Mathf.RoundToInt(adViewSize.y) +
										"&Pid=" + lastAdRequestFrom.adPlacementName.Replace(' ', '_');
		}
		
		return adSpecificParameters;
	}
	
	protected string GetInGameAdSpecificServerRequestParameters(int adWidth, int adHeight)
	{
		string adSpecificParameters = "Dw=" + Screen.width + "&Dh=" + Screen.height 
										+ "&Fmt=Pix_URL" 
										+ "&Pwa=" + adWidth.ToString() + "&Pha=" + adHeight.ToString() 
										+ "&Pid=InGame";
			
		return adSpecificParameters;
	}
	
	protected string GetIntersticialAdSpecificServerRequestParameters()
	{
		string adSpecificParameters = "Dw=" + Screen.width + "&Dh=" + Screen.height 
										+ "&Pwa=" + Screen.width + "&Pha=" + Screen.height
										+ "&Fmt=Pix_URL";
		if(manager.lastAdRequestFrom != null)
		{
			adSpecificParameters += "&Pid=" + lastAdRequestFrom.adPlacementName.Replace(' ', '_');;
		}
										
		return adSpecificParameters;
	}
	
	
	public string GetAdNetworksServerRequest()
	{
		return baseURL + "?Action=" + REQUEST_ACTION_AD_PROVIDERS +  "&" + GetCommonServerRequestParameters();
	}
	
	public string GetBannerAdSpecificServerRequest()
	{
		return baseURL + "?Action=" + REQUEST_ACTION_AD + "&" + GetCommonServerRequestParameters() + "&" + GetBannerAdSpecificServerRequestParameters();
	}
	
	public string GetInGameAdSpecificServerRequest(int adWidth, int adHeight)
	{
		return baseURL + "?Action=" + REQUEST_ACTION_AD + "&" + GetCommonServerRequestParameters() + "&" + GetInGameAdSpecificServerRequestParameters(adWidth, adHeight);
	}
	
	public string GetIntersticialAdSpecificServerRequest()
	{
		return baseURL + "?Action=" + REQUEST_ACTION_AD +  "&" + GetCommonServerRequestParameters() + "&" + GetIntersticialAdSpecificServerRequestParameters();
	}
	
	public string GetAdClickTrackServerRequest()
	{
		return baseURL + "?Action=" + REQUEST_ACTION_CLICK_TRACK +  "&" + GetCommonServerRequestParameters() + "&" 
			+ GetBannerAdSpecificServerRequestParameters() + "&AdNetwork=" + currentProviderType.ToString();
	}
	
	protected void Start()
	{
		DebugLog("noMorePubs : " + noMorePubs, null, DebugType.LOG);
		
		if(noMorePubs == false)
		{
			StartCoroutine(GetAdProvidersCascadeFromServer());
		}
	}
	
	protected bool adNetworksListInitialized
	{
		get
		{
			if(_adNetworksListInitialized == true && Time.realtimeSinceStartup > lastTimeAdNetworksListWasRequested + adNetworksRequestPeriodInSeconds)
			{
				_adNetworksListInitialized = false;
				DebugLog("Ad providers request was tried at lastTimeAdNetworksListWasRequested ( Time.realtimeSinceStartup ) : " + lastTimeAdNetworksListWasRequested + "(" + Time.realtimeSinceStartup + ") (period: " + adSystemFailRetryPeriod + ")");
				
				lastTimeAdNetworksListWasRequested = Time.realtimeSinceStartup;
				StartCoroutine(GetAdProvidersCascadeFromServer());
			}
			
			return _adNetworksListInitialized;
		}
		set
		{
			_adNetworksListInitialized = value;
		}
	}
	
	protected IEnumerator GetAdProvidersCascadeFromServer()
	{
		if(useAdProviderListRequest == true && noMorePubs == false)
		{
			if(adProviderCascade == null)
			{
				adProviderCascade = new List<AdProviderType>();
			}
			else
			{
				adProviderCascade.Clear();
			}
			
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				// Start a download of the given URL
				string adProvidersRequestUrl = GetAdNetworksServerRequest();
				DebugLog("Ad providers request url (" + adProvidersRequestUrl.Length + ") : " + adProvidersRequestUrl);
				
				WWW wwwMain = new WWW(adProvidersRequestUrl);
				
				if(wwwMain == null)
				{
					DebugLog("... WWW NULL ...", null, DebugType.LOG);
				}
				else
				{
					DebugLog("... WWW NOT NULL ...", null, DebugType.LOG);
				}
				
				float adNetworksRequestStartTime = Time.time;
				while(wwwMain.isDone == false && adNetworksRequestStartTime + limitTimeForAdNetworksRequest > Time.time)
				{
				    yield return new WaitForSeconds (0.1f);
				}
				
				if(wwwMain.isDone)
				{
					DebugLog("... WWW returned..." + 
								((string.IsNullOrEmpty(wwwMain.error) && !string.IsNullOrEmpty(wwwMain.text)) ? wwwMain.text : "Chaine nulle ou vide"), 
							 null, DebugType.LOG);
				}
				
				if(wwwMain.isDone && string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<Adnetworks>")) {
					DebugLog("Ad providers request NO ERROR: " + wwwMain.text, null, DebugType.LOG);
					
					/////////////////////////////////////////////////////////////////////////////////
					XmlDocument 	xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					try { xmlDoc.LoadXml(wwwMain.text); } catch(XmlException) { xmlDoc = null; }
					
					if(xmlDoc != null)
					{
						XmlNode node_AdNetworks = xmlDoc.LastChild;
						if(node_AdNetworks.Name == "Adnetworks") 
						{
							int nodeIndex = 0;
							while(nodeIndex < node_AdNetworks.ChildNodes.Count) 
							{
								XmlNode node_AdNetwork = node_AdNetworks.ChildNodes[nodeIndex];
								if(node_AdNetwork != null && node_AdNetwork.Name == "Adnetwork") 
								{
									if(node_AdNetwork.InnerText == AdProviderType.ADMOB.ToString())
									{
										adProviderCascade.Add(AdProviderType.ADMOB);
									}
									else if(node_AdNetwork.InnerText == AdProviderType.MILLENNIAL.ToString())
									{
										adProviderCascade.Add(AdProviderType.MILLENNIAL);
									}
									else if(node_AdNetwork.InnerText == AdProviderType.INMOBI.ToString())
									{
										adProviderCascade.Add(AdProviderType.INMOBI);
									}
									else if(node_AdNetwork.InnerText == AdProviderType.SAMSUNGADHUB.ToString())
									{
										adProviderCascade.Add(AdProviderType.SAMSUNGADHUB);
									}
									else if(node_AdNetwork.InnerText == AdProviderType.TORSALIX.ToString())
									{
										adProviderCascade.Add(AdProviderType.TORSALIX);
									}
								}
								nodeIndex++;
							}
						}
						else
						{
							DebugLog("Ad providers request : no Adnetworks node found in " + wwwMain.text, null, DebugType.LOG);
						}
					}
					/////////////////////////////////////////////////////////////////////////////////

				} 
				else 
				{ 
					if(wwwMain.isDone )
					{
						if(string.IsNullOrEmpty(wwwMain.error) && string.IsNullOrEmpty(wwwMain.text) == false)
						{
							DebugLog("Ad providers request ERROR: text = " + wwwMain.text, null, DebugType.LOG);
						}
						else
						{
							DebugLog("Ad providers request ERROR: error = " + wwwMain.error, null, DebugType.LOG);
						}
					}
				}
			}
			else
			{
				adSystemFailed = true;
			}
		}
		
		adNetworksListInitialized = true;
		
		if(lastAdRequestFrom != null)
		{
			lastAdRequestFrom.ForceResendAdRequest();
		}
	}
	
	protected bool adIntersticielRequested
	{
		get
		{
			return _adIntersticielRequested;
		}
		set
		{
			if(value == true)
			{
				adIntersticielRequestTimeoutTime = Time.time + adIntersticielRequestTimeoutDuration;
			}
			
			_adIntersticielRequested = value;
		}
	}
	
	protected bool adBannerRequested
	{
		get
		{
			return _adBannerRequested;
		}
		set
		{
			if(value == true)
			{
				adBannerRequestTimeoutTime = Time.time + adBannerRequestTimeoutDuration;
			}
			
			_adBannerRequested = value;
		}
	}
	
	protected void Update()
	{
		if(adIntersticielRequested == true && Time.time > adIntersticielRequestTimeoutTime)
		{
			// force remove adIntersticielRequested (the request lasts more than 10 seconds)
			adIntersticielRequested = false;
			AdIntersticielDisplayFail(currentProviderType);
		}
		
		if(adBannerRequested == true && Time.time > adBannerRequestTimeoutTime)
		{
			// force remove adBannerRequested (the request lasts more than 10 seconds)
			adBannerRequested = false;
			AdDisplayFail(currentProviderType);
		}
	}
	
	public void DisplayInterstitialAd(Ad requestOrigin)
	{
		if(requestOrigin != null)
		{
			DebugLog("DisplayInterstitialAd from " + requestOrigin.name, null, DebugType.LOG);
			
			if(noMorePubs == false && adSystemFailed == false)
			{
				DebugLog("DisplayInterstitialAd from " + requestOrigin.name, null, DebugType.LOG);
				if(lastAdRequestFrom != requestOrigin)
				{
					adProviderIndex	= 0;
				}
				lastAdRequestFrom	= requestOrigin;
				
				if(adNetworksListInitialized == true)
				{
					DebugLog("Ad provider " + currentProviderType + " asked for DisplayInterstitialAd at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup);
					adIntersticielRequested = true;
					GetCurrentAdProvider().DisplayInterstitialAd();
				}
			}
			else
			{
				DebugLog("in DisplayInterstitialAd adSystemFailed : " + adSystemFailed, null, DebugType.LOG);
				DebugLog("in DisplayInterstitialAd noMorePubs : " + noMorePubs, null, DebugType.LOG);
				
				if(adSystemFailed == true)
				{
					if(OnAdDisplayFail != null)
					{
						OnAdDisplayFail();
					}
				}
				else if(noMorePubs == true)
				{
					if(OnAdDisplayDone != null)
					{
						OnAdDisplayDone();
					}
				}
			}
		}
	}
	
	public void DisplayBannerAd(Ad requestOrigin)
	{
		if(requestOrigin != null)
		{
			DebugLog("DisplayBannerAd from " + requestOrigin.name, null, DebugType.LOG);
			if(noMorePubs == false && adSystemFailed == false)
			{
				DebugLog("DisplayBannerAd from " + requestOrigin.name, null, DebugType.LOG);
				if(adNetworksListInitialized == true)
				{
					GetCurrentAdProvider().HideBannerAd();
				}
				if(lastAdRequestFrom != requestOrigin)
				{
					adProviderIndex	= 0;
				}
				lastAdRequestFrom	= requestOrigin;
				
				if(adNetworksListInitialized == true)
				{
					DebugLog("Ad provider " + currentProviderType + " asked for DisplayBannerAd at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup);
					adBannerRequested = true;
					GetCurrentAdProvider().DisplayBannerAd();
				}
			}
			else
			{
				if(adSystemFailed == true)
				{
					if(OnAdDisplayFail != null)
					{
						OnAdDisplayFail();
					}
				}
				else if(noMorePubs == true)
				{
					if(OnAdDisplayDone != null)
					{
						OnAdDisplayDone();
					}
				}
			}
		}
	}
	
	public void HideBannerAd(Ad requestOrigin)
	{
		if(requestOrigin != null && lastAdRequestFrom == requestOrigin)
		{
			DebugLog("HideBannerAd from " + requestOrigin.name, null, DebugType.LOG);
			if(adNetworksListInitialized == true)
			{
				GetCurrentAdProvider().HideBannerAd();
			}
			lastAdRequestFrom	= null;
		}
	}
	
	protected bool adSystemFailed
	{
		get
		{
			if(_adSystemFailed == true)
			{
				if(Time.realtimeSinceStartup > lastTimeAdSystemFailed + adSystemFailRetryPeriod)
				{
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						_adSystemFailed = false;
						DebugLog("Ad providers system failed but restart at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup + " (period: " + adSystemFailRetryPeriod + ")");
					}
				}
			}
			return _adSystemFailed;
		}
		set
		{
			if(_adSystemFailed == false && value)
			{
				lastTimeAdSystemFailed = Time.realtimeSinceStartup;
				DebugLog("Ad providers system failed at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup);
				
			}
			_adSystemFailed = value;
		}
	}
	
	public void AdDisplaySuccess(AdProviderType adProviderEventFrom)
	{
		if(lastAdRequestFrom == null)
		{
			GetApProviderFromType(adProviderEventFrom).HideBannerAd();
		}
	
		if(adNetworksListInitialized == true && adProviderEventFrom == currentProviderType)
		{
			adIntersticielRequested = false;
			adBannerRequested = false;
			
			DebugLog("Ad provider " + currentProviderType + " success at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
			if(OnAdDisplaySuccess != null)
			{
				OnAdDisplaySuccess();
			}
		}
		else
		{
			GetApProviderFromType(adProviderEventFrom).HideBannerAd();
		}
	}
	
	public void AdIntersticielDisplayFail(AdProviderType adProviderEventFrom)
	{
		if(adNetworksListInitialized == true && adProviderEventFrom == currentProviderType)
		{
			
			adIntersticielRequested = false;
			
			GetCurrentAdProvider().HideBannerAd();
			
			GetCurrentAdProvider().CancelInterstitialAd();

			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				DebugLog("Ad provider " + currentProviderType + " failed because no internet at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
				adSystemFailed = true;
			}
			else if(isDefaultAdProvider)
			{
				DebugLog("Ad default provider " + currentProviderType + " failed at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
				adSystemFailed = true;
			}
			else
			{
				DebugLog("Ad provider " + currentProviderType + " failed at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
				
				adProviderIndex++;
			}
			
			if(OnAdDisplayFail != null)
			{
				OnAdDisplayFail();
			}
		}
	}
	
	public void AdDisplayFail(AdProviderType adProviderEventFrom)
	{
		if(adNetworksListInitialized == true && adProviderEventFrom == currentProviderType)
		{
			
			adBannerRequested = false;
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				DebugLog("Ad provider " + currentProviderType + " failed because no internet at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
				
				GetCurrentAdProvider().HideBannerAd();
				
				adSystemFailed = true;
				
				if(OnAdDisplayFail != null)
				{
					OnAdDisplayFail();
				}
			}
			else if(isDefaultAdProvider)
			{
				DebugLog("Ad default provider " + currentProviderType + " failed at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
				
				GetCurrentAdProvider().HideBannerAd();
				
				adSystemFailed = true;
				
				if(OnAdDisplayFail != null)
				{
					OnAdDisplayFail();
				}
			}
			else
			{
				DebugLog("Ad provider " + currentProviderType + " failed at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
				
				GetCurrentAdProvider().HideBannerAd();
				
				adProviderIndex++;
				
        		if(lastAdRequestFrom != null)
        		{
        			lastAdRequestFrom.ForceResendAdRequest();
        		}
			}
		}
		else
		{
			GetApProviderFromType(adProviderEventFrom).HideBannerAd();
		}
	}
	
	public void AdDisplayDone(AdProviderType adProviderEventFrom)
	{
		if(adNetworksListInitialized == true && adProviderEventFrom == currentProviderType)
		{
			DebugLog("Ad provider " + currentProviderType + " done at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
			if(OnAdDisplayDone != null)
			{
				OnAdDisplayDone();
			}
		}
	}
	
	public void AdClicked(AdProviderType adProviderEventFrom)
	{
		if(adProviderEventFrom == currentProviderType)
		{
			DebugLog("Ad provider " + currentProviderType + " clicked at Time.realtimeSinceStartup : " + Time.realtimeSinceStartup, null, DebugType.LOG);
			if(OnAdClicked != null)
			{
				OnAdClicked();
			}
		}
	}
	
	public bool isDefaultAdProvider
	{
		get
		{
			return adProviderCascade == null || adProviderIndex < 0 || adProviderIndex >= adProviderCascade.Count;
		}
	}
	
	public IAdProvider GetCurrentAdProvider()
	{
		return GetApProviderFromType(currentProviderType);
	}
	
	public IAdProvider GetApProviderFromType(AdProviderType adProviderType)
	{
		IAdProvider ap = adProvider_TorsaLix;
		
		if(adProviderType == AdProviderType.ADMOB)
		{
			if(adProvider_AdMob != null)
			{
				ap = adProvider_AdMob;
			}
		}
		else if(adProviderType == AdProviderType.MILLENNIAL)
		{
			if(adProvider_Millenial != null)
			{
				ap = adProvider_Millenial;
			}
		}
		else if(adProviderType == AdProviderType.INMOBI)
		{
			if(adProvider_InMobi != null)
			{
				ap = adProvider_InMobi;
			}
		}
		else if(adProviderType == AdProviderType.SAMSUNGADHUB)
		{
			if(adProvider_SamsungAdHub != null)
			{
				ap = adProvider_SamsungAdHub;
			}
		}
		else if(adProviderType == AdProviderType.TORSALIX)
		{
			ap = adProvider_TorsaLix;
		}
		else
		{
			ap = adProvider_TorsaLix;
		}
		
		return ap;
	}
	
	public AdProviderType currentProviderType
	{
		get
		{
			return isDefaultAdProvider ? defaultAdProviderType : adProviderCascade[adProviderIndex >= 0 ? adProviderIndex : 0];
		}
	}
	
	/////////////////////////////////////////
	// No more Pub
	
	public const string NO_MORE_PUBS = "NO_MORE_PUBS";
	
	[ContextMenu("Reset NoMorePub")]
	protected void ResetNoMorePub()
	{
		PlayerPrefs.DeleteKey(NO_MORE_PUBS);
	}
	
	public static bool noMorePubs 
	{
		get
		{
			return PlayerPrefs.GetInt(NO_MORE_PUBS, 0) == 1;
		}
		protected set
		{
			PlayerPrefs.SetInt(NO_MORE_PUBS, value ? 1 : 0);
		}
	}
	
	/////////////////////////////////////////
	public void NoMorePubs()
	{
		noMorePubs = true;
	}

}
