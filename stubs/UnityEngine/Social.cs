// Stand-in for UnityEngine's Social API: a local user whose sign-in succeeds; every call is logged and recorded in Social.Calls.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly List<string> Calls = new List<string>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowLeaderboardUI()
        {
            Record("ShowLeaderboardUI()");
        }

        public static void ShowAchievementsUI()
        {
            Record("ShowAchievementsUI()");
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Record("ReportScore(" + score + ", " + board + ")");
            // The callback always gets true and no score is kept, only the call in Calls, unlike
            // Unity, where the callback reports whether the active social platform accepted the
            // score.
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Record("ReportProgress(" + achievementID + ", " + progress + ")");
            callback?.Invoke(true);
        }

        internal static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("Social." + call);
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Record("Authenticate()");
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
