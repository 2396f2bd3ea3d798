/*
 * Test command whose Data string lists items to delete, using the same pair format as batch
 * insert.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestDeletesItemProtocol : LJClientSendProtocolBase {
        /// <summary>
        /// 删除的物品字符 例如："ConfigId:Num,ConfigId:Num"
        /// </summary>
        public string Data {
            get;
            set;
        }
    }
}
