using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
	public System.Action RewardedCallback;

    [SerializeField]
    private string iosNativeBannerId = "ca-app-pub-0000000000000000/0000000001";
    [SerializeField]
    private string iosAdBannerId = "ca-app-pub-0000000000000000/0000000002";
    [SerializeField]
    private string iosAdStaticId = "ca-app-pub-0000000000000000/0000000003";
    [SerializeField]
    private string iosRewardedVideoId = "ca-app-pub-0000000000000000/0000000004";

    [SerializeField]
    private string androidNativeBannerId = "ca-app-pub-0000000000000000/0000000005";
    [SerializeField]
    private string androidAdBannerId = "ca-app-pub-0000000000000000/0000000006";
    [SerializeField]
    private string androidAdStaticId = "ca-app-pub-0000000000000000/0000000007";
    [SerializeField]
    private string androidRewardedVideoId = "ca-app-pub-0000000000000000/0000000008";
    
	public static AdmobManager current;

    NativeExpressAdView nativeBannerAd;
    BannerView adBanner;
    InterstitialAd adStatic;
    RewardBasedVideoAd rewardedVideoAd;
    #region Methods
    private void Awake()
    {
        current = this;
    }

    private void Start()
    {
        if (Screen.height < 1920)
        {
            ShowAdBanner();
        }
        else
        {
            ShowNativeBanner();
        }
    }

    #region Native Banner
    public void ShowNativeBanner()
    {
#if UNITY_ANDROID
        string bannerId = androidNativeBannerId;
#else
        string bannerId = iosNativeBannerId;
#endif

        if (nativeBannerAd == null)
        {
            nativeBannerAd = new NativeExpressAdView(bannerId, new AdSize(320, 80), AdPosition.Bottom);
            nativeBannerAd.OnAdLoaded += (object sender, EventArgs e) =>
            {
                Constant.LOADED_AD = true;
            };
            nativeBannerAd.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
            {
                Constant.LOADED_AD = false;
            };
            nativeBannerAd.LoadAd(new AdRequest.Builder().Build());
        }
        nativeBannerAd.Show();
    }

    public void HideNativeBanner()
    {
        if (nativeBannerAd != null)
        {
            nativeBannerAd.Hide();
        }
    }
    #endregion

    #region Ad Banner
    public void ShowAdBanner()
    {
#if UNITY_ANDROID
        string bannerId = androidAdBannerId;
#else
        string bannerId = iosAdBannerId;
#endif
        
        if (adBanner == null)
        {
            adBanner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            adBanner.OnAdLoaded += (object sender, EventArgs e) =>
            {
				Constant.LOADED_AD = e.ToString() == "GoogleMobileAds.Api.AdFailedToLoadEventArgs" ? false : true;
            };
            adBanner.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
            {
                Constant.LOADED_AD = false;
            };
            adBanner.LoadAd(request);
        }
        adBanner.Show();
    }

    public void HideAdBanner()
    {
        if (adBanner != null)
        {
            adBanner.Hide();
        }
    }
    #endregion
    
    #region Ad Static
    public void RequestAdStatic()
    {

#if UNITY_ANDROID
        string staticID = androidAdStaticId;
#else
        string staticID = iosAdStaticId;
#endif

        if (adStatic != null)
        {
            adStatic.Destroy();
        }
        adStatic = new InterstitialAd(staticID);
        AdRequest request = new AdRequest.Builder().Build();
        adStatic.LoadAd(request);
    }

    public void ShowAdStatic()
    {
        if (adStatic != null && adStatic.IsLoaded())
        {
            adStatic.Show();
        }
        
    }
    #endregion

    #region Reward
    public void RequestRewardBasedVideo()
    {
#if UNITY_ANDROID
        string rewardedID = androidRewardedVideoId;
#else
        string rewardedID = iosRewardedVideoId;
#endif

        if (rewardedVideoAd == null)
        {
            rewardedVideoAd = RewardBasedVideoAd.Instance;
            rewardedVideoAd.OnAdRewarded += (object sender, Reward e) =>
            {
				if(RewardedCallback != null)
					RewardedCallback();
            };
        }
        
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        rewardedVideoAd.LoadAd(request, rewardedID);
    }

    public void ShowRewardedVideo()
    {
        if (rewardedVideoAd!= null && rewardedVideoAd.IsLoaded())
        {
            rewardedVideoAd.Show();
        }
        
    }

    public bool HasReward()
    {
        return (rewardedVideoAd != null && rewardedVideoAd.IsLoaded());
    }
    #endregion

    void OnDestroy()
    {
        HideAdBanner();
        HideNativeBanner();
    }
    #endregion
}
