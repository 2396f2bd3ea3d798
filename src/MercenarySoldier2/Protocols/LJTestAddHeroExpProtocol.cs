/*
 * Test command naming a hero by id and an int experience amount to add to it.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddHeroExpProtocol : LJClientSendProtocolBase {
        public int HeroId {
            get;
            set;
        }
        public int Exp {
            get;
            set;
        }
    }
}
