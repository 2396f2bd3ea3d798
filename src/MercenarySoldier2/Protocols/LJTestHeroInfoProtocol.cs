/*
 * Test command naming one hero id whose information is requested.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestHeroInfoProtocol : LJClientSendProtocolBase {
        public int HeroId {
            get;
            set;
        }
    }
}
