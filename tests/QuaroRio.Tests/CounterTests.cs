/*
 * Checks the Counter of a Play harness: level progress against its maximum, the best score and its
 * notice, the stage counter with plate unlocks, and saving across p.Restart. Pairs passed to Play,
 * such as ("values.score.best", 3), set the starting state. p.Stored reads what was persisted and
 * p.Text reads what the HUD shows.
 */
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Counter: level progress, best score, stage counter and plate unlocks, saving.</summary>
    public class CounterTests
    {
        [Fact]
        public void Progress_StopsAtTheLevelsPlateCountAndThenReportsComplete()
        {
            using var p = new Play();
            var counter = p.C.counter;
            // The maximum is 8: adding 5 is not complete, a second 5 reports complete with
            // progress held at 8, and a further call with no argument still answers true.
            Assert.Equal(8, counter.values.levelProgress.max);
            Assert.False(counter.OnProgress(5));
            Assert.True(counter.OnProgress(5));
            Assert.True(counter.OnProgress());
            Assert.Equal(8, counter.values.levelProgress.progress);
            Assert.True(counter.values.levelProgress.complete);
        }

        [Fact]
        public void Score_ANewBestIsAnnouncedOncePerRunAndKept()
        {
            using var p = new Play(("values.score.best", 3));
            var counter = p.C.counter;
            // Best starts at 3: the first 2 makes no notice, the second brings the score to 4 and
            // shows NEW BEST!; after 2.5 seconds a further best in the same run shows none, and
            // current and best both end at 9.
            counter.OnScore(2);
            Assert.Null(p.Text("hud.notice"));
            counter.OnScore(2);
            Assert.Equal("NEW BEST!", p.Text("hud.notice"));
            p.Wait(2.5f);
            counter.OnScore(5);
            Assert.Null(p.Text("hud.notice"));
            Assert.Equal((9, 9), (counter.values.score.current, counter.values.score.best));
        }

        [Fact]
        public void StageCounter_WrapsAtStageCountMaxAndUnlocksTheNextPlateWrappingAtThePlateCount()
        {
            // The last of the skin's four plates was unlocked before.
            using var p = new Play(("skin0.plate.unlock", 3), ("values.plateIndex", 3));
            var counter = p.C.counter;
            // The counter goes 1, 2, then wraps to 0; that wrap moves the plate from index 3 of
            // four to 0, makes IsPlateUnlock(4) true and stores all three values as 0.
            Assert.Equal(1, counter.OnStageCounter());
            Assert.Equal(2, counter.OnStageCounter());
            Assert.False(counter.IsPlateUnlock(4));
            Assert.Equal(0, counter.OnStageCounter());
            Assert.Equal((0, 0), (counter.values.plateUnlockIndex, counter.values.plateIndex));
            Assert.True(counter.IsPlateUnlock(4));
            Assert.Equal((0, 0, 0), (p.Stored("values.stage.counter"), p.Stored("skin0.plate.unlock"), p.Stored("values.plateIndex")));
        }

        [Fact]
        public void Save_TheNextLaunchStartsFromTheSavedValues()
        {
            using var p = new Play();
            var values = p.C.counter.values;
            (values.currency, values.score.best, values.level, values.stageCounter) = (77, 12, 3, 2);
            p.C.counter.values = values;
            p.C.counter.Save();
            p.Restart();
            values = p.C.counter.values;
            Assert.Equal((77, 12, 3, 2), (values.currency, values.score.best, values.level, values.stageCounter));
            Assert.Equal(("77", "4"), (p.Text("hud.coins.text"), p.Text("hud.level.current")));
        }
    }
}
