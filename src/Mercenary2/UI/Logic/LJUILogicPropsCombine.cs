/*
 * Routes messages from the props combine panel. Only the close button string triggers any action.
 * It hides this panel and then reopens whichever select panel had flagged itself as the opener.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicPropsCombine : LJUILogic
	{
		public LJUILogicPropsCombine(byte id, LJUIPanel panel) : base(id, panel)
		{
		}

		/// <summary>
		/// The handler is registered only when base initialisation succeeds. A failed base leaves
		/// the panel's messages unhandled here.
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
		/// Panels send either a PanelBaseMessage enum value or a plain event string. Any other
		/// object type is ignored.
		/// </summary>
		void OnPanelMsgHandler(object obj)
		{
			if (obj is LJUIDefine.PanelBaseMessage)
			{
				ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
			}
			else if (obj is string)
			{
				string msg = (string)obj;
				ProcessPanelMessage(msg);
			}
		}

		void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
		}

		/// <summary>
		/// The order matters: the combine panel is hidden before a select panel is shown. Each flag
		/// is cleared before it acts, so it works only once. If both flags are set, both select
		/// panels are shown.
		/// </summary>
		void ProcessPanelMessage(string message)
		{
			if (message.CompareTo("CloseBtnClickEvent") == 0)
			{
				LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPropsCombine);
                if (LJUIDataProps.Instance.OpenFromPanelPropsSelect)
                {
                    LJUIDataProps.Instance.OpenFromPanelPropsSelect = false;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsSelect);
                }
                if (LJUIDataAlliancePropSelect.Instance.OpenFromPanelPropsSelect)
                {
                    LJUIDataAlliancePropSelect.Instance.OpenFromPanelPropsSelect = false;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAlliancePropSelect);
                }
			}
		}
	}
}
