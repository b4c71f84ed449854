namespace QuaroRio.Utilities
{
    public static class Constants
    {
        public static class Animation
        {
            /// <summary>
            /// Seconds the revive score takes to come in.
            /// </summary>
            public static float reviveScoreIn = 0.6f;
        }
    }
}
