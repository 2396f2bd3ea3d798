/*
 * Fills a scrolling detail panel with three sections: equipment, heroes and locations, each read
 * from a list on the shared bag data. SetData hands bag data to UpdateItemInfo, which clears the
 * scroll list and then builds each section in turn. An empty section hides two fixed child
 * objects. A non-empty one shows them and creates one clone per entry from that section's
 * template, found again by template name plus its index within the section and filled with icon
 * and name. The layout is refreshed once after all three sections are built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Load;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelItemDetail : LJUIPanel
    {
        //滚动列表
        private LJUIScrollist scrollList;

        public LJUIPanelItemDetail(int id) : base(id) { }

        public override void IntialValues()
        {
            //拿到滚动列表组件
            scrollList = FindWidget<LJUIScrollist>("LJUIScrollPanelBelong");
            //隐藏所有条目
            scrollList.HideAllItems();
        }
        /// <summary>
        /// 设置面板
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            // Only bag data triggers a redraw. Other data that the base accepts still returns true
            // without changing the list.
            if (base.SetData(data))
            {
                if (data is LJUIDataBag)
                {
                    UpdateItemInfo((LJUIDataBag)data);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新条目信息
        /// </summary>
        /// <param name="data"></param>
        private void UpdateItemInfo(LJUIDataBag data)
        {
            //显示所有条目
            scrollList.ShowAllItems();
            //归位滚动面板
            scrollList.ResetPosition();

            // The three lists come from the shared bag instance, not from the argument passed in.
            List<EquipInfo> equipList = LJUIDataBag.Instance.equip;
            List<HeroInfo> heroList = LJUIDataBag.Instance.hero;
            List<LocationInfos> mapList = LJUIDataBag.Instance.location;
            scrollList.ClearItem();
            scrollList.ResetPosition();
            int index = 0;
            // An empty section hides both fixed children tied to it: 1 and 2 for equipment, 3 and
            // 4 for heroes, 5 and 6 for locations.
            if(equipList.Count == 0)
            {
                UIUtils.SetActive(FindChild("1LJUIItem1", cachedTransform, false).gameObject, false);
                UIUtils.SetActive(FindChild("2LJUIItem1", cachedTransform, false).gameObject, false);
            }
            else
            {
                UIUtils.SetActive(FindChild("1LJUIItem1", cachedTransform, false).gameObject, true);
                UIUtils.SetActive(FindChild("2LJUIItem1", cachedTransform, false).gameObject, true);
                // Entries are filled only when cloning succeeds. index counts clones from 0, so
                // each name matches the template name plus its position.
                bool isSucceed = scrollList.CreateItems(equipList.Count, "LJUIItem1");
                if (isSucceed)
                {
                    foreach (EquipInfo equip in equipList)
                    {
                        string itemName = string.Format("{0}{1}", "LJUIItem1", index);
                        LJUIImage topIconImage = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageEquipTopIcon");
                        LJUILabel nameLabel = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelEquipName");

                        LJUIImage iconSideImage = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageEquipSideBg");
                        // The frame is picked by quality as if the entry were an equipment item.
                        iconSideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, equip.Quality));
                        topIconImage.SetIcon(equip.equipIconId);
                        nameLabel.SetTextByKeyWord(equip.name, string.Empty, string.Empty);
                        index++;
                    }
                }
            }


            if ( heroList.Count == 0)
            {
                UIUtils.SetActive(FindChild("3LJUIItem1", cachedTransform, false).gameObject, false);
                UIUtils.SetActive(FindChild("4LJUIItem1", cachedTransform, false).gameObject, false);
            }
            else
            {
                UIUtils.SetActive(FindChild("3LJUIItem1", cachedTransform, false).gameObject, true);
                UIUtils.SetActive(FindChild("4LJUIItem1", cachedTransform, false).gameObject, true);
                bool isSucceed = scrollList.CreateItems(heroList.Count, "LJUIHero");
                if (isSucceed)
                {
                    // index restarts at 0 because hero clones are named from their own template,
                    // separate from the equipment ones.
                    index = 0;
                    foreach (HeroInfo hero in heroList)
                    {
                        string itemName = string.Format("{0}{1}", "LJUIHero", index);
                        LJUIImage topIconImage = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroTopIcon1");
                        LJUILabel nameLabel = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelHeroName1");

                        LJUIImage iconSideImage = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroSideBg1");
                        iconSideImage.SetSpriteByName(LJUIUtils.Instance.GetHeroIconSideByQuality((QualityEnum)hero.quality));
                        topIconImage.SetIcon(hero.heroIconId);
                        // The grade is derived from the hero's quality. Grade 0 shows the plain
                        // name, otherwise " +grade" is appended, so grade 2 shows the name
                        // followed by " +2", both in the quality colour.
                        byte grade = LJUIDataHero.Instance.GetGradeByQuality((QualityEnum)hero.quality);
                        if (grade == 0)
                        {
                            nameLabel.SetTextByKeyWord(hero.name, string.Empty, LJUIUtils.Instance.GetQualityColorByQuality((QualityEnum)hero.quality));
                        }
                        else
                        {
                            nameLabel.SetTextByKeyWord(hero.name, " +" + grade.ToString(), LJUIUtils.Instance.GetQualityColorByQuality((QualityEnum)hero.quality));
                        }
                        index++;
                    }
                }
            }


            if (mapList.Count == 0)
            {
                UIUtils.SetActive(FindChild("5LJUIItem1", cachedTransform, false).gameObject, false);
                UIUtils.SetActive(FindChild("6LJUIItem1", cachedTransform, false).gameObject, false);
            }
            else
            {
                UIUtils.SetActive(FindChild("5LJUIItem1", cachedTransform, false).gameObject, true);
                UIUtils.SetActive(FindChild("6LJUIItem1", cachedTransform, false).gameObject, true);
                bool isSucceed = scrollList.CreateItems(mapList.Count, "LJUIMap");
                if (isSucceed)
                {
                    index = 0;
                    foreach (LocationInfos map in mapList)
                    {
                        string itemName = string.Format("{0}{1}", "LJUIMap", index);
                        LJUIImage iconImage = scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageMapIcon");
                        LJUILabel nameLabel = scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelMapName1");

                        iconImage.SetIcon(map.locationIconId);
                        // A named location shows its capture text followed by a space and the
                        // localized name. Without a name, the label falls back to the special drop
                        // location text for the mission id, cast to a byte.
                        if (map.name != null)
                        {
                            nameLabel.SetTextByKeyWord(map.capture, " " + LJUIUtils.Instance.GetString(map.name), string.Empty);
                        }
                        else
                        {
                            nameLabel.SetTextByKeyWord(LJUIUtils.Instance.GetSpecialItemDropLocation((byte)map.missionId), string.Empty, string.Empty);
                        }
                        index++;
                    }
                }
            }
            // Runs once after all three sections are created, so the layout takes in every clone.
            scrollList.RefreshLayout();
        }
    }
}
