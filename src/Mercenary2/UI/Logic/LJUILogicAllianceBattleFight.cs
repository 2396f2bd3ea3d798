/*
 * Logic for the alliance-battle fight panel. It registers one handler after base initialization,
 * but both processing methods are empty, so every base event and string message it routes has no
 * effect.
 */
namespace Cymevel.Mercenary2.UI.Logic
{
  using Cymevel.Mercenary2;
  using Cymevel.Mercenary2.Message;
  using Cymevel.Mercenary2.UI;
  using Cymevel.Mercenary2.UI.Show;
  using Cymevel.Mercenary2.UI.Show.Panel;
  using Cymevel.Mercenary2.UI.Show.Widget;

  public class LJUILogicAllianceBattleFight : LJUILogic
  {
    public LJUILogicAllianceBattleFight(byte id, LJUIPanel panel) : base(id, panel) { }

    protected override bool Initial()
    {
      if (base.Initial())
      {
        Panel.AddMsgHandler(OnPanelMsgHandler);
        return true;
      }
      return false;
    }

    private void OnPanelMsgHandler(object obj)
    {
      if (obj is LJUIDefine.PanelBaseMessage)
      {
        ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
      }
      else if (obj is string)
      {
        var msg = (string)obj;
        ProcessPanelMessage(msg);
      }
    }

    private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
    {
    }

    private void ProcessPanelMessage(string message)
    {
    }
  }
}
