// Stands in for the Unity engine part: Social and UnityEngine.SocialPlatforms (the active platform; by default a local one that never signs in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        /// <summary>The platform in use; a plug-in (e.g. Google Play Games) sets itself here when activated.</summary>
        public static ISocialPlatform Active { get { return active ?? (active = new LocalPlatform()); } set { active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }

        /// <summary>No account service here: sign-in fails, reports fail, nothing is shown.</summary>
        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
            public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
            public void ShowAchievementsUI() { }
            public string id { get { return ""; } }
            public string userName { get { return ""; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface IAchievement
    {
        string id { get; set; }
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
    }
}
