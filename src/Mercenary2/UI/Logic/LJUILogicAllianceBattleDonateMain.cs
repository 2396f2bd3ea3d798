/*
 * Logic for the donation main panel. It registers one handler after base initialization; base
 * panel events are accepted but do nothing. String messages send a donate operation carrying the
 * shared DonateType, send a clear-cooldown operation, or hide the panel. Both operations go as
 * messages to the alliance-battle data module, and this class does not listen for their results.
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
  using System;

  public class LJUILogicAllianceBattleDonateMain : LJUILogic
  {
    public LJUILogicAllianceBattleDonateMain(byte id, LJUIPanel panel) : base(id, panel) { }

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

    private void ProcessPanelMessage(string message)
    {
      if (message.CompareTo("DonateItem") == 0)
      {
        DonateItem();
      }
      else if (message.CompareTo("CloseBtnClickEvent") == 0)
      {
        CloseBtnClickEvent();
      }
      else if (message.CompareTo("ClearCdTime") == 0)
      {
        ClearCdTime();
      }
    }

    /// <summary>
    /// Only the donation type is set here, with no Items, unlike the donate-select logic, which
    /// also sends the chosen item counts.
    /// </summary>
    private void DonateItem()
    {
      var da = new LJDtAllianceBattle.OPAllianceBattleDonate();
      da.DonationType = LJUIDataAllianceBattle.Instance.DonateType;
      LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, new LJDtOperationParam[] { da }));
    }

    /// <summary>
    /// Carries no parameters, and the request goes out every time the message arrives.
    /// </summary>
    private void ClearCdTime()
    {
      LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, new LJDtOperationParam[] { new LJDtAllianceBattle.OPAllianceBattleClearDonateCD() }));
    }

    private void CloseBtnClickEvent()
    {
      LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleDonateMain);
    }
  }
}
