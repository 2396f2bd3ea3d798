using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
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

        private static LJUIDataAlliance handler = null;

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
