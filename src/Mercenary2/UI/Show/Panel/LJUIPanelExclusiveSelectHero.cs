/*
 * Panel that looks up a hero-list scroll widget when it is set up, and records a clicked list
 * item, with its numeric id, in the shared LJUIDataBag singleton.
 */
using System;
using UnityEngine;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Widget;
using Debug = Cymevel.Mercenary2.LJLog;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelExclusiveSelectHero : LJUIPanel
    {

        private LJUIBagItemList scrollist;  //滚动容器
        private LJUIButton closeBtn;


        public LJUIPanelExclusiveSelectHero(int id)
            : base(id)
        {

        }


        public override void IntialValues()
        {
            //滚动列表
            scrollist = FindWidget<LJUIBagItemList>("LJUIScrollPanelHeroList");
            // Passes a count of zero together with the name of the item template.
            scrollist.CreateItems(0, "LJUIButtonPermutetHero");
        }

        void FillData()
        {
        }

        //点击item
        void OnItemClick(System.Object obj)
        {
            // The cast throws if the clicked object is not an LJUIButton, and int.Parse throws if
            // its userData is not a plain integer, so both the object and the id are written only
            // for valid button items.
            LJUIButton item = (LJUIButton)obj;
            Cymevel.Mercenary2.UI.Data.LJUIDataBag.Instance.clickItem = obj;
            Cymevel.Mercenary2.UI.Data.LJUIDataBag.Instance.clickItemId = int.Parse(item.userData);
        }

        public override void Destroy()
        {
            scrollist = null;
            closeBtn = null;
            base.Destroy();
        }


    }
}
