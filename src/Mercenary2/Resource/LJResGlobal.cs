/*
 * Fixed ids in two groups, IdPkt and IdRes. The groups reuse 0 to 2, so IdPktCfgPacket and
 * IdResCfgPacket are both 1. The IdRes constants mix byte and int types, and only the int ones can
 * hold numbers like 159991.
 */
namespace Cymevel.Mercenary2.Resource
{
    public static class LJResGlobal
    {
        public const byte IdPktGameInfo = 0;
        public const byte IdPktCfgPacket = 1;
        public const byte IdPktCfgResource = 2;

        public const int IdResGameConfig = 0;
        public const byte IdResCfgPacket = 1;
        public const byte IdResCfgResource = 2;
        public const byte IdResCfgConfig = 3;

        public const byte IdResUIRoot = 10;
        public const int IdCityBg = 159991;
        public const int IdCityBgNight = 159992;
        public const int IdShadow = 159807;
        public const int IdSceneLogin = 1000;
        public const int IdSceneCity = 1001;
        public const int IdSceneBattle = 1002;
        public const int IdCharacterRenleinan7 = 10000;
    }
}
