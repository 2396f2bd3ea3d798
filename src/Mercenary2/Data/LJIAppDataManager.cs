namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Guidance ids of the app: map ids from AppGuide_AlliancelTuitu on are the alliance campaign's
    /// maps, which open no new-map prompt on the story map.
    /// </summary>
    public class LJIAppDataManager
    {
        public enum AppGuidance
        {
            AppGuide_AlliancelTuitu = 1000,
        }
    }
}
