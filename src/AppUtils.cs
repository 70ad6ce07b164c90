/*
 * Bridges the game to Facebook, Bugly crash reporting and an Android ad controller class reached
 * through JNI. Awake initialises both SDKs and makes the scene object the shared instance. Only on
 * Android does it also look up the current activity and the ad class; elsewhere those stay null,
 * so every ad call does nothing or reports not loaded. The public handlers take a placement id and
 * fire the single stored callback for the revive video or the luck interstitial, then clear it or
 * reload. The revive video is requested in Start and requested again after every use.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class AppUtils : MonoBehaviour {
	private static AppUtils _instance;
	
	const string FACEBOOK_APP_KEY = "YOUR_FACEBOOK_APP_ID";

	/// <summary>
	/// Awake stores the scene component here; a caller before that gets a new one on its own object,
	/// configured by its own Awake.
	/// </summary>
	public static AppUtils Instance {
		get {
			if (_instance == null) {
				_instance = new GameObject ("AppUtils").AddComponent<AppUtils> ();
			}
			return _instance;
		}
	}

	public const string GAME_OVER_INTERSTITIAL_ID = "YOUR_GAME_OVER_INTERSTITIAL_ID";
	public const string SETTLEMENT_PAGE_BANNER_ID = "YOUR_SETTLEMENT_PAGE_BANNER_ID";
	public const string REVIVE_VIDEO_ID = "YOUR_REVIVE_VIDEO_ID";

	public const string LUCK_INTERSTITIL_ID = "YOUR_LUCK_INTERSTITIAL_ID";

	/// <summary>
	/// Receives true when a rewarded video ends with a reward, and false when it was closed early,
	/// was not loaded, or ad support is absent.
	/// </summary>
	public delegate void ADEventDelegate(bool state);
	public delegate void InterstitialADDelegate();

	/// <summary>
	/// Holds at most one listener because ShowVideoAD assigns rather than adds, and each outcome
	/// path clears it, so the callback fires once per show.
	/// </summary>
	public event ADEventDelegate OnADEvent;
	public event InterstitialADDelegate OnInterstitialADEvent;

    /// <summary>
    /// Together with showLuck, these decide whether OnAdLoaded shows a banner or luck interstitial
    /// automatically as soon as its load completes.
    /// </summary>
    public bool showBanner;
    public bool showLuck;

	public const int SHOW_INTERSTITIAL_PER_GAME = 2;
	public int gameCount = 0;

	private AndroidJavaObject batActivity;
	private AndroidJavaClass adController;

	void Awake () {
		// When the SDK is already initialised, only the activation event is sent again.
		if(!FB.IsInitialized){
			FB.Init (InitCallback, OnHideUnity);
		}else{
			FB.ActivateApp ();
		}
        // Only exception-level logs are auto-reported, and the exception handler is enabled after
        // the app id is set.
        BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogException);
		BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
		BuglyAgent.EnableExceptionHandler();
        _instance = this;
		name = "AppUtils";

		// Off Android both handles stay null, and every ad method below checks for that.
		if (Application.platform.Equals (RuntimePlatform.Android)) {
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			batActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");

			adController = new AndroidJavaClass("com.melvelin.AdController");
		}
	}
	static void InitCallback()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
			Analysis.LogGameRunEvent ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}
	
	/// <summary>
	/// Freezes game time while the Facebook UI covers the game and restores normal speed when the
	/// game is shown again.
	/// </summary>
	static void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	// Use this for initialization
	void Start () {
		LoadReviveVideo ();
	}

	void LoadReviveVideo(){
		LoadVideoAD (REVIVE_VIDEO_ID);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void HideSplash(){
		if (batActivity != null) {
			batActivity.Call ("hideSplash");
		}
	}
	public bool IsVideoLoaded(string placementId){
		bool retVal = false;
		if(adController != null){
			retVal = adController.CallStatic<bool> ("isVideoLoaded", placementId);
		}
		return retVal;
	}
	public void LoadVideoAD(string placementId){
		if(adController != null){
			adController.CallStatic ("loadVideo", placementId);
		}
	}

	/// <summary>
	/// The callback is stored before the check so the failure branch can invoke and clear it at
	/// once; for example, with no ad controller the caller gets adEvent(false) immediately.
	/// </summary>
	public void ShowVideoAD(string placementId, ADEventDelegate adEvent){
		OnADEvent = adEvent;
		Debug.Log ("MediationSDK 1:" + (adController != null) + ",2:" + IsVideoLoaded(placementId));
		if(adController != null && IsVideoLoaded(placementId)){
			adController.CallStatic ("showVideo", placementId);
		}else if(OnADEvent != null){
			OnADEvent (false);
			OnADEvent = null;
		}
	}
	/// <summary>
	/// The luck interstitial is shown only when a listener is waiting and showLuck is set, and that
	/// listener is notified straight after; a banner is shown only while showBanner is true.
	/// </summary>
	public void OnAdLoaded(string placementId){
        if (placementId.Equals(LUCK_INTERSTITIL_ID) && OnInterstitialADEvent != null && showLuck)
        {
            ShowInterstitialAD(LUCK_INTERSTITIL_ID);
            OnInterstitialADEvent();
        }
        else if (placementId.Equals(SETTLEMENT_PAGE_BANNER_ID) && showBanner)
        {
            ShowBanner(SETTLEMENT_PAGE_BANNER_ID);
        }
	}
	/// <summary>
	/// A failed luck interstitial still fires its listener so the waiting flow can continue; a
	/// failed revive video is retried after 10 seconds through a name-based Invoke, so
	/// LoadReviveVideo must keep its name.
	/// </summary>
	public void OnError(string placementId){
		if (placementId.Equals (LUCK_INTERSTITIL_ID) && OnInterstitialADEvent != null) {

			OnInterstitialADEvent ();
		} else if (placementId.Equals (REVIVE_VIDEO_ID)) {
			Invoke ("LoadReviveVideo", 10);
		}
	}
	/// <summary>
	/// Closing without a reward reports false, then requests the next revive video before clearing
	/// the listener.
	/// </summary>
	public void OnRewardedVideoAdClosed(string placementId){
		if (placementId.Equals (REVIVE_VIDEO_ID) && OnADEvent != null) {
			OnADEvent (false);
			LoadVideoAD (REVIVE_VIDEO_ID);
			OnADEvent = null;
		}
	}
	/// <summary>
	/// Reports the reward, then preloads the next revive video so a later revive can show at once.
	/// </summary>
	public void OnRewarded(string placementId){
		if (placementId.Equals (REVIVE_VIDEO_ID) && OnADEvent != null) {
			OnADEvent (true);
			LoadVideoAD (REVIVE_VIDEO_ID);
			OnADEvent = null;
		}
	}
	public bool IsInterstitialLoaded(string placementId){
		bool retVal = false;
		if(adController != null){
			retVal = adController.CallStatic<bool> ("isInterstitialLoaded", placementId);
		}
		return retVal;
	}
	/// <summary>
	/// Replaces any earlier interstitial listener; without ad support the listener is called at
	/// once so the caller is not left waiting.
	/// </summary>
	public void LoadInerstitialAD(string placementId, InterstitialADDelegate OnInterstitialADEvent){
		this.OnInterstitialADEvent = OnInterstitialADEvent;
		if (adController != null) {
			adController.CallStatic ("loadInterstitial", placementId);
		} else if (OnInterstitialADEvent != null) {
			OnInterstitialADEvent ();
		}
	}
	/// <summary>
	/// Does nothing if the interstitial has not loaded yet.
	/// </summary>
	public void ShowInterstitialAD(string placementId){
		if(adController != null && IsInterstitialLoaded(placementId)){
			adController.CallStatic ("showInterstitial", placementId);
		}
	}

	public bool IsBannerLoaded(string placementId){
		bool retVal = false;
		if(adController != null){
			retVal = adController.CallStatic<bool> ("isBannerLoaded", placementId);
		}
		return retVal;
	}
	public void LoadBanner(string placementId){
		if (adController != null) {
			adController.CallStatic ("loadBanner", placementId);
		} 
	}
	/// <summary>
	/// Shows only an already loaded banner; otherwise OnAdLoaded shows it later if showBanner is
	/// set.
	/// </summary>
	public void ShowBanner(string placementId){
		if(adController != null && IsBannerLoaded(placementId)){
			adController.CallStatic ("showBanner", placementId);
		}
	}
	public void HideBanner(string placementId){
		if(adController != null){
			adController.CallStatic ("hideBanner", placementId);
		}
	}

	/// <summary>
	/// Logs the share click first, and logs success only when the dialog returns neither a
	/// cancellation nor an error.
	/// </summary>
	public void Share2Facebook(){
        Analysis.LogShareClickEvent ();
		FB.ShareLink (new Uri ("https://play.google.com/store/apps/details?id=com.melvelin.worldofcrawl"), "World of Crawl", "WOW! I just get unbelievable score in World of Crawl!  Try to challenge!", null, result =>{
			if(result.Cancelled || !String.IsNullOrEmpty(result.Error)){

			}else{
                Analysis.LogShareSuccessEvent();
			}
		} );
	}
}
