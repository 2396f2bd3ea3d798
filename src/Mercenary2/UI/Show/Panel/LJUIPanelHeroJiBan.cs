/*
 * Shows one hero's bond (contact) list as rows of five entries and lets the player activate
 * entries. IntialValues asks for the current player data, the contact config and the hero config,
 * and registers for player changes. Every answer lands in OnDataQuery, which stores it and waits
 * until all three are present. It then builds the row widgets once through FillUIData and fills
 * them through FillData. An activation click sends an operation to the data layer, and an
 * activation result arriving in OnDataChange reloads the active-id list and refills every row.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelHeroJiBan:LJUIPanel
    {
        /// <summary>
        /// Contact ids the current hero has already activated; while it is null, FillData treats
        /// every entry as not active.
        /// </summary>
        private List<int> alearyActiveIds; 

        private LJDtPlayerMe _dtPlayer;
        private LJDtHero _heroTab;
        private LJDtHeroContactCfg contactCfg;
        private LJDtHeroCfg heroCfg;
        /// <summary>
        /// One wrapper per visible row, built by FillUIData in the same order as the rows.
        /// </summary>
        private List<Wrapper> heroWrappers;
        /// <summary>
        /// Contact ids from the hero's config tab; row i, entry j reads index i*5+j.
        /// </summary>
        private List<int> contactIds;
        /// <summary>
        /// Number of full rows of five; set by FillUIData and used as the outer loop bound in
        /// FillData.
        /// </summary>
        private int size;
        /// <summary>
        /// Set after FillUIData runs, so later refreshes only call FillData and reuse the widgets
        /// already found.
        /// </summary>
        private bool bInit;
        private LJUIScrollist heroList;
        
        public   LJUIPanelHeroJiBan(int id): base(id)
        {
        }

        public override void IntialValues()
        {
            heroList = FindWidget<LJUIScrollist>("ScrollPanel", cachedTransform, true);
            LJUIButton closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            closeBtn.AddMsgHandler(CloseBtnClick);
            //data
            LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,OnDataQuery,new LJDtPlayer.QPBase()));
            // Removed again in Destroy; until then every player-data change reaches OnDataChange.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHeroContacts, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJData.QPAll()));
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Change events arriving after the panel's transform is gone are ignored, so no widget
            // is touched.
            if (cachedTransform == null)
            {
                return;
            }

            foreach(LJDtOperationParam change in changeParams)
            {
                if(change is LJDtPlayerMe.OPHeroContactActiveRes)
                {
                    // Re-read the hero's activated contacts, then call OnDataQuery with null. Null
                    // matches none of its type checks, so it goes straight to the readiness check
                    // and refills all rows with the new active state.
                    int heroId = LJUIDataHero.Instance.heroInfo.Id;
                    alearyActiveIds = _dtPlayer.GetHero(heroId).AlreadyActiveContacts;
                    OnDataQuery(null);
                }
            }
        }

        /// <summary>
        /// Stores each queried data set by its runtime type, then draws once all three are present;
        /// the widget build runs only on the first complete call.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if(data is LJDtPlayerMe)
            {
                _dtPlayer = data as LJDtPlayerMe;
                int heroId = LJUIDataHero.Instance.heroInfo.Id;
                alearyActiveIds = _dtPlayer.GetHero(heroId).AlreadyActiveContacts;
            }
            else if (data is LJDtHeroContactCfg)
            {
                contactCfg = data as LJDtHeroContactCfg;
            }
            else if(data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }
            // Drawing before all three are stored would dereference a missing config or player in
            // FillUIData or FillData.
            if (contactCfg != null && heroCfg != null&&_dtPlayer!=null)
            {
                if(!bInit)
                {
                    FillUIData();
                }
                FillData();
            }
        }

       

        /// <summary>
        /// Builds row widgets from the hero's contact id list, five entries per row; for example 12
        /// ids give 12/5 = 2 rows, and ids 10 and 11 get no row. It clears and recreates the scroll
        /// list items, then caches every widget of each row in a Wrapper.
        /// </summary>
        public void FillUIData()
        {
            LJDtHeroTab heroTab = heroCfg.GetTab(LJUIDataHero.Instance.heroInfo.Id) as LJDtHeroTab;
            contactIds = heroTab.ContactID;
            size = contactIds.Count/5;
            heroList.ResetPosition();
            heroList.ClearItem();
            heroList.CreateItems(size, "Item");
            heroWrappers = new List<Wrapper>();
            for (int i = 0; i < size;i++)
            {
                // Row names "Item0", "Item1", … follow the "Item" prefix passed to CreateItems.
                string itemName = "Item" + i;
                Transform item = FindChild(itemName,cachedTransform,false);
                Wrapper wrapper = new Wrapper();
                wrapper.iconImg = heroList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon");
                wrapper.GrayBgImg = heroList.FindWidget<LJUIImage>(itemName, "LJUIImageQualityGrayBg");
                wrapper.items = new ItemWrapper[5];
                ItemWrapper itemwrapper = null;
                // j runs 1 to 5 to match widget names suffixed 1 to 5, and the wrapper stores each
                // entry at j-1.
                for (int j = 1; j < 6; j++)
                {
                    itemwrapper = new ItemWrapper();
                    itemwrapper.activeBtn = heroList.FindWidget<LJUIButton>(itemName, "LJUIButtonSignInfo" + j);
                    itemwrapper.activeState = heroList.FindWidget<LJUIImage>(itemName, "LJUIImageAwardGain" + j);
                    itemwrapper.unActiveState = heroList.FindWidget<LJUILabel>(itemName, "LJUILabelGetDontAward" + j);
                    itemwrapper.hadActiveState = heroList.FindWidget<LJUILabel>(itemName, "LJUILabelGetAward" + j);
                    itemwrapper.activeBtn = heroList.FindWidget<LJUIButton>(itemName, "LJUIButtonSignInfo" + j);
                    itemwrapper.detailInfo = heroList.FindWidget<LJUILabel>(itemName, "LJUILabelNature" + j);
                    itemwrapper.rewardInfo = heroList.FindWidget<LJUILabel>(itemName, "LJUILabelFightNature" + j);
                    itemwrapper.titleLabel = heroList.FindWidget<LJUILabel>(itemName, "LJUILabelFetterNature" + j);
                    // All entry buttons share ClickActiveBtn; the contact is told apart by the
                    // userData that FillData writes.
                    itemwrapper.activeBtn.AddMsgHandler(ClickActiveBtn);
                    wrapper.items[j-1] = itemwrapper;
                }
                heroWrappers.Add(wrapper);
            }
            bInit = true;
        }

        /// <summary>
        /// For every entry, looks up its contact tab, the player's copy of the bond hero (null if
        /// not owned) and that hero's config tab. It then works out whether the contact is already
        /// active or can be activated now, and pushes the texts and state to the entry widgets.
        /// </summary>
        public void FillData()
        {
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    int offset = i*5 + j;

                    LJDtHeroContactTab contactTab = contactCfg.GetTab(contactIds[offset]) as LJDtHeroContactTab;
                    LJDtHero heroTab = _dtPlayer.GetHero(contactTab.HeroId);
                    LJDtHeroTab  targetherotab= heroCfg.GetTab(contactTab.HeroId) as LJDtHeroTab;
                    // Called once per entry, so the row ends up showing the icon of the hero in
                    // its fifth entry.
                    heroWrappers[i].FillData(targetherotab.IconResId);
                    //激活
                    bool isActive = false;
                    if (alearyActiveIds != null)
                    {
                        isActive = alearyActiveIds.Exists(delegate(int x) { return x == contactIds[offset]; });
                    }
                    bool canActive = false;
                    string heroName = (heroCfg.GetTab(contactTab.HeroId) as LJDtHeroTab).Name;
                    if (!string.IsNullOrEmpty(heroName))
                    {
                        heroName = LJUIUtils.Instance.GetString(heroName);
                    }
                    // Each type needs the bond hero to be owned and the contact not yet active.
                    // Types 2 to 4 compare the hero's star, level or quality with ContactPara; for
                    // example, type 3 with ContactPara 30 and level 35 gives canActive true.
                    if (!isActive&&heroTab!=null&& contactTab.ContactType == 1)//需有此英雄
                    {
                        canActive = true;
                    }
                    if(!isActive && heroTab!=null && contactTab.ContactType == 2)//星级
                    {
                        canActive = (byte)heroTab.Star>=contactTab.ContactPara;
                    }
                    if(!isActive && heroTab!=null && contactTab.ContactType == 3)//等级
                    {
                        canActive = heroTab.Level >= contactTab.ContactPara;
                    }
                    if (!isActive && heroTab!=null && contactTab.ContactType == 4)//品质
                    {
                        canActive = (byte)heroTab.Quality >= contactTab.ContactPara;
                    }
                    // Type 5 also needs a non-zero exclusive equipment id; the equipment's quality
                    // and the hero's engrave level are turned into one level by
                    // GetExclusiveQualityLevel.
                    if (!isActive && heroTab!=null && contactTab.ContactType == 5 && heroTab.ExclusiveEquipID!=0)//专属装备 
                    {
                        LJDtEquipTab equipTab = LJUIUtils.Instance.GetEquipTab(heroTab.ExclusiveEquipID);
                        canActive = GetExclusiveQualityLevel(equipTab.Quality, heroTab.EngraveLevel) >= contactTab.ContactPara;
                    }

                    // ClickActiveBtn reads this string back to know which contact was pressed.
                    heroWrappers[i].items[j].activeBtn.userData = contactIds[offset].ToString();
                    // Remark is passed twice: as the remark and as the buff description key that
                    // reward kind 3 shows.
                    heroWrappers[i].items[j].FillData(contactTab.ContactType, contactTab.HeroId, contactTab.ContactPara.ToString(), contactTab.Remark, isActive, canActive, heroName, contactTab.ContactAttributes, contactTab.Remark);
                }
            }
        }

        /// <summary>
        /// Maps equipment quality plus the level passed as star to one comparable level: quality 3
        /// gives 1+star, 4 gives 5+star, 5 gives 10+star. For example, quality 4 with engrave level
        /// 2 gives 7. Any other quality gives 0.
        /// </summary>
        private int GetExclusiveQualityLevel(byte quality,int star)
        {
            int level = 0;
            switch (quality)
            {
                case 3:
                    level = 1 + star;
                    break;
                case 4:
                    level = 5 + star;
                    break;
                case 5:
                    level = 10 + star;
                    break;
                default:
                    break;
            }
            return level;
        }

        public void ClickActiveBtn(object obj)
        {
            // When the hero's level is below the game-master contact open level, only a tip
            // showing that level is displayed and no request is sent.
            if (LJUIUtils.Instance.GetGameMasterTab().HeroContactOpenLevel > LJUIDataHero.Instance.heroInfo.Level)
            {
                LJUIUtils.Instance.ShowTipInfo(string.Format(LJUIUtils.Instance.GetString("UnheroLevelAvtiveContact"), LJUIUtils.Instance.GetGameMasterTab().HeroContactOpenLevel) );
                return;
            }

            LJUIButton button = obj as LJUIButton;
            // Turns the contact id stored in userData by FillData back into a number.
            int id = Convert.ToInt16(button.userData);
            LJDtPlayerMe.OPHeroContactActive op = new LJDtPlayerMe.OPHeroContactActive();
            op.ContactId = id;
            op.heroId = LJUIDataHero.Instance.heroInfo.Id;
            // The panel redraws when an OPHeroContactActiveRes change later arrives in
            // OnDataChange.
            LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
        }

        public override void Destroy()
        {
            // Until the scale animation is done, this only sets delayDestroy and returns before
            // unregistering anything.
            if(!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            LJGame.Instance.SendMessage(this,MsgTarget.Data,new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            if (heroWrappers != null)
            {
                foreach (Wrapper wrap in heroWrappers)
                {
                    wrap.Destory();
                }
            }
            heroWrappers = null;
            base.Destroy();
        }

        public void CloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Holds the widgets of one bond entry and sets its text, reward line and active,
        /// can-activate or locked look.
        /// </summary>
        public class ItemWrapper
        {
            public LJUILabel detailInfo;
            public LJUILabel rewardInfo;
            public LJUIButton activeBtn;
            public LJUIImage activeState;
            public LJUILabel unActiveState;
            public LJUILabel hadActiveState;
            public LJUILabel titleLabel;
    
            public ItemWrapper()
            {
                
            }


            /// <summary>
            /// Builds the condition text for the contact type, then the reward text from the
            /// attribute lists, and finally sets visibility and colour for the entry's state.
            /// </summary>
            public void FillData(int type,int heroId, string param, string remark,bool isActive, bool canActive, string contactHeroName, List<List<float>> reward, string bufferDesc)
            {
                //可能是激活 已激活  未激活
                string contractInfo = string.Empty;
                // Type 1 leaves the text empty when the hero name is empty. Types 4 and 5 turn
                // param into a localized name key, such as "ContactHeroQuality" + param.
                switch (type)
                { 
                       
                    case 1:
                        if (!string.IsNullOrEmpty(contactHeroName))
                        {
                            contractInfo = string.Format(LJUIUtils.Instance.GetString("haveOneHero"), contactHeroName);
                        }
                        break;
                    case 2:
                        contractInfo = string.Format(LJUIUtils.Instance.GetString("heroStarLevel"), contactHeroName, param);
                        break;
                    case 3:
                        contractInfo = string.Format(LJUIUtils.Instance.GetString("heroContactLevel"), contactHeroName, param);
                        break;
                    case 4:
                        contractInfo = string.Format(LJUIUtils.Instance.GetString("heroQuality"), contactHeroName, string.Format(LJUIUtils.Instance.GetString("ContactHeroQuality" + param)));
                        break;
                    case 5:
                        contractInfo = string.Format(LJUIUtils.Instance.GetString("heroSpecailEquipLevel"), contactHeroName, string.Format(LJUIUtils.Instance.GetString("ContactItemQuality" + param)));
                        break;
                }
                detailInfo.SetText(contractInfo);
                
                //奖励  属性
                string str = string.Empty;
                // Each reward list needs exactly three values: kind, attribute type and amount.
                // For example, two entries, one of kind 1 with amount 50 and one of kind 2 with
                // amount 0.1, give "A+50 ,B+10% ", where A and B are the localized attribute
                // names.
                foreach (List<float> list in reward)
                {
                    if (list.Count == 3)
                    {
                        switch ((int)list[0])
                        {
                            case 1:
                                if (!string.IsNullOrEmpty(str))
                                {
                                    str += ",";
                                }
                                str += getAttStr((int) list[1]) + "+" + list[2];
                                break;
                            case 2:
                                if (!string.IsNullOrEmpty(str))
                                {
                                    str += ",";
                                }
                                str += getAttStr((int) list[1]) + "+" + list[2] * 100 + "%";
                                break;
                            case 3:
                                // Kind 3 replaces everything built so far with the localized buff
                                // description.
                                str = LJUIUtils.Instance.GetString(bufferDesc);
                                break;
                        }
                    }

                    // A space is appended after every list, including lists without three values.
                    str += " ";
                }
                rewardInfo.SetText(str);

                // canActive is only ever true when isActive is false, so at most one of the first
                // two blocks runs for a given entry.
                if (isActive)
                {
                    activeState.Visible = true;
                    unActiveState.Visible = false;
                    hadActiveState.Visible = true;
                    activeBtn.Visible = false;
                    detailInfo.SetColor(Color.green);
                    rewardInfo.SetColor(Color.green);
                    titleLabel.SetColor(Color.green);
                }
                // Shows the activation button and hides the gain image, with white text; the two
                // state labels keep whatever visibility they had before.
                if (canActive)
                {
                    activeBtn.Visible = true;
                    activeState.Visible = false;
                    detailInfo.SetColor(Color.white);
                    rewardInfo.SetColor(Color.white);
                    titleLabel.SetColor(Color.white);
                }
                // Locked state: grey text and the not-activated label, with no button.
                if (!isActive && !canActive)
                {
                    activeState.Visible = true;
                    hadActiveState.Visible = false;
                    unActiveState.Visible = true;
                    activeBtn.Visible = false;
                    detailInfo.SetColor(new Color(0.8f, 0.8f, 0.8f));
                    rewardInfo.SetColor(new Color(0.8f, 0.8f, 0.8f));
                    titleLabel.SetColor(new Color(0.8f, 0.8f, 0.8f));
                }
            }

            /// <summary>
            /// The three base stats use localization keys ending in "Basic"; any other attribute
            /// uses its enum name as the key.
            /// </summary>
            public string getAttStr(int type)
            {
                LJAttrTypeEnum attr = (LJAttrTypeEnum) type;
                string str = string.Empty;
                switch (attr)
                {
                    case LJAttrTypeEnum.Strength:
				        str = "StrengthBasic";
				        break;
			        case LJAttrTypeEnum.Agility:
				        str = "AgilityBasic";
				        break;
			        case LJAttrTypeEnum.Intelligence:
				        str = "IntelligenceBasic";
                        break;
			        default:
                        str = attr.ToString();
				        break;
                }
                return LJUIUtils.Instance.GetString(str);
            }

            public void Clear()
            {
                activeBtn.Visible = false;
                activeState.Visible = false;
            }

            /// <summary>
            /// Destroys the button and the three state widgets. detailInfo and rewardInfo are only
            /// released, and titleLabel is left as is.
            /// </summary>
            public void Destory()
            {
                if (activeBtn != null)
                {
                    activeBtn.Destroy();
                    activeBtn = null;
                }
                if (activeState != null)
                {
                    activeState.Destroy();
                    activeState = null;
                }
                if (unActiveState != null)
                {
                    unActiveState.Destroy();
                    unActiveState = null;
                }
                if (hadActiveState != null)
                {
                    hadActiveState.Destroy();
                    hadActiveState = null;
                }
                detailInfo = null;
                rewardInfo = null;
            }
        }


        /// <summary>
        /// One row of the bond list: hero icon, gray background and five entry wrappers.
        /// </summary>
        public class Wrapper
        {
            public LJUIImage iconImg;
            public LJUIImage GrayBgImg;
 
            public ItemWrapper[] items;

            public Wrapper()
            {
                
            }


            public void FillData(int icon)
            {
                iconImg.SetIcon(icon);
            }

            /// <summary>
            /// Destroys the entries first, then the two images. items must have been built by
            /// FillUIData before this runs.
            /// </summary>
            public void Destory()
            {
                foreach (ItemWrapper item in items)
                {
                    item.Destory();
                }
                items = null;
                if (iconImg != null)
                {
                    iconImg.Destroy();
                    iconImg = null;
                }
                if (GrayBgImg != null)
                {
                    GrayBgImg.Destroy();
                    GrayBgImg = null;
                }
            }
        }
	}
}
