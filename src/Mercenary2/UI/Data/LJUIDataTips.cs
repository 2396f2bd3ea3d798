namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// One message for the tips panel (LJUIUtils.ShowTipInfo).
    /// </summary>
    public class LJUIDataTips : LJUIData
    {
        public string Content;
    }
}
