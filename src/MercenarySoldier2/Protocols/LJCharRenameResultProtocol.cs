/*
 * Rename result giving the accepted new name and the DateTime at which the name changed.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJCharRenameResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 昵称(不能带有特殊字符、特殊emoji字符，可带空格，不能全为空格，忽略头尾空格和换行，长度须验证为4-20，必须唯一)
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// 改名时间
        /// </summary>
        public DateTime ChangeNameTime { get; set; }

    }
}
