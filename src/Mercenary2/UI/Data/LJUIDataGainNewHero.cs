using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The hero just gained (summon, box or fragments) for the gain-new-hero screen, and the cameras it switches between.
    /// </summary>
    public class LJUIDataGainNewHero : LJUIData
    {
        public int HeroId;
        public bool IsFromBox;
        /// <summary>
        /// The hero was already owned and turned into fragments.
        /// </summary>
        public bool IsChangeToHeroFrag;
        public List<int> ChangeFragHeroIds;
        /// <summary>
        /// How many pieces an owned hero turned into.
        /// </summary>
        public int ChangeToHeroFragNum;
        public GameObject CityCamera;
        public GameObject HeroHouseCamera;
        public UICallBack OnCloseCB;

        /// <summary>
        /// The gained hero's row of the hero table, and what the screen shows of it.
        /// </summary>
        public LJDtHeroTab HeroTab
        {
            get { return LJUIUtils.Instance.GetHeroTab(HeroId); }
        }

        public int ModelId { get { return HeroTab.ModelResId; } }
        public byte Camp { get { return HeroTab.Camp; } }
        public string Name { get { return HeroTab.Name; } }
        public ProfessionTypeEnum HeroType { get { return (ProfessionTypeEnum)HeroTab.Profession; } }

        private static LJUIDataGainNewHero handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataGainNewHero Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataGainNewHero();
                }
                return handler;
            }
        }
    }
}
