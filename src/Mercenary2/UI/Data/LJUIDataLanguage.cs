/*
 * Holds the shared data for the language panel: the flag icon IDs and language count filled when
 * the panel is shown, the clicked language index, and whether the panel is choosing an alliance
 * language. Instance replaces the object with a new one once the old one is marked disposed, so
 * values do not survive a dispose.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Manager;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataLanguage : LJUIData
    {
        public Dictionary<int, List<int>> IconIds { get; set; }

        public int LanguageCount { get; set; }

        public int CurLanguageClickKey { get; set; }
		public bool SelectAllianceLanguage = false;
		/// <summary>
		/// -1 means no alliance language has been clicked.
		/// </summary>
		public int CurAllianceLanguageClickKey = -1;

        private static LJUIDataLanguage handler=null;
        public static LJUIDataLanguage Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataLanguage();
                }
                return LJUIDataLanguage.handler;
            }
        }
    }


}
