/*
 * Masks banned words in player text with a word list loaded from a config table. The singleton,
 * rebuilt once disposed, asks the data layer for the table when it is built. The reply callback
 * copies each tab's World into a list and stores it. ReplaceBadWord reads that list through
 * GetWords and overwrites every match with asterisks of equal length.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Masks the banned words of the replace-word table (config 46) in player text.
    /// </summary>
    public class LJUIDataChatWorldsReplace : LJUIData
    {
        /// <summary>
        /// Stays null until the table's reply arrives and is stored.
        /// </summary>
        private List<string> words = null;

        private static LJUIDataChatWorldsReplace handler = null;

        private LJUIDataChatWorldsReplace()
        {
            GetWords();
        }

        public static LJUIDataChatWorldsReplace Instance
        {
            get
            {
                // A fresh instance starts with words null, so it queries the table again.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataChatWorldsReplace();
                }
                return handler;
            }
        }

        /// <summary>
        /// The text with each banned word replaced by as many '*'; isIllegal tells whether any
        /// was found.
        /// </summary>
        public string ReplaceBadWord(string text, out bool isIllegal)
        {
            isIllegal = false;
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            foreach (string word in GetWords())
            {
                // Empty entries are skipped because String.Replace throws on an empty oldValue.
                // Contains and Replace are ordinal and case-sensitive.
                if (!string.IsNullOrEmpty(word) && text.Contains(word))
                {
                    isIllegal = true;
                    // Words apply in list order, and masked text can no longer match a later word.
                    // Example: "abcab" with "ab" gives "**c**" and isIllegal true.
                    text = text.Replace(word, new string('*', word.Length));
                }
            }
            return text;
        }

        private List<string> GetWords()
        {
            if (words == null)
            {
                List<string> list = new List<string>();
                // While words is null, each call sends another query.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgReplaceWorld, data =>
                {
                    LJDtConfig cfg = data as LJDtConfig;
                    // If the reply is not a config, words stays null and the next call asks again.
                    if (cfg == null)
                    {
                        return;
                    }
                    foreach (int key in cfg.GetTabKeys())
                    {
                        LJDtReplaceWorldTab tab = cfg.GetTab(key) as LJDtReplaceWorldTab;
                        if (tab != null)
                        {
                            list.Add(tab.World);
                        }
                    }
                    words = list;
                }, new LJData.QPAll()));
                // Until the table answers, nothing is masked.
                return list;
            }
            return words;
        }
    }
}
