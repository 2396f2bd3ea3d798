/*
 * Panel logic for the alliance-battle entry screen. After base initialization it registers one
 * handler that routes base panel events and string button messages. Showing the panel clears its
 * data with SetData(null); hide events do nothing. Button strings lead to closing back to the
 * alliance screens, starting or joining a battle, or opening history, shop, sign-up or rule
 * panels. UI panels open either through LJUIUtils or by sending an LJMsgUIShow message, and battle
 * joins go as an operation message to the alliance-battle data module.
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
  using System;

  public class LJUILogicAllianceBattleBegin : LJUILogic
  {
    public LJUILogicAllianceBattleBegin(byte id, LJUIPanel panel) : base(id, panel) { }

    /// <summary>
    /// The handler is registered only when base initialization succeeds, and a false result is
    /// passed on to the caller.
    /// </summary>
    protected override bool Initial()
    {
      if (base.Initial())
      {
        Panel.AddMsgHandler(OnPanelMsgHandler);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Objects that are neither a base panel message nor a string are dropped.
    /// </summary>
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
    /// A string that matches no entry is ignored.
    /// </summary>
    private void ProcessPanelMessage(string message)
    {
      if (message.CompareTo("OnClickAllianceBattle") == 0)
      {
        AllianceBattleBegin();
      }
      else if (message.CompareTo("OnClickHistory") == 0)
      {
        AllianceBattleHistroy();
      }
      else if (message.CompareTo("OnClickHonourshop") == 0)
      {
        AllianceBattleHonourshop();
      }
      else if (message.CompareTo("OnClickSingupInfo") == 0)
      {
        AllianceBattleSingupInfo();
      }
      else if (message.CompareTo("OnClickState") == 0)
      {
        AllianceBattleState();
      }
      else if (message.CompareTo("CloseBtnClickEvent") == 0)
      {
        AllianceBattleClose();
      }
    }

    /// <summary>
    /// Hides this panel, then shows the main and alliance-main panels in that order.
    /// </summary>
    public void AllianceBattleClose()
    {
      LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleBegin);
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain, false, false, false, null);
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain, true, false, true, null);
    }

    /// <summary>
    /// Chairman and Presbyter can open the battle-number panel only when EnrollPeople is at least
    /// 10; for example 9 shows error 207 and 10 opens the panel. Every other vocation sends a join
    /// operation to the alliance-battle data module instead.
    /// </summary>
    public void AllianceBattleBegin()
    {
      if (LJUIDataAlliance.Instance.AllianceDt.GetMyVocation() == LJAllianceJobType.Chairman || LJUIDataAlliance.Instance.AllianceDt.GetMyVocation() == LJAllianceJobType.Presbyter)
      {
        if (LJUIDataAllianceBattle.Instance.EnrollPeople < 10)
        {
          LJUIUtils.Instance.ShowUIErrorInfo(207, string.Empty);
        }
        else
        {
          var parameter = new LJMsgUIShow.MsgArg();
          parameter.IsModel = true;
          parameter.IsCloseAuto = true;
          LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdAllianceBattleNumber, parameter));
        }
      }
      else
      {
        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, new LJDtOperationParam[] { new LJDtAllianceBattle.OPAllianceBattleJoin() }));
      }
    }

    public void AllianceBattleHistroy()
    {
      var parameter = new LJMsgUIShow.MsgArg();
      parameter.IsModel = true;
      parameter.IsCloseAuto = true;
      LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdAllianceBattleHistory, parameter));
    }

    public void AllianceBattleHonourshop()
    {
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleShop, true, false, true, null);
    }

    public void AllianceBattleSingupInfo()
    {
      LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleSingUp, true, false, true, null);
    }

    /// <summary>
    /// The rule tips type is stored on the shared LJUIDataSign instance before the show message is
    /// sent, so it is already set when the tips panel is asked to open, modally and with
    /// auto-close.
    /// </summary>
    public void AllianceBattleState()
    {
      LJUIDataSign.Instance.wordsTipsType = WordsTipsType.AllianceBattleRule;
      var parameter = new LJMsgUIShow.MsgArg();
      parameter.IsModel = true;
      parameter.IsCloseAuto = true;
      LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUITipsInfo, parameter));
    }
  }
}
