/*
 * Reports game analytics events through KontagentBinding on behalf of one player, using a lazily
 * created singleton that holds session state. Init parses the character id, loads the saved list
 * of tutorial steps, opens the session and asks the data system for the mission and expedition
 * configs, which arrive later in OnDataQuery. Each reporting method builds a string dictionary
 * (st1, st2, st3, v, l) and hands it to CustomEvent, and nothing is sent until StartSession has
 * set init. A conversion token that arrives before the session starts is held and replayed when
 * the session opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;

public class UpsightSDK {

    /// <summary>
    /// Key fields are public and static so they can be set before a session starts, and
    /// StartSession passes APIKEYFORANDROIDPRO to startSession.
    /// </summary>
    public static string APIKEYFORIOSQA = "YOUR_UPSIGHT_IOS_QA_API_KEY";
    public static string APIKEYFORANDROIDQA = "YOUR_UPSIGHT_ANDROID_QA_API_KEY";
    public static string APIKEYFORIOSPRO = "YOUR_UPSIGHT_IOS_PRO_API_KEY";
    public static string APIKEYFORANDROIDPRO = "YOUR_UPSIGHT_ANDROID_PRO_API_KEY";
    /// <summary>
    /// Passed to startSession, so it must be assigned before Init or a resumed session to be
    /// included.
    /// </summary>
    public static string FBAppId;

    private static UpsightSDK instatnce;
    /// <summary>
    /// Created on first access with no arguments, and the same object serves every later caller.
    /// </summary>
    public static UpsightSDK Instance 
    {
        get 
        {
            if(instatnce == null)
            {
                instatnce = new UpsightSDK();
            }
            return instatnce;
        }
    }

    /// <summary>
    /// Both configs stay null until OnDataQuery receives them, and OnMissionComplete skips non-PvP
    /// reporting until both are set.
    /// </summary>
    private LJDtMissionCfg missionCfg;
    private LJDtExpeditionMissionCfg expeditionMissionCfg;

    /// <summary>
    /// Set by callers and sent as the "l" value of most events, so a stale value is reported until
    /// the caller updates it.
    /// </summary>
    public int playerLevel = 0;

    private int UserId = 0;

    private bool init = false;

    /// <summary>
    /// Names the second gold event in GoldChange; while empty, GoldChange sends nothing, and
    /// nothing here resets it after use.
    /// </summary>
    public string lastGoldChangeType = string.Empty;

    public string lastDiaChangeType = string.Empty;

    private string CharId;

    /// <summary>
    /// Tutorial steps already reported, kept in memory and, as a comma-joined string, in
    /// PlayerPrefs under UpsightGuidListKey, so each step is reported at most once across restarts.
    /// </summary>
    private List<int> guidList = new List<int>();
    private static string UpsightGuidListKey = "UpsightGuidListKey";
    private string strGuidList = string.Empty;

    /// <summary>
    /// Holds a conversion token that arrived before init was set, so StartSession can send it
    /// later.
    /// </summary>
    private string strAppsFlyerConversion = string.Empty;

    /// <summary>
    /// The character id must be numeric: int.Parse throws on other text, and that exception is
    /// wrapped in a new Exception that keeps it as the inner exception.
    /// </summary>
    public void Init(string charId)
    {
        CharId = charId;
        try {
            UserId = int.Parse(CharId);
        } catch (System.Exception ex) {
            if (ex.InnerException != null) {
                throw new System.Exception(ex.InnerException.Message, ex.InnerException);
            } else {
                throw new System.Exception("Error ", ex);
            }
        }

        // Loads the reported steps before StartSession sets init, so GuidPush, which only works
        // after init, always checks against the saved list.
        GetGuidList();

        StartSession();

        // Both queries answer through OnDataQuery, which tells the two configs apart by runtime
        // type, so their arrival order does not matter.
        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgExpedition, new DataQueryHandler(OnDataQuery),
                new LJDtQueryParam[] {
                new LJData.QPAll(),
            }));

        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, new DataQueryHandler(OnDataQuery),
                new LJDtQueryParam[] {
                new LJData.QPAll(),
            }));
    }

    /// <summary>
    /// An empty or missing PlayerPrefs value leaves guidList as the empty list it was created with.
    /// </summary>
    private void GetGuidList()
    {
        strGuidList = PlayerPrefs.GetString(UpsightGuidListKey);
        if(!string.IsNullOrEmpty(strGuidList))
        {
            guidList = LJStringConverter.StringToList<int>(strGuidList);
        }
    }

    private void OnDataQuery(LJData data)
    {
        if (data is LJDtMissionCfg) {
            missionCfg = data as LJDtMissionCfg;
        }else if(data is LJDtExpeditionMissionCfg)
        {
            expeditionMissionCfg = data as LJDtExpeditionMissionCfg;
        }
    }

    /// <summary>
    /// Also runs on resume from pause, so each resume restarts the session and sends device
    /// information again.
    /// </summary>
    void StartSession()
    {
        KontagentBinding.startSession(APIKEYFORANDROIDPRO, false, null, true, null, null, null, FBAppId, true);
        // init is set before the pending conversion is replayed, because SendAppsFlyerConversion
        // would otherwise store the token again instead of sending it.
        init = true;
        KontagentBinding.sendDeviceInformation(null);

        if(!string.IsNullOrEmpty(strAppsFlyerConversion))
        {
            SendAppsFlyerConversion(strAppsFlyerConversion);
            // Clearing the token means a later resume does not send the same conversion a second
            // time.
            strAppsFlyerConversion = null;
        }
    }

    /// <summary>
    /// Clears init, so every reporting method goes silent until StartSession runs again.
    /// </summary>
    public void StopSession()
    {
        if (init)
        {
            KontagentBinding.stopSession();
        }
        init = false;
    }

    /// <summary>
    /// Pausing stops the session but leaves init true, so resuming restarts it; the method does
    /// nothing if no session was ever started.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (init)
        {
            if (pause)
            {
                KontagentBinding.stopSession();
            }
            else
            {
             StartSession();
            }
        }
    }

    /// <summary>
    /// The cast truncates toward zero for the revenue call, so 199.9 becomes 199, while the "v"
    /// field carries the full float text.
    /// </summary>
    public void RevenueTracking(string productId, float cents)
    {
        if (init)
        {
            KontagentBinding.revenueTracking((int)cents, null);
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "purchase");
            evtDict.Add("st2", productId);
            evtDict.Add("v", cents.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent("PurchaseComplete", evtDict);
        }

    }

    /// <summary>
    /// The event name packs the hero level padded to three digits: level 7 gives "-level_up-lv007".
    /// The team level, not playerLevel, goes in "l".
    /// </summary>
    public void HeroLevelUp(int heroId, int heroLevel, int teamLevel)
    {
        if (init)
        {
            LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
            if (heroTab != null)
            {
                string name = LJUIUtils.Instance.GetString(heroTab.Name);
                Dictionary<string, string> evtDict = new Dictionary<string, string>();
                evtDict.Add("st1", "hero");
                evtDict.Add("st2", name);
                evtDict.Add("l", teamLevel.ToString());
                string strLevel = heroLevel.ToString("D3");
                string evtName = string.Format("-level_up-lv{0}", strLevel);
                CustomEvent(evtName, evtDict);
                // Clearing after CustomEvent leaves the dictionary empty; the same pattern follows
                // every event in this class.
                evtDict.Clear();
            }
            else
            {
                Debug.Log("heroTab is Null!!!!!!!!!!!!!!!!!!!!!!");
            }
        }
    }

    /// <summary>
    /// Builds the same event name as HeroLevelUp but with st1 "spell" and the skill's localized
    /// name; a missing skill config or no session only writes a log line.
    /// </summary>
    public void SkillLevelUp(int skillCfgId, int skillLevel, int teamLevel)
    {
        if (init)
        {
            LJDtSkillTab skillTab = LJUIUtils.Instance.GetHeroSkillTab(skillCfgId);
            if (skillTab != null)
            {
                string name = LJUIUtils.Instance.GetString(skillTab.Name);
                Dictionary<string, string> evtDict = new Dictionary<string, string>();

                evtDict.Add("st1", "spell");
                evtDict.Add("st2", name);
                evtDict.Add("l", teamLevel.ToString());
                string strLevel = skillLevel.ToString("D3");
                string evtName = string.Format("-level_up-lv{0}", strLevel);
                CustomEvent(evtName, evtDict);
                evtDict.Clear();
            }
            else
            {
                Debug.Log("skillTab is Null!!!!!!!!!!!!!!!!!!!!!!");
            }
        }
        else
        {
            Debug.Log("NotInit!!!!!!!!!!!!!!!!!!");
        }
    }

    /// <summary>
    /// The event name is the quality text with a leading dash, so quality "epic" gives "-epic".
    /// </summary>
    public void HeroPromotion(int heroID, string quality, int teamLevel)
    {
        if (init)
        {
            LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroID);
            if (heroTab != null)
            {
                Dictionary<string, string> evtDict = new Dictionary<string, string>();
                evtDict.Add("st1", "rarity");
                evtDict.Add("st2", LJUIUtils.Instance.GetString(heroTab.Name));
                evtDict.Add("l", teamLevel.ToString());
                string evtName = string.Format("-{0}", quality);
                CustomEvent(evtName, evtDict);
                evtDict.Clear();
            }
            else
            {
                Debug.Log("Hero tab at Id " + heroID + " is null");
            }
        }
        else
        {
            Debug.Log("NotInit!!!!!!!!!!!!!!!!!!");
        }
    }

    /// <summary>
    /// Star count goes into the event name, so 5 gives "- 5 star"; st1 marks it as an evolution.
    /// </summary>
    public void HeroEvolution(int heroID, int star, int teamLevel)
    {
        if (init)
        {
            LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroID);
            if (heroTab != null)
            {
                Dictionary<string, string> evtDict = new Dictionary<string, string>();
                evtDict.Add("st1", "evolution stars");
                evtDict.Add("st2", LJUIUtils.Instance.GetString(heroTab.Name));
                evtDict.Add("l", teamLevel.ToString());
                string evtName = string.Format("- {0} star", star);
                CustomEvent(evtName, evtDict);
                evtDict.Clear();
            }
            else
            {
                Debug.Log("Hero tab at Id " + heroID + " is null");
            }
        }
        else
        {
            Debug.Log("NotInit!!!!!!!!!!!!!!!!!!");
        }
    }

    /// <summary>
    /// Builds the same "- N star" event name as HeroEvolution but with st1 "hero", so the two are
    /// told apart by st1.
    /// </summary>
    public void HeroSummons(int heroID, int star, int teamLevel)
    {
        if (init)
        {
            LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroID);
            if (heroTab != null)
            {
                Dictionary<string, string> evtDict = new Dictionary<string, string>();
                evtDict.Add("st1", "hero");
                evtDict.Add("st2", LJUIUtils.Instance.GetString(heroTab.Name));
                evtDict.Add("l", teamLevel.ToString());
                string evtName = string.Format("- {0} star", star);
                CustomEvent(evtName, evtDict);
                evtDict.Clear();
            }
            else
            {
                Debug.Log("Hero tab at Id " + heroID + " is null");
            }
        }
        else
        {
            Debug.Log("NotInit!!!!!!!!!!!!!!!!!!");
        }
    }

    /// <summary>
    /// Member names are sent as event names, so renaming a member changes what is reported.
    /// </summary>
    public enum CrashType
    {
        out_of_sync_battle_result,
        crash_code,
        biller_not_ready,
        billing_unavailable,
        cannot_repurchase_non_consumable,
        item_unavailable,
        signature_invalid,
        user_cancelled,
        payment_declined,
        unknown,
        bill_polling_failed,
    }

    /// <summary>
    /// The event name is the enum member's name, for example "payment_declined", and playerLevel is
    /// sent as "l".
    /// </summary>
    public void ErrorUpload(string errorMsg, CrashType type)
    {
        if (init)
        {
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "sysops");
            evtDict.Add("st2", "error");
            evtDict.Add("st3", "-client");
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent(type.ToString(), evtDict);
            evtDict.Clear();
        }
    }


    /// <summary>
    /// Duplicate steps return early, so a step is reported and saved only the first time; the saved
    /// string is written before the event is sent.
    /// </summary>
    public void GuidPush(int guidStep, bool force)
    {
        if (init)
        {
            if(guidList.Contains(guidStep))
            {
                return;
            }

            guidList.Add(guidStep);
            strGuidList += ",";
            strGuidList += guidStep.ToString();
            PlayerPrefs.SetString(UpsightGuidListKey, strGuidList);
            PlayerPrefs.Save();
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "tutorial");
            // Steps are padded to three digits: step 12 with force set gives event
            // "step_complete_012_f" and st2 "-step_012_f".
            string strStep = guidStep.ToString("D3");
            string evtName = "step complete";
            if(force)
            {
               evtDict.Add("st2", "-step_" + strStep + "_f");
               evtName = "step_complete_" + strStep +"_f";
            }
            else
            {
               evtDict.Add("st2", "-step_" + strStep);
               evtName = "step_complete_" + strStep;
            }

            evtDict.Add("l", playerLevel.ToString());
            CustomEvent(evtName, evtDict);
            evtDict.Clear();
        }
    }

    /// <summary>
    /// PvP results need no config and send one "arena" event; other fight types send two events and
    /// need both configs loaded, otherwise nothing is sent.
    /// </summary>
    public void OnMissionComplete(LJFightType type, string fightRes, int missionId, bool isDataID = false)
    {
        if (init)
        {
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            if (type == LJFightType.PvpFight)
            {
                evtDict.Add("st1", "pvp");
                evtDict.Add("st2", "overview");
                evtDict.Add("st3", "- arena");
                evtDict.Add("l", playerLevel.ToString());
                CustomEvent(fightRes, evtDict);
                evtDict.Clear();
            }
            else
            {
                if (missionCfg != null && expeditionMissionCfg != null)
                {
                    // The same missionId is looked up in both configs, and either lookup may be
                    // null when the id belongs to the other table.
                    LJDtMissionTab tab = missionCfg.GetTab(missionId) as LJDtMissionTab;
                    LJDtExpeditionMissionTab expeditiontab = expeditionMissionCfg.GetTab(missionId) as LJDtExpeditionMissionTab;

                    string st2 = string.Empty;
                    switch (type)
                    {

                        case LJFightType.PveFight:
                            if (tab != null)
                            {
                                // Mission types 1 and 2 both count as campaign; any other type
                                // leaves st2 empty rather than "- error".
                                if (tab.MissionType == 1 || tab.MissionType == 2)
                                {
                                    st2 = "- campaign";
                                }
                                else if (tab.MissionType == 3)
                                {
                                    st2 = "- elitecampaign";
                                }
                                else if (tab.MissionType == 4)
                                {
                                    st2 = "- trials";
                                }
                            }
                            else
                            {
                                st2 = "- error";
                            }
                            break;
                        case LJFightType.ExpeditionFight:
                            st2 = "- expedition";
                            break;
                        case LJFightType.MazeFight:
                            st2 = "- dungeon";
                            break;
                        default:
                            st2 = "- error";
                            break;
                    }

                    evtDict.Add("st1", "pve");
                    evtDict.Add("st2", st2);
                    if(tab != null)
                    {
                        evtDict.Add("st3", tab.DataID.ToString());
                    }
                    else
                    {
                        // With no mission tab, "255" stands in for the data id in st3.
                        evtDict.Add("st3", "255");
                    }

                    evtDict.Add("l", playerLevel.ToString());
                    CustomEvent(fightRes, evtDict);
                    evtDict.Clear();

                    // The "l" of the second event carries a data id, not the player level: the
                    // given id when isDataID is set, otherwise the mission tab's DataID or the
                    // expedition tab's Key.
                    int dataId = 0;
                    if(isDataID)
                    {
                        dataId = missionId;
                    }
                    else
                    {
                        if(tab != null)
                        {
                            dataId = tab.DataID;
                        }
                        else if(expeditiontab != null)
                        {
                            dataId = expeditiontab.Key;
                        }

                        // Only looked-up ids are clamped to 1..255, so DataID 300 becomes 255 and
                        // 0 becomes 1, while an id passed with isDataID is sent as is.
                        if (dataId < 1)
                        {
                            dataId = 1;
                        }

                        if (dataId > 255)
                        {
                            dataId = 255;
                        }
                    }

                    // Reuses the st2 category from the first event as st3, under an "overview"
                    // st2.
                    evtDict.Add("st1", "pve");
                    evtDict.Add("st2", "overview");
                    evtDict.Add("st3", st2);
                    evtDict.Add("l", dataId.ToString());
                    CustomEvent(fightRes, evtDict);
                    evtDict.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Sends five events with the same name, one per currency, each sharing st3 built from the
    /// padded team level, such as "- player_level_012".
    /// </summary>
    public void PlayerLevelUp(int teamLevel, int goldNum, int diamondNum, int raidTickets, int expeditionCoins, int arenaCoins)
    {
        if (init)
        {
            string playerLevelStr = string.Format("- player_level_{0}", teamLevel.ToString("D3"));
            string evtName = "- player_balance";
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- gold");
            evtDict.Add("st3", playerLevelStr);
            evtDict.Add("v", goldNum.ToString());
            evtDict.Add("l", teamLevel.ToString());
            CustomEvent(evtName, evtDict);
            // Dictionary.Add throws on a repeated key, so each Clear must come before the next set
            // of Adds.
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- diamond");
            evtDict.Add("st3", playerLevelStr);
            evtDict.Add("v", diamondNum.ToString());
            evtDict.Add("l", teamLevel.ToString());
            CustomEvent(evtName, evtDict);
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- raid tickets");
            evtDict.Add("st3", playerLevelStr);
            evtDict.Add("v", raidTickets.ToString());
            evtDict.Add("l", teamLevel.ToString());
            CustomEvent(evtName, evtDict);
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- expedition coins");
            evtDict.Add("st3", playerLevelStr);
            evtDict.Add("v", expeditionCoins.ToString());
            evtDict.Add("l", teamLevel.ToString());
            CustomEvent(evtName, evtDict);
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- arena coins");
            evtDict.Add("st3", playerLevelStr);
            evtDict.Add("v", arenaCoins.ToString());
            evtDict.Add("l", teamLevel.ToString());
            CustomEvent(evtName, evtDict);
            evtDict.Clear();
        }
    }

    /// <summary>
    /// A zero change or an unset lastGoldChangeType sends nothing; otherwise the sign picks earn or
    /// spend and the change is sent twice, once under "- starting_balance" and once under
    /// lastGoldChangeType.
    /// </summary>
    public void GoldChange(int changedGoldNum)
    {
        if (init)
        {
            if (string.IsNullOrEmpty(lastGoldChangeType))
                return;

            string goldType = string.Empty;
            if (changedGoldNum == 0)
                return;
            else if (changedGoldNum > 0)
                goldType = "- earn";
            else
                goldType = "- spend";
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- gold");
            evtDict.Add("st3", goldType);
            evtDict.Add("v", changedGoldNum.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent("- starting_balance", evtDict);
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- gold");
            evtDict.Add("st3", goldType);
            evtDict.Add("v", changedGoldNum.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent(lastGoldChangeType, evtDict);
            evtDict.Clear();
        }

    }

    /// <summary>
    /// Works like GoldChange but for diamonds, keyed on lastDiaChangeType.
    /// </summary>
    public void DiamondChange(int changedDiaNum)
    {
        if (init)
        {
            if (string.IsNullOrEmpty(lastDiaChangeType))
                return;

            string diaType = string.Empty;
            if (changedDiaNum == 0)
                return;
            else if (changedDiaNum > 0)
                diaType = "- earn";
            else
                diaType = "- spend";
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- diamond");
            evtDict.Add("st3", diaType);
            evtDict.Add("v", changedDiaNum.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent("- starting_balance", evtDict);
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", "- diamond");
            evtDict.Add("st3", diaType);
            evtDict.Add("v", changedDiaNum.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent(lastDiaChangeType, evtDict);
            evtDict.Clear();
        }
    }

    /// <summary>
    /// coinType "arena" gives st2 "arena coins"; a gain names the second event "arena" and a loss
    /// names it "arena shop", while zero sends nothing.
    /// </summary>
    public void SpecialCurrency(int changedCoinsNum, string coinType)
    {
        if (init)
        {
            string specialCoinType = string.Empty;
            string specialCoinData = coinType + " coins";
            string eventName = string.Empty;
            if (changedCoinsNum == 0)
                return;
            else if (changedCoinsNum > 0)
            {
                specialCoinType = "- earn";
                eventName = coinType;
            }
            else
            {
                specialCoinType = "- spend";
                eventName = coinType + " shop";
            }

            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "economy");
            evtDict.Add("st2", specialCoinData);
            evtDict.Add("st3", specialCoinType);
            evtDict.Add("v", changedCoinsNum.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent("- starting_balance", evtDict);
            evtDict.Clear();

            evtDict.Add("st1", "economy");
            evtDict.Add("st2", specialCoinData);
            evtDict.Add("st3", specialCoinType);
            evtDict.Add("v", changedCoinsNum.ToString());
            evtDict.Add("l", playerLevel.ToString());
            CustomEvent(eventName, evtDict);
            evtDict.Clear();
        }
    }

    /// <summary>
    /// Before the session starts, only the most recent token is kept, replacing any earlier one.
    /// </summary>
    public void SendAppsFlyerConversion(string token)
    {
        if (init)
        {
            // The token is parsed as JSON; text that does not decode to an object is dropped.
            Hashtable Hashs = MiniJSON.jsonDecode(token) as Hashtable;
            if (Hashs == null)
            {
                return;
            }

            var status = Hashs["af_status"] as string;
            // Only "Non-organic" results with both a media source and a campaign are reported;
            // every other status is ignored.
            if (status == "Non-organic")
            {
                string mediaSource = Hashs["media_source"] as string;
                string campaign = Hashs["campaign"] as string;
                if (!string.IsNullOrEmpty(mediaSource) && !string.IsNullOrEmpty(campaign))
                {
                    var data = new Dictionary<string, string>();
                    data.Add("st1", mediaSource);
                    data.Add("st2", campaign);
                    CustomEvent("supplemental_message", data);
                    data.Clear();
                }
            }

        }
        else
        {
            strAppsFlyerConversion = token;
        }
    }

    /// <summary>
    /// The float value is sent as text in "v" with no "l" field.
    /// </summary>
    public void DownloadSpeed(float downloadSpeed)
    {
        if(init)
        {
            string evtName = "downloadTime";
            Dictionary<string, string> evtDict = new Dictionary<string, string>();
            evtDict.Add("st1", "sysops");
            evtDict.Add("st2", "loading");
            evtDict.Add("v", downloadSpeed.ToString());
            CustomEvent(evtName, evtDict);
            evtDict.Clear();
        }
    }

    /// <summary>
    /// Every event in this class passes through here, and init is checked again, so a direct call
    /// before StartSession sends nothing.
    /// </summary>
    public void CustomEvent(string eventName, Dictionary<string,string> paramEvt)
    {
        if (init)
        {
            KontagentBinding.customEvent(eventName, paramEvt);
        }
    }
}
