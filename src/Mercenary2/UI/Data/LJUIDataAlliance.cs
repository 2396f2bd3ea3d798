using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// What the alliance screens share: the player's alliance, the icon choices, and whether the alliance search was opened from chat.
    /// </summary>
    public class LJUIDataAlliance : LJUIData
    {
        /// <summary>
        /// The member picked in a member list, for the appoint / kick panel.
        /// </summary>
        public class MemberWrapper
        {
            public string CharId;
            public int PhotoId;
            public int Level;
            public string Name;
            public LJAllianceJobType Vocation;
            public LJVipRankEnum Vip;
            public int day;
            public int weak;
        }

        public LJDtAlliance AllianceDt;
        /// <summary>
        /// Icon resource ids of the alliance icon table, added each time the table is read.
        /// </summary>
        public List<int> IconList = new List<int>();
        /// <summary>
        /// The icons to offer, each once (GetIcons).
        /// </summary>
        public List<int> IconListShow = new List<int>();
        public bool OpenFromChat;
        /// <summary>
        /// The alliance a chat profile asked to join; the alliance screen opens on it.
        /// </summary>
        public int QuickQuestAllianceID;

        /// <summary>
        /// The player's job in the alliance, as last shown by the alliance screen.
        /// </summary>
        public LJAllianceJobType currentAllianceType;
        public MemberWrapper CurSelectMember;
        /// <summary>
        /// Whether join requests wait; marks the manager button of the alliance screen.
        /// </summary>
        public bool ShowRedApplyWipe;
        /// <summary>
        /// Set by the alliance screen while it is open, to refresh that mark.
        /// </summary>
        public System.Action CheckMainShowRedWipeEvent;
        /// <summary>
        /// The emblem the picker chose, and the callback it tells (the settings screen listens).
        /// </summary>
        public int ChangedIconId;
        public UICallBack ChangeIconCb;

        private static LJUIDataAlliance handler = null;

        /// <summary>
        /// The icon choices come from the alliance icon table, asked for as soon as the alliance
        /// data is first used (the city touches it before it opens an alliance screen).
        /// </summary>
        private LJUIDataAlliance()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceIcon, data =>
            {
                LJDtAllianceIconCfg cfg = data as LJDtAllianceIconCfg;
                foreach (int id in cfg != null && IconList.Count == 0 ? cfg.GetTabKeys() : new List<int>())
                {
                    IconList.Add((cfg.GetTab(id) as LJDtAllianceIconTab).IconResId);
                }
            }, new LJData.QPAll()));
        }

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataAlliance Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataAlliance();
                }
                return handler;
            }
        }

        /// <summary>
        /// Fills IconListShow from IconList without repeats, in table order.
        /// </summary>
        public void GetIcons()
        {
            IconListShow.Clear();
            foreach (int id in IconList)
            {
                if (!IconListShow.Contains(id))
                {
                    IconListShow.Add(id);
                }
            }
        }
    }
}
