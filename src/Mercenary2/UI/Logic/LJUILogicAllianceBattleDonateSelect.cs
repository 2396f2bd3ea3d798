/*
 * Logic for the donation item selection panel. Showing it subscribes OnDataChange to
 * alliance-battle data changes and queries alliance data, which OndataQuery caches in _alliance.
 * Clicking donate sends the shared DonateType and DonateItem as one operation. When a
 * donate-result operation arrives, the shared items are cleared, the returned honour is copied
 * into the cached alliance, and the panel closes, which removes the subscription before hiding.
 * The query must have filled _alliance before a result arrives, because OnDataChange writes to it
 * directly.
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
  using System.Collections.Generic;

  public class LJUILogicAllianceBattleDonateSelect : LJUILogic
  {
    /// <summary>
    /// Set only by OndataQuery and stays null until that query answers.
    /// </summary>
    public LJDtAlliance _alliance;

    public LJUILogicAllianceBattleDonateSelect(byte id, LJUIPanel panel) : base(id, panel) { }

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
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OndataQuery, new LJDtQueryParam[] { new LJDtAlliance.QPAllianceAfter() }));
            break;
          }
        case LJUIDefine.PanelBaseMessage.PanelHide:
          {
            break;
          }
        case LJUIDefine.PanelBaseMessage.PanelAutoHide:
          {
            CloseSceren();
            break;
          }
      }
    }

    /// <summary>
    /// Results that are null or of another type leave the cached value unchanged.
    /// </summary>
    public void OndataQuery(LJData data)
    {
      if (data != null && data is LJDtAlliance)
      {
        _alliance = data as LJDtAlliance;
      }
    }

    /// <summary>
    /// Every donate-result entry in changeParams clears the items, updates honour and closes the
    /// panel, so two such entries in one call run this twice; other operation types are skipped.
    /// </summary>
    public void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
    {
      if (data != null)
      {
        if (data is LJDtAllianceBattle)
        {
          for (int i = 0; i < changeParams.Count; i++)
          {
            if (changeParams[i] is LJDtAllianceBattle.OPAllianceBattleDonateRes)
            {
              var opAllianceBattleDonateRes = changeParams[i] as LJDtAllianceBattle.OPAllianceBattleDonateRes;
              LJUIDataAllianceBattle.Instance.DonateItem.Clear();
              _alliance.AllinanceHonour = opAllianceBattleDonateRes.Honour;
              CloseSceren();
            }
          }
        }
      }
    }

    private void ProcessPanelMessage(string message)
    {
      if (message.CompareTo("ClickDonate") == 0)
      {
        OnClickDonate();
      }
    }

    public void OnClickDonate()
    {
      var da = new LJDtAllianceBattle.OPAllianceBattleDonate();
      da.DonationType = LJUIDataAllianceBattle.Instance.DonateType;
      da.Items = LJUIDataAllianceBattle.Instance.DonateItem;
      LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, new LJDtOperationParam[] { da }));
    }

    /// <summary>
    /// Removing the change handler before hiding keeps later alliance-battle changes from reaching
    /// this closed panel.
    /// </summary>
    public void CloseSceren()
    {
      LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
      LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleDonateSelect);
    }
  }
}
