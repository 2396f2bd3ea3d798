/*
 * Shows the alliance battle defeat panel. It has no setup and accepts any data, and its Destroy
 * only sets delayDestroy while the scale animation is unfinished.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    //战斗失败显示面板
    public class LJUIPanelAllianceBattleFailed : LJUIPanel
    {
        public LJUIPanelAllianceBattleFailed(int id) :base(id)
        {
        }

        public override void IntialValues()
        {
           

        }
       

        public override bool SetData(LJUIData data)
        {
            return true;
        }

        public override void Destroy()
        {

            
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            
        }
    }
}
