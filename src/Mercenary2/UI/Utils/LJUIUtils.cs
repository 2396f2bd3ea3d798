using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// What screens and game code share for the UI: showing and hiding panels, texts from the
    /// language table, dialogs, error tips, the input overlay, and the config tables the UI reads.
    /// Config tables are asked of the data layer by Init (when the UI root loads) and kept; a
    /// getter returns null only before its table's answer (a frame after the query).
    /// </summary>
    public partial class LJUIUtils
    {
        /// <summary>
        /// UTC offset of the server, in the unit the server sends (LJDt_Login).
        /// </summary>
        public static int SERVER_TIME_ZONE = 0;

        /// <summary>
        /// Whether the opening video was played in this run of the login screen.
        /// </summary>
        public static bool isPlayedVideo = false;

        private static LJUIUtils instance = null;

        private readonly Dictionary<int, LJData> datas = new Dictionary<int, LJData>();
        private readonly HashSet<int> querying = new HashSet<int>();

        public static LJUIUtils Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJUIUtils();
                    // A relogin drops the instance: the fresh one asks for the tables again.
                    if (LJGame.Instance.inited)
                    {
                        Init();
                    }
                }
                return instance;
            }
            set { instance = value; }
        }

        /// <summary>
        /// Asks for every config table the getters below serve, when the UI root loads: the
        /// data layer answers a frame later, and data objects read the getters synchronously
        /// (LJPDtHero.Prepare after login), so the tables must be cached before any screen uses them.
        /// </summary>
        public static void Init()
        {
            foreach (int dataId in new int[] { LJDataGlobal.IdDtCfgGameMaster, LJDataGlobal.IdDtCfgLanguage, LJDataGlobal.IdDtCfgLanguageEN,
                LJDataGlobal.IdDtCfgAllianceMaster, LJDataGlobal.IdDtCfgCharLevelSetting, LJDataGlobal.IdDtCfgEquipment,
                LJDataGlobal.IdDtCfgFontSetting, LJDataGlobal.IdDtCfgFunctionOpen, LJDataGlobal.IdDtCfgHero,
                LJDataGlobal.IdDtCfgHeroContacts, LJDataGlobal.IdDtCfgItem, LJDataGlobal.IdDtCfgMysticCastle,
                LJDataGlobal.IdDtCfgNumber, LJDataGlobal.IdDtCfgSkill, LJDataGlobal.IdDtCfgTaskDaily, LJDataGlobal.IdDtCfgVip, LJDataGlobal.IdDtCfgDropBag,
                LJDataGlobal.IdDtCfgHeroStarPiece, LJDataGlobal.IdDtCfgGuideTrigger })
            {
                Instance.GetData(dataId);
            }
        }

        #region panels

        public void ShowPanel(int id)
        {
            ShowPanel(id, false, false, false, null);
        }

        public void ShowPanel(int id, bool isModel)
        {
            ShowPanel(id, isModel, false, false, null);
        }

        public void ShowPanel(int id, bool isModel, bool isCloseAuto)
        {
            ShowPanel(id, isModel, isCloseAuto, false, null);
        }

        public void ShowPanel(int id, bool isModel, bool isCloseAuto, bool isShowFullBack)
        {
            ShowPanel(id, isModel, isCloseAuto, isShowFullBack, null);
        }

        public void ShowPanel(int id, bool isModel, bool isCloseAuto, bool isShowFullBack, object obj)
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = isModel;
            arg.IsCloseAuto = isCloseAuto;
            arg.IsShowFullBack = isShowFullBack;
            arg.obj = obj;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(id, arg));
        }

        public void HidePanel(int id)
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(id));
        }

        /// <summary>
        /// Blocks taps on the screens (the input overlay).
        /// </summary>
        public void DisableUI()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
        }

        public void EnableUI()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
        }

        /// <summary>
        /// The frame sprite of a fight drop (prop) slot of that quality; 0 is the empty slot.
        /// </summary>
        public string GetFightDropsCircleName(int quality)
        {
            return "UINewIconPropsCircle" + quality;
        }

        public Transform FindChild(string name, Transform parent)
        {
            return LJUIWidget.FindChildIn(parent, name);
        }

        /// <summary>
        /// Stretches a background picture over the whole screen.
        /// </summary>
        public void MakeFullBackImage(LJUIImage image)
        {
            if (image != null)
            {
                image.SetSize(new Vector2(Screen.width, Screen.height));
            }
        }

        #endregion

        #region texts, dialogs, tips

        /// <summary>
        /// The text of a language-table key, with {0}, {1}, ... filled from args; the key itself
        /// when the table has no such key.
        /// </summary>
        public string GetString(string key, params object[] args)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            LJDtCLanguageCnTab tab = GetLanTab(key);
            string text = tab != null && tab.KeyShow != null ? tab.KeyShow : key;
            if (args != null && args.Length > 0)
            {
                try
                {
                    text = string.Format(text, args);
                }
                catch (FormatException)
                {
                }
            }
            return text;
        }

        public LJDtCLanguageCnTab GetLanTab(string key)
        {
            // The text table of the chosen language: English (1) has a table of its own.
            LJDtConfig cfg = GetData(LJLanguageSetting.Instance.GetLanguage() == 1 ? LJDataGlobal.IdDtCfgLanguageEN : LJDataGlobal.IdDtCfgLanguage) as LJDtConfig;
            return cfg != null && key != null ? cfg.GetTab(key.GetHashCode()) as LJDtCLanguageCnTab : null;
        }

        /// <summary>
        /// The dialog panel: the player's choice is in LJUIDataDialog.Instance.operate when
        /// callBack runs.
        /// </summary>
        public void ShowUIDialog(string text, string okStr = null, string cancelStr = null,
            DialogStyle style = DialogStyle.OK, LJUIData.UICallBack callBack = null, bool isAutoClose = false)
        {
            LJUIDataDialog data = LJUIDataDialog.Instance;
            data.info = text ?? string.Empty;
            data.OKStr = okStr;
            data.CancelStr = cancelStr;
            data.Style = style;
            data.callBack = callBack;
            data.IsAutoClose = isAutoClose;
            ShowPanel(LJUIGlobal.IdUIDialog, true);
        }

        /// <summary>
        /// Asks the player to confirm entering a server other than the saved one.
        /// </summary>
        public void ShowUIDialogTileYesNo(LJUIData.UICallBack callBack)
        {
            ShowUIDialog(GetString("DifferentServer"), GetString("Yes"), GetString("No"), DialogStyle.OK_CLOSE, callBack);
        }

        /// <summary>
        /// A question with a yes and a no button.
        /// </summary>
        public void ShowUIDialogYesNo(string text, string yesStr, string noStr, LJUIData.UICallBack callBack)
        {
            ShowUIDialog(text, yesStr, noStr, DialogStyle.OK_CLOSE, callBack);
        }

        /// <summary>
        /// The buy dialog shared by the energy purchase and the arena.
        /// </summary>
        public void ShowUIBuyDialog()
        {
            ShowPanel(LJUIGlobal.IdBuyDialog, true);
        }

        /// <summary>
        /// An error as a tip: the text of key "E_S" + errorId, then param.
        /// </summary>
        public void ShowUIErrorInfo(int errorId, string param = "")
        {
            ShowTipInfo(GetString("E_S" + errorId) + param);
        }

        /// <summary>
        /// A short message in the tips panel.
        /// </summary>
        public void ShowTipInfo(string text)
        {
            LJUIDataTips tips = new LJUIDataTips();
            tips.Content = text;
            ShowPanel(LJUIGlobal.IdUITips, false, false, false, tips);
        }

        /// <summary>
        /// The panel that tells a function has opened.
        /// </summary>
        public void ShowFunctionTips(LJFunTypeEnum funType)
        {
            ShowPanel(LJUIGlobal.IdUIfunctionTips, true, true, false, funType);
        }

        /// <summary>
        /// Shows the activity panel the first time the city is entered on a day.
        /// </summary>
        public void CheckShowFirstTimeActivity()
        {
            const string key = "FirstTimeActivity";
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetString(key) != today)
            {
                PlayerPrefs.SetString(key, today);
                ShowPanel(LJUIGlobal.IdUIActivityPanelMain);
            }
        }

        /// <summary>
        /// Tells the guide that trigger type happened, with its parameter as text.
        /// </summary>
        public void SendMsgToGuideManager(GuideTriggerType type, string param)
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Guide, new LJMsgGuideTrigger(type, param));
        }

        /// <summary>
        /// Tells the story that trigger type happened, with its parameter.
        /// </summary>
        public void SendMsgToStoryManager(StoryTriggerType type, int param)
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Story, new LJMsgStoryTrigger(type, param));
        }

        /// <summary>
        /// A countdown as hours:minutes ("27:05"); the hours run past a day. Zero when time is
        /// up.
        /// </summary>
        public string GetCountDownTimeWithoutSeconds(TimeSpan span)
        {
            if (span.Ticks < 0)
            {
                span = TimeSpan.Zero;
            }
            return string.Format("{0:D2}:{1:D2}", (int)span.TotalHours, span.Minutes);
        }

        /// <summary>
        /// A countdown as minutes:seconds, with the hours in front ("01:05:09") when asked or
        /// when an hour or more is left. Zero when time is up.
        /// </summary>
        public string GetCountDownTime(TimeSpan span, bool showHours = false)
        {
            if (span.Ticks < 0)
            {
                span = TimeSpan.Zero;
            }
            return showHours || span.TotalHours >= 1
                ? string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds)
                : string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }

        /// <summary>
        /// The name of the quality frame sprite of an item of that quality.
        /// </summary>
        public string GetItemBIconByQuality(LJItemTypeEnum type, int quality)
        {
            return "UINewIconHeroQuality" + quality;
        }

        #endregion

        #region config tables

        /// <summary>
        /// The data with that id, asked of the data layer on first use; null until it answers.
        /// </summary>
        private LJData GetData(int dataId)
        {
            LJData data;
            if (datas.TryGetValue(dataId, out data))
            {
                return data;
            }
            if (querying.Add(dataId))
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(dataId, d =>
                {
                    datas[dataId] = d;
                    querying.Remove(dataId);
                }, new LJData.QPAll()));
            }
            datas.TryGetValue(dataId, out data);
            return data;
        }

        private T GetTab<T>(int dataId, int key) where T : LJDtConfigTab
        {
            LJDtConfig cfg = GetData(dataId) as LJDtConfig;
            return cfg != null ? cfg.GetTab(key) as T : null;
        }

        /// <summary>
        /// The first row of a one-row table.
        /// </summary>
        private T GetFirstTab<T>(int dataId) where T : LJDtConfigTab
        {
            LJDtConfig cfg = GetData(dataId) as LJDtConfig;
            if (cfg == null)
            {
                return null;
            }
            List<int> keys = cfg.GetTabKeys();
            return keys != null && keys.Count > 0 ? cfg.GetTab(keys[0]) as T : null;
        }

        public LJDtGameMasterTab GetGameMasterTab()
        {
            return GetFirstTab<LJDtGameMasterTab>(LJDataGlobal.IdDtCfgGameMaster);
        }

        public LJDtAllianceMasterTab GetAllianceMasterTab()
        {
            return GetFirstTab<LJDtAllianceMasterTab>(LJDataGlobal.IdDtCfgAllianceMaster);
        }

        public LJDtPCharLevelSettingTab GetCharLevelSettingTab(ushort level)
        {
            return GetTab<LJDtPCharLevelSettingTab>(LJDataGlobal.IdDtCfgCharLevelSetting, level);
        }

        public LJDtEquipTab GetEquipTab(int id)
        {
            return GetTab<LJDtEquipTab>(LJDataGlobal.IdDtCfgEquipment, id);
        }

        public LJDtGuideTriggerCfg GetGuideTriggerCfg()
        {
            return GetData(LJDataGlobal.IdDtCfgGuideTrigger) as LJDtGuideTriggerCfg;
        }

        public LJDtGuideTriggerTab GetGuideTriggerTab(int id)
        {
            return GetTab<LJDtGuideTriggerTab>(LJDataGlobal.IdDtCfgGuideTrigger, id);
        }

        public LJDtFunctionOpenTab GetFunctionOpenCfg(int id)
        {
            return GetTab<LJDtFunctionOpenTab>(LJDataGlobal.IdDtCfgFunctionOpen, id);
        }

        public LJDtHeroCfg GetHeroCfg()
        {
            return GetData(LJDataGlobal.IdDtCfgHero) as LJDtHeroCfg;
        }

        public LJDtHeroTab GetHeroTab(int id)
        {
            return GetTab<LJDtHeroTab>(LJDataGlobal.IdDtCfgHero, id);
        }

        /// <summary>
        /// The icon of a hero (its hero-table row); 0 when the hero is unknown.
        /// </summary>
        public int GetHeroIconId(int heroId)
        {
            LJDtHeroTab tab = GetHeroTab(heroId);
            return tab != null ? tab.IconResId : 0;
        }

        public LJDtHeroContactTab GetHeroContactTab(int id)
        {
            return GetTab<LJDtHeroContactTab>(LJDataGlobal.IdDtCfgHeroContacts, id);
        }

        public LJDtSkillTab GetHeroSkillTab(int id)
        {
            return GetTab<LJDtSkillTab>(LJDataGlobal.IdDtCfgSkill, id);
        }

        public LJDtPItemTab GetItemTab(int id)
        {
            return GetTab<LJDtPItemTab>(LJDataGlobal.IdDtCfgItem, id);
        }

        /// <summary>
        /// The mazes of the maze home, one a quality (a maze is entered by its quality): of each
        /// quality the MysticCastle row of the lowest id; null until the table is there.
        /// </summary>
        public List<int> GetMazeFirstQualityId()
        {
            LJDtMysticCastleCfg cfg = GetMysticCastleCfg();
            if (cfg == null)
            {
                return null;
            }
            Dictionary<byte, LJDtMysticCastleTab> first = new Dictionary<byte, LJDtMysticCastleTab>();
            foreach (int key in cfg.GetTabKeys())
            {
                LJDtMysticCastleTab tab = cfg.GetTab(key) as LJDtMysticCastleTab;
                LJDtMysticCastleTab known;
                if (tab != null && (!first.TryGetValue(tab.Quality, out known) || tab.Id < known.Id))
                {
                    first[tab.Quality] = tab;
                }
            }
            List<int> ids = new List<int>();
            foreach (LJDtMysticCastleTab tab in first.Values)
            {
                ids.Add(tab.Id);
            }
            ids.Sort();
            return ids;
        }

        /// <summary>
        /// The frame sprite of a maze tile of that quality side.
        /// </summary>
        public string GetMazeMissionQualitySideName(int qualitySide)
        {
            return "UINewIconMazeQuality" + qualitySide;
        }

        public LJDtMysticCastleCfg GetMysticCastleCfg()
        {
            return GetData(LJDataGlobal.IdDtCfgMysticCastle) as LJDtMysticCastleCfg;
        }

        public LJDtPNumberSettingTab GetNumberSettingTab(int id)
        {
            return GetTab<LJDtPNumberSettingTab>(LJDataGlobal.IdDtCfgNumber, id);
        }

        public LJDtTaskDailyCfg GetTaskDailyCfg()
        {
            return GetData(LJDataGlobal.IdDtCfgTaskDaily) as LJDtTaskDailyCfg;
        }

        public LJDtVipTab GetVipTab(int vipLevel)
        {
            return GetTab<LJDtVipTab>(LJDataGlobal.IdDtCfgVip, vipLevel);
        }

        public LJDtVipTab GetVipTab(LJVipRankEnum vipRank)
        {
            return GetVipTab((int)vipRank);
        }

        /// <summary>
        /// What the magic enhancement of an equipment of that quality adds to one attribute
        /// (enhanceAttr per level): the number-setting row of the quality lists in EnhanceExp, per
        /// enhancement level, the experience the level needs (first value); curMagicExp fills the
        /// levels in order, and each full level adds enhanceAttr once.
        /// </summary>
        public float CalculateMagicAttrAdd(byte quality, int curMagicExp, float enhanceAttr)
        {
            LJDtPNumberSettingTab tab = GetNumberSettingTab(quality);
            if (tab == null || tab.EnhanceExp == null || curMagicExp <= 0)
            {
                return 0;
            }
            List<int> levels = new List<int>(tab.EnhanceExp.Keys);
            levels.Sort();
            float exp = curMagicExp;
            float add = 0;
            foreach (int level in levels)
            {
                List<float> values = tab.EnhanceExp[level];
                if (values == null || values.Count == 0 || exp < values[0])
                {
                    break;
                }
                exp -= values[0];
                add += enhanceAttr;
            }
            return add;
        }

        /// <summary>
        /// The font of a keyword's text: the language row's ExampleID is its font-setting row.
        /// -1 when either row is missing.
        /// </summary>
        public int GetFontIdByKeyWord(string key)
        {
            LJDtCLanguageCnTab lan = GetLanTab(key);
            LJDtCFontsSettingTab font = lan != null ? GetTab<LJDtCFontsSettingTab>(LJDataGlobal.IdDtCfgFontSetting, lan.ExampleID) : null;
            return font != null ? font.FontID : -1;
        }

        public LJDtGameInfo GetGameInfo()
        {
            return GetData(LJDataGlobal.IdDtGameInfo) as LJDtGameInfo;
        }

        #endregion
    }
}
