/*
 * Holds the state shared by the book screens: hero and equipment lists built once from the config
 * tables, the hero and equipment being viewed, and flags the panels set. Navigation walks
 * CurWatchHeroes when it is set and AllHeros otherwise. GetCurHeroIndex and the left and right
 * steps search that list by CurCheckHeroId and wrap at both ends. OnBookOpen and OnBookClose are
 * called from the book panels' logic on show and hide.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 图鉴ui数据
    /// </summary>
    public class LJUIDataBook : LJUIData
    {
        #region 数据结构定义

        /// <summary>
        /// 图鉴中显示的英雄数据
        /// </summary>
        public class HeroData
        {
            /// <summary>
            /// id
            /// </summary>
            public int HeroId;

            /// <summary>
            /// 图标资源id
            /// </summary>
            public int HeroIconId;

            /// <summary>
            /// 播报图资源id
            /// </summary>
            public int ConverIconId;

            /// <summary>
            /// 类型
            /// </summary>
            public int HeroType;

            /// <summary>
            /// 攻击距离
            /// </summary>
            public int HeroAttackRange;

            /// <summary>
            /// 初始星级
            /// </summary>
            public int InitStar;
        }

        /// <summary>
        /// 图鉴中显示的装备数据
        /// </summary>
        public class EquipData
        {
            /// <summary>
            /// ID
            /// </summary>
            public int EquipId;

            /// <summary>
            /// 图标资源id
            /// </summary>
            public int EquipIconId;

            /// <summary>
            /// 品质
            /// </summary>
            public int EquipQuality;
        }
        #endregion //数据结构定义
        
        #region 实体定义
        /// <summary>
        /// 单例句柄
        /// </summary>
        private static LJUIDataBook handler = null;

        /// <summary>
        /// 所有英雄（来自兵营表）
        /// </summary>
        public readonly List<HeroData> AllHeros = new List<HeroData>();

        /// <summary>
        /// 所有装备（来自装备表）
        /// </summary>
        public readonly List<EquipData> AllEquips = new List<EquipData>();
        #endregion //实体定义

        #region 数据定义
        /// <summary>
        /// 当前查看的英雄id
        /// </summary>
        public int CurCheckHeroId = 0;
        /// <summary>
        /// 当前查看的英雄品质
        /// </summary>
        public int CurCheckHeroQuality = 1;

        /// <summary>
        /// 当前查看的装备id
        /// </summary>
        public int CurCheckEquipId = 0;

        /// <summary>
        /// 图鉴是否激活
        /// </summary>
        public bool IsActive = false;

        /// <summary>
        /// 图鉴英雄是否已经初始化
        /// </summary>
        private bool _isInitHeroData = false;

        /// <summary>
        /// 图鉴英雄装备是否已经初始化
        /// </summary>
        private bool _isInitEquipData = false;

        /// <summary>
        /// 图鉴装备是否打开
        /// </summary>
        public bool BookEquipOpen = false;

        /// <summary>
        /// 当前查看的英雄集合
        /// </summary>
        public List<HeroData> CurWatchHeroes = null;

        /// <summary>
        /// 仅显示英雄描述界面
        /// </summary>
        public bool OnlyShowHeroDesc = false;
        #endregion //数据定义

        #region 事件定义
        #endregion //事件定义

        #region 方法区
        #region 构造与析构
        #endregion //构造与析构

        #region 外部方法
        /// <summary>
        /// Lazily creates the singleton and builds a fresh one once the current one reports it is
        /// disposed. After disposal the lists are empty and both init flags are clear again.
        /// </summary>
        public static LJUIDataBook Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                if (handler == null)
                {
                    handler = new LJUIDataBook();
                }

                return handler;
            }
        }

        /// <summary>
        /// 初始化英雄数据
        /// </summary>
        public void InitHeroData(LJDtHeroCfg cfgHero)
        {
            // The flag stops a second call from appending the whole table again. Heroes keep the
            // order of GetTabKeys, which fixes the positions and neighbours used by navigation.
            if (!_isInitHeroData)
            {
                _isInitHeroData = true;
                List<int> keys = cfgHero.GetTabKeys();
                for (int i = 0; i < keys.Count; i++)
                {
                    LJDtHeroTab tabHero = cfgHero.GetTab(keys[i]) as LJDtHeroTab;
                    HeroData data = new HeroData();
                    data.HeroId = tabHero.Id;
                    data.HeroIconId = tabHero.IconResId;
                    data.ConverIconId = tabHero.BookCoverResId;
                    data.HeroType = tabHero.Profession;
                    data.HeroAttackRange = tabHero.AttackRange;
                    data.InitStar = tabHero.InitStar;
                    AllHeros.Add(data);
                }
            }
        }

        /// <summary>
        /// 获取当前查看英雄的位置（从1开始）和总数
        /// </summary>
        public void GetCurHeroIndex(out int pos, out int total)
        {
            pos = 0;
            total = 0;
            // Both outputs stay 0 when the list is empty or the current id is not in it. Example:
            // ids [5, 8, 9] with current 8 give pos 2, total 3.
            List<HeroData> heroes = CurWatchHeroes == null ? AllHeros : CurWatchHeroes;

            if (heroes.Count == 0)
            {
                return;
            }

            for (int i = 0; i < heroes.Count; i++)
            {
                if (CurCheckHeroId == heroes[i].HeroId)
                {
                    pos = i + 1;
                    total = heroes.Count;
                    break;
                }
            }
        }

        /// <summary>
        /// 近战左右切换英雄
        /// </summary>
        public void CheckLeftSideHero()
        {
            List<HeroData> heroes = CurWatchHeroes == null? AllHeros : CurWatchHeroes;

            if (heroes.Count == 0)
            {
                return;
            }

            // Steps to the previous hero, wrapping from first to last. With ids [5, 8, 9], current
            // 5 gives index -1, corrected to 2, so 9 is chosen. If the current id is absent, index
            // stays 0 and the first hero is picked.
            int index = 0;
            for (int i = 0; i < heroes.Count; i++)
            {
                if (CurCheckHeroId == heroes[i].HeroId)
                {
                    index = i - 1;
                    if (index < 0)
                    {
                        index = heroes.Count - 1;
                    }
                    break;
                }
            }

            // After the loop, index is either the found neighbour or 0, so the read is in range
            // for any non-empty list.
            CurCheckHeroId = heroes[index].HeroId;
            // Quality returns to 1 for each newly selected hero, as in GoToBookHero.
            CurCheckHeroQuality = 1;
        }

        /// <summary>
        /// 先战左切换英雄
        /// </summary>
        public void CheckRightSideHero()
        {
            List<HeroData> heroes = CurWatchHeroes == null ? AllHeros : CurWatchHeroes;

            if (heroes.Count == 0)
            {
                return;
            }

            // Mirror of the left step: current 9 gives index 3, wrapped to 0, so 5 is chosen. An
            // absent id also lands on the first hero.
            int index = 0;
            for (int i = 0; i < heroes.Count; i++)
            {
                if (CurCheckHeroId == heroes[i].HeroId)
                {
                    index = i + 1;
                    if (index >= heroes.Count)
                    {
                        index = 0;
                    }
                    break;
                }
            }

            CurCheckHeroId = heroes[index].HeroId;
            CurCheckHeroQuality = 1;
        }

        /// <summary>
        /// 初始化装备数据
        /// </summary>
        public void InitEquipData(LJDtEquipCfg cfgEquip)
        {
            // Runs once, like InitHeroData. Exclusive equipment is left out, so AllEquips can hold
            // fewer entries than the table.
            if (!_isInitEquipData)
            {
                _isInitEquipData = true;

                List<int> keys = cfgEquip.GetTabKeys();
                for (int i = 0; i < keys.Count; i++)
                {
                    LJDtEquipTab tabEquip = cfgEquip.GetTab(keys[i]) as LJDtEquipTab;
                    if (tabEquip.IsExclusive)
                    {
                        continue;
                    }
                    EquipData data = new EquipData();
                    data.EquipId = tabEquip.Id;
                    data.EquipIconId = tabEquip.IconResId;
                    data.EquipQuality = tabEquip.Quality;
                    AllEquips.Add(data);
                }
            }
        }

        /// <summary>
        /// 近战左右切换装备
        /// </summary>
        public void CheckLeftSideEquip()
        {
            
        }

        /// <summary>
        /// 先战左切换装备
        /// </summary>
        public void CheckRightSideEquip()
        {
            
        }

        /// <summary>
        /// 打开英雄图鉴并且切换到指定英雄
        /// </summary>
        public void GoToBookHero(int heroId)
        {
            // The id is not checked against any list. An unknown one leaves GetCurHeroIndex at 0
            // of 0 until a left or right step moves to the first hero.
            CurCheckHeroId = heroId;
            CurCheckHeroQuality = 1;
            //重新打开英雄界面
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroGroup, true, false, false, null);
        }

        /// <summary>
        /// 当图鉴界面（英雄、装备）打开时
        /// </summary>
        public void OnBookOpen()
        {
            // IsActive is one flag shared by every book panel, not a count, so whichever show or
            // hide message is handled last decides it.
            IsActive = true;
            // The page turn's 3D book (LJBookMaker.Instance) is an object of the scene.
            GameObject.Find("Book")?.GetComponent<LJBookMaker>();
        }

        /// <summary>
        /// 当图鉴界面（英雄、装备）关闭时
        /// </summary>
        public void OnBookClose()
        {
            // Any book panel hiding clears it, even while another book panel stays shown.
            IsActive = false;
        }
        #endregion //外部方法

        #region 内部方法
        
        #endregion //内部方法
        #endregion //方法区
    }
}
