/*
 * Shows a hint naming a newly opened map and fades in a pointer with a TweenAlpha; when the fade
 * ends the panel hides itself. Each Show reads LJUIDataMap.NewOpenMapId, looks up its map table
 * and, the first time a general map is hinted, records it in player settings and sets
 * ShowEvaluatePanel, which is otherwise cleared.
 */
using System;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelNewMapHint : LJUIPanel
    {
        LJUILabel _labelName;
        TweenAlpha _tween;

        public LJUIPanelNewMapHint(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            _labelName = FindWidget<LJUILabel>("LJUILabelName");
            _tween = FindChild("LJUIPointOut", cachedTransform).GetComponent<TweenAlpha>();
            // The finish callback hides this panel, so the hint stays up only as long as the tween
            // runs.
            _tween.SetOnFinished(new EventDelegate(OnTweenFinish));
        }

        public override bool Show(Message.LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;
            FillData();
            return true;
        }

        public override void Destroy()
        {
            // While the scale animation is unfinished, destruction is deferred through
            // delayDestroy and every reference is kept, so a later call has to finish the release.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _labelName = null;
            _tween = null;

            base.Destroy();
        }

        void FillData()
        {
            LJDtMapTab tab = LJMapManager.Instance.GetMapTab(LJUIDataMap.Instance.NewOpenMapId);
            // With no map table for the id, nothing is drawn, no fade starts and ShowEvaluatePanel
            // keeps its previous value.
            if (tab != null)
            {
                _labelName.SetTextByKeyWord(tab.MapName, string.Empty, string.Empty);
                // Rewinding before playing makes every showing replay the whole fade, even after
                // an earlier run has finished.
                _tween.ResetToBeginning();
                _tween.PlayForward();
                // Example: LastOpenMap 3 and a general map 5 give LastOpenMap 5 and
                // ShowEvaluatePanel true; showing map 5 again, or any non-general map, sets it
                // false.
                if ((LJPlayerSetting.Instance.LastOpenMap != LJUIDataMap.Instance.NewOpenMapId) && (tab.MapType == (Byte)LJMapType.General))
                {
                    LJPlayerSetting.Instance.LastOpenMap = LJUIDataMap.Instance.NewOpenMapId;
                    LJUIDataMap.Instance.ShowEvaluatePanel = true;
                }
                else
                    LJUIDataMap.Instance.ShowEvaluatePanel = false;
            }

        }

        void OnTweenFinish()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUINewMapHint);
        }
    }
}
