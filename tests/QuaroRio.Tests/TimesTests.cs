using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Times: the elapsed checks of the timers and the parts of a countdown.</summary>
    public class TimesTests
    {
        [Theory]
        [InlineData(23, 24, false)]
        [InlineData(25, 24, true)]
        public void HoursElapsedSince_TheStoredMoment(int hoursAgo, int hours, bool elapsed)
        {
            using var p = new Play();
            Storage.SetInt("t", Times.Now() - hoursAgo * 3600);
            Assert.Equal(elapsed, Times.HoursElapsedSince("t", hours));
        }

        /// <summary>The countdown parts of a deadline so many seconds ahead, read within one second.</summary>
        private static (int, int, int) Parts(int left)
        {
            int now;
            (int, int, int) parts;
            do
            {
                now = Times.Now();
                parts = (Times.HoursLeft(now + left), Times.MinutesLeft(now + left), Times.SecondsLeft(now + left));
            }
            while (now != Times.Now());
            return parts;
        }

        // A passed deadline gives negative seconds: the present's timer turns ready on that.
        [Fact]
        public void Countdown_SplitsTheTimeLeftIntoHoursMinutesSeconds()
        {
            var (h, m, s) = Parts(3725);
            Assert.Equal("01:02:05", Times.Decorate(h) + ":" + Times.Decorate(m) + ":" + Times.Decorate(s));
            Assert.Equal((0, 0, -10), Parts(-10));
        }
    }
}
