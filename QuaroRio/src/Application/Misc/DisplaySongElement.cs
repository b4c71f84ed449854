/*
 * Fills one song list entry from an Item: it always sets the title, then shows an icon for an
 * unlocked song or an unlock hint for a locked one.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

using QuaroRio.Entities;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplaySongElement : QuaroRio.Application.Entities.Entity
    {
        public Texts title;
        public Texts levelTile;

        public Node icon;

        public void Create(Item item)
        {
            // Each call first creates the element, destroys the icon and the level tile, and
            // creates the title, so an element used again keeps nothing from the item it showed
            // before.
            Create();

            icon.Destroy();
            levelTile.Destroy();
            title.Create();

            // item.index is used as an index into the songs' levels list to get the title.
            var data = controller.controllers.songs.levels[item.index];
            title.SetData(data.title);

            // Any state other than LOCKED counts as available and shows the icon.
            if(item.state != Item.State.LOCKED)
            {
                icon.Create();
            }
            else
            {
                // A locked STAGE item shows its stage number. A locked VIDEO item shows a fixed
                // text with the video count inserted. Other categories show only the title.
                if(item.category == Item.Category.STAGE)
                {
                    levelTile.Create();
                    levelTile.SetData(item.stage);
                }
                else if (item.category == Item.Category.VIDEO)
                {
                    levelTile.Create();
                    // With a video count of 0 or less the tile is created, but no text is set on
                    // it.
                    if (item.video == 1)
                    {
                        levelTile.SetText("观看 " + item.video + " 次视频解锁");
                    }
                    else if (item.video > 1)
                    {
                        levelTile.SetText("观看 " + item.video + " 次视频解锁");
                    }
                }
            }
        }
    }
}
