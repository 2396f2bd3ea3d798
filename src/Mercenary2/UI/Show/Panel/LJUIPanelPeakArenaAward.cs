/*
 * Shows the coin reward screen for the peak arena. Show asks the data layer for the peak arena
 * data, and OnDataQuery receives it, stores the coin count and fills the icon, title and amount
 * widgets. The confirm button sends a claim-award operation to the data layer and then raises
 * BtnOkEvent so the owner can react, but only when the stored count is above zero. IntialValues
 * must run before Show and before any click, because it looks up the widgets and attaches the
 * button handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

/// <summary>
/// 巅峰竞技场胜利场景奖励界面
/// </summary>
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPeakArenaAward : LJUIPanel
    {
        /// <summary>
        /// Event name raised to the panel's owner after a reward claim has been sent.
        /// </summary>
        public const string BtnOkEvent = "BtnOkEvent";
 
        private LJUIButton _btnAward = null;
        private LJUIImage _IconAward = null;
        private LJUILabel _AwardTitle = null;
        private LJUILabel _AwardNum = null;

        /// <summary>
        /// 降临石头数量
        /// </summary>
        private int _curAwardNum = 0;

        //巅峰竞技场数据
        private LJDtPeakedNessArena _dtPeakedArena = null;

        public LJUIPanelPeakArenaAward(int id)
            : base(id)
        {

        }

        public override void IntialValues()
        {
            _btnAward = FindWidget_Quick<LJUIButton>("LJUIButtonConfirm");
            _IconAward = FindWidget_Quick<LJUIImage>("LJUIImageMoney");
            _AwardTitle = FindWidget_Quick<LJUILabel>("LJUILabelAwardFirst");
            _AwardNum = FindWidget_Quick<LJUILabel>("LJUILableNM");

            // OnBtnOKClick runs on every confirm click from here on.
            _btnAward.AddMsgHandler(OnBtnOKClick);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;

            // A default query parameter requests the base peak arena data, and the reply comes
            // back through OnDataQuery.
            LJDtPeakedNessArena.QPPeakedNessArenaBase queryParam = new LJDtPeakedNessArena.QPPeakedNessArenaBase();

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness,
                                 OnDataQuery,
                                 new LJDtQueryParam[] { queryParam }));

            return true;
        }

        /// <summary>
        /// 初始化UI界面
        /// </summary>
        private void InitUI()
        {
            // Without arena data nothing is drawn, so the widgets keep their prefab defaults.
            if (null == _dtPeakedArena)
                return;
       
                if (null != _IconAward)
                {
                    // The icon always shows the SublimeCoin currency, whatever the data holds.
                    String iconName = LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.SublimeCoin);
                    _IconAward.SetSpriteByName(iconName);
                }

                if (null != _AwardTitle)
                {
                    _AwardTitle.SetTextByKeyWord("PeakedAward", string.Empty, string.Empty);
                }

                if (null != _AwardNum)
                {
                    // Shows the cached count set in OnDataQuery, for example "12" when
                    // mSublimeCoinNum is 12.
                    _AwardNum.SetText(_curAwardNum.ToString(), 0);
                }
            
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPeakedNessArena)
            {
                _dtPeakedArena = data as LJDtPeakedNessArena;
                // The count is copied into a field so the click handler can check it without
                // reading the data object.
                _curAwardNum = _dtPeakedArena.mSublimeCoinNum;
            }
            if (null != _dtPeakedArena)
            {
                InitUI();
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
        }

        public override void Destroy()
        {
            //清理内存，清理对象池
            _btnAward = null;

            if (null != _IconAward)
                _IconAward.Destroy();
            _IconAward = null;
            _AwardNum = null;
            base.Destroy();
        }

        //确认按钮点击事件
        private void OnBtnOKClick(object data)
        {
            // With a count of zero or below the click does nothing, so no operation is sent and
            // BtnOkEvent is not raised.
            if (_curAwardNum <= 0)
                return;
            //发送给服务端获取奖励的操作
            LJDtPeakedNessArena.OPPeakedGetAward operatPara = new LJDtPeakedNessArena.OPPeakedGetAward();
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness, operatPara));

            // Raised only after the claim operation message has gone out to the data layer.
            SendMessage(BtnOkEvent);  
        }
     }
}
