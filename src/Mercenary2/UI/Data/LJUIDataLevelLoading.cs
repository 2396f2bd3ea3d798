/*
 * Carries one loading progress value that LJUILogicLevelLoading builds and LJUIPanelLevelLoading
 * applies to its bar.
 */
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Data
{
	//UILevelLoading
	public class LJUIDataLevelLoading : LJUIData
	{
		public LJUIDataLevelLoading( )
		{

		}

		public float Progress{ get; set; }
	}
}
