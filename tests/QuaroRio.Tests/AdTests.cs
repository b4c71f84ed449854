/*
 * Drives the Ad counters through a Play harness that each test creates with using, so it is
 * disposed at the test's end. Tests end runs with Ad.OnFinish, or call Ad.Show, Ad.OnMenu or
 * Ad.Display, then check Ad.counters and the callback answers. The shared helper Finishes records
 * the interstitial counter after each finish, so a test can compare the whole sequence. Firebase
 * defaults, settings and Ad.state are changed after the harness exists.
 */
using System.Collections.Generic;
using QuaroRio.Platform;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Ad: the counters behind the interstitial and square ads at the end of a run.</summary>
    public class AdTests
    {
        /// <summary>
        /// Ends count runs in a row, passing answers.Add as the callback, and returns the
        /// interstitial counter read after each one; under the default settings, three finishes
        /// give [1, 2, 0].
        /// </summary>
        private static List<int> Finishes(int count, List<bool> answers)
        {
            var counts = new List<int>();
            for (var i = 0; i < count; i++)
            {
                Ad.OnFinish(answers.Add);
                counts.Add(Ad.counters.interstitial);
            }
            return counts;
        }

        [Fact]
        public void Interstitial_CountRestartsEveryFrequencyGamesAndTheRunGoesOn()
        {
            using var p = new Play();
            var answers = new List<bool>();
            // The counter climbs to 2 and is reset to 0 on the third finish, then repeats; all six
            // answers are false, so no run is held for an ad.
            Assert.Equal(new[] { 1, 2, 0, 1, 2, 0 }, Finishes(6, answers));
            Assert.Equal(new bool[6], answers);
        }

        [Fact]
        public void Interstitial_WithTheTimeRuleNoneBeforeTheFirstDelayWhateverTheGames()
        {
            using var p = new Play();
            // With ab_fs_new_logic at 1 the counter climbs past 2 without resetting until 20
            // seconds have passed; the next finish then resets it to 0.
            Platform.Firebase.Parameters.Default("ab_fs_new_logic", 1);
            var answers = new List<bool>();
            Assert.Equal(new[] { 1, 2, 3, 4 }, Finishes(4, answers));
            p.Wait(20);
            Assert.Equal(new[] { 0 }, Finishes(1, answers));
        }

        [Fact]
        public void Interstitial_WithTheTimeRuleNoneRightAfterARewardedVideo()
        {
            using var p = new Play(("Interstitial.FirstAppLaunch", 1));
            Platform.Firebase.Parameters.Default("ab_fs_new_logic", 1);
            p.Wait(20);
            // After a rewarded video the next finish only climbs to 1, even past the 20-second
            // wait; 11 seconds later a finish resets it to 0.
            Ad.Show(Ad.Type.VIDEO);
            Assert.Equal(new[] { 1 }, Finishes(1, new List<bool>()));
            p.Wait(11);
            Assert.Equal(new[] { 0 }, Finishes(1, new List<bool>()));
        }

        [Fact]
        public void Interstitial_FollowsItsOwnFetchSetting()
        {
            using var p = new Play();
            Play.Find("settings").GetComponent<Settings>().ad.interstitial.fetch = Ad.FetchSettings.FETCH_DYNAMIC;
            var answers = new List<bool>();
            var waits = new List<bool>();
            // Three finishes with the fetch set to FETCH_DYNAMIC; the second callback reports
            // waiting, which the assertions below follow over time.
            for (var i = 0; i < 3; i++)
            {
                Ad.OnFinish(answers.Add, waits.Add);
            }
            // Loaded while the player waits, then given up after the delay: the run goes on.
            Assert.Equal(new[] { true }, waits);
            p.Wait(11);
            Assert.Equal(new[] { true, false }, waits);
            Assert.Equal(new bool[3], answers);
        }

        [Fact]
        public void Banner_ShownOnceFromTheMenuOnlyWhileAdsAreOnAndNoVideoInItsPlace()
        {
            using var p = new Play();
            Play.Find("settings").GetComponent<Settings>().ad.banner.display = Ad.BannerDisplaySettings.STATIC;
            var answers = new List<bool>();
            // Two menu visits count a single banner.
            Ad.OnMenu();
            Ad.OnMenu();
            Assert.Equal(1, Ad.counters.banner);
            // With ads off, neither the banner nor the promotion counts or answers, so the count
            // stays 1 and no answer arrives.
            Ad.state = Ad.State.DISABLE;
            Ad.Show(Ad.Type.BANNER, answers.Add);
            Ad.Show(Ad.Type.PROMOTION, answers.Add);
            Assert.Equal(1, Ad.counters.banner);
            Assert.Empty(answers);
        }

        [Fact]
        public void Interstitial_AdsTurnedOffNeverCountAsMet()
        {
            using var p = new Play();
            Ad.state = Ad.State.DISABLE;
            var answers = new List<bool>();
            // With ads off, the counter climbs 1 to 4 and never resets at 3 as in the first test,
            // and every answer is false.
            Assert.Equal(new[] { 1, 2, 3, 4 }, Finishes(4, answers));
            Assert.Equal(new bool[4], answers);
        }

        [Fact]
        public void Square_CountsEveryRunUntilOneCanBeShown()
        {
            using var p = new Play();
            // A square ad can be displayed before any run; after four finishes the square counter
            // is 4 and Display answers false.
            Assert.True(Ad.Display(Ad.Type.SQUARE));
            Finishes(4, new List<bool>());
            Assert.Equal(4, Ad.counters.square);
            Assert.False(Ad.Display(Ad.Type.SQUARE));
        }
    }
}
