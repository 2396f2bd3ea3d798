// Stand-in for the Kontagent (Upsight) analytics SDK: reporting is not available, so every call does nothing.
using System.Collections.Generic;

public static class KontagentBinding
{
    public static void startSession(string apiKey, bool enableTestMode, string senderId, bool enableAcquisitionTracking,
        string customId, string apiKeyForTimezone, string timezoneOffset, string fbAppId, bool enableDebug)
    {
    }

    public static void stopSession()
    {
    }

    public static void sendDeviceInformation(Dictionary<string, string> optionalParams)
    {
    }

    public static void revenueTracking(int value, Dictionary<string, string> optionalParams)
    {
    }

    public static void customEvent(string eventName, Dictionary<string, string> optionalParams)
    {
    }
}
