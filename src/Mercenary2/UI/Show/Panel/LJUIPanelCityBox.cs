/*
 * Shows the rewards from a city box. Up to three non-coin entries of
 * LJUIDataCityBox.Instance.cityBoxRewards go into three fixed slots, while a MysticCastleCoin
 * entry goes into a separate money label. IntialValues binds the widgets by child name and hides
 * the slots, and OnPanelShow rebuilds the slots from the shared list each time the panel appears.
 * The money icon is visible only when the main run state is LJMSDungeonsBattle. The close button
 * posts CloseBtnClickEvent as a string message, which the panel's logic handler answers by hiding
 * the reward panel.
 */
using System;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Main.Manager;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelCityBox : LJUIPanel
    {
        /// <summary>
        /// One reward slot: its root object, which is toggled on and off, and the label and images
        /// inside it that IntialValues binds.
        /// </summary>
        private class RewardWrapper
        {
            public GameObject Go;
            public LJUILabel LabelNum;
            public LJUIImage ImgReward;
            public LJUIImage ImgSide;
            public LJUIImage ImgFrag;

            public GameObject objPlunderChip;
            public LJUIImage imgPlunderChip1;
            public LJUIImage imgPlunderChip2;
            public LJUIImage imgPlunderChip3;
            public LJUIImage imgPlunderChip4;
            public LJUIImage imgPlunderChip5;

            void SetPlunderChip(int nPos)
            {
            }
            
            /// <summary>
            /// Activates the slot and fills it. The label reads the localized name followed by the
            /// count, e.g. a name resolving to Gold with num 50 gives "Gold x50". The side frame
            /// sprite comes from item type and quality, with quality narrowed to byte. The fragment
            /// marker shows only for Frag and HeroFrag items.
            /// </summary>
            public void FillCityBoxData(int iconId,int quality,int num, string name,LJItemTypeEnum itemType,int nPos)
            {
                UIUtils.SetActive(Go, true);
                string costNum = "";
                
                costNum = string.Format("{0} x{1}",LJUIUtils.Instance.GetString(name),num);
                
                LabelNum.SetText(costNum);
                string sideIcoName = LJUIUtils.Instance.GetItemBIconByQuality(itemType,(byte)quality);
                
                ImgSide.SetSpriteByName(sideIcoName);
                ImgSide.SetVisible(true);
                ImgReward.SetIcon(iconId);
                ImgFrag.Visible = itemType == LJItemTypeEnum.Frag|| itemType == LJItemTypeEnum.HeroFrag;
                
                SetPlunderChip(nPos);
            }
            
            /// <summary>
            /// Hides the slot without touching its widgets, so the last filled values stay until
            /// the next fill.
            /// </summary>
            public void Clear()
            {
                UIUtils.SetActive(Go, false);
            }
            
            /// <summary>
            /// Destroys the image widgets the slot holds and drops every reference; the label,
            /// fragment image and GameObjects are only dereferenced, not destroyed.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelNum = null;

                if(ImgReward != null)
                {
                    ImgReward.Destroy();
                    ImgReward = null;
                }
                
                if(ImgSide != null)
                {
                    ImgSide.Destroy();
                    ImgSide = null;
                }
                
                ImgFrag = null;
                
                if(imgPlunderChip1 != null)
                {
                    imgPlunderChip1.Destroy();
                    imgPlunderChip1 = null;
                }

                if(imgPlunderChip2 != null)
                {
                    imgPlunderChip2.Destroy();
                    imgPlunderChip2 = null;
                }

                if(imgPlunderChip3 != null)
                {
                    imgPlunderChip3.Destroy();
                    imgPlunderChip3 = null;
                }

                if(imgPlunderChip4 != null)
                {
                    imgPlunderChip4.Destroy();
                    imgPlunderChip4 = null;
                }

                if(imgPlunderChip5 != null)
                {
                    imgPlunderChip5.Destroy();
                    imgPlunderChip5 = null;
                }
                
                objPlunderChip = null;
            }
        }

        /// <summary>
        /// Slot objects exist from construction so IntialValues can assign into them; Destroy
        /// releases and nulls them.
        /// </summary>
        private RewardWrapper _reward1 = new RewardWrapper();
        private RewardWrapper _reward2 = new RewardWrapper();
        private RewardWrapper _reward3 = new RewardWrapper();
        private LJUIButton _btnClose = null;
        
        private LJUIImage _imgMazeMoney = null;
        private LJUILabel _labelMazeMoney = null;
        
        
        public LJUIPanelCityBox(Int32 id) : base(id)
        {
            
        }

        public override void IntialValues()
        {
            // Each slot's widgets are located by child names ending in the slot number 1 to 3.
            _reward1.Go     = FindChild("LJUIButtonAward1", cachedTransform).gameObject;
            _reward1.ImgReward = FindWidget<LJUIImage>("LJUIImageAwardIcon1");
            _reward1.ImgSide = FindWidget<LJUIImage>("LJUIImageAwardSide1");
            _reward1.LabelNum = FindWidget<LJUILabel>("LJUILabelAwardNum1");
            _reward1.ImgFrag = FindWidget<LJUIImage>("LJUIImageChipIcon1");
            _btnClose = FindWidget<LJUIButton>("LJUIImageButtonCurrent");

                        
            _reward2.Go     = FindChild("LJUIButtonAward2", cachedTransform).gameObject;
            _reward2.ImgReward = FindWidget<LJUIImage>("LJUIImageAwardIcon2");
            _reward2.ImgSide = FindWidget<LJUIImage>("LJUIImageAwardSide2");
            _reward2.LabelNum = FindWidget<LJUILabel>("LJUILabelAwardNum2");
            _reward2.ImgFrag = FindWidget<LJUIImage>("LJUIImageChipIcon2"); 

            _reward3.Go     = FindChild("LJUIButtonAward3", cachedTransform).gameObject;
            _reward3.ImgReward = FindWidget<LJUIImage>("LJUIImageAwardIcon3");
            _reward3.ImgSide = FindWidget<LJUIImage>("LJUIImageAwardSide3");
            _reward3.LabelNum = FindWidget<LJUILabel>("LJUILabelAwardNum3");
            _reward3.ImgFrag = FindWidget<LJUIImage>("LJUIImageChipIcon3"); 

            _btnClose.AddMsgHandler(OnClickCloseBtn);
            
            // All slots start hidden; FillCityRewardData activates only the ones it fills.
            _reward1.Go.SetActive(false);
            _reward2.Go.SetActive(false);
            _reward3.Go.SetActive(false);

            _imgMazeMoney = FindWidget<LJUIImage>("LJUIImageMazeMoney");
            _labelMazeMoney = FindWidget<LJUILabel>("LJUILabelMoney");

            LJMain _main = LJGame.Instance.GetMain();
            
            // The check is an exact type match, so a run state deriving from LJMSDungeonsBattle
            // would hide the money icon. In the dungeon battle the label starts at "0" until a
            // coin reward overwrites it.
            if(_main != null && _main.GetRunState().GetType() == typeof(LJMSDungeonsBattle))
            {
                _imgMazeMoney.Visible = true;
                _labelMazeMoney.SetText("0");
            }
            else
            {
                _imgMazeMoney.Visible = false;
            }
        }

        public override void OnPanelShow()
        {
            FillCityRewardData();
        }
        
        public override void Destroy()
        {
            // While scaling is unfinished nothing is released; only delayDestroy is set and the
            // method returns.
            if(!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            // Each slot is released then nulled, and the null checks let a repeated call pass over
            // the ones already gone.
            if(_reward1 != null)
            {
                _reward1.Release();
                _reward1 = null;
            }
            if(_reward2 != null)
            {
                _reward2.Release();
                _reward2 = null;
            }
            if(_reward3 != null)
            {
                _reward3.Release();
                _reward3 = null;
            }
            
            _btnClose = null;
            _labelMazeMoney = null;
  
            if(_imgMazeMoney != null)
            {
                _imgMazeMoney.Destroy();
                _imgMazeMoney = null;
            }

            base.Destroy();
        }
        
        private void FillCityRewardData()
        {
            // Hiding all three slots first stops rewards from a previous show lingering when the
            // new list is shorter or null.
            _reward1.Clear();
            _reward2.Clear();
            _reward3.Clear();
            
            // With no list the slots stay hidden and the money label keeps its earlier text.
            if(LJUIDataCityBox.Instance.cityBoxRewards == null) return;
                
            // index counts only non-coin rewards, so coin entries never take a slot.
            int index = 0;
            for(int i = 0; i < LJUIDataCityBox.Instance.cityBoxRewards.Count; i++)
            {
                LJGoodsInfo rwd = LJUIDataCityBox.Instance.cityBoxRewards[i];
                int num = rwd.Num;
                
                // A coin entry only sets the money label; with several coin entries the last one's
                // amount remains.
                if(rwd.TypeEnum == LJDropDownEnum.MysticCastleCoin)
                {
                    _labelMazeMoney.SetText(num.ToString ());
                }
                else
                {
                    index++;
                    // These defaults stay when a lookup returns null or the type matches no
                    // branch: icon 0, quality 1, empty name, item type None, position 0.
                    int iconId = 0;
                    int quality = 1;
                    string name = string.Empty;
                    LJItemTypeEnum itemType = LJItemTypeEnum.None;
                    int nPos = 0;

                    if(rwd.TypeEnum == LJDropDownEnum.Equipment)
                    {
                        LJDtEquipTab tabLogic = LJUIUtils.Instance.GetEquipTab(rwd.ConfigId);
                        
                        if(tabLogic != null)
                        {
                            iconId     = tabLogic.IconResId;
                            quality    = tabLogic.Quality;
                            name       = tabLogic.Name;
                            itemType   = LJItemTypeEnum.Equip;
                        }
                    }
                    else if(rwd.TypeEnum == LJDropDownEnum.Item||rwd.TypeEnum == LJDropDownEnum.Material)
                    {
                        LJDtPItemTab tabLogic = LJUIUtils.Instance.GetItemTab(rwd.ConfigId);
                        
                        if(tabLogic != null)
                        {
                            iconId     = tabLogic.IconResId;
                            quality    = tabLogic.Quality;
                            name       = tabLogic.Name;
                            itemType   = (LJItemTypeEnum)tabLogic.Type;

                            // For chip packs Params must hold a plain integer, since int.Parse
                            // throws on anything else; the parsed value is the position passed to
                            // the slot.
                            if (tabLogic.Type == (int)LJItemTypeEnum.ChipPack && !string.IsNullOrEmpty(tabLogic.Params))
                            {
                                nPos = int.Parse(tabLogic.Params);
                            }
                        }
                    }
                    else if(rwd.TypeEnum == LJDropDownEnum.Diamond||rwd.TypeEnum == LJDropDownEnum.DragonCoin||rwd.TypeEnum == LJDropDownEnum.Gold
                        ||rwd.TypeEnum == LJDropDownEnum.RacePoint||rwd.TypeEnum == LJDropDownEnum.XDL||rwd.TypeEnum == LJDropDownEnum.CharExp
                        ||rwd.TypeEnum == LJDropDownEnum.Diamond2||rwd.TypeEnum == LJDropDownEnum.VipExp)
                    {
                        // Currency rewards take their icon and name from the drop type, keeping
                        // quality 1 and item type None.
                        iconId  = LJUIUtils.Instance.GetMoneyIconIDByType(rwd.TypeEnum); 
                        name    = LJUIUtils.Instance.GetMoneyNameByType(rwd.TypeEnum);
                    }

                    // Traced example: Gold 100, MysticCastleCoin 5, then an equipment item puts
                    // Gold in slot 1, 5 in the money label and the equipment in slot 2, leaving
                    // slot 3 hidden. A fourth non-coin reward would reach index 4 and not be
                    // shown.
                    if(index == 1)
                    {
                        _reward1.FillCityBoxData(iconId, quality, num, name, itemType, nPos);
                    }
                    if(index == 2)
                    {
                        _reward2.FillCityBoxData(iconId, quality, num, name, itemType, nPos);
                    }
                    if(index == 3)
                    {
                        _reward3.FillCityBoxData(iconId, quality, num, name, itemType, nPos);
                    }
                }
            }

            // This runs after every slot has been toggled, so the table is reset against the final
            // set of active slots.
            ResetNGUITable("LJUIAwardInfo");
        }
        
        private void OnClickCloseBtn(object obj)
        {
            // The panel does not hide itself; it forwards the close event as a string message for
            // the logic handler.
            this.SendMessage(CloseBtnClickEvent);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // Depth is set before base.Show so the panel is shown at that depth.
            this.SetPanelDepth(207);
            return base.Show(arg);
        }
    }
}
