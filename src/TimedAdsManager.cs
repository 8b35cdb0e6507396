using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class TimedAdsManager : MonoBehaviour
{

    public static TimedAdsManager instance;
    private string admobPlayerPrefString = "InterstitialShown";
    private string REMOVE_ADS = "ADSREMOVED";


    #region Ad Unit IDs

    [Header("Android")]
    public string androidBanner;
    public string androidInterstitial;

    [Header("iOS")]
    public string iOSBanner;
    public string iOSInterstitial;

    #endregion

    public int waitInSeconds;

    bool adIsLoaded = false;
    public static InterstitialAd interstitial;
    public BannerView bannerView;


    #region Initialize Class

    /// <summary>
    /// Persists across scene loads; copies created by later scenes are destroyed, so the first
    /// manager handles all ads.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            if (instance != this) Destroy(gameObject);
        }
    }

    #endregion

    #region Start Methods
    void Start()
    {
        //Request Banner
        if (!adsBought())
        {
            // The interval check and the banner only start when ad removal was not bought.
            StartCoroutine(checkInterval());
            RequestBanner();
        } else
        {
            DestroyBanner();
            DestroyInterstital();
        }

    }
    #endregion

    #region Corouting to check Admob intervals

    /// <summary>
    /// Polls every 3 seconds, so an interstitial becomes due up to 3 seconds after the wait passes.
    /// </summary>
    IEnumerator checkInterval()
    {
        while (true)
        {
            checkTime();
            yield return new WaitForSeconds(3);
        }
    }
    
    void checkTime()
    {
        // 0 means no timestamp is stored yet, so the first check starts the interval from now.
        if (PlayerPrefs.GetInt(admobPlayerPrefString,0) == 0){
            PlayerPrefs.SetInt(admobPlayerPrefString,Epoch.Current());
        }
        
        //Load interstitial last
        if(Epoch.SecondsElapsed(PlayerPrefs.GetInt(admobPlayerPrefString,0)) > waitInSeconds && adIsLoaded == false){
            RequestInterstitial();
			PlayerPrefs.SetInt(admobPlayerPrefString,Epoch.Current());
            adIsLoaded = true;
        }
        

        // While an ad is pending, the timestamp keeps moving to now, so the next wait is counted
        // from when the ad is shown.
        if (adIsLoaded){
            PlayerPrefs.SetInt(admobPlayerPrefString,Epoch.Current());
        }
        
    }

    #endregion

    #region Ads bought or not
    static bool adsBought()
    {
        // Reads the key through instance, so this must not run before Awake has set instance.
        if (PlayerPrefs.GetInt(instance.REMOVE_ADS,0) == 1) return (true);
        return (false);
    }
    #endregion

    #region Interstitial Methods

    public void ShowAdsWithoutDelay()
    {
        // Level 5 never gets an interstitial from these calls.
        if (PlayerPrefs.GetInt("CurrentLevel") != 5)
        {
            ShowInterstitial();
        }
    }

    public void ShowAdsWithDelay()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") != 5)
        {
            // Invoke finds the method by name, so renaming ShowInterstitial silently breaks the
            // delayed call.
            Invoke("ShowInterstitial", 0.5f);
        }
    }

    public void ShowInterstitial()
    {
        if (!adsBought())
        {
            // adIsLoaded gates both networks: nothing shows until the timer marks an ad due, and
            // Unity's "video" placement is the fallback.
            if (interstitial != null && interstitial.IsLoaded() && adIsLoaded == true)
            {
                interstitial.Show();
                adIsLoaded = false;
            } else if (UnityEngine.Advertisements.Advertisement.IsReady("video") && adIsLoaded == true)
            {
                UnityEngine.Advertisements.Advertisement.Show("video");
                adIsLoaded = false;
            }
        }
    }

    #endregion

    #region Banner Methods
    public void ShowBanner()
    {
        if (!adsBought())
        {
            if (bannerView != null)
            {
                
                bannerView.Show();
            }
            else
            {

                // When there is no banner yet, a new one is requested instead of shown.
                RequestBanner();

            }
           
           
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    public void DestroyInterstital()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }


    void OnDestroy()
    {
        DestroyBanner();
    }

    #endregion

    #region Admob Related

    void RequestInterstitial()
    {


        DestroyInterstital();
        #if UNITY_IOS
        interstitial = new InterstitialAd(iOSInterstitial);
        #else
        interstitial = new InterstitialAd(androidInterstitial);
        #endif
        // A failed load clears the flag, so the next interval requests a new ad.
        interstitial.OnAdFailedToLoad += (sender, args) => adIsLoaded = false;


        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);

        

    }

    void RequestBanner()
    {
        string adUnit;


        adUnit = androidBanner;
        #if UNITY_IOS
        adUnit = iOSBanner;
        #endif
   

        bannerView = new BannerView(adUnit, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);


    }

    #endregion
}
