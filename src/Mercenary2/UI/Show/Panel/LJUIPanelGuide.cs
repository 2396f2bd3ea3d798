using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The guide overlay (75): the step's text, and a tap that its logic hands on to the guided
    /// object.
    /// </summary>
    public class LJUIPanelGuide : LJUIPanel
    {
        public const string UIClickEvent = "UIClickEvent";

        private LJUILabel labelContent;
        private LJUIButton btnClick;

        public LJUIPanelGuide(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            labelContent = FindWidget<LJUILabel>("LJUILabelContent");
            btnClick = FindWidget<LJUIButton>("LJUIButtonClick");
            btnClick.AddMsgHandler(OnClick);
        }

        public override bool SetData(LJUIData data)
        {
            if (!base.SetData(data))
            {
                return false;
            }
            LJUIDataGuide guide = data as LJUIDataGuide;
            if (guide != null)
            {
                labelContent.SetText(LJUIUtils.Instance.GetString(guide.content));
                LJGlobal.guiderTargetObj = FindTarget(guide.panelOrScreenName, guide.targetWigetName);
            }
            return true;
        }

        /// <summary>
        /// The object the step points at: the widget of that name on the shown panel of that
        /// name, or else the scene object of that name (a city building).
        /// </summary>
        private static GameObject FindTarget(string panelName, string targetName)
        {
            GameObject panel = string.IsNullOrEmpty(panelName) ? null : GameObject.Find(panelName);
            Transform target = panel != null ? LJUIWidget.FindChildIn(panel.transform, targetName) : null;
            return target != null ? target.gameObject : GameObject.Find(targetName);
        }

        private void OnClick(object obj)
        {
            SendMessage(UIClickEvent);
        }
    }
}
