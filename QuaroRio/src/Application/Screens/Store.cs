/*
 * Implements the store screen with three tabs, each a recycling list of item rows. OnContent
 * builds one DataItem per tab from the store controller's typed item groups. Tabs 0 and 1 pack
 * four items per row, tab 2 puts one item per row, and a separator row goes before each group
 * after the first. OnGetItemByIndex turns those RowItems into row or separator views for the list
 * of the tab held in tabIndex, so tabIndex must name that tab whenever the list asks for items.
 * The selected tab is saved on hide and restored on show. Closing compares the song index with the
 * one captured at creation to decide whether a song download must run before the game restarts.
 */
using System.Collections.Generic;
using UnityEngine;
using QuaroRio.Entities;
using QuaroRio.Application.Misc;
using QuaroRio.Platform;
using QuaroRio.Utilities;
using DG.Tweening;
using System;
using Ad = QuaroRio.Platform.Ad;

namespace QuaroRio.Application.Screens
{
    /// <summary>
    /// One entry in a tab's list: either up to four items of a category or a separator; separators
    /// set type SEPARATOR and a category, while item rows leave type unset.
    /// </summary>
    public class RowItem
    {
        public RowItemType type;
        public Item.Category catagory;
        public List<Item> items = new List<Item>();
    }

    public class Store : Screen
    {
        /***********************************************************************************
        ** 
        ** Store references
        ** 
        ***********************************************************************************/
        [Header("Store references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Store references")]
        public Node decoration1;
        public Node decoration2;
        public Node background;
        public Node foreground;

        public Tab[] tabs;

        /***********************************************************************************
        ** 
        ** Structures
        ** 
        ***********************************************************************************/
        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        /***********************************************************************************
        ** 
        ** Structures
        ** 
        ***********************************************************************************/
        [System.Serializable]
        public struct Texts
        {
            public QuaroRio.Entities.Texts title;
        }

        /***********************************************************************************
        ** 
        ** Structures
        ** 
        ***********************************************************************************/
        [Serializable]
        public struct Tab
        {
            public Button button;
            public Node section;
            public LoopListView2 listview;
        }

        /***********************************************************************************
        ** 
        ** Store values
        ** 
        ***********************************************************************************/
        public int tabIndex;
        /// <summary>
        /// One row list per tab, indexed 0 to 2 in the same order as the tab arrays and as the
        /// ball, skin and song indexes used in GetSelectIndex.
        /// </summary>
        private DataItem[] dataItem = new DataItem[3];

        /***********************************************************************************
        ** 
        ** Store values
        ** 
        ***********************************************************************************/
        private const int mItemCountPerRow = 4;
        /// <summary>
        /// Song index captured when the screen is created; OnClose compares it with the current one
        /// to decide whether to download a song first.
        /// </summary>
        private int songIndexOld;

        /***********************************************************************************
        ** 
        ** Store internal functions
        ** 
        ***********************************************************************************/
        protected override void OnCreate()
        {
            base.OnCreate();

            // Must be read before the player can pick another song, otherwise OnClose would miss
            // the change.
            songIndexOld = controller.environment.index.song;

            OnUpdateData();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /***********************************************************************************
        ** 
        ** Screen functions
        ** 
        ***********************************************************************************/
        public override void OnShow()
        {
            base.OnShow();

            Storage.SetBool("update.store.1.1", true);
        }

        public override void OnHide()
        {
            base.OnHide();

            // Persists the open tab so that the next CustomShow reopens it.
            Storage.SetInt("tab.index", tabIndex);
        }

        public override bool CustomShow()
        {
            Create();

            //-------------------------------------------------------------
            tabIndex = Storage.GetInt("tab.index");
            //-------------------------------------------------------------
            if (Storage.HasKey("tab.index") == false)
            {
                tabIndex = 2;
            }
            //-------------------------------------------------------------
            OnSelectTab(tabIndex);
            //-------------------------------------------------------------

            background.Create();
            background.SetFade(0.0f);
            // OnShow, which also sets the store flag in storage, runs only after the background
            // has faded in over 0.2 s.
            background.Sequence(
                background.Fade(0.2, 1.0f),
                background.Finish(() =>
                {
                    OnShow();
                })
            );

            //-------------------------------------------------------------

            decoration1.Create();
            decoration1.SetPosition(0.0f, 500.0f);
            decoration1.Sequence(
                decoration1.Move(0.6, 0.0f, 350.0f, 0.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            //-------------------------------------------------------------

            decoration2.Create();
            decoration2.SetPosition(0.0f, -230.0f);
            decoration2.Sequence(
                decoration2.Move(0.6, 0.0f, 0.0f, 0.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            //-------------------------------------------------------------

            texts.title.Create();
            texts.title.SetPosition(0.0f, 90.0f);
            texts.title.Sequence(
                texts.title.MoveBy(0.6, 0.0f, -245.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            //-------------------------------------------------------------

            buttons.close.Create();
            buttons.close.SetPosition(110.0f, 90.0f);
            buttons.close.Sequence(
                buttons.close.MoveBy(0.6, 0.0f, -245.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                buttons.close.Finish(() =>
                {
                    // The close button becomes tappable only once its 0.6 s slide from y 90 by
                    // -245 to about -155 has finished.
                    buttons.close.SetInteractions(true);
                })
            );

            //-------------------------------------------------------------
            return true;
        }

        public override bool CustomHide()
        {
            // Hiding only fades the background over 0.1 s; Destroy and OnHide, which saves the
            // tab, follow in its finish callback.
            background.Sequence(
                background.Fade(0.1, 0.0f),
                background.Finish(() =>
                {
                    //-------------------------------------------------------------------
                    Destroy();
                    OnHide();
                })
            );

            return true;
        }

        /// <summary>
        /// Refreshes every currently visible row and separator in the open tab's list, skipping
        /// null slots; an item may carry either component, and each one found is updated.
        /// </summary>
        public virtual void OnUpdateData(bool action = false)
        {
            /*-----------------------------------------------------------------------------
            *
            * NOTE: This section updates all the selections and stuff.
            *
            ------------------------------------------------------------------------------*/
            int count = tabs[tabIndex].listview.ShownItemCount;
            for (int i = 0; i < count; ++i)
            {
                LoopListViewItem2 item = tabs[tabIndex].listview.GetShownItemByIndex(i);
                if (item == null)
                {
                    continue;
                }
                
                DisplayStoreRow row = item.GetComponent<DisplayStoreRow>();
                if (row)
                {
                    row.OnUpdateData();
                }
                
                DisplayStoreSeparator separator = item.GetComponent<DisplayStoreSeparator>();
                if (separator)
                {
                    separator.OnUpdateData();
                }
            }
        }

        /// <summary>
        /// Returns the list row that contains the equipped item for the tab, or 0 if none matches;
        /// tabId must be 0, 1 or 2 because it indexes both dataItem and the three-entry array. For
        /// example, with four items per row, an equipped ball in the second row returns 1.
        /// Separator rows have no items, so the inner loop skips them.
        /// </summary>
        public int GetSelectIndex(int tabId)
        {
            int[] selectedIndex =
            {
                controller.environment.index.ball,
                controller.environment.index.skin,
                controller.environment.index.song
            };
            //-------------------------------------------------------------            
            for (int i = 0; i < dataItem[tabId].items.Count; ++i)
            {
                foreach (var item in dataItem[tabId].items[i].items)
                {
                    if (item.index == selectedIndex[tabId])
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Same search as GetSelectIndex, but returns the matching item itself, or null when
        /// nothing matches.
        /// </summary>
        public Item GetSelectItem(int tabId)
        {
            int[] selectedIndex =
            {
                controller.environment.index.ball,
                controller.environment.index.skin,
                controller.environment.index.song
            };
            //-------------------------------------------------------------            
            for (int i = 0; i < dataItem[tabId].items.Count; ++i)
            {
                foreach (var item in dataItem[tabId].items[i].items)
                {
                    if (item.index == selectedIndex[tabId])
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For each tab, walks its item groups in order, with type counting from 1. Every group
        /// after the first is preceded by a separator whose category is the group's number cast to
        /// Item.Category. For tabs 0 and 1, rowIndex restarts at each group, so a group always
        /// begins a new row: groups of 6 and 3 give rows of 4 and 2, a separator, then a row of 3.
        /// Tab 2 adds one row per item. A null group still adds its separator when it is not the
        /// first group.
        /// </summary>
        public virtual void OnContent()
        {
            for (int i = 0; i < 3; ++i)
            {
                dataItem[i] = new DataItem();
                //-------------------------------------------------------------
                Item[][] types = controller.controllers.store.GetTypes()[i];
                //-------------------------------------------------------------
                int type = 1;
                //-------------------------------------------------------------
                foreach (Item[] typeArray in types)
                {
                    RowItem rowItem = null;

                    if (type > 1)
                    {
                        rowItem = new RowItem() { type = RowItemType.SEPARATOR, catagory = (Item.Category)type };
                        dataItem[i].items.Add(rowItem);
                    }

                    int rowIndex = 0;
                    if (typeArray != null)
                    {
                        foreach (Item item in typeArray)
                        {
                            if (i != 2)
                            {
                                if (rowIndex % mItemCountPerRow == 0)
                                {
                                    rowItem = new RowItem();
                                    dataItem[i].items.Add(rowItem);
                                }

                                rowItem.items.Add(item);
                                rowIndex++;
                            }
                            else
                            {
                                rowItem = new RowItem();
                                rowItem.items.Add(item);
                                dataItem[i].items.Add(rowItem);
                            }
                        }
                    }
                    type++;
                }

                // OnGetItemByIndex reads dataItem[tabIndex], so tabIndex is pointed at the tab
                // being initialised before its list receives that callback; after the loop it is
                // left at 2 until a tab is selected.
                tabIndex = i;
                tabs[i].listview.InitListView(dataItem[i].items.Count, OnGetItemByIndex);
            }
        }

        /// <summary>
        /// Indexes outside the current tab's rows return null. Item rows use the row prefab and
        /// fill the first slots of row.mItem, up to four, after Clear. Other rows use the separator
        /// prefab with the row's category and an item type equal to tabIndex plus 1.
        /// </summary>
        LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
        {
            if (index < 0 || index >= dataItem[tabIndex].items.Count)
            {
                return null;
            }
            RowItem rowData = dataItem[tabIndex].items[index];
            LoopListViewItem2 item = null;
            if (rowData.type == RowItemType.NONE)
            {
                item = listView.NewListViewItem("reference.store.row");
                var row = item.GetComponent<DisplayStoreRow>();
                row.Create();
                row.Clear();
                for (int i = 0; i < rowData.items.Count; ++i)
                {
                    var unit = row.mItem[i];
                    unit.Create();
                    unit.SetItem(rowData.items[i]);
                }
            }
            else
            {
                item = listView.NewListViewItem("reference.store.separator");
                var row = item.GetComponent<DisplayStoreSeparator>();
                row.Create();
                row.SetCategory(rowData.catagory);
                row.SetType((Item.Type)tabIndex + 1);
            }
            return item;
        }

        private void SetButtonColor(Node node, bool select)
        {
            if (select)
            {
                // Channel values are given on a 0-255 scale and divided by 255 to fit the 0-1
                // range SetColor receives; the first colour marks the selected tab and the second
                // the others.
                node.SetColor(227.0 / 255.0, 81.0 / 255.0, 145.0 / 255.0, 1.0f);
            }
            else
            {
                node.SetColor(124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0, 1.0f);
            }
        }

        /// <summary>
        /// The chosen tab's button is disabled and highlighted and its section created, while every
        /// other section is destroyed. Its list then snaps to the row holding the equipped item
        /// before the visible rows are refreshed.
        /// </summary>
        public void OnSelectTab(int index)
        {
            tabIndex = index;
            //-------------------------------------------------------------
            for (int i = 0; i < tabs.Length; ++i)
            {
                if (i != tabIndex)
                {
                    tabs[i].button.SetInteractions(true);
                    SetButtonColor(tabs[i].button, false);
                    tabs[i].section.Destroy();
                }
                else
                {
                    tabs[i].button.SetInteractions(false);
                    SetButtonColor(tabs[i].button, true);
                    tabs[i].section.Create();
                }
            }
            //-------------------------------------------------------------
            tabs[tabIndex].listview.SetSnapTargetItemIndex(GetSelectIndex(tabIndex));
            //-------------------------------------------------------------
            OnUpdateData(true);
        }

        public virtual void OnClose()
        {
            Hide(() =>
            {
                // After the hide, the character is destroyed and nextLevel cleared, so the game
                // restarts at the current level rather than advancing.
                controller.character.Destroy();

                controller.counter.nextLevel = false;

                if (songIndexOld != controller.environment.index.song)
                {
                    // When the song changed while in the store, the game restarts only after the
                    // download callback. State is set to NONE first there, which the
                    // unchanged-song path does not do.
                    controller.controllers.songs.DownloadSong(
                        () =>
                        {
                            controller.state = Controller.State.NONE;
                            controller.ChangeState(Controller.State.GAME);
                        }
                    );
                }
                else
                {
                    controller.ChangeState(Controller.State.GAME);
                }
            });
        }

        public virtual void OnVideo()
        {
            // A completed video opens the currency promotion popup with 50. The second callback
            // shows the process popup while it receives true and hides it on false.
            Ad.Show(Ad.Type.VIDEO,
                (bool state) =>
                {
                    if (state)
                    {
                        controller.popups.currency.promotion.Show(50);
                    }

                    return;
                },
                (bool state) =>
                {
                    if (state)
                    {
                        controller.popups.process.Show();
                    }
                    else
                    {
                        controller.popups.process.Hide();
                    }
                }
            );
        }
    }
}
