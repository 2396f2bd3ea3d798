/*
 * Shows a loading bar, a background image and a tip line while a level loads. IntialValues finds
 * the widgets by name, sets the panel depth and queries the current player, whose level picks the
 * tip text in OnDataQuery. SetData moves the bar, and GetData reads it back.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	//UILevelLoading
	public class LJUIPanelLevelLoading : LJUIPanel
	{
		private LJUIProgressBar loadingBar; 
		private LJUIImage backImage;
		private LJUILabel labelTipWords;

        public LJUIPanelLevelLoading(int id)
			: base(id)
		{
		}

		public override void IntialValues()
		{
			loadingBar = FindWidget<LJUIProgressBar>("LJUISliderLoading");
			backImage = FindWidget<LJUIImage>("LJUIImageBg");
			labelTipWords = FindWidget<LJUILabel>("LJUILabelLoadingTop");
			SetPanelDepth(210);

			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
						new LJDtPlayer.QPBase()));
		}

		void ScaleBackImage()
		{
			LJUIUtils.Instance.MakeFullBackImage(backImage);
		}


		/// <summary>
		/// clone可见控件的数据
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override object GetData(System.Type type)
		{
            if (type.Equals(typeof(LJUIDataLevelLoading)))
            {
                // Returns a new object holding the bar's current value; any other requested type
                // gives null.
                return new LJUIDataLevelLoading() { Progress = loadingBar.GetValue() };
            }
            return null;
		}

		/// <summary>
		/// 更新界面数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public override bool SetData(LJUIData data)
		{
			if(base.SetData(data))
			{
                // Once the base accepts the data, the method returns true even when the data is of
                // another type; a missing bar leaves the value unchanged.
                if (data is LJUIDataLevelLoading)
                {
                    LJUIDataLevelLoading datall = (LJUIDataLevelLoading)data;
                    if (loadingBar != null)
                    {
                        loadingBar.SetValue(datall.Progress);
                    }
                }
				return true;
			}
			return false;
		}

		/// <summary>
		/// 数据查询处理器
		/// </summary>
		/// <param name="data"></param>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtPlayerMe)
			{
				var me = data as LJDtPlayerMe;
				var tab = LJUIUtils.Instance.GetCharLevelSettingTab(me.Level);

				// Until the virtual battle is finished, a player at level 1 or below gets the
				// fixed ChangeWord0 tip, and the random pick is skipped.
				if (!LJPlayerSetting.Instance.FinishVirbattle && labelTipWords != null)
                {
                    if (me.Level <= 1)
                    {
                        labelTipWords.SetText(LJUIUtils.Instance.GetString("ChangeWord0"));
                        return;
                    }
				}
				
					if(tab != null)
					{
						// ChangeWord lists tip numbers separated by the pipe sign. With 2|5|7 the
						// split gives three entries, Random.Range with int bounds returns 0 to 2,
						// and the label shows the string for a key such as ChangeWord5.
						var MaxWordIndex = tab.ChangeWord.Split('|');
						if(MaxWordIndex != null)
						{
							if (labelTipWords != null)
								labelTipWords.SetText(LJUIUtils.Instance.GetString("ChangeWord" + MaxWordIndex[Random.Range(0, MaxWordIndex.Length)]));
						}
					}
				
			}
		}

		public override void Destroy()
		{
			// While scaling is not done, only delayDestroy is set, and the widget references and
			// the base teardown are left in place.
			if(!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			loadingBar = null;
			backImage = null;
            labelTipWords = null;
			base.Destroy();
		}
	}
}
