/// <summary>
/// Where a Unity Ads video was asked for (LJUnityAds.ShowAdvertisement).
/// </summary>
public enum SHOWADSTYPE
{
    ADS_QUEST,
    ADS_BUY,
}
