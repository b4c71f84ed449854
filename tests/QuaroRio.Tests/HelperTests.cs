using System.Linq;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>The helpers where a job rests on their rule.</summary>
    public class HelperTests
    {
        // The wheel draws its slot with Random(0, 7) and the missions their type with Random(1, 3).
        [Fact]
        public void Random_IncludesBothEnds()
        {
            var drawn = Enumerable.Range(0, 800).Select(i => Math.Random(0, 7)).Distinct().OrderBy(i => i);
            Assert.Equal(Enumerable.Range(0, 8), drawn);
        }

        // A level without a boost is an empty entry of the level boost list.
        [Fact]
        public void TrimSplit_TrimsAndKeepsEmptyParts()
        {
            Assert.Equal(new[] { "", "0|20", "", "a" }, ", 0|20 ,, a ".TrimSplit(','));
        }
    }
}
