using System;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Daily sign-in panel (40): one row per day of the month's awards with the count signed so
    /// far. Today's row (the next one after the days signed, once a day) can be signed; the day
    /// just signed can be signed again for the double reward from its VIP level, or needs that
    /// level (a paid make-up). A row click sends ItemClickEvent with LJUIDataSign.itemIndex set.
    /// </summary>
    public class LJUIPanelSign : LJUIPanel
    {
        private LJUIScrollist _list;
        private LJUILabel _labelTimes;

        public LJUIPanelSign(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _list = FindWidget<LJUIScrollist>("LJUIScrollListSign");
            _labelTimes = FindWidget<LJUILabel>("LJUILabelSignTimes");
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => SendMessage(CloseBtnClickEvent));
            FindWidget<LJUIButton>("LJUIButtonSignInfo").AddMsgHandler(obj => SendMessage("SignInfoBtnClickEvent"));
        }

        public override bool SetData(LJUIData data)
        {
            LJUIDataSign sign = data as LJUIDataSign;
            if (!base.SetData(data) || sign == null)
            {
                return false;
            }
            // The sign day rolls over at 05:00 server time, as LJUILogicSign counts it.
            bool signedToday = sign.lastSigninTime.Ticks > TimeSpan.TicksPerDay && sign.lastSigninTime.AddHours(-5).Date == LJTime.ServerTime.AddHours(-5).Date;
            _labelTimes.SetText(sign.signinTimes.ToString());
            _list.CreateItems(sign.signList.Count, "LJUIItem");
            for (int i = 0; i < sign.signList.Count; i++)
            {
                SignItem item = sign.signList[i];
                bool doubleDay = signedToday && i == sign.signinTimes - 1 && item.DoubleLevel != 0 && sign.signinDouble != sign.signinTimes;
                item.canSign = (!signedToday && i == sign.signinTimes) || (doubleDay && sign.vipLevel >= item.DoubleLevel);
                item.needPay = doubleDay && sign.vipLevel < item.DoubleLevel;
                _list.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageIcon").SetIcon(item.IconId);
                string name = item.AwardName.Length > 0 ? LJUIUtils.Instance.GetString(item.AwardName) : LJUIUtils.Instance.GetMoneyNameByType((LJDropDownEnum)item.AwardType);
                _list.FindWidget<LJUILabel>("LJUIItem" + i, "LJUILabelName").SetText(name + " x" + item.AwardNum);
                _list.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageSigned").SetVisible(i < sign.signinTimes);
                _list.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageCanSign").SetVisible(item.canSign);
                LJUIButton button = _list.FindWidget<LJUIButton>("LJUIItem" + i, "LJUIButtonItem");
                button.userData = i.ToString();
                button.AddMsgHandler(OnItemClick);
            }
            return true;
        }

        private void OnItemClick(object obj)
        {
            LJUIDataSign.Instance.itemIndex = int.Parse(((LJUIButton)obj).userData);
            SendMessage("ItemClickEvent");
        }

        public override void Destroy()
        {
            _list = null;
            _labelTimes = null;
            base.Destroy();
        }
    }
}
