/*
 * Shows up to ten reward item slots on an alliance panel. IntialValues builds one MemberWrapper
 * per slot from child widgets suffixed 1 to 10 and hides each slot. FillData then copies icon,
 * quality frame and fragment marker into the slots in list order, and Destroy releases the wrapped
 * widgets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceRewardList : LJUIPanel
    {
        /// <summary>
        /// Slot wrappers in display order: index i holds the widgets suffixed i+1. Destroy sets
        /// this to null, so nothing may use it afterwards.
        /// </summary>
        private List<MemberWrapper> _members = new List<MemberWrapper>();

        // Constructor.
        public LJUIPanelAllianceRewardList(int id)
            : base(id) { }
        public override void IntialValues()
        {
            _members.Clear();
            // Runs for i = 1 to 10 to match the widget name suffixes, so the panel always holds
            // ten slots.
            for (int i = 1; i < 11; i++)
            {
                MemberWrapper member = new MemberWrapper()
                {
                    items = this.FindChild("LJUIEquip" + i, cachedTransform).gameObject,
                    itemImages = this.FindWidget<LJUIImage>("LJUIImageEquip" + i),
                    IconQuality = this.FindWidget<LJUIImage>("LJUIImageEquipSide" + i),
                    chipIcons = this.FindWidget<LJUIImage>("LJUIImageChipIcon" + i),
                };
                // Slots start hidden, and only FillData makes one visible.
                member.ClearData();
                _members.Add(member);
            }
        }

        public override void Destroy()
        {
            // Until the scale step is done, teardown is deferred by setting delayDestroy and
            // returning without releasing anything.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            if (null != _members)
            {
                for (int i = 0; i < _members.Count; i++)
                {
                    _members[i].Release();
                    _members[i] = null;
                }
                _members.Clear();
                _members = null;
            }
            base.Destroy();
        }

        // Fill Data
        public void FillData(List<LJDtPItemTab> itemTabs)
        {
            int count = itemTabs.Count;
            // A list longer than the ten slots fills nothing at all. A shorter list fills slots 0
            // to count-1 and leaves the rest as they were.
            if (_members.Count < count)
                return;
            int equidId = 0;
            int equipIconId = 0;
            int equipQuality = 0;
            LJItemTypeEnum equipType = LJItemTypeEnum.None;

            for (int i = 0; i < count; i++)
            {
                if (itemTabs[i] != null)
                {
                    equidId = itemTabs[i].Id;
                    equipIconId = itemTabs[i].IconResId;
                    equipQuality = itemTabs[i].Quality;
                    equipType = (LJItemTypeEnum)itemTabs[i].Type;
                }
                // A null entry is skipped, so that slot keeps its previous state (hidden after
                // IntialValues).
                if (itemTabs[i] == null)
                    continue;
                _members[i].FillData(equidId, equipIconId, equipQuality, equipType);
            }
        }

        public class MemberWrapper
        {
            public LJUIImage itemImages;
            public GameObject items;
            public LJUIImage chipIcons;
            public LJUIImage IconQuality;

            public MemberWrapper()
            {
            }

            public void FillData(int equipId, int equipIconId, int equipQuality, LJItemTypeEnum itemType)
            {
                UIUtils.SetActive(items, true);

                if (itemImages != null)
                {
                    itemImages.SetIcon(equipIconId);
                }

                // The frame sprite name depends on both item type and quality. Quality is narrowed
                // to a byte, so only 0 to 255 keep their value.
                string bitemIcon = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)equipQuality);
                if (IconQuality != null)
                {
                    IconQuality.SetSpriteByName(bitemIcon);
                }
                if (chipIcons != null)
                {
                    // The chip marker shows only for HeroFrag and Frag items and is hidden for
                    // every other type.
                    chipIcons.Visible = (itemType == LJItemTypeEnum.HeroFrag || itemType == LJItemTypeEnum.Frag);
                }
            }

            public void ClearData()
            {
                UIUtils.SetActive(items, false);
            }

            public void Release()
            {
                // The slot GameObject reference is only dropped, while each of the three image
                // widgets gets Destroy called before its reference is cleared.
                items = null;
                if (itemImages != null)
                {
                    this.itemImages.Destroy();
                    itemImages = null;
                }

                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }

                if (chipIcons != null)
                {
                    chipIcons.Destroy();
                    chipIcons = null;
                }
            }
        }
    }
}
