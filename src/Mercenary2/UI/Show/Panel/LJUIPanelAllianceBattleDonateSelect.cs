/*
 * Lets the player pick equipment from the alliance-battle bag to donate until a required energy
 * total is reached. The two config queries sent at start share one callback, and the list is built
 * only once both the alliance master table and the equipment config have arrived. Only equipment
 * whose config gives donate energy is listed, sorted by quality and laid out in a five-column
 * grid. Each item's add and reduce buttons carry its list index, which indexes both EquList and
 * the parallel DonateNum counts. NowEnergy holds the summed energy of the selected pieces, drives
 * the progress bar and gates the final donation.
 */
using UnityEngine;
using System.Collections.Generic;

using Cymevel.Mercenary2.UI.Show.Widget;
using System;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;


using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    //联盟战捐献选择界面
    public class LJUIPanelAllianceBattleDonateSelect : LJUIPanel
    {

        /// <summary>
        /// Message name sent once a donation that reaches the energy target is confirmed.
        /// </summary>
        public const string ClickDonate = "ClickDonate";
        private LJUIMagicItemList _scrollist;
        private LJUIProgressBar _donateenergy;
        private LJUILabel _donateenergytxt;
        public LJDtAllianceMasterTab _AllianceMasterTab;
        /// <summary>
        /// Selected count per listed item, kept at the same index as EquList.
        /// </summary>
        private List<int> DonateNum = new List<int>();
        /// <summary>
        /// Running sum of DonateEnergy over every selected piece; starts at 0.
        /// </summary>
        private int NowEnergy;
        LJUIButton DonateBtn;
        /// <summary>
        /// Cell spacing and cell size used by ArrayItem to place grid items.
        /// </summary>
        private float pad = 3.3f;
        private int wide = 96;
        private int high = 96;
        private const string Itemname = "LJUIEquip";
        LJDtEquipCfg _Equ;
        List<LJDtBagItem> EquList = new List<LJDtBagItem>();
        public LJUIPanelAllianceBattleDonateSelect(int id) :base(id)
        {
        }

        public override void IntialValues()
        {
            _scrollist = FindWidget<LJUIMagicItemList>("ScrollPanel");
            DonateBtn = FindWidget<LJUIButton>("LJUIButtonEvolveOpen");
            _donateenergy = FindWidget<LJUIProgressBar>("LJUISliderLoading");
            _donateenergytxt = FindWidget<LJUILabel>("LJUILabelLoadingBottom");
            DonateBtn.AddMsgHandler(OnClickDonateBtn);
            // Both queries report back to OnDataQuery, and the replies may come in either order.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceMaster, OnDataQuery,new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
        }

        public void OnDataQuery(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtAllianceMasterCfg)
                {
                    var cfg = data as LJDtAllianceMasterCfg;
                    // The master row with key 0 supplies the DonateEnergy target the selection
                    // must reach.
                    _AllianceMasterTab = cfg.GetTab(0) as LJDtAllianceMasterTab;
                }
                if (data is LJDtEquipCfg)
                {
                    _Equ = data as LJDtEquipCfg;
                }
                // Waits until both configs are present, because FillData needs the target and each
                // item's energy.
                if (_AllianceMasterTab != null&& _Equ != null)
                {
                    FillData();
                }
            }
        }
        public void FillData()
        {
            _scrollist.ClearItem();
            _donateenergy.SetValue(0);
            // Starts the label as current over target, for example "0/100".
            _donateenergytxt.SetText(NowEnergy + "/" + _AllianceMasterTab.DonateEnergy);
            for (int i = 0; i < LJUIDataAllianceBattle.Instance.BagItem.Count; i++)
            {
                if (LJUIDataAllianceBattle.Instance.BagItem[i].ResType == LJItemTypeEnum.Equip)
                {
                    var Equ = _Equ.GetTab(LJUIDataAllianceBattle.Instance.BagItem[i].ItemId) as LJDtEquipTab;
                    // Only equipment with positive donate energy can be donated; each kept item
                    // gets a zero count in DonateNum at the same position.
                    if (Equ.DonateEnergy > 0)
                    {
                        EquList.Add(LJUIDataAllianceBattle.Instance.BagItem[i]);
                        DonateNum.Add(0);
                    }
                }
            }
            // Comparing every i against every j and swapping when item i has lower quality leaves
            // the list in ascending quality order. All counts are still zero here, so reordering
            // EquList cannot break its pairing with DonateNum.
            for (int i=0;i< EquList.Count; i++)
            {
                for(int j = 0; j < EquList.Count; j++)
                {
                    if (EquList[i].Quality < EquList[j].Quality)
                    {
                        var Temp = EquList[i];
                        EquList[i] = EquList[j];
                        EquList[j] = Temp;
                    }
                }
            }
            // Starts with zero items; ArrayItem then appends one per listed piece.
            _scrollist.CreateItems(0, Itemname);
            ArrayItem();
        }
        public void ArrayItem()
        {
            for (int i = 0; i < EquList.Count; i++)
            {
                // Five items per row. For example, i = 7 gives row 1 and column 2, so x = 2*96 +
                // 48 + 2*3.3 + 3.3 = 249.9 and y = -96 - 48 - 3.3 - 3.3 = -150.6.
                int hang = i / 5;
                int lie = i % 5;
                Vector3 vec = new Vector3(lie * wide + wide / 2 + lie * pad + pad, -hang * high - high / 2 - hang * pad - pad, 0);

                _scrollist.AppendItem(Itemname, vec);
                // Looks up the appended item by Itemname followed by its index.
                var Name = Itemname + i;
                var Icon = _scrollist.FindWidget<LJUIImage>(Name, "LJUIImageEquipIcon");
                var Quality = _scrollist.FindWidget<LJUIImage>(Name, "LJUIImageEquipSide");
                var Sum = _scrollist.FindWidget<LJUILabel>(Name, "LJUILabelEquipSum");
                var BtnCut = _scrollist.FindWidget<LJUIButton>(Name, "LJUIButtonCut");
                var BtnSelect = _scrollist.FindWidget<LJUIButton>(Name, "LJUIButtonSelectEquip");
                BtnSelect.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                // The index is stored as a string and parsed back by OnClickAdd and OnClickReduce.
                BtnSelect.userData = i.ToString();
                BtnSelect.AddMsgHandler(OnClickAdd);
                BtnCut.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                BtnCut.AddMsgHandler(OnClickReduce);
                BtnCut.userData = i.ToString();
                // The reduce button stays hidden until at least one of this item is selected.
                BtnCut.Visible = false;
                Icon.SetIcon(EquList[i].iconResId);
                Quality.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(EquList[i].ResType, (byte)EquList[i].Quality));
                // Shows the owned count until a selection changes it to "selected/owned".
                Sum.SetText(EquList[i].Number.ToString());
            }
        }
        public override void Destroy()
        {
            _scrollist = null;
            DonateBtn = null;
            _donateenergy = null;
            _donateenergytxt = null;
            // The widget references are cleared first. If the scale animation has not finished,
            // destruction is deferred through delayDestroy and base.Destroy is skipped for now.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            base.Destroy();
        }
        public void OnClickReduce(System.Object data)
        {
            LJUIButton btn = data as LJUIButton;
            int index = int.Parse(btn.userData);
            // Only lowers a positive count. The bar and label below are refreshed even when
            // nothing was removed.
            if(0<DonateNum[index])
            {
                DonateNum[index] = DonateNum[index] - 1;
                string Name = Itemname + index;
                var Sum = _scrollist.FindWidget<LJUILabel>(Name, "LJUILabelEquipSum");
                if (DonateNum[index] > 0)
                {
                    Sum.SetText(DonateNum[index] + "/" + EquList[index].Number);
                }
                else
                {
                    Sum.SetText(EquList[index].Number.ToString());
                }
                // Takes off the energy of one piece of this item.
                NowEnergy = NowEnergy-GetItemEnergy(index);
                var Cut = _scrollist.FindWidget<LJUIButton>(Name, "LJUIButtonCut");
                if (DonateNum[index] == 0)
                {
                    Cut.Visible = false;
                }
            }
            // Fill ratio is capped at 1. For example, 120 energy against a target of 100 gives
            // 1.2, which shows as a full bar with the max tip text.
            float Num = (float)NowEnergy / (float)_AllianceMasterTab.DonateEnergy;
            if (Num >= 1)
            {
                Num = 1;
                string Tips = LJUIUtils.Instance.GetString("DonateMaxTips");
                _donateenergytxt.SetText(Tips);
            }
            else
            {
                _donateenergytxt.SetText(NowEnergy + "/" + _AllianceMasterTab.DonateEnergy);
            }
            _donateenergy.SetValue(Num);
        }

        public void OnClickAdd(System.Object data)
        {
            // Adding is allowed only while below the target, so the last piece can overshoot it.
            // With a target of 100, 90 current energy and a 30-energy piece, the total becomes
            // 120.
            if (NowEnergy < _AllianceMasterTab.DonateEnergy)
            {
                LJUIButton btn = data as LJUIButton;
                int index = int.Parse(btn.userData);
                // The selection cannot exceed the number owned.
                if (DonateNum[index] < EquList[index].Number)
                {
                    DonateNum[index] = DonateNum[index] + 1;
                    string Name = Itemname + index;
                    var Sum = _scrollist.FindWidget<LJUILabel>(Name, "LJUILabelEquipSum");
                    Sum.SetText(DonateNum[index] + "/" + EquList[index].Number);
                    NowEnergy = NowEnergy + GetItemEnergy(index);
                    var Cut = _scrollist.FindWidget<LJUIButton>(Name, "LJUIButtonCut");
                    if (Cut.Visible == false)
                    {
                        Cut.Visible = true;
                    }
                }
                float Num = (float)NowEnergy / (float)_AllianceMasterTab.DonateEnergy;
                if (Num >= 1)
                {
                    Num = 1;
                    string Tips = LJUIUtils.Instance.GetString("DonateMaxTips");
                    _donateenergytxt.SetText(Tips);
                }
                else
                {
                    _donateenergytxt.SetText(NowEnergy + "/" + _AllianceMasterTab.DonateEnergy);
                }
                _donateenergy.SetValue(Num);
            }
            
           
        }

        public void OnClickDonateBtn(System.Object data)
        {
            // On success, every nonzero count is copied into the shared DonateItem, keyed by
            // ItemId, before ClickDonate is sent. Otherwise error 215 is shown.
            if (NowEnergy >= _AllianceMasterTab.DonateEnergy)
            {
                for (int i = 0; i < DonateNum.Count; i++)
                {
                    if (DonateNum[i] != 0)
                    {
                        LJUIDataAllianceBattle.Instance.DonateItem.Add(EquList[i].ItemId, DonateNum[i]);
                    }
                }
                SendMessage(ClickDonate);
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo(215);
            }
        }

        public int GetItemEnergy(int i)
        {
            // Per-piece energy is read from the equipment config row for the item's ItemId.
            var Equ = _Equ.GetTab(EquList[i].ItemId) as LJDtEquipTab;
            int Swh = Equ.DonateEnergy;
            return Swh;
        }

    }
}
