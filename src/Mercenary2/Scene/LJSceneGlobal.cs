/*
 * Scene ids. Most are byte, but PVPScene, ExpeditionBattle and VirtualBattle are int. Among the
 * small ids 6 is skipped, and IdResourceFight at 212 still fits in a byte.
 */
namespace Cymevel.Mercenary2.Scene
{
    public static class LJSceneGlobal
    {
        public const byte IdLogin = 1;
        public const byte IdCity = 2;
        public const byte IdMigongDay = 3;
        public const byte IdMigongNight = 4;
        public const byte IdHeroHouse = 5;
        public const byte IdNewCity = 7;
        public const byte IdNewCityNight = 8;
        public const int PVPScene=201;
        public const int ExpeditionBattle = 151;
        public const int VirtualBattle = 10;
        public const byte IdResourceFight = 212;

    }
}
