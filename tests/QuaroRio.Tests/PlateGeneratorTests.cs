/*
 * Covers the plate generator: the plate count per level from the built-in map, remote level_map
 * and level_boost values applied by generator.Reset, and the order of segment kinds in a level as
 * its plates are built while playing.
 */
using System.Collections.Generic;
using System.Linq;
using QuaroRio.Application;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Generators.Plate: the level map and the segments a level's plates come from.</summary>
    public class PlateGeneratorTests
    {
        [Theory]
        [InlineData(10, 20)]
        [InlineData(70, 59)]
        public void LevelMap_GivesEachLevelItsPlateCount(int level, int plates)
        {
            using var p = new Play(("values.level", level));
            // The generator's plate count and the level progress max must agree.
            Assert.Equal(plates, p.C.generator.components.plate.numberPlate);
            Assert.Equal(plates, p.C.counter.values.levelProgress.max);
        }

        [Theory]
        [InlineData("2,2|1,1|0,0|0,0", 0, 3)]
        [InlineData("2,2|1,1|0,0|0,0", 5, 16)]
        [InlineData("2,2|1,1|0,0", 0, 8)]
        public void LevelMap_FromRemoteConfigOverwritesOnlyTheLevelsItHolds(string map, int level, int plates)
        {
            using var p = new Play();
            Platform.Firebase.Parameters.Default("level_map", map);
            // Setting the level and calling Reset makes the generator rebuild with the remote
            // value just set.
            p.C.counter.values.level = level;
            p.C.generator.Reset();
            Assert.Equal(plates, p.C.generator.components.plate.numberPlate);
        }

        [Fact]
        public void LevelBoost_FromRemoteConfigLeavesTheLevelsPastItsEndWithoutBoost()
        {
            using var p = new Play(("values.level", 5));
            // A boost list with one entry, so level 5 lies past its end.
            Platform.Firebase.Parameters.Default("level_boost", "0|20");
            p.C.generator.Reset();
            p.Wait(1);
            // No exception may be logged while the level is built without a boost.
            Assert.DoesNotMatch(@"\S+Exception", p.Log);
            // A plate still lies below the ball.
            Assert.NotNull(p.NextPlate());
        }

        [Fact]
        public void Segments_BeginEasyMidThenTheFinishPlate()
        {
            // Level 3: 5 begin, 3 easy and 2 mid plates.
            using var p = new Play(("values.level", 2));
            // Sorted by plate index; TryAdd keeps the first name seen for each index while plates
            // keep being built.
            var made = new SortedDictionary<int, string>();
            Assert.True(p.Steer(() => '.', () =>
            {
                foreach (var plate in p.C.environment.parent.GetComponentsInChildren<Application.Entities.Plate>())
                {
                    made.TryAdd(plate.index, plate.name);
                }
                // Saved level 2 becomes 3 once the finish plate is passed.
                return p.C.counter.values.level == 3;
            }));
            // Indexes 0..10 cover the ten plates and the finish; the kind is the second
            // dot-separated part of each plate's name.
            var kinds = made.Where(m => m.Key <= 10).Select(m => m.Value.Split('.')[1]);
            Assert.Equal("begin begin begin begin begin easy easy easy mid mid finish", string.Join(" ", kinds));
            Assert.StartsWith("plate.begin.1", made[0]);
            Assert.StartsWith("plate.mid.0", made[9]);
        }
    }
}
