/*
 * Test command carrying an int amount of contribution to add.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestAddContributionProtocol : LJClientSendProtocolBase {
        public int Contribution {
            get;
            set;
        }
    }
}
