using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// The alliance icon picker (107): one button a choice of LJUIDataAlliance.IconListShow; a tap
	/// picks that icon and closes. Opened by the begin screen (which passes itself in the show arg,
	/// for its create icon) or by the settings screen (told through ChangeIconCb).
	/// </summary>
	public class LJUIPanelAllianceIcon : LJUIPanel
	{
		private const string ItemName = "LJUIItemIcon";
		private LJUIScrollist _list;
		private LJUIPanelAllianceBegin _begin;

		public LJUIPanelAllianceIcon(int id) : base(id)
		{ }

		public override void IntialValues()
		{
			_list = FindWidget<LJUIScrollist>("LJUIScrollListIcon");
		}

		public override bool Show(LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}
			_begin = arg.obj as LJUIPanelAllianceBegin;
			LJUIDataAlliance.Instance.GetIcons();
			_list.CreateItems(LJUIDataAlliance.Instance.IconListShow.Count, ItemName);
			for (int i = 0; i < LJUIDataAlliance.Instance.IconListShow.Count; i++)
			{
				_list.FindWidget<LJUIImage>(ItemName + i, "LJUIImageIcon").SetIcon(LJUIDataAlliance.Instance.IconListShow[i]);
				LJUIButton button = _list.FindWidget<LJUIButton>(ItemName + i, "LJUIButtonIcon");
				button.userData = i.ToString();
				button.AddMsgHandler(OnClickIcon);
			}
			return true;
		}

		private void OnClickIcon(object obj)
		{
			int id = LJUIDataAlliance.Instance.IconListShow[int.Parse(((LJUIButton)obj).userData)];
			LJUIDataAlliance.Instance.ChangedIconId = id;
			if (_begin != null)
			{
				_begin.SetCreatIconId(id);
			}
			else
			{
				LJUIDataAlliance.Instance.ChangeIconCb(null);
			}
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceIcon);
		}
	}
}
