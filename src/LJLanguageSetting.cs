/*
 * Keeps the player's language as a byte-sized index in LJPlayerSetting under one key, with -1
 * meaning nothing is saved yet, and turns that index into loaded fonts. LoadLanguageRes copies a
 * language-to-resource-ID map from the master table once, then loads each resource ID of the
 * current language into either a dynamic-font table or a bitmap-font table, which the GetFontLib
 * lookups read. SetLanguage saves a new index, sends it to the data layer, raises OnLanguageChange
 * and updates the push and Helpshift locales; it does not reload fonts itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Entity.UI;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Manager;

public class LJLanguageSetting
{
    /// <summary>
    /// SaveLanuageSetting writes under this key and GetLanguage reads it, so a different string
    /// here would no longer find values already saved under this one.
    /// </summary>
    const string LanuageKey = "LanuageKey";
	private LJLanguageSetting() 
	{ 

	}
	private static LJLanguageSetting handler = null;
	/// <summary>
	/// The instance is created on first access; the private constructor keeps this the only way to
	/// get one.
	/// </summary>
	public static LJLanguageSetting Instance
	{
		get{
			if (handler == null)
			{
				handler = new LJLanguageSetting();
			}
			return handler;
		}
	}

    public delegate void LanguageChangeListener();
    /// <summary>
    /// SetLanguage raises this only when the index really changed, after the new value is saved, so
    /// a subscriber that calls GetLanguage sees the new index.
    /// </summary>
    public LanguageChangeListener OnLanguageChange;
		
	/// <summary>
	/// Maps a language index to the font resource IDs for that language, copied from the master
	/// table's MultiLanguageID; LoadLanguageRes indexes it by the saved language.
	/// </summary>
	private Dictionary<int, List<int>> lanRes = new Dictionary<int, List<int>>();
	/// <summary>
	/// Holds the entities of the current language whose load produced a Font; GetFontLibById and
	/// GetFontLibByName read it.
	/// </summary>
	private Dictionary<int, LJEntityUIFont> curFontLib = new Dictionary<int, LJEntityUIFont>();
    /// <summary>
    /// Holds the entities that loaded no Font but did produce a GameObject; only GetBmpFontLibById
    /// reads it.
    /// </summary>
    private Dictionary<int, LJEntityUIFont> dicFontLib = new Dictionary<int, LJEntityUIFont>();
    /// <summary>
    /// IsArabicLang compares the saved index with this public field, so changing it changes which
    /// saved index counts as Arabic.
    /// </summary>
    public int nALangArabicIndex = 13;
    public bool IsArabicLang()
    {
      
        if (GetLanguage() == nALangArabicIndex)
        {

            return true;
        }
        return false;
      
    }
    public string SetArabicLang(string strText)
    {
       
        return strText;
    }
    public void SetLanguage(int type)
    {

        // The saved value is read before anything is written, and the whole body runs only on a
        // real change, so picking the current language sends nothing and raises no event.
        int oldType = LJLanguageSetting.Instance.GetLanguage();
        if (oldType != type)
        {
            // Saving comes before the event so listeners reading GetLanguage get the new index.
            SaveLanuageSetting(type);
            LJDtPlayer.OPChangeLanguage cmd = new LJDtPlayer.OPChangeLanguage();
            cmd.Language = type;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new LJMsgDtOperation((ushort)LJDataGlobal.IdDtPlayerMe, cmd));
            if (OnLanguageChange != null)
            {
                OnLanguageChange();
            }
            LJRemotePushManager.Instance.ChangePushLanaguage();
            //go to helpshift
            LJDtGameMasterTab tab = LJUIUtils.Instance.GetGameMasterTab();
            // Each LanguageLocale entry is split on '|' and only a two-part entry is used, its
            // second part going to Helpshift (A|B gives B); other shapes, or a type past the list,
            // leave Helpshift unchanged.
            if (tab != null && tab.LanguageLocale != null && tab.LanguageLocale.Count > type)
            {
                string localeString = tab.LanguageLocale[type];
                string[] arry = localeString.Split('|');
                if (arry.Length == 2)
                {
                    string lanKey = arry[1];
                    LJHelpshift.Instance.SetLanguage(lanKey);

                }
            }
        }
    }

	public void SaveLanuageSetting(int type)
	{
		int curLanIndex = GetLanguage ();
		if (curLanIndex != type) {
                // Casting to byte keeps only the low 8 bits, so 256 is stored as "0"; GetLanguage
                // parses the text back with byte.Parse.
                LJPlayerSetting.Instance.SaveField(LanuageKey, ((byte)type).ToString(), false);
		}
	}
	
    public int GetLanguage()
    {
        // -1 means no language is saved; a stored value always comes back in 0..255 because it is
        // parsed as a byte.
        int nIndex = -1;
        if (LJPlayerSetting.Instance.HasFields(LanuageKey, false))
        {
            nIndex = byte.Parse(LJPlayerSetting.Instance.GetField<string>(LanuageKey, false));
        }
        return nIndex;
    }
	
	public void LoadLanguageRes()
	{
		// First run: no language is saved yet, so the system language's index (Chinese 0, English 1,
		// as LJStarter maps it) is saved, and the first login sends it to the server.
		if (GetLanguage() == -1)
		{
			SaveLanuageSetting(Application.systemLanguage == SystemLanguage.Chinese ? 0 : 1);
			LJGlobal.IsInitLanguageSetting = true;
		}
		// The language-to-resource map is filled once from the master table; while that table is
		// not loaded yet (a fresh LJUIUtils after relogin) the map stays empty for a later call.
		if (lanRes.Count == 0)
		{
            LJDtGameMasterTab datas = LJUIUtils.Instance.GetGameMasterTab();
			if (datas != null && datas.MultiLanguageID != null)
			foreach (var item in datas.MultiLanguageID) {
				lanRes.Add (item.Key, item.Value);		
			}
		}
		if (lanRes.Count != 0) 
		{
            // Both tables are cleared and rebuilt whenever the map is filled, so a later call
            // replaces the fonts with those of the language saved by then.
            curFontLib.Clear();
            dicFontLib.Clear();
			int index = GetLanguage ();
			// A missing (-1) or out-of-range index falls back to language 0; for example, with 3
			// entries, a saved 5 loads entry 0.
			if (index < 0 || index >= lanRes.Count)
			{
				index = 0;
			}

			List<int> listResIds = lanRes [index];
			for (int i = 0; i < listResIds.Count; i++) {
				LJEntityUIFont font = new LJEntityUIFont();
				// The result is checked straight after Load, so a resource is kept only if font or
				// GameObj is already set when Load returns; one with neither is dropped. An ID
				// listed twice makes Dictionary.Add throw.
				font.Load(listResIds[i], OnResLoaded, false);
				if (font.font != null)
				{
					curFontLib.Add(listResIds [i], font);
				}
                else if (font.GameObj != null)
                {
                    dicFontLib.Add(listResIds[i], font);
                }
			}
		}
	}

    public string GetCurLanuageKeyWord()
    {
        int index = GetLanguage();
        LJDtGameMasterTab datas = LJUIUtils.Instance.GetGameMasterTab();
        // With no saved language (-1) or an index past ShowLanguageName, the result is an empty
        // string.
        if (datas != null && index >= 0 && datas.ShowLanguageName.Count > index)
        {
            string strLanguageKeyWord = datas.ShowLanguageName[index];
            return strLanguageKeyWord;
        }
        return string.Empty;
    }

    public string GetLanguageKeyWordByIndex(int index)
    {
        LJDtGameMasterTab datas = LJUIUtils.Instance.GetGameMasterTab();
        // Gives the display-name key at the given index, or an empty string when the table is
        // missing or the index is past the list.
        if (datas != null && datas.ShowLanguageName.Count > index)
        {
            string strLanguageKeyWord = datas.ShowLanguageName[index];
            return strLanguageKeyWord;
        }
        return string.Empty;
    }

	private void OnResLoaded()
	{
	}

    public Font GetFontLibById(int resId)
    {
        // The master table answers after the UI starts, so the fonts load on the first ask after it.
        if (lanRes.Count == 0)
        {
            LoadLanguageRes();
        }
        LJEntityUIFont font = null;
        Font fontTmp = null;
        // Bitmap-font resources live only in dicFontLib, so asking for one here returns null.
        if (curFontLib.TryGetValue(resId, out font))
        {
            fontTmp = font.font;
        }
        return fontTmp;
    }

    public GameObject GetBmpFontLibById(int resId)
    {
        // Unlike GetFontLibById, this does not fill the map on demand, so it returns null until
        // LoadLanguageRes has built the tables.
        LJEntityUIFont font = null;
        GameObject go = null;
        if (dicFontLib.TryGetValue(resId, out font))
        {
            go = font.GameObj;
        }
        return go;
    }

    public Font GetFontLibByName(string name)
    {
        Font tmp = null;
        // This is a linear scan that asks the resource manager for the name of each loaded ID and
        // returns the first match's Font, or null; bitmap fonts are not searched.
        foreach (KeyValuePair<int, LJEntityUIFont> pair in curFontLib)
        {
            string resName = LJGame.Instance.ResMgr().GetResNameById(pair.Key);
            if (resName == name)
            {
                tmp = pair.Value.font;
                break;
            }
        }
        return tmp;
    }

}
