/*
 * Runs the alliance-battle donation panel. On setup it binds its widgets and click handlers,
 * queries player, alliance, donation-state and master-config data, and subscribes to change
 * notifications for the donation and player data. OnDataQuery and OnDataChange copy incoming
 * values into the panel's fields. FillData redraws the normal, "more" and "most" donation rows
 * once both the donation data and the config tab are cached. OnUpdate counts down the cooldown
 * each frame, prices clearing it in diamonds and ends the post-donation lockout. Click handlers
 * check the lockout, cooldown and currency before raising DonateItem or ClearCdTime through
 * SendMessage, and Destroy unsubscribes and releases the widgets.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Panel whose id goes to the base class. The three donation tiers repeat one field pattern:
    /// plain names for the normal tier, a More prefix for the second tier and a Most prefix for the
    /// third.
    /// </summary>
    public class LJUIPanelAllianceBattleDonateMain : LJUIPanel
    {
        #region consts
        /// <summary>
        /// Event names passed to SendMessage. The panel only checks local state and raises these
        /// names; the donation itself and the cooldown clear are reported back through
        /// OnDataChange.
        /// </summary>
        public const string DonateItem = "DonateItem";
        //物品捐赠
        public const string ClearCdTime = "ClearCdTime";
        //清除捐赠CD
        public const string RefreshData = "RefreshData";

        #endregion

        #region param
        /// <summary>
        /// Set to server time when a donation result arrives; OnUpdate measures from it to hide the
        /// tier effect and set CanUse back to true.
        /// </summary>
        public DateTime ShowTime;  //最后一次成功捐赠时间
        public Dictionary<int, int> DonateItemList = new Dictionary<int, int>(); //物品列表（物品Id，物品数量)
        public LJDtAllianceMasterTab _AllianceMasterTab;  //联盟配置表
        public LJDtAllianceBattle _AllianceBattle;    //大战数据类
        public LJDtAlliance _alliance;   //联盟数据
        public LJDonationTypeEnum DonateType;  //最后一次捐赠类型
        public DateTime DonateCdTime; //捐赠CD时间
        public LJDonationItemTypeEnum MoreDonateType;  //稍多捐赠物品类型
        public LJDonationItemTypeEnum MostDonateType;  //最多捐赠物品类型
        /// <summary>
        /// Copied from the donation data. When true and server time has not passed DonateCdTime,
        /// OnClickDonate opens the clear-cooldown prompt instead of donating, and FillData paints
        /// the countdown red.
        /// </summary>
        public bool IsLimmit;//是否还有cd
        public int MoreStoneId; //稍多捐赠石头的Id
        public int MostStoneId; //最多捐赠石头的Id
        /// <summary>
        /// Recomputed every frame by OnUpdate while cooldown remains, and read by OnClickDonate for
        /// the prompt text and by OnClickClearCDTime for the affordability check.
        /// </summary>
        public int ClearNeedDiamond; //清除cd所需钻石
        /// <summary>
        /// Kept current from the player query and from money-change events, so the click handlers
        /// can compare against config costs without another query.
        /// </summary>
        public int NowGold;//现在拥有的金币
        public int NowDia;//现在拥有的钻石
        /// <summary>
        /// Lockout flag: false from a donation result until OnUpdate's delay passes. Donate, both
        /// tier buttons and both gray buttons return early while it is false; the clear-cooldown
        /// button does not check it.
        /// </summary>
        public bool CanUse = true;//是否能够点击
        #endregion

        #region constructor
        public LJUIPanelAllianceBattleDonateMain(int id) : base(id) { }

        /// <summary>
        /// Widgets are looked up by name, so these strings must match the panel's hierarchy. Every
        /// widget is bound before any query is sent, because OnDataQuery and FillData write
        /// straight into these widgets.
        /// </summary>
        public override void IntialValues()
        {
            Donate = FindWidget<LJUIButton>("LJUIButtonPlainDonate");
            DonateShow1 = FindChild("LJUIDoanteTx1", cachedTransform);

            RuleInfo = FindWidget<LJUIButton>("LJUIButtonState");
            CdTimeTxt = FindWidget<LJUILabel>("LJUILabelTimeIng");
            DonateGold = FindWidget<LJUILabel>("LJUILabelMoneyNature");

            ClearCDTime = FindWidget<LJUIButton>("LJUIButtonEliminate");
            DonateList = FindWidget<LJUIButton>("LJUIButtonRefresh");

            CloseBtn = FindWidget<LJUIButton>("LJUIButtonClose");

            _eliminate = FindChild("LJUIEliminate", cachedTransform);
            Eliminatebtn = FindWidget<LJUIButton>("LJUIBgNew");
            
            Honour = FindWidget<LJUILabel>("LJUILabelJewel1");
            AllianceHonour = FindWidget<LJUILabel>("LJUILabelJewel2");
            Gold = FindWidget<LJUILabel>("LJUILabelJewel3");
            CDTime = FindWidget<LJUILabel>("LJUILabelTimeCD");
            NormaleHonour = FindWidget<LJUILabel>("LJLabelAcquireMoney3");
            NormaleAllianceHonour = FindWidget<LJUILabel>("LJUILabelNatureMoney3");
            ClearCdTimeDonate = FindWidget<LJUILabel>("LJUILabelNatureDiamond");


            GetHonour = FindWidget<LJUIButton>("LJUIButtonJewel1");
            GetAllianceHonour = FindWidget<LJUIButton>("LJUIButtonJewel2");
            GetGold = FindWidget<LJUIButton>("LJUIButtonJewel3");

            // HowToGet tells the three buttons apart by these strings. "Gold" makes it return at
            // once, so only the two honour buttons open a tip.
            GetHonour.userData = "HonourDevote";
            GetAllianceHonour.userData = "AllinaceHonourDevote";
            GetGold.userData = "Gold";

            RuleInfo.AddMsgHandler(Rule);
            GetAllianceHonour.AddMsgHandler(HowToGet);
            GetHonour.AddMsgHandler(HowToGet);
            GetGold.AddMsgHandler(HowToGet);

            DonateShow2 = FindChild("LJUIDoanteTx2", cachedTransform);
            MoreHonour = FindWidget<LJUILabel>("LJLabelAcquireMoney1");
            MoreAllianceHonour = FindWidget<LJUILabel>("LJUILabelNatureMoney1");

            MoreDonate = FindWidget<LJUIButton>("LJUIButtonBetterDonate");
            MoreDetails = FindWidget<LJUILabel>("LJUILabelDetails");
            MoreStone = FindChild("1LJUIButtonProp1", cachedTransform);
            MoreDiaOrEqu = FindWidget<LJUIImage>("LJUIImageStrength1");
            MoreStoneIcon = FindWidget<LJUIImage>("LJUIImageCircle1");
            MoreStoneQuality = FindWidget<LJUIImage>("LJUIImageFrame1");
            MoreFragicon = FindWidget<LJUIImage>("LJUIImageChipIcon1");
            MoreDonateNum = FindWidget<LJUILabel>("LJUILabelStrength1");
            MoreNotActive = FindWidget<LJUIButton>("LJUIButtonBetterDonateGray");
            // The gray button stands in for a tier the player cannot use. MoreDonate and
            // MostDonate share DonateRecharge and are told apart by the userData "1" or "2" that
            // FillData assigns.
            MoreNotActive.AddMsgHandler(NoMoreDonate);
            MoreDonate.AddMsgHandler(DonateRecharge);

            DonateShow3 = FindChild("LJUIDoanteTx3", cachedTransform);
            MostHonour = FindWidget<LJUILabel>("LJLabelAcquireMoney2");
            MostAllianceHonour = FindWidget<LJUILabel>("LJUILabelNatureMoney2");

            MostDonate = FindWidget<LJUIButton>("LJUIButtonExceedDonate");
            MostDetails = FindWidget<LJUILabel>("LJUILabelDetailsAcquire");
            MostStone = FindChild("1LJUIButtonProp2", cachedTransform);
            MostDiaOrEqu = FindWidget<LJUIImage>("LJUIImageStrength2");
            MostStoneIcon = FindWidget<LJUIImage>("LJUIImageCircle2");
            MostStoneQuality = FindWidget<LJUIImage>("LJUIImageFrame2");
            MostFragicon = FindWidget<LJUIImage>("LJUIImageChipIcon2");
            MostDonateNum = FindWidget<LJUILabel>("LJUILabelStrength2");
            MostNotActive = FindWidget<LJUIButton>("LJUIButtonExceedDonateGray");
            MostNotActive.AddMsgHandler(NoMostDonate);
            MostDonate.AddMsgHandler(DonateRecharge);

            Donate.AddMsgHandler(OnClickDonate);
            DonateList.AddMsgHandler(OnClickBtnDonateList);
            CloseBtn.AddMsgHandler(OnClickBtnClose);
            ClearCDTime.AddMsgHandler(OnClickClearCDTime);
            // Eliminatebtn only hides the clear-cooldown prompt; ClearCDTime inside that prompt is
            // the button that asks to clear.
            Eliminatebtn.AddMsgHandler(OffClickClearCdTime);
            // FillData needs both the donation data and the config tab. Whichever of these queries
            // answers last is the one that triggers the first redraw.
            GetData();
            //表格数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceMaster, OnDataQuery, new LJData.QPAll()));
            //监听捐赠数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
            //监听玩家数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }
 
        #endregion

        #region interface implementations

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void GetData()
        {
            // Called from IntialValues and again from SwitchTop, so player currency, alliance
            // honour and donation state are re-read whenever the panel returns to the top.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, new LJDtAllianceBattle.QPAllianceBattleDonationInfo()));

        }

        /// <summary>
        /// Dispatches on the runtime type of the result, and each branch fills only its own fields.
        /// The player branch stores bag items on the LJUIDataAllianceBattle singleton, where
        /// FillData's stone branch searches them. The closing check runs after every result, so
        /// once both battle data and config are cached, any later query result redraws the panel
        /// again.
        /// </summary>
        public void OnDataQuery(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtPlayerMe)
                {
                    LJDtPlayerMe _Player = data as LJDtPlayerMe;
                    NowDia = _Player.Diamond;
                    NowGold = _Player.Gold;
                    Gold.SetText(_Player.Gold.ToString());
                    Honour.SetText(_Player.Honour.ToString());
                    LJUIDataAllianceBattle.Instance.BagItem = _Player.BagItems;
                }
                if (data is LJDtAlliance)
                {
                    _alliance = data as LJDtAlliance;
                    AllianceHonour.SetText(_alliance.AllinanceHonour.ToString());
                }
                if (data is LJDtAllianceMasterCfg)
                {
                    LJDtAllianceMasterCfg m = data as LJDtAllianceMasterCfg;
                    // Only the first tab of the config (index 0) is used. All donation costs,
                    // rewards and the per-minute clear price come from it.
                    _AllianceMasterTab = m.GetTab(0) as LJDtAllianceMasterTab;
                }
                // Seeds cooldown, tier types, stone ids and the limit flag from the donation info.
                // OnDataChange later overwrites the same fields from donate results.
                if (data is LJDtAllianceBattle)
                {
                    _AllianceBattle = data as LJDtAllianceBattle;
                    DonateCdTime = _AllianceBattle.DonateItemInfo.DonateCD;
                    MoreDonateType = _AllianceBattle.DonateItemInfo.IsStrongerDonate;
                    MostDonateType = _AllianceBattle.DonateItemInfo.IsGreatestDonate;
                    IsLimmit = _AllianceBattle.DonateItemInfo.IsLimmit;
                    MoreStoneId = _AllianceBattle.DonateItemInfo.MoreStoneId;
                    MostStoneId = _AllianceBattle.DonateItemInfo.MostStoneId;
                }
                if ((_AllianceBattle != null) && (_AllianceMasterTab != null))
                {
                    FillData();
                }
            }
        }

        /// <summary>
        /// Reacts to pushed changes rather than query results. For donation data it handles the
        /// donate result and the clear-cooldown result; for player data it handles money changes.
        /// Other change parameters pass through untouched.
        /// </summary>
        public void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data != null)
            {
                if (data is LJDtAllianceBattle)
                {
                    for (int i = 0; i < changeParams.Count; i++)
                    {
                        if (changeParams[i] is LJDtAllianceBattle.OPAllianceBattleDonateRes)
                        {
                            LJDtAllianceBattle.OPAllianceBattleDonateRes changeInfo = changeParams[i] as LJDtAllianceBattle.OPAllianceBattleDonateRes;
                            DonateCdTime = changeInfo.CoolDownTime;
                            MoreDonateType = changeInfo.IsMoreDonation;
                            MostDonateType = changeInfo.IsMostDonation;
                            IsLimmit = changeInfo.IsLimmit;
                            MoreStoneId = changeInfo.MoreStoneId;
                            MostStoneId = changeInfo.MostStoneId;
                            // Writes into _alliance, so this relies on the alliance query having
                            // answered before any donate result arrives.
                            _alliance.AllinanceHonour = changeInfo.Honour;
                            AllianceHonour.SetText(changeInfo.Honour.ToString());
                            // The tier was recorded on the singleton by the click handler before
                            // the message was sent. Only that tier's effect object is shown here,
                            // and OnUpdate hides it again after the delay.
                            if (LJUIDataAllianceBattle.Instance.DonateType == LJDonationTypeEnum.Donation)
                            {
                                DonateShow1.gameObject.SetActive(true);
                            }
                            if (LJUIDataAllianceBattle.Instance.DonateType == LJDonationTypeEnum.MoreDonation)
                            {
                                DonateShow2.gameObject.SetActive(true);
                            }
                            if (LJUIDataAllianceBattle.Instance.DonateType == LJDonationTypeEnum.MostDonation)
                            {
                                DonateShow3.gameObject.SetActive(true);
                            }
                            // Starts the post-donation lockout. FillData then redraws the tiers,
                            // because the result can change their item types and stone ids.
                            ShowTime = LJTime.ServerTime;
                            CanUse = false;
                            FillData();
                        }

                        // A clear result resets the countdown colour and closes the prompt without
                        // calling FillData. The new CoolDownTime is what makes OnUpdate hide the
                        // countdown.
                        if (changeParams[i] is LJDtAllianceBattle.OPAllianceBattleClearDonateCDRes)
                        {
                            LJDtAllianceBattle.OPAllianceBattleClearDonateCDRes changeInfo = changeParams[i] as LJDtAllianceBattle.OPAllianceBattleClearDonateCDRes;
                            IsLimmit = changeInfo.IsLimmit;
                            DonateCdTime = changeInfo.CoolDownTime;
                            CDTime.SetColor(Color.white);
                            _eliminate.gameObject.SetActive(false);
                        }
                    }
                }
                if (data is LJDtPlayerMe)
                {
                    for (int i = 0; i < changeParams.Count; i++)
                    {
                        if (changeParams[i] is LJDtPlayer.OpMoney)
                        {
                            LJDtPlayer.OpMoney changeInfo = changeParams[i] as LJDtPlayer.OpMoney;
                            if (changeInfo.ChangeMoney != null)
                            {
                                // Keys arrive as strings and are parsed on every comparison. A key
                                // that is not numeric makes int.Parse throw a FormatException.
                                foreach (KeyValuePair<string, int> pair in changeInfo.ChangeMoney)
                                {
                                    // Key 24 updates only the Honour label, key 10 updates the
                                    // gold label and NowGold, and key 4 updates only NowDia with
                                    // no label. Any other key is ignored.
                                    if (int.Parse(pair.Key) == 24)
                                    {
                                        Honour.SetText(pair.Value.ToString());
                                    }
                                    if (int.Parse(pair.Key) == 10)
                                    {
                                        Gold.SetText(pair.Value.ToString());
                                        NowGold = pair.Value;
                                    }
                                    if (int.Parse(pair.Key) == 4)
                                    {
                                        NowDia = pair.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites all reward labels from the config tab, then lays out each extra tier by its
        /// item type. None shows only the gray button. Diamond shows the currency icon and
        /// DonateDiamond. Stone shows the stone slot with the matching bag item's icon and quality
        /// frame. Item shows the XDL icon, DonateEnergy and a localized "PurpleEquip" detail.
        /// </summary>
        public void FillData()
        {
            DonateGold.SetText(_AllianceMasterTab.DonateGold.ToString());
            NormaleAllianceHonour.SetText(_AllianceMasterTab.AllianceHonour.ToString());
            NormaleHonour.SetText(_AllianceMasterTab.DonateHonour.ToString());
            MoreAllianceHonour.SetText(_AllianceMasterTab.MoreAlliance.ToString());
            MoreHonour.SetText(_AllianceMasterTab.MoreHonour.ToString());
            MostAllianceHonour.SetText(_AllianceMasterTab.MostAlliance.ToString());
            MostHonour.SetText(_AllianceMasterTab.MostHonour.ToString());
            // The clear-cooldown prompt is closed on every redraw, so a donate result also
            // dismisses a prompt that is still open.
            _eliminate.gameObject.SetActive(false);
            if (IsLimmit)
            {
                CDTime.SetColor(Color.red);
            }
            else
            {
                CDTime.SetColor(Color.white);
            }
            if (MoreDonateType != LJDonationItemTypeEnum.None)
            {
                MoreNotActive.Visible = false;
                // DonateRecharge parses this string to pick the tier. It is only set while the
                // tier is available, and a hidden button cannot be clicked.
                MoreDonate.userData = "1";
                if (MoreDonateType == LJDonationItemTypeEnum.Diamond)
                {
                    string name = LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.Diamond);
                    MoreDiaOrEqu.SetSpriteByName(name);
                    // Both extra tiers show the same DonateDiamond amount from the tab when they
                    // are of the Diamond type.
                    MoreDonateNum.SetText(_AllianceMasterTab.DonateDiamond.ToString());
                    MoreDonate.Visible = true;
                    MoreDiaOrEqu.Visible = true;
                    MoreDonateNum.Visible = true;
                    MoreDetails.Visible = false;
                    MoreFragicon.Visible = false;
                    MoreStone.gameObject.SetActive(false);
                }
                else if (MoreDonateType == LJDonationItemTypeEnum.Stone)
                {
                    MoreStone.gameObject.SetActive(true);
                    MoreDiaOrEqu.Visible = false;
                    MoreDetails.Visible = false;
                    MoreDonate.Visible = true;
                    MoreDonateNum.Visible = false;
                    MoreFragicon.Visible = true;
                    // Linear search of the bag for the first item whose ItemId equals MoreStoneId.
                    // If no item matches, the icon and frame keep whatever sprites they had
                    // before.
                    for (int i = 0; i < LJUIDataAllianceBattle.Instance.BagItem.Count; i++)
                    {
                        if (LJUIDataAllianceBattle.Instance.BagItem[i].ItemId == MoreStoneId)
                        {
                            MoreStoneIcon.SetIcon(LJUIDataAllianceBattle.Instance.BagItem[i].iconResId);
                            string iconName =
                                LJUIUtils.Instance.GetItemBIconByQuality(LJUIDataAllianceBattle.Instance.BagItem[i].ResType, (byte)LJUIDataAllianceBattle.Instance.BagItem[i].Quality);
                            MoreStoneQuality.SetSpriteByName(iconName);
                            break;
                        }
                    }
                }
                else if(MoreDonateType ==LJDonationItemTypeEnum.Item)
                {
                    MoreFragicon.Visible = false;
                    MoreDonate.Visible = true;
                    MoreDiaOrEqu.Visible = true;
                    MoreDonateNum.Visible = true;
                    MoreDetails.Visible = true;
                    MoreStone.gameObject.SetActive(false);
                    string name = LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.XDL);
                    MoreDiaOrEqu.SetSpriteByName(name);
                    // The energy count is passed both as the format argument of the "PurpleEquip"
                    // string and as the number label.
                    string equipName = LJUIUtils.Instance.GetString("PurpleEquip", _AllianceMasterTab.DonateEnergy.ToString());
                    MoreDetails.SetText(equipName);
                    MoreDonateNum.SetText(_AllianceMasterTab.DonateEnergy.ToString());
                }
            }
            else
            {
                MoreFragicon.Visible = false;
                MoreNotActive.Visible = true;
                MoreStone.gameObject.SetActive(false);
                MoreDiaOrEqu.Visible = false;
                MoreDetails.Visible = false;
                MoreDonate.Visible = false;
                MoreDonateNum.Visible = false;
            }
            // Mirrors the More block for the Most tier, with userData "2" and MostStoneId.
            if (MostDonateType != LJDonationItemTypeEnum.None)
            {
                MostNotActive.Visible = false;
                MostDonate.userData = "2";
                if (MostDonateType == LJDonationItemTypeEnum.Diamond)
                {
                    MostDonate.Visible = true;
                    MostDiaOrEqu.Visible = true;
                    MostDonateNum.Visible = true;
                    MostDetails.Visible = false;
                    MostFragicon.Visible = false;
                    MostStone.gameObject.SetActive(false);
                    string name = LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.Diamond);
                    MostDiaOrEqu.SetSpriteByName(name);
                    MostDonateNum.SetText(_AllianceMasterTab.DonateDiamond.ToString());
                }
                else if (MostDonateType == LJDonationItemTypeEnum.Stone)
                {
                    MostDiaOrEqu.Visible = false;
                    MostDetails.Visible = false;
                    MostDonate.Visible = true;
                    MostDonateNum.Visible = false;
                    MostFragicon.Visible = true;
                    MostStone.gameObject.SetActive(true);
                    // Same bag search as the More tier; a missing stone leaves the earlier icon
                    // and frame in place.
                    for (int i = 0; i < LJUIDataAllianceBattle.Instance.BagItem.Count; i++)
                    {
                        if (LJUIDataAllianceBattle.Instance.BagItem[i].ItemId == MostStoneId)
                        {
                            MostStoneIcon.SetIcon(LJUIDataAllianceBattle.Instance.BagItem[i].iconResId);
                            string iconName =
                                LJUIUtils.Instance.GetItemBIconByQuality(
                                    LJUIDataAllianceBattle.Instance.BagItem[i].ResType,
                                    (byte) LJUIDataAllianceBattle.Instance.BagItem[i].Quality);
                            MostStoneQuality.SetSpriteByName(iconName);
                            break;
                        }
                    }
                }
                else if(MostDonateType == LJDonationItemTypeEnum.Item)
                {
                    MostDonate.Visible = true;
                    MostDiaOrEqu.Visible = true;
                    MostDonateNum.Visible = true;
                    MostDetails.Visible = true;
                    MostStone.gameObject.SetActive(false);
                    MostFragicon.Visible = false;
                    string name = LJUIUtils.Instance.GetMoneySpriteName(LJMoneyTypeEnum.XDL);
                    MostDiaOrEqu.SetSpriteByName(name);
                    string equipName = LJUIUtils.Instance.GetString("PurpleEquip", _AllianceMasterTab.DonateEnergy.ToString());
                    MostDetails.SetText(equipName);
                    MostDonateNum.SetText(_AllianceMasterTab.DonateEnergy.ToString());
                }
            }
            else
            {
                MostNotActive.Visible = true;
                MostStone.gameObject.SetActive(false);
                MostDiaOrEqu.Visible = false;
                MostDetails.Visible = false;
                MostDonate.Visible = false;
                MostDonateNum.Visible = false;
                MostFragicon.Visible = false;
            }
        }

        /// <summary>
        /// Time is the cooldown left. With DonateCdTime at 10:05:30 and server time 10:02:10, Time
        /// is 3m20s. ClearNeedDiamond is then (0*60+3) * ClearDonateDiamond, which is 6 when
        /// ClearDonateDiamond is 2; the 20 seconds add nothing.
        /// </summary>
        public override void OnUpdate()
        {
            TimeSpan Time = DonateCdTime - LJTime.ServerTime;
            // Checks the seconds component of the time since ShowTime. When it is over 1, the
            // effect of the tier stored on the singleton is hidden and CanUse is set back to true.
            // This branch keeps running on later frames, and repeating it has no further effect.
            if ((LJTime.ServerTime - ShowTime).Seconds > 1)
            {
                if (LJUIDataAllianceBattle.Instance.DonateType == LJDonationTypeEnum.Donation)
                {
                    DonateShow1.gameObject.SetActive(false);
                }
                if (LJUIDataAllianceBattle.Instance.DonateType == LJDonationTypeEnum.MoreDonation)
                {
                    DonateShow2.gameObject.SetActive(false);
                }
                if (LJUIDataAllianceBattle.Instance.DonateType == LJDonationTypeEnum.MostDonation)
                {
                    DonateShow3.gameObject.SetActive(false);
                }
                CanUse = true;
            }
            if (Time > TimeSpan.Zero)
            {
                // Visibility is only written when it changes, so these widgets are not touched
                // every frame while the countdown runs.
                if (!CDTime.Visible)
                {
                    CDTime.Visible = true;
                    CdTimeTxt.Visible = true;
                }
                // Config may not have arrived yet; until it does, ClearNeedDiamond keeps its last
                // value, starting at zero.
                if (_AllianceMasterTab != null)
                {
                    // Hours and Minutes are components of the remaining time. The int cast keeps
                    // only the integer part of the product.
                    ClearNeedDiamond = (int)((Time.Hours * 60 + Time.Minutes) * _AllianceMasterTab.ClearDonateDiamond);
                }
                CDTime.SetText(LJUIUtils.Instance.GetCountDownTime(Time, true));
            }
            else
            {
                CdTimeTxt.Visible = false;
                CDTime.Visible = false;
            }
            base.OnUpdate();
        }

        /// <summary>
        /// Checks run in this order: lockout, then active cooldown, then gold. During cooldown the
        /// prompt opens showing the current clear price. Otherwise gold must be strictly above
        /// DonateGold, so 100 gold against a cost of 100 shows error 3. DonateType is stored before
        /// sending so the later result shows the right effect.
        /// </summary>
        public void OnClickDonate(object data)
        {
            if (!CanUse)
            {
                return;
            }
            if (IsLimmit && (LJTime.ServerTime <= DonateCdTime))
            {
                ClearCdTimeDonate.SetText(ClearNeedDiamond.ToString());
                _eliminate.gameObject.SetActive(true);
                return;
            }
            else
            {
                // Reads _AllianceMasterTab directly, so the config query must have answered before
                // this button is clicked.
                if (NowGold > _AllianceMasterTab.DonateGold)
                {
                    LJUIDataAllianceBattle.Instance.DonateType = LJDonationTypeEnum.Donation;
                    SendMessage(DonateItem);
                }
                else
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(3, string.Empty);
                }
            }
           
        }

        /// <summary>
        /// Re-queries before the base handling, so values changed while another panel was on top
        /// are refreshed.
        /// </summary>
        public override void SwitchTop()
        {
            GetData();
            base.SwitchTop();
        }

        #endregion

        #region target event

        //  捐赠排行
        public void OnClickBtnDonateList(object data)
        {
            // Asks for a refreshed alliance record. The rank panel opens only from the callback,
            // after that data returns.
            LJDtAlliance.QPAllianceAfter allianceAfter = new LJDtAlliance.QPAllianceAfter();
            allianceAfter.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnAllianceDonateList, allianceAfter));
            
        }

        public void OnAllianceDonateList(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtAlliance)
                {
                    // Flag set on the shared singleton before the rank panel is shown.
                    LJUIDataAllianceBattle.Instance.fromAllianceBattle = true;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceCharRank, true, false, true);
                }
            }
        }

        public void OnClickBtnClose(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Removes the same two change handlers IntialValues added. If the panel was reached from
        /// the alliance main panel (MainToDonate), it shows that panel again and clears the flag.
        /// Image widgets get an explicit Destroy call; the other widgets are only dropped.
        /// </summary>
        public override void Destroy()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
            if (LJUIDataAllianceBattle.Instance.MainToDonate)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain, false, false, false);
                LJUIDataAllianceBattle.Instance.MainToDonate = false;
            }
            ClearCdTimeDonate = null;
            Eliminatebtn = null;
            Donate = null;
            DonateGold = null;
            ClearCDTime = null;
            DonateList = null;
            CloseBtn = null;
            _eliminate = null;
            Honour = null;
            AllianceHonour = null;
            Gold = null;
            CDTime = null;
            NormaleHonour = null;
            NormaleAllianceHonour = null;
            MoreHonour = null;
            MoreAllianceHonour = null;
            MoreDonate = null;
            MoreDetails = null;
            MoreStone = null;
            if (MoreDiaOrEqu != null)
            {
                MoreDiaOrEqu.Destroy();
                MoreDiaOrEqu = null;
            }
            if (MoreStoneIcon != null)
            {
                MoreStoneIcon.Destroy();
                MoreStoneIcon = null;
            }
            if (MoreStoneQuality != null)
            {
                MoreStoneQuality.Destroy();
                MoreStoneQuality = null;
            }
            if (MoreFragicon != null)
            {
                MoreFragicon.Destroy();
                MoreFragicon = null;
            }
            MoreDonateNum = null;
            MoreNotActive = null;
            MostHonour = null;
            MostAllianceHonour = null;
            MostDonate = null;
            MostDetails = null;
            MostStone = null;
            if (MostDiaOrEqu != null)
            {
                MostDiaOrEqu.Destroy();
                MostDiaOrEqu = null;
            }
            if (MostStoneIcon != null)
            {
                MostStoneIcon.Destroy();
                MostStoneIcon = null;
            }
            if (MostStoneQuality != null)
            {
                MostStoneQuality.Destroy();
                MostStoneQuality = null;
            }
            if (MostFragicon != null)
            {
                MostFragicon.Destroy();
                MostFragicon = null;
            }
            MostDonateNum = null;
            MostNotActive = null;
            base.Destroy();
        }
        #endregion

        /// <summary>
        /// Dismisses the clear-cooldown prompt without sending anything.
        /// </summary>
        public void OffClickClearCdTime(object data)
        {
            _eliminate.gameObject.SetActive(false);
        }

        /// <summary>
        /// Diamonds must be strictly above ClearNeedDiamond: with NowDia 6 and a price of 6 the
        /// error shows. The request is only raised here; OnDataChange applies the result.
        /// </summary>
        public void OnClickClearCDTime(object data)
        {
            if (NowDia > ClearNeedDiamond)
            {
                SendMessage(ClearCdTime);
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo(9, string.Empty);
            }
            
        }

        /// <summary>
        /// data is the clicked button, and its userData "1" or "2" picks the tier. DonateType is
        /// written before any check, even when an error follows. Item tiers open the selection
        /// panel as a modal instead of sending. Diamond tiers need NowDia strictly above
        /// DonateDiamond, and Stone tiers send directly.
        /// </summary>
        public void DonateRecharge(object data)
        {
            if (!CanUse)
            {
                return;
            }
            LJUIButton tem = data as LJUIButton;
            int type = int.Parse(tem.userData);
            if (type == 1)
            {
                LJUIDataAllianceBattle.Instance.DonateType = LJDonationTypeEnum.MoreDonation;
                if (MoreDonateType == LJDonationItemTypeEnum.Item)
                {
                    LJMsgUIShow.MsgArg param = new LJMsgUIShow.MsgArg();
                    param.IsModel = true;
                    param.IsCloseAuto = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdAllianceBattleDonateSelect, param));
                }
                else
                {
                    if (MoreDonateType == LJDonationItemTypeEnum.Diamond)
                    {
                        if (NowDia > _AllianceMasterTab.DonateDiamond)
                        {
                            SendMessage(DonateItem);
                        }
                        else
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(9, string.Empty);
                        }
                    }
                    else
                    {
                        SendMessage(DonateItem);
                    }
                }
                
            }
            // The Most branch repeats the More branch with the Most tier's type and enum value.
            if (type == 2)
            {
                LJUIDataAllianceBattle.Instance.DonateType = LJDonationTypeEnum.MostDonation;
                if (MostDonateType == LJDonationItemTypeEnum.Item)
                {
                    LJMsgUIShow.MsgArg param = new LJMsgUIShow.MsgArg();
                    param.IsModel = true;
                    param.IsCloseAuto = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdAllianceBattleDonateSelect, param));
                }
                else
                {
                    if (MostDonateType == LJDonationItemTypeEnum.Diamond)
                    {
                        if (NowDia > _AllianceMasterTab.DonateDiamond)
                        {
                            SendMessage(DonateItem);
                        }
                        else
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(9, string.Empty);
                        }
                    }
                    else
                    {
                        SendMessage(DonateItem);
                    }
                }
            }
        }

        /// <summary>
        /// Shown when the More tier's type is None. It gives error 217 unless the lockout is
        /// active.
        /// </summary>
        public void NoMoreDonate(object data)
        {
            if (!CanUse)
            {
                return;
            }
            LJUIUtils.Instance.ShowUIErrorInfo(217, string.Empty);
        }

        /// <summary>
        /// Counterpart for the Most tier, giving error 218.
        /// </summary>
        public void NoMostDonate(object data)
        {
            if (!CanUse)
            {
                return;
            }
            LJUIUtils.Instance.ShowUIErrorInfo(218, string.Empty);
        }

        /// <summary>
        /// Sets the tips type on the shared singleton, then shows the sign-tips panel as a modal
        /// that closes automatically.
        /// </summary>
        public void Rule(object data)
        {
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.AllianceBattleDonateRule;
            LJMsgUIShow.MsgArg _params = new LJMsgUIShow.MsgArg();
            _params.IsModel = true;
            _params.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUISignTips, _params));
        }

        /// <summary>
        /// Toggles the tip panel for the two honour buttons. Each tip is positioned at the next
        /// button along: Honour's tip at the alliance-honour button, and alliance honour's tip at
        /// the gold button. If physicalTipShow is set, the flag is cleared and the panel hidden;
        /// otherwise the panel is shown as non-modal.
        /// </summary>
        public void HowToGet(object data)
        {
            LJUIButton button = data as LJUIButton;
            if (button.userData == "Gold")
            {
                return;
            }
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = button.userData;
            // Both branches set the same panel id. Any userData other than the two honour keys
            // returns before it is used.
            byte PanelId;
            if (button.userData == "HonourDevote")
            {
                LJUIDataPhysicalTip.Instance.tipsLocation = GetAllianceHonour.cachedTransform.position;
                PanelId = LJUIGlobal.IdUIPhysicalTips;
            }
            else if (button.userData == "AllinaceHonourDevote")
            {
                LJUIDataPhysicalTip.Instance.tipsLocation = GetGold.cachedTransform.position;
                PanelId = LJUIGlobal.IdUIPhysicalTips;
            }
            else
                return;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            if (LJUIDataPhysicalTip.Instance.physicalTipShow)
            {
                LJUIDataPhysicalTip.Instance.physicalTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(PanelId));
            }
            else
            {
                LJMsgUIShow.MsgArg showParam = new LJMsgUIShow.MsgArg();
                showParam.IsModel = false;
                showParam.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, showParam));
            }
        }

        #region property

        /// <summary>
        /// Effect object for the normal tier; OnDataChange shows it and OnUpdate hides it, keyed by
        /// the singleton's DonateType.
        /// </summary>
        private Transform DonateShow1;
        private LJUILabel CdTimeTxt;

        private LJUIButton DonateList; //捐赠排行榜

        //基础信息区

        private LJUILabel CDTime; //冷却时间
        private LJUILabel Honour; //玩家拥有荣誉
        private LJUILabel AllianceHonour; //玩家拥有联盟荣誉
        private LJUILabel Gold; //玩家拥有金币
        /// <summary>
        /// Container of the clear-cooldown prompt. OnClickDonate shows it during cooldown;
        /// FillData, Eliminatebtn and a clear result hide it.
        /// </summary>
        private Transform _eliminate;
        private LJUIButton CloseBtn; //关闭按钮


        private LJUIButton ClearCDTime; //清除捐赠CD
        private LJUIButton Donate; //捐赠按钮
        private LJUILabel DonateGold; //捐赠消耗金币

        private LJUILabel NormaleHonour; //普通捐赠获得荣誉
        private LJUILabel NormaleAllianceHonour; //普通捐赠获得联盟荣誉
        private LJUILabel ClearCdTimeDonate; //消除cd时间的钻石数
        private LJUIButton Eliminatebtn;

        private LJUIButton GetHonour;
        private LJUIButton GetAllianceHonour;
        private LJUIButton GetGold;

        //规则信息
        private LJUIButton RuleInfo;

        //稍多捐赠
        private Transform DonateShow2;
        private LJUILabel MoreHonour; //稍多捐赠获得的荣誉
        private LJUILabel MoreAllianceHonour; //稍多捐赠获得的联盟荣誉

        private LJUIButton MoreDonate; //稍多捐赠按钮
        private LJUILabel MoreDetails; //每次捐赠的装备详情
        /// <summary>
        /// Stone slot, active only when the More tier's type is Stone.
        /// </summary>
        private Transform MoreStone;
        private LJUIImage MoreDiaOrEqu; //每次捐赠所需钻石/装备
        private LJUILabel MoreDonateNum; //稍多捐赠所需物品数量
        private LJUIImage MoreStoneIcon; //宝石icon
        private LJUIImage MoreStoneQuality; //宝石底图
        /// <summary>
        /// Gray button, visible only when the More tier's type is None.
        /// </summary>
        private LJUIButton MoreNotActive;
        private LJUIImage MoreFragicon; //材料标志的icon

        //最多捐赠
        private Transform DonateShow3;
        private LJUILabel MostHonour; //最多捐赠获得的荣誉
        private LJUILabel MostAllianceHonour; //最多捐赠获得的联盟荣誉

        private LJUIButton MostDonate; //最多捐赠按钮

        private LJUILabel MostDetails;
        /// <summary>
        /// Stone slot, active only when the Most tier's type is Stone.
        /// </summary>
        private Transform MostStone;
        private LJUIImage MostDiaOrEqu; //每次捐赠所需钻石/装备
        private LJUILabel MostDonateNum; //最多捐赠所需物品数量
        private LJUIImage MostStoneIcon; //宝石icon
        private LJUIImage MostStoneQuality; //宝石底图
        /// <summary>
        /// Gray button, visible only when the Most tier's type is None.
        /// </summary>
        private LJUIButton MostNotActive;

        private LJUIImage MostFragicon;

        #endregion
    }
}
