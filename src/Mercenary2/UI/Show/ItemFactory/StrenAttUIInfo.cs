namespace Cymevel.Mercenary2.UI.Show.ItemFactory
{
    /// <summary>
    /// One attribute line of the enhance screen: its text now and after the enhancement (empty
    /// when it does not change).
    /// </summary>
    public class StrenAttUIInfo
    {
        public string OldAttr;
        public string NewAttr;
    }
}
