using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// The scene's settings component: the inspector data, read through the static getters from
    /// the instance the scene holds (the latest one awake). With none in the scene one with
    /// empty values is made on first use.
    /// </summary>
    public class Settings : MonoBehaviour
    {
        public enum Vendor
        {
            NONE,
            IRON
        }

        // Strings start empty and lists empty, as Unity's deserializer leaves them.
        [Header("Application")]
        public string applicationID = "";
        public string applicationBundle = "";
        public string publisher = "";
        public Vendor vendor;
        public Controllers.Controller controller;
        public bool disableApplicationLogs;
        /// <summary>
        /// The UI's reference width in pixels.
        /// </summary>
        public float designResolutionWidth = 1080;

        /// <summary>
        /// The remote-config key that may hold the song list.
        /// </summary>
        [Header("Songs")]
        public string songConfig = "";
        /// <summary>
        /// Where songs that are not packaged are downloaded from; the song's path is appended.
        /// </summary>
        public string songAddress = "https://songs.cdn.example/Songs/";

        [Header("Services")]
        public Platform.Ad.Settings ad;
        public Platform.Tracker.Settings tracker = new Platform.Tracker.Settings();
        public Platform.Services.Settings services = new Platform.Services.Settings { leaderboards = new Platform.Services.Leaderboards { ios = new List<string>(), android = new List<string>() } };
        public Platform.Firebase.Settings firebase = new Platform.Firebase.Settings { defaultValues = new List<Platform.Firebase.ParametersValue>() };

        private static Settings current;

        protected void Awake()
        {
            current = this;
        }

        private static Settings Get()
        {
            if (!current)
            {
                current = new GameObject("Settings").AddComponent<Settings>();
            }
            return current;
        }

        public static Vendor GetVendor()
        {
            return Get().vendor;
        }

        public static string GetPublisher()
        {
            return Get().publisher;
        }

        public static string GetApplicationID()
        {
            return Get().applicationID;
        }

        public static string GetApplicationBundle()
        {
            return Get().applicationBundle;
        }

        public static Controllers.Controller GetController()
        {
            return Get().controller;
        }

        public static bool IsApplicationLogsDisabled()
        {
            return Get().disableApplicationLogs;
        }

        public static float GetDesignResolutionWidth()
        {
            return Get().designResolutionWidth;
        }

        public static string GetSongConfig()
        {
            return Get().songConfig;
        }

        public static string GetSongAddress()
        {
            return Get().songAddress;
        }

        public static Platform.Tracker.Settings GetTrackerSettings()
        {
            return Get().tracker;
        }

        public static Platform.Firebase.Settings GetFirebaseSettings()
        {
            return Get().firebase;
        }

        /// <summary>
        /// The index-th leaderboard id of this platform.
        /// </summary>
        public static string GetServicesLeaderboardID(int index)
        {
#if UNITY_ANDROID
            return Get().services.leaderboards.android[index];
#else
            return Get().services.leaderboards.ios[index];
#endif
        }

        public static Platform.Ad.DisplaySettings GetPromotionDisplay()
        {
            return Get().ad.promotion.display;
        }

        public static Platform.Ad.BannerDisplaySettings GetBannerDisplay()
        {
            return Get().ad.banner.display;
        }

        public static Platform.Ad.DisplaySettings GetSquareDisplay()
        {
            return Get().ad.square.display;
        }

        public static int GetSquareFrequency()
        {
            return Get().ad.square.frequency;
        }

        public static Platform.Ad.InterstitialDisplaySettings GetInterstitialDisplay()
        {
            return Get().ad.interstitial.display;
        }

        public static Platform.Ad.FetchSettings GetInterstitialFetch()
        {
            return Get().ad.interstitial.fetch;
        }

        public static int GetInterstitialFrequency()
        {
            return Get().ad.interstitial.frequency;
        }

        /// <summary>
        /// Seconds of play before the first interstitial.
        /// </summary>
        public static int GetInterstitialBeforeFirst()
        {
            return Get().ad.interstitial.delayBeforeFirst;
        }

        public static int GetInterstitialInterval()
        {
            return Get().ad.interstitial.delayInterval;
        }

        public static int GetInterstitialLastRewardedVideo()
        {
            return Get().ad.interstitial.delayLastRewardedVideo;
        }

        public static Platform.Ad.DisplaySettings GetIncentivizedDisplay()
        {
            return Get().ad.incentivized.display;
        }

        public static Platform.Ad.FetchSettings GetIncentivizedFetch()
        {
            return Get().ad.incentivized.fetch;
        }

        public static Platform.Ad.DisplaySettings GetVideoDisplay()
        {
            return Get().ad.video.display;
        }

        public static Platform.Ad.FetchSettings GetVideoFetch()
        {
            return Get().ad.video.fetch;
        }
    }
}
