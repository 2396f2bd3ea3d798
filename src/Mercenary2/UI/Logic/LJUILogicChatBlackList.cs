/*
 * Drives the chat blacklist panel. Initial registers a panel message handler and an OnDataChange
 * handler for the player data, and the PanelDestory message unregisters the data handler.
 * PanelShow fills the panel from the shared LJUIDataChat instance, PanelAutoHide closes it, and
 * the "OnRemoveBtnClickEvent" string sends a removal request for touchTargetInfo. When the player
 * data reports OPRemoveBlackListRes, the entry at blackListTouchIndex is removed from BlackList
 * and from the panel.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;


namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicChatBlackList : LJUILogic
	{
		LJUIPanelChatBlackList blackListPanel;

		public LJUILogicChatBlackList(byte id, LJUIPanel panel)
			: base(id, panel)
		{
		}

		protected override bool Initial()
		{
			if (base.Initial())
			{
				blackListPanel = (LJUIPanelChatBlackList)Panel;
				Panel.AddMsgHandler(OnPanelMsgHandler);
				// The handler registered here is removed on PanelDestory; both use IdDtPlayerMe.
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, new DataChangeHandler(OnDataChange)));
				return true;
			}
			return false;
		}

		private void OnPanelMsgHandler(object obj)
		{
			if (obj is LJUIDefine.PanelBaseMessage)
			{
				LJUIDefine.PanelBaseMessage msg = (LJUIDefine.PanelBaseMessage)obj;
				if (msg == LJUIDefine.PanelBaseMessage.PanelAutoHide)
				{
					HidePanel();
				}
				else if (msg == LJUIDefine.PanelBaseMessage.PanelDestory)
				{
					LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, new DataChangeHandler(OnDataChange)));
				}
				else if (msg == LJUIDefine.PanelBaseMessage.PanelShow)
				{
					blackListPanel.SetData(Data.LJUIDataChat.Instance);
				}
			}
			else if (obj is string)
			{
				string msg = (string)obj;
				if (msg.CompareTo("OnRemoveBtnClickEvent") == 0)
				{
					OnRemoveBtnClick();
				}
			}
		}

		private void HidePanel()
		{
			LJUIDataChat.Instance.blackListPanelShow = false;
			blackListPanel.HideList();
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIChatBlackList));
		}

		/// <summary>
		/// 删除按钮响应
		/// </summary>
		private void OnRemoveBtnClick()
		{
			LJDtPlayerMe.OPRemoveBlackList param = new LJDtPlayerMe.OPRemoveBlackList();
			// touchTargetInfo must be set before the button is pressed, because its CharId names
			// the entry to remove.
			param.CharId = LJUIDataChat.Instance.touchTargetInfo.CharId;
			LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,new LJDtOperationParam[]{param}));//发送删除黑名单请求
		}

		private void OnDataChange(LJData data,List<LJDtOperationParam> changeParams)
		{
			if(data is LJDtPlayerMe)
			{
				foreach (LJDtOperationParam param in changeParams) 
				{
					if(param is LJDtPlayerMe.OPRemoveBlackListRes)
					{
						// The removal goes by blackListTouchIndex rather than by anything in the
						// response, so BlackList must be set and the index must still point at the
						// requested entry when the response arrives.
						LJUIDataChat.Instance.BlackList.RemoveAt(LJUIDataChat.Instance.blackListTouchIndex);
						blackListPanel.RemoveItem();
					}
				}
			}
		}
	}
}
