namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Class of a resource point (LJResourceInfo.ResourceType).
    /// </summary>
    public enum ResourceType
    {
        First = 1,
        Second = 2,
        Third = 3,
    }
}
