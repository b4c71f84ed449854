/*
 * Holds the player's running values for one session: score, currency, level, games played and the
 * plate-unlock counters. It keeps them in step with persistent Storage and the on-screen display.
 * Reset reloads values from storage. If a level key exists in CryptoPlayerPrefs, it reads from
 * there once and then clears that store. Game-state hooks such as OnMenu, OnGame, OnFinish and
 * OnLose reset, save, send analytics events and show or hide UI. Every StageCountMax completed
 * stages unlocks the next plate of the current skin in a cycle, and the unlock is recorded as a
 * per-skin, per-plate storage key.
 */
namespace QuaroRio.Application
{
  using System;
  using Beebyte.Obfuscator;
  using DG.Tweening;
  using QuaroRio.Application.Entities;
  using QuaroRio.Application.Misc;
  using QuaroRio.Entities;
  using QuaroRio.Platform;
  using UnityEngine;
  using Text = QuaroRio.Entities.Texts;

  public class Counter : Entity
  {
    [Serializable]
    public struct Texts
    {
      public Text currency;
    }

    /// <summary>
    /// plateUnlock is formatted with the skin index and the plate index. plateIndexUnlock takes
    /// only the skin index, so unlock progress is kept separately for each skin.
    /// </summary>
    private static class PrefKey
    {
      public static string best = "values.score.best";
      public static string currency = "values.currency";
      public static string games = "values.games";
      public static string level = "values.level";

      public static string plateIndex = "values.plateIndex";
      public static string plateUnlock = "skin{0}.plate.{1}";
      public static string plateIndexUnlock = "skin{0}.plate.unlock";

      public static string stageCounter = "values.stage.counter";
    }

    /// <summary>
    /// OnProgress keeps progress clamped to max, and complete becomes true once progress reaches
    /// max.
    /// </summary>
    public struct LevelProgress
    {
      public int progress;
      public int max;
      public bool complete;
    }

    public struct Score
    {
      public int current;
      public int best;
      /// <summary>
      /// Set on the first score that beats the stored best in a run, so OnBest fires only once per
      /// run. Reset clears it.
      /// </summary>
      public bool update;
    }

    public struct Values
    {
      public Score score;

      public int time;

      public int games;

      public int currency;

      public int playTime;

      public int beginCurrency;

      public int level;

      public LevelProgress levelProgress;

      public int plateIndex;
      public int plateUnlockIndex;
      
      public int stageCounter;

      public int levelMissing;
    }

    [HideInInspector]
    public Values values;

    [HideInInspector]
    public bool tutorialStart;

    [Header("Game references")]
    public Node currency;
    public Texts texts;
    public DisplayLevelProgress displayLevelProgress;
    public DisplaySkinElement skin;

    /// <summary>
    /// Snapshots taken in OnTimeStart. The finish and fail reports subtract these to get the score
    /// and currency earned in one song.
    /// </summary>
    private int score_start;
    private int currency_start;

    /// <summary>
    /// While true, Reset keeps the current score instead of zeroing it. OnLevel sets it, and
    /// nothing in this class clears it.
    /// </summary>
    public bool nextLevel;

    /// <summary>
    /// Number of stages per plate unlock. OnLose also uses it as the level the player must pass
    /// before the best score is posted to the leaderboard.
    /// </summary>
    public int StageCountMax = 3;
    
    public virtual void ResetLevelProgress(int max)
    {
      values.levelProgress.progress = 0;
      values.levelProgress.max = max;
      displayLevelProgress.OnUpdateProgress();
    }

    protected override void OnStart()
    {
      tutorialStart = false;
      // The currency node starts hidden at scale 0. OnMenu later animates it up to 1.
      Node_Scale.SetScale(currency, 0);
    }

    /// <summary>
    /// Advances the plate index and wraps it modulo int.MaxValue - 1, so repeated additions cannot
    /// overflow. The result is stored immediately.
    /// </summary>
    void OnPlateIndex(int i = 1)
    {
      values.plateIndex += i;
      values.plateIndex %= int.MaxValue - 1;
      Storage.SetInt(PrefKey.plateIndex, values.plateIndex);
    }

    public virtual void OnMenu()
    {
      // Reset reloads stored values first. Save is then skipped when controller.p equals
      // Controller.State.GAME.
      Reset();

      if (controller.p != Controller.State.GAME)
      {
        Save();
      }

      values.games++;
      // The currency held at menu time is kept as the starting amount for the next round.
      values.beginCurrency = values.currency;
      controller.counter.values.levelProgress.complete = false;

      skin.Hide();

      currency.Sequence(
        currency.Scale(0.2f, 1f)
      );
    }

    public virtual void OnPrepare()
    {
      skin.Hide();

      displayLevelProgress.Show();

      controller.counter.values.levelProgress.complete = false;
    }

    /// <summary>
    /// Example: with max 10 and progress 9, adding 3 gives 12, which is clamped to 10. Complete is
    /// then set and the method returns true. Every later call also returns true while progress
    /// stays at max.
    /// </summary>
    public virtual bool OnProgress(int value = 1)
    {
      values.levelProgress.progress += value;
      values.levelProgress.progress = Math.Min(
        values.levelProgress.progress,
        values.levelProgress.max
      );
      UpdateData();

      if (values.levelProgress.progress >= values.levelProgress.max)
      {
        values.levelProgress.complete = true;
        return true;
      }

      return false;
    }

    /// <summary>
    /// The new level is written to storage and saved right away, before the analytics calls.
    /// </summary>
    public virtual void OnLevel()
    {
      values.level += 1;
      values.games += 1;
      nextLevel = true;
      values.levelMissing = 0;
      Storage.SetInt(PrefKey.level, values.level);
      Storage.Save();

      TrackCounter.UpdateCounter(CountType.PROGRESS_COUNT, values.level);

      Tracker.LevelEvents.Send(values.level);
    }

    public virtual void OnLevelMissing()
    {
      values.levelMissing += 1;
    }

    public virtual float GetLevelProgress()
    {
      // Uses float division, so when max is 0 the result is infinity or NaN rather than an
      // exception.
      return 1.0f * controller.counter.values.levelProgress.progress / controller.counter.values.levelProgress.max;
    }

    public virtual void OnGame()
    {
      Reset();

      controller.counter.OnTimeStart();

      // The tutorial-start event is sent only if the tutorial has not been finished and
      // tutorialStart was set. Clearing the flag stops it being sent again.
      if (Storage.GetBool("tutorial") == false && tutorialStart)
      {
        tutorialStart = false;
        Tracker.Events.Send(FireEvent.TUTORIAL_START);
      }

      displayLevelProgress.Show();
      skin.Hide();

      values.levelProgress.complete = false;
    }

    public virtual void OnFinish()
    {
      Save();

      Tracker.CurrencyIncome.Send(CurrencyIncomeType.REWARD, values.currency);
      OnTimeFinish();

      // The tutorial-finish event is sent only the first time. The stored flag stops later
      // finishes from sending it.
      if (Storage.GetBool("tutorial") == false)
      {
        Tracker.Events.Send(FireEvent.TUTORIAL_FINISH);
        Storage.SetBool("tutorial", true);
      }

      skin.Show();
      skin.OnUpdateData();
    }

    public virtual void OnRevive()
    {
    }

    public virtual void OnStore()
    {
    }

    public virtual void OnRent()
    {
    }

    public virtual void OnMore()
    {
    }

    public virtual void OnWheel()
    {
    }

    public virtual void OnCapture()
    {
    }

    public virtual void OnPromotion()
    {
    }

    public virtual void OnScore(int value = 1)
    {
      // Score changes only in the GAME state. OnBest runs the first time the current score passes
      // best in a run; after that, update stays true and best just follows current.
      if (controller.state == Controller.State.GAME)
      {
        values.score.current += value;

        if (!values.score.update)
        {
          if (values.score.current > values.score.best)
          {
            OnBest();
          }
        }

        values.score.best = Math.Max(values.score.current, values.score.best);
        UpdateData();
        controller.controllers.mission.OnScore(value);
      }
    }

    public virtual void OnCurrency(int value = 1)
    {
      values.currency += value;
      controller.controllers.mission.OnCurrency(value);
      
      // Pulses the currency node up to 1.1 and back to 1 as feedback for the gain.
      currency.Sequence(
        currency.Scale(0.1f, 1.1f).SetEase(Ease.OutSine),
        currency.Scale(0.1f, 1f).SetEase(Ease.InSine)
      );

      UpdateData();
    }

    public virtual void OnTimeStart()
    {
      values.time = Times.Now();
      currency_start = values.currency;
      score_start = values.score.current;
    }

    public virtual void OnTimeFinish()
    {
      String song_name = controller.controllers.songs.GetCurrentLevel().filename;
      int song_id = controller.controllers.songs.GetCurrentLevel().id;
      String unlock_type = controller.controllers.songs.GetCurrentLevel().unlockType;
      
      // Durations use Times.Now units. The earned score and currency are differences from the
      // snapshots taken in OnTimeStart.
      int song_end = Times.Now() - values.time;
      int song_score = values.score.current - score_start;
      String currency_item = (values.currency - currency_start).ToString();

      Tracker.SongEvents.SongResult(song_id.ToString()
        , song_name
        , unlock_type
        , song_end.ToString()
        , song_score.ToString()
        , currency_item);

      values.playTime = Times.Now() - values.time;
    }
    
    public virtual void OnTimeFail()
    {
      String song_name = controller.controllers.songs.GetCurrentLevel().filename;
      int song_id = controller.controllers.songs.GetCurrentLevel().id;
      String unlock_type = controller.controllers.songs.GetCurrentLevel().unlockType;
      
      int song_score = values.score.current - score_start;
      
      int song_end = Times.Now() - values.time;
      
      Plate plate = controller.character.GetPlate();
      // Stays empty when the character has no plate, so the fail event still sends a value.
      String plate_name = String.Empty;

      if (plate != null)
      {
        plate_name = plate.name;
      }

      Tracker.SongEvents.SongFail(song_id.ToString()
        , song_name
        , unlock_type
        , song_end.ToString()
        , "Fail"
        , plate_name
        , song_score.ToString());
    }

    public virtual void OnLose()
    {
      OnTimeFail();
      UpdateData();

      // Posts to the leaderboard only when this run beat the best score and the level is above
      // StageCountMax. For example, with StageCountMax 3, level 4 posts and level 3 does not.
      if (values.score.update)
      {
        if (values.level > StageCountMax)
          Services.UpdateLeaderboard(0, values.score.best);
      }
    }

    protected virtual void OnBest()
    {
      values.score.update = true;

      if (values.score.best > 0)
      {
        controller.environment.OnBest();
      }
    }

    public virtual void Reset()
    {
      controller.environment.UpdateIndexes();

      values.score.update = false;
      values.levelProgress.complete = false;

      if (nextLevel == false)
      {
        values.score.current = 0;
      }

      // When CryptoPlayerPrefs holds a level key, values are read from it and all its keys are
      // then deleted, so this branch runs at most once. Only plateIndex is copied into Storage
      // here; the other values reach Storage on the next Save.
      if (CryptoPlayerPrefs.HasKey(PrefKey.level))
      {
        values.score.best = CryptoPlayerPrefs.GetInt(PrefKey.best);
        values.currency = CryptoPlayerPrefs.GetInt(PrefKey.currency);
        values.games = CryptoPlayerPrefs.GetInt(PrefKey.games);
        values.level = CryptoPlayerPrefs.GetInt(PrefKey.level);
        values.plateIndex = CryptoPlayerPrefs.GetInt(PrefKey.plateIndex);
        Storage.SetInt(PrefKey.plateIndex, values.plateIndex);
        CryptoPlayerPrefs.DeleteAll();
      }
      else
      {
        values.score.best = Storage.GetInt(PrefKey.best);
        values.currency = Storage.GetInt(PrefKey.currency);
        values.games = Storage.GetInt(PrefKey.games);
        values.level = Storage.GetInt(PrefKey.level);
      }

      values.plateUnlockIndex = Storage.GetInt(string.Format(PrefKey.plateIndexUnlock, controller.environment.GetSkinIndex()));
      values.stageCounter = Storage.GetInt(PrefKey.stageCounter);
      // Overwrites the plate index read above with the stored value, which matches it in the
      // CryptoPlayerPrefs branch.
      values.plateIndex = Storage.GetInt(PrefKey.plateIndex);

      UpdateData();
    }

    /// <summary>
    /// Moves to the next plate in a cycle. For example, with 4 plates, unlock index 3 becomes 0.
    /// Storing a key for the skin and plate marks that plate as unlocked, which IsPlateUnlock and
    /// GetUnlockPlateList test for with HasKey.
    /// </summary>
    void OnPlateUnlock()
    {
      values.plateUnlockIndex += 1;
      values.plateUnlockIndex %= controller.environment.GetCurrentSkin().plates;

      values.plateIndex = values.plateUnlockIndex;
      
      Storage.SetInt(string.Format(PrefKey.plateIndexUnlock,controller.environment.GetSkinIndex()), values.plateUnlockIndex);
      Storage.SetInt(string.Format(PrefKey.plateUnlock, controller.environment.GetSkinIndex(), values.plateUnlockIndex), values.plateUnlockIndex);
      Storage.SetInt(PrefKey.plateIndex, values.plateIndex);
    }

    /// <summary>
    /// Performs the same threshold check as OnStageCounter but without adding a stage, then saves.
    /// </summary>
    public void UpdateStateCounter()
    {
      if (values.stageCounter >= StageCountMax)
      {
        values.stageCounter = 0;

        OnPlateUnlock();
      }

      Storage.SetInt(PrefKey.stageCounter, values.stageCounter);
      Save();
    }

    /// <summary>
    /// Example with StageCountMax 3: the counter goes from 2 to 3, resets to 0, unlocks a plate,
    /// and 0 is returned.
    /// </summary>
    public int OnStageCounter()
    {
      values.stageCounter += 1;

      if (values.stageCounter >= StageCountMax)
      {
        values.stageCounter = 0;

        OnPlateUnlock();
      }

      Storage.SetInt(PrefKey.stageCounter, values.stageCounter);
      Save();

      return values.stageCounter;
    }

    public virtual int GetPlateUnlock()
    {
      // Reads the stored value for the current unlock index of the active skin. That value equals
      // the index when the key was written by OnPlateUnlock.
      return Storage.GetInt(string.Format(PrefKey.plateUnlock, controller.environment.GetSkinIndex(), values.plateUnlockIndex));
    }

    public bool IsPlateUnlock(int index)
    {
      // Wraps the index by the current skin's plate count before checking whether the key exists.
      return Storage.HasKey(string.Format(PrefKey.plateUnlock, controller.environment.GetSkinIndex(), index % controller.environment.GetCurrentSkin().plates));
    }


    public virtual System.Collections.Generic.List<int> GetUnlockPlateList(int skinIndex)
    {
      System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
      
      // Checks every plate of the given skin in the skin pool. The result is in ascending plate
      // order.
      for (int i = 0; i < controller.elements.skinPool[skinIndex].plates; i++)
      {
        if (Storage.HasKey(string.Format(PrefKey.plateUnlock, skinIndex, i)))
        {
          list.Add(i);
        }
      }
      
      return list;
    }
    
    /// <summary>
    /// A reused buffer for GetRandomPlateUnlock, cleared at the start of each call.
    /// </summary>
    private System.Collections.Generic.List<int> otherPlates = new System.Collections.Generic.List<int>();
    
    /// <summary>
    /// Picks a random unlocked plate other than the current one. Falls back to the current plate
    /// index when no other plate is unlocked.
    /// </summary>
    public virtual int GetRandomPlateUnlock()
    {
      int plateIndex = values.plateIndex;
      
      otherPlates.Clear();

      var unlockedPlates = GetUnlockPlateList(controller.environment.GetSkinIndex());

      if (unlockedPlates.Count > 0)
      {
        foreach (int plate in unlockedPlates)
        {
          if (plate != values.plateIndex)
          {
            otherPlates.Add(plate);
          }
        }

        if (otherPlates.Count > 0)
        {
          otherPlates.Shuffle();
          plateIndex = otherPlates.Random();
        }
      }
      
      return plateIndex;
    }

    public virtual int GetUnlockPlateCount()
    {
      return GetUnlockPlateList(controller.environment.GetSkinIndex()).Count;
    }

    /// <summary>
    /// Writes every persisted value, with the unlock index stored under the current skin's key, and
    /// then commits the storage.
    /// </summary>
    public virtual void Save()
    {
      Storage.SetInt(PrefKey.plateIndex, values.plateIndex);
      Storage.SetInt(string.Format(PrefKey.plateIndexUnlock, controller.environment.GetSkinIndex()), values.plateUnlockIndex);

      Storage.SetInt(PrefKey.stageCounter, values.stageCounter);

      Storage.SetInt(PrefKey.best, values.score.best);
      Storage.SetInt(PrefKey.currency, values.currency);
      Storage.SetInt(PrefKey.games, values.games);
      Storage.SetInt(PrefKey.level, values.level);

      Storage.Save();
    }

    public virtual void UpdateMenu()
    {
    }

    public virtual void UpdatePrepare()
    {
    }

    public virtual void UpdateGame()
    {
      controller.IsPause();
    }

    public virtual void UpdateFinish()
    {
    }

    public virtual void UpdateRevive()
    {
    }

    public virtual void UpdateStore()
    {
    }

    public virtual void UpdateRent()
    {
    }

    public virtual void UpdateMore()
    {
    }

    public virtual void UpdateWheel()
    {
    }

    public virtual void UpdateCapture()
    {
    }

    public virtual void UpdatePromotion()
    {
    }

    /// <summary>
    /// Pushes the currency value to its text, then refreshes the game screen and the level progress
    /// display.
    /// </summary>
    public virtual void UpdateData()
    {
      texts.currency.SetData(values.currency);

      controller.screens.game.UpdateData();

      displayLevelProgress.OnUpdateProgress();
    }
  }
}
