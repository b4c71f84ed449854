/*
 * Builds an in-memory catalogue of store items and answers every store query by walking it. The
 * catalogue has three levels: item types (balls, skins, songs), the category arrays inside each
 * type, and the items in those arrays. LoadData must run first, because it creates the catalogue.
 * It fills songs from a JSON song list and adds three fixed skins, then resets every item and
 * reports the number of available songs. The count, lookup and random-pick methods all iterate
 * GetTypes in the same nested way, so they share the `structure` field as their only state.
 */
namespace QuaroRio.Application
{
  using System;
  using System.Collections.Generic;
  using Beebyte.Obfuscator;
  using QuaroRio.Application.Entities;
  using QuaroRio.Application.Misc;
  using QuaroRio.Platform;

  [SkipAttribute]
  public class ControllerStore : Entity
  {
    /// <summary>
    /// Serializable tree of item arrays. GetTypes always orders the groups as balls, skins, songs.
    /// Each group lists its own categories in a fixed order.
    /// </summary>
    [Serializable]
    [SkipAttribute]
    public class Structure
    {
      [Serializable]
      [SkipAttribute]
      public class Balls
      {
        /// <summary>
        /// Arrays start empty rather than null, so callers can iterate a group that has no loaded
        /// items.
        /// </summary>
        public Item[] social = new Item[0];
        public Item[] currency = new Item[0];
        public Item[] flag = new Item[0];
        public Item[] video = new Item[0];
        public Item[] mission = new Item[0];

        /// <summary>
        /// A new outer array is built on each call, but its elements are the field arrays
        /// themselves. Changes made to items found through it therefore change the stored items.
        /// </summary>
        public virtual Item[][] GetCategories()
        {
          return new Item[][]
          {
            social, currency, flag, video, mission
          };
        }
      }

      [Serializable]
      [SkipAttribute]
      public class Songs
      {
        public Item[] currency = new Item[0];

        public virtual Item[][] GetCategories()
        {
          return new Item[][]
          {
            currency
          };
        }
      }

      [Serializable]
      [SkipAttribute]
      public class Skins
      {
        public Item[] currency = new Item[0];

        public virtual Item[][] GetCategories()
        {
          return new Item[][]
          {
            currency
          };
        }
      }

      /// <summary>
      /// These fields have no initializer, so a new Structure has all three set to null. GetTypes
      /// would fail on them until they are assigned.
      /// </summary>
      public Balls balls;
      public Skins skins;
      public Songs songs;

      public virtual Item[][][] GetTypes()
      {
        return new Item[][][]
        {
          balls.GetCategories(), skins.GetCategories(), songs.GetCategories()
        };
      }
    }

    /// <summary>
    /// This stays null until LoadData runs. GetTypes returns null in that state.
    /// </summary>
    protected Structure structure;

    protected override void OnStart()
    {
      base.OnStart();
    }

    public void LoadData()
    {
      // Replaces any earlier catalogue, discarding its item states. The null checks below create
      // each group, since a fresh Structure leaves all three unset.
      structure = new Structure();
      
      if (structure.skins == null)
      {
        structure.skins = new Structure.Skins();
      }

      if (structure.songs == null)
      {
        structure.songs = new Structure.Songs();
      }

      if (structure.balls == null)
      {
        structure.balls = new Structure.Balls();
      }
      
      String songConfig = Firebase.Parameters.GetString(Settings.GetSongConfig(), string.Empty);
      // Each entry in the song list becomes one song item. Items are indexed in list order,
      // starting at 0.
      SongList songList = Json.Get<SongList>("structure.songs");
      List<Item> songs = new List<Item>();

      int i = 0;
      
      foreach (SongInfo songInfo in songList.data)
      {
        Item item = new Item();
        // Post-increment gives the first song index 0 and leaves i at 1. The SELECTED check below
        // depends on this.
        item.index = i++;
        item.type = Item.Type.SONG;
        // Price, stage and video all take the same songInfo.Value. What the number means depends
        // on UnlockType.
        item.price = songInfo.Value;
        item.category = Item.Category.NONE;
        
        // "GAME" makes a stage-unlocked song and "VIDEO" makes a video-unlocked song. Any other
        // value leaves the category NONE, and the song is not locked.
        if (songInfo.UnlockType == "GAME")
        {
          item.category = Item.Category.STAGE;
          item.stage = songInfo.Value;
        }
        else if (songInfo.UnlockType == "VIDEO")
        {
          item.category = Item.Category.VIDEO;
          item.video = songInfo.Value;
        }

        if (item.category != Item.Category.NONE)
        {
          item.state = Item.State.LOCKED;
        }

        // The first song is always selected, even when it was just marked LOCKED. For example, a
        // first entry with UnlockType "GAME" ends up SELECTED.
        if (i == 1) item.state = Item.State.SELECTED;

        songs.Add(item);
      }

      structure.songs.currency = songs.ToArray();
      
      // The same list variable is reused to build the skin array.
      songs = new List<Item>();
      Item it = new Item();
      
      it = new Item();
      // The three skins are fixed in code with indexes 2002 to 2004. The first is selected. The
      // others are locked with stage 50 and stage 100, which CheckSkinUnlock compares against the
      // player's level.
      it.index = 2002;
      it.type = Item.Type.SKIN;
      it.state = Item.State.SELECTED;
      it.action = Item.Action.NONE;
      it.category = Item.Category.NONE;
      it.stage = 0;
      songs.Add(it);

      it = new Item();
      it.index = 2003;
      it.type = Item.Type.SKIN;
      it.state = Item.State.LOCKED;
      it.action = Item.Action.NONE;
      it.category = Item.Category.STAGE;
      it.stage = 50;
      songs.Add(it);

      it = new Item();
      it.index = 2004;
      it.type = Item.Type.SKIN;
      it.state = Item.State.LOCKED;
      it.action = Item.Action.NONE;
      it.category = Item.Category.STAGE;
      it.stage = 100;
      songs.Add(it);

      structure.skins.currency = songs.ToArray();

      // Runs Item.Reset on every item of the new catalogue before the song count is taken.
      ResetData();

      // Passing true counts songs in NORMAL or SELECTED state, not locked ones.
      TrackCounter.UpdateCounter(CountType.SONG_COUNT, GetItemsCount(Item.Type.SONG, true));
    }

    /// <summary>
    /// Shows one skin notification when any skin's stage equals the current level exactly. For
    /// example, level 50 matches skin 2003. The break keeps it to one notification even if several
    /// skins match.
    /// </summary>
    public void CheckSkinUnlock()
    {
      foreach (Item item in structure.skins.currency)
      {
        if (item.stage == controller.counter.values.level)
        {
          controller.controllers.notifications.Show(ControllerNotifications.Type.SKIN);
          break;
        }
      }
    }

    public void ResetData()
    {
      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          foreach (Item item in category)
          {
            item.Reset();
          }
        }
      }
    }

    /// <summary>
    /// Returns null before LoadData. Only the bool-taking GetItemsCount overloads check for this
    /// first; the other walkers expect LoadData to have run.
    /// </summary>
    public virtual Item[][][] GetTypes()
    {
      return (structure == null) ? null : structure.GetTypes();
    }

    /// <summary>
    /// Linear search across every type and category. The first item matching both type and index
    /// wins, and null means no match.
    /// </summary>
    public virtual Item GetItemByIndex(Item.Type t, int i)
    {
      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          foreach (Item item in category)
          {
            if (item.type == t && item.index == i)
            {
              return item;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Counts locked items that have no action and can currently be obtained. With currency false,
    /// every locked CURRENCY item counts; with currency true, only those whose price the player can
    /// afford. A MISSION item counts only if its mission number is at most the current mission
    /// index minus 1. For example, at mission index 3, items with missions up to 2 count. Type NONE
    /// matches every type, and other categories never count.
    /// </summary>
    public virtual int GetCurrencyItemsCount(Item.Type t, bool currency = false)
    {
      int count = 0;

      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          foreach (Item item in category)
          {
            if (t == Item.Type.NONE || item.type == t)
            {
              if (item.action == Item.Action.NONE && item.state == Item.State.LOCKED)
              {
                switch (item.category)
                {
                  case Item.Category.CURRENCY:
                    if (currency)
                    {
                      if (controller.counter.values.currency >= item.price)
                      {
                        count += 1;
                      }
                    }
                    else
                    {
                      count += 1;
                    }
                    break;
                  case Item.Category.MISSION:
                    if (item.missions <= controller.controllers.mission.GetCurrentMissionIndex() - 1)
                    {
                      if (currency)
                      {
                        if (controller.counter.values.currency >= item.price)
                        {
                          count += 1;
                        }
                      }
                      else
                      {
                        count += 1;
                      }
                    }
                    break;
                }
              }
            }
          }
        }
      }

      return count;
    }

    /// <summary>
    /// Total number of items across all types and categories, whatever their state.
    /// </summary>
    public virtual int GetItemsCount()
    {
      int count = 0;

      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          foreach (Item item in category)
          {
            count += 1;
          }
        }
      }

      return count;
    }

    public virtual int GetItemsCount(Item.Type t)
    {
      int count = 0;

      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          foreach (Item item in category)
          {
            if (item.type == t)
            {
              count += 1;
            }
          }
        }
      }

      return count;
    }

    public virtual int GetItemsCount(Item.Type t, Item.Category c)
    {
      int count = 0;

      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          // Null category arrays are skipped here, unlike in the overloads above.
          if (category != null)
          {
            foreach (Item item in category)
            {
              if (item.type == t && item.category == c)
              {
                count += 1;
              }
            }
          }
        }
      }

      return count;
    }

    /// <summary>
    /// With state true, counts NORMAL and SELECTED items; with false, counts LOCKED items. Items in
    /// any other state fall into neither count. Returns 0 when the catalogue is not loaded.
    /// </summary>
    public virtual int GetItemsCount(Item.Type t, bool state)
    {
      int count = 0;
      
      if (structure == null) return 0;
      
      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          if (category != null)
          {
            foreach (Item item in category)
            {
              if (item.type == t)
              {
                if (state)
                {
                  switch (item.state)
                  {
                    case Item.State.NORMAL:
                    case Item.State.SELECTED:
                      count++;
                      break;
                  }
                }
                else
                {
                  if (item.state == Item.State.LOCKED)
                  {
                    count++;
                  }
                }
              }
            }
          }
        }
      }

      return count;
    }

    /// <summary>
    /// Same as the overload above, with an added category filter on both branches.
    /// </summary>
    public virtual int GetItemsCount(Item.Type t, Item.Category c, bool state)
    {
      int count = 0;
      
      if (structure == null) return 0;
      
      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          if (category != null)
          {
            foreach (Item item in category)
            {
              if (item.type == t)
              {
                if (state)
                {
                  if (item.category == c)
                  {
                    switch (item.state)
                    {
                      case Item.State.NORMAL:
                      case Item.State.SELECTED:
                        count++;
                        break;
                    }
                  }
                }
                else
                {
                  if (item.category == c && item.state == Item.State.LOCKED)
                  {
                    count++;
                  }
                }
              }
            }
          }
        }
      }

      return count;
    }

    /// <summary>
    /// Returns the index of the first SELECTED item of the given type. When none is selected it
    /// returns 0, which looks the same as an item whose index is 0.
    /// </summary>
    public virtual int GetCurrentIndex(Item.Type t)
    {
      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] category in type)
        {
          if (category != null)
          {
            foreach (Item item in category)
            {
              if (item.type == t && item.state == Item.State.SELECTED)
              {
                return item.index;
              }
            }
          }
        }
      }

      return 0;
    }

    /// <summary>
    /// Items with the RANDOM action are ignored. NORMAL and SELECTED items go into indexesState.
    /// Locked items with no action go into indexes only if their category is FLAG or CURRENCY. A
    /// list holding one entry returns that entry directly; otherwise a position from 1 to Count-1
    /// is drawn with QuaroRio.Math.Random.
    /// </summary>
    public virtual int GetRandomIndex(Item.Type type, bool state = false)
    {
      List<int> indexesState = new List<int>();
      List<int> indexes = new List<int>();

      foreach (Item[][] t in GetTypes())
      {
        foreach (Item[] category in t)
        {
          foreach (Item item in category)
          {
            if (item.type == type)
            {
              if (item.action == Item.Action.RANDOM) continue;
              switch (item.state)
              {
                case Item.State.NORMAL:
                case Item.State.SELECTED:
                  indexesState.Add(item.index);
                  break;
                case Item.State.LOCKED:
                  if (item.action == Item.Action.NONE)
                  {
                    switch (item.category)
                    {
                      case Item.Category.FLAG:
                      case Item.Category.CURRENCY:
                        indexes.Add(item.index);
                        break;
                    }
                  }

                  break;
              }
            }
          }
        }
      }

      if (state)
      {
        if (indexesState.Count == 1)
        {
          return indexesState[0];
        }

        return indexesState[QuaroRio.Math.Random(1, indexesState.Count - 1)];
      }

      if (indexes.Count == 1)
      {
        return indexes[0];
      }

      return indexes[QuaroRio.Math.Random(1, indexes.Count - 1)];
    }


    public virtual int GetRandomIndex(Item.Category category, bool state)
    {
      //unlock,lock
      List<int> indexesState = new List<int>();
      List<int> indexes = new List<int>();

      // Seeding 0 means the unlocked pool is never empty. Only NORMAL items are added to it;
      // SELECTED items are left out.
      indexesState.Add(0);

      foreach (Item[][] type in GetTypes())
      {
        foreach (Item[] items in type)
        {
          foreach (Item item in items)
          {
            if (item.category == category)
            {
              switch (item.state)
              {
                case Item.State.NORMAL:
                  indexesState.Add(item.index);
                  break;
                case Item.State.LOCKED:
                  indexes.Add(item.index);
                  break;
              }
            }
          }
        }
      }

      // Draws a position from 0 to Count-1 in the chosen pool.
      if (state)
      {
        return indexesState[QuaroRio.Math.Random(0, indexesState.Count - 1)];
      }

      return indexes[QuaroRio.Math.Random(0, indexes.Count - 1)];
    }
  }
}
