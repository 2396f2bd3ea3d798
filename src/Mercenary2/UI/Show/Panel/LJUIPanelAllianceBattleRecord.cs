/*
 * Lists an alliance's past and current alliance battles in a scroll list, one row per record in
 * LJUIDataAllianceBattle.AllianceBattleRecord. SetData keeps the data object and calls Filldata,
 * which creates the rows, binds each row's widgets into a HistroyRecord and fills it, treating a
 * record whose EndTime is not yet before the server time as under way. The first three rows get a
 * detail button; clicking it stores that record and its fighting flag on the shared
 * LJUIDataAllianceBattle.Instance and sends OnClickHistoryInfo. Destroy releases the row widgets
 * before the panel itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceBattleRecord : LJUIPanel
    {
        public class MyAllianceInfo
        {
            public int Logo;
            public string Name;
        }
        /// <summary>
        /// Holds the widgets of one scroll-list row; Filldata assigns every field before FillData
        /// is called.
        /// </summary>
        public class HistroyRecord
        {
            public LJUILabel FightState;
            public LJUIImage MyAllianceLogo;
            public LJUIImage CounterpartAllianceLogo;
            public LJUILabel MyAllianceName;
            public LJUILabel CounterpartAllianceName;

            public LJUIImage Win;
            public LJUIImage Lose;

            public LJUIImage Nowing;
            public LJUILabel Time1;
            public LJUIProgressBar Star1;
            public LJUILabel Time2;
            public LJUIProgressBar Star2;
            public LJUIButton InfoBtn;

            /// <summary>
            /// Own alliance logo and name come from the arguments, the opponent's from the record.
            /// An in-progress row shows Nowing and hides both outcome images; a finished row shows
            /// how many days ago the battle ended and hides Nowing plus the image for the other
            /// outcome, leaving the matching one as it was.
            /// </summary>
            public void FillData(MercenarySoldier2.Protocols.LJAllianceWorldRecord param, int Logo, string Name, bool IsFighting)
            {
                MyAllianceLogo.SetIcon(Logo);
                MyAllianceName.SetText(Name);
                CounterpartAllianceLogo.SetIcon(param.AllianceLogo);
                CounterpartAllianceName.SetText(param.AllianceName);
                if (IsFighting == true)
                {
                    Nowing.Visible = true;
                    Win.Visible = false;
                    Lose.Visible = false;
                    FightState.SetTextByKeyWord("UnderWay", string.Empty, string.Empty);
                }
                else
                {
                    DateTime time = LJTime.ServerTime;
                    // TimeSpan.Days truncates: an end 1 day 20 hours before server time shows 1.
                    FightState.SetTextByKeyWord("TimeDayBefore", (time - param.EndTime).Days.ToString(), string.Empty);
                    if (param.IsWin == true)
                    {
                        Nowing.Visible = false;
                        Lose.Visible = false;
                    }
                    else
                    {
                        Nowing.Visible = false;
                        Win.Visible = false;
                    }
                }

               // Each fighter can earn two stars: with FighterNum 5 and 7 stars the label reads
               // 7/10 and the bar 0.7. With no fighters the labels and bars are left untouched,
               // which also keeps the division off a zero total.
               int countStar= param.FighterNum * 2;
                if (param.FighterNum != 0)
                {
                    Time1.SetText(param.Statics.Stars + "/" + countStar);
                    Time2.SetText(param.EnemyStatics.Stars + "/" + countStar);
                    Star1.SetValue((float)param.Statics.Stars / (float)countStar);
                    Star2.SetValue((float)param.EnemyStatics.Stars / (float)countStar);
                }
               
            }

            /// <summary>
            /// Image widgets are destroyed; labels, bars and the button are only dereferenced.
            /// </summary>
            public void Destroy()
            {
                FightState = null;
                if (MyAllianceLogo != null)
                {
                    MyAllianceLogo.Destroy();
                    MyAllianceLogo = null;
                }
                if (CounterpartAllianceLogo != null)
                {
                    CounterpartAllianceLogo.Destroy();
                    CounterpartAllianceLogo = null;
                }
                MyAllianceName = null;
                CounterpartAllianceName = null;
                if (Win != null)
                {
                    Win.Destroy();
                    Win = null;
                }
                if (Lose != null)
                {
                    Lose.Destroy();
                    Lose = null;
                }
                if (Nowing != null)
                {
                    Nowing.Destroy();
                    Nowing = null;
                }
                Time1 = null;
                Star1 = null;
                Time2 = null;
                Star2 = null;
                InfoBtn = null;




            }
        }
        private LJUIDataAllianceBattle _alliancebattle;
        public MyAllianceInfo _Alliance;
        public List<HistroyRecord> Histroy = new List<HistroyRecord>();
        private const string ItemName = "LJUITitleBg";
        public const string OnClickHistoryInfo = "OnClickHistoryInfo";
        private LJUIScrollist _Scrollist;
        public LJUIPanelAllianceBattleRecord(int id) : base(id) { }

        public override void IntialValues()
        {
            _Scrollist = FindWidget_Quick<LJUIScrollist>("ScrollPanel");

        }

        /// <summary>
        /// Data of any other type, or null, is ignored and the previously stored object is reused;
        /// rows are filled only once some LJUIDataAllianceBattle has been received.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (data != null && data is LJUIDataAllianceBattle)
            {
                _alliancebattle = data as LJUIDataAllianceBattle;
            }

            if(_alliancebattle!=null)
            {
                Filldata();
            }
          

            return true;

        }

        private void Filldata()
        {
            // Rows are created with names made of ItemName plus a zero-based index, which the
            // lookups below rebuild to reach each row's child widgets.
            _Scrollist.CreateItems(_alliancebattle.AllianceBattleRecord.Count, ItemName);
            for (int i = 0; i < _alliancebattle.AllianceBattleRecord.Count; ++i)
            {
                string strName = ItemName + i.ToString();
                HistroyRecord _His = new HistroyRecord();
                _His.MyAllianceLogo = _Scrollist.FindWidget<LJUIImage>(strName, "LJUIImageBattleHeadPortrait1");
                _His.MyAllianceName = _Scrollist.FindWidget<LJUILabel>(strName, "LJUILabelFriendName");
                _His.CounterpartAllianceLogo = _Scrollist.FindWidget<LJUIImage>(strName, "LJUIImageBattleHeadPortrait2");
                _His.CounterpartAllianceName = _Scrollist.FindWidget<LJUILabel>(strName, "LJUILabelEnemyName");
                _His.FightState = _Scrollist.FindWidget<LJUILabel>(strName, "LJUILabelStatus1");
                _His.InfoBtn = _Scrollist.FindWidget<LJUIButton>(strName, "LJUIButtonParticular");
                _His.Lose = _Scrollist.FindWidget<LJUIImage>(strName, "LJUIImageLose");
                _His.Win = _Scrollist.FindWidget<LJUIImage>(strName, "LJUIImageLost");
                _His.Nowing = _Scrollist.FindWidget<LJUIImage>(strName, "LJUIImageNowing");
                _His.Star1 = _Scrollist.FindWidget<LJUIProgressBar>(strName, "LJUIProgressHeroHp1");
                _His.Star2 = _Scrollist.FindWidget<LJUIProgressBar>(strName, "LJUIProgressHeroHp2");
                _His.Time1 = _Scrollist.FindWidget<LJUILabel>(strName, "LJUILabelHPTime1");
                _His.Time2 = _Scrollist.FindWidget<LJUILabel>(strName, "LJUILabelHPTime2");
                // A record counts as finished only when EndTime is strictly before server time.
                if (_alliancebattle.AllianceBattleRecord[i].EndTime < LJTime.ServerTime)
                {
                    // Own logo and name come from the shared Instance, not from the stored
                    // _alliancebattle.
                    _His.FillData(_alliancebattle.AllianceBattleRecord[i], LJUIDataAllianceBattle.Instance.AllianceLogo, LJUIDataAllianceBattle.Instance.AllianceName, false);
                }
                else
                {
                    _His.FillData(_alliancebattle.AllianceBattleRecord[i], LJUIDataAllianceBattle.Instance.AllianceLogo, LJUIDataAllianceBattle.Instance.AllianceName, true);
                }
                // Rows from index 3 on hide their detail button; the first three carry their index
                // as userData text so HistroyInfo can find the record again.
                if (i < 3)
                {
                    _His.InfoBtn.AddMsgHandler(HistroyInfo);
                    _His.InfoBtn.userData = i.ToString();
                }
                else
                {
                    _His.InfoBtn.Visible = false;
                }
                Histroy.Add(_His);
            }
        }
        public void HistroyInfo(object data)
        {
            LJUIButton _btn = data as LJUIButton;
            // Parses the index stored in userData back into a position in the stored record list;
            // bFighting is true while the record's EndTime is after server time.
            LJUIDataAllianceBattle.Instance.currentAllianceBattleRecord = _alliancebattle.AllianceBattleRecord[int.Parse(_btn.userData)];
            LJUIDataAllianceBattle.Instance.bFighting = LJUIDataAllianceBattle.Instance.currentAllianceBattleRecord.EndTime > LJTime.ServerTime;
            SendMessage(OnClickHistoryInfo);
        }
        public override void Destroy()
        {
            // Rows are released before the delayed-destroy check, so they are cleared even when
            // base.Destroy is postponed until scaling is done.
            if (Histroy != null)
            {
                for (int i = 0; i < Histroy.Count; ++i)
                {
                    Histroy[i].Destroy();
                    Histroy[i] = null;
                }
                Histroy.Clear();
            }
            if (!this.isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            base.Destroy();
        }

    }
}
