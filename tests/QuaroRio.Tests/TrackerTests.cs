/*
 * Checks TrackCounter and Tracker in a Play session. Counters are stored under "tr." plus the type
 * name and survive Restart. Events are verified through the lines they write to the log.
 */
using QuaroRio.Platform;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Tracker and TrackCounter: the keys events and counts are kept under.</summary>
    public class TrackerTests
    {
        [Fact]
        public void Counter_EachTypeCountsUnderItsOwnStoredKey()
        {
            using var p = new Play();
            TrackCounter.OnCounter(CountType.SKIN);
            // Each OnCounter call adds one and returns the new value, so the second call gives 2.
            Assert.Equal(2, TrackCounter.OnCounter(CountType.SKIN));
            TrackCounter.UpdateCounter(CountType.SONG_COUNT, 5);
            // A type that was never counted reads 0.
            Assert.Equal((2, 5, 0), (p.Stored("tr.SKIN"), p.Stored("tr.SONG_COUNT"), TrackCounter.GetCounter(CountType.LEVEL_MISS)));
            p.Restart();
            Assert.Equal(2, TrackCounter.GetCounter(CountType.SKIN));
        }

        [Fact]
        public void Events_CarryTheirValuesUnderTheirKeys()
        {
            using var p = new Play();
            // The progress is set before any events are sent, and the ad event later reports a
            // progress value in its log line.
            p.C.counter.OnProgress(5);
            Tracker.Events.Send("my_event", "7");
            Tracker.LevelEvents.Send(4);
            Tracker.AdsEvents.Send(AdsEvent.fullads_enter, "coins");
            // A plain event logs its value under its own name as the key.
            Assert.Contains("Analytics: my_event {my_event=7}", p.Log);
            Assert.Contains("Analytics: level_up {value=4}", p.Log);
            // The ad event logs the reward it was given plus a progress entry.
            Assert.Contains("Analytics: fullads_enter {reward=coins, progress=62}", p.Log);
        }
    }
}
