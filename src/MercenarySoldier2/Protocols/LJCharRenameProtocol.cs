/*
 * A rename request. Name is sent as given, with no length or null check here.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 角色重命名
    /// </summary>
    public class LJCharRenameProtocol : LJClientSendProtocolBase
    {

        public LJCharRenameProtocol()
        {

        }

        public string Name { get; set; }

    }
}
