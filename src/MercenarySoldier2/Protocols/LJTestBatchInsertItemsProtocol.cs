/*
 * Test command whose Items string packs several config-id and count pairs into one comma-separated
 * text.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestBatchInsertItemsProtocol : LJClientSendProtocolBase {
        /// <summary>
        /// 批量添加的物品字符 例如："ConfigId:Num,ConfigId:Num"
        /// </summary>
        public string Items {
            get;
            set;
        }
    }
}
