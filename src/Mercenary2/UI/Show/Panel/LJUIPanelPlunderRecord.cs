/*
 * Shows the player's resource-war plunder history in a scrolling list. IntialValues hides the
 * list, asks the data layer for the local player record, registers a change handler on the
 * resource-fight data and sends the record request; OnDataChange passes each record notice's
 * dictionary to FillData, which builds one list row per entry. FillData keeps the sorted records
 * in infos, which OnShowClick searches when a row is clicked before opening the IdUIArenaShare
 * panel. Destroy removes the change handler so notices stop reaching the panel after teardown.
 */
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Data;
using System;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPlunderRecord : LJUIPanel
    {
        LJDtPlayerMe _playerMe;
        LJUIScrollist scrollist;
        /// <summary>
        /// Used both as the template name passed to CreateItems and as the prefix of each row name;
        /// row n is found as this string plus n.
        /// </summary>
        string Item = "LJUIButtonRecordList";
        /// <summary>
        /// Records from the latest notice, sorted oldest first; kept so a click can look up a
        /// record by its id.
        /// </summary>
        List<LJResourceRecodeInfo> infos = new List<LJResourceRecodeInfo>();

        public LJUIPanelPlunderRecord(int id): base(id)
        {
    
        }

        public override void IntialValues()
        {
            // The list stays hidden until the first record notice fills it.
            scrollist = FindWidget<LJUIScrollist>("LJUIScrollPanelLevelUp");
            scrollist.Visible = false;
            // The callback stores the local player; FillData reads _playerMe.CharId, so this query
            // must be answered before the first record notice is handled.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase
            {
            }));

            // The handler is added before the request below is sent, so the reply has a receiver;
            // Destroy removes it again.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtResourceFight,OnDataChange));
            // Empty operation asking the resource-fight data for the war record list;
            // OPCharResourceWarRecodeNotice is the reply type OnDataChange handles.
            LJDtResourceFight.OPCharResourceWarRecode op = new LJDtResourceFight.OPCharResourceWarRecode();
            LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight,
           new LJDtOperationParam[]{op}));

        }

        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }
        }

        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Returns without touching any widget once the panel's transform is gone.
            if (cachedTransform == null)
            {
                return;
            }
            if (data is LJDtResourceFight)
            {
                // Each notice in a batch refills the whole list, so with several notices the last
                // one decides what is shown.
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam p = changeParams[i];
                    if (p is LJDtResourceFight.OPCharResourceWarRecodeNotice)
                    {
                        LJDtResourceFight.OPCharResourceWarRecodeNotice t = p as LJDtResourceFight.OPCharResourceWarRecodeNotice;
                        FillData(t.RecodeInfos);
                    }
                }
            }
        }
        public override void Destroy()
        {
            // While the scale animation is still running, teardown is postponed by setting
            // delayDestroy instead of unregistering now.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // Removing the handler here stops later notices from calling FillData on a destroyed
            // panel.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtResourceFight,OnDataChange));
            _playerMe = null;    
            base.Destroy();
        }

        void FillData(Dictionary<string, LJResourceRecodeInfo> RecodeInfos)
        {
            scrollist.Visible = true;
            // Rows are filled from the highest index down: with 3 records the oldest goes to row 2
            // and the newest to row 0.
            int index = RecodeInfos.Count - 1;
            scrollist.ClearItem();
            scrollist.CreateItems(RecodeInfos.Count, Item);
            infos.Clear();
            foreach (KeyValuePair<string, LJResourceRecodeInfo> item in RecodeInfos)
            {
                infos.Add(item.Value);
            }
            // Oldest first, so together with the falling index the newest record lands in row 0.
            infos.Sort(CompareWarTime);

            for (int i = 0; i < infos.Count; i++)
            {
                LJResourceRecodeInfo info = infos[i];
                if (info == null)
                {
                    continue;
                }
                // Every widget is found by row name plus child widget name.
                LJUILabel label = scrollist.FindWidget<LJUILabel>(Item + index, "LJUILabelChange");
                LJUILabel label1 = scrollist.FindWidget<LJUILabel>(Item + index,"LJUILabelRob");
                LJUILabel label2 = scrollist.FindWidget<LJUILabel>(Item + index,"LJUILabelArmyName");
                LJUILabel label3 = scrollist.FindWidget<LJUILabel>(Item + index,"LJUILabelLevelInfo");
                LJUILabel label5 = scrollist.FindWidget<LJUILabel>(Item + index, "LJUILabelFightTime");
                LJUIImage image = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageHeroIcon");
                LJUIImage image1 = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageLose");
                LJUIImage image2 = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageWin");
                LJUIImage image4 = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageRankUp");
                LJUIImage image5 = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageRankDown1");
                LJUIImage image6 = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageRankDown");
                LJUIImage image7 = scrollist.FindWidget<LJUIImage>(Item + index,"LJUIImageQualityGray");
                LJUILabel label6 = scrollist.FindWidget<LJUILabel>(Item + index, "LJUILabelVipNumber");
                LJUIImage image9 = scrollist.FindWidget<LJUIImage>(Item + index, "LJUIImageQualityGrayBg");
                LJUIButton button = scrollist.FindWidget<LJUIButton>(Item + index, Item + index);
                button.AddMsgHandler(OnShowClick);
                // userData carries the record id that OnShowClick reads back.
                button.userData = info.WarRecodeId;
                // Point ids above ResPointNum wrap around: with ResPointNum 10, PointId 23 gives
                // 3, while PointId 7 stays 7.
                int resourcePointId = info.PointId > LJUIUtils.Instance.GetGameMasterTab().ResPointNum ?
                 info.PointId % LJUIUtils.Instance.GetGameMasterTab().ResPointNum : info.PointId;
                // Shows point over group count, e.g. point 3 with ResourceTotalPoint 50 and
                // ResPointNum 10 reads "3/5".
                label.SetText(resourcePointId + "/" + LJUIDataResourceFight.Instance.ResourceTotalPoint / LJUIUtils.Instance.GetGameMasterTab().ResPointNum);

                // Anonymous records show "???" for name and level and hide the quality background.
                if (info.IsCryptonym)
                {
                    image9.Visible = false;
                    label2.SetText("???");
                    label3.SetText("???");

                }
                else
                {
                    image9.Visible = true;
                    label2.SetText(info.Name);
                    label3.SetText(info.Level.ToString());
                }
                //VIP
                if (info.VipRank != 0)
                {
                    image7.Visible = true;
                }
                else
                {
                    image7.Visible = false;
                }


                //time
                TimeSpan span = LJTime.ServerTime - info.WarTime;
                // Only the largest whole unit is shown: 1 day 5 hours uses TimeDayBefore with "1",
                // and 3 hours 20 minutes uses TimeHourBefore with "3". A span of zero or less sets
                // no text.
                if (span.Days > 0)
                {
                    label5.SetText(LJUIUtils.Instance.GetString("TimeDayBefore",new string[] { span.Days.ToString() }));
                }
                else if(span.Hours>0)
                {
                    label5.SetText(LJUIUtils.Instance.GetString("TimeHourBefore",new string[] { span.Hours.ToString() }));
                }
                else if(span.Minutes>0)
                {
                    label5.SetText(LJUIUtils.Instance.GetString("TimeMinBefore",new string[] { span.Minutes.ToString() }));
                }
                else if(span.Seconds>0)
                {
                    label5.SetText(LJUIUtils.Instance.GetString("TimeMinBefore",new string[] { span.Minutes.ToString() }));
                }
                //Win or Lose            
                if (info.WarResult == LJWarResult.Success)
                {
                    image2.Visible = true;
                    image1.Visible = false;
                    // Whether the local player is the challenger selects attack or guard wording.
                    if (_playerMe.CharId == info.ChallenagerId)
                    {
                        label1.SetText(LJUIUtils.Instance.GetString("PlunderWinAttack"));
                    }
                    else
                    {
                        label1.SetText(LJUIUtils.Instance.GetString("PlunderWinGuard"));
                    }
                    // A nonzero RobNum replaces that wording with the amount, e.g. 120 is shown as
                    // "120" on a win.
                    if (info.RobNum != 0)
                    {
                        label1.Visible = true;
                        label1.SetText(info.RobNum.ToString());
                    }
                }
                else
                {
                    image2.Visible = false;
                    image1.Visible = true;
                    if (_playerMe.CharId == info.ChallenagerId)
                    {
                        label1.SetText(LJUIUtils.Instance.GetString("PlunderLostAttack"));
                    }
                    else
                    {
                        label1.SetText(LJUIUtils.Instance.GetString("PlunderLostGuard"));
                    }
                    if (info.RobNum != 0)
                    {
                        label1.Visible = true;
                        // On a loss the amount is shown as negative, e.g. "-120".
                        label1.SetText("-" + info.RobNum.ToString());
                    }
                }
                // Stays 0 when the resource type has no classification entry or its list holds
                // fewer than three values; otherwise the third value is the icon.
                int icon = 0;
                if (LJUIUtils.Instance.GetGameMasterTab().ResPointClassification.ContainsKey(info.ResType))
                {
                    List<int> list = LJUIUtils.Instance.GetGameMasterTab().ResPointClassification[info.ResType];
                    if (list.Count > 2)
                    {
                        icon = list[2];
                    }
                }
                image4.SetIcon(icon);
                image.SetIcon((int)info.Icon);
                // WarType 1 shows image5 and 2 shows image6; any other value leaves both as they
                // were.
                if (info.WarType == 1)
                {
                    image5.Visible = true;
                    image6.Visible = false;
                }
                else if (info.WarType == 2)
                {
                    image5.Visible = false;
                    image6.Visible = true;
                }               
                index--;
            }
            scrollist.ResetPosition();
        }


        /// <summary>
        /// Orders records by ascending WarTime for infos.Sort; equal times compare as 0.
        /// </summary>
        private int CompareWarTime(LJResourceRecodeInfo info1, LJResourceRecodeInfo info2)
        {
            if(info1.WarTime<info2.WarTime)
            {
                return -1;
            }
            else if(info1.WarTime>info2.WarTime)
            {
                return 1;
            }
            return 0;
        }
        void OnShowClick(object obj)
        {
            // obj is the clicked button, whose userData holds the record id set in FillData.
            LJUIButton LJButton = obj as LJUIButton;
            LJUIDataArena.Instance.RankType = LJUIDataArena.LJRankType.ResourceWar;
            LJUIDataResourceFight.Instance.RecordIndex = LJButton.userData;
            // A linear search of infos copies the anonymity flag of the matching record; if none
            // matches, IsCryptonym keeps its previous value.
            for(int i = 0; i < infos.Count; i++)
            {
                LJResourceRecodeInfo info = infos[i];
                if (info.WarRecodeId == LJUIDataResourceFight.Instance.RecordIndex)
                {
                    LJUIDataResourceFight.Instance.IsCryptonym = info.IsCryptonym;
                    break;
                }
            }
            // Opened only after RankType, RecordIndex and IsCryptonym have been set above.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaShare);
            
        }
    }
}
