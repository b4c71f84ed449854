using System.Collections.Generic;
using QuaroRio.Platform;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Ad: the counters behind the interstitial and square ads at the end of a run.</summary>
    public class AdTests
    {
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
            Assert.Equal(new[] { 1, 2, 0, 1, 2, 0 }, Finishes(6, answers));
            Assert.Equal(new bool[6], answers);
        }

        [Fact]
        public void Interstitial_WithTheTimeRuleNoneBeforeTheFirstDelayWhateverTheGames()
        {
            using var p = new Play();
            Platform.Firebase.Parameters.Default("ab_fs_new_logic", 1);
            var answers = new List<bool>();
            Assert.Equal(new[] { 1, 2, 3, 4 }, Finishes(4, answers));
            p.Wait(20);
            Assert.Equal(new[] { 0 }, Finishes(1, answers));
        }

        [Fact]
        public void Interstitial_AdsTurnedOffNeverCountAsMet()
        {
            using var p = new Play();
            Ad.state = Ad.State.DISABLE;
            var answers = new List<bool>();
            Assert.Equal(new[] { 1, 2, 3, 4 }, Finishes(4, answers));
            Assert.Equal(new bool[4], answers);
        }

        [Fact]
        public void Square_CountsEveryRunUntilOneCanBeShown()
        {
            using var p = new Play();
            Assert.True(Ad.Display(Ad.Type.SQUARE));
            Finishes(4, new List<bool>());
            Assert.Equal(4, Ad.counters.square);
            Assert.False(Ad.Display(Ad.Type.SQUARE));
        }
    }
}
