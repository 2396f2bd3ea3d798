/*
 * Shows one of two help images, chosen by LJUIDataHero.Instance.Help: the HeroList value hides the
 * summary image, and any other value hides the single-hero image. If either child is missing,
 * neither image is hidden.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    public class LJUIPanelHelp: LJUIPanel{
		Transform SumHero;//武将汇总界面；
		Transform Hero;//武将界面；

		public LJUIPanelHelp(int id):base(id){

		}

		public override void IntialValues()
		{
			//step1:获取图片
            SumHero = FindChild_Quick("LJUIActivitySumHero", cachedTransform, false);
			Hero = FindChild_Quick("LJUIActivitySum", cachedTransform, false);

			if(SumHero!= null && Hero!=null){
				if(LJUIDataHero.Instance.Help == HelpType.HeroList){
					SumHero.gameObject.SetActive(false);
				}else{
					Hero.gameObject.SetActive(false);
				}
			}

		}

		public override void Destroy ()
		{
            //step1 释放窗口上的部件
            Hero = null;
            SumHero = null;


            //最后释放窗口自身
            base.Destroy();
		}
    }
}
