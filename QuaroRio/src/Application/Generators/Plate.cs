/*
 * Plate builds the track one plate at a time and tunes difficulty from remote parameters. Reset
 * reads gameplay values through Parameters and parses the '|'-separated level map into the begin,
 * easy, mid and hard count lists. ResetLeveOld then turns those counts into cumulative plate
 * indexes. Each Create call makes a timed PlatePosition, picks a plate from the current skin's
 * pools by the segment its index falls in, turns it by an accumulating angle, and places it one
 * distance below the previous plate. Reset must run before Create, because Create reads the
 * segment ends and boostCount that Reset fills.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using QuaroRio.Application.Entities;
using QuaroRio.Application.Generators;
using static QuaroRio.Platform.Firebase;

namespace QuaroRio.Application.Generators
{
    /// <summary>
    ///     Plate component
    /// </summary>
    public class Plate : Components
    {
        [Header ("Component settings")]
        public Settings settings;
        [Header ("Games settings")]
        public float distance;
        /// <summary>
        /// Plate spacing restored by ResetToFirst. Create lowers each new plate by distance, and
        /// the gap after an END_GAME plate is 20 times this value.
        /// </summary>
        public float distanceStart = 6;
        public float distanceMax = 10;
        [HideInInspector] public float totalTime;
        [HideInInspector] public float timeStep;
        [HideInInspector] float timeInterval;
        public int numberPlate;
        public int levelIndex;
        [HideInInspector]
        public GameMode gameMode;
        /// <summary>
        /// Built-in level map and boost list. Reset compares the working copies against these to
        /// decide whether to fetch the remote values.
        /// </summary>
        private const string levelDefault = "5,5,5,5,5,5,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,5,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,1,1,1,1,1,1,1,1 |3,3,3,5,7,7,11,11,9,11,13,10,14,12,12,12,10,12,11,10,10,12,12,13,13,13,17,17,12,17,17,10,10,10,10,13,13,13,8,8,8,6,6,6,6,3,3,3,3,3,3 |0,0,2,0,2,4,2,2,6,2,2,4,6,6,6,8,6,8,13,8,14,12,10,14,10,12,10,10,15,15,10,17,15,15,17,20,20,20,20,18,18,20,20,20,20,20,25,25,25,25,30 |0,0,0,0,0,0,0,0,2,2,2,4,0,2,6,2,4,4,0,4,4,4,6,8,6,6,8,10,10,12,12,12,12,12,12,8,8,8,8,12,12,12,12,15,15,15,15,15,20,25,25";
        private const string levelBoostData = ",,,,,0|20,,,,,,1|20,,,,2|20,,,,,,0|25,,,,,2|25,,,,,1|15,,,,,,0|15,,,,,,2|5,,,,,,,";
        /// <summary>
        /// Four '|'-separated groups for begin, easy, mid and hard counts. Each group is a comma
        /// list with one entry per level index.
        /// </summary>
        private string levelMap = "5,5,5,5,5,5,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,5,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,1,1,1,1,1,1,1,1 |3,3,3,5,7,7,11,11,9,11,13,10,14,12,12,12,10,12,11,10,10,12,12,13,13,13,17,17,12,17,17,10,10,10,10,13,13,13,8,8,8,6,6,6,6,3,3,3,3,3,3 |0,0,2,0,2,4,2,2,6,2,2,4,6,6,6,8,6,8,13,8,14,12,10,14,10,12,10,10,15,15,10,17,15,15,17,20,20,20,20,18,18,20,20,20,20,20,25,25,25,25,30 |0,0,0,0,0,0,0,0,2,2,2,4,0,2,6,2,4,4,0,4,4,4,6,8,6,6,8,10,10,12,12,12,12,12,12,8,8,8,8,12,12,12,12,15,15,15,15,15,20,25,25";
        /// <summary>
        /// One comma entry per level index. An entry has the form 'type|angle', and an empty entry
        /// means that level has no boost.
        /// </summary>
        private string levelBoost = ",,,,,0|20,,,,,,1|20,,,,2|20,,,,,,0|25,,,,,2|25,,,,,1|15,,,,,,0|15,,,,,,2|5,,,,,,,";
        public int levelMapIndex = 0;
        public Node background;
        private Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

        public int index = 0;
        private bool firstPlatform = true;
        protected bool decorations = false;
        public PlatePosition currentPosition;
        private PlatePosition lastPostion;
        /// <summary>
        /// Running yaw in degrees. Each created plate adds a random or boost turn to it, so
        /// rotation accumulates along the track.
        /// </summary>
        private float constructAngle;
        private int countDivisor;

        public int stage = 0;
        private int segementCount = 0;
        private int lastIndex = 0;

        int lowerDifficulty = 0;

        /// <summary>
        /// Cumulative plate indexes that end the begin, easy, mid and hard segments, filled by
        /// ResetLeveOld. hardEnd is also the plate count.
        /// </summary>
        int beginEnd = 0, easyEnd = 0, midEnd = 0, hardEnd = 0;
        [System.Serializable]
        public struct LevelSetting
        {
            public List<int> beginCount, easyCount, midCount, hardCount;
            public List<string> boostCount;
        }

        [System.Serializable]
        public struct Settings
        {
            public LevelSetting levelSetting;
        }

        /// <summary>
        /// Each position starts at the running totalTime and lasts one beat (timeStep). Speed is
        /// distance per beat times beats per second: distance 6 at 120 bpm gives 6 * 120 / 60 = 12
        /// units per second. The plate whose index has reached numberPlate becomes END_GAME.
        /// </summary>
        public PlatePosition CreatePlatePosition() {
            PlatePosition p = new PlatePosition ();
            p.time = totalTime;
            p.duration = timeStep;
            timeInterval += timeStep;
            totalTime += timeStep;

            if (index >= numberPlate) {
                p.type = PlateType.END_GAME;
            } else {
                p.type = PlateType.TRACK;
            }
            p.distance = distance;
            p.speed = (p.distance * GetCurrentLevel ().bpm) / 60;
            lastPostion = p;

            return p;
        }

        public void SwichEndlessMode() {
            gameMode = GameMode.ENDLESS;
        }

        public SongData GetCurrentLevel () {			
            return controller.controllers.songs.GetCurrentLevel();
        }

        public void SetCurrentPosition(PlatePosition p) {
            currentPosition = p;
        }

        /// <Summary>
        /// Reset To first
        /// </Summary>
        public virtual void ResetToFirst () {
			
            distance = distanceStart;
			
            SongData mainTrack = GetCurrentLevel();
			
            // Reset plate position
            currentPosition.position = Vector3.zero;
            currentPosition.distance = distance;
            // Same speed formula as CreatePlatePosition, bpm * distance / 60.
            currentPosition.speed = mainTrack.bpm * (distance / 60);

            totalTime = currentPosition.time;
            // timeStep is one beat in seconds, and numberPlate is the song length in whole beats.
            // For example, a 90 s song at 120 bpm gives 0.5 s steps and 180 plates; the int cast
            // drops any fractional beat.
            timeStep = 60 / mainTrack.bpm;
            currentPosition.index = 1;
            // Set Number of plate level
            numberPlate = (int) (mainTrack.duration / timeStep);

            gameMode = GameMode.NONE;
            // Setting gameMode to NONE turns endless mode off, so CheckTimeValue again depends on
            // time alone.
            lastPostion = null;
            controller.environment.UpdateIndexes ();
        }

        protected void Start () {
        }

        /// <summary>
        /// The segment ends are recomputed for the new level before progress resets, because
        /// ResetLevelProgress is given the numberPlate that ResetLeveOld has just set.
        /// </summary>
        public void OnStage () {
            controller.counter.OnLevel();
            ResetLeveOld();

            // Set Default Level progress
            controller.counter.ResetLevelProgress (
                controller.generator.components.plate.numberPlate);
        }

        LevelData GetLevelData () {
            return controller.controllers.challenge.GetLevelData();
        }

        LevelSetting GetLevelSetting () {
            return settings.levelSetting;
        }

        /// <summary>
        /// Alternative plate count taken from challenge data: numberPlate becomes the sum of
        /// totalCount over the chosen level's segments.
        /// </summary>
        void ResetLevel () {				
            segementCount = 0;
            lastIndex = 0;
            int level = controller.counter.values.level;
			
            LevelData cointainer = GetLevelData ();

            // Math.Range is given 0 and the last level index as bounds for the counter's level.
            levelIndex = Math.Range (level, 0, cointainer.levels.Count - 1);

            LevelItem levelItem = GetLevelData ().levels[levelIndex];
            numberPlate = 0;
            foreach (LevelSegment segment in levelItem.levelSegments) {
                numberPlate += segment.totalCount;
            }
        }

        void ResetLeveOld () {
            int level = controller.counter.values.level;
            LevelSetting setting = GetLevelSetting ();
            // levelIndex is bounded by the number of begin counts. The easy, mid, hard and boost
            // lists are indexed with it too, so they need at least as many entries.
            levelIndex = Math.Range (level, 0, setting.beginCount.Count - 1);
            int addLevelMissing = 0;
            // countDivisor divides every segment count; at 1 the remote counts are used as they are.
            countDivisor = 1;

            // Easing applies only when lower_difficulty is positive and the player has missed at
            // least that many times. Each further multiple adds one step, up to a third of the
            // level's hard count (itself taken as at most 7), so the cap is 0, 1 or 2.
            if (lowerDifficulty > 0) {
                if (controller.counter.values.levelMissing >= lowerDifficulty) {
                    addLevelMissing = Math.Range (controller.counter.values.levelMissing / lowerDifficulty, 0, Mathf.Min (7, GetLevelSetting ().hardCount[levelIndex]) / 3);
                }
            }
            // beginEnd to hardEnd are cumulative plate indexes that end the begin, easy, mid and hard
            // segments. Easing lengthens begin by one step and easy by two, then takes the same
            // three back from mid and hard, so the total stays the same.
            beginEnd = GetLevelSetting ().beginCount[levelIndex] / countDivisor + addLevelMissing;
            // Example: counts 3, 10, 4 and 4 give ends 3, 13, 17 and 21. One easing step gives 4,
            // 16, 19 and 21, so only the inner boundaries move.
            easyEnd = beginEnd + GetLevelSetting ().easyCount[levelIndex] / countDivisor + addLevelMissing + addLevelMissing;
            midEnd = easyEnd + GetLevelSetting ().midCount[levelIndex] / countDivisor - addLevelMissing;
            hardEnd = midEnd + GetLevelSetting ().hardCount[levelIndex] / countDivisor - addLevelMissing - addLevelMissing;
            numberPlate = hardEnd;
        }

        /// <summary>
        /// Starts a fresh track: index goes back to 0, the first plate sits at y = -2, and
        /// firstPlatform is set so the next index-0 plate is a begin plate with a random ±90
        /// heading. Gameplay tuning is then read through Parameters, with 0 as the fallback for
        /// most keys.
        /// </summary>
        public override void Reset () {
            base.Reset ();

            index = 0;
            position.x = 0;
            position.y = -2;
            position.z = 0;
            constructAngle = -80;
            firstPlatform = true;
            stage = 0;
            segementCount = 0;
            lastIndex = 0;

            controller.character.gravity = Parameters.GetFloat ("physic_gravity", 0);
            controller.character.velocity = Parameters.GetFloat ("ball_velocity", 0);
            controller.character.startDrag = Parameters.GetFloat ("start_darg", 0);
            controller.character.finalDrag = Parameters.GetFloat ("final_darg", 0);
            controller.control.maxRotSpeed = Parameters.GetInt ("max_rotate_speed_131", 0);
            controller.control.rotateSpeed = Parameters.GetInt ("rotate_speed_131", 0);
            controller.character.maxPassCount = Parameters.GetInt ("boost_plate_count", 0);
            // At least one pass is always required, whatever the remote value.
            if (controller.character.maxPassCount < 1) controller.character.maxPassCount = 1;
            controller.counter.StageCountMax = Parameters.GetInt ("stage_count_max", 3);

            controller.counter.UpdateStateCounter ();

            lowerDifficulty = Parameters.GetInt ("lower_difficulty", 0);

            // The remote map is fetched only while the working copy still equals the built-in
            // default. Once a different remote value has been stored, later resets keep it.
            if (levelMap.Equals (levelDefault)) {
                levelMap = Parameters.GetString ("level_map", levelDefault);
            }
            if (levelBoost.Equals (levelBoostData)) {
                levelBoost = Parameters.GetString ("level_boost", levelBoostData);
            }

            string[] levelMaps = levelMap.TrimSplit ('|');
            // Only a map with exactly four groups is applied. Otherwise the count lists and the
            // boost list keep their current contents.
            if (levelMaps.Length == 4) {

                string[] data = levelMaps[0].TrimSplit (',');
                int count = data.Length;
                // Each group overwrites at most as many entries as its list already has. Extra
                // values are ignored, so the count lists never grow.
                int min = Mathf.Min (count, GetLevelSetting ().beginCount.Count);
                for (int i = 0; i < min; i++) {
                    GetLevelSetting ().beginCount[i] = data[i].ToInt ();
                }

                data = levelMaps[1].TrimSplit (',');
                count = data.Length;
                min = Mathf.Min (count, GetLevelSetting ().easyCount.Count);
                for (int i = 0; i < min; i++) {
                    GetLevelSetting ().easyCount[i] = data[i].ToInt ();
                }

                data = levelMaps[2].TrimSplit (',');
                count = data.Length;
                min = Mathf.Min (count, GetLevelSetting ().midCount.Count);
                for (int i = 0; i < min; i++) {
                    GetLevelSetting ().midCount[i] = data[i].ToInt ();
                }

                data = levelMaps[3].TrimSplit (',');
                count = data.Length;
                min = Mathf.Min (count, GetLevelSetting ().hardCount.Count);
                for (int i = 0; i < min; i++) {
                    GetLevelSetting ().hardCount[i] = data[i].ToInt ();
                }
                data = levelBoost.TrimSplit (',');
                // boostCount is rebuilt from scratch on every parse of a four-group map.
                settings.levelSetting.boostCount = new List<string> ();
                count = data.Length;
                for (int i = 0; i < count; i++) {
                    GetLevelSetting ().boostCount.Add (data[i]);
                }
                // Padding keeps boostCount at least as long as midCount so lookups by levelIndex
                // stay in range. The padded entries are empty: no boost.
                if (count < GetLevelSetting ().midCount.Count) {
                    for (var i = 0; i < GetLevelSetting ().midCount.Count - count; i++) {
                        GetLevelSetting ().boostCount.Add ("");
                    }
                }
            }
            // Segment ends are computed after the lists are updated. Progress is then reset to the
            // new plate count, and the background changes.
            this.ResetLeveOld ();

            controller.counter.ResetLevelProgress (numberPlate);
            ChangeBackGround ();
        }

        /// <summary>
        /// Each path's sprite is built once, centred with 100 pixels per unit, and reused from the
        /// cache afterwards.
        /// </summary>
        void ChangeSprite (string path) {
            if (!cache.ContainsKey (path)) {
                Texture2D texture = Resources.Load (path, typeof (Texture2D)) as Texture2D;
                Sprite sprite = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f), 100);
                cache.Add (path, sprite);
            }
            background.ChangeSprite (cache[path]);
        }

        public void ChangeBackGround () {
            // With use_bg_skin on (the default), the background fades out over 0.5 s and its
            // sprite is swapped to the scheme's background index when that fade ends. The second
            // sequence waits 0.5 s, then fades it back in. With the flag off, Bg/0 is shown
            // without animation.
            if (Parameters.GetInt("use_bg_skin", 1) == 1) {
                background.Spawn (background.Sequence (Tweener_Color.Fade (background, 0.5f, 0f),
                            Tweener_Misc.Finish (background, delegate () {
                        Environment.Scheme scheme = controller.environment.GetScheme ();
                        ChangeSprite ("Bg/" + scheme.backgroundIndex.ToInt ());
                    }
                    )), background.Sequence (Tweener_Delay.Delay (background, 0.5f),
                    Tweener_Color.Fade (background, 0.5f, 1f)));
            } else {
                 ChangeSprite ("Bg/0");
            }
        }

        int GetValue (string key) {			
            return Parameters.GetInt (key, 0);
        }

        /// <summary>
        /// True once the position's time passes value, or at any time in endless mode.
        /// </summary>
        bool CheckTimeValue (PlatePosition pos, float value) {
            return pos.time > value || gameMode == GameMode.ENDLESS;
        }

        /// <summary>
        /// A boost entry for the level replaces every begin, easy, mid and hard plate with begin
        /// pool 'type' and turns it by the fixed boost angle instead of a random one. Plate 0 and
        /// plates past hardEnd ignore the boost.
        /// </summary>
        Entities.Plate CreatePlateOld () {
            int plateIndex = index;
            Entities.Plate plate = null;
            string boost = this.GetLevelSetting ().boostCount[this.levelIndex];
            int type = -1;
            float angleBoost = 0;
            // A boost entry must contain a '|' followed by the angle, because both parts are read.
            if (!string.IsNullOrEmpty (boost)) {
                string[] boostParts = boost.TrimSplit ('|');
                type = boostParts[0].ToInt ();
                angleBoost = boostParts[1].ToFloat ();
            }

            // The first plate after Reset is begin pool 1 with a fresh random ±90 heading. Later
            // index-0 plates, which follow an END_GAME plate, are finish plates with a normal
            // turn.
            if (plateIndex == 0) {
                if (firstPlatform) {
                    constructAngle = Math.Probably (50) ? 90 : -90;
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetPool (1).Create ();
                    firstPlatform = false;
                } else {
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateFinish.GetRandomPool (0).Create ();
                    // Random.Range(-5, 5) on ints yields -5 to 4, and Mathf.Sign counts 0 as
                    // positive, so left and right are equally likely. The magnitude is a whole
                    // number of degrees from 20 to 59.
                    constructAngle += Mathf.Sign (UnityEngine.Random.Range (-5, 5)) * UnityEngine.Random.Range (20, 60);
                }
            } else if (plateIndex < beginEnd) {
                if (type >= 0) {
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetPool (type).Create ();
                    constructAngle += angleBoost;
                } else {
                    // Levels with index below 4 use begin pool 2; higher levels use
                    // GetRandomPool(1).
                    plate = this.levelIndex < 4 ? (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetPool (2).Create () : (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetRandomPool (1).Create ();
                    constructAngle += Mathf.Sign (UnityEngine.Random.Range (-5, 5)) * UnityEngine.Random.Range (20, 60);
                }
            } else if (plateIndex < easyEnd) {
                if (type >= 0) {
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetPool (type).Create ();
                    constructAngle += angleBoost;
                } else {
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateEasy.GetRandomPool (0).Create ();
                    constructAngle += Mathf.Sign (UnityEngine.Random.Range (-5, 5)) * UnityEngine.Random.Range (60, 80);
                }
            } else if (plateIndex < midEnd) {
                if (type >= 0) {
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetPool (type).Create ();
                    constructAngle += angleBoost;
                } else {
                    // Turn ranges widen with difficulty: 20-59 degrees in begin, 60-79 in easy,
                    // 80-119 in mid, and 90-179 in hard and finish.
                    constructAngle += Mathf.Sign (UnityEngine.Random.Range (-5, 5)) * UnityEngine.Random.Range (80, 120);

                    // Plates 9 and 10, when they fall in the mid segment, get fixed mid pools and
                    // always animate.
                    switch (plateIndex) {
                        case 9:
                            plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateMid.GetPool (0).Create ();
                            plate.StartAnimation();
                            break;
                        case 10:
                            plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateMid.GetRandomPool (1).Create ();
                            plate.StartAnimation();
                            break;

                        default:
                            plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateMid.GetRandomPool (0).Create ();
                            break;
                    }
                 }
            } else if (plateIndex < hardEnd) {
                if (type >= 0) {
                    plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateBegin.GetPool (type).Create ();
                    constructAngle += angleBoost;
                } else {
                    constructAngle += Mathf.Sign (UnityEngine.Random.Range (-5, 5)) * UnityEngine.Random.Range (90, 180);
                    Pool pool = controller.environment.GetCurrentSkin ().plateHard.GetRandomPool (0, 5);
                    // With add_plate_hard set to 1, GetRandomPool(0) is used in place of the
                    // GetRandomPool(0, 5) choice.
                    if (Parameters.GetInt ("add_plate_hard", 0) == 1) {
                        pool = controller.environment.GetCurrentSkin ().plateHard.GetRandomPool (0);
                    }
                    plate = (Entities.Plate) pool.Create ();
                }
            } else {
                // Indexes at or past hardEnd, including the END_GAME plate, use a finish plate.
                plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateFinish.GetRandomPool (0).Create ();
                constructAngle += Mathf.Sign (UnityEngine.Random.Range (-5, 5)) * UnityEngine.Random.Range (90, 180);
            }
            // Falls back to an easy plate if no branch produced one.
            if (plate == null) {
                plate = (Entities.Plate) controller.environment.GetCurrentSkin ().plateEasy.GetRandomPool (0).Create ();
            }

            plate.SetRotationY (constructAngle);
            plate.SetIndex (index);
            plate.passed = false;

            // Animation chance rises with the level: 50% for 3 to 24, 70% for 25 to 49, 90% from
            // 50.
            if (controller.counter.values.level > 2 && controller.counter.values.level < 25) {
                if (Math.Probably (50))
                    plate.StartAnimation();
            } else if (controller.counter.values.level >= 25
                       && controller.counter.values.level < 50) {
                if (Math.Probably (70))
                    plate.StartAnimation();
            } else if (controller.counter.values.level >= 50) {
                if (Math.Probably (90))
                    plate.StartAnimation();
            }

            return plate;
        }

        /// <summary>
        /// A plate is added only when State() allows it. The position is taken before index
        /// advances, so END_GAME is decided for the current index. An END_GAME plate resets index
        /// to 0 and leaves a gap of 20 distances (120 units at distance 6) before the next track;
        /// otherwise each plate sits one distance below the last.
        /// </summary>
        public override void Create () {
            if (State ()) {
                PlatePosition pos = CreatePlatePosition ();
                pos.position = position;
                pos.index = index;
                Entities.Plate plate = CreatePlateOld();
                plate.position = pos;
                plate.SetPosition (pos.position);
                index++;
                if (pos.type == PlateType.END_GAME) {
                    index = 0;
                    position.y -= 20 * distance;
                } else {
                    position.y -= distance;
                }
            }
        }
    }
}
