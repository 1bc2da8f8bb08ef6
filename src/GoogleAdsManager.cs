/*
 * Loads and shows banner, interstitial and rewarded video ads through Google Mobile Ads, and skips
 * banner and interstitial display when ShopManager reports removeAds. Start subscribes to the
 * video events and requests all three formats. A failed load starts one coroutine on
 * CoroutinesSingleton that retries after one second, and its stored handle stops a second retry
 * from stacking. A rewarded video runs from ShowRewardBasedVideo through the SDK callbacks: the
 * rewarded callback sets giveReward, and the closed callback loads the next video and, one frame
 * later, either grants the stored reward or raises the skipped event.
 */
using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
[CreateAssetMenu (fileName = "GoogleAdsManager", menuName = "ScriptableObjects/Managers/GoogleAdsManager")]
public class GoogleAdsManager : SingletonScriptableObject<GoogleAdsManager>
{
	[HideInInspector]
	public RewardBasedVideoAd rewardBasedVideo;
	private BannerView bannerView;
	private InterstitialAd interstitial;
	/// <summary>
	/// Set only by the rewarded callback, then read and cleared on close, so a video closed early
	/// raises onAdSkipped instead of granting the reward.
	/// </summary>
	private bool giveReward = false;
	private string videoTitle;
	/// <summary>
	/// Holds the reward action from ShowRewardBasedVideo until GiveRewardMethod calls it and clears
	/// it.
	/// </summary>
	private Action rewardCallback;
	/// <summary>
	/// Stops a second ShowRewardBasedVideo call. It is lowered only there and raised again by every
	/// video callback, so it blocks only until the SDK's first event.
	/// </summary>
	public bool videoFinished = true;
	private bool bannerHidden = true;
	private int bannerHeight;
	/// <summary>
	/// Raised when a video is shown; the first WasInAdd read clears it.
	/// </summary>
	private bool wasInAdd = false;
	/// <summary>
	/// Non-null while a retry is waiting; each failure handler starts a retry only when its handle
	/// is null.
	/// </summary>
	private Coroutine co_inter_fetch, co_banner_fetch, co_video_fetch;
	/// <summary>
	/// True from LoadAd until the loaded or failed callback, which stops overlapping video loads.
	/// </summary>
	private bool fetchingVideo = false;

	public delegate void OnGoogleAdsEvent (string name);
	public OnGoogleAdsEvent onAdCompleted;
	public OnGoogleAdsEvent onAdRequested;
	public OnGoogleAdsEvent onAdSkipped;

	public delegate void OnGoogleAdsEventVoid ();
	public OnGoogleAdsEventVoid onAdOpenedVoid;
	public OnGoogleAdsEventVoid onAdRequestedVoid;
	public OnGoogleAdsEventVoid onBannerHidded;
	public OnGoogleAdsEventVoid onBannerShown;
	public OnGoogleAdsEventVoid onVideoLoaded;
	public OnGoogleAdsEventVoid onVideoIsBeingLoaded;
	public OnGoogleAdsEventVoid onVideoFailedLoaded;
	public override void Start ()
	{
		videoFinished = true;
		// Marked visible before the request, so GetBannerHeight reports 150 as soon as the banner
		// view exists.
		bannerHidden = false;
		RewardVideoEventsSubscription ();
		RequestBanner ();
		RequestInterstitial ();
		RequestRewardBasedVideo ();
	}
	private void RequestInterstitial ()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// A new InterstitialAd is built on every request, so the handlers are attached to each new
		// object; the previous one is destroyed first.
		if (interstitial != null)
			interstitial.Destroy ();
		interstitial = new InterstitialAd (adUnitId);
		interstitial.OnAdLoaded += InterstitialHandleOnAdLoaded;
		interstitial.OnAdFailedToLoad += InterstitialHandleOnAdFailedToLoad;
		interstitial.OnAdOpening += InterstitialHandleOnAdOpened;
		interstitial.OnAdClosed += InterstitialHandleOnAdClosed;
		interstitial.OnAdLeavingApplication += InterstitialHandleOnAdLeftApplication;
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}
	public void ShowInterstitial ()
	{
		if (SingletonScriptableObject<ShopManager>.Instance.removeAds)
			return;
		// Shows nothing when no ad is loaded; the caller gets no signal and no reload starts here.
		if (interstitial.IsLoaded ())
		{
			interstitial.Show ();
		}
	}
	public bool IsInterstitalLoaded ()
	{
		return interstitial.IsLoaded ();
	}
	#region Interstitial callback handlers

	private void InterstitialHandleOnAdLoaded (object sender, EventArgs args)
	{
	}
	private void InterstitialHandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		if (co_inter_fetch == null)
			co_inter_fetch = CoroutinesSingleton.Instance.StartCoroutine (RequestDelayInterstitial ());
	}
	private void InterstitialHandleOnAdOpened (object sender, EventArgs args)
	{
	}
	private void InterstitialHandleOnAdClosed (object sender, EventArgs args)
	{
		// Requests a new interstitial so the next ShowInterstitial has one ready.
		RequestInterstitial ();
	}
	private void InterstitialHandleOnAdLeftApplication (object sender, EventArgs args)
	{
	}
	private IEnumerator RequestDelayInterstitial ()
	{
		yield return new WaitForSeconds (1);
		RequestInterstitial ();
		// Clearing the handle after the request lets a later failure schedule another retry, so
		// failures keep retrying once a second.
		co_inter_fetch = null;
	}
	#endregion

	//BANNER
	private void RequestBanner ()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		if (bannerView != null)
			bannerView.Destroy ();
		bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.OnAdLoaded += HandleOnAdLoaded;
		bannerView.OnAdFailedToLoad += HangleOnAdFailToLoad;
		AdRequest request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
	}

	public void ShowBanner ()
	{
		if (SingletonScriptableObject<ShopManager>.Instance.removeAds)
		{
			// With ads removed, a show request hides the banner instead and raises onBannerHidded.
			HideBanner ();
			return;
		}

		bannerHidden = false;
		bannerView.Show ();
		if (onBannerShown != null)
		{
			onBannerShown ();
		}
	}

	public void HideBanner ()
	{
		bannerHidden = true;
		bannerView.Hide ();
		if (onBannerHidded != null)
		{
			onBannerHidded ();
		}
	}

	public int GetBannerHeight ()
	{
		if (bannerView == null || bannerHidden)
			return 0;
		// A shown banner always reports this fixed height; with no view or a hidden banner the
		// result is 0.
		return 150;
	}

	private void ManageBanner (bool result)
	{
		if (result)
			ShowBanner ();
		else HideBanner ();
	}

	public bool BannerHidden ()
	{
		return bannerHidden;
	}

	public bool WasInAdd ()
	{
		// Reads and resets the flag, so only the first call after a video returns true.
		bool aux = wasInAdd;
		wasInAdd = false;
		return aux;
	}
	private void HandleOnAdLoaded (object a, EventArgs args)
	{
		// A loaded banner is shown at once; ShowBanner still applies removeAds.
		ShowBanner ();
	}
	private void HangleOnAdFailToLoad (object a, AdFailedToLoadEventArgs args)
	{
		if (co_banner_fetch == null)
			co_banner_fetch = CoroutinesSingleton.Instance.StartCoroutine (RequestDelayBanner ());
	}
	private IEnumerator RequestDelayBanner ()
	{
		yield return new WaitForSeconds (1);
		RequestBanner ();
		co_banner_fetch = null;
	}
	//VIDEO
	private void RewardVideoEventsSubscription ()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	/// <summary>
	/// Only rewarded videos use this request; banners and interstitials send a plain AdRequest.
	/// </summary>
	private AdRequest CreateAdRequest ()
	{
		return new AdRequest.Builder ()
								.AddTestDevice ("SIMULATOR")
								.AddKeyword ("game")
								.SetGender (Gender.Unknown)
								.SetBirthday (new DateTime (1978, 1, 1))
								.TagForChildDirectedTreatment (false)
								.AddExtra ("color_bg", "9B30FF")
								.Build ();
	}


	private void RequestRewardBasedVideo ()
	{
		// Ignored while a load is in flight, so retries and the close handler cannot start
		// parallel loads.
		if (fetchingVideo)
			return;
		string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
		fetchingVideo = true;
		rewardBasedVideo.LoadAd (CreateAdRequest (), adUnitId);
	}

	public void ShowRewardBasedVideo (Action reward, string videoTitle)
	{
		// Returns silently while another show is in progress.
		if (!videoFinished)
			return;

		rewardCallback = null;
		rewardCallback = reward;
		this.videoTitle = videoTitle;
		// Lowered before the load check, so a repeat call in the meantime is rejected.
		videoFinished = false;
		if (rewardBasedVideo.IsLoaded ())
		{
			if (onAdRequested != null)
			{
				onAdRequested (videoTitle);
			}
			if (onAdRequestedVoid != null)
			{
				onAdRequestedVoid ();
			}
			SingletonScriptableObject<AnalyticsHelper>.Instance.VideoRequested (videoTitle);
			rewardBasedVideo.Show ();
			wasInAdd = true;
		}
		else
		{
			// No video is loaded: the guard is reopened, a retry is scheduled unless one is
			// waiting, and listeners are told a video is loading.
			videoFinished = true;
			if (co_video_fetch == null)
				co_video_fetch = CoroutinesSingleton.Instance.StartCoroutine (RequestDelayAdd ());

			if (onVideoIsBeingLoaded != null)
			{
				onVideoIsBeingLoaded ();
			}
		}

	}
	public bool IsRewardBasedVideoLoaded ()
	{
		// Returns false while a fetch is in flight, even if the SDK still reports a loaded video.
		return !fetchingVideo && rewardBasedVideo.IsLoaded ();
	}
	public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
	{
		videoFinished = true;
		fetchingVideo = false;
		if (onVideoLoaded != null)
		{
			onVideoLoaded ();
		}
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		videoFinished = true;
		fetchingVideo = false;
		if (co_video_fetch == null)
			co_video_fetch = CoroutinesSingleton.Instance.StartCoroutine (RequestDelayAdd ());
		if (onVideoFailedLoaded != null)
		{
			onVideoFailedLoaded ();
		}
	}
	private IEnumerator RequestDelayAdd ()
	{
		yield return new WaitForSeconds (1);
		RequestRewardBasedVideo ();
		co_video_fetch = null;
	}

	public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
	{
		videoFinished = true;
		// onAdOpenedVoid is raised one frame later through a coroutine, not inside the SDK
		// callback.
		CoroutinesSingleton.Instance.Coroutine (() => { return AddOpened (); });
	}

	public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
	{
		videoFinished = true;
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
		// The next video is requested first, so it loads while the reward is handled.
		RequestRewardBasedVideo ();
		videoFinished = true;

		if (giveReward)
		{
			CoroutinesSingleton.Instance.Coroutine (GiveRewardMethod);
		}
		else
		{
			CoroutinesSingleton.Instance.Coroutine (SkippedAd);
		}

		// Cleared so the next video counts as skipped unless its own rewarded callback fires.
		giveReward = false;
	}

	IEnumerator GiveRewardMethod ()
	{
		yield return null;
		if (onAdCompleted != null)
		{
			onAdCompleted (videoTitle);
		}
		if (rewardCallback != null)
		{
			// Runs only when a reward action exists: GameManager's ResetGamesWithoutVideo is
			// called, then the action. Clearing the action afterwards stops a later close from
			// granting it again.
			GameManager.Instance.ResetGamesWithoutVideo ();
			rewardCallback ();
		}
		rewardCallback = null;
	}
	IEnumerator SkippedAd ()
	{
		yield return null;
		if (onAdSkipped != null)
		{
			onAdSkipped (videoTitle);
		}
	}
	IEnumerator AddOpened ()
	{
		yield return null;
		if (onAdOpenedVoid != null)
		{
			onAdOpenedVoid ();
		}
	}
	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		videoFinished = true;
		// Only records the reward; the closed callback grants it.
		giveReward = true;
	}

	public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
	{
		videoFinished = true;
	}

}
