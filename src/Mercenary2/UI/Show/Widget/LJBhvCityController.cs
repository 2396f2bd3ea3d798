namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// Whether the player may move about the city; off while a full-screen notice covers it.
    /// </summary>
    public static class LJBhvCityController
    {
        public static bool IsEnableControl = true;
    }
}
