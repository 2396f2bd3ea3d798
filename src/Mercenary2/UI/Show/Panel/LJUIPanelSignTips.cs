/*
 * Fills a tooltip panel for sign-in rewards, plundered or dropped items, and monsters.
 * IntialValues binds widgets, sends five asynchronous config queries answered through OnDataQuery,
 * and saves the panel's starting position in the shared LJUIDataSign. Show calls UpdateSignGain,
 * which reschedules itself until all five tables exist, then branches on
 * LJUIDataMap.Instance.showTips. The item branches go through ShowItem, and ShowItem can fill a
 * row of equippable heroes. Fight and hero-info tips are parked off-screen and placed a frame or
 * two later by SetLocation and SetTipsOffset. Destroy is held back until the scale animation has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelSignTips : LJUIPanel
    {
        //背景
        Transform trsBg;
        //内容
        Transform trsTabel;
        //描述
        LJUILabel labelInfo;
        //获得
        LJUILabel labelSign;
        //名称
        LJUILabel labelName;
        //金币
        LJUILabel labelPrice;
        //等级
        LJUILabel labelLevel;
        //品质
        LJUIImage itemSide;
        //金币icon
        LJUIImage imageCoin;
        //Boss标记
        LJUIImage imageBoss;
        //碎片标记
        LJUIImage imageFrag;
        LJUIImage imageLine;
        //link
        LJDtPItemCfg itemCfg = null;
        LJDtEquipCfg equipCfg = null;
        LJDtMonsterCfg monsterCfg = null;
        LJDtModelCfg modelCfg = null;
        LJDtHeroCfg heroCfg = null;
        //icon
        LJUIImage imageItemIcon;
        /// <summary>
        /// Shared sign data: item key, sign list and index, saved panel positions, and icon size
        /// and screen point used for placement.
        /// </summary>
        LJUIDataSign dataSign;
        /// <summary>
        /// The sign entry picked by dataSign.itemIndex in sign mode.
        /// </summary>
        SignItem signItem;

        /// <summary>
        /// Destroy destroys and clears each of these that is set.
        /// </summary>
        public GameObject objPlunderChip;
        public LJUIImage imgPlunderChip1;
        public LJUIImage imgPlunderChip2;
        public LJUIImage imgPlunderChip3;      
        public LJUIImage imgPlunderChip4;
        public LJUIImage imgPlunderChip5;


        public LJUIPanelSignTips(int id)
            : base(id)
        {
        }
        void SetPlunderChip(int nPos)
        {
        }
        /// <summary>
        /// Binds widgets by name, hides the hero row and requests the config tables. The answers
        /// arrive through OnDataQuery, possibly later, which is why UpdateSignGain polls. The
        /// panel's world and local positions are saved in dataSign so each update can reset the
        /// panel before a branch moves it.
        /// </summary>
        public override void IntialValues()
        {
            labelSign = FindWidget<LJUILabel>("LJUILabelSign");
            labelInfo = FindWidget<LJUILabel>("LJUILabelInfo");
            labelName = FindWidget<LJUILabel>("LJUILabelName");
            labelPrice = FindWidget<LJUILabel>("LJUILabelPrice");
            labelLevel = FindWidget<LJUILabel>("LJUILabelLevel");
            itemSide = FindWidget<LJUIImage>("LJUIImageItemSide");
            imageItemIcon = FindWidget<LJUIImage>("LJUIImageItemIcon");
            imageCoin = FindWidget<LJUIImage>("LJUIImageCoin");
            imageBoss = FindWidget<LJUIImage>("LJUIImageBoss");
            imageFrag = FindWidget<LJUIImage>("LJUIImageChipIcon1");
            imageLine = FindWidget<LJUIImage>("LJUIImageLine");
            trsTabel = FindChild("LJUILabel", cachedTransform, false);

            trsBg = FindChild("LJUITips", cachedTransform, false);
            // The hero row starts hidden; only UpdateEquipHeros turns it on.
            equipHeros = FindChild("GameObjectHero", cachedTransform, false);
            if (null != equipHeros)
            {
                equipHeros.gameObject.SetActive(false);
            }
            //数据获取
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonster, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgModel, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));
            dataSign = LJUIDataSign.Instance;
            dataSign.TipsPanelInitPos = this.cachedTransform.position;
            dataSign.TipsPanelInitLocalPos = this.cachedTransform.localPosition;
            SetPanelDepth(211);
        }
        /// <summary>
        /// Stores each returned table by its runtime type. UpdateSignGain waits for all five.
        /// </summary>
        private void OnDataQuery(Cymevel.Mercenary2.Data.LJData data)
        {
            // A result matching none of the five types is ignored and changes no field.
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }
            else if (data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;
            }
            else if (data is LJDtMonsterCfg)
            {
                monsterCfg = data as LJDtMonsterCfg;
            }
            else if (data is LJDtModelCfg)
            {
                modelCfg = data as LJDtModelCfg;
            }
            else if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }
        }

        /// <summary>
        /// A false from base.Show is passed through and the contents are not updated.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            UpdateSignGain();
            return true;
        }
        public override void Destroy()
        {
            
            // Until isScaleDone, none of the clearing below runs; only delayDestroy is set.
            if (!isScaleDone)
            {
                //control what moment to destroy,so the scale animation can be played
                delayDestroy = true;
                return;
            }

            trsBg = null;
            trsTabel = null;
            labelInfo = null;
            labelSign = null;
            labelName = null;
            labelPrice = null;
            labelLevel = null;
            itemSide = null;
            imageCoin = null;
            imageBoss = null;
            itemCfg = null;
            equipCfg = null;
            monsterCfg = null;
            modelCfg = null;
            heroCfg = null;
            moreLabel = null;
            equipHeros = null;
            // Wrappers exist only after UpdateEquipHeros ran; each Release destroys its two images
            // before the array is dropped.
            if (null != heroWrapperList)
            {
                foreach (MemberWrapper wrapper in heroWrapperList)
                {
                    wrapper.Release();
                }
                heroWrapperList = null;
            }

            if (imageFrag != null)
            {
                imageFrag.Destroy();
                imageFrag = null;
            }
            if (imageItemIcon != null)
            {
                imageItemIcon.Destroy();
                imageItemIcon = null;
            }
            if (imageLine != null)
            {
                imageLine.Destroy();
                imageLine = null;
            }
            dataSign = null;
            signItem = null;
            if (imgPlunderChip1 != null)
            {
                imgPlunderChip1.Destroy();
                imgPlunderChip1 = null;
            }
            if (imgPlunderChip2 != null)
            {
                imgPlunderChip2.Destroy();
                imgPlunderChip2 = null;
            }
            if (imgPlunderChip3 != null)
            {
                imgPlunderChip3.Destroy();
                imgPlunderChip3 = null;
            }
            if (imgPlunderChip4 != null)
            {
                imgPlunderChip4.Destroy();
                imgPlunderChip4 = null;
            }
            if (imgPlunderChip5 != null)
            {
                imgPlunderChip5.Destroy();
                imgPlunderChip5 = null;
            }
          
            objPlunderChip = null;

            base.Destroy();
        }
        #region Method

        /// <summary>
        /// Parses dataSign.itemKey as an integer id, so int.Parse throws on a non-numeric key, and
        /// looks it up in the equipment, item and hero tables in that order. A matching hero row
        /// fills the panel from the hero's model and returns. If neither an equipment nor an item
        /// row matches, the method returns without touching the labels.
        /// </summary>
        private void ShowItem()
        {
            int itemId = int.Parse(dataSign.itemKey);
            int iconID = 0;
            int quality = 0;
            int level = 0;
            string sellMoneys = string.Empty;
            string name = string.Empty;
            string desc = string.Empty;
            string descStory=string.Empty;
            Dictionary<byte, float> attr = null;
            string Params=string.Empty;
            labelSign.SetVisible(true);
            LJItemTypeEnum itemType = LJItemTypeEnum.None;
            LJDtEquipTab euiqCfg = equipCfg.GetTab(itemId) as LJDtEquipTab;
            if (euiqCfg != null)
            {
                iconID = euiqCfg.IconResId;
                quality = euiqCfg.Quality;
                itemType = LJItemTypeEnum.Equip;
                level = euiqCfg.EquipLevel;
                sellMoneys = euiqCfg.SellMoneys;
                name = euiqCfg.Name;
                desc = string.Empty;
                // Equipment shows its stats in labelInfo rather than a description, so the sign
                // label is hidden.
                labelSign.SetVisible(false);
                attr = euiqCfg.AttrTypes;

                // The equippable-hero row is filled only when the shared flag asks for it.
                if (LJUIDataSign.Instance.ShowCanEquipHeros)
                {
                    equipHeroList = LJUIDataHeroList.Instance.getCanEquipEquipment(euiqCfg.Id, true);
                    UpdateEquipHeros();
                }
                
            }
            // This lookup runs even after an equipment match. An item row with the same id
            // replaces icon, quality, type, level, price, name and description, while attr keeps
            // the equipment values.
            LJDtPItemTab itemConfig = itemCfg.GetTab(itemId) as LJDtPItemTab;
            if (itemConfig != null)
            {
                iconID = itemConfig.IconResId;
                quality = itemConfig.Quality;
                itemType = (LJItemTypeEnum)itemConfig.Type;
                level = itemConfig.Level;
                sellMoneys = itemConfig.SellMoneys;
                name = itemConfig.Name;
                desc = itemConfig.Desc;
                descStory = itemConfig.DescStory;
                Params = itemConfig.Params;
            }
            // A hero match ignores what the two earlier lookups found: it shows Lv.1 and hides
            // price, coin and sign label.
            LJDtHeroTab heroConfig = heroCfg.GetTab(itemId) as LJDtHeroTab;
            LJDtModelTab modelConfig = null;
            if (heroConfig != null)
            {
                modelConfig = modelCfg.GetTab(heroConfig.ModelResId) as LJDtModelTab;
                labelName.SetTextByKeyWord(modelConfig.Name);
                imageItemIcon.SetIcon(modelConfig.IconId);
                itemSide.SetSpriteByName(LJUIUtils.Instance.GetDropHeroSideIconSpName());
                labelLevel.SetText("Lv." + 1);
                labelInfo.SetTextByKeyWord(modelConfig.Desc);
                labelPrice.SetVisible(false);
                imageCoin.SetVisible(false);
                labelSign.SetVisible(false);
                return;
            }
            if (euiqCfg == null && itemConfig == null)
            {
                return;
            }
            imageItemIcon.SetIcon(iconID);
            itemSide.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)quality));

            // The fragment marker is shown for Frag and HeroFrag types only.
            imageFrag.Visible = itemType == LJItemTypeEnum.Frag || itemType == LJItemTypeEnum.HeroFrag;

            labelLevel.SetTextByKeyWord("NeedLevel", level.ToString());
            labelName.SetTextByKeyWord(name);
            // When descStory is set, it is localized and passed on a new line as a second argument
            // to the desc keyword.
            if (descStory.Length == 0)
            {
                labelSign.SetTextByKeyWord(desc);
            }
            else
            {
                labelSign.SetTextByKeyWord(desc, "\n"+LJUIUtils.Instance.GetString(descStory));
            }            
            if (null == attr)
            {
                labelInfo.SetVisible(false);
            }
            else
            {
                // One line per attribute: the localized name of the AttrEnum value at key+2000,
                // then " +" and the value, with a newline after each but the last. Example: keys 1
                // and 3 with 10 and 2.5 use enum values 2001 and 2003 and give "A +10\nB +2.5".
                string strAttr = string.Empty;
                int n = 0;
                foreach (KeyValuePair<byte, float> kvp in attr)
                {
                    AttrEnum attrEnum = (AttrEnum)(kvp.Key+2001-1);
                    if (n == attr.Count - 1)
                    {
                        strAttr += string.Format("{0}{1}{2}", LJUIUtils.Instance.GetString(attrEnum.ToString()), " +", kvp.Value);
                    }
                    else
                    {
                        strAttr += string.Format("{0}{1}{2}{3}", LJUIUtils.Instance.GetString(attrEnum.ToString()), " +", kvp.Value, "\n");
                    }
                    n++;
                }
                labelInfo.SetText(strAttr);
            }
            labelPrice.SetVisible(true);
            if (sellMoneys.Length == 0)
            {
                labelPrice.SetText(string.Empty);
                imageCoin.SetVisible(false);
            }
            else
            {
                // The second '|'-separated part is the price shown: "1|250" shows 250. A string
                // without '|' makes arrSell[1] throw.
                string[] arrSell = sellMoneys.Split(new char[] { '|' });
                labelPrice.SetText(arrSell[1]);
                imageCoin.SetVisible(true);
            }
            // Only ExclusiveMaterialChip items with non-empty Params pass a parsed position; every
            // other item passes 0.
            int nPos = 0;
            if (itemType == LJItemTypeEnum.ExclusiveMaterialChip&&!string.IsNullOrEmpty(Params))
            {
                nPos = int.Parse(Params);
            } 
            SetPlunderChip(nPos);

        }
        /// <summary>
        /// 更新任务或签到描述
        /// </summary>
        void UpdateSignGain()
        {
            // Polls once per delay tick until the item, equip, monster, model and hero tables
            // have arrived.
            if (itemCfg == null || equipCfg == null || monsterCfg == null || modelCfg == null || heroCfg == null)
            {
                LJBhvDelaySystem.Instance.DelayTime(UpdateSignGain, 1);
                Debug.Log("hehe");
                return;
            }

            // Returns with no changes once the panel's transform is gone.
            if (cachedTransform == null)
            {
                return;
            }

            // Info text and divider are hidden only in hero-info mode. Every mode first restores
            // the position saved in IntialValues and hides the boss mark.
            bool bShowInfo = !(LJUIDataMap.Instance.showTips == tipsType.HeroInfo);
            cachedTransform.position = dataSign.TipsPanelInitPos;
            cachedTransform.localPosition = dataSign.TipsPanelInitLocalPos;
            imageBoss.SetVisible(false);
            labelSign.SetVisible(true);
            labelInfo.SetVisible(bShowInfo);
            imageLine.SetVisible(bShowInfo);
            if (LJUIDataMap.Instance.showTips == tipsType.SignTips)
            {
                // Reads the reward at dataSign.itemIndex; an empty AwardName falls back to the
                // Diamonds keyword.
                signItem = dataSign.signList[dataSign.itemIndex];
                if (signItem.AwardName.Length == 0)
                {
                    labelName.SetTextByKeyWord("Diamonds");
                }
                else
                {
                    labelName.SetTextByKeyWord(signItem.AwardName);
                }

               
                // Diamond awards use the money icon instead of the entry's own IconId.
                if (signItem.AwardType == (int)DropGoodTypeEnum.Diamond)
                {
                    imageItemIcon.SetIcon(LJUIUtils.Instance.GetMoneyIconIDByType(LJDropDownEnum.Diamond));
                }
                else
                {
                    imageItemIcon.SetIcon(signItem.IconId);
                }

                // In sign mode the fragment marker is shown for Frag or Equip icon types.
                if (signItem.IconType == (int)LJItemTypeEnum.Frag || signItem.IconType == (int)LJItemTypeEnum.Equip)
                {
                    imageFrag.Visible = true;
                }
                else
                {
                    imageFrag.Visible = false;
                }
                
                itemSide.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)signItem.IconType, signItem.ItemQuality));
                labelLevel.Visible = false;
                imageCoin.SetVisible(true);
                labelPrice.SetVisible(true);
                if (signItem.AwardMoney.Length == 0)
                {
                    labelPrice.SetText(string.Empty);
                    imageCoin.SetVisible(false);
                }
                else
                {
                    // Shows the second '|'-separated part, as in ShowItem; the coin stays visible
                    // in this branch.
                    string[] arrPrice = signItem.AwardMoney.Split(new char[] { '|' });
                    labelPrice.SetText(arrPrice[1]);
                }
                if (signItem.AwardDesc.Length == 0)
                {
                    labelInfo.SetVisible(false);
                }
                else
                {
                    labelInfo.SetTextByKeyWord(signItem.AwardDesc);
                }
                // The keyword gets a 1-based position: itemIndex 0 shows 1.
                labelSign.SetTextByKeyWord("SignTimeReward", (dataSign.itemIndex + 1).ToString());
            }
            else if (LJUIDataMap.Instance.showTips == tipsType.WipeOutTips)
            {
                //掠夺
                ShowItem();
            }
            else if (LJUIDataMap.Instance.showTips == tipsType.FightTips)
            {
                // Parked at (1000,1000) while being filled; SetLocation runs two frames later,
                // measures the background and moves the panel next to the icon.
                this.cachedTransform.position = new Vector3(1000, 1000);
                labelLevel.Visible = false;
                //掠夺
                ShowItem();  
                LJBhvDelaySystem.Instance.DelayFrame(SetLocation,2);
            }
            else if (LJUIDataMap.Instance.showTips == tipsType.HeroInfo)
            {
                // Here itemKey holds five '|'-separated parts: monster id, quality, level, type,
                // and a fifth that is not read. An empty key returns at the restored position. A
                // wrong part count returns after the panel has been parked off-screen. Example:
                // "5|3|20|boss|0" shows monster 5 with frame UINewIconHeroQuality3, Lv.20 and the
                // boss mark.
                if (null == dataSign.itemKey || dataSign.itemKey.Length == 0)
                {
                    return;
                }
                this.cachedTransform.position = new Vector3(1000, 1000);
                string[] arrKey = dataSign.itemKey.Split(new char[] { '|' });
                if (arrKey.Length != 5)
                {
                    return;
                }
                int monsterID = int.Parse(arrKey[0]);
                int quality = int.Parse(arrKey[1]);
                int level = int.Parse(arrKey[2]);
                string type = arrKey[3];
                imageCoin.SetVisible(false);
                labelPrice.SetVisible(false);

                if (type.Equals("boss"))
                {
                    imageBoss.SetVisible(true);
                }
               
                LJDtModelTab modeTab;
               
                // If the monster or its model row is missing, name and icon keep their previous
                // values, but SetLocation is still scheduled.
                LJDtMonsterTab monsterTab = monsterCfg.GetTab(monsterID) as LJDtMonsterTab;
                if (monsterTab != null)
                {
                    modeTab = modelCfg.GetTab(monsterTab.ModelResId) as LJDtModelTab;
                    if (modeTab != null)
                    {
                        labelName.SetTextByKeyWord(modeTab.Name);
                        imageItemIcon.SetIcon(modeTab.IconId);
                        itemSide.SetSpriteByName("UINewIconHeroQuality" + quality);
                        labelLevel.SetText("Lv." + level);
                        labelInfo.SetVisible(false);
                        imageLine.SetVisible(false);

                        labelPrice.SetVisible(false);
                        imageCoin.SetVisible(false);
                        labelSign.SetVisible(false);
                        
                    }
                }
                LJBhvDelaySystem.Instance.DelayFrame(SetLocation,1);
            }
            // Lays out the content container after every branch that did not return early.
            UIUtils.LayoutChild(trsTabel.gameObject);
        }
        /// <summary>
        /// Shifts the screen point so the screen centre is the origin, then scales it to a
        /// 640-unit-high space. The panel goes to the right of the icon when the icon is left of
        /// centre, otherwise to the left, offset by half the icon width and half the background
        /// width. Example: a 1280x720 screen and point (320,360) give (-320,0), scaled by 640/720
        /// to (-284.4,0); with an icon 100 wide and a background 300 wide, x = -284.4+50+150 =
        /// -84.4.
        /// </summary>
        void SetTipsOffset(Vector3 screenPoint)
        {
            Vector3 tmpScreenPoint = new Vector3(screenPoint.x - UnityEngine.Screen.width / 2, screenPoint.y - UnityEngine.Screen.height / 2, screenPoint.z);
            float xOffset = 0.0f;
            float yOffset = 0.0f;
            float zOffset = cachedTransform.localPosition.z;
            Vector3 tipsSize = NGUIMath.CalculateRelativeWidgetBounds(trsBg).size;
            Transform imgBackground = FindChild("LJUIImageTips", cachedTransform);
            Vector2 imgSize = imgBackground.gameObject.GetComponent<UISprite>().localSize;
            UIContainerBack backInfo = imgBackground.gameObject.GetComponent<UIContainerBack>();
            tmpScreenPoint *= 640f / UnityEngine.Screen.height;

            if (tmpScreenPoint.x < 0)
            {
                xOffset = tmpScreenPoint.x + dataSign.IconSize.x / 2 + imgSize.x / 2;
            }
            else
            {
                xOffset = tmpScreenPoint.x - dataSign.IconSize.x / 2 - imgSize.x / 2;
            }
            yOffset = tmpScreenPoint.y;
            // Clamps so that yOffset+backPosY stays at or below 320 and
            // yOffset-(imgSize.y-backPosY) stays at or above -320. The lower clamp runs last, so
            // it wins if both apply. Example: backPosY 100, imgSize.y 300, yOffset 250 becomes
            // 220.
            float backPosY = backInfo.SpriteLocalPos.y;
            float backPosYMin = imgSize.y - backPosY;
            if (yOffset + backPosY > 320)
            {
                yOffset = 320 - backPosY;
            }
            if (yOffset - backPosYMin < -320)
            {
                yOffset = -320 + backPosYMin;
            }
            cachedTransform.localPosition = new Vector3(xOffset, yOffset, zOffset);
        }

        /// <summary>
        /// Runs from the delay system after fight or hero-info tips and does nothing if the panel
        /// or dataSign was cleared meanwhile. The world position is set first, then SetTipsOffset
        /// overrides the local position from the icon's screen point.
        /// </summary>
        public void SetLocation()
        {
            if (cachedTransform == null||dataSign==null)
            {
                return;
            }
            cachedTransform.position = dataSign.TipsPosition;
            SetTipsOffset(dataSign.IconScreenPosition);
        }
        #endregion //Method

        #region equipHeros

        /// <summary>
        /// One hero slot: its icon, its quality frame, and the icon's parent object, whose active
        /// state shows or hides the whole slot.
        /// </summary>
        public class MemberWrapper
        {
            public LJUIImage itemImages;//icon

            public GameObject items;

            public LJUIImage IconQuality; //icon级别


            /// <summary>
            /// Activates the slot and sets the icon and a frame sprite named from the prefix plus
            /// the quality number, e.g. quality 4 selects UINewIconHeroQuality4.
            /// </summary>
            public void FillData(int heroIconId, int heroQuality)
            {
                UIUtils.SetActive(items, true);
                if (null != itemImages)
                {
                    itemImages.SetIcon(heroIconId);
                }
                if (null != IconQuality)
                {
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
                }
            }


            public void ClearData()
            {
                UIUtils.SetActive(items, false);
            }


            /// <summary>
            /// Drops the slot object without destroying it, but destroys both images.
            /// </summary>
            public void Release()
            {
                items = null;

                if (null != itemImages)
                {
                    itemImages.Destroy();
                    itemImages = null;
                }

                if (null != IconQuality)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }
            }
        }

        private Transform equipHeros;

        private List<LJDtHero> equipHeroList;
        /// <summary>
        /// At most three heroes are shown; a longer list turns on the omit label.
        /// </summary>
        const int MAX_DISPLAY_LINE = 3;
        public MemberWrapper[] heroWrapperList;

        private LJUILabel moreLabel;

        /// <summary>
        /// Builds three wrappers from widgets suffixed "", "2" and "3", hides all of them, then
        /// fills the first min(count, 3) from the hero config. Example: with five heroes the omit
        /// label shows and slots 0 to 2 are filled. A hero without a config row leaves its slot
        /// hidden.
        /// </summary>
        void UpdateEquipHeros()
        {
            if (!LJUIDataSign.Instance.ShowCanEquipHeros || null == equipHeroList || equipHeroList.Count == 0)
            {
                return;
            }
            equipHeros.gameObject.SetActive(true);

            int displayLine = equipHeroList.Count;
            moreLabel = FindWidget<LJUILabel>("LJUILabelOmit");
            moreLabel.Visible = displayLine > MAX_DISPLAY_LINE;
            displayLine = Mathf.Clamp(displayLine, 0, MAX_DISPLAY_LINE);

            heroWrapperList = new MemberWrapper[MAX_DISPLAY_LINE];
            for (int m = 0; m < MAX_DISPLAY_LINE; ++m)
            {
                MemberWrapper wrapper = new MemberWrapper();
                wrapper.itemImages = FindWidget<LJUIImage>("LJUIImageItemIconHero" + (m == 0 ? string.Empty : (m + 1).ToString()));
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageItemHero" + (m == 0 ? string.Empty : (m + 1).ToString()));
                // Toggling the icon's parent hides the icon and its frame together.
                wrapper.items = wrapper.itemImages.cachedTransform.parent.gameObject;
                
                wrapper.ClearData();
                this.heroWrapperList[m] = wrapper;
            }

            // Uses the hero config from LJUIUtils, not the heroCfg field, which this local
            // shadows.
            LJDtHeroCfg heroCfg = LJUIUtils.Instance.GetHeroCfg();
            if (null != heroCfg)
            {
                for (int i = 0; i < displayLine; ++i)
                {
                    LJDtHeroTab heroTab = heroCfg.GetTab(equipHeroList[i].Id) as LJDtHeroTab;
                    if (null != heroTab)
                    {
                        this.heroWrapperList[i].FillData(heroTab.IconResId, (byte)equipHeroList[i].Quality);
                    }
                }
            }
        }
        #endregion
    }
}
