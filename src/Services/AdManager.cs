using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Services
{
    [System.Serializable]
    public class AdsInfo
    {
        [SerializeField]
        string _interstitialId = default;

        [SerializeField]
        string _rewardedId = default;

        [SerializeField]
        string _appId = default;

        public string interstitialId { get { return _interstitialId; } }
        public string rewardedId { get { return _rewardedId; } }
        public string appId { get { return _appId; } }
    }

    public class AdManager : MonoBehaviour
    {
        private enum PlatformType
        {
            Android, iOS, Other
        }

        [Header("Android")]

        [SerializeField]
        AdsInfo _androidAdsInfo = default;

        [Header("iOS")]

        [SerializeField]
        AdsInfo _iosAdsInfo = default;

        [Header("Debug")]

        [SerializeField]
        bool _useTestAds = default;

        [SerializeField]
        AdsInfo _testAndroidAdsInfo = default;

        [SerializeField]
        AdsInfo _testIosAdsInfo = default;

        [Header("Settings")]

        [SerializeField]
        float _interstitialInterval = 30f;

        static bool _adsInited;
        static bool _rewardedInited;


        InterstitialAd _interstitial = default;

        static float _interstitialCounter;

        PlatformType _platformType;
        bool _isEditor;

        public AdManagerEvent onEvent { get; private set; }

        public bool ShouldShowAd(AdType adType)
        {
            switch(adType)
            {
                case AdType.Interstitial:

                    if(_interstitial == null)
                        return false;

                    return _interstitial.IsLoaded() && _interstitialCounter <= 0f;
                case AdType.Rewarded:

                    Debug.Log("rewarded is loaded: " + RewardBasedVideoAd.Instance.IsLoaded());

                    return RewardBasedVideoAd.Instance.IsLoaded();
            }

            return false;
        }

        public bool supportsAds
        {
            get
            {
                if(_isEditor)
                    return false;

                switch(_platformType)
                {
                    case PlatformType.Android:
                    case PlatformType.iOS:
                        return true;
                }

                return false;
            }
        }

        public void Show(AdType adType)
        {
            Debug.Log("Showing ad: " + adType);

            switch(adType)
            {
                case AdType.Interstitial:
                    {
                        if(_interstitial != null && _interstitial.IsLoaded())
                            _interstitial.Show();
                    }
                    break;
                case AdType.Rewarded:
                    if(RewardBasedVideoAd.Instance.IsLoaded())
                        RewardBasedVideoAd.Instance.Show();
                    break;
            }
        }

        public void SimulateAdFinished(AdType adType)
        {
            switch(adType)
            {
                case AdType.Interstitial:
                {
                    AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdClosed, adType);
                    this.onEvent.Invoke(data);
                    break;
                }
                    
                case AdType.Rewarded:
                {
                    AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdFinished, adType);
                    this.onEvent.Invoke(data);
                    break;
                }
            }
        }

        public void SimulateAdCanceled(AdType adType)
        {
            switch(adType)
            {
                case AdType.Interstitial:
                {
                    AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdClosed, adType);
                    this.onEvent.Invoke(data);
                    break;
                }
                    
                case AdType.Rewarded:
                {
                    AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdClosed, adType);
                    this.onEvent.Invoke(data);
                    break;
                }
            }
        }

        void Awake()
        {
#if UNITY_IOS
            _platformType = PlatformType.iOS;
#else
            _platformType = PlatformType.Android;
#endif
            _isEditor = false;

            if(!_adsInited)
            {
                MobileAds.Initialize(this.info.appId);
                _adsInited = true;
            }

            onEvent = new AdManagerEvent();
        }

        void Start()
        {
            LoadInterstitial();
            LoadRewarded();
        }

        void LoadInterstitial()
        {
            if(_interstitial != null)
            {
                _interstitial.Destroy();
                _interstitial = null;
            }

            _interstitial = new InterstitialAd(this.info.interstitialId);
            _interstitial.OnAdLoaded += OnInterstitialLoaded;
            _interstitial.OnAdFailedToLoad += OnInterstitialFailedToLoad;
            _interstitial.OnAdOpening += OnInterstitialOpened;
            _interstitial.OnAdClosed += OnInterstitialClosed;
            _interstitial.OnAdLeavingApplication += OnExitingApplication;

            AdRequest request = new AdRequest.Builder().Build();
            _interstitial.LoadAd(request);

            if(_interstitialCounter <= Mathf.Epsilon)
            {
                _interstitialCounter = _interstitialInterval;
            }
        }

        void LoadRewarded()
        {
            RewardBasedVideoAd rewarded = RewardBasedVideoAd.Instance;
            RemoveRewardedHandlers(rewarded);
            rewarded.OnAdLoaded += OnRewardedVideoLoaded;
            rewarded.OnAdFailedToLoad += OnRewardedFailedToLoad;
            rewarded.OnAdOpening += OnRewardedVideoOpened;
            rewarded.OnAdStarted += OnRewardedVideoStarted;
            rewarded.OnAdRewarded += OnRewardedVideoComplete;
            rewarded.OnAdClosed += OnRewardedVideoClosed;
            rewarded.OnAdLeavingApplication += OnExitingApplication;

            if(!rewarded.IsLoaded())
            {   
                AdRequest request = new AdRequest.Builder().Build();
                rewarded.LoadAd(request, this.info.rewardedId);
            }
        }

        void RemoveRewardedHandlers(RewardBasedVideoAd rewarded)
        {
            rewarded.OnAdLoaded -= OnRewardedVideoLoaded;
            rewarded.OnAdFailedToLoad -= OnRewardedFailedToLoad;
            rewarded.OnAdOpening -= OnRewardedVideoOpened;
            rewarded.OnAdStarted -= OnRewardedVideoStarted;
            rewarded.OnAdRewarded -= OnRewardedVideoComplete;
            rewarded.OnAdClosed -= OnRewardedVideoClosed;
            rewarded.OnAdLeavingApplication -= OnExitingApplication;
        }

        void OnDestroy()
        {
            RemoveRewardedHandlers(RewardBasedVideoAd.Instance);

            if(_interstitial != null)
            {
                _interstitial.Destroy();
                _interstitial = null;
            }
        }

        void Update()
        {
            if(_interstitialCounter > 0f)
                _interstitialCounter -= Time.unscaledDeltaTime;
        }

        public void OnInterstitialLoaded(object sender, System.EventArgs args)
        {
        }

        public void OnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdFailed, AdType.Interstitial);
            this.onEvent.Invoke(data);

            LoadInterstitial();
        }

        public void OnInterstitialOpened(object sender, System.EventArgs args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdShown, AdType.Interstitial);
            this.onEvent.Invoke(data);
        }

        public void OnInterstitialClosed(object sender, System.EventArgs args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdClosed, AdType.Interstitial);
            this.onEvent.Invoke(data);

            LoadInterstitial();
        }

        public void OnRewardedVideoLoaded(object sender, System.EventArgs args)
        {
        }

        public void OnRewardedFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdFailed, AdType.Rewarded);
            this.onEvent.Invoke(data);
        }

        public void OnRewardedVideoOpened(object sender, System.EventArgs args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdShown, AdType.Rewarded);
            this.onEvent.Invoke(data);
        }

        public void OnRewardedVideoStarted(object sender, System.EventArgs args)
        {
        }

        public void OnRewardedVideoClosed(object sender, System.EventArgs args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdClosed, AdType.Rewarded);
            this.onEvent.Invoke(data);

            LoadRewarded();
        }

        public void OnRewardedVideoComplete(object sender, Reward args)
        {
            AdManagerEventData data = new AdManagerEventData(this, AdManagerEventType.AdFinished, AdType.Rewarded);
            this.onEvent.Invoke(data);

            LoadRewarded();
        }

        public void OnExitingApplication(object sender, System.EventArgs args)
        {
        }

        AdsInfo info
        {
            get
            {
                if(_useTestAds)
                    return _platformType == PlatformType.iOS ? _testIosAdsInfo : _testAndroidAdsInfo;

                return _platformType == PlatformType.iOS ? _iosAdsInfo : _androidAdsInfo;
            }
        }
    }

    public class AdManagerEvent : UnityEvent<AdManagerEventData>
    {
    }

    public struct AdManagerEventData
    {
        public AdManager sender { get; private set; }
        public AdManagerEventType eventType { get; private set; }
        public AdType adType { get; private set; }

        public AdManagerEventData(AdManager sender, AdManagerEventType eventType, AdType adType)
        {
            this.sender = sender;
            this.eventType = eventType;
            this.adType = adType;
        }
    }

}
