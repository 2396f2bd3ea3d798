/*
 * Drives a panel that shows how one piece of equipment is composed, in one of two views: a compose
 * view with ingredient slots and a cost, or a map view listing where the item drops. IntialValues
 * must run first, because it caches localized texts, finds every widget and builds the slot
 * layouts that later calls read. SetData routes LJUIDataEquip either to UpdateMap or to
 * UpdateComposeScroll, and both refresh the top chain strip through UpdateTopScroll. Button
 * handlers do not act locally: they write the clicked index into LJUIDataEquip.Instance and send a
 * message string for another handler to act on. OnUpdate tints the cost label by comparing the
 * player's gold with the cached cost.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Process;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelComInfo : LJUIPanel
    {

        public const string ComposeBtnClickEvent = "ComposeBtnClickEvent";

        public const string TopBtnClickEvent = "TopBtnClickEvent";

        public const string ItemClickEvent = "ItemClickEvent";

        public const string OnMapBtnClickEvent = "OnMapBtnClickEvent";

        public const string CaseBuy = "CaseBuy";

        public const string ArenaGain = "ArenaGain";

        public const string ExpeditionGain = "ExpeditionGain";

        public const string GeneralShopGain = "ShopGain";

        public const string PassCaseAward = "PassCaseAward";

        public const string SpecialShopGain = "SpecialShopGain";

        public const string PveGain = "PveGain";

        /// <summary>
        /// Uses the same key string as SpecialShopGain, so ActivityGainText and SpecialShopGainText
        /// resolve to the same localized text.
        /// </summary>
        public const string ActivityGain = "SpecialShopGain";

        public const string MasterTaskGain = "MasterTaskGain";

        public const string ActivityBusiness = "OperateActivity";

        public const string SignGain = "SignAward";

        public const string GuildGain = "GuildGain";

        public const string FightGain = "ResFightGain";

        public const string SoulBoxGain = "SoulBoxGain";

        public const string PeakedGamin = "PeakNessGain";

        public const string AllianGamin = "AllianceBattleGain";

        private LJUILabel costLabel;

        private LJUIButton comBtn;

        private LJUIScrollist topScroll;

        private LJUIImage centerImage;

        private LJUIImage centerSideImage;

        private LJUILabel equipNameLabel;

        private LJUIButton backBtn;

        private LJUIScrollist mapList;

        private LJUISound comSound;

        private LJUILabel dropText;

        private int lastGold;

        /// <summary>
        /// Cost of the last entry in appEquips. UpdateTopScroll and UpdateComposeScroll both set
        /// it, and OnUpdate compares it with the player's gold.
        /// </summary>
        private uint cost;

        /// <summary>
        /// Maps an ingredient count to the slots shown for that count. A slot transform can belong
        /// to more than one layout, for example slot 1 is in the layouts for one and three
        /// ingredients.
        /// </summary>
        private Dictionary<byte, List<ItemInfo>> group = new Dictionary<byte, List<ItemInfo>>();

        private string CaseBuyText = string.Empty;

        private string GeneralShopText = string.Empty;

        private string ArenaGainText = string.Empty;

        private string ExpeditionGainText = string.Empty;

        private string RewardGainText = string.Empty;

        private string SpecialShopGainText = string.Empty;

        private string PveGainText = string.Empty;

        private string ActivityGainText = string.Empty;

        private string MasterTaskGainText = string.Empty;

        private string ActivityBusinessText = string.Empty;

        private string PassCaseAwardText = string.Empty;

        private string SignText = string.Empty;

        private string GuildText = string.Empty;

        private string SoulBoxText = string.Empty;

        private string PeakGainText = string.Empty;

        private string FightGainText = string.Empty;

        private string AllianGainText = string.Empty;

        public LJUIPanelComInfo(int id) : base(id)
        {

        }

        /// <summary>
        /// Must run once, before any SetData call. Repeating it would make InitGroup add duplicate
        /// keys to the dictionary, and Dictionary.Add throws on a duplicate key.
        /// </summary>
        public override void IntialValues()
        {

            CaseBuyText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.CaseBuy);
            ArenaGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.ArenaGain);
            ExpeditionGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.ExpeditionGain);
            GeneralShopText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.GeneralShopGain);
            SpecialShopGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.SpecialShopGain);
            PassCaseAwardText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.PassCaseAward);
            PveGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.PveGain);
            ActivityGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.ActivityGain);
            MasterTaskGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.MasterTaskGain);
            ActivityBusinessText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.ActivityBusiness);
            SignText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.SignGain);
            GuildText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.GuildGain);
            FightGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.FightGain);
            SoulBoxText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.SoulBoxGain);
            PeakGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.PeakedGamin);
            AllianGainText = LJUIUtils.Instance.GetString(LJUIPanelComInfo.AllianGamin);

            costLabel = FindWidget<LJUILabel>("LJUILabelSellNumber");
            comBtn = FindWidget<LJUIButton>("LJUIButtonCompose");
            topScroll = FindWidget<LJUIScrollist>("LJUIScrollPanelEquip");
            centerImage = FindWidget<LJUIImage>("LJUIImageEquipIcon");
            centerSideImage = FindWidget<LJUIImage>("LJUIImageEquipSide");
            equipNameLabel = FindWidget<LJUILabel>("LJUILabelEquipName");
            backBtn = FindWidget<LJUIButton>("LJUIButtonBack");
            mapList = FindWidget<LJUIScrollist>("LJUIScrollPanelMap");
            comSound = FindWidget<LJUISound>("LJUIInfoSound");
            comBtn.AddMsgHandler(OnComposeBtnClick);
            backBtn.AddMsgHandler(OnBackBtnClick);
            dropText = FindWidget<LJUILabel>("LJUILabelDropoutPlace");
            dropText.SetText(string.Empty);
            // Starts in the compose layout: the map area (LJUIItem2) stays hidden until UpdateMap
            // shows it.
            UIUtils.SetActive(FindChild("LJUIItem2", cachedTransform).gameObject, false);

            InitGroup();
        }

        /// <summary>
        /// Builds the layouts for one to four ingredients. Keys outside 1..4 have no entry, so
        /// ShowGroup would throw KeyNotFoundException for them. Slot numbers are reused: the
        /// three-ingredient layout uses slots 4, 1 and 5, and the four-ingredient layout reuses
        /// slots 2 and 3.
        /// </summary>
        private void InitGroup()
        {
            AddItem(1, 1);
            AddItem(2, 2, 3);
            AddItem(3, 4, 1, 5);
            AddItem(4, 2, 3, 6, 7);
        }


        /// <summary>
        /// Returns the cached localized label for one drop source. Any type not listed here returns
        /// an empty string, which still produces a blank line in the text UpdateMap builds.
        /// </summary>
        private string shopTypeText(LJHeroGainDropType textType)
        {
            switch (textType)
            {
                case LJHeroGainDropType.DROPTYPE_ARENAGAIN:
                    return ArenaGainText;
                case LJHeroGainDropType.DROPTYPE_ACTIVITYGAIN:
                    return ActivityGainText;
                case LJHeroGainDropType.DROPTYPE_CASEBUY:
                    return CaseBuyText;
                case LJHeroGainDropType.DROPTYPE_EXPEDITIONGAIN:
                    return ExpeditionGainText;
                case LJHeroGainDropType.DROPTYPE_PASSCASEAWARD:
                    return PassCaseAwardText;
                case LJHeroGainDropType.DROPTYPE_SPECIALSHOPGAIN:
                    return SpecialShopGainText;
                case LJHeroGainDropType.DROPTYPE_PVEGAIN:
                    return PveGainText;
                case LJHeroGainDropType.DROPTYPE_MASTERTASKGAIN:
                    return MasterTaskGainText;
                case LJHeroGainDropType.DROPTYPE_SHOPGAIN:
                    return GeneralShopText;
                case LJHeroGainDropType.DROPTYPE_ACTIVITYBUSINESS:
                    return ActivityBusinessText;
                case LJHeroGainDropType.DROPTYPE_SIGN:
                    return SignText;
                case LJHeroGainDropType.DROPTYPE_GUILD:
                    return GuildText;
                case LJHeroGainDropType.DROPTYPE_SOULBOX:
                    return SoulBoxText;
                case LJHeroGainDropType.DROPTYPE_PEAKED:
                    return PeakGainText;
                case LJHeroGainDropType.DROPTYPE_FIGHTGAIN:
                    return FightGainText;
                case LJHeroGainDropType.DROPTYPE_ALLIANCEBATTLEGAIN:
                    return AllianGainText;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Collects the slot widgets named by each number, such as "LJUICompose4",
        /// "LJUIButtonBottomEquip4" and "LJUIImageEquipIcon4". If no "LJUIComposeN" child is found,
        /// that number is skipped, so the list can be shorter than num. The userData set here is
        /// the position in num, and ShowGroup later overwrites it.
        /// </summary>
        private void AddItem(byte key, params int[] num)
        {
            List<ItemInfo> group = new List<ItemInfo>();
            for (int i = 0; i < num.Length; i++)
            {
                int index = num[i];
                Transform comInfo = FindChild("LJUICompose" + index, cachedTransform);
                if (comInfo != null)
                {
                    ItemInfo itemInfo = new ItemInfo();
                    itemInfo.tran = comInfo;
                    itemInfo.btn = FindWidget<LJUIButton>("LJUIButtonBottomEquip" + index);
                    itemInfo.icon = FindWidget<LJUIImage>("LJUIImageEquipIcon" + index);
                    itemInfo.fragIcon = FindWidget<LJUIImage>("LJUIImageChipIcon" + index);
                    itemInfo.num = FindWidget<LJUILabel>("LJUILabelBottomEquip" + index);
                    itemInfo.bound = FindWidget<LJUIImage>("LJUIImageEquipSide" + index);
                    itemInfo.btn.AddMsgHandler(OnItemBtnClick);
                    itemInfo.btn.userData = i.ToString();
                    group.Add(itemInfo);
                }
            }
            // Written with this. because the local list declared above has the same name as the
            // field.
            this.group.Add(key, group);
        }

        /// <summary>
        /// Reads the slot position that ShowGroup stored in userData, so the index matches the
        /// ingredient order in curSubEquipData.
        /// </summary>
        private void OnItemBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            int index = int.Parse(btn.userData);
            LJUIDataEquip.Instance.bottomItemClickIndex = index;
            SendMessage(LJUIPanelComInfo.ItemClickEvent);
        }

        private void OnComposeBtnClick(object obj)
        {
            SendMessage(LJUIPanelComInfo.ComposeBtnClickEvent);
        }

        private void OnBackBtnClick(object obj)
        {
            // Clears the drop-source text so it is not left over if the panel is reopened on
            // another item.
            dropText.SetText(string.Empty);
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Hides every slot in every layout before showing the chosen one, because layouts share
        /// transforms and slots from an earlier layout would otherwise stay visible. It then
        /// renumbers userData by position in the chosen list. Example: key 3 shows slots 4, 1 and 5
        /// with userData "0", "1" and "2", even though slot 1 was numbered "0" for key 1.
        /// </summary>
        private List<ItemInfo> ShowGroup(byte key)
        {

            List<ItemInfo> list = null;
            foreach (var v in group)
            {
                foreach (var it in v.Value)
                {
                    UIUtils.SetActive(it.tran.gameObject, false);
                }
            }

            list = group[key];
            int num = 0;
            foreach (var v in list)
            {
                v.btn.userData = num.ToString();
                UIUtils.SetActive(v.tran.gameObject, true);
                num++;
            }

            return list;
        }

        /// <summary>
        /// Returns false only when the base panel rejects the data. Any accepted data returns true,
        /// even when it is neither of the two types handled here.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataEquip)
                {
                    LJUIDataEquip equipData = (LJUIDataEquip)data;
                    // IsShowMapUI chooses between the two views. Both views share the top strip,
                    // but each shows its own child area.
                    if (equipData.IsShowMapUI)
                    {
                        UpdateMap(equipData);
                    }
                    else
                    {
                        UpdateComposeScroll(equipData);
                    }
                }
                else if (data is LJUIDataEquipUI)
                {
                    LJUIDataEquipUI equipData = (LJUIDataEquipUI)data;
                    // LJUIDataEquipUI carries no display data here; it can only trigger the
                    // compose sound.
                    if (equipData.PlayComSound)
                    {
                        comSound.Play();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the drop maps for the last entry of appEquips. Each map row is created under
        /// "Item2" plus its index, so rows are named "Item20", "Item21" and so on, and the row
        /// button stores that index for OnMapBtnClick. An empty appEquips makes the index Count - 1
        /// invalid and throws.
        /// </summary>
        private void UpdateMap(LJUIDataEquip data)
        {

            UIUtils.SetActive(FindChild("LJUIItem1", cachedTransform).gameObject, false);
            UIUtils.SetActive(FindChild("LJUIItem2", cachedTransform).gameObject, true);
            UpdateTopScroll(data);
            SubEquipUIData subData = data.appEquips[data.appEquips.Count - 1];
            equipNameLabel.SetTextByKeyWord(subData.Name);
            List<DropMapInfo> mapList = data.clickTreeData.maps;
            // Clears the old rows before creating new ones, so rows from a previously shown item
            // are not kept.
            this.mapList.ClearItem();
            bool created = this.mapList.CreateItems(mapList.Count, "Item2");

            if (created)
            {
                int index = 0;
                foreach (var v in mapList)
                {
                    string root = "Item2" + index;
                    LJUILabel chapeter = this.mapList.FindWidget<LJUILabel>(root, "LJUILabelChapter");
                    LJUILabel mapName = this.mapList.FindWidget<LJUILabel>(root, "LJUILabelMapName");
                    LJUILabel open = this.mapList.FindWidget<LJUILabel>(root, "LJUILabelOpen");
                    LJUIButton btn = this.mapList.FindWidget<LJUIButton>(root, "LJUIButtonMap");
                    btn.userData = index.ToString();
                    btn.AddMsgHandler(OnMapBtnClick);
                    chapeter.SetTextByKeyWord(v.Name);
                    mapName.SetTextByKeyWord(v.FullName);
                    // Maps the player has not passed are marked with the "MissionNoPass" text, and
                    // passed maps show no marker.
                    if (!v.IsPass)
                    {
                        open.SetText(LJUIUtils.Instance.GetString("MissionNoPass"));
                    }
                    else
                    {
                        open.SetText(string.Empty);
                    }
                    index++;
                }
                dropText.SetText(string.Empty);
                // With no drop maps, lists the other sources from dropTypes instead, one per line.
                // For example, arena and sign sources give ArenaGainText, a newline, SignText and
                // a newline. This branch, like the row setup, runs only when CreateItems reports
                // success.
                if (mapList.Count == 0)
                {
                    string s = string.Empty;
                    foreach (var v in data.clickTreeData.dropTypes)
                    {
                        s += shopTypeText((LJHeroGainDropType)v);
                        s += "\n";
                    }

                    dropText.SetText(s);
                }

            }

            // Runs whether or not items were created, so the list always returns to its start
            // position.
            this.mapList.ResetPosition();
        }

        /// <summary>
        /// Shows the compose view. The centre icon and cost come from the last entry of appEquips,
        /// but the ingredient slots come from LJUIDataEquip.Instance.curSubEquipData, not from the
        /// data argument. The ingredient count picks the layout. Each slot reads subData at its
        /// list position, so the layout must not have more slots than subData has entries.
        /// </summary>
        private void UpdateComposeScroll(LJUIDataEquip data)
        {

            UIUtils.SetActive(FindChild("LJUIItem1", cachedTransform).gameObject, true);
            UIUtils.SetActive(FindChild("LJUIItem2", cachedTransform).gameObject, false);
            UpdateTopScroll(data);
            int icon = data.appEquips[data.appEquips.Count - 1].IconId;
            cost = data.appEquips[data.appEquips.Count - 1].Cost;
            centerImage.SetIcon(icon);
            centerSideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, data.appEquips[data.appEquips.Count - 1].Quality));
            List<SubEquipUIData> subData = LJUIDataEquip.Instance.curSubEquipData;
            // The cast to byte matches the dictionary key, so a count of 5 or more has no layout.
            List<ItemInfo> list = ShowGroup((byte)subData.Count);
            int index = 0;
            foreach (var v in list)
            {
                SubEquipUIData data0 = subData[index];
                v.icon.SetIcon(data0.IconId);
                v.bound.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(data0.Type, data0.Quality));
                if (data0.Type == LJItemTypeEnum.Frag)
                {
                    v.fragIcon.SetVisible(true);
                }
                else
                {
                    v.fragIcon.SetVisible(false);
                }
                // Shows owned against required, for example 3 owned of 5 needed gives "3/5".
                string numChange = data0.Number + "/" + data0.NeedNum;
                v.num.SetText(numChange);
                index++;
            }
            costLabel.SetText(cost.ToString());
        }

        /// <summary>
        /// Stores the clicked chain position and then clears the drop text. The clearing happens
        /// after SendMessage, so any text set while that message is handled is cleared as well.
        /// </summary>
        private void OnTopBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            LJUIDataEquip.Instance.topClickIndex = int.Parse(btn.userData);
            SendMessage(LJUIPanelComInfo.TopBtnClickEvent);
            dropText.SetText(string.Empty);
        }

        /// <summary>
        /// Rebuilds the strip of the composition chain from appEquips, with items named "Item" plus
        /// the index. Only the last entry, the item being shown, gets the selection border instead
        /// of the green arrow, and only it sets cost.
        /// </summary>
        private void UpdateTopScroll(LJUIDataEquip data)
        {
            List<SubEquipUIData> list = data.appEquips;
            topScroll.ClearItem();
            bool created = topScroll.CreateItems(list.Count);
            int icon = 0;
            if (created)
            {
                int index = 0;
                foreach (var v in list)
                {
                    icon = v.IconId;
                    string root = "Item" + index;
                    LJUIImage image = topScroll.FindWidget<LJUIImage>(root, "LJUIImageEquipTopIcon");
                    LJUIImage fragIcon = topScroll.FindWidget<LJUIImage>(root, "LJUIImageChipIcon");
                    image.SetIcon(icon);
                    if (v.Type == LJItemTypeEnum.Frag)
                    {
                        fragIcon.SetVisible(true);
                    }
                    else
                    {
                        fragIcon.SetVisible(false);
                    }
                    LJUIButton btn = topScroll.FindWidget<LJUIButton>(root, "LJUIButtonTopEquip");
                    LJUIImage image1 = topScroll.FindWidget<LJUIImage>(root, "LJUIImageArrowGreen");
                    LJUIImage image2 = topScroll.FindWidget<LJUIImage>(root, "LJUIImageSelectSide");
                    LJUIImage qualitySpr = topScroll.FindWidget<LJUIImage>(root, "LJUIImageEquipSideBg");
                    if (index == list.Count - 1)
                    {
                        image1.SetVisible(false);
                        image2.SetVisible(true);
                        cost = v.Cost;
                    }
                    else
                    {
                        image1.SetVisible(true);
                        image2.SetVisible(false);
                    }
                    qualitySpr.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(v.Type, v.Quality));
                    // A handler is added each time the strip is rebuilt, which follows ClearItem.
                    btn.AddMsgHandler(OnTopBtnClick);
                    btn.userData = index.ToString();
                    index++;
                }
            }
        }

        private void OnMapBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            LJUIDataEquip.Instance.clickMapIndex = int.Parse(btn.userData);
            SendMessage(LJUIPanelComInfo.OnMapBtnClickEvent);
        }


        /// <summary>
        /// Turns off the notice flag for messages between this panel and the compose panel when the
        /// panel goes to the back. SwitchTop turns it back on.
        /// </summary>
        public override void SwitchBack()
        {
            LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.MessageBetweenComInfoPanel2ComposePanel, false, false);
            base.SwitchBack();
        }

        public override void SwitchTop()
        {
            // Sets the flag before base.SwitchTop runs.
            LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.MessageBetweenComInfoPanel2ComposePanel, true, true);
            base.SwitchTop();
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg))
            {
                // The opening animation plays only when the base Show succeeds.
                PlayAnimation("GameObject", "LJUIPanelCompose_Right");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tints the cost green when the player's gold is at least cost, and red otherwise. The
        /// costLabel null check also covers the case after Destroy has released the label.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (LJUIDataMain.Instance.gold != lastGold && costLabel != null)
            {
                if (LJUIDataMain.Instance.gold >= cost)
                {
                    costLabel.SetColor(new Color(0.32941177f, 1f, 0.03529412f));
                }
                else
                {
                    costLabel.SetColor(new Color(1f, 0.23529412f, 0));
                }
            }
        }

        public override void Destroy()
        {
            // While the scale transition is still running, this only marks delayDestroy and
            // returns, so no widgets are released.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            costLabel = null;
            comBtn = null;
            topScroll = null;
            group.Clear();
            group = null;
            centerImage = null;
            centerSideImage = null;
            equipNameLabel = null;
            backBtn = null;
            mapList = null;
            dropText = null;
            if (comSound != null)
            {
                // The sound gets its own cleanup call before its reference is dropped. The other
                // widgets are only set to null.
                comSound.Destory();
            }
            comSound = null;
            base.Destroy();
        }

        /// <summary>
        /// The widgets of one ingredient slot. AddItem builds them, and ShowGroup and
        /// UpdateComposeScroll fill and toggle them.
        /// </summary>
        private class ItemInfo
        {
            public Transform tran;

            public LJUIButton btn;

            public LJUIImage icon;

            public LJUIImage bound;

            public LJUILabel num;

            public LJUIImage fragIcon;
        }
    }
}
