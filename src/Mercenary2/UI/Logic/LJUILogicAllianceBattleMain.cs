/*
 * Logic for the alliance-battle main panel. It registers one handler after base initialization;
 * base panel events do nothing. Two button strings are acted on: closing hides this panel and
 * returns to the alliance and main screens, and the rules button opens the tips panel. Unlike the
 * entry-screen logic, the tips panel here is opened directly through LJUIUtils rather than by
 * sending a show message.
 */
namespace Cymevel.Mercenary2.UI.Logic
{
  using Cymevel.Mercenary2;
  using Cymevel.Mercenary2.Data;
  using Cymevel.Mercenary2.Message;
  using Cymevel.Mercenary2.UI;
  using Cymevel.Mercenary2.UI.Data;
  using Cymevel.Mercenary2.UI.Show;
  using Cymevel.Mercenary2.UI.Show.Panel;
  using Cymevel.Mercenary2.UI.Show.Widget;
  using Cymevel.Mercenary2.UI.Utils;
  using Cymevel.MercenarySoldier2.Protocols;

  public class LJUILogicAllianceBattleMain : LJUILogic
  {
    public LJUILogicAllianceBattleMain(byte id, LJUIPanel panel) : base(id, panel) { }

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
    /// Exact string cases; any other message falls through the switch and does nothing.
    /// </summary>
    private void ProcessPanelMessage(string message)
    {
      switch (message)
      {
        case "CloseBtnClickEvent":
          OnCloseBtnClick();
          break;
        case "OnClickState":
          AllianceBattleState();
          break;
      }
    }

    /// <summary>
    /// The tips type must be stored on the shared LJUIDataSign instance before ShowPanel, so it is
    /// already set when the panel opens.
    /// </summary>
    public void AllianceBattleState()
    {
      LJUIDataSign.Instance.wordsTipsType = WordsTipsType.AllianceBattleRule;
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUITipsInfo, true, true, false, null);
    }

    /// <summary>
    /// Hides this panel first, then shows the alliance-main panel followed by the main panel.
    /// </summary>
    private void OnCloseBtnClick()
    {
      LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleMain);
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain, true, false, false, null);
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain, false, false, false, null);
    }
  }
}
