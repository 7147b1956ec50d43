/*
 * Keeps one persistent ad controller that preloads AdMob and Facebook Audience Network
 * interstitials, a hidden AdMob bottom banner, Heyzap interstitial and rewarded ads, and an
 * Android cross-promotion library, then serves them through waterfall methods that scenes call.
 * Start publishes the static instance, keeps the object across scene loads and fires the initial
 * requests, so scenes reach it only after its Start has run. Interstitial show paths raise the
 * shared imageFade and textLoading overlay with FadeIn, and that overlay is the one piece of state
 * every provider touches. The AdMob and Facebook close callbacks fade the overlay out, dispose the
 * spent ad and request a new one, so a slot reloads right after it is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Heyzap;
using AudienceNetwork;
using InterstitialAd = GoogleMobileAds.Api.InterstitialAd;
using AdSize = GoogleMobileAds.Api.AdSize;
using AdPosition = GoogleMobileAds.Api.AdPosition;

public class AdvertisementManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Start rather than Awake, so it stays null until this object's first frame has
	/// begun.
	/// </summary>
	public static AdvertisementManager instance;

	/// <summary>
	/// Each slot is rebuilt by its own Request method after it closes; slot 1 feeds
	/// ShowEntranceInterstitial and slot 2 feeds ShowChoosePatientInterstitial.
	/// </summary>
	private InterstitialAd				adMob_Interstitial_1;
	private InterstitialAd				adMob_Interstitial_2;
	private InterstitialAd				adMob_Interstitial_3;
	/// <summary>
	/// Holds the plugin's shared RewardBasedVideoAd instance, not a per-request object, which is
	/// why its event handlers are attached only once.
	/// </summary>
	private RewardBasedVideoAd			adMob_RewardedVideo_1;
	private BannerView					adMob_Banner;
	/// <summary>
	/// Paired with the loaded flags below, because readiness for these ads is tracked by their load
	/// callbacks rather than queried.
	/// </summary>
	private AudienceNetwork.InterstitialAd          facebook_Interstitial_1;
	private AudienceNetwork.InterstitialAd          facebook_Interstitial_2;

	[Header ("App ID")]
	public string AdMobAppID ;
    
	[Header ("Banner ID")]
	public string AdMobBannerID;

	[Header ("Interstitials ID")]
	[Header ("AdMob")]
	public string AdMobInterstitialID_1 ;
	public string AdMobInterstitialID_2 ;
	public string AdMobInterstitialID_3 ;
	public string AdMobRewardedVideoID_1 ;
	[Header ("Facebook")]
	public string FacebookInterstitialID_1;
	public string FacebookInterstitialID_2;

	/// <summary>
	/// Set when the AdMob rewarded callback reports a completed view.
	/// </summary>
	private bool shouldRewardUser = false;

	[Header ("Heyzap")]
	public string heyzapPublisherID;

	[Header ("CrossPromotion")]
	public string dropboxURL;
	public string backupDropboxURL;

	[HideInInspector]
	public bool isAdsTime;

	#region data members

	/// <summary>
	/// Set by the load callback and cleared right after Show, so each loaded Facebook ad is shown
	/// at most once.
	/// </summary>
	private bool 					  isFacebookInterstitial_1_Loaded;
	private bool 					  isFacebookInterstitial_2_Loaded;
	private Button 					  buttonCrossPromotion;

	/// <summary>
	/// The rewarded ad object is a singleton, so adding the handlers again on every reload would
	/// make each callback fire once per subscription.
	/// </summary>
	private bool AdMobRewardBasedEventHandlersSet;

	#endregion

	[Space]
	public Image imageFade;
	public Text textLoading;

	//Cross Promotion Ads
	private int numberOfAds;
	/// <summary>
	/// Static Android class used for both init and showCrossAd; currentActivity is the Unity player
	/// activity passed to each of these calls.
	/// </summary>
	private AndroidJavaClass crossInterstitialAd;
	private AndroidJavaObject currentActivity;
	private AndroidJavaClass buttonImageDictionaryClass;
	private Texture2D texture;
	private Sprite sprite;
	/// <summary>
	/// Non-generic list of AdClass entries, filled once by DelayLoad and cycled by StartAnimation;
	/// entries are cast back to AdClass on read.
	/// </summary>
	private ArrayList adList;
	/// <summary>
	/// The ad whose sprite the promo button shows now; StartAnimation sets it, and a click sends
	/// its adID to the library.
	/// </summary>
	private AdClass currentAd;

	void Start ()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);

		// Zero-duration fades hide the overlay at once so it starts invisible; the true argument
		// makes the fades ignore Time.timeScale.
		imageFade.CrossFadeAlpha (0f, 0f, true);
		textLoading.CrossFadeAlpha (0f, 0f, true);

		// Initializes AdMob with the app id ahead of the first interstitial and banner requests.
		MobileAds.Initialize (AdMobAppID);
		RequestAdmobInterstitial_1 ();
		RequestAdmobInterstitial_2 ();
		RequestAdMobBanner ();

		RequestFacebookInterstitial_1 ();
		RequestFacebookInterstitial_2 ();

		InitializeHeyzap ();

		InitializeCrossPromotion ();
	}

	#region Entire damn game ADS

	public void Reward ()
	{
		//Nagrada korisniku posle kompletno pogledanog Rewarded Ad-a
	}

	void OnEnable ()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable ()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	/// <summary>
	/// Runs after every scene load, which clears an overlay raised by a show call made just before
	/// a scene change.
	/// </summary>
	void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode)
	{
		FadeOut ();
	}

	#endregion

	#region AdMob

	#region AdMob Interstitial 1

	/// <summary>
	/// Creates a new ad object on each call because the close handler destroys the old one; the
	/// handler is attached to the new object, so handlers never stack on one ad.
	/// </summary>
	private void RequestAdmobInterstitial_1 ()
	{
		adMob_Interstitial_1 = new InterstitialAd( AdMobInterstitialID_1 );
		AdRequest request = new AdRequest.Builder ().Build ();
		adMob_Interstitial_1.LoadAd (request);

		adMob_Interstitial_1.OnAdClosed += AdMob_Insterstitial_1_OnAdClosed;
	}

	/// <summary>
	/// Returns false with no side effects when nothing is loaded, which lets the waterfall fall
	/// through to the next provider.
	/// </summary>
	private bool ShowAdmobInterstitial_1 ()
	{
		if  (adMob_Interstitial_1.IsLoaded())  {
			FadeIn ();
			adMob_Interstitial_1.Show ();
			return true;
		}
		return false;
	}

	private void DestroyAdmobInterstitial_1 ()
	{
		if  (adMob_Interstitial_1 != null)  {
			adMob_Interstitial_1.Destroy ();
		}
	}

	/// <summary>
	/// The spent ad is destroyed before RequestAdmobInterstitial_1 replaces the field; in the other
	/// order the reference to it would be lost.
	/// </summary>
	void AdMob_Insterstitial_1_OnAdClosed (object sender, EventArgs e)
	{
		FadeOut (true);
		DestroyAdmobInterstitial_1 ();
		RequestAdmobInterstitial_1 ();
	}

	#endregion
	#region AdMob Interstitial 2

	/// <summary>
	/// Same lifecycle as slot 1, with its own id and close handler.
	/// </summary>
	private void RequestAdmobInterstitial_2 ()
	{
		adMob_Interstitial_2 = new InterstitialAd( AdMobInterstitialID_2 );
		AdRequest request = new AdRequest.Builder ().Build ();
		adMob_Interstitial_2.LoadAd (request);

		adMob_Interstitial_2.OnAdClosed += AdMob_Insterstitial_2_OnAdClosed;
	}

	private bool ShowAdmobInterstitial_2 ()
	{
		if  (adMob_Interstitial_2.IsLoaded())  {
			FadeIn ();
			adMob_Interstitial_2.Show ();
			return true;
		}
		return false;
	}

	private void DestroyAdmobInterstitial_2 ()
	{
		if  (adMob_Interstitial_2 != null)  {
			adMob_Interstitial_2.Destroy ();
		}
	}

	void AdMob_Insterstitial_2_OnAdClosed (object sender, EventArgs e)
	{
		FadeOut (true);
		DestroyAdmobInterstitial_2 ();
		RequestAdmobInterstitial_2 ();
	}
	#endregion
	#region AdMob Interstitial 3

	/// <summary>
	/// Same lifecycle as slot 1, with its own id and close handler.
	/// </summary>
	private void RequestAdmobInterstitial_3 ()
	{
		adMob_Interstitial_3 = new InterstitialAd( AdMobInterstitialID_3 );
		AdRequest request = new AdRequest.Builder ().Build ();
		adMob_Interstitial_3.LoadAd (request);

		adMob_Interstitial_3.OnAdClosed += AdMob_Insterstitial_3_OnAdClosed;
	}

	private bool ShowAdmobInterstitial_3 ()
	{
		if  (adMob_Interstitial_3.IsLoaded())  {
			FadeIn ();
			adMob_Interstitial_3.Show ();
			return true;
		}
		return false;
	}

	private void DestroyAdmobInterstitial_3 ()
	{
		if  (adMob_Interstitial_3 != null)  {
			adMob_Interstitial_3.Destroy ();
		}
	}

	void AdMob_Insterstitial_3_OnAdClosed (object sender, EventArgs e)
	{
		FadeOut (true);
		DestroyAdmobInterstitial_3 ();
		RequestAdmobInterstitial_3 ();
	}
	#endregion
	#region AdMob Banner

	private void RequestAdMobBanner ()
	{
		// SmartBanner spans the screen width; the banner is hidden right after the request so that
		// scenes choose when it appears through ShowAdMobBanner and HideAdMobBanner.
		adMob_Banner = new BannerView (AdMobBannerID, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder ().Build ();
		adMob_Banner.LoadAd (request);
		adMob_Banner.Hide ();
		adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
		adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;
	}

	void AdMob_Banner_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
	}

	void AdMob_Banner_OnAdLoaded (object sender, EventArgs e)
	{
	}

	public void ShowAdMobBanner ()
	{
		// The null check covers calls that come before Start has created the banner.
		if (adMob_Banner != null)  {
			adMob_Banner.Show();	
		}
	}

	public void HideAdMobBanner ()
	{
		if (adMob_Banner != null)  {
			adMob_Banner.Hide();
		}
	}

	#endregion
	#region Admob Reward 1

	private void RequestAdMobReward_1 ()
	{
		adMob_RewardedVideo_1 = RewardBasedVideoAd.Instance;
		RequestAdmobReward_1 ();
	}

	/// <summary>
	/// The name differs from RequestAdMobReward_1 only in letter case; this is the load step, also
	/// run again after each close.
	/// </summary>
	private void RequestAdmobReward_1 ()
	{
		AdRequest request = new AdRequest.Builder().Build();
		adMob_RewardedVideo_1.LoadAd (request, AdMobRewardedVideoID_1);

		if (!AdMobRewardBasedEventHandlersSet)  {
			adMob_RewardedVideo_1.OnAdRewarded += AdMob_RewardedVideo_1_OnAdRewarded;
			adMob_RewardedVideo_1.OnAdClosed += AdMob_RewardedVideo_1_OnAdClosed;
			AdMobRewardBasedEventHandlersSet = true;
		}
	}

	/// <summary>
	/// Loads the next rewarded video as soon as one closes, whether or not it was watched to the
	/// end.
	/// </summary>
	void AdMob_RewardedVideo_1_OnAdClosed (object sender, EventArgs e)
	{
		RequestAdmobReward_1 ();
	}

	void AdMob_RewardedVideo_1_OnAdRewarded (object sender, Reward e)
	{
		shouldRewardUser = true;
	}

	/// <summary>
	/// Unlike the interstitials, this path raises no overlay.
	/// </summary>
	private bool ShowAdmobRewardedVideo_1 ()
	{
		if  (adMob_RewardedVideo_1.IsLoaded())  {
			adMob_RewardedVideo_1.Show ();
			return true;
		}
		return false;
	}

	#endregion
	#endregion

	#region FACEBOOK

	#region Facebook Interstitial 1

	private void RequestFacebookInterstitial_1 ()
	{
		// A new AudienceNetwork ad for each load; Register ties it to this GameObject, and the
		// callbacks are delegate fields that are assigned, not added, so a rebuilt ad carries no
		// old ones.
		facebook_Interstitial_1 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_1);
		facebook_Interstitial_1.Register(gameObject);
		facebook_Interstitial_1.interstitialAdDidLoad = () =>{
			isFacebookInterstitial_1_Loaded = true;
		};
		// Mirrors the AdMob close handler: fade the overlay, dispose the spent ad, request a
		// replacement.
		facebook_Interstitial_1.interstitialAdDidClose = () => {
			FadeOut (true);
			DestroyFacebookInterstitial_1 ();
			RequestFacebookInterstitial_1 ();
		};
		facebook_Interstitial_1.LoadAd();
	}

	private bool ShowFacebookInterstitial_1 ()
	{
		// The flag is cleared after Show and becomes true again only when the replacement ad
		// finishes loading.
		if (isFacebookInterstitial_1_Loaded)  {
			Debug.Log ("CYSALOR Facebook 1 je prikazao reklamu");
			FadeIn ();
			facebook_Interstitial_1.Show ();
			isFacebookInterstitial_1_Loaded = false;
			return true;
		}
		return false;
	}

	private void DestroyFacebookInterstitial_1 ()
	{
		if (facebook_Interstitial_1 != null)  {
			facebook_Interstitial_1.Dispose ();	
		}
	}

	#endregion
	#region Facebook Interstitial 2

	/// <summary>
	/// Same lifecycle as Facebook slot 1, with its own id and loaded flag.
	/// </summary>
	private void RequestFacebookInterstitial_2 ()
	{
		facebook_Interstitial_2 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_2);
		facebook_Interstitial_2.Register(gameObject);
		facebook_Interstitial_2.interstitialAdDidLoad = () =>{
			isFacebookInterstitial_2_Loaded = true;
		};
		facebook_Interstitial_2.interstitialAdDidClose = () => {
			FadeOut (true);
			DestroyFacebookInterstitial_2 ();
			RequestFacebookInterstitial_2 ();
		};
		facebook_Interstitial_2.LoadAd();
	}

	private bool ShowFacebookInterstitial_2 ()
	{
		if (isFacebookInterstitial_2_Loaded)  {
			Debug.Log ("CYSALOR Facebook 2 je prikazao reklamu");
			FadeIn ();
			facebook_Interstitial_2.Show ();
			isFacebookInterstitial_2_Loaded = false;
			return true;
		}
		return false;
	}

	private void DestroyFacebookInterstitial_2 ()
	{
		if (facebook_Interstitial_2 != null)  {
			facebook_Interstitial_2.Dispose ();	
		}
	}

	#endregion
	#region Facebook RewardedVideo

	//FACEBOOK NEMA REWARDED VIDEO

	#endregion
	#endregion

	#region HEYZAP
	private void InitializeHeyzap ()
	{
		// Starts the SDK with no option flags, then installs one display listener for rewarded ads
		// and one for interstitials.
		HeyzapAds.Start (heyzapPublisherID, HeyzapAds.FLAG_NO_OPTIONS);

		// Compares the adState string from the SDK; only a completed view calls Reward, and an
		// incomplete one is only logged.
		HZIncentivizedAd.AdDisplayListener heyzapRewardedVideoListener = delegate(string adState, string adTag) {
			if (adState.Equals("incentivized_result_complete"))  {
				Debug.Log ("Heyzap - Prilera gave you a reward, be grateful");
				//Reward korisniku
				Reward();
			}
			if (adState.Equals("incentivized_result_incomplete"))  {
				Debug.Log ("Heyzap - Prilera DID NOT gave you a reward, shut up");
			}
		};
		HZIncentivizedAd.SetDisplayListener (heyzapRewardedVideoListener);
		// Prefetches a rewarded ad so IsAvailable can report true before the first show.
		HZIncentivizedAd.Fetch ();

		// Only the "hide" state matters here: it fades the overlay, and every other state is
		// ignored.
		HZInterstitialAd.AdDisplayListener interstitialAdListener = delegate(string adState, string adTag)  {
			if (adState.Equals("hide"))
			{
				FadeOut (true);
			}
		};
		HZInterstitialAd.SetDisplayListener (interstitialAdListener);
	}

	private bool ShowHeyzapInterstitial ()
	{
		if(HZInterstitialAd.IsAvailable())  {
			FadeIn ();
			HZInterstitialAd.Show ();
			return true;
		}
		return false;
	}

	private bool ShowHeyzapRewardedVideo ()
	{
		if(HZIncentivizedAd.IsAvailable())  {
			HZIncentivizedAd.Show ();
			return true;
		}
		return false;
	}

	#endregion

	#region CrossPromotion

	/// <summary>
	/// Pairs a cross-promo ad id with the sprite built from its downloaded image.
	/// </summary>
	public class AdClass
	{
		public long adID;
		public Sprite sprite;

		public AdClass(long _adID,  Sprite _sprite)
		{
			adID = _adID;
			sprite = _sprite;
		}
	}

	/// <summary>
	/// Passes the activity and both URLs to the library's init, then starts DelayLoad to poll for
	/// the downloaded ad images.
	/// </summary>
	private void InitializeCrossPromotion (){
		adList = new ArrayList ();

		#region Android Library initialization

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		crossInterstitialAd = new AndroidJavaClass ("com.CrossPromotionUnity.ads.initialisation.CrossInterstitialAd");

		//Initialize the library, with the right dropbox URLs.
		crossInterstitialAd.CallStatic ("init", currentActivity, dropboxURL, backupDropboxURL);

		StartCoroutine (DelayLoad());
		#endregion
	}


	/// <summary>
	/// Waits 5 seconds, then re-inits the dictionary class and polls about once a second until it
	/// reports at least one ad. It then reads each image's bytes and id by index, decodes them into
	/// a texture (LoadImage resizes the 128x128 texture to the real image size), wraps it in a
	/// sprite and starts the button animation.
	/// </summary>
	IEnumerator DelayLoad()
	{
		yield return new WaitForSeconds (5);

		while (true) {
			#region Android Library ads initialization

			//Create the button-image-URL dictionary class object
			buttonImageDictionaryClass = new AndroidJavaClass ("com.CrossPromotionUnity.ads.button_dictionary.ButtonImageDictionary");

			//Initialize the dictionary, and download the images.
			buttonImageDictionaryClass.CallStatic ("init");

			//Get the number of image URL's:
			numberOfAds = buttonImageDictionaryClass.CallStatic<int> ("getSize");

			#endregion

			if (numberOfAds > 0)  {
				for (int i = 0;i < numberOfAds;i++)  {
					#region Android Library ads initialization
					//get the bytecode for the image at the specified index
					byte[] bytes = buttonImageDictionaryClass.CallStatic<byte[]> ("getAdsButtonImage", i);

					//get ad identity.
					long adId = buttonImageDictionaryClass.CallStatic<long> ("getAdsID", i);

					// Yields between images so that each image is decoded in a separate frame.
					yield return new WaitForEndOfFrame ();

					//convert to texture
					texture = new Texture2D(128, 128, TextureFormat.BGRA32, false);
					texture.LoadImage(bytes);

					//add to sprite
					sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero);
					// Each entry keeps its own sprite; the texture and sprite fields are only
					// temporaries that the next iteration overwrites.
					adList.Add (new AdClass (adId, sprite));
					#endregion
				}
				// Started once, after the list is filled, so StartAnimation never reads an empty
				// adList.
				StartCoroutine (StartAnimation ());
				break;
			} else {
				yield return new WaitForSeconds (1);
			}
		}
	}

	/// <summary>
	/// Every 3 seconds, once a button is registered, it shakes the button, makes it visible and
	/// swaps in the next ad's sprite; before that it only waits.
	/// </summary>
	IEnumerator StartAnimation()
	{
		int i = 0;

		while (true) {
			if (buttonCrossPromotion != null)  {
				//radi shake
				iTween.ShakeScale (buttonCrossPromotion.gameObject, new Vector3(0.1f, 0.1f, 0f), 0.50f);

				// Wraps the index: with numberOfAds at 3, i becomes 3 after index 2 is shown and
				// is reset to 0 before the next read.
				if (i > numberOfAds - 1)  {
					i = 0;
				}
				buttonCrossPromotion.gameObject.SetActive (true);
				currentAd = (AdClass)adList[i++];
				buttonCrossPromotion.image.sprite = currentAd.sprite;

			}

			yield return new WaitForSeconds (3);
		}
	}

	/// <summary>
	/// Old listeners are removed so repeated calls don't stack click handlers, and the button stays
	/// hidden until StartAnimation gives it a sprite.
	/// </summary>
	public  void SetCrossPromoButton(Button _buttonCrossPromo)
	{
		buttonCrossPromotion = _buttonCrossPromo;
		buttonCrossPromotion.onClick.RemoveAllListeners ();
		buttonCrossPromotion.onClick.AddListener (() => {
			OnButton_ShowCrossPromotionAd ();
		});
		buttonCrossPromotion.gameObject.SetActive (false);
	}


	/// <summary>
	/// FadeIn and FadeOut(true) bracket the call, so the overlay starts clearing 0.3 s later
	/// however long the ad stays up.
	/// </summary>
	public void OnButton_ShowCrossPromotionAd(){
		FadeIn ();
		crossInterstitialAd.CallStatic ("showCrossAd", currentActivity, currentAd.adID);
		FadeOut (true);
	}

	public void ShowCrossPromotion()
	{
		// Does nothing until DelayLoad has found at least one ad, so a waterfall can end with no
		// ad shown; -1 lets the library pick the ad.
		if (numberOfAds > 0) {
			FadeIn ();
			//passing "-1" as an ad identity automatically selects a random ad.
			crossInterstitialAd.CallStatic ("showCrossAd", currentActivity, -1L);
			FadeOut (true);
		}
	}

	#endregion

	#region FadeOut

	/// <summary>
	/// Jumps at once to a 90% dark overlay and fully visible text.
	/// </summary>
	void FadeIn ()
	{
		imageFade.CrossFadeAlpha (0.9f, 0f, true);
		textLoading.CrossFadeAlpha (1f, 0f, true);
	}

	/// <summary>
	/// The overlay fades over 1.55 s and the text over 1 s.
	/// </summary>
	void FadeOut ()
	{
		imageFade.CrossFadeAlpha (0f, 1.55f, true);
		textLoading.CrossFadeAlpha (0f, 1f, true);
	}

	void FadeOut (bool delay)
	{
		StartCoroutine (FadeOutCoroutine ());
	}

	/// <summary>
	/// Waits 0.3 s of scaled time, so it stalls while timeScale is 0, then runs the same fades as
	/// FadeOut().
	/// </summary>
	IEnumerator FadeOutCoroutine ()
	{
		yield return new WaitForSeconds (0.30f);
		imageFade.CrossFadeAlpha (0f, 1.55f, true);
		textLoading.CrossFadeAlpha (0f, 1f, true);
	}

#endregion

	/// <summary>
	/// Waterfall: each Show method returns false when it has nothing ready, so the first provider
	/// that can show an ad wins, and cross-promotion comes last.
	/// </summary>
	public void ShowEntranceInterstitial ()
	{
		if (ShowAdmobInterstitial_1 ()){}
		else if (ShowFacebookInterstitial_1 ()){}
		else if (ShowHeyzapInterstitial ()){}
		else ShowCrossPromotion ();
	}

	/// <summary>
	/// Same order as the entrance waterfall but uses the second AdMob and Facebook slots, so the
	/// two screens draw on separate preloaded ads.
	/// </summary>
	public void ShowChoosePatientInterstitial ()
	{
		if (ShowAdmobInterstitial_2 ()){}
		else if (ShowFacebookInterstitial_2 ()){}
		else if (ShowHeyzapInterstitial ()){}
		else ShowCrossPromotion ();
	}

	/// <summary>
	/// Skips AdMob and Facebook: Heyzap first, otherwise cross-promotion.
	/// </summary>
	public void ShowExitInterstitial ()
	{
		if (ShowHeyzapInterstitial ()){}
		else ShowCrossPromotion ();
	}

}
