/*
 * Coordinates when ads are fetched, shown and hidden around the game's menu, play and finish
 * moments, reading each ad kind's mode from QuaroRio.Settings. The public Show, Hide, Fetch and
 * Available methods pick a private per-kind method by Type, and most of them only act while the
 * persisted state is ENABLE. Shared static counters hold games since the last interstitial and
 * square, banners shown, and the unscaled times of the last interstitial and rewarded ad, and
 * AreInterstitialConditionsMet reads them. Callers' callbacks are stored in actions and proccess
 * when a show starts, and the success and error handlers each invoke and clear them. On the IRON
 * vendor with dynamic fetch, interstitial and rewarded shows start named Pause retry and timeout
 * timers that the success handlers stop.
 */
using System;
using UnityEngine;
using Firebase.RemoteConfig;
using DG.Tweening;
using UnityEngine.Events;

namespace QuaroRio.Platform
{
    /// <summary>
    /// Every member is static, so one set of counters, callbacks and state is shared by all callers
    /// and lasts for the whole run.
    /// </summary>
    public class Ad
    {
        /// <summary>
        /// NONE matches no case in Show, Hide, Fetch, Available or Display, so the first three do
        /// nothing for it and the last two return false.
        /// </summary>
        public enum Type
        {
            NONE,
            MEDIATIONS,
            PROMOTION,
            SQUARE,
            BANNER,
            INTERSTITIAL,
            INCENTIVIZED,
            VIDEO
        }

        /// <summary>
        /// Stored as its int value under states.ad, with ENABLE as 0 and DISABLE as 1, so
        /// reordering the members changes what saved values mean.
        /// </summary>
        public enum State
        {
            ENABLE,
            DISABLE
        }

        /// <summary>
        /// In the code here only DISPLAY turns an ad on; NONE and CUSTOM both leave it off, since
        /// every check compares against DISPLAY.
        /// </summary>
        public enum DisplaySettings
        {
            NONE,
            DISPLAY,
            CUSTOM
        }

        /// <summary>
        /// FETCH_STATIC preloads and shows only what is already available; FETCH_DYNAMIC shows at
        /// once and, on the IRON vendor, loads during the show with retries and a timeout.
        /// </summary>
        public enum FetchSettings
        {
            NONE,
            FETCH_STATIC,
            FETCH_DYNAMIC
        }

        /// <summary>
        /// Picks the single hook that may show the banner: STATIC in OnMenu, STATIC_GAME in OnGame,
        /// STATIC_FINISH in OnFinish; the other values show no banner from these hooks.
        /// </summary>
        public enum BannerDisplaySettings
        {
            NONE,
            STATIC,
            STATIC_GAME,
            STATIC_FINISH,
            STATIC_TUTORIAL,
            DYNAMIC
        }

        /// <summary>
        /// STATIC and DYNAMIC both let OnFinish try an interstitial; DYNAMIC also resets the game
        /// count when a rewarded ad succeeds.
        /// </summary>
        public enum InterstitialDisplaySettings
        {
            NONE,
            STATIC,
            DYNAMIC
        }

        /// <summary>
        /// Groups the per-kind settings for serialization; the code here reads the values through
        /// QuaroRio.Settings getters rather than from this struct.
        /// </summary>
        [Serializable]
        public struct Settings
        {
            public InterstitialSettings interstitial;
            public IncentivizedSettings incentivized;
            public VideoSettings video;
            public BannerSettings banner;
            public PromotionSettings promotion;
            public SquareSettings square;
        }

        [Serializable]
        public struct InterstitialSettings
        {
            public InterstitialDisplaySettings display;
            public FetchSettings fetch;
            /// <summary>
            /// Range only limits the value when it is edited in the Unity Inspector. Values set
            /// from code or read through QuaroRio.Settings are not clamped by it.
            /// </summary>
            [Range(1, 10)] public int frequency;
            [Range(10, 30)] public int delayBeforeFirst;
            [Range(10, 30)] public int delayInterval;
            [Range(5, 30)] public int delayLastRewardedVideo;
        }

        [Serializable]
        public struct IncentivizedSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
        }

        [Serializable]
        public struct VideoSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
        }

        [Serializable]
        public struct BannerSettings
        {
            public BannerDisplaySettings display;
        }

        [Serializable]
        public struct PromotionSettings
        {
            public DisplaySettings display;
        }

        [Serializable]
        public struct SquareSettings
        {
            public DisplaySettings display;
            [Range(1, 10)] public int frequency;
        }

        /// <summary>
        /// Runtime tallies that are never written to storage. The interstitial and square fields
        /// count finished games, banner counts ShowBanner calls, and the two times are
        /// Time.unscaledTime stamps.
        /// </summary>
        public struct Counters
        {
            public int interstitial;
            public int banner;
            public int square;
            /// <summary>
            /// Zero by static default until Connect sets it to -1; OnInterstitialSuccess stamps it
            /// after each shown interstitial.
            /// </summary>
            public float lastInterstitialTime;
            /// <summary>
            /// Stamped by OnIncentivizedSuccess and by a successful VIDEO show, so either kind
            /// pushes back the next interstitial by the rewarded wait.
            /// </summary>
            public float lastRewardedVideoTime;
        }

        /// <summary>
        /// Result callbacks, stored when a show starts and invoked once with true or false by the
        /// matching success or error handler, which then sets them to null.
        /// </summary>
        public struct Actions
        {
            public Action<bool> banner;
            public Action<bool> interstitial;
            public Action<bool> incentivized;
            public Action<bool> promotion;
        }

        /// <summary>
        /// Progress callbacks. On IRON with FETCH_DYNAMIC, a show calls them with true when it
        /// starts, and the success or error handler later calls them with false to end the wait.
        /// </summary>
        public struct Proccess
        {
            public Action<bool> banner;
            public Action<bool> interstitial;
            public Action<bool> incentivized;
            public Action<bool> promotion;
        }

        /// <summary>
        /// Read from storage when the class is first used; Enable and Disable change it and write
        /// it back through Save.
        /// </summary>
        public static State state = (State) Storage.GetInt(key: "states.ad");
        public static Counters counters;
        public static Proccess proccess;
        public static Actions actions;
        public static RewardType rewardType;

        #region Public Methods

        /// <summary>
        /// Menu hook: when promotion display is DISPLAY it fetches and shows a promotion in one
        /// call, then shows the banner in STATIC mode only.
        /// </summary>
        public static void OnMenu(Action<bool> action = null, Action<bool> proccess = null)
        {
            DisplaySettings promotion = QuaroRio.Settings.GetPromotionDisplay();

            if (promotion == DisplaySettings.DISPLAY)
            {
                Fetch(type: Type.PROMOTION);
                Show(type: Type.PROMOTION);
            }

            BannerDisplaySettings banner = QuaroRio.Settings.GetBannerDisplay();

            // The early return ends the method, so any step added below runs only in STATIC banner
            // mode.
            if (banner != BannerDisplaySettings.STATIC) return;

            // The banner count only goes up in ShowBanner and is reset only by Connect, so each
            // hook shows the banner at most once between two Connect calls.
            if (counters.banner == 0)
            {
                Show(type: Type.BANNER);
            }
        }

        /// <summary>
        /// Play hook: hides the promotion that OnMenu showed, without checking state, and shows the
        /// banner in STATIC_GAME mode under the same once-per-Connect rule.
        /// </summary>
        public static void OnGame(Action<bool> action = null, Action<bool> proccess = null)
        {
            DisplaySettings promotion = QuaroRio.Settings.GetPromotionDisplay();

            if (promotion == DisplaySettings.DISPLAY)
            {
                Hide(type: Type.PROMOTION);
            }

            BannerDisplaySettings banner = QuaroRio.Settings.GetBannerDisplay();

            if (banner != BannerDisplaySettings.STATIC_GAME) return;

            if (counters.banner == 0)
            {
                Show(type: Type.BANNER);
            }
        }

        /// <summary>
        /// Finish hook, run after each game. It counts the game toward the interstitial and square
        /// frequencies, then handles square, banner and interstitial in that order. The action gets
        /// false when no interstitial show starts; otherwise it is handed to Show for the ad's
        /// result.
        /// </summary>
        public static void OnFinish(Action<bool> action = null, Action<bool> proccess = null)
        {
            counters.interstitial++;
            counters.square++;

            QuaroRio.Settings.GetPromotionDisplay();

            DisplaySettings square = QuaroRio.Settings.GetSquareDisplay();

            if (square == DisplaySettings.DISPLAY)
            {
                // Fetches the square one game ahead, and again at each finish until one is shown.
                // With frequency 3, the first fetch comes at count 2 and the show at count 3.
                if (counters.square >= QuaroRio.Settings.GetSquareFrequency() - 1)
                {
                    Fetch(type: Ad.Type.SQUARE);
                }

                // The count is reset only when a square is actually available. Otherwise it stays
                // at or above frequency and the next finish fetches and tries again.
                if (counters.square >= QuaroRio.Settings.GetSquareFrequency())
                {
                    if (Ad.Available(type: Ad.Type.SQUARE))
                    {
                        counters.square = 0;
                        // The two numbers are passed to ShowSquare as x and y through the
                        // coordinate overload, which also requires ads to be enabled.
                        Show(type: Ad.Type.SQUARE, 3, 8.4);
                    }
                }
            }

            BannerDisplaySettings banner = QuaroRio.Settings.GetBannerDisplay();

            if (banner == BannerDisplaySettings.STATIC_FINISH)
            {
                if (counters.banner == 0)
                {
                    Show(type: Type.BANNER);
                }
            }

            // While ads are disabled the interstitial is skipped and the caller hears false at
            // once.
            if (state == State.ENABLE)
            {
                InterstitialDisplaySettings interstitial = QuaroRio.Settings.GetInterstitialDisplay();

                switch (interstitial)
                {
                    case InterstitialDisplaySettings.NONE:
                    {
                        action?.Invoke(obj: false);
                        break;
                    }
                    case InterstitialDisplaySettings.STATIC:
                    case InterstitialDisplaySettings.DYNAMIC:
                    {
                        // When this fails, the game count keeps growing, so a later finish may
                        // pass on count alone.
                        if (AreInterstitialConditionsMet())
                        {
                            FetchSettings fetch = QuaroRio.Settings.GetInterstitialFetch();

                            // A fetch mode of NONE matches no case here, so no show starts and the
                            // action is not invoked.
                            switch (fetch)
                            {
                                case FetchSettings.FETCH_STATIC:
                                {
                                    // The count resets before the availability check, so a missed
                                    // show still restarts the frequency; with frequency 3 the
                                    // count rule next passes three finishes later.
                                    counters.interstitial = 0;

                                    if (Available(type: Ad.Type.INTERSTITIAL))
                                    {
                                        Show(type: Ad.Type.INTERSTITIAL, action: action, proccess: proccess);
                                        break;
                                    }

                                    {
                                        // Requests an ad for a later finish and reports false now,
                                        // because nothing is shown this time.
                                        Fetch(type: Ad.Type.INTERSTITIAL);
                                        action?.Invoke(obj: false);
                                    }

                                    break;

                                }
                                case FetchSettings.FETCH_DYNAMIC:
                                {
                                    // Shows without checking availability first; on IRON,
                                    // ShowInterstitial does the loading, retrying and timeout
                                    // itself.
                                    counters.interstitial = 0;
                                    Show(type: Ad.Type.INTERSTITIAL, action: action, proccess: proccess);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            action?.Invoke(obj: false);
                        }

                        break;
                    }
                }
            }
            else
            {
                action?.Invoke(obj: false);
            }
        }

        /// <summary>
        /// Invokes the callback stored by ShowPromotion with true and clears it; a second call, or
        /// a call with nothing stored, does nothing.
        /// </summary>
        public static void OnPromotionSuccess()
        {
            if (actions.promotion != null)
            {
                actions.promotion.Invoke(true);
                actions.promotion = null;
            }
        }

        /// <summary>
        /// Same as OnPromotionSuccess but reports false.
        /// </summary>
        public static void OnPromotionError()
        {
            if (actions.promotion != null)
            {
                actions.promotion.Invoke(false);
                actions.promotion = null;
            }
        }

        /// <summary>
        /// Answers the callback stored by ShowBanner with true and clears it; Connect also calls it
        /// to release any pending banner callback.
        /// </summary>
        static void OnBannerSuccess()
        {
            if (actions.banner != null)
            {
                actions.banner.Invoke(true);
                actions.banner = null;
            }
        }

        /// <summary>
        /// Reports false to the pending banner callback, if any, and clears it.
        /// </summary>
        static void OnBannerError()
        {
            if (actions.banner != null)
            {
                actions.banner.Invoke(false);
                actions.banner = null;
            }
        }

        /// <summary>
        /// Runs after a rewarded ad completes and from Connect. It resets the dynamic interstitial
        /// count, preloads the next rewarded ad for FETCH_STATIC, reports the reward, ends the
        /// progress wait with false, and stops the retry and timeout timers so the timeout does not
        /// later call OnIncentivizedError.
        /// </summary>
        static void OnIncentivizedSuccess()
        {
            InterstitialDisplaySettings interstitialDisplaySettings = QuaroRio.Settings.GetInterstitialDisplay();

            if (interstitialDisplaySettings == InterstitialDisplaySettings.DYNAMIC)
            {
                counters.interstitial = 0;
            }

            DisplaySettings incentivizedDisplaySettings = QuaroRio.Settings.GetIncentivizedDisplay();

            if (incentivizedDisplaySettings == DisplaySettings.DISPLAY)
            {
                FetchSettings fetchSettings = QuaroRio.Settings.GetIncentivizedFetch();

                if (fetchSettings == FetchSettings.FETCH_STATIC)
                {
                    // Fetch does not check state for INCENTIVIZED, so this preload runs even while
                    // ads are disabled.
                    Fetch(type: Ad.Type.INCENTIVIZED);
                }
            }

            if (Ad.actions.incentivized != null)
            {
                // Stamped only when a caller was waiting, so Connect's call with nothing pending
                // leaves the time at -1.
                counters.lastRewardedVideoTime = Time.unscaledTime;
                Ad.actions.incentivized(true);
                Ad.actions.incentivized = null;
            }

            if (Ad.proccess.incentivized != null)
            {
                Ad.proccess.incentivized(false);
                Ad.proccess.incentivized = null;
            }

            Pause.Stop("telretor.ad.incentivized");
            Pause.Stop("telretor.ad.incentivized2");
        }

        /// <summary>
        /// Reports failure to both stored callbacks and clears them; it neither stops the Pause
        /// timers nor fetches again. It is also what the ShowIncentivized timeout calls.
        /// </summary>
        static void OnIncentivizedError()
        {
            if (Ad.actions.incentivized != null)
            {
                Ad.actions.incentivized(false);
                Ad.actions.incentivized = null;
            }

            if (Ad.proccess.incentivized != null)
            {
                Ad.proccess.incentivized(false);
                Ad.proccess.incentivized = null;
            }
        }

        /// <summary>
        /// Any interstitial fetch mode other than NONE requests the next ad right after one is
        /// shown. The time and the stored first-interstitial flag feed the time rules.
        /// </summary>
        static void OnInterstitialSuccess()
        {
            counters.lastInterstitialTime = Time.unscaledTime;
            // The flag is kept in Storage and never cleared here, so on later launches
            // AreInterstitialConditionsMet skips the before-first wait and uses the interval rule.
            Storage.SetBool(key: "Interstitial.FirstAppLaunch", value: true);

            InterstitialDisplaySettings interstitialDisplaySettings = QuaroRio.Settings.GetInterstitialDisplay();

            if (interstitialDisplaySettings == InterstitialDisplaySettings.STATIC ||
                interstitialDisplaySettings == InterstitialDisplaySettings.DYNAMIC)
            {
                FetchSettings fetchSettings = QuaroRio.Settings.GetInterstitialFetch();

                if (fetchSettings == FetchSettings.FETCH_STATIC ||
                    fetchSettings == FetchSettings.FETCH_DYNAMIC)
                {
                    Fetch(type: Ad.Type.INTERSTITIAL);
                }
            }

            if (Ad.actions.interstitial != null)
            {
                Ad.actions.interstitial(true);
                Ad.actions.interstitial = null;
            }

            if (Ad.proccess.interstitial != null)
            {
                Ad.proccess.interstitial(false);
                Ad.proccess.interstitial = null;
            }

            // A still-armed timeout could call OnInterstitialError after a later show has stored
            // new callbacks, so both named timers are stopped here.
            Pause.Stop("telretor.ad.interstitial");
            Pause.Stop("telretor.ad.interstitial2");
        }

        /// <summary>
        /// Reports false to the stored interstitial callbacks and clears them; the ShowInterstitial
        /// timeout also ends here.
        /// </summary>
        static void OnInterstitialError()
        {
            if (Ad.actions.interstitial != null)
            {
                Ad.actions.interstitial(false);
                Ad.actions.interstitial = null;
            }

            if (Ad.proccess.interstitial != null)
            {
                Ad.proccess.interstitial(false);
                Ad.proccess.interstitial = null;
            }
        }

        /// <summary>
        /// Freezes scaled time; when asked, it also pauses each AudioSource that
        /// Resources.FindObjectsOfTypeAll returns, a list that also takes in inactive objects.
        /// </summary>
        static void OnPause(bool audio = false)
        {
            Time.timeScale = 0;

            if (audio)
            {
                AudioSource[] audioSources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];

                for (int i = 0; i < audioSources.Length; i++)
                {
                    audioSources[i].Pause();
                }
            }
        }

        /// <summary>
        /// Sets timeScale back to 1, not to a value saved by OnPause. Audio resumes only while
        /// music is enabled, so with music off the sources stay paused.
        /// </summary>
        static void OnResume(bool audio = false)
        {
            Time.timeScale = 1;

            if (audio)
            {
                if (QuaroRio.Audio.Music.state == QuaroRio.Audio.Music.State.ENABLE)
                {
                    AudioSource[] audioSources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];

                    for (int i = 0; i < audioSources.Length; i++)
                    {
                        audioSources[i].UnPause();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a one-line summary of the three interstitial limits, reading the live settings on
        /// each call.
        /// </summary>
        public static string ToString()
        {
            return "Interstitial display conditions = " +
                QuaroRio.Settings.GetInterstitialBeforeFirst() + "s before the first interstitial, " +
                QuaroRio.Settings.GetInterstitialInterval() + "s OR " +
                QuaroRio.Settings.GetInterstitialFrequency() + " max games between two interstitial ads."
                ;
        }

        /// <summary>
        /// Each line shows the current value over its limit. Before any stamp, elapsed time counts
        /// from Connect's -1, so at 12s of unscaled time it reads 13s.
        /// </summary>
        public static string[] GetCounterString()
        {
            return new string[]{
                "Time since last interstitial ad : " + (Time.unscaledTime - counters.lastInterstitialTime) + "s / " + QuaroRio.Settings.GetInterstitialInterval() + "s",
                " Time since last rewarded video ad : " + (Time.unscaledTime - counters.lastRewardedVideoTime) + "s / " + QuaroRio.Settings.GetInterstitialLastRewardedVideo() + "s",
                "Games played since last interstitial ad : " + counters.interstitial + " / " + QuaroRio.Settings.GetInterstitialFrequency()
            };
        }

        /// <summary>
        /// When the remote parameter ab_fs_new_logic is 1, time rules come first. Until an
        /// interstitial has ever succeeded, the result depends only on unscaled time reaching the
        /// before-first delay. After that, the result is true once both the interval since the last
        /// interstitial and the wait since the last rewarded ad have passed. If the parameter is
        /// not 1, or that time test fails, only the game count decides.
        /// </summary>
        static bool AreInterstitialConditionsMet()
        {
            if (Firebase.Parameters.GetInt(key: "ab_fs_new_logic") == 1)
            {
                if (Storage.GetBool(key: "Interstitial.FirstAppLaunch") == false)
                {
                    // With a before-first of 20, a finish at 15s returns false and one at 25s
                    // returns true, whatever the game count is.
                    if (Time.unscaledTime < QuaroRio.Settings.GetInterstitialBeforeFirst())
                    {
                        if (!QuaroRio.Settings.IsApplicationLogsDisabled())
                        {
                            Debug.Log("Not showing interstitial (only played " + Time.unscaledTime + "s / " + QuaroRio.Settings.GetInterstitialBeforeFirst() + "s before first interstitial).");
                        }

                        return false;
                    }
                    else
                    {
                        if (!QuaroRio.Settings.IsApplicationLogsDisabled())
                        {
                            Debug.Log("Showing first interstitial after " + Time.unscaledTime + "s / " + QuaroRio.Settings.GetInterstitialBeforeFirst() + "s");
                        }

                        return true;
                    }
                }
                else
                {
                    if (!QuaroRio.Settings.IsApplicationLogsDisabled())
                    {
                        Debug.Log("Time since last interstitial ad : " + (Time.unscaledTime - counters.lastInterstitialTime) + "s / " + QuaroRio.Settings.GetInterstitialInterval() + "s");
                        Debug.Log("Time since last rewarded video ad : " + (Time.unscaledTime - counters.lastRewardedVideoTime) + "s / " + QuaroRio.Settings.GetInterstitialLastRewardedVideo() + "s");
                        Debug.Log("Games played since last interstitial ad : " + counters.interstitial + " / " + QuaroRio.Settings.GetInterstitialFrequency());
                    }
                    // With interval 20 and rewarded wait 10, last interstitial at 100 and rewarded
                    // at 115, at 122s the interval holds (22) but the rewarded wait (7) does not,
                    // so the game count decides. On a new launch the stamps start at -1, so with
                    // interval 20 the time rule passes from 19s.
                    if (Time.unscaledTime - counters.lastInterstitialTime >= QuaroRio.Settings.GetInterstitialInterval() && Time.unscaledTime - counters.lastRewardedVideoTime >= QuaroRio.Settings.GetInterstitialLastRewardedVideo())
                    {
                        return true;
                    }
                }

            }

            // OnFinish increments before calling here, so with frequency 3 this passes on the
            // third finish since the last reset.
            if (counters.interstitial >= QuaroRio.Settings.GetInterstitialFrequency())
            {
                return true;
            }

            return false;
        }

        #endregion

        // ENABLE / DISABLE

        public static void Connect()
        {
            // Resets the interstitial and banner counts but leaves the square count. The time
            // stamps go to -1, which makes each elapsed time one second longer than unscaled time
            // until the first stamp.
            counters.interstitial = 0;
            counters.banner = 0;
            counters.lastInterstitialTime = -1;
            counters.lastRewardedVideoTime = -1;

            var vendor = QuaroRio.Settings.GetVendor();

            // Invokes any pending rewarded and banner callbacks as successes and clears them.
            // OnIncentivizedSuccess also stops its timers, may request a rewarded ad, resets the
            // dynamic interstitial count and, for a pending callback, stamps the rewarded time.
            OnIncentivizedSuccess();
            OnBannerSuccess();

            DisplaySettings video = QuaroRio.Settings.GetVideoDisplay();

            // A video is preloaded only when video display is DISPLAY with FETCH_STATIC, and Fetch
            // also needs ads enabled for VIDEO.
            if (video == DisplaySettings.DISPLAY)
            {
                FetchSettings fetch = QuaroRio.Settings.GetVideoFetch();

                if (fetch == FetchSettings.FETCH_STATIC)
                {
                    Fetch(type: Type.VIDEO);
                }
            }
        }

        /// <summary>
        /// Saves at once; nothing is fetched or shown here, so ads come back only at the next hook
        /// call.
        /// </summary>
        public static void Enable()
        {
            state = State.ENABLE;
            Save();
        }

        /// <summary>
        /// Hides the banner before switching state. Show gates banners on state but Hide does not.
        /// The banner count is kept, so after Enable the hooks show no banner until Connect resets
        /// it.
        /// </summary>
        public static void Disable()
        {
            Ad.Hide(type: Type.BANNER);

            state = State.DISABLE;
            Save();
        }

        /// <summary>
        /// Writes the state as an int and calls Storage.Save; the state field's initializer reads
        /// the same key back.
        /// </summary>
        static protected void Save()
        {
            Storage.SetInt(key: "states.ad", value: (int)state);
            Storage.Save();
        }

        // PUBLIC

        /// <summary>
        /// Each type goes to its own show; promotion, banner and interstitial only while ads are
        /// enabled, as Fetch does.
        /// </summary>
        public static void Show(Type type, Action<bool> action = null, Action<bool> proccess = null)
        {
            switch (type)
            {
                case Type.MEDIATIONS: { Ad.ShowMediations(); break; }
                case Type.PROMOTION: { if (state == State.ENABLE) Ad.ShowPromotion(action); break; }
                // SQUARE goes to the coordinate overload with x and y of 0.
                case Type.SQUARE: { Show(type, 0, 0); break; }
                case Type.BANNER: { if (state == State.ENABLE) Ad.ShowBanner(action); break; }
                case Type.INTERSTITIAL: { if (state == State.ENABLE) Ad.ShowInterstitial(action, proccess); break; }
                // Rewarded ads are not gated by state, so they still show while ads are disabled.
                case Type.INCENTIVIZED: { Ad.ShowIncentivized(action, proccess); break; }
                case Type.VIDEO:
                    {
                        // VIDEO calls the SDK directly instead of ShowVideo and is not gated by
                        // state. Success stamps the rewarded time before reporting true.
                        SDK.GetInstence().ShowADVideo(() => { counters.lastRewardedVideoTime = Time.unscaledTime; action?.Invoke(true); }, () => { action?.Invoke(false); });
                        break;
                    }
            }
        }
        /// <summary>
        /// Only SQUARE does anything, and only while ads are enabled; every other type is ignored.
        /// </summary>
        public static void Show(Type type, double x, double y)
        {
            switch (type)
            {
                case Type.SQUARE:
                    {
                        if (state == State.ENABLE)
                        {
                            ShowSquare(x, y);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Not gated by state, so Disable can still hide the banner.
        /// </summary>
        public static void Hide(Type type)
        {
            switch (type)
            {
                case Type.MEDIATIONS: { Ad.HideMediations(); break; }
                case Type.PROMOTION: { Ad.HidePromotion(); break; }
                case Type.SQUARE: { Ad.HideSquare(); break; }
                case Type.BANNER: { Ad.HideBanner(); break; }
                case Type.INTERSTITIAL: { Ad.HideInterstitial(); break; }
                case Type.INCENTIVIZED: { Ad.HideIncentivized(); break; }
                case Type.VIDEO: { Ad.HideVideo(); break; }
            }
        }

        /// <summary>
        /// Every type except INCENTIVIZED needs ads enabled. MEDIATIONS and NONE match no case and
        /// fetch nothing.
        /// </summary>
        public static void Fetch(Type type)
        {
            switch (type)
            {
                case Type.PROMOTION:
                    {
                        if (state == State.ENABLE)
                        {
                            Ad.FetchPromotion();
                        }
                        break;
                    }
                case Type.SQUARE:
                    {
                        if (state == State.ENABLE)
                        {
                            Ad.FetchSquare();
                        }
                        break;
                    }
                case Type.BANNER:
                    {
                        if (state == State.ENABLE)
                        {
                            Ad.FetchBanner();
                        }
                        break;
                    }
                case Type.INTERSTITIAL:
                    {
                        if (state == State.ENABLE)
                        {
                            Ad.FetchInterstitial();
                        }
                        break;
                    }
                case Type.INCENTIVIZED: { Ad.FetchIncentivized(); break; }
                case Type.VIDEO:
                    {
                        if (state == State.ENABLE)
                        {
                            Ad.FetchVideo();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// MEDIATIONS is always available; every other listed type asks its own check, and anything
        /// else returns false.
        /// </summary>
        public static bool Available(Type type)
        {
            switch (type)
            {
                case Type.MEDIATIONS: { return true; }
                case Type.PROMOTION: { return Ad.IsPromotionAvailable(); }
                case Type.SQUARE: { return Ad.IsSquareAvailable(); }
                case Type.BANNER: { return Ad.IsBannerAvailable(); }
                case Type.INTERSTITIAL: { return Ad.IsInterstitialAvailable(); }
                case Type.INCENTIVIZED: { return Ad.IsIncentivizedAvailable(); }
                case Type.VIDEO: { return Ad.IsVideoAvailable(); }
            }
            return false;
        }

        /// <summary>
        /// For SQUARE, reports whether the square count is 0, which it is at start and right after
        /// OnFinish shows a square. BANNER calls DisplayBanner and still returns false, and every
        /// other type returns false.
        /// </summary>
        public static bool Display(Type type)
        {
            switch (type)
            {
                case Type.MEDIATIONS: { return false; }
                case Type.PROMOTION: { return false; }
                case Type.SQUARE:
                    {
                        return counters.square == 0;
                    }
                case Type.BANNER:
                    {
                        DisplayBanner();
                        return false;
                    }
                case Type.INTERSTITIAL: { return false; }
                case Type.INCENTIVIZED: { return false; }
                case Type.VIDEO: { return false; }
            }
            return false;
        }

        // PRIVATE

        static void ShowMediations()
        {
        }

        /// <summary>
        /// Stores the callback for OnPromotionSuccess or OnPromotionError. A new show replaces any
        /// callback still waiting, and the replaced one is never invoked.
        /// </summary>
        static void ShowPromotion(Action<bool> action)
        {
            actions.promotion = action;

            var publisher = QuaroRio.Settings.GetPublisher();

        }

        /// <summary>
        /// Acts only when square display is DISPLAY, which also covers direct Show calls that skip
        /// OnFinish's check.
        /// </summary>
        static void ShowSquare(double x = 0, double y = 0)
        {
            DisplaySettings square = QuaroRio.Settings.GetSquareDisplay();

            if (square == DisplaySettings.DISPLAY)
            {
                var publisher = QuaroRio.Settings.GetPublisher();


            }

        }

        static void ShowBanner(Action<bool> action)
        {
            // This increment is what stops the hooks from showing the banner again. The callback
            // replaces any still pending.
            counters.banner++;
            actions.banner = action;

            var vendor = QuaroRio.Settings.GetVendor();


        }

        /// <summary>
        /// Stores both callbacks and records the entry event. On IRON with FETCH_DYNAMIC, it
        /// signals progress true. If no ad is ready, it records a retry, fetches, and repeats the
        /// availability check. It then arms a timeout that reports an error unless
        /// OnInterstitialSuccess stops it first.
        /// </summary>
        static void ShowInterstitial(Action<bool> action, Action<bool> proccess)
        {
            actions.interstitial = action;
            Ad.proccess.interstitial = proccess;

            Tracker.AdsEvents.Send(adsEvent: AdsEvent.fullads_enter);

            if (QuaroRio.Settings.GetVendor() == QuaroRio.Settings.Vendor.IRON)
            {
                FetchSettings fetch = QuaroRio.Settings.GetInterstitialFetch();

                if (fetch == FetchSettings.FETCH_DYNAMIC)
                {
                    if (Ad.proccess.interstitial != null)
                    {
                        Ad.proccess.interstitial(true);
                    }
                }
            }

            if (QuaroRio.Settings.GetVendor() == QuaroRio.Settings.Vendor.IRON)
            {
                FetchSettings fetch = QuaroRio.Settings.GetInterstitialFetch();

                switch (fetch)
                {
                    case FetchSettings.FETCH_STATIC:
                        {
                            Ad.Available(Type.INTERSTITIAL);
                            break;
                        }
                    case FetchSettings.FETCH_DYNAMIC:
                        {
                            if (Ad.Available(Type.INTERSTITIAL) == false)
                            {
                                Tracker.AdsEvents.Send(adsEvent: AdsEvent.fullads_retry);

                                Ad.Fetch(Type.INTERSTITIAL);

                                // The retry count and the timeout come from remote parameters;
                                // their defaults of 9 and 10 apply when the Firebase.Parameters
                                // lookup throws.
                                Pause.Repeat(
                                    times: Firebase.Parameters.GetInt(key: "fs_retry_count", defaultValue: 9),
                                    identifier: "telretor.ad.interstitial",
                                    callback: () =>
                                    {
                                        Ad.Available(Type.INTERSTITIAL);
                                    }
                                );
                            }

                            // Armed whether or not an ad was ready, so a dynamic show that never
                            // completes ends in OnInterstitialError after the delay.
                            Pause.Delay(
                                time: Firebase.Parameters.GetFloat(key: "fs_time_delay", defaultValue: 10),
                                identifier: "telretor.ad.interstitial2",
                                callback: () =>
                                {
                                    Ad.OnInterstitialError();
                                }
                            );

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as ShowInterstitial, using the rewarded fetch mode, the rw_ remote
        /// keys, the videoads events and the incentivized timer names. It runs even while ads are
        /// disabled, since Show and Fetch do not gate INCENTIVIZED.
        /// </summary>
        static void ShowIncentivized(Action<bool> action, Action<bool> proccess)
        {
            actions.incentivized = action;
            Ad.proccess.incentivized = proccess;

            Tracker.AdsEvents.Send(adsEvent: AdsEvent.videoads_enter);

            if (QuaroRio.Settings.GetVendor() == QuaroRio.Settings.Vendor.IRON)
            {
                FetchSettings fetch = QuaroRio.Settings.GetIncentivizedFetch();

                if (fetch == FetchSettings.FETCH_DYNAMIC)
                {
                    if (Ad.proccess.incentivized != null)
                    {
                        Ad.proccess.incentivized(true);
                    }
                }
            }

            if (QuaroRio.Settings.GetVendor() == QuaroRio.Settings.Vendor.IRON)
            {
                FetchSettings fetch = QuaroRio.Settings.GetIncentivizedFetch();

                switch (fetch)
                {
                    case FetchSettings.FETCH_STATIC:
                        {
                            Ad.Available(Type.INCENTIVIZED);
                            break;
                        }
                    case FetchSettings.FETCH_DYNAMIC:
                        {
                            if (Ad.Available(Type.INCENTIVIZED) == false)
                            {
                                Tracker.AdsEvents.Send(adsEvent: AdsEvent.videoads_retry);

                                Ad.Fetch(Type.INCENTIVIZED);

                                Pause.Repeat(
                                    times: Firebase.Parameters.GetInt(key: "rw_retry_count", defaultValue: 9),
                                    identifier: "telretor.ad.incentivized",
                                    callback: () =>
                                    {
                                        Ad.Available(Type.INCENTIVIZED);
                                    }
                                );
                            }

                            // Ends in OnIncentivizedError unless OnIncentivizedSuccess stops the
                            // timer first.
                            Pause.Delay(
                                time: Firebase.Parameters.GetFloat(key: "rw_time_delay", defaultValue: 10),
                                identifier: "telretor.ad.incentivized2",
                                callback: () =>
                                {
                                    Ad.OnIncentivizedError();
                                }
                            );

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// VIDEO shows go through the SDK call in Show, not through this method.
        /// </summary>
        static void ShowVideo(Action<bool> action, Action<bool> proccess)
        {
        }

        static void HideMediations()
        {
        }

        static void HidePromotion()
        {
            var publisher = QuaroRio.Settings.GetPublisher();


        }

        static void HideSquare()
        {
            var publisher = QuaroRio.Settings.GetPublisher();


        }

        static void HideBanner()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }

        static void HideInterstitial()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }

        static void HideIncentivized()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }

        static void HideVideo()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }

        static void FetchPromotion()
        {
            var publisher = QuaroRio.Settings.GetPublisher();


        }

        static void FetchSquare()
        {
            var publisher = QuaroRio.Settings.GetPublisher();


        }

        static void FetchBanner()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }

        /// <summary>
        /// Records a load event only on the IRON vendor. It is reached through Fetch, so the event
        /// is recorded only while ads are enabled.
        /// </summary>
        static void FetchInterstitial()
        {
            var vendor = QuaroRio.Settings.GetVendor();


            if (vendor == QuaroRio.Settings.Vendor.IRON)
            {
                Tracker.AdsEvents.Send(adsEvent: AdsEvent.fullads_load);
            }
        }

        static void FetchIncentivized()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }

        static void FetchVideo()
        {
        }

        static bool IsPromotionAvailable()
        {
            return false;
        }

        static bool IsSquareAvailable()
        {
            return false;
        }

        static bool IsBannerAvailable()
        {
            return false;
        }

        static bool IsInterstitialAvailable()
        {
            var vendor = QuaroRio.Settings.GetVendor();



            return false;
        }

        static bool IsIncentivizedAvailable()
        {
            DisplaySettings incentivized = QuaroRio.Settings.GetIncentivizedDisplay();

            if (incentivized == DisplaySettings.DISPLAY)
            {
                var vendor = QuaroRio.Settings.GetVendor();


            }

            return false;
        }

        static bool IsVideoAvailable()
        {
            return false;
        }

        static void DisplayBanner()
        {
            var vendor = QuaroRio.Settings.GetVendor();


        }
    }
}
