/*
 * Panel type that only passes its id to the LJUIPanel constructor.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
  public class LJUIPanelActivityPurchase : LJUIPanel
  {
    public LJUIPanelActivityPurchase(int id) : base(id) { }
  }
}
