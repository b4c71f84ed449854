/*
 * Checks the Pool component inside a Play session: it builds a pool on a new GameObject, creates
 * three nodes, then destroys, re-creates and clears them. The test checks the count, the order of
 * the live nodes and whether freed nodes are reused.
 */
using System.Linq;
using QuaroRio.Player;
using UnityEngine;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>Pool: handed-out nodes stay packed at the front, freed ones are reused.</summary>
    public class PoolTests
    {
        [Fact]
        public void CreateAndDestroy_KeepTheActiveNodesPackedAndReuseFreedOnes()
        {
            using var p = new Play();
            var pool = new GameObject("test.pool").AddComponent<Pool>();
            // The field named "reference" is filled with the first skin's characterDecoration2
            // before the first Create call.
            Scene.Set(pool, "reference", p.C.elements.skinPool[0].characterDecoration2.GetReference());
            var a = pool.Create();
            var b = pool.Create();
            var c = pool.Create();
            Assert.Equal(3, pool.Count());

            a.Destroy(true);
            Assert.Equal(2, pool.Count());
            Assert.False(a.gameObject.activeSelf);
            // The nodes were created as a, b, c. After a is destroyed the live nodes read c then
            // b, so c now fills a's front slot.
            Assert.Equal(new[] { c, b }, pool.GetElements().Take(2));
            Assert.All(pool.GetElements().Take(2), n => Assert.True(n.states.create));

            b.Destroy(true);
            // The freed b comes back, and the list still holds 3 nodes, so no new node was built.
            Assert.Same(b, pool.Create());
            Assert.Equal(3, pool.GetElements().Count);

            pool.Clear();
            Assert.Equal(0, pool.Count());
            Assert.DoesNotContain(pool.GetElements(), n => n.states.create);
            // After Clear, Create hands back the node at index 0.
            Assert.Same(pool.GetElements()[0], pool.Create());
        }
    }
}
