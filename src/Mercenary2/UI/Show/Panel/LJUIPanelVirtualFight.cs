namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The blank panel a boss mission shows in the fight field's place while the battle runs;
    /// its logic (LJUILogicVirtualFight) only listens.
    /// </summary>
    public class LJUIPanelVirtualFight : LJUIPanel
    {
        public LJUIPanelVirtualFight(int id) : base(id)
        {
        }
    }
}
