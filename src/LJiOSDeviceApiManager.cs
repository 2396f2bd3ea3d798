/*
 * Lazily created singleton with static iOS device queries. As written, each getter returns a fixed
 * value on every platform: -1 from GetDeviceBrightnessLevel and GetSystemVersion, an empty string
 * from GetIosIDFA and GetIosIDFV, and false from DoesIosIDFAEnabled. SetDeviceBrightnessLevel
 * changes nothing.
 */
using UnityEngine;

public class LJiOSDeviceApiManager
{
	 private static LJiOSDeviceApiManager mInstance = null;

    public static LJiOSDeviceApiManager Instance
    {
        get
        {
            if (mInstance==null)
            {
                mInstance = new LJiOSDeviceApiManager();
            }
            return mInstance;
        }
    }
	
	
	public static float GetDeviceBrightnessLevel()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return -1;
		}
		return -1;

	}

	public static void SetDeviceBrightnessLevel(float level)
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{

			return;
		}

	}

	public static float GetSystemVersion()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{

			return -1;
		}
		return -1;
	}


	public static string GetIosIDFA()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return string.Empty;
		}
        return string.Empty;
	}

	public static string GetIosIDFV()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return string.Empty;
		}
        return string.Empty;
	}

	public static bool DoesIosIDFAEnabled()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		return false;
	}

}
