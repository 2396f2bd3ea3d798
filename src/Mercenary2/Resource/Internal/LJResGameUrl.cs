using System.Collections;
using UnityEngine;

namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>
    /// The game URL setting (Resources/GameUrl): where the game config is fetched from, and the
    /// version shown on the login screen.
    /// </summary>
    public class LJGameUrlInfo
    {
        public string Url { get; set; }
        public string ShowVersion { get; set; }
    }

    /// <summary>
    /// Reads the game URL setting. LJGame waits for Url before it starts loading.
    /// </summary>
    public static class LJResGameUrl
    {
        private const string SettingPath = "GameUrl";

        public static LJGameUrlInfo urlInfo { get; private set; } = new LJGameUrlInfo();

        /// <summary>
        /// URL of the game config (resource id 0); empty until the setting is read.
        /// </summary>
        public static string Url { get; private set; }

        /// <summary>
        /// Reads the setting on the next frame; logs an error and leaves Url empty when the
        /// setting is missing or has no URL, so the game waits at the logo.
        /// </summary>
        public static IEnumerator LoadGameUrlAysnc()
        {
            yield return null;
            if (!Load())
            {
                Debug.LogError("LJResGameUrl: no game URL in Resources/" + SettingPath);
            }
        }

        public static bool Load()
        {
            TextAsset asset = Resources.Load<TextAsset>(SettingPath);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return false;
            }
            LJGameUrlInfo info = new JsonFx.Json.JsonReader(asset.text).Deserialize<LJGameUrlInfo>();
            if (info == null || string.IsNullOrEmpty(info.Url))
            {
                return false;
            }
            urlInfo = info;
            Url = info.Url;
            return true;
        }
    }
}
