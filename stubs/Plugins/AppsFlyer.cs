// Stand-in for the AppsFlyer SDK: attribution tracking is not available, so every call does nothing and no conversion data is sent back.
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void setCurrencyCode(string currencyCode)
    {
    }

    public static void setCustomerUserID(string customerUserId)
    {
    }

    /// <summary>The conversion data would be sent to the named object's method; nothing is sent.</summary>
    public static void loadConversionData(string callbackObject, string callbackMethod)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static void trackEvent(string eventName, string eventValue)
    {
    }
}
