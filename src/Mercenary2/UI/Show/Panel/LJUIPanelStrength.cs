/*
 * Equipment enhancement panel showing the item's name, icon and quality frame, up to six attribute
 * rows and a star row; its button is forwarded as StrengthBtnEvent. Each attribute row pairs an
 * old value with an optional arrow and a new value. Row contents come from
 * LJUIDataEquip.Instance.attrUIInfo, while the passed data object supplies only the equipment. The
 * star row stacks three sets of five images: empty outlines up to the quality, then full and half
 * stars derived from experience. IntialValues must run first, since it looks up every widget and
 * builds the row list.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.ItemFactory;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.MercenarySoldier2;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelStrength : LJUIPanel
    {

        #region 变量数据定义
        public const string StrengthBtnEvent = "StrengthBtnEvent";
        
        //装备图标
        LJUIImage iconImage = null;
        //装备边框
        LJUIImage sideImage = null;
        //装备名
        LJUILabel nameLabel = null;
        LJUILabel levelLabel = null;
        //装备强化按钮
        LJUIButton attachBtn = null;

        LJUILabel descLabel = null;
        /// <summary>
        /// Number of attribute rows. The widgets are looked up with suffixes 1 to this value, and
        /// UpdateInfo shows at most this many entries.
        /// </summary>
        byte AttCount = 6;

        /// <summary>
        /// Five slots in each set. Widget names are built as prefix plus "1" plus 1 to 5, for
        /// example LJUIImageStar11 to LJUIImageStar15.
        /// </summary>
        LJUIImage[] stars = new LJUIImage[5];
        LJUIImage[] halfStars = new LJUIImage[5];
        LJUIImage[] emptyStars = new LJUIImage[5];
      

        List<ProperyUIElement> attUIelments = new List<ProperyUIElement> { };

        class ProperyUIElement
        {
            public LJUILabel oldAttLabel;
            public LJUILabel newAttLabel;
            public LJUIImage arrowImage;
        }
        #endregion

        #region 方法
        public LJUIPanelStrength(int id)
            : base(id)
        {

        }
        public override void IntialValues()
        {
            iconImage = FindWidget<LJUIImage>("LJUIImageEquipIcon");
            nameLabel = FindWidget<LJUILabel>("LJUILabelEquipName");
            levelLabel = FindWidget<LJUILabel>("LJUILabelEquipNumber");
            attachBtn = FindWidget<LJUIButton>("LJUIButtonSumUp");
            descLabel = FindWidget<LJUILabel>("LJUILabelInfo");
            sideImage = FindWidget<LJUIImage>("LJUIImageEquipSide");
            attachBtn.AddMsgHandler(OnStrengthBtnClick);
            descLabel.SetVisible(false);

            // Rows start hidden; UpdateInfo reveals only as many as there are attribute entries.
            for (int i = 1; i <= AttCount; i++)
            {
                ProperyUIElement element = new ProperyUIElement();
                element.oldAttLabel = FindWidget<LJUILabel>("LJUILabelEquipInfo"+i);
                element.oldAttLabel.SetVisible(false);
                element.arrowImage = FindWidget<LJUIImage>("LJUIImageArrow"+i);
                element.arrowImage.SetVisible(false);
                element.newAttLabel = FindWidget<LJUILabel>("LJUILabelEquipNewInfo"+i);
                element.newAttLabel.SetVisible(false);
                attUIelments.Add(element);
            }

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = FindWidget<LJUIImage>("LJUIImageStar1" + (i + 1));
            }

            for (int i = 0; i < halfStars.Length; i++)
            {
                halfStars[i] = FindWidget<LJUIImage>("LJUIImageHalfStars1"+(i+1));
            }

            for (int i = 0; i < emptyStars.Length; i++)
            {
                emptyStars[i] = FindWidget<LJUIImage>("LJUIImageLittleStars1"+(i+1));
            }

            // With 0, SetStar hides every full and half star, while the empty outlines keep their
            // scene state until SetMaxStar runs.
            SetStar(0);
        }
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataEquip)
                {
                    UpdateInfo(data as LJUIDataEquip);
                }
                else if (data is LJUIDataEquipUI)//代表的是品阶显示的信息
                {
                }
                return true;
            }
            return false;
        }

        //刷新基础的属性值
        void UpdateInfo(LJUIDataEquip data)
        {
            LJDtEquipment equipData = data.equip;
            nameLabel.SetTextByKeyWord(equipData.Tab.Name, string.Empty);
            iconImage.SetIcon(equipData.Tab.IconResId);
            sideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, equipData.Tab.Quality));

            var attLocalUIData = LJUIDataEquip.Instance.attrUIInfo;

            for (int i = 0; i < AttCount; i++)
            {
                ProperyUIElement element = attUIelments[i];
                // Entries beyond the data count hide their row, and data with more than six
                // entries shows only the first six.
                if (i < attLocalUIData.Count)
                {
                    StrenAttUIInfo data1 = attLocalUIData[i];

                    element.oldAttLabel.SetText(data1.OldAttr);
                    element.newAttLabel.SetText(data1.NewAttr);
                    element.oldAttLabel.SetVisible(true);

                    // The new-value label is shown even when empty, but the arrow appears only
                    // when there is a new value to point at.
                    if (string.IsNullOrEmpty(data1.NewAttr))
                    {
                        element.arrowImage.SetVisible(false);
                    }
                    else
                    {
                        element.arrowImage.SetVisible(true);
                    }

                    element.newAttLabel.SetVisible(true);
                }
                else
                {
                    element.oldAttLabel.SetVisible(false);
                    element.arrowImage.SetVisible(false);
                    element.newAttLabel.SetVisible(false);
                }
            }

            // Lays out the attribute rows now, while the outer item is laid out one frame later
            // through SetPos.
            UIUtils.LayoutChild(FindChild("LJUIAttribute", cachedTransform), false);






            LJBhvDelaySystem.Instance.DelayFrame(SetPos);



            UpdateStars(equipData.Tab.Quality, equipData.CurMagicExp);
        }

        void SetPos()
        {
             UIUtils.LayoutChild(FindChild("LJUIItem1", cachedTransform),false);
        }

        void OnStrengthBtnClick(object obj)
        {
            SendMessage(StrengthBtnEvent);
        }

        void UpdateStars(byte quality,int curExp)
        {

            // Quality 1 or lower shows no outlines at all. Quality 4 shows outlines 0 to 3 and
            // hides the fifth.
            if (quality > 1)
            {
                SetMaxStar(quality);
            }
            else
            {
                SetMaxStar(0);
            }
            int needExp = 0;
            int curLevelExp = 0;
            float progressValue = 0;
            byte curLevel = 0;
            // Only curLevel and curLevelExp are used below; the other out values are ignored.
            LJUIUtils.Instance.GetAttachMagicInfoByCurExp(quality, curExp, out curLevelExp, out curLevel, out progressValue, out needExp);
            // Zero experience hides all filled stars and skips the looked-up values.
            if (curExp == 0)
            {
                HideAllStar();
                return;
            }
            else
            {
                // A nonzero curLevelExp makes the value a half step below the level: curLevel 3
                // with curLevelExp 40 gives 2.5. Level 0 would give -0.5, which is clamped to 0.
                float star = (float)curLevel;
                if (curLevelExp != 0)
                    star -= 0.5f;
                star = star<0?0: star;
                SetStar(star);
            }
            
        }

        void SetMaxStar(byte quality)
        {
            for (int i = 0; i < emptyStars.Length; i++)
            {
                if (i < quality)
                {
                    emptyStars[i].SetVisible(true);
                }
                else
                {
                    emptyStars[i].SetVisible(false);
                }
            }
        }

        void HideAllStar()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                halfStars[i].SetVisible(false);
                stars[i].SetVisible(false);
            }
        }


        /// <summary>
        /// A fractional input is rounded up, and the last shown slot is swapped for a half star.
        /// Trace for 2.5: the floor is 2, so isHalf is set and star becomes 3. Slots 0 to 2 turn
        /// on, then slot 2 (star - 1) shows the half image instead, giving two full stars and one
        /// half. An input of 3 shows three full stars, and values above 5 fill all five.
        /// </summary>
        void SetStar(float star)
        {
            bool isHalf = false;
            int intValue = Mathf.FloorToInt(star);
            if (intValue < star)
            {
                isHalf = true;
                star++;
                star -= 0.5f;
            }


            for (int i = 0; i < stars.Length; i++)
            {
                halfStars[i].SetVisible(false);

                if (i < star)
                {
                    stars[i].SetVisible(true);
                }
                else
                {
                    stars[i].SetVisible(false);
                }


                if (i == star - 1 && isHalf)
                {
                    stars[i].SetVisible(false);
                    halfStars[i].SetVisible(true);
                }
            }
        }

		
        public override void Destroy()
        {
            // Until the scale tween finishes, only delayDestroy is set and all references stay in
            // place.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            iconImage = null;
            sideImage = null;
            nameLabel = null;
            levelLabel = null;
            attachBtn = null;
            descLabel = null;
            stars = null;
            halfStars = null;
            // The row list is cleared rather than set to null, so it remains an empty list.
            attUIelments.Clear();
            base.Destroy();
        }

        #endregion
    }
}
