/*
 * Tracks when one box type, selected by BoxType, has a free draw and mirrors that on the matching
 * main-UI treasure notice. Initial must be called before anything else: it sends the box-info
 * query and registers the change handler. OnDataQuery copies the box's free count and next free
 * time. OnUpdate polls server time each tick and raises the notice once that time has passed. A
 * draw notice through OnDataChange clears the notice and loads the new counters. BoxReset sends a
 * refresh query and sets IsSendFresh, so the reply marks the box as free.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2
{
    public class LJUICDBoxTime : LJUICDTime
    {
        public short FreeTimes { get; set; }
        public DateTime NextFreeTime { get; set; }
        public DateTime? NextResetTime { get; set; }
        public LJDtBox.LJBoxTypeEnum BoxType { get; set; }
        public LJUICDBoxTime()
        {
        }

        /// <summary>
        /// Set by BoxReset after its refresh query is sent, and consumed once by the next box-info
        /// reply in OnDataQuery.
        /// </summary>
        private bool IsSendFresh { get; set; }
        /// <summary>
        /// Mirrors the current notice state. SetBoxNotice compares against it, and OnUpdate stops
        /// polling while it is true.
        /// </summary>
        public bool IsFreeNow { get; set; }
        public void Initial()
        {
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayerMe.QPBoxInfo()));
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe pdt = (LJDtPlayerMe)data;
                LJDtBox box = pdt.Boxes.Find(boxM => boxM.BoxType == BoxType);
                if (box != null)
                {
                    FreeTimes = box.FreeTimes;
                    NextFreeTime = box.NextFreeTime;
                    // When IsFreeNow is already true, SetBoxNotice(true) changes nothing, so this
                    // only raises the notice for a refresh reply or leaves it as it is.
                    if (FreeTimes > 0 && (IsFreeNow || IsSendFresh))
                    {
                        SetBoxNotice(true);
                    }
                    // After a refresh reply the box counts as free even when FreeTimes is 0, so
                    // OnUpdate stops polling until a draw notice clears the flag.
                    if (IsSendFresh)
                    {
                        IsFreeNow = true;
                        IsSendFresh = false;
                    }
                }
            }
        }
        public void BoxReset()
        {
            LJDtPlayerMe.QPBoxInfo query = new LJDtPlayerMe.QPBoxInfo();
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, query));
            IsSendFresh = true;
        }

        public override void OnUpdate()
        {
            // Gold boxes are polled even with no free count left; other types need FreeTimes above
            // 0.
            if (FreeTimes > 0 || BoxType == LJDtBox.LJBoxTypeEnum.BoxGold)
            {
                if (!IsFreeNow)
                {
                    // For example, if NextFreeTime lies 10 seconds before server time, ts is −10 s
                    // and the notice turns on.
                    TimeSpan ts = NextFreeTime - LJTime.ServerTime;
                    if (ts < TimeSpan.Zero)
                    {
                        SetBoxNotice(true);
                        IsFreeNow = true;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the box type to its notice type. Any other type only updates IsFreeNow.
        /// </summary>
        private void SetBoxNotice(bool flag)
        {
            if (IsFreeNow != flag)
            {
                IsFreeNow = flag;
                if (BoxType == LJDtBox.LJBoxTypeEnum.BoxSilver)
                {
                    LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.NewTreasureSilver, flag);
                }
                else if (BoxType == LJDtBox.LJBoxTypeEnum.BoxGold)
                {
                    LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.NewTreasureGold, flag);
                }
                else if (BoxType == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.NewTreasureSoul, flag);
                }
            }
        }

        private void OnDataChange(LJData data, System.Collections.Generic.List<LJDtOperationParam> chagneParams)
        {
            if (data is LJDtPlayerMe)
            {
                foreach (LJDtOperationParam param in chagneParams)
                {
                    if (param is LJDtPlayerMe.OPBoxDrawNotice)
                    {
                        LJDtPlayerMe.OPBoxDrawNotice opParam = (LJDtPlayerMe.OPBoxDrawNotice)param;
                        if (opParam.ChangeBox.BoxType == BoxType)
                        {
                            FreeTimes = opParam.ChangeBox.FreeTimes;
                            // Clearing the notice also resets IsFreeNow, so OnUpdate resumes
                            // counting down toward the NextFreeTime set on the next line.
                            SetBoxNotice(false);
                            NextFreeTime = opParam.ChangeBox.NextFreeTime;
                            NextResetTime = opParam.ChangeBox.NextResetTime;
                        }
                    }
                }
            }
        }
    }
}
