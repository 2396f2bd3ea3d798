/*
 * Logic for the alliance-battle failure panel. After base initialization it registers one handler.
 * On show it clears the panel's data with SetData(null); hide and auto-hide events and every
 * string message do nothing.
 */
namespace Cymevel.Mercenary2.UI.Logic
{
  using Cymevel.Mercenary2;
  using Cymevel.Mercenary2.Data;
  using Cymevel.Mercenary2.Message;
  using Cymevel.Mercenary2.UI;
  using Cymevel.Mercenary2.UI.Show;
  using Cymevel.Mercenary2.UI.Show.Panel;
  using Cymevel.Mercenary2.UI.Show.Widget;

  public class LJUILogicAllianceBattleFailed : LJUILogic
  {
    public LJUILogicAllianceBattleFailed(byte id, LJUIPanel panel) : base(id, panel) { }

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
      switch (message)
      {
        case LJUIDefine.PanelBaseMessage.PanelShow:
          {
            Panel.SetData(null);
            break;
          }
        case LJUIDefine.PanelBaseMessage.PanelHide:
          {
            break;
          }
        case LJUIDefine.PanelBaseMessage.PanelAutoHide:
          {
            break;
          }
      }
    }

    /// <summary>
    /// String messages are routed here after the type check and then ignored.
    /// </summary>
    private void ProcessPanelMessage(string message)
    {
    }
  }
}
