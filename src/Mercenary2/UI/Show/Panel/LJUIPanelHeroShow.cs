/*
 * Displays a hero's model and four skill buttons that play attack animations on it. SetData passes
 * hero data to UpdateSkillData, which sets the skill icons, and to UpdateBaseProperty, which shows
 * the model and starts the stand animation. Loaded models are kept per model id in modelsCache and
 * are hidden or shown again rather than reloaded. A model still loading is attached under
 * BindPoint when its load finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Character.UI;
using Cymevel.Mercenary2.Character;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelHeroShow : LJUIPanel
    {
        LJUIButton closeBtn = null;
        //hero skill
        public const string SkillBtnClickEvent = "SkillBtnClickEvent";
        /// <summary>
        /// Slots 0 to 3 match the widget names Skill1 to Skill4 and the userData index read by
        /// OnSkillBtnClick.
        /// </summary>
        LJUIButton[] skillBtns = new LJUIButton[4];
        LJUIImage[] skillIcons = new LJUIImage[4];
        //hero model
        LJUICharacter currentModelEntity = null;
        /// <summary>
        /// Each model id is loaded at most once; later requests for it only reactivate the cached
        /// character.
        /// </summary>
        Dictionary<int, LJUICharacter> modelsCache = new Dictionary<int, LJUICharacter>();

        public LJUIPanelHeroShow(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");

            for (int i = 0;i < 4; i++)
			{
                skillBtns[i] = FindWidget<LJUIButton>("LJUIButtonSkill" + (i+1));
                skillBtns[i].AddMsgHandler(OnSkillBtnClick);
                skillBtns[i].userData = i.ToString();
                skillIcons[i] = FindWidget<LJUIImage>("LJUIImageSkill" + (i+1));
                
			}
            closeBtn.AddMsgHandler(OnCloseBtnClick);
               
        }
        /// <summary>
        /// 放置模型
        /// </summary>
        /// <param name="modelId"></param>
        private void SetHeroModel(int modelId)
        {
            // Hides every cached model first, so only the requested one can end up visible.
            ClearModel();
            if (modelsCache.ContainsKey(modelId))
            {
                if (modelsCache[modelId].GameObj != null)
                {
                    NGUITools.SetActive(modelsCache[modelId].GameObj, true);
                }
                
            }
            else
            {
                // The character is added to the cache before its load finishes, so a repeat
                // request for the same id reuses the entry instead of loading again.
                LJUICharacter ui = new LJUICharacter();
                modelsCache.Add(modelId, ui);
                currentModelEntity = ui;
                ui.Load(modelId, () => OnModelLoaded(ui));
            }
     
            
        }
        /// <summary>
        /// Works on currentModelEntity: parents it under BindPoint, clears its colliders and makes
        /// it visible.
        /// </summary>
        void OnModelOk()
        {
            AddChild("BindPoint", currentModelEntity.GameObj.transform);
            UIUtils.ClearTranformCollider(currentModelEntity.GameObj.transform, false);
            NGUITools.SetActive(currentModelEntity.GameObj, true);
            
        }

        private void OnModelLoaded(LJUICharacter ui)
        {
            // Points currentModelEntity at the loaded character just for OnModelOk, then restores
            // the model that is current now.
            LJUICharacter requested = currentModelEntity;
            currentModelEntity = ui;
            OnModelOk();
            currentModelEntity = requested;
            // If a different model became current while this one loaded, the finished one is
            // attached but hidden.
            if (ui != requested)
            {
                NGUITools.SetActive(ui.GameObj, false);
            }
        }

        private void ClearModel()
        {
            foreach (KeyValuePair<int, LJUICharacter> pair in modelsCache)
            {
                NGUITools.SetActive(pair.Value.GameObj, false);
            }
        }

        /// <summary>
        /// 播放技能动作
        /// </summary>
        private void OnSkillBtnClick(object obj)
        {
            // userData 0 to 3 picks attack02 to attack05, and a queued stand plays after each; any
            // other index does nothing.
            LJUIButton btn = (LJUIButton)obj;

            int index = int.Parse(btn.userData);
            switch (index)
            {
                case 0:
                    PlayAnimation("animation", "attack02");
                    PlayeAnimationQueued("animation", "stand");
                    break;
                case 1:
                    PlayAnimation("animation", "attack03");
                    PlayeAnimationQueued("animation", "stand");
                    break;
                case 2:
                    PlayAnimation("animation", "attack04");
                    PlayeAnimationQueued("animation", "stand");
                    break;
                case 3:
                    PlayAnimation("animation", "attack05");
                    PlayeAnimationQueued("animation", "stand");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 发送关闭界面的消息
        /// </summary>
        /// <param name="obj"></param>
        private void OnCloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        public override bool SetData(LJUIData data)
        {
            // Hero fields are refreshed only when the base panel accepts the data.
            if (base.SetData(data))
            {
                if (data is LJUIDataHero)
                {
                    UpdateSkillData((LJUIDataHero)data);
                    UpdateBaseProperty((LJUIDataHero)data);
                }
                return true;
            }
            return false;
        }

        private void UpdateSkillData(LJUIDataHero heroData)
        {
            LJDtHero hero = heroData.heroInfo;

            if (hero != null)
            {
			    int index = 0;
                // None and Normal skills are skipped; the rest fill icon slots in the dictionary's
                // enumeration order.
                foreach (KeyValuePair<SkillTypeEnum, LJDtSkill> pair in hero.Skills)
			    {
                    if (pair.Key == SkillTypeEnum.None || pair.Key == SkillTypeEnum.Normal)
                    {
                        continue;
                    }
                    skillIcons[index++].SetIcon(pair.Value.Tab.IconResId);
			    }
            }
            
        }

         private void UpdateBaseProperty(LJUIDataHero heroData)
        { 
            LJDtHero hero = heroData.heroInfo;
        
            if (hero != null)
            {
                //model
                SetHeroModel(hero.Tab.ModelResId);
                // Starts the stand animation right after requesting the hero's model.
                PlayAnimation("animation", "stand");
             

            }
            
        }
        
	}
}
