/*
 * Groups the scene's object pools by skin and passes Clear, Pause and Resume down the hierarchy.
 * Elements holds one SkinPool per skin. Each SkinPool holds five PlatePool stages, an
 * ArchBrokenPool and three decoration pools, and each of those stages holds an array of Pool
 * objects. PlatePool can also pick one of its pools by an index or at random, with the limits
 * passed through Math.Range first. Environment reaches this class through controller.elements for
 * its pause and resume handlers and for choosing the current skin pool.
 */
namespace QuaroRio.Application
{
    using UnityEngine;

    public class Elements : MonoBehaviour
    {
        [Header("Elements references")]
        public Pool currency;

        [Header("Plate Pool Elements references")]
        public SkinPool[] skinPool;

        /// <summary>
        /// Clear all skin pools in the scene.
        /// </summary>
        public virtual void Clear()
        {
            // Every skin's pools are cleared, not only the current skin's. A null entry in the
            // array throws a NullReferenceException at that point, and later skins are not
            // cleared.
            foreach (var skin in skinPool) skin.Clear();
        }

        /// <summary>
        /// Pause all pool.
        /// </summary>
        public virtual void Pause()
        {
            foreach (var skin in skinPool) skin.Pause();
        }

        /// <summary>
        /// Resume all pool.
        /// </summary>
        public virtual void Resume()
        {
            foreach (var skin in skinPool) skin.Resume();
        }

        [System.Serializable]
        public class SkinPool
        {
            public int plates;
            public PlatePool plateBegin;
            public PlatePool plateEasy;
            public PlatePool plateMid;
            public PlatePool plateHard;
            public PlatePool plateFinish;
            public ArchBrokenPool archBrokenPool;
            public Pool characterDecoration1;
            public Pool characterDecoration2;
            public Pool characterDecoration3;

            /// <summary>
            /// Clear skins in the scene.
            /// </summary>
            public virtual void Clear()
            {
                // Resume and Pause below visit the same nine pools in the same order, so a pool
                // added to SkinPool has to be added to all three methods.
                plateBegin.Clear();
                plateEasy.Clear();
                plateMid.Clear();
                plateHard.Clear();
                plateFinish.Clear();
                archBrokenPool.Clear();
                characterDecoration1.Clear();
                characterDecoration2.Clear();
                characterDecoration3.Clear();
            }

            /// <summary>
            /// Resume all pool.
            /// </summary>
            public virtual void Resume()
            {
                plateBegin.Resume();
                plateEasy.Resume();
                plateMid.Resume();
                plateHard.Resume();
                plateFinish.Resume();
                archBrokenPool.Resume();
                characterDecoration1.Resume();
                characterDecoration2.Resume();
                characterDecoration3.Resume();
            }

            /// <summary>
            /// Pause all pool.
            /// </summary>
            public virtual void Pause()
            {
                plateBegin.Pause();
                plateEasy.Pause();
                plateMid.Pause();
                plateHard.Pause();
                plateFinish.Pause();
                archBrokenPool.Pause();
                characterDecoration1.Pause();
                characterDecoration2.Pause();
                characterDecoration3.Pause();
            }
        }

        [System.Serializable]
        public class PlatePool
        {
            /// <summary>
            /// GetPool and both GetRandomPool overloads index this array, so it must hold at least
            /// one pool, because any index into an empty array throws.
            /// </summary>
            public Pool[] decorations;

            /// <summary>
            /// Clear skins in the scene.
            /// </summary>
            public virtual void Clear()
            {
                foreach (var pool in decorations)
                    pool.Clear();
            }

            /// <summary>
            /// Resume all pool.
            /// </summary>
            public virtual void Resume()
            {
                foreach (var pool in decorations)
                    pool.Resume();
            }

            /// <summary>
            /// Pause all pool.
            /// </summary>
            public virtual void Pause()
            {
                foreach (var pool in decorations)
                    pool.Pause();
            }

            /// <summary>
            /// Return pool at index.
            /// </summary>
            /// <returns>The pool.</returns>
            public Pool GetPool(int index = 0)
            {
                // The index is passed to Math.Range with bounds 0 and Length - 1 before it is
                // used. For example, with four decorations the bounds are 0 and 3.
                return decorations[Math.Range(index, 0, decorations.Length - 1)];
            }

            /// <summary>
            /// Return Random pool.
            /// </summary>
            /// <returns>The pool.</returns>
            public Pool GetRandomPool(int index = 0)
            {
                // The bounded index is the lower limit and the last slot is the upper limit, so
                // the default index 0 leaves every pool as a candidate. Whether the last slot
                // itself can be drawn depends on Math.Random.
                return decorations[Math.Random(
                    Math.Range(index, 0, decorations.Length - 1),
                    decorations.Length - 1)];
            }

            /// <summary>
            /// Return Random pool.
            /// </summary>
            /// <returns>The pool.</returns>
            public Pool GetRandomPool(int from, int to)
            {
                // Both limits go through Math.Range with bounds 0 and Length - 1, the same step
                // GetPool applies to its index, before Math.Random chooses between them.
                return decorations[Math.Random(
                    Math.Range(from, 0, decorations.Length - 1),
                    Math.Range(to, 0, decorations.Length - 1))];
            }
        }

        [System.Serializable]
        public class ArchBrokenPool
        {
            /// <summary>
            /// Unlike PlatePool, this array has no random accessor. It is reached only by its
            /// index, and Clear, Pause and Resume walk all of it.
            /// </summary>
            public Pool[] decorations;

            /// <summary>
            /// Clear skins in the scene.
            /// </summary>
            public virtual void Clear()
            {
                foreach (var pool in decorations)
                    pool.Clear();
            }

            /// <summary>
            /// Resume all pool.
            /// </summary>
            public virtual void Resume()
            {
                foreach (var pool in decorations)
                    pool.Resume();
            }

            /// <summary>
            /// Pause all pool.
            /// </summary>
            public virtual void Pause()
            {
                foreach (var pool in decorations)
                    pool.Pause();
            }

            /// <summary>
            /// Return pool at index.
            /// </summary>
            /// <returns>The pool.</returns>
            public Pool GetPool(int index = 0)
            {
                // The index is used without bounding, unlike PlatePool.GetPool. A value below 0,
                // or at or above decorations.Length, throws an IndexOutOfRangeException.
                return decorations[index];
            }
        }
    }
}
