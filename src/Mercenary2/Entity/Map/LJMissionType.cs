/*
 * Mission kinds for the map, numbered implicitly from None = 0 to AllianceTuitu = 5.
 */
namespace Cymevel.Mercenary2.Entity.Map
{
    #region enumMapTypeObject

    public enum LJMissionType
    {
        None,
        Small,
        Big,
        Elite,
        Fuben,
        AllianceTuitu
    }

    #endregion
}
