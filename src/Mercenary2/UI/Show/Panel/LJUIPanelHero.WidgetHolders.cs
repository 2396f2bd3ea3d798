/*
 * Groups the hero panel's nested holder classes, which keep references to the labels, images,
 * buttons and game objects of the exclusive-equipment, equipment-slot and skill sections. Each
 * holder has a Destroy method that tears down what it holds: images and star arrays get their own
 * Destroy call, raw GameObjects go through GameObject.Destroy, and most labels and buttons are
 * only dropped. ExclusiveEquipInfo.Destroy cascades into its ExclusiveEquip and ExclusiveMaterial
 * children, so destroying that one holder releases the whole exclusive-equipment tree. UIEquipItem
 * turns an equipment quality and experience value into full and half stars through LJUIUtils, and
 * it draws the empty star slots separately with SetMaxStar.
 */
#region
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
#endregion

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public partial class LJUIPanelHero:LJUIPanel
    {
            
            // 当前属性
        private partial class ExclusiveEquipBaseInfo
        {
            /// <summary>
            /// The fields this method clears are declared in another part of this partial class.
            /// Images and star images get Destroy before they are nulled, and objPromoteNature goes
            /// through GameObject.Destroy. Labels and buttons are only dropped, so their scene
            /// objects are left to whatever owns them.
            /// </summary>
            public void Destroy()
            {
                if (imgExclusiveIcon != null)
                {
                    imgExclusiveIcon.Destroy();
                    imgExclusiveIcon = null;
                }
                if (imgExclusiveQuality != null)
                {
                    imgExclusiveQuality.Destroy();
                    imgExclusiveQuality = null;
                }
                labelEquipName = null;
                labelCanEngrave = null;
                labelCanEvolve = null;
                equipBtn  = null;
                equipEngraveRiseStarBtn = null;
                equipEngraveUpgradeBtn = null;
                labelUpgradeValid = null;
                if (objPromoteNature != null)
                {
                    GameObject.Destroy(objPromoteNature);
                    objPromoteNature = null;
                }
                // The null test sits in the loop condition, so a null array skips the loop
                // entirely. A null slot is skipped on its own without stopping the walk over the
                // rest.
                for (int i = 0; stars != null && i < stars.Length; i++)
                {
                    if (stars[i] != null)
                    {
                        stars[i].Destroy();
                        stars[i] = null;
                    }
                }
                stars = null;
                for (int i = 0; starsGray != null && i < starsGray.Length; i++)
                {
                    if (starsGray[i] != null)
                    {
                        starsGray[i].Destroy();
                        starsGray[i] = null;
                    }
                }
                // For the three property label arrays, the entries are cleared and then the array
                // is dropped. No Destroy is called on these labels, unlike in
                // ExclusiveEquip.Destroy.
                for (int i = 0; propertyNames != null && i < propertyNames.Length; i++)
                {
                    propertyNames[i] = null;
                }

                propertyNames = null;
                for (int i = 0; propertyValues != null && i < propertyValues.Length; i++)
                {
                    propertyValues[i] = null;
                }

                propertyValues = null;

                for (int i = 0; propertyAddValues != null && i < propertyAddValues.Length; i++)
                {
                    propertyAddValues[i] = null;
                }

                propertyAddValues = null;
            }

        }
       

        /// <summary>
        /// Top-level holder for the exclusive-equipment view. It owns the two ExclusiveEquip
        /// holders, the ExclusiveMaterial array and the buttons and hint labels around them, and
        /// its Destroy releases them all.
        /// </summary>
        public class ExclusiveEquipInfo
        {
            //存放 当前装备
            public ExclusiveEquip exclusiveEquipNow = null;
            /// <summary>
            /// A second ExclusiveEquip holder next to exclusiveEquipNow, with the same widget
            /// layout. Destroy tears both down the same way.
            /// </summary>
            public ExclusiveEquip exclusiveEquipNew = null;
            public ExclusiveMaterial[] exclusiveMaterial = null;
            //雕刻按钮
            public LJUIButton engraveBtn = null;
            //更换装备按钮
            public LJUIButton changeBtn = null;
            //返回
            public LJUIButton EngraveReturnBtn = null;
            //返回
            public LJUIButton backBtn = null;
            //提升  
            public LJUIButton UpgradeStarBtn = null;
            public LJUILabel engraveMoneyCount = null;
            public GameObject objMaterial = null;
            public GameObject objHeadPortrait = null;
            public LJUILabel labelExclusiveMax = null;
            public LJUIImage imgWenHao = null;
            public LJUILabel labelEngraveMax = null;
            public LJUILabel labelUpgradePrepose = null;
            public LJUILabel labelEngravePrepose = null;
            public LJUILabel labelUpgradeHighest = null;
            public LJUILabel labelMaterialLack = null;
            public LJUILabel labelMoneylLack = null;
            public LJUILabel labelPurpleOpen = null;

            //橙色装备解锁提示
            public LJUILabel labelOrangeOpen = null;
            

            /// <summary>
            /// Plain label, button and object references are dropped first, then imgWenHao is
            /// destroyed. Each child holder then runs its own Destroy before its field is nulled,
            /// so the children release their widgets before this holder lets go of them.
            /// </summary>
            public void Destroy()
            {
                engraveBtn = null;
                changeBtn = null;
                EngraveReturnBtn = null;
                engraveMoneyCount = null;
                objMaterial = null;
                objHeadPortrait = null;
                labelExclusiveMax = null;
                labelEngraveMax = null;
                labelOrangeOpen = null;
                labelUpgradePrepose = null;
                labelEngravePrepose = null;
                labelUpgradeHighest = null;
                labelMaterialLack = null;
                labelMoneylLack = null;
                labelPurpleOpen = null;
                if (imgWenHao != null)
                {
                   imgWenHao.Destroy();
                }
                imgWenHao = null;
                if (exclusiveEquipNow != null)
                {
                    exclusiveEquipNow.Destroy();
                }
                exclusiveEquipNow = null;
                if (exclusiveEquipNew != null)
                {
                    exclusiveEquipNew.Destroy();
                }
                exclusiveEquipNew = null;
                if(exclusiveMaterial != null)
                {
                    // Each material slot is null-checked before its Destroy call, but every slot
                    // is cleared either way. A partly filled array therefore ends up all null.
                    for (int i = 0; i < exclusiveMaterial.Length; ++i)
                    {
                        if(exclusiveMaterial[i] != null)
                        {
                            exclusiveMaterial[i].Destroy();
                        }

                        exclusiveMaterial[i] = null;
                    }
                }

                exclusiveMaterial = null;
            }

        }

        //专属装备碎片
        public class ExclusiveMaterial
        {
            public LJUIButton btnExclusiveMaterial = null;
            public LJUIImage imgExclusiveMaterialIcon = null;
            public LJUIImage imgExclusiveMaterialQuality = null;
            //装备碎片兑换
            public LJUILabel labelMaterialCount = null;
            public LJUILabel labelName = null;
            public LJUILabel labelCombining = null;
            public LJUIImage imgRedPoint = null;   // 新强化
            /// <summary>
            /// Container for the five chip images; SetPlunderChip switches it on. Destroy releases
            /// the chip images before the container itself.
            /// </summary>
            public GameObject objPlunderChip = null;    //特收碎片
            public LJUIImage imgPlunderChip1 = null;    //特收碎片1
            public LJUIImage imgPlunderChip2 = null;    //特收碎片2
            public LJUIImage imgPlunderChip3 = null;    //特收碎片3
            public LJUIImage imgPlunderChip4 = null;    //特收碎片4
            public LJUIImage imgPlunderChip5 = null;    //特收碎片5

            public void SetPlunderChipVisible(bool value)
            {
                
            }

            //设置特收碎片
            public void SetPlunderChip(int nPos)
            {
                // Position 0 means no chip to show. The method returns before touching the
                // container or any chip image, so they keep their current state.
                if(nPos == 0)
                    return;
                // Any nonzero position activates the container, even one outside 1 to 5 that shows
                // no chip. For example, nPos 7 leaves the container active with no chip changed.
                // objPlunderChip must already be assigned.
                objPlunderChip.SetActive(true);

                // Chips are only ever switched on here, and no other chip is hidden. Calling with
                // 2 and then with 4 leaves both chips 2 and 4 visible.
                if (nPos == 1)
                    imgPlunderChip1.Visible = true;
                else if (nPos == 2)
                    imgPlunderChip2.Visible = true;
                else if (nPos == 3)
                    imgPlunderChip3.Visible = true;
                else if (nPos == 4)
                    imgPlunderChip4.Visible = true;
                else if (nPos == 5)
                    imgPlunderChip5.Visible = true;
            }

            /// <summary>
            /// Only the images and the chip container are destroyed. The button and the labels are
            /// only dropped.
            /// </summary>
            public void Destroy()
            {
                btnExclusiveMaterial = null;
                labelMaterialCount = null;
                labelCombining = null;
                labelName = null;
                if (imgRedPoint != null)
                {
                    imgRedPoint.Destroy();
                }
                imgRedPoint = null;

                if (imgExclusiveMaterialIcon != null)
                {
                    imgExclusiveMaterialIcon.Destroy();
                }
                imgExclusiveMaterialIcon = null;

                if (imgExclusiveMaterialQuality != null)
                {
                    imgExclusiveMaterialQuality.Destroy();
                }
                imgExclusiveMaterialQuality = null;

                if (imgPlunderChip1 != null)
                {
                    imgPlunderChip1.Destroy();
                }
                imgPlunderChip1 = null;
                
                if (imgPlunderChip2 != null)
                {
                    imgPlunderChip2.Destroy();
                }
                imgPlunderChip2 = null;

                if (imgPlunderChip3 != null)
                {
                    imgPlunderChip3.Destroy();
                }
                imgPlunderChip3 = null;

                if (imgPlunderChip4 != null)
                {
                    imgPlunderChip4.Destroy();
                }
                imgPlunderChip4 = null;

                if (imgPlunderChip5 != null)
                {
                    imgPlunderChip5.Destroy();
                }
                imgPlunderChip5 = null;

                // The container is destroyed last, after the chip images under it have been
                // released one by one. It is cleared only when it was present.
                if (objPlunderChip != null)
                {
                    GameObject.Destroy(objPlunderChip);
                    objPlunderChip = null;
                }
            }
        }
        
        /// <summary>
        /// Widget set for one exclusive-equipment display: icon, quality frame, star rows, the name
        /// and status labels, parallel property label arrays with their arrow images, and the
        /// description labels.
        /// </summary>
        public class ExclusiveEquip
        {
            public LJUIImage imgExclusiveIcon;
            public LJUIImage imgExclusiveQuality;
            //5个星值的显示
            public LJUIImage[] stars;
            public LJUIImage[] starGray;

            public LJUILabel labelEquipName;
            public LJUILabel labelCanEngrave;
            public LJUILabel labelCanEvolve;

            public LJUILabel[] propertyNames;
            public LJUILabel[] propertyValues;
            public LJUILabel[] propertyAddValues;

            public LJUIImage[] arrowsNature;

            //装备介绍和适用英雄
            public LJUILabel carryHeros;

            public LJUILabel equipDescribe;


            /// <summary>
            /// Unlike the other holders, this Destroy also calls Destroy on every label inside the
            /// property arrays, while the single labels are only nulled. Null elements are skipped,
            /// and each array is cleared only inside its own null check.
            /// </summary>
            public void Destroy()
            {
                
                if (imgExclusiveIcon != null)
                {
                    imgExclusiveIcon.Destroy();
                }
                imgExclusiveIcon = null;

                
                if (imgExclusiveQuality != null)
                {
                    imgExclusiveQuality.Destroy();
                }
                imgExclusiveQuality = null;

                labelEquipName = null;
                labelCanEngrave = null;
                labelCanEvolve = null;
                carryHeros = null;

                equipDescribe = null; 

                if (stars != null)
                {
                    foreach (var t in stars)
                    {
                        if (t != null)
                        {
                            t.Destroy();
                        }
                    }

                    stars = null;
                }

                if (starGray != null)
                {
                    foreach (var t in starGray)
                    {
                        if (t != null)
                        {
                            t.Destroy();
                        }
                    }

                    starGray = null;
                }

                if (propertyNames != null)
                {
                    foreach (var t in propertyNames)
                    {
                        if (t != null)
                        {
                            t.Destroy();
                        }
                    }

                    propertyNames = null;
                }

                if (propertyValues != null)
                {
                    foreach (var t in propertyValues)
                    {
                        if (t != null)
                        {
                            t.Destroy();
                        }
                    }

                    propertyValues = null;
                }

                if (propertyAddValues != null)
                {
                    foreach (var t in propertyAddValues)
                    {
                        if (t != null)
                        {
                            t.Destroy();
                        }
                    }

                    propertyAddValues = null;
                }
                if (arrowsNature != null)
                {
                    foreach (var t in arrowsNature)
                    {
                        if (t != null)
                        {
                            t.Destroy();
                        }
                    }

                    arrowsNature = null;
                }
            }
        }

        
        

        /// <summary>
        /// Widgets for one equipment slot. The full, half and empty star arrays are parallel by
        /// index, and SetStar and HideAllStar index halfStars with the bounds of stars.
        /// </summary>
        private class UIEquipItem  //装备信息
        {
            public LJUIButton equipBtn;
            public LJUILabel euipLabel;
            public LJUIImage addImage;
            public LJUIImage iconImage;
            public LJUIImage starBack;
            public LJUILabel addLabel;
            public LJUIImage sideImage;
            public LJUIImage[] stars;
            public LJUIImage[] halfStars;
            public LJUIImage[] emptyStars;

            //根据兵痕的当前经验来设置星级
            public void SetStar(byte quality, int curExp)
            {
                //在已有品阶上雕刻多少次了
                int times = 0;
                // GetAttachMagicInfoByCurExp fills these out values. Only hasActiveAttachMagicNum
                // and valueOfCurHoleRate feed the star count; times and the percent are not read
                // afterwards.
                int valueOfCurHoleRate = 0;
                byte hasActiveAttachMagicNum = 0;
                float hasActiveAttachMagicPercent;
                //根据等阶来判断，出现多少星
                bool hasStart = LJUIUtils.Instance.GetAttachMagicInfoByCurExp(quality,
                    curExp, out valueOfCurHoleRate, out hasActiveAttachMagicNum, out hasActiveAttachMagicPercent, out times);
                //没有经验时什么星都不显示
                if (curExp == 0)
                {
                    // With no experience, every full and half star is hidden. The empty star slots
                    // set by SetMaxStar stay as they were, and the utility lookup above has
                    // already run by this point.
                    HideAllStar();
                    return;
                }
                float star = 0.0f;
                // The star count starts from the number of active attach-magic entries returned by
                // the lookup.
                star = hasActiveAttachMagicNum;

                // A nonzero rate for the current hole turns the last star into a half. For
                // example, 3 active entries with a nonzero rate give 2.5, which shows as two full
                // stars and one half star.
                if (valueOfCurHoleRate != 0)
                    star -= 0.5f;
                // With 0 active entries and a nonzero rate the value would be -0.5. Clamping it to
                // 0 hides every star instead of passing a negative count on.
                star = star < 0.0f ? 0.0f : star;
                SetStar(star);
            }

            //值设置星星的个数， 星的值为 整数或小数
            private void SetStar(float star)
            {
                //是否存在半颗星星超出
                bool isExistHalf = false;
                //整体星星数
                int intStar = Mathf.FloorToInt(star);

                // A fractional value marks a half star. intStar is the floor, so for 2.5 it is 2,
                // which is less than 2.5 and sets isExistHalf.
                if (intStar < star)
                {
                    isExistHalf = true;
                    // Adding 1 and taking away 0.5 rounds a .5 value up to a whole number: 2.5
                    // becomes 3.0. The loop then covers three slots, and the last of them, index
                    // 2, matches star minus 1. A value such as 2.3 becomes 2.8 instead, which
                    // lights three full stars and never matches the half-star test. Only .5
                    // fractions yield a half star, and the public SetStar only passes whole or .5
                    // values.
                    star++;
                    star -= 0.5f;
                }

                // Every half star is reset before the full star at the same index is decided, so a
                // half star left over from an earlier call cannot linger. halfStars must be at
                // least as long as stars.
                for (int i = 0; i < stars.Length; i++)
                {
                    halfStars[i].SetVisible(false);
                    if (i < star)//显示星星
                    {
                        stars[i].SetVisible(true);
                    }
                    else//隐藏星星
                    {
                        stars[i].SetVisible(false);
                    }
                    // This exact float comparison holds because star is whole at this point, after
                    // the adjustment above. At that index the full star is swapped for its half
                    // star only when the value had a .5 part.
                    if (i == star - 1.0f)
                    {
                        if (isExistHalf)
                        {
                            stars[i].SetVisible(false);
                            halfStars[i].SetVisible(true);
                        }
                    }
                }
            }

            /// <summary>
            /// Clears the full and half stars with the bounds of stars, so halfStars must be at
            /// least as long. The empty slots drawn by SetMaxStar are not touched.
            /// </summary>
            public void HideAllStar()
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    halfStars[i].SetVisible(false);
                    stars[i].SetVisible(false);
                }
            }

            /// <summary>
            /// Shows the first quality empty-star slots and hides the rest. For example, quality 3
            /// with five slots shows indexes 0 to 2; 0 shows none, and a value at or above the
            /// array length shows all.
            /// </summary>
            public void SetMaxStar(byte quality)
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

            /// <summary>
            /// Single images are destroyed only when present. The three star arrays call Destroy on
            /// each element without a null check, so every slot of a non-null array must be filled.
            /// </summary>
            public void Destroy()
            {
                equipBtn = null;
                euipLabel = null;
                if (addImage != null)
                {
                    addImage.Destroy();
                }
                if (iconImage != null)
                {
                    iconImage.Destroy();
                }
                if (starBack != null)
                {
                    starBack.Destroy();
                }
                addLabel = null;
                if (sideImage != null)
                {
                    sideImage.Destroy();
                }

                for (int i = 0; stars != null && i < stars.Length; i++)
                {
                    stars[i].Destroy();
                    stars[i] = null;
                }
                stars = null;

                for (int i = 0; halfStars != null && i < halfStars.Length; i++)
                {
                    halfStars[i].Destroy();
                    halfStars[i] = null;
                }
                halfStars = null;

                for (int i = 0; emptyStars != null && i < emptyStars.Length; i++)
                {
                    emptyStars[i].Destroy();
                    emptyStars[i] = null;
                }
                emptyStars = null;
            }
            
            
        }

        /// <summary>
        /// Widgets for one skill row: name, level, cost and unlock labels, the icon, the add and
        /// icon buttons, transforms for the row and its tips anchor, the coin image and the hint
        /// object.
        /// </summary>
        private class UISkillItem
        {
            public LJUILabel skillNameLabel;
            public LJUILabel skillLevelLabel;
            public LJUILabel costLabel;
            public LJUILabel untieLockLabel;
            public LJUIImage iconImage;
            public LJUIButton addBtn;
            public LJUIButton iconBtn;
            public Transform itemTrs;
            public Transform tipsLocationTrs;
            //钱的图片
            public LJUIImage imgCoin;
            public GameObject goSkillHint = null;

            /// <summary>
            /// Only the icon and coin images get Destroy. goSkillHint, the transforms, labels and
            /// buttons are dropped without destroying their objects.
            /// </summary>
            public void Destroy()
            {
                skillNameLabel = null;
                skillLevelLabel = null;
                costLabel = null;
                untieLockLabel = null;
                if (iconImage != null)
                {
                    iconImage.Destroy();
                    iconImage = null;
                }
                addBtn = null;
                iconBtn = null;
                itemTrs = null;
                tipsLocationTrs = null;
                if (imgCoin != null)
                {
                    imgCoin.Destroy();
                    imgCoin = null;
                }
                goSkillHint = null;
            }
        }

        /// <summary>
        /// Keeps a hint object together with three vectors: a start position, an end position and
        /// an upward offset.
        /// </summary>
        public class SkillHintBox
        {
            public GameObject SkillHint;
            public Vector3 FromPosition = new Vector3();
            public Vector3 ToPosition = new Vector3();
            public Vector3 UPvalue = new Vector3();

            /// <summary>
            /// Vector3 is a struct, so Set writes these non-readonly fields in place. FromPosition
            /// and ToPosition differ only in y, from -62.3 to -2, a rise of 60.3, and UPvalue is a
            /// y-only offset of 40. The fields are public, so other code can overwrite these
            /// defaults after construction.
            /// </summary>
            public SkillHintBox()
            {
                
                
                FromPosition.Set(150, -62.3f, 0f);
                ToPosition.Set(150, -2f, 0f);
                UPvalue.Set(0, 40, 0);
            }


        }

        /// <summary>
        /// Private enum whose implicit values run from NoNotice 0 through UpStarNotice 1,
        /// ImproveNotice 2 and ComposeNotice 3 to MaterialDetail 4.
        /// </summary>
        private enum ChangeType
        {
            NoNotice = 0,       //正常
            UpStarNotice,       //升星
            ImproveNotice,      //升阶
            ComposeNotice,      //等阶
            MaterialDetail,     //显示碎片详情
        }
        

    }
}
