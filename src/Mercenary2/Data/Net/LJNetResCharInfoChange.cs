/*
 * Fans out one server push of character changes to the data objects. ProcessMessage checks each
 * part in turn and builds one operation for each part that is present and non-empty. All PlayerMe
 * operations are batched into a single change result sent once. Daily and main task changes go to
 * the task data as separate change results. Parts that are null or empty produce nothing.
 */
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// The server's push of what changed on the character: each part it carries goes to the data
    /// that keeps it as a change result (money, bag slots, mails added and deleted, exclusive
    /// materials, heroes gained, the level-up gift and its rewards, VIP to PlayerMe; daily and
    /// main task changes to the task data).
    /// </summary>
    public class LJNetResCharInfoChange : LJCharChangeResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharChangeResultCmd; }
        }

        public void ProcessMessage()
        {
            // Collects the PlayerMe operations so they arrive together in one message, in the
            // order they are added: money, mails added, mails deleted, bag slots, materials,
            // heroes, level gift, its rewards, then VIP.
            List<LJDtOperationParam> ops = new List<LJDtOperationParam>();
            if (Moneys != null && Moneys.Count > 0)
            {
                ops.Add(new LJDtPlayer.OpMoney { ChangeMoney = Moneys });
            }
            if (Mails != null && Mails.Count > 0)
            {
                ops.Add(new LJDtPlayerMe.OPMailAdd { MailList = Mails });
            }
            if (DeleteMails != null && DeleteMails.Count > 0)
            {
                ops.Add(new LJDtPlayerMe.OPMailDel { Mail = DeleteMails });
            }
            if (ChangeBags != null && ChangeBags.Count > 0)
            {
                ops.Add(new LJDtPlayerMe.OPBagChangeRes { ChangeBags = ChangeBags });
            }
            if (MaterialDetail != null && MaterialDetail.Count > 0)
            {
                ops.Add(new LJDtPlayerMe.OPExclusiveMaterialDetail { MaterialDetail = MaterialDetail });
            }
            if (HeroAllInfos != null && HeroAllInfos.Count > 0)
            {
                ops.Add(new LJDtPlayerMe.OPHeroChangeNotice { Res = HeroAllInfos });
            }
            // The level gift needs only to be non-null, unlike the collections around it, which
            // must also be non-empty.
            if (LevelOperatingActivity != null)
            {
                ops.Add(new LJDtPlayerMe.OPOperatingActivity { LevelOperatingActivity = LevelOperatingActivity });
            }
            if (LevelOperatingActivityReward != null && LevelOperatingActivityReward.Count > 0)
            {
                ops.Add(new LJDtPlayerMe.OPOperatingActivityReward { LevelOperatingActivityReward = LevelOperatingActivityReward });
            }
            // The VIP operation carries the whole push, not just CharVipChange, so its receiver
            // gets every field of this message.
            if (CharVipChange != null)
            {
                LJDtPlayerMe.OPVipChange op = new LJDtPlayerMe.OPVipChange();
                op.Res = this;
                ops.Add(op);
            }
            // Skipped when no PlayerMe part changed; for example, a push holding only
            // DailyTaskChanges sends just the task message below.
            if (ops.Count > 0)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, ops.ToArray()));
            }
            // Task changes are sent after the PlayerMe batch and do not depend on it; a push with
            // both daily and main changes sends two task messages.
            if (DailyTaskChanges != null && DailyTaskChanges.Count > 0)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, new LJDtTask.OPTaskDailyMonitorRes { TaskChanges = DailyTaskChanges }));
            }
            if (MasterTaskChanges != null && MasterTaskChanges.Count > 0)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, new LJDtTask.OPTaskMainMonitorRes { TaskChanges = MasterTaskChanges }));
            }
        }
    }
}
