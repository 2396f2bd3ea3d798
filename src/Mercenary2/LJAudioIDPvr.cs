namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Sound resource ids of the city buildings, played when a building is tapped.
    /// </summary>
    public enum LJAudioIDPvr
    {
        CityUI_BuildBattle_Alliance = 170001,
        CityUI_BuildBattle_Arena = 170002,
        CityUI_BuildBattle_PVE = 170003,
        CityUI_Build_Shop = 170004,
        CityUI_BuildBattle_Expedition = 170005,
        CityUI_BuildBattle_Activity = 170006,
        CityUI_Create_Email = 170007,
        CityUI_Build_Mall = 170008,
        CityUI_Build_Consume = 170009,
        CityUI_Build_Maze = 170010,
    }
}
