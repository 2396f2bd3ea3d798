/*
 * Reports device and build facts: the model and operating system strings come from Unity's
 * SystemInfo, and the game version comes from LJGlobal.Version. One shared instance is created
 * lazily the first time Instance is read.
 */
using UnityEngine;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Device facts for crash reports and settings.
    /// </summary>
    public class LJPerformanceManager
    {
        private static LJPerformanceManager instance = null;

        public static LJPerformanceManager Instance
        {
            get
            {
                // The instance is created on the first read of Instance, and every later read
                // returns that same object.
                if (instance == null)
                {
                    instance = new LJPerformanceManager();
                }
                return instance;
            }
        }

        public string GetDevicePlatformString()
        {
            return SystemInfo.deviceModel;
        }

        public string GetDeviceModel()
        {
            return SystemInfo.deviceModel;
        }

        public string GetOprationSystemVersion()
        {
            return SystemInfo.operatingSystem;
        }

        public string GetGameVersion()
        {
            return LJGlobal.Version;
        }

        public void Update()
        {
        }

        public void OnGUI()
        {
        }
    }
}
