/*
 * Shows Google Mobile Ads banner and interstitial ads and coordinates them with other scripts
 * through static flags. Start resets those flags, requests a top banner only when showBanner is
 * set, loads an interstitial, and arms addCount when showIntetital is set. Update then polls every
 * frame: an armed addCount or a raised intertialshow shows the interstitial once it has loaded,
 * and Escape in StartScene raises onGuie. createAdRequest builds the request that both ad kinds
 * load with.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;


public class Admob:MonoBehaviour {

	/// <summary>
	/// Set true by Update when Escape is pressed in StartScene; in this class only Start clears it.
	/// </summary>
	public static bool onGuie = false;
	public static bool hideBanner=false;
	public  bool addCount = false;
	public bool showBanner = false;
	public bool showIntetital = false;
	public string admob_banner_key = "ca-app-pub-0000000000000000/0000000000";
	public string admob_Intertial_key = "ca-app-pub-0000000000000000/1111111111";
	/// <summary>
	/// Public and static so any script can ask for an interstitial; Update shows it once loaded and
	/// then clears the flag.
	/// </summary>
	public static bool intertialshow = false;
	
	private BannerView bannerView;
	private InterstitialAd interstitial;
	
	// Use this for initialization
	void  Start (){
        PlayerPrefs.SetInt("bannershow", 1);
		onGuie = false;
		intertialshow = false;
		// The banner view is created only on the branch below, so Show must stay after
		// RequestBanner and inside the same check.
		hideBanner = !showBanner;
		if(!hideBanner){
			this.RequestBanner();
			this.bannerView.Show();
		}
		
		this.RequestInterstitial();	
		
		// Makes Update show the interstitial as soon as the load started just above completes.
		if(showIntetital){
			addCount = true;
		}
		
	}
	
	private void RequestBanner(){
		this.bannerView = new BannerView(admob_banner_key,AdSize.Banner, AdPosition.Top);
		this.bannerView.AdLoaded += this.HandleAdLoaded;
		this.bannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
		this.bannerView.AdOpened += this.HandleAdOpened;
		this.bannerView.AdClosing += this.HandleAdClosing;
		this.bannerView.AdClosed += this.HandleAdClosed;
		this.bannerView.AdLeftApplication += this.HandleAdLeftApplication;
					
		// Load a banner ad.
		this.bannerView.LoadAd(this.createAdRequest());
		
	}
	
	private void RequestInterstitial()
	{
		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(admob_Intertial_key);
		
		// Register for ad events.
		this.interstitial.AdLoaded += this.HandleInterstitialLoaded;
		this.interstitial.AdFailedToLoad += this.HandleInterstitialFailedToLoad;
		this.interstitial.AdOpened += this.HandleInterstitialOpened;
		this.interstitial.AdClosing += this.HandleInterstitialClosing;
		this.interstitial.AdClosed += this.HandleInterstitialClosed;
		this.interstitial.AdLeftApplication += this.HandleInterstitialLeftApplication;
		
		// Load an interstitial ad.
		this.interstitial.LoadAd(createAdRequest());
	}
		
	/// <summary>
	/// Registers the simulator and one fixed device as test devices and adds targeting data; a
	/// fresh request is built for every load.
	/// </summary>
	private AdRequest createAdRequest() {
		string deviceId1 = "0123456789ABCDEF0123456789ABCDEF";
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice(deviceId1)
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
					.Build();
	}
	
	
	/// <summary>
	/// Only logs when the ad has not loaded yet, which is why Update checks IsLoaded before calling
	/// it.
	/// </summary>
	private void ShowInterstitial (){
		if(this.interstitial.IsLoaded ()){
			this.interstitial.Show ();			
		}else{
			print ("Interstitial is not ready yet.");
		}
		
	}
	
	/// <summary>
	/// The banner and interstitial handlers below only log; no ad event changes any state in this
	/// class.
	/// </summary>
	public void HandleAdLoaded (object sender, EventArgs args){
		print ("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args){
		print("HandleFailedToReceiveAd event received with message: "+ args.Message);
	}
	
	public void HandleAdOpened (object sender, EventArgs args){
		
		print("HandleAdOpened event received");
	}
	
	void HandleAdClosing (object sender, EventArgs args){
		print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed (object sender, EventArgs args){
		print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication (object sender, EventArgs args){
		print("HandleAdLeftApplication event received");
	}
	
	public void HandleInterstitialLoaded (object sender, EventArgs args){
		
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args){
		
		print("HandleInterstitialFailedToLoad event received with message: "+ args.Message);
	}
	
	public void HandleInterstitialOpened (object sender, EventArgs args){
		
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing (object sender, EventArgs args){
		print ("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed (object sender, EventArgs args){
		print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication (object sender, EventArgs args){
		
		print("HandleInterstitialLeftApplication event received");
	}
	
	

	
	// Update is called once per frame
	void Update () {
		
		
		// Requesting right after Show replaces the interstitial field with a fresh ad for the next
		// showing, and clearing addCount makes this branch fire once.
		if(addCount && interstitial.IsLoaded()){
			ShowInterstitial();
			RequestInterstitial();
			addCount = false;
		}
		
		// If the block above ran this frame, interstitial is already the new, still loading ad, so
		// a pending intertialshow waits until that one loads.
		if(Admob.intertialshow && interstitial.IsLoaded()){
			ShowInterstitial();
			addCount = false;
			Admob.intertialshow= false;
		}
		
		
		// GetInt returns 0 for a missing key, so a missing or zero bannershow is written back as
		// 1, as it also is whenever the banner is hidden.
		int bannerstatus = PlayerPrefs.GetInt ("bannershow");	
		if (Admob.hideBanner || bannerstatus ==0) {
			PlayerPrefs.SetInt("bannershow",1);
		}
		
		// On Android the back button arrives as KeyCode.Escape.
		if (Input.GetKeyDown (KeyCode.Escape) && Application.loadedLevelName=="StartScene") {
			Admob.onGuie= true;

		} 
			
	}
	
	
	
}
