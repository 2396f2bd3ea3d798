/*
 * Defines the alliance worship panel, whose shown behaviour is the base panel's show step.
 * IntialValues looks up no widgets and attaches no handlers. Show sends no data query.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Object = UnityEngine.Object;
using LJMsgArg = Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg;
using LJUIDataChat = Cymevel.Mercenary2.UI.Data.LJUIDataChat;
using LJGame = Cymevel.Mercenary2.LJGame;
using MsgTarget = Cymevel.Mercenary2.Message.MsgTarget;
using LJDtQueryParam = Cymevel.Mercenary2.Data.LJDtQueryParam;
using LJMsgDtOperation = Cymevel.Mercenary2.Message.LJMsgDtOperation;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJMsgDtQuery = Cymevel.Mercenary2.Message.LJMsgDtQuery;
using LJData = Cymevel.Mercenary2.Data.LJData;
using LJUIImage = Cymevel.Mercenary2.UI.Show.Widget.LJUIImage;
using LJUILabel = Cymevel.Mercenary2.UI.Show.Widget.LJUILabel;
using LJUIButton = Cymevel.Mercenary2.UI.Show.Widget.LJUIButton;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceWorship : LJUIPanel
    {

        /// <summary>
        /// A public event name whose text equals the constant's own name.
        /// </summary>
        public const string BtnManagerEvent = "BtnManagerEvent";
        public LJUIButton _btnManager;



        public LJUIPanelAllianceWorship(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
        }

        /// <summary>
        /// Returns false when the base panel refuses to show, and true otherwise.
        /// </summary>
        public override bool Show(LJMsgArg arg)
        {
            if (!base.Show(arg))
                return false;

            return true;
        }


        #region  callback


        /// <summary>
        /// OnDataQuery and FillData are private and take no action.
        /// </summary>
        void OnDataQuery(LJData data)
        {

        }

        void FillData()
        {
        }

        #endregion


    }
}
