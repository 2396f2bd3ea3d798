using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The handbook's equipment page (panel 73); its attribute text is what the reward panels
    /// show for an equipment.
    /// </summary>
    public class LJUIPanelBookEquipInfo : LJUIPanel
    {
        private LJUILabel nameLabel;
        private LJUILabel descLabel;
        private LJUILabel attrLabel;
        private LJUIImage iconImage;

        public LJUIPanelBookEquipInfo(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            nameLabel = FindWidget<LJUILabel>("LJUILabelEquipName");
            descLabel = FindWidget<LJUILabel>("LJUILabelEquipDesc");
            attrLabel = FindWidget<LJUILabel>("LJUILabelEquipAttr");
            iconImage = FindWidget<LJUIImage>("LJUIImageEquipIcon");
        }

        /// <summary>
        /// Shows the equipment the handbook picked last (LJUIDataBook.CurCheckEquipId).
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJDtEquipTab tab = LJUIUtils.Instance.GetEquipTab(LJUIDataBook.Instance.CurCheckEquipId);
            if (tab != null)
            {
                nameLabel.SetTextByKeyWord(tab.Name);
                descLabel.SetTextByKeyWord(tab.Desc);
                attrLabel.SetText(GetEquipAttribute(tab.Id));
                iconImage.SetIcon(tab.IconResId);
            }
            return true;
        }

        /// <summary>
        /// One line per attribute of the equipment ("name +value"), attribute key k naming
        /// AttrEnum member 2000 + k; empty when the equipment has no row.
        /// </summary>
        public static string GetEquipAttribute(int equipId)
        {
            LJDtEquipTab tab = LJUIUtils.Instance.GetEquipTab(equipId);
            if (tab == null || tab.AttrTypes == null)
            {
                return string.Empty;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<byte, float> kvp in tab.AttrTypes)
            {
                AttrEnum attr = (AttrEnum)(ushort)(kvp.Key + 2000);
                lines.Add(string.Format("{0} +{1}", LJUIUtils.Instance.GetString(attr.ToString()), kvp.Value));
            }
            return string.Join("\n", lines.ToArray());
        }
    }
}
