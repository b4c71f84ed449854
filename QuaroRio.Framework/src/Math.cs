namespace QuaroRio
{
    /// <summary>
    /// Shadows System.Math inside the QuaroRio namespaces; only these members are offered.
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// Inclusive of both ends: Random(1, 3) gives 1, 2 or 3.
        /// </summary>
        public static int Random(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        public static double Random(double min, double max)
        {
            return UnityEngine.Random.Range((float)min, (float)max);
        }

        /// <summary>
        /// True with percent % chance: Probably(20) is true one time in five.
        /// </summary>
        public static bool Probably(int percent)
        {
            return UnityEngine.Random.Range(0, 100) < percent;
        }

        /// <summary>
        /// Clamps value into min..max: Range(9, 0, 3) is 3 and Range(-1, 0, 3) is 0.
        /// </summary>
        public static int Range(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static float Abs(float value)
        {
            return value < 0 ? -value : value;
        }
    }
}
