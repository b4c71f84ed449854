/*
 * Checks ControllerStore against the catalogue of a Play session. It covers the item counts by
 * type, flag and category, and the current pick per type and how it persists across Restart. It
 * also drives a store flow in which a song chosen in the unlock popup gets loaded after the store
 * closes.
 */
using System.Linq;
using QuaroRio.Application.Misc;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>ControllerStore and Item: the catalogue's counts, the current and random picks and
    /// the item states with their saving.</summary>
    public class StoreTests
    {
        [Fact]
        public void Counts_FollowTheCatalogueAndTheStates()
        {
            using var p = new Play();
            var store = p.C.controllers.store;
            var songs = p.C.controllers.songs.levels.Count;
            // The total is every song plus 3 skins, since balls count 0.
            Assert.Equal(songs + 3, store.GetItemsCount());
            Assert.Equal((songs, 3, 0), (store.GetItemsCount(Item.Type.SONG), store.GetItemsCount(Item.Type.SKIN), store.GetItemsCount(Item.Type.BALL)));
            // Of the three skins, 1 matches the true flag and 2 match false.
            Assert.Equal((1, 2), (store.GetItemsCount(Item.Type.SKIN, true), store.GetItemsCount(Item.Type.SKIN, false)));
            Assert.Equal(2, store.GetItemsCount(Item.Type.SKIN, Item.Category.STAGE, false));
            Assert.Equal(0, store.GetCurrencyItemsCount(Item.Type.NONE));

            var unlocked = store.GetItemsCount(Item.Type.SONG, true);
            // Moving song 4 to NORMAL raises the true count by one, so NORMAL counts under true
            // and song 4 started outside it.
            store.GetItemByIndex(Item.Type.SONG, 4).ChangeState(p.C, Item.State.NORMAL);
            Assert.Equal(unlocked + 1, store.GetItemsCount(Item.Type.SONG, true));
        }

        [Fact]
        public void Select_DeselectsTheOthersOfItsTypeAndIsKeptAcrossLaunches()
        {
            using var p = new Play();
            var store = p.C.controllers.store;
            // Skin indices start at 2002 while song indices start at 0.
            Assert.Equal((2002, 0), (store.GetCurrentIndex(Item.Type.SKIN), store.GetCurrentIndex(Item.Type.SONG)));
            // Selecting skin 2003 demotes 2002 to NORMAL, yet song 0 stays SELECTED, so selection
            // only clears items of the same type.
            store.GetItemByIndex(Item.Type.SKIN, 2003).ChangeState(p.C, Item.State.SELECTED);
            Assert.Equal(2003, store.GetCurrentIndex(Item.Type.SKIN));
            Assert.Equal(Item.State.NORMAL, store.GetItemByIndex(Item.Type.SKIN, 2002).state);
            Assert.Equal(Item.State.SELECTED, store.GetItemByIndex(Item.Type.SONG, 0).state);

            p.Restart();
            // The store is read again from p.C after Restart instead of reusing the earlier
            // reference.
            store = p.C.controllers.store;
            Assert.Equal(2003, store.GetCurrentIndex(Item.Type.SKIN));
            Assert.Equal(Item.State.NORMAL, store.GetItemByIndex(Item.Type.SKIN, 2002).state);
            // The environment reports skin 1 for store item 2003, which is one past the starting
            // 2002.
            Assert.Equal(1, p.C.environment.GetSkinIndex());
        }

        [Fact]
        public void SongSelectedInTheUnlockPopup_IsLoadedWhenTheStoreCloses()
        {
            using var p = new Play();
            p.OpenStore();
            // "Red Bounce" after its two videos: the unlock popup's OK selects it.
            var tile = p.Song("Red Bounce") + "/tile1";
            p.Click(tile);
            p.Click(tile);
            p.Wait(2);
            p.Click("unlock.item.close");
            p.Wait(1);
            Assert.Equal(Item.State.SELECTED, p.C.controllers.store.GetItemByIndex(Item.Type.SONG, 4).state);
            p.Click("store.close");
            var loading = false;
            // This polls 60 times at 0.05 s, about 3 s in all. The OR keeps a true result even if
            // the process popup appears and closes between checks.
            for (var i = 0; i < 60; i++)
            {
                p.Wait(0.05f);
                loading |= p.C.popups.process.states.create;
            }
            Assert.True(loading, "the new song is loaded");
            Assert.Equal(4, p.C.environment.index.song);
        }
    }
}
