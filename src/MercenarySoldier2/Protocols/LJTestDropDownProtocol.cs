/*
 * Test command naming a drop id and whether the drop runs in quick or full mode.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestDropDownProtocol : LJClientSendProtocolBase {
        public int DropId {
            get;
            set;
        }
        /// <summary>
        /// 快速或完整操作类型  0=快速  1=完整
        /// </summary>
        public LJOptTypeEnum OptType {
            get;
            set;
        }
    }
}
