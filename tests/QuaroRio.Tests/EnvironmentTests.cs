/*
 * Checks the skin colour schemes of the Environment in a Play harness. The built-in schemes are
 * read first, then remote ones, taken from a Firebase parameter once use_skin_config is set and
 * ReloadIndex runs. The last test covers how GetScheme and GetSkinIndex map a plate index and a
 * skin index onto them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Environment: the colour schemes of the skins and the scheme a plate uses.</summary>
    public class EnvironmentTests
    {
        [Fact]
        public void ReloadIndex_OneSchemePerEntryAllOnPlate0WithoutTheFlag()
        {
            using var p = new Play();
            var skins = p.C.environment.skinSchemes;
            // Three skins with 30, 30 and 10 schemes, all on plate 0; colours are hex bytes over
            // 255 with alpha 1, for example 0xfc / 255 for red.
            Assert.Equal(new[] { 30, 30, 10 }, skins.Select(s => s.schemeColors.Length));
            Assert.All(skins.SelectMany(s => s.schemeColors), s => Assert.Equal("0", s.platformIndex));
            var scheme = skins[0].schemeColors[1];
            Assert.Equal(new Color(0xfc / 255f, 0x4e / 255f, 0x54 / 255f, 1), scheme.ballEmission);
            Assert.Equal(new Color(0x82 / 255f, 0xab / 255f, 0x06 / 255f, 1), scheme.effect);
            Assert.Equal(new Color(1, 0x6c / 255f, 0x20 / 255f, 1), skins[1].schemeColors[0].collision);
        }

        [Fact]
        public void ReloadIndex_WithTheFlagTakesTheRemoteSchemesAndTheirPlates()
        {
            using var p = new Play();
            Storage.SetBool("use_skin_config", true);
            // Entries are split at |, each giving background index, plate index, then two colours;
            // skin_0 yields two schemes, while skin 1's entry 5 now has plate 5 instead of 0.
            Platform.Firebase.Parameters.Default("skin_0", "3,7,000000,ffffff|1,2,ffffff,000000");
            p.C.environment.ReloadIndex();
            var skins = p.C.environment.skinSchemes;
            Assert.Equal(new[] { "3", "1" }, skins[0].schemeColors.Select(s => s.backgroundIndex));
            Assert.Equal(new[] { "7", "2" }, skins[0].schemeColors.Select(s => s.platformIndex));
            Assert.Equal("5", skins[1].schemeColors[5].platformIndex);
        }

        [Fact]
        public void Scheme_FollowsThePlateIndexWrappingAndTheSkinClamped()
        {
            using var p = new Play();
            var environment = p.C.environment;
            // Plate 33 wraps onto skin 0's 30 schemes as scheme 3.
            p.C.counter.values.plateIndex = 33;
            Assert.Equal(environment.skinSchemes[0].schemeColors[3], environment.GetScheme());
            // Skins 2004 and 2999 both give the last skin, 2, where GetScheme(13) wraps onto its
            // 10 schemes as scheme 3; skin 2001 gives 0.
            environment.index.skin = 2004;
            Assert.Equal(environment.skinSchemes[2].schemeColors[3], environment.GetScheme(13));
            environment.index.skin = 2999;
            Assert.Equal(2, environment.GetSkinIndex());
            environment.index.skin = 2001;
            Assert.Equal(0, environment.GetSkinIndex());
        }
    }
}
