/*
 * Fills the hero panel from a hero data object and runs the panel's effect sequences and teardown.
 * UpdateHeroBaseInfo stores the hero in the shared hero field and draws the header: name, colored
 * frames, the 3D model, stats, profession and camp icons, stars, fragment progress and the
 * exclusive-equipment lock. The engrave and evolve checks read that field and compare required
 * materials against the player's material dictionary through GetItemCount. UpdateHeroEquip redraws
 * each equipment slot from its state, and the star-dot helpers position dots and the lines between
 * them. The level-up effect is a timer chain (PlayTxAnimation_HeroUp, ShowUpgradeTx_Step1,
 * ShowUpgradeTx_Step2, StopTx_HeroUp) that shares timeId_tx, where -1 means no step is pending,
 * and it restores the positions and depth that initTx recorded.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Character.UI;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public partial class LJUIPanelHero : LJUIPanel
    {
        /// <summary>
        /// Sets the hero field that CanEngraveOrNot and CanEvolveOrNot read, then redraws every
        /// header widget from it. Widgets tied to an enum or table value that no branch matches
        /// keep whatever they showed before.
        /// </summary>
        private void UpdateHeroBaseInfo(LJUIDataHero data)
        {
            hero = data.heroInfo;
            // The grade comes from the LJUIDataHero singleton, not from the data argument. A grade
            // of 0 shows the bare name. Grade 2 appends " +2". The name color depends only on
            // quality.
            byte grade = LJUIDataHero.Instance.GetGradeByQuality(hero.Quality);
            if(grade == 0)
                heroNameLabel.SetTextByKeyWord(hero.Tab.Name, string.Empty, LJUIUtils.Instance.GetQualityColorByQuality(hero.Quality) );
            else
                heroNameLabel.SetTextByKeyWord(hero.Tab.Name, " +" + grade.ToString(), LJUIUtils.Instance.GetQualityColorByQuality(hero.Quality) );
            // heroNameBg is optional. The quality tiers fold into five sprites, and a quality not
            // listed in the switch leaves the previous sprite in place.
            if (heroNameBg != null)
            {
                switch (hero.Quality)
                {
                    case Cymevel.Mercenary2.Data.QualityEnum.White:
                        heroNameBg.SetSpriteByName("UINewBgWhite");
                        break;
                    case Cymevel.Mercenary2.Data.QualityEnum.Green:
                    case Cymevel.Mercenary2.Data.QualityEnum.Green1:
                        heroNameBg.SetSpriteByName("UINewBgYellow");
                        break;
                    case Cymevel.Mercenary2.Data.QualityEnum.Blue:
                    case Cymevel.Mercenary2.Data.QualityEnum.Blue1:
                    case Cymevel.Mercenary2.Data.QualityEnum.Blue2:
                        heroNameBg.SetSpriteByName("UINewBgBlue");
                        break;
                    case Cymevel.Mercenary2.Data.QualityEnum.Purple:
                    case Cymevel.Mercenary2.Data.QualityEnum.Purple1:
                    case Cymevel.Mercenary2.Data.QualityEnum.Purple2:
                    case Cymevel.Mercenary2.Data.QualityEnum.Purple3:
                        heroNameBg.SetSpriteByName("UINewBgPurple");
                        break;
                    case Cymevel.Mercenary2.Data.QualityEnum.Orange:
                    case Cymevel.Mercenary2.Data.QualityEnum.Orange1:
                    case Cymevel.Mercenary2.Data.QualityEnum.Orange2:
                    case Cymevel.Mercenary2.Data.QualityEnum.Orange3:
                    case Cymevel.Mercenary2.Data.QualityEnum.Orange4:
                    case Cymevel.Mercenary2.Data.QualityEnum.Max:
                        heroNameBg.SetSpriteByName("UINewBgOrange");
                        break;
                }
            }
            // The model is reloaded only when the hero id changes. Refreshing the same hero keeps
            // its loaded model, and curModelHeroId records which id was loaded last.
            if (curModelHeroId != hero.Id)
            {
                curModelHeroId = hero.Id;
                SetHeroModel(hero.Tab.ModelResId);
            }
            levelLabel.SetText(hero.Level.ToString(), 0);
            // The cast to int drops the fraction, so a fight power of 1234.9 is shown as 1234.
            fightLabel.SetText(((int)(hero.FightPower)).ToString(), 0);
            string xpstr = string.Format("{0}/{1}", hero.Exp, hero.LevelMaxExp);
            xpLabel.SetText(xpstr, 0);
            imgBrainIconSide.SetSpriteByName(LJUIUtils.Instance.GetHeroIconSideByQuality(hero.Quality));
            LJUIUtils.Instance.SetHeroIconFakeSideByQuality(fakeIconSide, hero.Quality);
            // Professions 1, 2 and 3 each show exactly one of the three icons. Any other value
            // leaves all three icons as they were.
            if (hero.Tab.Profession == 3)
            {
                brainIcon.SetVisible(true);
                quickIcon.SetVisible(false);
                strengthIcon.SetVisible(false);
            }
            else if (hero.Tab.Profession == 2)
            {
                brainIcon.SetVisible(false);
                quickIcon.SetVisible(true);
                strengthIcon.SetVisible(false);
            }
            else if (hero.Tab.Profession == 1)
            {
                brainIcon.SetVisible(false);
                quickIcon.SetVisible(false);
                strengthIcon.SetVisible(true);
            }
            // There are five fixed star slots, and slot i is lit when i is below the Star value
            // read as a byte. A value of 3 lights slots 0 to 2 and hides slots 3 and 4.
            for (int i = 0; i < 5; ++i)
            {
                if (i < (byte)hero.Star)
                    stars[i].Visible = true;
                else
                    stars[i].Visible = false;
            }
            UpdateConsPanel();
            // At five stars the bar is forced full and shows the StarFull keyword instead of a
            // count.
            if (hero.Star == Cymevel.Mercenary2.Data.StarEnum.Five)
            {
                stoneBar.SetValue(1.0f);
                stoneBar.SetTextByKeyWord("StarFull", string.Empty, string.Empty);
            }
            else
            {
                // Float division gives the fill ratio. With 12 of 30 fragments the bar is 0.4 full
                // and reads "12/30".
                float progress = (float)hero.CurFragmentCount / (float)hero.TotalFragmentCount;
                stoneBar.SetValue(progress);
                stoneBar.SetText(hero.CurFragmentCount + "/" + hero.TotalFragmentCount);
                
            }

            // Camp 1 shows the guard image and camp 2 the disaster image. Other camps leave both
            // images unchanged.
            if (hero.Tab.Camp == 1)
            {
                guardImage.SetVisible(true);
                disasterImage.SetVisible(false);
            }
            else if (hero.Tab.Camp == 2)
            {
                guardImage.SetVisible(false);
                disasterImage.SetVisible(true);
            }

            // starPiece is kept one higher than the hero's StarPiece value.
            starPiece = hero.StarPiece + 1;
            int level = _playerMe.Level;
            // The lock button stays visible while the player's level is below the
            // exclusive-equipment OpenLevel. With OpenLevel 30 it shows at level 29 and hides at
            // 30. If the button or the tab is null, its visibility is not touched.
            LJDtFunctionOpenTab functionOpenTab = _funCfg.GetTab((int)(MercenarySoldier2.Protocols.LJFunTypeEnum.ExclusiveEquipment)) as LJDtFunctionOpenTab;
            if (cantOpenExclusiveBtn != null && functionOpenTab != null)
            {
                if (level >= functionOpenTab.OpenLevel)
                    cantOpenExclusiveBtn.Visible = false;
                else
                    cantOpenExclusiveBtn.Visible = true;
            }
            // Called last, after hero and starPiece have been updated for this hero.
            UpdateExclusivePanel();
        }

       
        //能否刻印判断
        private bool CanEngraveOrNot(int HeroQuality, LJDtEquipTab equipTab, int engraveLevel, int nEngraveStarCount, int nEngraveCount)
        {
           // The result is false when engraveLevel already equals nEngraveStarCount, when the
           // hero's quality byte is below HeroQuality, when EngraveMaterial has no list for
           // nEngraveCount, or when any listed material is short. It is true otherwise, including
           // for an empty list.
           bool canEngrave = true;
            if (engraveLevel == nEngraveStarCount)
            {
                return false;
            }
            if ((byte)hero.Quality >= HeroQuality)
            {
                List<int> materials = null;
                if (equipTab.EngraveMaterial.ContainsKey(nEngraveCount))
                {
                    materials = equipTab.EngraveMaterial[nEngraveCount];
                }
                if (materials != null)
                {
                    int itemId = 0;
                    int needNum = 0;
                    // The material list is flat pairs of item id and count. [501, 3, 502, 1] needs
                    // 3 of item 501 and 1 of item 502. Each id is remembered on an even index and
                    // checked on the following odd index, so a trailing id without a count is
                    // never checked.
                    for (int i = 0; i < materials.Count; ++i)
                    {
                        if (i % 2 == 0)
                        {
                            itemId = materials[i];
                        }
                        if (i % 2 == 1)
                        {
                            needNum = materials[i];
                            // Stops at the first shortfall, so later pairs are not looked at once
                            // one fails.
                            int haveNum = GetItemCount(_playerMe.MaterialDetails, itemId);
                            if (needNum > haveNum)
                            {
                                canEngrave = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    canEngrave = false;
                }
            }
            else
            {
                canEngrave = false;
            }
            return canEngrave;
        }
        //能否进阶判断
        private bool CanEvolveOrNot()
        {
            // Walks the ExclusiveEquipment lists, each read as [level, equip id], in dictionary
            // enumeration order. Lists before the one holding the hero's current ExclusiveEquipID
            // add to curlevel, and the next list after it gives nextlevel and needQuality. With
            // [1,100], [3,200], [5,300] and a current id of 200, curlevel is 1, nextlevel is 5 and
            // needQuality is 300.
            bool canEvolve = true;
            bool getNextQua = false;
            //当前第几阶
            int curlevel = 0;
            int needQuality = 0;
            //下一阶
            int nextlevel = 0;
            // 当前阶所需刻印等级
            int maxlevel = 0;
           
            if (hero.Tab.ExclusiveEquipment != null)
            {
                foreach (var item in hero.Tab.ExclusiveEquipment.Values)
                {
                    // The matching list does not add to curlevel. Lists with fewer than two
                    // entries never match and never end the walk, so they always add to curlevel.
                    if (item.Count > 1 && item[1] == hero.ExclusiveEquipID)
                    {
                        getNextQua = true;
                    }
                    else
                    {
                        if (getNextQua == true && item.Count > 1)
                        {
                            nextlevel = item[0];
                            needQuality = item[1];
                            break;//已获取当前，和可进阶的品质
                        }
                        curlevel += 1;
                    }
                }
            }
            // Number-setting row curlevel + 1 gives the engrave level needed at this step, which
            // is the count of its EngraveCost entries. If the row is missing, maxlevel stays 0 and
            // the engrave check below always passes.
            LJDtPNumberSettingTab numberTab = _numCfg.GetTab(curlevel + 1) as LJDtPNumberSettingTab;
            if (numberTab != null)
            {
                maxlevel = numberTab.EngraveCost.Count;
            }

            if (hero.EngraveLevel < maxlevel)
            {
                return false;
            }
            // nextlevel is compared with the quality byte. When no list follows the current one,
            // nextlevel stays 0 and this check passes.
            if ((byte)hero.Quality < nextlevel)
            {
                return false;
            }
            // needQuality is used as the equip table id. When it stays 0, table 0 is looked up,
            // and a null result makes the answer false.
            LJDtEquipTab equipTab = _equipCfg.GetTab(needQuality) as LJDtEquipTab;
            if (equipTab != null)
            {
                //进阶材料
                int materialId = 0;
                //需要进阶材料数量
                int needNum = 0;
                curlevel = 0;
                // Every MergeFormula entry maps a material id to a required count. Ids with no
                // item table row are skipped rather than counted as missing.
                foreach (KeyValuePair<int, ushort> _kvp in equipTab.MergeFormula)
                {
                    materialId = _kvp.Key;
                    LJDtPItemTab itemTab = _itemCfg.GetTab(materialId) as LJDtPItemTab;
                    if (itemTab == null)
                        continue;
                    needNum = _kvp.Value;
                    int haveNum = GetItemCount(_playerMe.MaterialDetails, materialId);
                    if (needNum > haveNum)
                    {
                        canEvolve = false;
                        break;
                    }
                }
            }
            else
            {
                canEvolve = false;
            }
            return canEvolve;
        }
        //获取物品数量
        private int GetItemCount(Dictionary<string, MercenarySoldier2.Protocols.LJMaterialDetail> materialDetails, int itemId)
        {
            // Scans the string-keyed dictionary and converts each key with int.Parse, which throws
            // FormatException for a key that is not an integer. It returns the Number of the first
            // matching key, or 0 when the dictionary is null or no key matches.
            int itemNum = 0;
            if (materialDetails == null)
            {
                return itemNum;
            }
            foreach (KeyValuePair<string, MercenarySoldier2.Protocols.LJMaterialDetail> _material in materialDetails)
            {
                if (int.Parse(_material.Key) == itemId)
                {
                    itemNum = _material.Value.Number;
                    break;
                }
            }
            return itemNum;
        }

        /// <summary>
        /// starPos holds "x|y|z" parsed with the invariant culture, and needs at least three parts.
        /// "12.5|-40|0" becomes (12.5, -40, 0). num is 1-based, so num 1 moves starDots[0]. The
        /// light and gray buttons get the same position so they overlap. A null or empty string
        /// does nothing.
        /// </summary>
        private void SetStarPiecePos(string starPos, int num)
        {
            if (string.IsNullOrEmpty(starPos))
                return;
            string[] pos = starPos.Split(new char[] { '|' });
            UnityEngine.Vector3 v3;
            v3.x = float.Parse(pos[0], System.Globalization.CultureInfo.InvariantCulture);
            v3.y = float.Parse(pos[1], System.Globalization.CultureInfo.InvariantCulture);
            v3.z = float.Parse(pos[2], System.Globalization.CultureInfo.InvariantCulture);
            starDots[num - 1].starDotLightBtn.cachedTransform.localPosition = v3;
            starDots[num - 1].starDotGrayBtn.cachedTransform.localPosition = v3;
        }

        /// <summary>
        /// For each i from 0 to 8, places dot i's line at the midpoint between dot i and dot i+1,
        /// so starDots needs at least ten entries. It reads the light-button positions, so it
        /// reflects whatever layout was applied before the call.
        /// </summary>
        private void CalculateStarLinePos()
        {
            UnityEngine.Vector3 middlePos;
            for (int i = 0; i < 9; ++i)
            {
                UnityEngine.Vector3 firstPos = starDots[i + 1].starDotLightBtn.cachedTransform.localPosition;
                UnityEngine.Vector3 secondPos = starDots[i].starDotLightBtn.cachedTransform.localPosition;
                middlePos = (firstPos + secondPos) / 2.0f;
                starDots[i].starDotLineImg.cachedTransform.localPosition = middlePos;
                //设置宽度
                UnityEngine.Vector2 imgSize = starDots[i].starDotLineImg.GetSize();
                // Length uses only x and y. Dots at (0,0) and (30,40) give a 50-wide line centered
                // at (15,20).
                float len = UnityEngine.Mathf.Sqrt((firstPos.x - secondPos.x) * (firstPos.x - secondPos.x) + (firstPos.y - secondPos.y) * (firstPos.y - secondPos.y));
                imgSize.x = len;
                starDots[i].starDotLineImg.SetSize(imgSize);
                UnityEngine.Vector3 line = secondPos - firstPos;
                // Atan of dy/dx returns -90 to 90 degrees, so a segment and its reverse get the
                // same rotation. For the example pair, dy/dx is -40/-30, which gives about 53.13
                // degrees.
                float jiaodu = UnityEngine.Mathf.Atan(line.y / line.x);//反正切
                //角度转换
                float angle = jiaodu / 3.1415927f * 180;
                starDots[i].starDotLineImg.cachedTransform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, angle));
                
            }
        }

        /// <summary>
        /// Returns the angle in degrees between two vectors in the xy plane, using the dot product
        /// divided by the product of their lengths. (1,0) and (0,1) give a cosine of 0 and a result
        /// of 90.
        /// </summary>
        private float CalculateAngle(UnityEngine.Vector3 first, UnityEngine.Vector3 second)
        {
            float mycos = 0;
            float rad = 0;
            float temp = 0;
            mycos = first.x * second.x + first.y * second.y;    //点积运算
            temp = (first.x * first.x + first.y * first.y) * (second.x * second.x + second.y * second.y);
            mycos /= UnityEngine.Mathf.Sqrt(temp);  //到此mycos = cosθ  现在已知道cos值 求θ弧度       
            // Rounding can push the cosine slightly past ±1, where Acos has no result, so those
            // ends return 0 and 180 directly. A zero-length vector makes the division NaN, which
            // passes both clamps.
            if (mycos >= 1)return 0f;
            if (mycos <= -1)return 180f;

            rad = UnityEngine.Mathf.Acos(mycos); //求反余弦 mCos = π  Cos180度 = -1  Rad(180度)=π  故 180度 = Acos(-1)

            if (180 * rad / 3.1415927f < 180)
            {
                return 180 * rad / (3.1415927f);
            }
            else
            {
                return (360 - 180 * rad / 3.1415927f);
            }
        }

        //刷新技能
        private void UpdateHeroSkill(LJUIDataHero data)
        {
            // Keeps the skill list in hero_skills and hands it to the overload that builds the
            // skill widgets.
            hero_skills = data.skills;
            //初始化技能
            UpdateHeroSkill(hero_skills);
        }

        //刷新装备
        private void UpdateHeroEquip(LJUIDataHero data)
        {
            // Slot index is the EquipPosEnum byte minus one, so position 1 fills equips[0]. A null
            // slot is skipped.
            Cymevel.Mercenary2.Data.LJDtHero tempHero = data.heroInfo;
            //装备
            if (tempHero != null)
            {
                int _pos = 0;
                foreach (System.Collections.Generic.KeyValuePair<Cymevel.Mercenary2.Data.EquipPosEnum, Cymevel.Mercenary2.Data.LJDtEquipment> _equip in tempHero.Eqipments)
                {
                    _pos = (byte)_equip.Key - 1;
                    UIEquipItem item = equips[_pos];
                    if (item == null)
                        continue;
                    // The side sprite and stars are reset before the state branches, so nothing
                    // from the slot's previous equipment carries over.
                    item.sideImage.SetSpriteByName("UIBgNewSide");
                    item.HideAllStar();
                    // Magic stars are set up only for quality above 1 with some magic experience.
                    // Otherwise the maximum is 0.
                    if (_equip.Value.Tab.Quality > 1 && _equip.Value.CurMagicExp > 0)
                    {
                        item.SetMaxStar(_equip.Value.Tab.Quality);
                    }
                    else
                    {
                        item.SetMaxStar(0);
                    }
                    // CanCreate and CanEquip look alike: a grey icon and a green plus. They differ
                    // only in the keyword text. ShouldEquip uses a yellow plus, NoEquip has no
                    // plus, and only Equiped shows the icon in color with a quality-based side
                    // sprite and star progress.
                    if (_equip.Value.EquipState == Cymevel.Mercenary2.Data.EquipStateEnum.CanCreate)
                    {
                        //能合成
                        item.euipLabel.SetTextByKeyWord("CanComposeEquip", string.Empty, string.Empty);
                        item.addImage.SetVisible(true);
                        item.addImage.SetColor(UnityEngine.Color.green);
                        item.euipLabel.SetVisible(true);
                        item.iconImage.SetIcon(_equip.Value.Tab.IconResId);
                        item.iconImage.SetGrey(true);
                    }
                    else if (_equip.Value.EquipState == Cymevel.Mercenary2.Data.EquipStateEnum.CanEquip)
                    {
                        //能穿戴
                        item.euipLabel.SetTextByKeyWord("CanEquip", string.Empty, string.Empty);
                        item.addImage.SetVisible(true);
                        item.addImage.SetColor(UnityEngine.Color.green);
                        item.euipLabel.SetVisible(true);
                        item.iconImage.SetIcon(_equip.Value.Tab.IconResId);
                        item.iconImage.SetGrey(true);
                    }
                    else if (_equip.Value.EquipState == Cymevel.Mercenary2.Data.EquipStateEnum.Equiped)
                    {
                        //正常
                        item.SetStar(_equip.Value.Tab.Quality, _equip.Value.CurMagicExp);
                        item.euipLabel.SetVisible(false);
                        item.addImage.SetVisible(false);
                        item.addLabel.SetVisible(true);
                        item.iconImage.SetGrey(false);
                        item.sideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(MercenarySoldier2.Protocols.LJItemTypeEnum.Equip, _equip.Value.Tab.Quality));
                        item.iconImage.SetIcon(_equip.Value.Tab.IconResId);
                    }
                    else if (_equip.Value.EquipState == Cymevel.Mercenary2.Data.EquipStateEnum.NoEquip)
                    {
                        //素材
                        item.euipLabel.SetTextByKeyWord("NoneEquip", string.Empty, string.Empty);
                        item.addImage.SetVisible(false);
                        item.euipLabel.SetVisible(true);
                        item.iconImage.SetIcon(_equip.Value.Tab.IconResId);
                        item.iconImage.SetGrey(true);
                    }
                    else if (_equip.Value.EquipState == Cymevel.Mercenary2.Data.EquipStateEnum.ShouldEquip)
                    {
                        //可穿戴
                        item.euipLabel.SetTextByKeyWord("NoEquip", string.Empty, string.Empty);
                        item.addImage.SetVisible(true);
                        item.euipLabel.SetVisible(true);
                        item.addImage.SetColor(UnityEngine.Color.yellow);
                        item.iconImage.SetIcon(_equip.Value.Tab.IconResId);
                        item.iconImage.SetGrey(true);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates the whole attribute area to UpdateAttrPanel.
        /// </summary>
        private void UpdateHeroProperty(LJUIDataHero data)
        {
            UpdateAttrPanel(data);
        }

        /// <summary>
        /// While the opening scale animation has not finished, this call only sets delayDestroy and
        /// returns, and nothing is released. Otherwise widgets are destroyed, plain GameObjects go
        /// through GameObject.Destroy, models are unloaded, and references are nulled.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            #region 释放icon资源
            if (strengthIcon != null)
            {
                strengthIcon.Destroy();
                strengthIcon = null;
            }
            if (brainIcon != null)
            {
                brainIcon.Destroy();
                brainIcon = null;
            }
            if (quickIcon != null)
            {
                quickIcon.Destroy();
                quickIcon = null;
            }
            if (imgBrainIconSide != null)
            {
                imgBrainIconSide.Destroy();
                imgBrainIconSide = null;
            }
            if (fakeIconSide != null)
            {
                fakeIconSide.Destroy();
                fakeIconSide = null;
            }
            if (fakeIconSide != null)
            {
                fakeIconSide.Destroy();
                fakeIconSide = null;
            }
            #endregion
            heroNameLabel = null;
            if (stars != null)
            {
                for (int i = 0; i < stars.Length; ++i)
                {
                    if (stars[i] != null)
                    {
                        stars[i].Destroy();
                        stars[i] = null;
                    }
                }
            }
            closeBtn = null;
            cantOpenExclusiveBtn = null;
            levelLabel = null;
            fightLabel = null;
            xpLabel = null;
            stoneBar = null;
            addStoneBtn = null;
            upgradeQualityBtn = null;
            upgradeStarBtn = null;
            canUpgradeQualityBtn = null;
            canUpgradeStarBtn = null;
            leftBtn = null;
            rightBtn = null;
            attPanel = null;
            skillPanel = null;
            constellationPanel = null;
            exclusivePanel = null;
            gravePanel = null;
            promotionPanel = null;
            leftTab = null;
            modelBtn = null;
            attScrollList = null;
            if (equips != null)
            {
                for (int i = 0; i < equips.Length; ++i)
                {
                    if(equips[i] != null)
                    {
                        equips[i].Destroy();
                        equips[i] = null;
                    }
                }
            }
            equips = null;
            if (skills != null)
            {
                for (int i = 0; i < skills.Length; ++i)
                {
                    if(skills[i] != null)
                    {
                        skills[i].Destroy();
                        skills[i] = null;
                    }
                }
            }
            skills = null;
            if (starDots != null)
            {
                for (int i = 0; i < starDots.Length; ++i)
                {
                    if (starDots[i] != null)
                    {
                        starDots[i].Destroy();
                        starDots[i] = null;
                    }
                }
            }
            starDots = null;
            #region 模型
            // Every cached model and the current model are unloaded before the cache is cleared
            // and dropped.
            if (modelsCache != null)
            {
                foreach (KeyValuePair<int, LJUICharacter> kvp in modelsCache)
                {
                    kvp.Value.Unload();
                }
                modelsCache.Clear();
                modelsCache = null;
            }
            if (currentModelEntity != null)
            {
                currentModelEntity.Unload();
                currentModelEntity = null;
            }
            #endregion
            descLabel = null;
            heroLocationLabel = null;
            modelController = null;
            skillBuyBtn = null;
            labelSkillPointInfo = null;
            shortCutBtn = null;
            addSkillSound = null;
            labelSkillPointInfo2 = null;
            labelUpgradeQualityLevel = null;
            if (disasterImage != null)
            {
                disasterImage.Destroy();
                disasterImage = null;
            }
            if (guardImage != null)
            {
                guardImage.Destroy();
                guardImage = null;
            }
            heroDanceBtn = null;
            labelHeroStarDot = null;
            labelHeroStarProperty = null;
            labelHeroStarProperty2 = null;
            labelHeroFragmentCount = null;
            if (imgHeroIcon != null)
            {
                imgHeroIcon.Destroy();
                imgHeroIcon = null;
            }
            improveStarPieceBtn = null;
            improveStarPieceGrayBtn = null;
            panelUpgradeStar = null;
            labelLevelStar = null;
            labelPromote1 = null;
            labelPromote2 = null;
            if (objConsume != null)
            {
                UnityEngine.GameObject.Destroy(objConsume);
                objConsume = null;
            }
            labelStarPeak = null;
            equipEffect = null;
            propertyLineParent = null;
            trsLine = null;
            if (heroNameBg != null)
            {
                heroNameBg.Destroy();
                heroNameBg = null;
            }
            objProperty = null;
            labelPrompt = null;
            labelEngraveName = null;
            if (exclusiveEquip != null)
            {
                exclusiveEquip.Destroy();
            }
            if (exclusiveEquipInfo != null)
            {
                exclusiveEquipInfo.Destroy();
            }
            if (UpgradeEquipInfo != null)
            {
                UpgradeEquipInfo.Destroy();
            }
            if (UpgradeMax!= null)
            {
                UnityEngine.GameObject.Destroy(UpgradeMax);
                UpgradeMax = null;
            }
            if (TargetHeadPortraitPromotion != null)
            {
                UnityEngine.GameObject.Destroy(TargetHeadPortraitPromotion);
                TargetHeadPortraitPromotion = null;
            }
            tx_ui_heroUpGrade = null;
            tx_ui_heroUpGradeE= null;
            modelCamera = null;
            if (goSkillHints != null)
            {
                for (int i = 0; i < goSkillHints.Count; i++)
                {
                    if (goSkillHints[i] != null)
                    {
                        UnityEngine.GameObject.Destroy(goSkillHints[i]);
                        goSkillHints[i] = null;
                    }
                }
            }
            if (equipHints != null)
            {
                equipHints.Clear();
            }

            if (goEquipHints != null)
            {
                for (int i = 0; i < goEquipHints.Count; i++)
                {
                    if (goEquipHints[i] != null)
                    {
                        UnityEngine.GameObject.Destroy(goEquipHints[i]);
                        goEquipHints[i] = null;
                    }
                }
            }
            if (goStarPieceHints != null)
            {
                for (int i = 0; i < goStarPieceHints.Count; i++)
                {
                    if (goStarPieceHints[i] != null)
                    {
                        UnityEngine.GameObject.Destroy(goStarPieceHints[i]);
                        goStarPieceHints[i] = null;
                    }
                }
            }
            goEquipHint = null;
            goStarPieceHint = null;
            heroData = null;
            skillPointLabel = null;
            if (imageTx3d != null)
            {
                imageTx3d.Destroy();
                imageTx3d = null;
            }

            if (EngraveEffect != null)
            {
                UnityEngine.GameObject.Destroy(EngraveEffect);
                EngraveEffect = null;
            }

            if (UpgradeEffect != null)
            {
                UnityEngine.GameObject.Destroy(UpgradeEffect);
                UpgradeEffect = null;
            }


            if (UpStarRed != null)
            {
                UpStarRed.Destroy();
                UpStarRed = null;
            }
            StarBtnTx = null;
            //进阶按钮特效
            ButtonEvolveOpenEffect = null;
            // Sends the data target a request to remove OnDataChange under key 184, so data
            // changes stop reaching this panel before base.Destroy runs.
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtDelChangeHandler(184, new Cymevel.Mercenary2.Data.DataChangeHandler(OnDataChange)));
            if(skill_obj!=null)
            { 
                UnityEngine.GameObject.Destroy(skill_obj);
                skill_obj = null;
            }
            if (attr_obj != null)
            {
                UnityEngine.GameObject.Destroy(attr_obj);
                attr_obj = null;
            }

            if (constel_obj != null)
            {
                UnityEngine.GameObject.Destroy(constel_obj);
                constel_obj = null;
            }
            if (exclusive_obj != null)
            {
                UnityEngine.GameObject.Destroy(exclusive_obj);
                exclusive_obj = null;
            }
            cur_show_obj = null;


            base.Destroy();
            if (exclusiveEquip != null)
            {
                exclusiveEquip.Destroy();
            }
            if (exclusiveEquipInfo != null)
            {
                exclusiveEquipInfo.Destroy();
            }
            if (UpgradeEquipInfo != null)
            {
                UpgradeEquipInfo.Destroy();
            }
        }


        /// <summary>
        /// Unloads the model currently shown before creating a new one. OnModelOk is given to Load
        /// as its completion callback.
        /// </summary>
        private void SetHeroModel(int modelId)
        {
            if (currentModelEntity != null)
            {
                currentModelEntity.Unload();
                currentModelEntity = null;
            }
            currentModelEntity = new LJUICharacter();
            currentModelEntity.Load(modelId, OnModelOk);
        }

        /// <summary>
        /// Parents the model under "BindPoint". ModelUIZoom is read as [scale, x, y] from the
        /// LJUIDataHero singleton's hero, not from the hero field. [1.2, 0, -150] gives a uniform
        /// scale of 1.2 at (0, -150) and keeps the model's own z. Colliders are stripped, and the
        /// transform is handed to modelController.
        /// </summary>
        private void OnModelOk()
        {
            AddChild("BindPoint", currentModelEntity.GameObj.transform);
            float scale = LJUIDataHero.Instance.heroInfo.Tab.ModelUIZoom[0];
            float cfgx = LJUIDataHero.Instance.heroInfo.Tab.ModelUIZoom[1];
            float cfgy = LJUIDataHero.Instance.heroInfo.Tab.ModelUIZoom[2];
            currentModelEntity.GameObj.transform.localPosition = new UnityEngine.Vector3(cfgx, cfgy, currentModelEntity.GameObj.transform.localPosition.z);
            currentModelEntity.GameObj.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
            UIUtils.ClearTranformCollider(currentModelEntity.GameObj.transform, false);
            NGUITools.SetActive(currentModelEntity.GameObj, true);
            modelController.SetControlObject(currentModelEntity.GameObj.transform);
        }

        /// <summary>
        /// Hides every cached model without unloading it. modelsCache must not be null here.
        /// </summary>
        private void ClearModel()
        {
            foreach (KeyValuePair<int, LJUICharacter> kvp in modelsCache)
            {
                NGUITools.SetActive(kvp.Value.GameObj, false);
            }
        }

        /// <summary>
        /// Same five-slot rule as the base info, but driven by an explicit count: star 2 lights
        /// slots 0 and 1.
        /// </summary>
        private void UpdateHeroStar(int star)
        {
            for (int i = 0; i < 5; ++i)
            {
                if (i < star)
                    stars[i].SetVisible(true);
                else
                    stars[i].SetVisible(false);
            }
        }

        #region 英雄版界面动画/特效
        /// <summary>
        /// Must run before the effect methods, because it records the data they restore. For sides
        /// 1 to 6 it stores each original local position and TweenAlpha under keys 0 to 5, and
        /// disables the tweens. Sides that are not found are skipped.
        /// </summary>
        private void initTx()
        {
            imageTx3d = FindWidget_Quick<LJUIImage>("3DTexture", null);

            int realPos = 0;
            for (int i = 0; i < 6; ++i)
            {
                realPos = i + 1;
                UnityEngine.Transform self = FindChild_Quick("LJUIImageSide" + realPos, cachedTransform, false);
                if (self != null)
                {
                    UnityEngine.Vector3 oldPos = new UnityEngine.Vector3(self.localPosition.x,
                                                                self.localPosition.y,
                                                                self.localPosition.z);
                    oldPositions.Add(i, oldPos);

                    TweenAlpha tweenAlpha = self.GetComponent<TweenAlpha>();
                    tweenAlphaMap.Add(i, tweenAlpha);
                    tweenAlpha.enabled = false;
                }
            }

            this.tx_ui_heroUpGrade = FindChild_Quick(TX_UI_HEROUPGRADE, cachedTransform, false);

            UnityEngine.Transform tfAnimationObj = FindChild_Quick(ANIMATIONOBJ, cachedTransform, false);
            if (tfAnimationObj != null
                && tfAnimationObj.gameObject.animation != null)
            {
                // The clip length becomes the delay before the first step of the level-up timer
                // chain. Autoplay and the component are turned off so the clip only runs when
                // PlayAnimation starts it.
                upGradeAnimationLength = tfAnimationObj.gameObject.animation[TXANIMATION].length;
                tfAnimationObj.gameObject.animation.playAutomatically = false;
                tfAnimationObj.gameObject.animation.enabled = false;
            }
            

            // Depths are captured while the panel is in its initial layout, and all effects start
            // hidden.
            initTexture3DDepth();
            setTxActive(false);
        }

        /// <summary>
        /// 记录英雄面板上当前控件的深度值
        /// </summary>
        private void initTexture3DDepth()
        {

            // image3OldDepth is the value resetTexture3DDepth restores. equipDepth is read from
            // the icon of equips[1].
            if (imageTx3d != null)
            {
                image3OldDepth = imageTx3d.GetDepth();
            }
            if (equips.Length > 0)
            {
                equipDepth = equips[1].iconImage.GetDepth();
            }
        }

        /// <summary>
        /// 重置英雄界面中icon的深度值为原深度值
        /// </summary>
        private void resetTexture3DDepth()
        {
            // Undoes setTexture3DDepth. The 3D texture must have been found by initTx.
            imageTx3d.SetDepth(image3OldDepth);
        }

        /// <summary>
        /// Puts the 3D texture one level below the equipment icons, so an equipDepth of 20 gives
        /// 19. The icons and their effects then draw over the texture during the level-up effect.
        /// </summary>
        private void setTexture3DDepth()
        {
            imageTx3d.SetDepth(equipDepth-1);
        }

        /// <summary>
        /// Toggles the particle child named TXPARTICLENAME under each LJUIImageEquipIcon1 to 6,
        /// plus the upgrade effect object, which must exist.
        /// </summary>
        private void setTxActive(bool isActive)
        {

            UnityEngine.Transform tf = null;
            int realPos = 0;


            #region 特效
            for (int i = 0; i < 6; ++i)
            {
                realPos = i + 1;
                tf = FindChild_Quick("LJUIImageEquipIcon" + realPos, cachedTransform, false);
                if (tf != null)
                {
                    UnityEngine.Transform tfTx = FindChild_Quick(TXPARTICLENAME, tf, false);
                    if (tfTx != null)
                    {
                        tfTx.gameObject.SetActive(isActive);
                    }
                    
                }

                
            }

            UIUtils.SetActive(tx_ui_heroUpGrade.gameObject, isActive);

            #endregion
        }

        /// <summary>
        /// 播放升级特效
        /// </summary>
        public void PlayTxAnimation_HeroUp()
        {
            // Blocks the UI with LJMsgUIDisable(true, false). The matching false message is sent
            // later in showHeroUpgradeQuality, at the end of the chain.
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIDisable(true, false));
            setTexture3DDepth();
            PlayAnimation(ANIMATIONOBJ, TXANIMATION);

            // Turning the effects off before on makes every call go through an inactive-to-active
            // change, even when they were already on.
            setTxActive(false);
            setTxActive(true);

            // The chain starts only when no step is pending, so a second call during the effect
            // does not queue a duplicate chain.
            if (timeId_tx == -1)
            {
                timeId_tx = SetTimer(upGradeAnimationLength, ShowUpgradeTx_Step1, false);
            }
        }

        /// <summary>
        /// 播放升级特效
        /// </summary>
        public void PlayTxAnimation_StarUp()
        {
            // Unlike the level-up path, this does not change depth or play the clip. It only
            // switches the upgrade effect off and on.
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIDisable(true, false));
            UIUtils.SetActive(tx_ui_heroUpGrade.gameObject, false);

            //播放英雄升星光效
            UIUtils.SetActive(tx_ui_heroUpGrade.gameObject, true);

            // Any pending step is cancelled first, including one from the level-up chain, so only
            // the star-up panel step remains scheduled.
            if (timeId_tx != -1)
            {
                CancelTimer(timeId_tx);
                timeId_tx = -1;
            }

            timeId_tx = SetTimer(upGradeAnimationLength, ShowStarUpPanel, false);
        }

        /// <summary>
        /// Unblocks the UI, clears the timer id so a new effect can start, then opens the star-up
        /// panel.
        /// </summary>
        private void ShowStarUpPanel(object obj)
        {
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIDisable(false, false));

            CancelTimer(timeId_tx);
            timeId_tx = -1;

            showHeroStarUpPanel();
        }

        /// <summary>
        /// 展示英雄左侧部分动画
        /// </summary>
        /// <param name="obj"></param>
        private void ShowUpgradeTx_Step1(object obj)
        {
            // Each step cancels its own timer and resets the id before scheduling the next, so
            // timeId_tx always names the step still pending. Equipment is redrawn from heroData
            // while the effect is visible.
            UIUtils.SetActive(tx_ui_heroUpGrade.gameObject, true);

            CancelTimer(timeId_tx);
            timeId_tx = -1;

            timeId_tx = SetTimer(upGradeParticleLength, ShowUpgradeTx_Step2, false);


            UpdateHeroEquip(heroData);
        }

        /// <summary>
        /// 展示提示文字
        /// </summary>
        /// <param name="obj"></param>
        private void ShowUpgradeTx_Step2(object obj)
        {
            // Final step of the level-up chain. It opens the quality panel, marks no timer
            // pending, then restores layout and depth.
            showHeroUpgradeQuality();

            //播完动画,复原所有装备
            CancelTimer(timeId_tx);
            timeId_tx = -1;

            StopTx_HeroUp();
        }

        /// <summary>
        /// End播放,恢复相应显示
        /// </summary>
        public void StopTx_HeroUp()
        {
            // Public, so the effect can also be ended outside the timer chain. It restores side
            // transforms and the 3D texture depth.
            resetEquip();

            resetTexture3DDepth();
        }

        /// <summary>
        /// The panel is shown with IsModel and IsCloseAuto set. The UI is unblocked first so the
        /// new panel can take input.
        /// </summary>
        private void showHeroUpgradeQuality()
        {
            Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg arg = new Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg();

            arg.IsModel = true;
            arg.IsCloseAuto = true;

            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIDisable(false, false));

            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIShow(LJUIGlobal.IdUIHeroUpgradeQuality, arg));

        }

        /// <summary>
        /// Shown with the same IsModel and IsCloseAuto settings as the quality panel. The UI is
        /// unblocked by the caller, not here.
        /// </summary>
        private void showHeroStarUpPanel()
        {
            Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg arg = new Cymevel.Mercenary2.Message.LJMsgUIShow.MsgArg();

            arg.IsModel = true;
            arg.IsCloseAuto = true;

            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIShow(LJUIGlobal.IdUIHeroUpgradeStar, arg));
        }

        /// <summary>
        /// Returns each found side to the position initTx recorded, with identity rotation and unit
        /// scale, and resets its alpha. TweenAlphaResetToBeginning runs once for every side found.
        /// </summary>
        private void resetEquip()
        {
            UnityEngine.Transform tf = null;
            int realPos = 0;
            for (int i = 0; i < 6; ++i)
            {
                realPos = i + 1;
                tf = FindChild_Quick("LJUIImageSide" + realPos, cachedTransform, false);
                if (tf != null)
                {
                    tf.localPosition = oldPositions[i];
                    tf.localRotation = UnityEngine.Quaternion.identity;
                    tf.localScale = UnityEngine.Vector3.one;
                    TweenAlphaResetToBeginning();
                    resetAlpha(tf);
                }
            }
        } 
        #endregion

        /// <summary>
        /// The body is empty, so calling this changes nothing.
        /// </summary>
        private void reset3dTextureDepth()
        {

        }
    }
}
