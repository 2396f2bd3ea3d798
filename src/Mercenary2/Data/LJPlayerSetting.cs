/*
 * Persists player settings and per-character choices in Unity PlayerPrefs, through a single shared
 * LJPlayerSetting object reached via Instance. Boolean settings are stored as 1 or -1 and read
 * back as "greater than zero", so a key that was never written falls back to the default given to
 * GetInt. Per-character keys start as bare names; InitOnLogin rewrites some of them with the
 * selected server id and the character id, so those must not be read before login. Other members
 * build their keys on each call from _charId, _serverId, a team number or the login token, and the
 * generic field helpers let callers choose between scoped and global keys.
 */
using System.Collections;
using UnityEngine;


namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Every setting is a property or method that reads or writes PlayerPrefs directly, so the only
    /// state held in memory is the key strings, the server and character ids, and lastAniAliasing.
    /// </summary>
    public class LJPlayerSetting
    {
        /// <summary>
        /// Created on first access to Instance and then shared, so the ids and rewritten keys set
        /// by InitOnLogin are seen by every caller.
        /// </summary>
        private static LJPlayerSetting _handler;
        public static LJPlayerSetting Instance
        {
            get
            {
                if (_handler == null)
                {
                    _handler = new LJPlayerSetting();
                }
                return _handler;
            }
        }
        /// <summary>
        /// Stays 0 until InitOnLogin finds a server for the selected index, and keeps its previous
        /// value if that lookup returns null.
        /// </summary>
        private int _serverId;
        /// <summary>
        /// Until InitOnLogin runs, keys built with "{0}+{1}+{2}" from this and _serverId come out
        /// as "+0+" followed by the base name, e.g. "+0+_keyLastOpenMap".
        /// </summary>
        private string _charId = string.Empty;

        /// <summary>
        /// Static key names are never rewritten by InitOnLogin, so their values are shared by every
        /// account and character on the device.
        /// </summary>
        private static string _keyCaldalioLogin        = "_keyCaldalioLogin";
        private static string _keyGoogleLoginDialog = "_keyGoogleLoginDialog";
        /// <summary>
        /// The key also serves as the stored value; only whether the key exists is ever checked.
        /// </summary>
        private static string skipFlag = "FinishVirbattle";
        /// <summary>
        /// Can only be switched on: assigning false writes nothing, and once the key exists the
        /// getter keeps returning true.
        /// </summary>
        public bool FinishVirbattle
        {
            get {
                return PlayerPrefs.HasKey(skipFlag);
            }
            set {
                if(value == true)
                {
                    PlayerPrefs.SetString(skipFlag, skipFlag);
                    PlayerPrefs.Save();
                }
            }
        }

        /// <summary>
        /// Read and written only by SaveServerId; its default of -1 tells callers that no server
        /// has been saved yet.
        /// </summary>
        private static string _keyCaldalioLastServerId = "_keyCaldalioLastServerId";
        /// <summary>
        /// Rewrites the per-character keys in place by prefixing "serverId+charId+". Each call
        /// prefixes the base key name, so a second call replaces the earlier prefix, e.g.
        /// "3+c1+PveFightHero".
        /// </summary>
        public void InitOnLogin(string charId)
        {
            this._charId = charId;

            // The server id comes from the login UI's current selection rather than from a
            // parameter, so this must be called after a server has been selected there.
            int selIndex = UI.Data.LJUIDataLoginMain.Instance.selServerIndex;
            var server = UI.Data.LJUIDataLoginServer.Instance.GetServerData(selIndex);
            if(server != null)
            {
                _serverId = server.Id;
            }
            // Only the keys rewritten in this method become server- and character-scoped; all
            // other key fields, such as the third strengthen hint, silver box hint and peaked
            // notice, keep their global base names.
            _keyToggleGetStren1Hint = string.Format("{0}+{1}+{2}", _serverId, _charId, "ToggleGetStren1Hint");
            _keyToggleGetStren2Hint = string.Format("{0}+{1}+{2}", _serverId, _charId, "ToggleGetStren2Hint");
            _keyToggleGetShop1Hint  = string.Format("{0}+{1}+{2}", _serverId, _charId, "ToggleGetShop1Hint");
            _keyToggleGetShop2Hint  = string.Format("{0}+{1}+{2}", _serverId, _charId, "ToggleGetShop2Hint");
            _keyToggleSkillHint     = string.Format("{0}+{1}+{2}", _serverId, _charId, "ToggleSkillHint");
            _keyToggleStrengthHint  = string.Format("{0}+{1}+{2}", _serverId, _charId, "ToggleStrengthHint");

            // Example: with server id 3 and charId "c1" this becomes
            // "3+c1+TogglePanAnimationSkip", so each character on each server has its own skip
            // flag.
            _keyTogglePanAnimationSkip = string.Format("{0}+{1}+{2}", _serverId, _charId, "TogglePanAnimationSkip");

            _keyArenaRecordNotice = string.Format("{0}+{1}+{2}", _serverId, _charId, "ArenaRecordNotice");
            _keyArenaRecordId = string.Format("{0}+{1}+{2}", _serverId, _charId, "ArenaRecordId");

            // Fight-hero keys are base prefixes; SaveFightHeroId and GetFightHeroId append a slot
            // number from 1 to 5 to them.
            _keyPveFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "PveFightHero");
            _keyPvpFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "PvpFightHero");
            _keyActivityFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "ActivityFightHero");
            _keyExpeditionFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "ExpeditionFightHero");
            _keyMazeMainFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "MazeMainFightHero");
            _keyMazeSubFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "MazeSubFightHero");
            _keyPlunderFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "PlunderFightHero");
            _keyResourceFightHero = string.Format("{0}+{1}+{2}", _serverId, _charId, "ResourceFightHero");
        }

        public string GetCharId()
        {
            return _charId;
        }

        #region LocalStorage
        //游戏设置
        string _keyToggleVoice = "ToggleVoice";
        string _keyToggleAniAliasing = "ToggleAniAliasing";
        string _keyFirstLogin = "FirstLogin";
        string _keyToggleGetStren1Hint = "ToggleGetStren1Hint";
        string _keyToggleGetStren2Hint = "ToggleGetStren2Hint";
        string _keyToggleGetStren3Hint = "ToggleGetStren3Hint";
        string _keyToggleGetShop1Hint = "ToggleGetShop1Hint";
        string _keyToggleGetShop2Hint = "ToggleGetShop2Hint";
        string _keyToggleSkillHint = "ToggleSkillHint";
        string _keyToggleStrengthHint = "ToggleStrengthHint";
        string _keyToggleGetXDL21Hint = "ToggleGetXDL21Hint";
        string _keyToggleSilverBoxHint = "ToggleSilverBoxHint";
        //剧情动画
        string _keyTogglePanAnimationSkip = "TogglePanAnimationSkip";

        //竞技场战报通知
        string _keyArenaRecordNotice = "ArenaRecordNotice";
        string _keyArenaRecordId = "ArenaRecordId";

        //巅峰竞技场防守结果
        string _keyPeakedRecordNotice = "PeakedRecordNotice";
        string _keyPveFightHero = "PveFightHero";
        string _keyPvpFightHero = "PvpFightHero";
        string _keyPlunderFightHero = "PlunderFightHero";
        string _keyResourceFightHero = "ResourceFightHero";
        string _keyPeakedFightHero = "PeakedFightHero";
        string _keyActivityFightHero = "ActivityFightHero";
        string _keyExpeditionFightHero = "ExpeditionFightHero";
        string _keyAllianceTuituFightHero = "AllianceTuituFightHero";
        string _keyMazeMainFightHero = "MazeMainFightHero";
        string _keyMazeSubFightHero = "MazeSubFightHero";

        string _keyFightCameraHeight = "FightCameraHeight";
        string _keyIosAndRaId = "AndRaId";

        //评分提示
        string _keyGameRateNumber = "_keyGameRateNumber";

        //是否有相关推送权限
        string _keyGamePushPermission = "_keyGamePushPermission";

        //上次打开主页面界面标识符
        string _keyLastOpenMap = "_keyLastOpenMap";

        //deviceid
        string _keyDeviceIdPrefs = "_keyDeviceIdPrefs";

        //last login server info for sign,包含serverId,ssid,host,port,openTime
        string _keyLastLoginServerInfo = "_keyLastLoginServerInfo";
        //登录Guid
        string _keyLoginGuid = "_keyLoginGuid";
        //账户ID
        string _keyAccountId = "_keyAccountId";

        /// <summary>
        /// Voice defaults to on: with no stored value GetInt returns 1. Once set, the stored value
        /// is 1 or -1.
        /// </summary>
        public bool ToggleVoice
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleVoice, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleVoice, 1);
                }
                else
                {
                    // -1 rather than 0 is written for "off", so a stored false is not equal to the
                    // default of 0 that some other toggles use; only values above zero count as
                    // true.
                    PlayerPrefs.SetInt(_keyToggleVoice, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Defaults to off, because a missing key reads as 0.
        /// </summary>
        public bool ToggleAniAliasing
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleAniAliasing, 0) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleAniAliasing, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleAniAliasing, -1);

                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// A snapshot of ToggleAniAliasing held only in memory; it is refreshed by
        /// SetLastAniAliasing and is not persisted.
        /// </summary>
        public bool lastAniAliasing { get; set; }

        /// <summary>
        /// Coroutine; it does nothing unless started through a MonoBehaviour's StartCoroutine.
        /// </summary>
        public IEnumerator SetLastAniAliasing()
        {
            // The copy is taken one tenth of a second after the coroutine starts, not at the
            // moment it is started.
            yield return new WaitForSeconds(0.1f);
            lastAniAliasing = ToggleAniAliasing;
        }

        /// <summary>
        /// Defaults to false. Writing true stores 1, and writing false stores -1 rather than
        /// deleting the key.
        /// </summary>
        public bool FirstLogin
        {
            get
            {
                return PlayerPrefs.GetInt(_keyFirstLogin, 0) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyFirstLogin, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyFirstLogin, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Stored under the key "AndRaId". The key is never rewritten, so the flag is device-wide.
        /// </summary>
        public bool FirstLoginIOSorAndroid
        {
            get
            {
                return PlayerPrefs.GetInt(_keyIosAndRaId, 0) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyIosAndRaId, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyIosAndRaId, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Defaults to true. After InitOnLogin the key is per server and character, so a new
        /// character starts with the hint on.
        /// </summary>
        public bool ToggleGetStren1Hint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleGetStren1Hint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleGetStren1Hint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleGetStren1Hint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        public bool ToggleGetStren2Hint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleGetStren2Hint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleGetStren2Hint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleGetStren2Hint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Unlike the first two strengthen hints, this key is not rewritten by InitOnLogin, so it
        /// is shared by all characters on the device.
        /// </summary>
        public bool ToggleGetStren3Hint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleGetStren3Hint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleGetStren3Hint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleGetStren3Hint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        public bool ToggleGetShop1Hint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleGetShop1Hint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleGetShop1Hint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleGetShop1Hint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        public bool ToggleGetShop2Hint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleGetShop2Hint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleGetShop2Hint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleGetShop2Hint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        public bool ToggleSkillHint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleSkillHint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleSkillHint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleSkillHint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        public bool ToggleStrengthHint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleStrengthHint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleStrengthHint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleStrengthHint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Device-wide like the third strengthen hint, and defaults to true.
        /// </summary>
        public bool ToggleSilverBoxHint
        {
            get
            {
                return PlayerPrefs.GetInt(_keyToggleSilverBoxHint, 1) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyToggleSilverBoxHint, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyToggleSilverBoxHint, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Defaults to false, and the key is per character after InitOnLogin.
        /// </summary>
        public bool TogglePanAnimationSkip
        {
            get
            {
                return PlayerPrefs.GetInt(_keyTogglePanAnimationSkip, 0) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyTogglePanAnimationSkip, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyTogglePanAnimationSkip, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Defaults to false, and the key is per character after InitOnLogin.
        /// </summary>
        public bool ArenaRecordNotice
        {
            get
            {
                return PlayerPrefs.GetInt(_keyArenaRecordNotice, 0) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyArenaRecordNotice, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyArenaRecordNotice, -1);
                }
                PlayerPrefs.Save();
            }
        }
        /// <summary>
		/// 竞技场战报ID
		/// </summary>
		public string ArenaRecordId
        {
            get
            {
                // GetString without a default returns an empty string when nothing has been saved
                // for this character.
                return PlayerPrefs.GetString(_keyArenaRecordId);
            }
            set
            {
                PlayerPrefs.SetString(_keyArenaRecordId, value);
                PlayerPrefs.Save();
            }
        }


        //巅峰竞技防守通知
        public bool PeakedRecordNotice
        {
            // Defaults to false. The key is never rewritten, so the notice flag is shared across
            // characters.
            get
            {
                return PlayerPrefs.GetInt(_keyPeakedRecordNotice, 0) > 0;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(_keyPeakedRecordNotice, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(_keyPeakedRecordNotice, -1);
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
		/// 巅峰竞技场防守战报ID
		/// </summary>
		public string PeakedRecordID
        {
            get
            {
                // Uses a literal key that never includes server or character, unlike
                // ArenaRecordId.
                return PlayerPrefs.GetString("PeakedRecordID");
            }
            set
            {
                PlayerPrefs.SetString("PeakedRecordID", value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 上次主界面打开的页面
        /// </summary>
        public int LastOpenMap
        {
            get
            {
                // The parts here are in the order charId, serverId, name, the reverse of the order
                // InitOnLogin uses. Example: charId "c1" and server 3 give "c1+3+_keyLastOpenMap".
                // Defaults to 0.
                string tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, _keyLastOpenMap);

                return PlayerPrefs.GetInt(tmpKey, 0);
            }
            set
            {
                string tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, _keyLastOpenMap);

                PlayerPrefs.SetInt(tmpKey, value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Stored under the global key "RequestPrivate" as an unparsed string; no conversion or
        /// validation is applied here.
        /// </summary>
        public string LastViewPrivateTime
        {
            get
            {
                return PlayerPrefs.GetString("RequestPrivate");
            }

            set
            {
                PlayerPrefs.SetString("RequestPrivate", value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 保存选择过的上阵英雄,以便下次进入战斗界面直接默认为之前选择过的英雄.
        /// </summary>
        /// <param name="hero1">Hero1.</param>
        /// <param name="hero2">Hero2.</param>
        /// <param name="hero3">Hero3.</param>
        /// <param name="hero4">Hero4.</param>
        /// <param name="hero5">Hero5.</param>
        public void SaveFightHeroId(int hero1, int hero2, int hero3, int hero4, int hero5)
        {
            // The target key set depends on the fight type currently held by LJUIHelperFight, so
            // that type must be set before calling. Example: for a PvE fight after InitOnLogin
            // with server 3 and "c1", hero1 goes to "3+c1+PveFightHero1".
            if (LJUIHelperFight.Instance.FightType == LJFightType.PveFight)
            {
                PlayerPrefs.SetInt(_keyPveFightHero + 1, hero1);
                PlayerPrefs.SetInt(_keyPveFightHero + 2, hero2);
                PlayerPrefs.SetInt(_keyPveFightHero + 3, hero3);
                PlayerPrefs.SetInt(_keyPveFightHero + 4, hero4);
                PlayerPrefs.SetInt(_keyPveFightHero + 5, hero5);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight)
            {
                //当为竞技场战斗。
                PlayerPrefs.SetInt(_keyPvpFightHero + 1, hero1);
                PlayerPrefs.SetInt(_keyPvpFightHero + 2, hero2);
                PlayerPrefs.SetInt(_keyPvpFightHero + 3, hero3);
                PlayerPrefs.SetInt(_keyPvpFightHero + 4, hero4);
                PlayerPrefs.SetInt(_keyPvpFightHero + 5, hero5);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht)
            {
                //当为活动战斗。
                PlayerPrefs.SetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 1, hero1);
                // Activity keys put the activity type between the base name and the slot, so each
                // activity keeps its own lineup. Example: activity type 2, slot 3 gives base +
                // "23".
                PlayerPrefs.SetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 2, hero2);
                PlayerPrefs.SetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 3, hero3);
                PlayerPrefs.SetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 4, hero4);
                PlayerPrefs.SetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 5, hero5);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ExpeditionFight)
            {
                //当为远征战斗。
                PlayerPrefs.SetInt(_keyExpeditionFightHero + 1, hero1);
                PlayerPrefs.SetInt(_keyExpeditionFightHero + 2, hero2);
                PlayerPrefs.SetInt(_keyExpeditionFightHero + 3, hero3);
                PlayerPrefs.SetInt(_keyExpeditionFightHero + 4, hero4);
                PlayerPrefs.SetInt(_keyExpeditionFightHero + 5, hero5);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {
                //当为联盟推图战斗。
                PlayerPrefs.SetInt(_keyAllianceTuituFightHero + 1, hero1);
                PlayerPrefs.SetInt(_keyAllianceTuituFightHero + 2, hero2);
                PlayerPrefs.SetInt(_keyAllianceTuituFightHero + 3, hero3);
                PlayerPrefs.SetInt(_keyAllianceTuituFightHero + 4, hero4);
                PlayerPrefs.SetInt(_keyAllianceTuituFightHero + 5, hero5);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight)
            {
                PlayerPrefs.SetInt(_keyPlunderFightHero + 1, hero1);
                PlayerPrefs.SetInt(_keyPlunderFightHero + 2, hero2);
                PlayerPrefs.SetInt(_keyPlunderFightHero + 3, hero3);
                PlayerPrefs.SetInt(_keyPlunderFightHero + 4, hero4);
                PlayerPrefs.SetInt(_keyPlunderFightHero + 5, hero5);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                PlayerPrefs.SetInt(_keyResourceFightHero + 1, hero1);
                PlayerPrefs.SetInt(_keyResourceFightHero + 2, hero2);
                PlayerPrefs.SetInt(_keyResourceFightHero + 3, hero3);
                PlayerPrefs.SetInt(_keyResourceFightHero + 4, hero4);
                PlayerPrefs.SetInt(_keyResourceFightHero + 5, hero5);
            }

            // Runs for every fight type, including those with no branch above, such as the maze
            // fight, for which no heroes are written.
            PlayerPrefs.Save();

        }

        /// <summary>
        /// Returns only positive ids, in slot order, for the current fight type. Empty or cleared
        /// slots hold -1 and are skipped, so the list can have 0 to 5 entries.
        /// </summary>
        public System.Collections.Generic.List<int> GetFightHeros()
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            int hero1, hero2, hero3, hero4, hero5;
            // Reads from the shared Instance rather than from this object; with the singleton in
            // use these are the same object.
            LJPlayerSetting.Instance.GetFightHeroId(out hero1, out hero2, out hero3, out hero4, out hero5);
            if (hero1 > 0)
            {
                // Each id passes through a ushort cast before being stored as an int, so only its
                // low 16 bits are kept. For example, 70000 would become 4464.
                list.Add((ushort)hero1);
            }
            if (hero2 > 0)
            {
                list.Add((ushort)hero2);
            }
            if (hero3 > 0)
            {
                list.Add((ushort)hero3);
            }
            if (hero4 > 0)
            {
                list.Add((ushort)hero4);
            }
            if (hero5 > 0)
            {
                list.Add((ushort)hero5);
            }
            return list;
        }
        /// <summary>
        /// 获得最近选择的战斗英雄Id
        /// </summary>
        public void GetFightHeroId(out int hero1, out int hero2, out int hero3, out int hero4, out int hero5)
        {
            // All outputs start at -1, so a fight type with no branch below, such as the maze
            // fight, which has an empty branch, returns five -1 values.
            hero1 = -1;
            hero2 = -1;
            hero3 = -1;
            hero4 = -1;
            hero5 = -1;
            // The branches mirror SaveFightHeroId key for key, except that this method has a
            // maze-fight branch and SaveFightHeroId has none.
            if (LJUIHelperFight.Instance.FightType == LJFightType.PveFight)
            {
                hero1 = PlayerPrefs.GetInt(_keyPveFightHero + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyPveFightHero + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyPveFightHero + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyPveFightHero + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyPveFightHero + 5, -1);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight)
            {
                //当为竞技场战斗。
                hero1 = PlayerPrefs.GetInt(_keyPvpFightHero + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyPvpFightHero + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyPvpFightHero + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyPvpFightHero + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyPvpFightHero + 5, -1);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ActivityFgiht)
            {
                //当为活动战斗。
                hero1 = PlayerPrefs.GetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyActivityFightHero + LJUIHelperFight.Instance.FActivityType + 5, -1);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ExpeditionFight)
            {
                //当为远征战斗。
                hero1 = PlayerPrefs.GetInt(_keyExpeditionFightHero + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyExpeditionFightHero + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyExpeditionFightHero + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyExpeditionFightHero + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyExpeditionFightHero + 5, -1);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceFight)
            {
                //当为联盟推图战斗。
                hero1 = PlayerPrefs.GetInt(_keyAllianceTuituFightHero + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyAllianceTuituFightHero + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyAllianceTuituFightHero + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyAllianceTuituFightHero + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyAllianceTuituFightHero + 5, -1);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.MazeFight)
            {
                //迷城打开单独处理
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight)
            {
                hero1 = PlayerPrefs.GetInt(_keyPlunderFightHero + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyPlunderFightHero + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyPlunderFightHero + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyPlunderFightHero + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyPlunderFightHero + 5, -1);
            }
            else if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                hero1 = PlayerPrefs.GetInt(_keyResourceFightHero + 1, -1);
                hero2 = PlayerPrefs.GetInt(_keyResourceFightHero + 2, -1);
                hero3 = PlayerPrefs.GetInt(_keyResourceFightHero + 3, -1);
                hero4 = PlayerPrefs.GetInt(_keyResourceFightHero + 4, -1);
                hero5 = PlayerPrefs.GetInt(_keyResourceFightHero + 5, -1);
            }
        }

        /// <summary>
        /// 保存巅峰英雄编队
        /// </summary>
        /// <param name="nTeam">N team.</param>
        public void SavePeakedHeroID(int nTeam, int hero1, int hero2, int hero3, int hero4, int hero5)
        {
            // Scoped by character and team number but not by server. Example: charId "c1" and team
            // 2 give "c1+PeakedFightHero+2", and slot 1 is then stored at "c1+PeakedFightHero+21".
            string tmpKey = string.Format("{0}+{1}+{2}", _charId, _keyPeakedFightHero, nTeam);

            // No PlayerPrefs.Save follows, so these values are written to disk only by a later
            // Save call or when Unity saves prefs on application quit.
            PlayerPrefs.SetInt(tmpKey + 1, hero1);
            PlayerPrefs.SetInt(tmpKey + 2, hero2);
            PlayerPrefs.SetInt(tmpKey + 3, hero3);
            PlayerPrefs.SetInt(tmpKey + 4, hero4);
            PlayerPrefs.SetInt(tmpKey + 5, hero5);
        }

        /// <summary>
        /// 获取巅峰英雄编队.
        /// </summary>
        /// <param name="nTeam">N team.</param>
        public void GetPeakedHeroID(int nTeam, out int hero1, out int hero2, out int hero3, out int hero4, out int hero5)
        {
            // Builds the same key as SavePeakedHeroID, so the charId must match the one used when
            // the lineup was saved. Any slot that was never saved reads -1.
            string tmpKey = string.Format("{0}+{1}+{2}", _charId, _keyPeakedFightHero, nTeam);

            hero1 = PlayerPrefs.GetInt(tmpKey + 1, -1);
            hero2 = PlayerPrefs.GetInt(tmpKey + 2, -1);
            hero3 = PlayerPrefs.GetInt(tmpKey + 3, -1);
            hero4 = PlayerPrefs.GetInt(tmpKey + 4, -1);
            hero5 = PlayerPrefs.GetInt(tmpKey + 5, -1);
        }

        /// <summary>
        /// 保存联盟世界编队
        /// </summary>
        /// <param name="nTeam">N team.</param>
        public void SaveAllianceWorldHeroID(int nTeam, int hero1, int hero2, int hero3, int hero4, int hero5)
        {
            // The same scheme as the peaked lineup, using the AllianceWorldHero base name. It is
            // not scoped by server and is not followed by a Save call.
            string tmpKey = string.Format("{0}+{1}+{2}", _charId, _keyAllianceWorldHero, nTeam);

            PlayerPrefs.SetInt(tmpKey + 1, hero1);
            PlayerPrefs.SetInt(tmpKey + 2, hero2);
            PlayerPrefs.SetInt(tmpKey + 3, hero3);
            PlayerPrefs.SetInt(tmpKey + 4, hero4);
            PlayerPrefs.SetInt(tmpKey + 5, hero5);
        }
        /// <summary>
        /// 获取联盟世界编队.
        /// </summary>
        /// <param name="nTeam">N team.</param>
        public void GetAllianceWorldHeroID(int nTeam, out int hero1, out int hero2, out int hero3, out int hero4, out int hero5)
        {
            // Missing slots read as -1, matching the empty-slot value used by GetFightHeroId.
            string tmpKey = string.Format("{0}+{1}+{2}", _charId, _keyAllianceWorldHero, nTeam);

            hero1 = PlayerPrefs.GetInt(tmpKey + 1, -1);
            hero2 = PlayerPrefs.GetInt(tmpKey + 2, -1);
            hero3 = PlayerPrefs.GetInt(tmpKey + 3, -1);
            hero4 = PlayerPrefs.GetInt(tmpKey + 4, -1);
            hero5 = PlayerPrefs.GetInt(tmpKey + 5, -1);
        }

        /// <summary>
        /// A field initializer, so it is set when the object is constructed, before any method can
        /// use it, even though it is declared below them.
        /// </summary>
        string _keyAllianceWorldHero = "AllianceWorldHero";
        /// <summary>
        /// 用户选择的相机高度
        /// </summary>
        /// <value>The height of the camera.</value>
        public float CameraHeight
        {
            get
            {
                // Defaults to 7 when no height has been stored. The key is never rewritten, so the
                // height is device-wide.
                float camHeight = PlayerPrefs.GetFloat(_keyFightCameraHeight, 7);
                //目前选择缩紧增高到14也过大了，简单处理为，当增高为2时，自动缩小到7
                if (camHeight - 1.99f <= 0.0001)
                {
                    // Any stored value of about 1.9901 or less, including zero and negatives,
                    // reads back as 7. For example, 1.5 gives 7 and 5 gives 5. The stored value
                    // itself is left unchanged.
                    camHeight = 7;
                }
                return camHeight;
            }
            set
            {
                PlayerPrefs.SetFloat(_keyFightCameraHeight, value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 增加游戏使用次数
        /// </summary>
        public int GameRateTime
        {
            get
            {
                // Counter keyed by charId, serverId and name in the same order as LastOpenMap.
                // Starts at 0, and callers increment it by reading and then assigning.
                string tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, _keyGameRateNumber);
                return PlayerPrefs.GetInt(tmpKey, 0);
            }
            set
            {
                string tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, _keyGameRateNumber);
                PlayerPrefs.SetInt(tmpKey, value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 查询是否有推送权限
        /// </summary>
        public bool HasPushPermission
        {
            get
            {
                // The default of -1 means permission reads as false until true is explicitly
                // stored.
                return PlayerPrefs.GetInt(_keyGamePushPermission, -1) > 0;
            }
            set
            {
                PlayerPrefs.SetInt(_keyGamePushPermission, value ? 1 : -1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 账户ID
        /// </summary>
        /// <returns></returns>
        public string AccountId
        {
            get
            {
                return PlayerPrefs.GetString(_keyAccountId);
            }
            set
            {
                PlayerPrefs.SetString(_keyAccountId, value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 设备ID，用于游客登录。游客登录时必须要带DeviceId有效
        /// </summary>
        /// <returns></returns>
        public string DeviceId
        {
            set
            {
                PlayerPrefs.SetString(_keyDeviceIdPrefs, value);
                PlayerPrefs.Save();
            }
            get
            {
                // A previously stored id, including one assigned through the setter, takes
                // precedence over the system value.
                string value = PlayerPrefs.GetString(_keyDeviceIdPrefs);
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
                string deviceid = string.Empty;

                // Used only when nothing non-empty is stored. The result is saved immediately, so
                // later reads return the same value.
                deviceid = SystemInfo.deviceUniqueIdentifier;

                PlayerPrefs.SetString(_keyDeviceIdPrefs, deviceid);
                PlayerPrefs.Save();

                return deviceid;
            }
        }

        /// <summary>
        /// 保存最近登录的服务器信息（登录使用）
        /// </summary>
        public string LastLoginServerInfo
        {
            get
            {
                return PlayerPrefs.GetString(_keyLastLoginServerInfo);
            }
            set
            {
                PlayerPrefs.SetString(_keyLastLoginServerInfo, value);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// 根据账户登录属性获取某个字段的值
        /// </summary>
        public string CaldaLioIdentityServerToken
        {
            //获取游客登录的唯一性标志
            get
            {
                // The choice depends on the global LJGlobal.notLoginAccount flag, not on this
                // class's notLoginAccount property.
                string token = string.Empty;

                //游客登录特殊处理
                if (LJGlobal.notLoginAccount)
                {
                    // Guest path. Reading DeviceId may itself write and save prefs on the first
                    // call.
                    token = DeviceId;
                }
                else
                {
                    token = AccountId;
                }
                return token;
            }
        }
        /// <summary>
        /// Always the stored account id, whatever the login mode, unlike
        /// CaldaLioIdentityServerToken.
        /// </summary>
        public string CaldaLioIdentityToken
        {
            get
            {
                return AccountId;
            }
        }

        public string LoginGuid
        {
            get
            {
                // Scoped by LJGlobal.SaveServerId, not by _serverId or this class's SaveServerId
                // property, so the guid follows whatever server id LJGlobal currently holds.
                string key = string.Format("{0}+{1}", _keyLoginGuid, LJGlobal.SaveServerId);
                return PlayerPrefs.GetString(key);
            }
            set
            {
                string key = string.Format("{0}+{1}", _keyLoginGuid, LJGlobal.SaveServerId);
                PlayerPrefs.SetString(key, value);
                PlayerPrefs.Save();
            }
        }

        public bool notLoginAccount
        {
            get
            {
                // Any stored value other than exactly 1, such as the -1 written by the setter,
                // reads as false.
                return PlayerPrefs.GetInt(_keyCaldalioLogin, 1) == 1 ? true : false;//指定当GosuLogin的值为空的时候返回1,作为默认游客登录的标志
            }
            set
            {
                PlayerPrefs.SetInt(_keyCaldalioLogin, value == true ? 1 : -1);
                PlayerPrefs.Save();
            }
        }
        //google登录只显示一次
        public bool GoogleLoginDialog
        {
            get
            {
                // True until false is stored; the dialog flag is device-wide.
                return PlayerPrefs.GetInt(_keyGoogleLoginDialog, 1) == 1 ? true : false;
            }
            set
            {
                PlayerPrefs.SetInt(_keyGoogleLoginDialog, value == true ? 1 : -1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Saves the last login setting.注意这个值用SaveServerId而不是Serverid，因为原来的逻辑默认为0
        /// </summary>
        public int SaveServerId
        {
            set
            {
                PlayerPrefs.SetInt(_keyCaldalioLastServerId, value);
                PlayerPrefs.Save();
            }
            get
            {
                // Returns -1 when no server has been saved yet.
                return PlayerPrefs.GetInt(_keyCaldalioLastServerId, -1);
            }
        }
        #endregion

        /// <summary>
        /// 如果needCharId==true: 保存以服务器+角色隔离的数据,needCharId==false: 保存全局可使用的数据,用于登录
        /// </summary>
        public void SaveField(string key, string value, bool needCharId = true)
        {
            // SaveField, GetField, DeleteFiled and HasFields all build their keys the same way, so
            // a field saved here can be found by the other three only with the same needCharId
            // choice.
            string tmpKey = string.Empty;
            if (needCharId)
            {
                // Example: charId "c1", server 3 and key "Foo" give "c1+3+Foo". This is the same
                // order as LastOpenMap and the reverse of InitOnLogin.
                tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, key);
            }
            else
            {
                tmpKey = key;
            }
            // No Save call follows, unlike the property setters.
            PlayerPrefs.SetString(tmpKey, value);
        }

        /// <summary>
        /// 如果needCharId==true: 获取以服务器+角色隔离的数据,needCharId==false: 获取全局可使用的数据,用于登录
        /// </summary>
        public T GetField<T>(string key, bool needCharId = true)
        {
            string tmpKey = string.Empty;
            if (needCharId)
            {
                tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, key);
            }
            else
            {
                tmpKey = key;
            }

            // A missing key yields an empty string, which is then converted below.
            string value = PlayerPrefs.GetString(tmpKey, string.Empty);

            // Conversion goes through Convert.ChangeType using the current culture. For a string T
            // the stored text is returned as is, while for a numeric T an empty or non-numeric
            // value throws a FormatException.
            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// 如果needCharId==true: 删除以服务器+角色隔离的数据,needCharId==false: 删除全局可使用的数据
        /// </summary>
        public void DeleteFiled(string key, bool needCharId = true)
        {
            string tmpKey = string.Empty;
            if (needCharId)
            {
                tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, key);
            }
            else
            {
                tmpKey = key;
            }

            // Deletion is not followed by Save either, so the removal is persisted only by a later
            // save.
            PlayerPrefs.DeleteKey(tmpKey);
        }

        public bool HasFields(string key, bool needCharId = true)
        {
            string tmpKey = string.Empty;
            if (needCharId)
            {
                tmpKey = string.Format("{0}+{1}+{2}", _charId, _serverId, key);
            }
            else
            {
                tmpKey = key;
            }
            // Existence check with the same key rules. This is the safe way to test for a field
            // before calling GetField with a numeric type.
            return PlayerPrefs.HasKey(tmpKey);
        }

        /// <summary>
        /// 如果needCharId==true: 保存以账户标识隔离的数据,needCharId==false: 保存全局可使用的数据,用于登录
        /// </summary>
        public void SaveFieldEX(string key, string value, bool needCharId = true)
        {
            string tmpKey = string.Empty;
            if (needCharId)
            {
                // Scoped by the login token instead of the server and character. Example: token
                // "abc" and key "Foo" give "abc+Foo". For guests the token is DeviceId, so guest
                // data follows the device id.
                tmpKey = string.Format("{0}+{1}", CaldaLioIdentityServerToken, key);
            }
            else
            {
                tmpKey = key;
            }
            // Like SaveField, this writes without calling Save.
            PlayerPrefs.SetString(tmpKey, value);
        }

        /// <summary>
        /// 如果needCharId==true: 获取以账户标识隔离的数据,needCharId==false: 获取全局可使用的数据,用于登录
        /// </summary>
        public T GetFieldEX<T>(string key, bool needCharId = true)
        {
            string tmpKey = string.Empty;
            if (needCharId)
            {
                tmpKey = string.Format("{0}+{1}", CaldaLioIdentityServerToken, key);
            }
            else
            {
                tmpKey = key;
            }

            // Uses the same token-based key as SaveFieldEX, so reading after the login mode or
            // account changes looks under a different prefix.
            string value = PlayerPrefs.GetString(tmpKey, string.Empty);

            // Same conversion as GetField: a numeric T with an empty stored value throws a
            // FormatException rather than returning a default.
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }
}
