/*
 * Shows one resource point of the resource war and lets the player act on it: occupy, sneak or
 * open plunder, harvest, give up, protect, speed up, extend, add defence items and share to the
 * alliance. IntialValues binds widgets and click handlers, registers change handlers for
 * resource-fight and player data, and sends four queries. OnDataQuery caches each reply and calls
 * FillData whenever all four are held. FillData finds the point through the resourceIndex on the
 * LJUIDataResourceFight singleton, stores it there as resourceInfo and sets widgets by ownership
 * and timing, and Updata keeps countdowns and fight buttons current every frame. Button handlers
 * check costs locally before sending operations, whose notices come back through OnDataChange.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Which point is shown comes from LJUIDataResourceFight.Instance.resourceIndex, and the
    /// matching entry is written back to that singleton as resourceInfo, which every handler below
    /// reads.
    /// </summary>
    public class LJUIPanelPlunderMain : LJUIPanel
    {
        /// <summary>
        /// Most widget references below are filled by name lookup in IntialValues and set to null
        /// in Destroy, so they can be used only between those two calls.
        /// </summary>
        LJUILabel labelEnergy;
        LJUILabel labelSpeed;
        LJUILabel labelDescribe;
        LJUILabel labelAddSpeed;
        LJUILabel labelResourceTimeOver;
        LJUILabel labelNoNameConsume;
        /// <summary>
        /// Found as GameObjectTotal. It is hidden in IntialValues and for ownerless points, and
        /// shown once FillData has laid out an owned point.
        /// </summary>
        UnityEngine.GameObject objNobody;
        /// <summary>
        /// Group holding the harvest countdown. Updata shows it while exploration time remains, and
        /// FillData hides it once ExplorEndTime has passed.
        /// </summary>
        UnityEngine.GameObject objResourceTimeOver;
        /// <summary>
        /// Group naming whoever is fighting over the point. FillData shows it while IsFighting is
        /// set, and Updata hides it once WarEndTime has passed.
        /// </summary>
        UnityEngine.GameObject objResourceFighter;
        LJUIImage imgFighterIcon;
        LJUILabel labelFigherName;
        LJUILabel labelHarvestCountDown;
        LJUILabel labelProtectCountDown;
        LJUILabel labelTotal;
        LJUILabel labelNobody;
        LJUIButton btnAddProductionSpeed;
        LJUIButton btnExtendHarvest;
        LJUIButton btnOpenProtect;
        LJUIButton btnGiveUp;
        LJUIButton btnHarvest;
        LJUIButton btnNoNamePlunderFight;
        LJUIButton btnPlunderFight;
        LJUIButton btnOccupyFight;
        LJUIButton btnAddFirstItem;
        LJUIButton btnAddSecondItem;
        LJUIButton btnClose;
        LJUIButton btnShareResource;

        /// <summary>
        /// Owner title and power labels filled by FillData; the title comes from the owner name or,
        /// failing that, from the point's class.
        /// </summary>
        LJUILabel labelOwnerTitle;
        LJUILabel labelOwnerName;
        LJUILabel labelOwnerPower;

        /// <summary>
        /// Protection indicator; Updata shows it only while DefendEndTime is still ahead of server
        /// time.
        /// </summary>
        LJUIImage imgIcon;

        /// <summary>
        /// Icons for the two defence item slots, which match the keys "1" and "2" of WarItems.
        /// </summary>
        LJUIImage imgItem1;
        LJUIImage imgItem2;

        /// <summary>
        /// Plus buttons over the item slots. They open the same prop selection as the slot buttons
        /// and are hidden once a slot holds an item.
        /// </summary>
        LJUIButton btnItemAdd1;
        LJUIButton btnItemAdd2;

        LJUIPanel _uiSuper;
        /// <summary>
        /// Data objects cached from query replies in OnDataQuery; FillData needs all four before it
        /// runs.
        /// </summary>
        LJDtPlayerMe _playerMe;
        LJDtResourceFight _resourceFight;
        LJDtShopSpecialCfg _shopSpecialCfg;
        LJDtShop _shop;

        /// <summary>
        /// Scratch value reused in Updata, first for the remaining exploration time and then for
        /// the remaining protection time.
        /// </summary>
        TimeSpan Span;
        TimeSpan Span2;
        /// <summary>
        /// Set by the first harvest click while the point is in a fight; once it is set, later
        /// harvest clicks during a fight send nothing.
        /// </summary>
        private bool bFightingHarvest = false;
        /// <summary>
        /// Diamond cost of giving up, kept between the first give-up dialog and
        /// OnCallBackDialogSureGiveUp, which compares it with the player's diamonds.
        /// </summary>
        private int glodNum = 0;
        /// <summary>
        /// QPCharResourceInfo clears it, and FillData or Updata set it. While it is true Updata
        /// returns before the exploration and protection countdown code.
        /// </summary>
        private bool canHarvest = false;//当前时间大于收获时间
        private bool CanRefresh = false;//收回资源的时候用

        /// <summary>
        /// Extend-harvest option popup. OnClickExtendHarvestEvent opens it; its close button,
        /// FillData and the delay-explore notice close it.
        /// </summary>
        private UnityEngine.GameObject objSelect;
        private UnityEngine.GameObject objHero;
        LJUIImage imgSelect1;
        LJUIImage imgSelect2;

        LJUILabel labelSelect1;
        LJUILabel labelSelect2;
        LJUIButton btnSelected;
        LJUIButton btnCloseSelect;
        LJUIButton btnSelect1;
        LJUIButton btnSelect2;

        /// <summary>
        /// True picks option 1 of the extend-harvest popup (ResPointExtend key 1) and false picks
        /// option 2. Element 2 of the chosen list is the diamond cost.
        /// </summary>
        bool Select1 = true;

        /// <summary>
        /// Set by FillData. It is true when at least five of the player's heroes meet
        /// ResPointQualityRequire and are not defending any entry of ResourceInfos; all three fight
        /// buttons refuse while it is false.
        /// </summary>
        bool canFight = false;

        /// <summary>
        /// Widgets for one defender hero slot. FillData shows a hero in the slot, Clear hides it,
        /// and Release destroys its images.
        /// </summary>
        private class HeroWrapper
        {
            public int HeroId = 0;
            public UnityEngine.GameObject Go = null;
            public string TableName;
            public LJUILabel LabelLevel = null;
            public LJUIImage IconPhoto = null;
            public LJUIImage IconQuality = null;
            /// <summary>
            /// Five star images per slot; FillData shows the first starCount of them and hides the
            /// rest.
            /// </summary>
            public LJUIImage[] IconStar = new LJUIImage[5];


            /// <summary>
            /// Stores heroId, activates the slot and fills the level, icon, quality sprite and
            /// stars, skipping any widget that is null. The sprite name is the fixed prefix plus
            /// the number, so quality 4 gives UINewIconHeroQuality4. The table named TableName is
            /// reset last, after star visibility has changed.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount)
            {
                HeroId = heroId;

                UIUtils.SetActive(Go, true);
                if (LabelLevel != null)
                {
                    LabelLevel.SetText(heroLevel.ToString());
                }
                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(heroIconId);
                }
                if (IconQuality != null)
                {
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
                }
                // With starCount 3, stars 0–2 are shown and 3–4 hidden; starCount 0 hides all
                // five, and any value of 5 or more shows all five.
                for (int star = 0; star < 5; star++)
                {
                    LJUIImage iconStar = IconStar[star];
                    if (iconStar != null)
                    {
                        if (star < starCount)
                        {
                            iconStar.SetVisible(true);
                        }
                        else
                        {
                            iconStar.SetVisible(false);
                        }
                    }
                }
                panel.ResetNGUITable(TableName);
            }


            /// <summary>
            /// Marks the slot empty with HeroId -1 and deactivates its GameObject. The widgets stay
            /// cached so FillData can reuse them.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;

                UIUtils.SetActive(Go, false);
            }


            /// <summary>
            /// Destroys the image widgets and drops every reference; Destroy calls it, and the
            /// wrapper cannot be filled again afterwards.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelLevel = null;
                if (IconPhoto != null)
                {
                    IconPhoto.Destroy();
                    IconPhoto = null;
                }
                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }
                for (int i = 0; i < IconStar.Length; ++i)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
            }

        }

        /// <summary>
        /// Five slots, built in IntialValues in reverse order: index 0 uses the widgets ending in 5
        /// and index 4 those ending in 1. FillData fills them by index in stand-position order.
        /// </summary>
        List<HeroWrapper> _heros = new List<HeroWrapper>();
        /// <summary>
        /// Discount state, re-initialised in every FillData from the ShopSpecial online operation
        /// and passed to BuyItem's discount lookup.
        /// </summary>
        ShopDiscount shopDiscount = new ShopDiscount();

        public LJUIPanelPlunderMain(
            int id
            ) : base(id)
        {

        }

        /// <summary>
        /// Binds widgets and handlers, fills static texts from the game master table, registers the
        /// data change handlers and sends the four queries. It ends with the panel hidden.
        /// </summary>
        public override void IntialValues()
        {
            //界面加载完成，设置关闭标示
            LJUIDataResourceFight.Instance.OpenPlunderMainUI = true;
            labelEnergy = FindWidget<LJUILabel>("LJUILabelDegree");
            labelSpeed = FindWidget<LJUILabel>("LJUILabelSkillExplain2");
            labelDescribe = FindWidget<LJUILabel>("LJUILabelSkillExplain5");
            labelAddSpeed = FindWidget<LJUILabel>("LJUILabelSubjoin");
            labelNobody = FindWidget<LJUILabel>("LJUILabelFightInfo");
            // The ownerless label starts hidden; FillData shows it only for a point with no owner.
            labelNobody.Visible = false;
            labelResourceTimeOver = FindWidget<LJUILabel>("LJUILabelNoResource");
            objNobody = FindChild("GameObjectTotal", cachedTransform).gameObject;



            labelHarvestCountDown = FindWidget<LJUILabel>("LJUILabelSkillExplain4");
            labelProtectCountDown = FindWidget<LJUILabel>("LJUILabelCountdown");
            labelTotal = FindWidget<LJUILabel>("LJUILabelSkillExplain6");

            btnAddProductionSpeed = FindWidget<LJUIButton>("LJUIButtonEnhance");
            btnAddProductionSpeed.AddMsgHandler(OnClickAddProductionSpeedEvent);
            btnExtendHarvest = FindWidget<LJUIButton>("LJUIButtonExtendTiem");
            btnExtendHarvest.AddMsgHandler(OnClickExtendHarvestEvent);
            btnOpenProtect = FindWidget<LJUIButton>("LJUIButtonDefense");
            btnOpenProtect.AddMsgHandler(OnClickOpendProtectEvent);
            btnGiveUp = FindWidget<LJUIButton>("LJUIButtonAbandon");
            btnGiveUp.AddMsgHandler(OnClickGiveUpEvent);
            btnHarvest = FindWidget<LJUIButton>("LJUIButtonHarvest");
            btnHarvest.AddMsgHandler(OnClickHarvestEvent);
            btnNoNamePlunderFight = FindWidget<LJUIButton>("LJUIButtonEnhanceStart");
            btnNoNamePlunderFight.AddMsgHandler(OnClickNoNamePlunderFightEvent);//暗抢 明抢 占领 添加道具
            btnPlunderFight = FindWidget<LJUIButton>("LJUIButtonPlunderStart");
            btnPlunderFight.AddMsgHandler(OnClickPlunderFightEvent);
            btnOccupyFight = FindWidget<LJUIButton>("LJUIButtonStart");
            btnOccupyFight.AddMsgHandler(OnClickOccupyFightEvent);
            btnAddFirstItem = FindWidget<LJUIButton>("LJUIButtonProp1");
            btnAddFirstItem.AddMsgHandler(OnClickAddFirstItemEvent);
            btnAddSecondItem = FindWidget<LJUIButton>("LJUIButtonProp2");
            btnAddSecondItem.AddMsgHandler(OnClickAddSecondItemEvent);
            btnClose = FindWidget<LJUIButton>("LJUIButtonCloseMain");
            btnClose.AddMsgHandler(OnClickClose);
            btnShareResource = FindWidget<LJUIButton>("LJUIButtonIncrease");
            btnShareResource.AddMsgHandler(OnClickShareResourceEvent);
            // The share button starts hidden. FillData shows it only for a point owned by someone
            // else, and a sent share request hides it again.
            btnShareResource.Visible = false;
            labelOwnerTitle = FindWidget<LJUILabel>("LJUILabelFightTitle");
            labelOwnerPower = FindWidget<LJUILabel>("LJUILabelAwardNumber");
            imgIcon = FindWidget<LJUIImage>("LJUIImageBuyHero");

            objHero = FindChild("LJUIButtonHeroIcon9", cachedTransform).gameObject;

            objResourceTimeOver = FindChild("GameObject2", cachedTransform).gameObject;

            objResourceFighter = FindChild("LJUIGameObjectName", cachedTransform).gameObject;
            // Hidden until FillData finds IsFighting set on the point.
            objResourceFighter.SetActive(false);

            imgFighterIcon = FindWidget<LJUIImage>("LJUIImageIcon9");
            labelFigherName = FindWidget<LJUILabel>("LJUILabelName");


            // Counts down from 5, so _heros[0] gets the widgets ending in 5 and _heros[4] those
            // ending in 1.
            for (int i = 5; i >= 1; --i)
            {
                HeroWrapper hero = new HeroWrapper();

                hero.Go = FindChild("LJUIHero" + (i), cachedTransform).gameObject;
                hero.LabelLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo" + (i));
                hero.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + (i));
                hero.IconQuality = FindWidget<LJUIImage>("LJUIImageQualityGray" + (i));
                for (int star = 1; star <= 5; star++)
                {
                    // Format puts the star number in front and the hero number after it, so star 2
                    // of hero 3 gives the path 2LJUIImageStar3.
                    string path = String.Format("{0}LJUIImageStar" + i, star);
                    hero.IconStar[star - 1] = FindWidget<LJUIImage>(path);
                }
                hero.TableName = "LJUIStar" + i;
                _heros.Add(hero);
            }


            imgItem1 = FindWidget<LJUIImage>("LJUIImageCircle1");
            imgItem2 = FindWidget<LJUIImage>("LJUIImageCircle2");

            btnItemAdd1 = FindWidget<LJUIButton>("LJUIButtonAdd1");
            btnItemAdd2 = FindWidget<LJUIButton>("LJUIButtonAdd2");

            // The plus buttons share handlers with the slot buttons, so both open the prop
            // selection for slot 1 or slot 2.
            btnItemAdd1.AddMsgHandler(OnClickAddFirstItemEvent);
            btnItemAdd2.AddMsgHandler(OnClickAddSecondItemEvent);

            //选择
            objSelect = FindChild("GameObjectSelect", cachedTransform).gameObject;

            imgSelect1 = FindWidget<LJUIImage>("LJUIImageGetStrengthOn1");
            imgSelect2 = FindWidget<LJUIImage>("LJUIImageGetStrengthOn2");

            labelSelect1 = FindWidget<LJUILabel>("LJUILabelAffirm1");
            labelSelect2 = FindWidget<LJUILabel>("LJUILabelAffirm2");
            btnCloseSelect = FindWidget<LJUIButton>("LJUIButtonClose1");
            btnCloseSelect.AddMsgHandler(OnClickCloseSelectEvent);
            btnSelected = FindWidget<LJUIButton>("LJUIButtonOk");
            btnSelected.AddMsgHandler(OnClickSelectedEvent);
            btnSelect1 = FindWidget<LJUIButton>("LJUIToggleGetStrength1");
            btnSelect1.AddMsgHandler(OnClickSelect1Event);

            btnSelect2 = FindWidget<LJUIButton>("LJUIToggleGetStrength2");
            btnSelect2.AddMsgHandler(OnClickSelect2Event);

            // Option 1 is preselected, so its highlight shows and the highlight of option 2 is
            // hidden.
            Select1 = true;
            if (Select1)
            {
                imgSelect1.Visible = true;
                imgSelect2.Visible = false;
            }
            else
            {
                imgSelect1.Visible = false;
                imgSelect2.Visible = true;
            }

            labelNoNameConsume = FindWidget<LJUILabel>("LJUILabelHide");
            
            // The sneak cost label shows element 1 of ResPointSneakExtraExpend, the same value
            // OnClickNoNamePlunderFightEvent compares with the player's diamonds. If the list is
            // null or has fewer than two elements, the label keeps its prefab text.
            if (LJUIUtils.Instance.GetGameMasterTab().ResPointSneakExtraExpend != null)
            {
                if (LJUIUtils.Instance.GetGameMasterTab().ResPointSneakExtraExpend.Count > 1)
                {
                    int consume = LJUIUtils.Instance.GetGameMasterTab().ResPointSneakExtraExpend[1];
                    labelNoNameConsume.SetText(consume.ToString());
                }
            }
            // ResPointExtend must hold keys 1 and 2, and each list needs at least three values; a
            // missing key throws from the dictionary indexer here. Element 2 is the diamond cost
            // (also read in OnClickSelectedEvent) and element 0 is the second text argument.
            Dictionary<int, List<int>> dict = LJUIUtils.Instance.GetGameMasterTab().ResPointExtend;

            List<int> list1 = dict[1];
            List<int> list2 = dict[2];

            labelSelect1.SetTextByKeyWord(LJUIUtils.Instance.GetString("PlunderAffirm5", new string[] { list1[2].ToString(), list1[0].ToString() }));
            labelSelect2.SetTextByKeyWord(LJUIUtils.Instance.GetString("PlunderAffirm5", new string[] { list2[2].ToString(), list2[0].ToString() }));

            objSelect.SetActive(false);
            
            // Registering both change handlers routes resource-fight and player notices to
            // OnDataChange; Destroy removes both handlers.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            // All these replies land in OnDataQuery. QPCharResourceInfo adds the resource-fight
            // query, and FillData first runs once the player, shop config, shop and resource-fight
            // replies have all arrived.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgShopSpecial, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, OnDataQuery, new LJDtShop.QPMallInfo()));
            QPCharResourceInfo();
            // Stored on the shared singleton and set back to null in Destroy.
            LJUIDataResourceFight.Instance.CurrentMainUI = this;
            // objNobody stays hidden until FillData lays out an owned point.
            objNobody.SetActive(false);
            Visible = false;
        }

        /// <summary>
        /// Each resource-fight parameter either patches widgets and end times directly or queries
        /// the point again. Player changes re-query the player when honour changes and confirm a
        /// share with a dialog.
        /// </summary>
        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Notices that arrive after the transform is gone are ignored.
            if (cachedTransform == null)
                return;
            //资源战数据
            if (data is LJDtResourceFight)
            {
                // Every parameter is tested against every type, so a single change list can
                // trigger several of the branches below.
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam par = changeParams[i];

                    //加产量
                    if (par is LJDtResourceFight.OPCharResourceIncreaseOutPutNotice)
                    {
                        // Shows the bonus from the notice and hides the speed-up button, which
                        // matches what FillData does when IsOpenSpeed is set.
                        LJDtResourceFight.OPCharResourceIncreaseOutPutNotice temp = par as LJDtResourceFight.OPCharResourceIncreaseOutPutNotice;
                        labelAddSpeed.Visible = true;
                        labelAddSpeed.SetText("+" + temp.AddSpeed.ToString());
                        btnAddProductionSpeed.Visible = false;
                    }
                    //探索加时
                    if (par is LJDtResourceFight.OPCharResourceDelayExploreNotice)
                    {
                        LJDtResourceFight.OPCharResourceDelayExploreNotice temp = par as LJDtResourceFight.OPCharResourceDelayExploreNotice;
                        labelHarvestCountDown.Visible = true;
                        // The new end times are written into the shared resourceInfo, so on the
                        // next frame Updata shows the new countdowns without a re-query.
                        LJUIDataResourceFight.Instance.resourceInfo.ExplorEndTime = temp.ExplorEndTime;
                        LJUIDataResourceFight.Instance.resourceInfo.DefendEndTime = temp.DefendEndTime;
                        btnExtendHarvest.Visible = false;
                        objSelect.SetActive(false);
                    }
                    //开启保护
                    if (par is LJDtResourceFight.OPCharResourceOpenDefendNotice)
                    {
                        LJDtResourceFight.OPCharResourceOpenDefendNotice temp = par as LJDtResourceFight.OPCharResourceOpenDefendNotice;
                        labelHarvestCountDown.Visible = true;
                        LJUIDataResourceFight.Instance.resourceInfo.ExplorEndTime = temp.ExplorEndTime;
                        // The new end times are stored here too. While DefendEndTime is ahead,
                        // Updata then shows the protection countdown and hides the fight buttons.
                        LJUIDataResourceFight.Instance.resourceInfo.DefendEndTime = temp.DefendEndTime;
                        //保护 刷新倒计时
                        btnOpenProtect.Visible = false;
                    }
                    //放弃
                    if (par is LJDtResourceFight.OPCharResourceAbandonNotice)
                    {
                        // Give-up and harvest change ownership and amount, so the point is queried
                        // again and FillData redraws the panel.
                        QPCharResourceInfo();
                    }
                    //收获
                    if (par is LJDtResourceFight.OPCharResourceHarvestNotice)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_HARVEST_SUCCESS);
                        QPCharResourceInfo();
                    }
                    //添加道具
                    if (par is LJDtResourceFight.OPCharResourceAddDefendItemNotice)
                    {
                        // Clears the pending prop slot and chosen item on the shared data before
                        // querying again.
                        LJUIDataResourceFight.Instance.PrepChoosePropIndex = 0;
                        LJUIDataResourceFight.Instance.PropItemID = 0;
                        QPCharResourceInfo();
                    }
                    //抢夺判断
                    if (par is LJDtResourceFight.OPCharResourceGrabCheckNotice)
                    {
                        LJDtResourceFight.OPCharResourceGrabCheckNotice temp = par as LJDtResourceFight.OPCharResourceGrabCheckNotice;
                        // The notice's OccupyEndTime is saved as EnterTime before the outcome is
                        // chosen.
                        LJUIDataResourceFight.Instance.EnterTime = temp.OccupyEndTime;
                        // The panel moves on to fight selection when the point is not occupied or
                        // its current fighter is this player, and NotClear makes Destroy keep
                        // resourceIndex. Otherwise an error shows and the war type set by the
                        // fight button is reset to None.
                        if (!temp.IsOccupy)
                        {
                            LJUIDataResourceFight.Instance.NotClear = true;
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false, false);
                            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
                        }
                        else if (LJUIDataResourceFight.Instance.resourceInfo.FighterId == _playerMe.CharId)
                        {
                            LJUIDataResourceFight.Instance.NotClear = true;
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false, false);
                            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
                        }
                        else
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_HAVE_NOT_END);
                            LJUIDataResourceFight.Instance.resourceWarType = LJUIDataResourceFight.ResourceWarType.None;
                        }
                    }
                }
            }
            //玩家数据
            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe me = data as LJDtPlayerMe;
                if (me != null)
                {
                    //货币变化
                    foreach (LJDtOperationParam par in changeParams)
                    {
                        if (par is LJDtPlayer.OpMoney)
                        {
                            LJDtPlayer.OpMoney mo = par as LJDtPlayer.OpMoney;
                            if (mo.ChangeMoney != null)
                            {
                                foreach (KeyValuePair<string, int> kv in mo.ChangeMoney)
                                {
                                    // Money keys are strings parsed as integers. Only the Honour
                                    // type triggers a fresh player query, whose reply passes
                                    // through OnDataQuery and so runs FillData again.
                                    if (int.Parse(kv.Key) == (int)LJMoneyTypeEnum.Honour)
                                    {
                                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                                    }
                                }
                            }
                        }
                        // A share report notice shows a one-button confirmation with no callback.
                        if (par is LJDtPlayerMe.OPReportShareRes)
                        {
                            string message = LJUIUtils.Instance.GetString("SucceedShare");
                            string commit = LJUIUtils.Instance.GetString("Yes");
                            LJUIUtils.Instance.ShowUIDialog(message, commit, "", DialogStyle.OK, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// QPCharResourceInfo
        /// </summary>        
        void QPCharResourceInfo()
        {
            // canHarvest is cleared before asking again, so FillData and Updata rebuild the
            // harvest state from the fresh reply.
            CanRefresh = false;
            canHarvest = false;
            LJDtResourceFight.QPCharResourceInfo q = new LJDtResourceFight.QPCharResourceInfo();
            // The query uses the page saved on the shared singleton and forces a refresh; the
            // reply comes back through OnDataQuery.
            q.Page = LJUIDataResourceFight.Instance.CurrentPage;
            q.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight, OnDataQuery, new LJDtQueryParam[] { q }));
        }

        /// <summary>
        /// Caches each reply by type. Once all four are held, every further reply runs FillData
        /// again, so a later player or resource query redraws the whole panel.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
                _playerMe = data as LJDtPlayerMe;

            if (data is LJDtResourceFight)
                _resourceFight = data as LJDtResourceFight;

            if (data is LJDtShopSpecialCfg)
                _shopSpecialCfg = data as LJDtShopSpecialCfg;

            if (data is LJDtShop)
                _shop = data as LJDtShop;

            if (_playerMe != null && _resourceFight != null && _shopSpecialCfg != null && _shop != null)
                FillData();
        }

        public override void Destroy()
        {
            // Until the scale animation has finished, only delayDestroy is set and nothing is
            // released.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            //当前界面关闭
            LJUIDataResourceFight.Instance.OpenPlunderMainUI = false;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            labelEnergy = null;
            labelSpeed = null;
            labelDescribe = null;
            labelAddSpeed = null;
            labelResourceTimeOver = null;
            labelNoNameConsume = null;
            objNobody = null;
            objResourceTimeOver = null;
            objResourceFighter = null;
            labelNobody = null;
            imgFighterIcon = null;
            labelFigherName = null;
            labelHarvestCountDown = null;
            labelProtectCountDown = null;
            labelTotal = null;
            btnAddProductionSpeed = null;
            btnExtendHarvest = null;
            btnOpenProtect = null;
            btnGiveUp = null;
            btnHarvest = null;
            btnNoNamePlunderFight = null;
            btnPlunderFight = null;
            btnOccupyFight = null;
            btnAddFirstItem = null;
            btnAddSecondItem = null;
            btnClose = null;
            btnShareResource = null;
            labelOwnerTitle = null;
            labelOwnerName = null;
            labelOwnerPower = null;
            _playerMe = null;
            _resourceFight = null;
            _shopSpecialCfg = null;
            _shop = null;
            btnItemAdd1 = null;
            btnItemAdd2 = null;
            objSelect = null;
            objHero = null;
            // These images are destroyed as well as dropped; the other widgets are only dropped.
            if (imgIcon != null)
                imgIcon.Destroy();
            imgIcon = null;
            if (imgItem1 != null)
                imgItem1.Destroy();
            imgItem1 = null;
            if (imgItem2 != null)
                imgItem2.Destroy();
            imgItem2 = null;
            if (imgSelect1 != null)
                imgSelect1.Destroy();
            imgSelect1 = null;
            if (imgSelect2 != null)
                imgSelect2.Destroy();
            imgSelect2 = null;
            labelSelect1 = null;
            labelSelect2 = null;
            btnSelected = null;
            btnCloseSelect = null;
            btnSelect1 = null;
            btnSelect2 = null;
            // Each hero slot destroys its own images before the list itself is cleared and
            // dropped.
            if (_heros != null)
            {
                for (int i = 0; i < _heros.Count; i++)
                {
                    _heros[i].Release();
                    _heros[i] = null;
                }
                _heros.Clear();
                _heros = null;
            }

            LJUIDataResourceFight.Instance.CurrentMainUI = null;
            // resourceIndex survives only when NotClear was set, as on the grab-check path that
            // opens fight selection.
            if (!LJUIDataResourceFight.Instance.NotClear)
            {
                LJUIDataResourceFight.Instance.resourceIndex = string.Empty;
            }
            base.Destroy();
        }

        /// <summary>
        /// Runs Updata every frame. It then re-enables the current UI camera if it is off and
        /// CanShow is set; Updata sets CanShow when it reaches its end.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            Updata();
            if (!UICamera.currentCamera.enabled && LJUIDataResourceFight.Instance.CanShow)
                UICamera.currentCamera.enabled = true;
        }

        void FillData()
        {
            // Collects the ids of heroes parsed from the DefendWarInfo of every entry in
            // ResourceInfos, so those heroes do not count as free below.
            List<int> occupyHeros = new List<int>();
            if (_resourceFight.ResourceInfos != null)
            {
                foreach (LJResourceInfo item in _resourceFight.ResourceInfos)
                {
                    LJParsePlayer parsePlayer = LJStringConvertPlayer.Parse(item.DefendWarInfo) as LJParsePlayer;
                    List<LJDtHero> heros = ConvertRecordHero(parsePlayer);
                    for (int i = 0; i < heros.Count; ++i)
                    {
                        occupyHeros.Add((int)heros[i].Id);
                    }
                }
            }
            int count = 0;
            for (int i = 0; i < _playerMe.Heros.Count; ++i)
            {
                // Quality is compared as a byte with ResPointQualityRequire, and a hero counts
                // only if it is also absent from occupyHeros. With six heroes of the right
                // quality, two of them defending, count is 4 and canFight becomes false.
                if ((byte)_playerMe.Heros[i].Quality >= LJUIUtils.Instance.GetGameMasterTab().ResPointQualityRequire && !occupyHeros.Contains((int)_playerMe.Heros[i].Id))
                {
                    count++;
                }
            }
            if (count >= 5)
            {
                canFight = true;
            }
            else
            {
                canFight = false;
            }
            objSelect.SetActive(false);
            // The discount is recomputed from the ShopSpecial online operation every time the
            // panel redraws.
            shopDiscount.InitDiscount(_playerMe.GetOnlineOperate(LJOptTypeEnum.ShopSpecial));

            // resourceInfo is reset and looked up again by resourceIndex. If ResourceMsgs lacks
            // that key, it stays null, the camera is re-enabled and the method returns without
            // touching the widgets.
            LJUIDataResourceFight.Instance.resourceInfo = null;


            if (_resourceFight.ResourceMsgs != null && _resourceFight.ResourceMsgs.ContainsKey(LJUIDataResourceFight.Instance.resourceIndex))
            {
                LJUIDataResourceFight.Instance.resourceInfo = _resourceFight.ResourceMsgs[LJUIDataResourceFight.Instance.resourceIndex];
            }

            if (LJUIDataResourceFight.Instance.resourceInfo == null)
            {
                if (!UICamera.currentCamera.enabled)
                {
                    UICamera.currentCamera.enabled = true;
                }
                return;
            }

            // The title shows the owner name when there is one; otherwise it uses a class string
            // picked by ResourceType, and any other type leaves the title unchanged.
            if (LJUIDataResourceFight.Instance.resourceInfo.Name != null)
            {
                labelOwnerTitle.SetText(LJUIUtils.Instance.GetString("ResFightOwner", new string[] { LJUIDataResourceFight.Instance.resourceInfo.Name }));
            }
            else if (LJUIDataResourceFight.Instance.resourceInfo.ResourceType == (int)ResourceType.First)
            {
                labelOwnerTitle.SetText(LJUIUtils.Instance.GetString("FirstClass"));
            }
            else if (LJUIDataResourceFight.Instance.resourceInfo.ResourceType == (int)ResourceType.Second)
            {
                labelOwnerTitle.SetText(LJUIUtils.Instance.GetString("SecondClass"));
            }
            else if (LJUIDataResourceFight.Instance.resourceInfo.ResourceType == (int)ResourceType.Third)
            {
                labelOwnerTitle.SetText(LJUIUtils.Instance.GetString("thirdlyClass"));
            }

            // Element 0 of the type's ResPointClassification list is the base speed, and the bonus
            // label shows ExplorSpeed minus that base. With ExplorSpeed 150 and base 120, the
            // bonus reads +30 and the speed label 120.
            if (LJUIUtils.Instance.GetGameMasterTab().ResPointClassification.ContainsKey(LJUIDataResourceFight.Instance.resourceInfo.ResourceType))
            {
                List<int> tempList = LJUIUtils.Instance.GetGameMasterTab().ResPointClassification[LJUIDataResourceFight.Instance.resourceInfo.ResourceType];
                if (tempList.Count > 0)
                {
                    labelAddSpeed.SetText("+" + (LJUIDataResourceFight.Instance.resourceInfo.ExplorSpeed - tempList[0]).ToString());
                    labelSpeed.SetText(tempList[0].ToString());
                }
            }

            //抢夺的体力消耗
            if (LJUIUtils.Instance.GetGameMasterTab().ResPointRobExpend != null)
            {
                List<int> temp = LJUIUtils.Instance.GetGameMasterTab().ResPointRobExpend[1];
                if (temp.Count > 1)
                {
                    int itemId = temp[0];
                    int number = temp[1];
                    labelEnergy.SetText(number.ToString());
                }
            }

            // The fighter icon and name show only while IsFighting is set; Updata hides the group
            // once WarEndTime passes.
            if (LJUIDataResourceFight.Instance.resourceInfo.IsFighting)
            {
                objResourceFighter.SetActive(true);
                imgFighterIcon.SetIcon(LJUIDataResourceFight.Instance.resourceInfo.Icon);
                labelFigherName.SetText(LJUIDataResourceFight.Instance.resourceInfo.FighterName);
            }
            else
            {
                objResourceFighter.SetActive(false);
            }

            // For an ownerless point only the ownerless label and the occupy button are set up.
            // The method returns before any owner, hero or item widget is touched.
            if (!LJUIDataResourceFight.Instance.resourceInfo.IsBelong)
            {
                //无主
                objNobody.SetActive(false);
                labelNobody.Visible = true;
                btnOccupyFight.Visible = true;

                if (!UICamera.currentCamera.enabled)
                {
                    UICamera.currentCamera.enabled = true;
                }
                return;
            }
            //有主
            objNobody.SetActive(true);
            labelNobody.Visible = false;
            btnNoNamePlunderFight.Visible = false;
            btnPlunderFight.Visible = false;
            btnOccupyFight.Visible = false;
            btnHarvest.Visible = false;
            btnGiveUp.Visible = true;

            // Each one-time owner action (protect, speed up, extend) has its button hidden once
            // the point's flag says it has been used.
            if (LJUIDataResourceFight.Instance.resourceInfo.IsOpenDefend)
            {
                btnOpenProtect.Visible = false;
            }
            else
            {
                btnOpenProtect.Visible = true;
            }

            if (LJUIDataResourceFight.Instance.resourceInfo.IsOpenSpeed)
            {
                labelAddSpeed.Visible = true;
                btnAddProductionSpeed.Visible = false;
            }
            else
            {
                labelAddSpeed.Visible = false;
                btnAddProductionSpeed.Visible = true;
            }

            if (LJUIDataResourceFight.Instance.resourceInfo.IsDelayExplore)
            {
                btnExtendHarvest.Visible = false;
            }
            else
            {
                btnExtendHarvest.Visible = true;
            }

            // Slots are cleared first, so a point with fewer defenders than the last one shows no
            // stale heroes. heroList arrives already sorted by stand position.
            ClearHero();
            if (LJUIDataResourceFight.Instance.resourceInfo.DefendWarInfo != null)
            {
                LJParsePlayer parsePlayer = LJStringConvertPlayer.Parse(LJUIDataResourceFight.Instance.resourceInfo.DefendWarInfo) as LJParsePlayer;
                List<LJDtHero> heroList = ConvertRecordHero(parsePlayer);
                for (int index = 0; index < heroList.Count; ++index)
                {
                    int id = heroList[index].Id;
                    int iconId = LJUIUtils.Instance.GetHeroIconId(id);
                    int level = heroList[index].Level;
                    int quality = (byte)heroList[index].Quality;
                    int star = (byte)heroList[index].Star;
                    _heros[index].FillData(this, id, iconId, quality, level, star);
                }
                // The power label shows the FighteValue of the parsed defending player.
                labelOwnerPower.SetText(parsePlayer.Player.FighteValue.ToString());
            }
            //显示已添加道具
            if (LJUIDataResourceFight.Instance.resourceInfo.WarItems != null)
            {
                // WarItems is keyed by slot number as a string. A filled slot shows the item icon,
                // hides its plus button and disables adding; an id with no item table entry leaves
                // the slot unchanged.
                if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("1"))
                {
                    int itemId1 = LJUIDataResourceFight.Instance.resourceInfo.WarItems["1"];

                    LJDtPItemTab item = LJUIUtils.Instance.GetItemTab(itemId1);
                    if (item != null)
                    {
                        imgItem1.SetIcon(item.IconResId);
                        btnItemAdd1.Visible = false;

                        btnAddFirstItem.SetEnable(false);
                    }
                }

                if (LJUIDataResourceFight.Instance.resourceInfo.WarItems.ContainsKey("2"))
                {
                    int itemId2 = LJUIDataResourceFight.Instance.resourceInfo.WarItems["2"];

                    LJDtPItemTab item = LJUIUtils.Instance.GetItemTab(itemId2);
                    if (item != null)
                    {
                        imgItem2.SetIcon(item.IconResId);
                        btnItemAdd2.Visible = false;

                        btnAddSecondItem.SetEnable(false);
                    }
                }
            }
            //检测是不是不属于自己
            if (LJUIDataResourceFight.Instance.resourceInfo.CharId != _playerMe.CharId)
            {
                btnNoNamePlunderFight.Visible = true;
                btnPlunderFight.Visible = true;
                btnOccupyFight.Visible = true;
                btnGiveUp.Visible = false;
                btnAddProductionSpeed.Visible = false;
                btnExtendHarvest.Visible = false;
                btnOpenProtect.Visible = false;

                btnItemAdd1.Visible = false;
                btnAddFirstItem.SetEnable(false);
                btnItemAdd2.Visible = false;
                btnAddSecondItem.SetEnable(false);
                btnShareResource.Visible = true;
            }

            labelDescribe.SetText(LJUIUtils.Instance.GetString("AddOutput"));
            // Once exploration has ended, canHarvest is set, the countdown group is hidden and
            // every timer, protection and item button is removed. The owner gets harvest instead
            // of give-up.
            if (LJUIDataResourceFight.Instance.resourceInfo.ExplorEndTime < LJTime.ServerTime)
            {
                //已到可收获时间
                canHarvest = true;
                objResourceTimeOver.SetActive(false);
                //删除加速和延时按钮   删除保护按钮
                btnAddProductionSpeed.Visible = false;
                btnExtendHarvest.Visible = false;
                btnOpenProtect.Visible = false;
                labelResourceTimeOver.Visible = true;

                btnAddProductionSpeed.Visible = false;
                btnExtendHarvest.Visible = false;
                btnOpenProtect.Visible = false;
                btnItemAdd1.Visible = false;
                btnAddFirstItem.SetEnable(false);
                btnItemAdd2.Visible = false;
                btnAddSecondItem.SetEnable(false);
                //资源探索时间结束的是玩家自己的
                if (LJUIDataResourceFight.Instance.resourceInfo.CharId == _playerMe.CharId)
                {
                    btnHarvest.Visible = true;
                    btnGiveUp.Visible = false;
                }
                // Other players see the sneak share, CurrentResNum times ResPointSneakBenifit
                // truncated to int: 1000 with 0.3 reads 300, while the owner sees the full 1000.
                if (LJUIDataResourceFight.Instance.resourceInfo.CharId != _playerMe.CharId)
                {
                    labelDescribe.SetText(LJUIUtils.Instance.GetString("PlunderAffirm9"));
                    labelTotal.SetText(((int)(LJUIDataResourceFight.Instance.resourceInfo.CurrentResNum * LJUIUtils.Instance.GetGameMasterTab().ResPointSneakBenifit)).ToString());
                }
                else
                    labelTotal.SetText(LJUIDataResourceFight.Instance.resourceInfo.CurrentResNum.ToString());
            }
            else
            {
                labelTotal.SetText(LJUIDataResourceFight.Instance.resourceInfo.CurrentResNum.ToString());
            }

            // Updata runs at once, so countdowns and fight buttons are right before the next
            // frame.
            Updata();
            objNobody.SetActive(true);
        }

        /// <summary>
        /// 在ResetNGUITable 之前调
        /// </summary>
        void ClearHero()
        {
            // Null slots are skipped; every other slot gets HeroId -1 and is hidden.
            for (int i = 0; i < _heros.Count; i++)
            {
                if (_heros[i] != null)
                    _heros[i].Clear();
            }
        }


        /// <summary>
        /// 加速生产
        /// </summary>
        void OnClickAddProductionSpeedEvent(object obj)
        {
            // The confirm dialog shows element 1 of ResPointIncreaseExpend as the price; with
            // fewer than two elements the click does nothing.
            if (LJUIUtils.Instance.GetGameMasterTab().ResPointIncreaseExpend.Count > 1)
            {
                int consumeNumber = LJUIUtils.Instance.GetGameMasterTab().ResPointIncreaseExpend[1];
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("PlunderAffirm1", new string[] { consumeNumber.ToString() }), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogAddProductionSpeed));
            }
        }

        void OnCallBackDialogAddProductionSpeed(object obj)
        {
            // Only OK continues. The price is checked against diamonds again, and a shortfall
            // offers the VIP panel through OnCallBackDialogGold instead of sending.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                if (LJUIUtils.Instance.GetGameMasterTab().ResPointIncreaseExpend.Count > 1)
                {
                    int consumeNumber = LJUIUtils.Instance.GetGameMasterTab().ResPointIncreaseExpend[1];
                    if (consumeNumber > _playerMe.Diamond)
                    {
                        LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGold));
                        return;
                    }
                }

                // The server's answer arrives as an IncreaseOutPutNotice in OnDataChange, which
                // shows the bonus.
                LJDtResourceFight.OPCharResourceIncreaseOutPut cop = new LJDtResourceFight.OPCharResourceIncreaseOutPut();
                cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
            }
        }

        void OnCallBackDialogGold(object obj)
        {
            // OK opens the VIP panel as a modal that does not close automatically.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIVip, arg));
            }
        }

        /// <summary>
        /// 延长收获
        /// </summary>
        void OnClickExtendHarvestEvent(object obj)
        {
            // Extension is refused when fewer than ResPointExtendLimit minutes of exploration
            // remain. With a limit of 60 and 45 minutes left, an error shows and the popup stays
            // closed.
            if ((LJUIDataResourceFight.Instance.resourceInfo.ExplorEndTime - LJTime.ServerTime).TotalMinutes < LJUIUtils.Instance.GetGameMasterTab().ResPointExtendLimit)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_EXPLORE_LESS_ONE_HOUR);
                return;
            }
            objSelect.SetActive(true);
        }

        /// <summary>
        /// 开启保护
        /// </summary>
        void OnClickOpendProtectEvent(object obj)
        {
            // ResPointProtectLength is a fraction shown as a percentage, so 0.25 is shown as 25%.
            float percent = LJUIUtils.Instance.GetGameMasterTab().ResPointProtectLength;
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("PlunderAffirm2", new string[] { (percent * 100f).ToString() + "%" }), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogOpendProtect));
        }

        /// <summary>
        /// 开启保护取消回调
        /// </summary>
        void OnCallBackDialogOpendProtect(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                //比较道具数量
                int protectItemNumber = 0;

                // Counts the protection items in the bag, zero if the bag has none, and compares
                // the count with element 0 of ResPointProtectExpend. Too few opens the purchase
                // for the Defend goods instead of sending; an empty cost list does nothing.
                LJDtBagItem playItem = _playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().ResDefendItemId);
                if (playItem != null)
                {
                    protectItemNumber = playItem.Number;
                }

                if (LJUIUtils.Instance.GetGameMasterTab().ResPointProtectExpend.Count > 0)
                {
                    int itemNumber = LJUIUtils.Instance.GetGameMasterTab().ResPointProtectExpend[0];
                    if (protectItemNumber < itemNumber)
                    {
                        BuyItem((int)ResourceGoodsId.Defend);
                        return;
                    }

                    LJDtResourceFight.OPCharResourceOpenDefend cop = new LJDtResourceFight.OPCharResourceOpenDefend();
                    cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
                }
            }
        }

        void BuyItem(int goodsId)
        {
            // Fills the shared mall data with the goods' item, price and display fields and then
            // opens the mall buy panel. A goods id with no table entry does nothing.
            LJDtShopSpecialTab tab = _shopSpecialCfg.GetTab(goodsId) as LJDtShopSpecialTab;
            if (tab == null)
            {
                return;
            }

            int iNum = 0; //已购买的数量
            // iNum is the number already bought, or -1 when the mall has no entry for this goods
            // id.
            if (!_shop.Mall.BoxItemNums.TryGetValue(goodsId, out iNum))
            {
                iNum = -1;
            }

            // 0=钻石 1=银币
            string[] strBuyCosts = tab.BuyMoney.Split('|');
            // BuyMoney holds the cost type and value separated by '|', so "0|50" gives cost type 0
            // and value 50.
            int cost_type = Convert.ToInt32(strBuyCosts[0]);
            int cost_value = Convert.ToInt32(strBuyCosts[1]);
            LJOperate onlineoperate = _playerMe.GetOnlineOperate(LJOptTypeEnum.ShopSpecial);
            float discount = shopDiscount.GetDiscount(onlineoperate, goodsId, tab.ItemId, (LJItemTypeEnum)tab.ItemType);
            LJUIDataMall.Instance.ItemId = tab.ItemId;
            LJUIDataMall.Instance.ItemType = tab.ItemType;
            LJUIDataMall.Instance.BuyGoodsId = goodsId;
            LJUIDataMall.Instance.AlreadyBuyNum = iNum;
            LJUIDataMall.Instance.BuyCostType = cost_type;
            LJUIDataMall.Instance.BuyCostValue = cost_value;
            //icon id
            LJUIDataMall.Instance.BuyIconId = tab.IconId;
            //quality
            LJUIDataMall.Instance.BuyQuality = tab.Quality;
            //物品名称
            LJUIDataMall.Instance.BuyName = tab.Name;
            //描述
            LJUIDataMall.Instance.BuyDesc = tab.Desc;

            //这里需要记录当前购买的商品配置
            LJUIDataMall.Instance.ShopTab = tab;

            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            // The buy panel opens as a modal set to close automatically.
            arg.IsCloseAuto = true;

            //显示购买面板
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMallBuy, arg));
        }

        /// <summary>
        /// 放弃占领
        /// </summary>
        void OnClickGiveUpEvent(object obj)
        {

            // The dialog shows the guaranteed amount kept, CurrentResNum times
            // ResPointMineGuaranteed truncated to int; 800 with 0.5 shows 400.
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("PlunderAffirm6", new string[] { ((int)(LJUIDataResourceFight.Instance.resourceInfo.CurrentResNum * LJUIUtils.Instance.GetGameMasterTab().ResPointMineGuaranteed)).ToString() }), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGiveUp));
        }

        void OnCallBackDialogGiveUp(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // The first give-up (AlreadyAbandonNum 0) is sent with no diamond price. For later
                // ones, max is the last key the loop visits, and the index is the next give-up
                // number capped at max. With keys 1 to 3: after one earlier give-up the index is
                // 2, and after five it stays 3.
                if (_resourceFight.AlreadyAbandonNum != 0)
                {
                    int max = 0;
                    foreach (int key in LJUIUtils.Instance.GetGameMasterTab().ResPointAbandonExpend.Keys)
                    {
                        max = key;
                    }
                    int index = 0;
                    if (_resourceFight.AlreadyAbandonNum >= max)
                    {
                        index = max;
                    }
                    else
                    {
                        index = _resourceFight.AlreadyAbandonNum + 1;
                    }


                    if (LJUIUtils.Instance.GetGameMasterTab().ResPointAbandonExpend.ContainsKey(index))
                    {
                        List<int> resPointAbandonExpend = LJUIUtils.Instance.GetGameMasterTab().ResPointAbandonExpend[index];
                        if (resPointAbandonExpend != null && resPointAbandonExpend.Count > 1)
                        {
                            // Element 1 of the entry is the diamond price. A nonzero price opens a
                            // second confirmation and stops here; a zero price or a missing entry
                            // sends the give-up straight away.
                            glodNum = resPointAbandonExpend[1];
                            if (glodNum != 0)
                            {
                                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("PlunderAffirm8", new string[] { glodNum.ToString() }), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogSureGiveUp));
                                return;
                            }

                        }
                    }
                }

                LJDtResourceFight.OPCharResourceAbandon cop = new LJDtResourceFight.OPCharResourceAbandon();
                cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
            }
        }

        void OnCallBackDialogSureGiveUp(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // Uses the glodNum saved by the first dialog; too few diamonds offers the VIP
                // panel instead of sending.
                if (glodNum > _playerMe.Diamond)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGold));
                    return;
                }

                LJDtResourceFight.OPCharResourceAbandon cop = new LJDtResourceFight.OPCharResourceAbandon();
                cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
            }
        }

        /// <summary>
        /// 收获
        /// </summary>
        void OnClickHarvestEvent(object obj)
        {
            // During a fight only the first harvest click is sent, and bFightingHarvest blocks
            // repeats. Outside a fight every click sends.
            if (LJUIDataResourceFight.Instance.resourceInfo.IsFighting)
            {
                if (!bFightingHarvest)
                {
                    bFightingHarvest = true;
                }
                else
                {
                    return;
                }
            }
            LJDtResourceFight.OPCharResourceHarvest cop = new LJDtResourceFight.OPCharResourceHarvest();
            cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
        }

        /// <summary>
        /// 抢夺判断
        /// </summary>
        void ResourceGrabCheck()
        {
            // The caller sets resourceWarType before this call. The answer arrives as a
            // GrabCheckNotice in OnDataChange, which opens fight selection or resets the type to
            // None.
            LJDtResourceFight.OPCharResourceGrabCheck cop = new LJDtResourceFight.OPCharResourceGrabCheck();
            cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
        }

        /// <summary>
        /// 暗抢
        /// </summary>
        void OnClickNoNamePlunderFightEvent(object obj)
        {
            //判断能否抢夺
            if (!canFight)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_LEVEL_LOW);
                return;
            }
            // The remaining checks run in order: the point is not already robbed, no other
            // player's fight is still running, there are enough diamonds for the sneak extra cost,
            // and at least one sneak item is held. The first check that fails shows its message
            // and stops.
            if (LJUIDataResourceFight.Instance.resourceInfo.IsBeRobbed)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_OTHER_RELIC);
                return;
            }
            if (LJUIDataResourceFight.Instance.resourceInfo.IsFighting)
            {
                // A fight blocks only while WarEndTime is still ahead and the fighter is someone
                // else; the player's own running fight is let through.
                if (LJUIDataResourceFight.Instance.resourceInfo.WarEndTime > LJTime.ServerTime)
                {
                    if (LJUIDataResourceFight.Instance.resourceInfo.FighterId != _playerMe.CharId)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_TARGET_IN_WAR);
                        return;
                    }
                }
            }
            if (LJUIUtils.Instance.GetGameMasterTab().ResPointSneakExtraExpend != null)
            {
                if (LJUIUtils.Instance.GetGameMasterTab().ResPointSneakExtraExpend.Count > 1)
                {
                    int consumeNumber = LJUIUtils.Instance.GetGameMasterTab().ResPointSneakExtraExpend[1];
                    if (consumeNumber > _playerMe.Diamond)
                    {
                        LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGold));
                        return;
                    }
                }
            }
            int ResSneakItemIdNumber = 0;
            LJDtBagItem ResSneakItemIdItem = _playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().ResSneakItemId);
            if (ResSneakItemIdItem != null) ResSneakItemIdNumber = ResSneakItemIdItem.Number;
            // Without a sneak item, the purchase panel opens for the NoNamePlunder goods and no
            // check is sent.
            if (ResSneakItemIdNumber == 0)
            {
                BuyItem((int)ResourceGoodsId.NoNamePlunder);
                return;
            }

            // The war type is recorded before the grab check, so the notice handler can reset it
            // to None on refusal.
            LJUIDataResourceFight.Instance.resourceWarType = LJUIDataResourceFight.ResourceWarType.NoNamePlunderFight;
            ResourceGrabCheck();
        }

        /// <summary>
        /// 抢
        /// </summary>
        void OnClickPlunderFightEvent(object obj)
        {
            //判断能否抢夺
            if (!canFight)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_LEVEL_LOW);
                return;
            }
            // Same gates as the sneak attack except the diamond check. It also needs a
            // ResSneakItemId item and opens the NoNamePlunder purchase when none is held.
            if (LJUIDataResourceFight.Instance.resourceInfo.IsBeRobbed)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_OTHER_RELIC);
                return;
            }
            if (LJUIDataResourceFight.Instance.resourceInfo.IsFighting)
            {
                if (LJUIDataResourceFight.Instance.resourceInfo.WarEndTime > LJTime.ServerTime)
                {
                    if (LJUIDataResourceFight.Instance.resourceInfo.FighterId != _playerMe.CharId)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_TARGET_IN_WAR);
                        return;
                    }
                }
            }
            //判断有没有色诱卷
            int sedPacketNumber = 0;
            LJDtBagItem sedBagItem = _playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().ResSneakItemId);
            if (sedBagItem != null) sedPacketNumber = sedBagItem.Number;
            if (sedPacketNumber == 0)
            {
                BuyItem((int)ResourceGoodsId.NoNamePlunder);
                return;
            }

            LJUIDataResourceFight.Instance.resourceWarType = LJUIDataResourceFight.ResourceWarType.PlunderFight;
            ResourceGrabCheck();
        }

        /// <summary>
        /// 占领
        /// </summary>
        void OnClickOccupyFightEvent(object obj)
        {
            //判断能否占领
            if (!canFight)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_LEVEL_LOW);
                return;
            }
            // Occupying is refused once ResourceInfos already holds ResPointOwnLimit or more
            // entries; no item or diamond check applies here.
            if (_resourceFight.ResourceInfos != null)
            {
                if (_resourceFight.ResourceInfos.Count >= LJUIUtils.Instance.GetGameMasterTab().ResPointOwnLimit)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_NUMBER_MAX);
                    return;
                }
            }
            if (LJUIDataResourceFight.Instance.resourceInfo.IsFighting)
            {
                if (LJUIDataResourceFight.Instance.resourceInfo.WarEndTime > LJTime.ServerTime)
                {
                    if (LJUIDataResourceFight.Instance.resourceInfo.FighterId != _playerMe.CharId)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.RESOURCE_GRAB_TARGET_IN_WAR);
                        return;
                    }
                }
            }
            LJUIDataResourceFight.Instance.resourceWarType = LJUIDataResourceFight.ResourceWarType.OccupyFight;
            ResourceGrabCheck();
        }

        /// <summary>
        /// 打开道具面板
        /// </summary>
        void OnClickAddFirstItemEvent(object obj)
        {
            // The slot index and source flag are left on the shared data for the prop selection
            // panel; the AddDefendItemNotice handler resets the index to 0.
            LJUIDataResourceFight.Instance.PrepChoosePropIndex = 1;
            LJUIDataResourceFight.Instance.PropItemFromResource = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsSelect, true, true, false);
        }

        /// <summary>
        /// 打开道具面板
        /// </summary>
        void OnClickAddSecondItemEvent(object obj)
        {
            LJUIDataResourceFight.Instance.PrepChoosePropIndex = 2;
            LJUIDataResourceFight.Instance.PropItemFromResource = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsSelect, true, true, false);
        }

        void OnClickCloseSelectEvent(object obj)
        {
            // Closing the popup keeps the current option choice for the next time it opens.
            objSelect.SetActive(false);
        }

        void OnClickSelectedEvent(object obj)
        {
            // The cost is element 2 of the chosen ResPointExtend list, the same number shown in
            // the option labels. With too few diamonds the VIP offer appears and nothing is sent.
            Dictionary<int, List<int>> dict = LJUIUtils.Instance.GetGameMasterTab().ResPointExtend;

            List<int> list1 = dict[1];
            List<int> list2 = dict[2];
            int cost = 0;
            if (Select1)
            {
                cost = list1[2];
            }
            else
            {
                cost = list2[2];
            }
            if (cost > _playerMe.Diamond)
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGold));
                return;
            }

            LJDtResourceFight.OPCharResourceDelayExplore cop = new LJDtResourceFight.OPCharResourceDelayExplore();
            cop.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
            // Option 1 maps to OneType and option 2 to TweType; the popup is closed when the
            // DelayExploreNotice arrives.
            if (Select1)
                cop.Type = LJDelayExplorType.OneType;
            else
                cop.Type = LJDelayExplorType.TweType;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, cop));
        }

        void OnClickSelect1Event(object obj)
        {
            // Highlights follow the choice, so only one option image shows at a time.
            imgSelect1.Visible = true;
            imgSelect2.Visible = false;
            Select1 = true;
        }
        void OnClickSelect2Event(object obj)
        {
            imgSelect1.Visible = false;
            imgSelect2.Visible = true;
            Select1 = false;
        }

        void OnClickBuyEvent(object obj)
        {
            BuyItem((int)ResourceGoodsId.NoNamePlunder);
        }

        void OnClickClose(object obj)
        {
            // The map panel, if set on the shared data, is refreshed before the close message is
            // sent.
            if (LJUIDataResourceFight.Instance.CurrentMapUI != null)
            {
                LJUIDataResourceFight.Instance.CurrentMapUI.Refresh();
            }
            SendMessage(CloseBtnClickEvent);
        }

        void OnClickShareResourceEvent(object obj)
        {
            //如果有联盟
            if (_playerMe.AllianceId != 0)
            {
                // The report goes to the alliance channel, with resourceIndex as its data id and
                // the point id as chat text. The button hides after sending, and the reply notice
                // shows a confirmation; without an alliance an error shows instead.
                LJDtPlayerMe.OPReportShare op = new LJDtPlayerMe.OPReportShare();
                op.Type = LJBattleReportTypeEnum.ResourceWarShare;
                op.DataId = LJUIDataResourceFight.Instance.resourceIndex;
                op.ReportChannel = LJChatChannelTypeEnum.Alliance;
                op.UserNameAttack = LJUIDataResourceFight.Instance.resourceInfo.Name;
                op.UserNameDefense = LJUIDataResourceFight.Instance.resourceInfo.Name;
                op.ChatContent = LJUIDataResourceFight.Instance.resourceInfo.PointId.ToString();

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
                btnShareResource.Visible = false;
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.PLAYER_NULL_ALLIANCE);
            }
        }

        List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
        {
            // The record is deserialized once and each hero is converted by index with that map.
            // The list is then sorted by the table's StandPosition ascending, so slot order
            // follows stand order.
            Dictionary<int, LJGameLivingAbstarct> deserializeDic = LJStringConvertPlayer.Deserialize(parsePlayer);
            List<LJDtHero> heros = new List<LJDtHero>();

            for (int index = 0; index < parsePlayer.Heroes.Count; ++index)
            {
                LJPDtHero hero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, index, deserializeDic);
                heros.Add(hero);
            }
            heros.Sort((LJDtHero hero1, LJDtHero hero2) => { return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition); });
            return heros;
        }

        public void Refresh()
        {
            // Marks a refresh and queries the point again; the reply redraws the panel through
            // OnDataQuery and FillData.
            CanRefresh = true;
            QPCharResourceInfo();
        }

        void Updata()
        {
            // Ends a finished fight locally. While harvest is not yet possible, it shows the
            // exploration countdown and limits the fight buttons, then shows the protection state.
            // It returns early when there is no point, no owner id or harvest is already
            // available.
            if (LJUIDataResourceFight.Instance.resourceInfo == null)
            {
                return;
            }
            if (LJUIDataResourceFight.Instance.resourceInfo.IsFighting)
            {
                // When WarEndTime passes, IsFighting is cleared on the shared info, so the fighter
                // group stays hidden and the fight checks stop blocking.
                if (LJUIDataResourceFight.Instance.resourceInfo.WarEndTime <= LJTime.ServerTime)
                {
                    //战斗结束
                    objResourceFighter.SetActive(false);
                    LJUIDataResourceFight.Instance.resourceInfo.IsFighting = false;
                }
            }

            if (LJUIDataResourceFight.Instance.resourceInfo.CharId == null)
            {
                return;
            }
            if (LJUIDataResourceFight.Instance.resourceInfo == null)
            {
                return;
            }
            if (canHarvest)
            {
                return;
            }
            // Remaining exploration time, clamped to zero once ExplorEndTime has passed.
            if (LJUIDataResourceFight.Instance.resourceInfo.ExplorEndTime > LJTime.ServerTime)
            {
                Span = LJUIDataResourceFight.Instance.resourceInfo.ExplorEndTime - LJTime.ServerTime;
            }
            else
            {
                Span = TimeSpan.Zero;
            }

            // More than ResPointCountDown minutes left shows the plain countdown; below that and
            // above zero, the text gets a prefix tag. In both ranges the owner sees no fight or
            // harvest button and others see only occupy. With a limit of 30, 45 minutes falls in
            // the first case and 10 minutes in the second.
            if (Span.TotalMinutes > LJUIUtils.Instance.GetGameMasterTab().ResPointCountDown)
            {
                objResourceTimeOver.SetActive(true);
                labelResourceTimeOver.Visible = false;
                labelHarvestCountDown.SetText(LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span));

                if (LJUIDataResourceFight.Instance.resourceInfo.CharId == _playerMe.CharId)
                {
                    btnHarvest.Visible = false;
                    btnOccupyFight.Visible = false;
                    btnNoNamePlunderFight.Visible = false;
                    btnPlunderFight.Visible = false;


                }
                else
                {
                    btnHarvest.Visible = false;
                    btnOccupyFight.Visible = true;
                    btnNoNamePlunderFight.Visible = false;
                    btnPlunderFight.Visible = false;
                }
            }
            else if (Span.TotalSeconds > 0)
            {
                objResourceTimeOver.SetActive(true);
                labelResourceTimeOver.Visible = false;
                labelHarvestCountDown.SetText("[ff1010]" + LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span));

                if (LJUIDataResourceFight.Instance.resourceInfo.CharId == _playerMe.CharId)
                {
                    btnHarvest.Visible = false;
                    btnOccupyFight.Visible = false;
                    btnNoNamePlunderFight.Visible = false;
                    btnPlunderFight.Visible = false;
                }
                else
                {
                    btnHarvest.Visible = false;
                    btnOccupyFight.Visible = true;
                    btnNoNamePlunderFight.Visible = false;
                    btnPlunderFight.Visible = false;
                }
            }
            else if (!canHarvest)
            {
                //跳转界面然后重新显示
                canHarvest = true;
                QPCharResourceInfo();
            }
            // While DefendEndTime is ahead, the protection icon and countdown show and all three
            // fight buttons are hidden, overriding the choices made above.
            Span = LJUIDataResourceFight.Instance.resourceInfo.DefendEndTime - LJTime.ServerTime;
            if (Span.TotalSeconds > 0)
            {
                imgIcon.Visible = true;

                labelProtectCountDown.Visible = true;
                labelProtectCountDown.SetText(LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span));
                btnNoNamePlunderFight.Visible = false;
                btnPlunderFight.Visible = false;
                btnOccupyFight.Visible = false;
            }
            else
            {
                imgIcon.Visible = false;
                labelProtectCountDown.Visible = false;
            }

            //能刷新
            LJUIDataResourceFight.Instance.CanShow = true;
        }
    }
}
