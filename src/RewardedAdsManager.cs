using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
 
public class RewardedAdsManager : MonoBehaviour
{
    public static RewardedAdsManager instance;

    [Header("ADMOB REWARDED VIDEO IDS")]
    public string androidRewardedVideo = "";
    public string iosRewardedVideo = "";

    private string testDeviceId = "TEST DEVICE ID HERE";

    [Header("VIDEO ADS ARE OFF BY DEFAULT")]
    public bool useRewardedVideo = false;
    
    bool canRewardTheUser = false;
    string rewardedAdID;
    bool rewardBasedEventHandlersSet;
    RewardBasedVideoAd rewardBasedVideo;
    string calledForStr;
    bool TestMode = false;
    ButtonCanvas bc;
    #region Default Unity Methods
    /// <summary>
    /// Only the first instance is kept; a later duplicate destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            //FRIST THING TO HAPPEN: Make this a singleton
            instance = this;
        } else {
            if (instance != this) Destroy(gameObject);
        }
    }
    
    void Start()
    {
        rewardedAdID = androidRewardedVideo;
        #if UNITY_IOS
        rewardedAdID = iosRewardedVideo;
        #endif
        // Admob is only set up when this flag is on; otherwise Unity Ads is the only source of
        // rewarded videos.
        if (useRewardedVideo)
        {
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            setRewardedVideoHandlers();
            RequestRewardBasedVideo();
        }
    }
    #endregion

    ///OPERATIONS TO PERFORM
    #region Check If Rewarded Video is loaded
    public bool isRewardedVideoAdLoaded()
    {
        // Unity Ads is checked before Admob, the same order showRewardedVideoAd uses to pick a
        // network.
        if (Advertisement.IsReady("rewardedVideo")) return true;
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded()) return true;
        return (false);
    }
    #endregion

    #region Show Rewarded Video

    public void showRewardedVideoAd(string calledFor)
    {
        // Stored so the reward callbacks know what to grant; it should match a calledForStrings
        // name or nothing is granted.
        calledForStr = calledFor;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowUnityRewardedVideo();
        } else if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        } else
        {
            dontRewardTheUser();
            return;
        }
    }
    #endregion
    #region Reward the User
    void rewardTheUser()
    {
        // The canvas is looked up by tag at reward time, so a GameObject tagged ButtonCanvas with
        // a ButtonCanvas component must exist in the current scene.
        bc = GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();
       
        if(calledForStr == calledForStrings.reward.ToString())
        {
        }
        else if(calledForStr == calledForStrings.oneMorechance.ToString()){
			bc.PostVideoAd();
        }else{
			Debug.Log("INVALID STRING : " + calledForStr);
        }
    }
    #endregion
    #region Don't Reward the User
    void dontRewardTheUser(){
		if(calledForStr == calledForStrings.oneMorechance.ToString()){
			
		}
	}
      
 
	/// <summary>
	/// Adds 20 to 49 points, because the integer Random.Range excludes its upper bound. For
	/// example, 100 stored plus a roll of 35 saves 135. A missing key starts from 0.
	/// </summary>
	public void rewardOnWatchingVideo(){
		int r = PlayerPrefs.GetInt("SPECIALPOINTS");
		int specialreward = Random.Range(20,50);

		r = r+specialreward;
		

		PlayerPrefs.SetInt("SPECIALPOINTS",r);
    }  
    
    #endregion
    #region Admob Rewarded Video Ads Requests
    
    public void RequestRewardBasedVideo()
    {
        // Skips the request while an ad is already loaded.
        if (rewardBasedVideo.IsLoaded() == false)
        {
			AdRequest request;
			
			if(TestMode){
				request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build(); 
            }else{
				request = new AdRequest.Builder().Build();
            }

            rewardBasedVideo.LoadAd(request, rewardedAdID);
        }
    }
    
    #endregion
    #region Set Rewarded Ad Unit Event Handlers
    
    void setRewardedVideoHandlers()
    {
        // Handlers are attached only once; attaching them again would run each handler twice per
        // event.
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }
    }
    
    #endregion
    #region Admob Rewarded Ad Events
    
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Only the flag is set here; the reward itself is granted when the ad closes.
        canRewardTheUser = true;
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        // A freshly loaded ad clears any flag left over from the previous video.
        canRewardTheUser = false;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        if (canRewardTheUser) rewardTheUser();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        dontRewardTheUser();
    }
    
    #endregion
    #region Unity Rewarded Video Methods
    
    void ShowUnityRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished Unity video grants the reward; skipped and failed results grant
            // nothing.
            case ShowResult.Finished:
                rewardTheUser();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
    
    #endregion
}
