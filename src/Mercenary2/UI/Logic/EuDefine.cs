namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Error codes the screens show themselves; the text of each is the language key "E_S" + code.
    /// </summary>
    public class EuDefine
    {
        public enum ReturnCode
        {
            result_no_resource_point = 204,
        }
    }
}
