// Stand-in for the Google Play Games plug-in: no Google account service is reachable, so sign-in fails and every callback reports false.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform sInstance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new PlayGamesPlatform();
                }
                return sInstance;
            }
        }

        /// <summary>Makes this platform the one <see cref="Social"/> uses.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();

        public ILocalUser localUser
        {
            get { return mLocalUser; }
        }

        public bool IsAuthenticated()
        {
            // Always false, even after Authenticate; the real plug-in returns true once sign-in
            // succeeds.
            return false;
        }

        public void SignOut()
        {
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                // The callback gets false at once and nothing is sent, unlike the real plug-in.
                callback(false);
            }
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null)
            {
                callback(new IAchievement[0]);
            }
        }

        public void ShowAchievementsUI()
        {
        }
    }

    /// <summary>The player's Google account: never signed in, with an empty id.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        public string id
        {
            get { return string.Empty; }
        }

        public string userName
        {
            get { return string.Empty; }
        }

        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
