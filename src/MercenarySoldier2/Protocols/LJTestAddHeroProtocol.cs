/*
 * Test command that names a single hero id to add.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddHeroProtocol : LJClientSendProtocolBase {
        public int HeroId {
            get;
            set;
        }
    }
}
