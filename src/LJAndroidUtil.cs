/*
 * Reads the device's Wi-Fi MAC address through Unity's Java bridge. It goes from the current
 * activity to its "wifi" system service, then to the connection info, and returns that object's
 * getMacAddress string. Each Java proxy is released by its using block.
 */
using UnityEngine;

public class LJAndroidUtil
{
    public static string GetMacAddress()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject wifi = jo.Call<AndroidJavaObject>("getSystemService", "wifi"))
                {
                    using (AndroidJavaObject info = wifi.Call<AndroidJavaObject>("getConnectionInfo"))
                    {
                        return info.Call<string>("getMacAddress");
                    }
                }
            }
        }
    }
}
