using UnityEngine;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.Logic.Guide
{
    /// <summary>
    /// Tracks the guide event in progress. Game events (entering the city, clicks, new heroes,
    /// ...) are reported here; a guide event, once started, stays current until it is ended by id,
    /// cleared, or the player logs in again.
    /// </summary>
    public class LJGuideEventManager : Singleton<LJGuideEventManager>
    {
        /// <summary>
        /// Id of the guide event in progress, 0 for none.
        /// </summary>
        private int nowGuideEvent = 0;

        /// <summary>
        /// Set when a battle ended while a guide event was running, so the city can pick it up.
        /// </summary>
        private bool battleEndGuide = false;

        private const int ChangeNameGuideEvent = 900;

        /// <summary>
        /// True: closing the guide overlay puts back the game speed saved when it opened; false:
        /// resetPreTimeScaleValue is used once instead.
        /// </summary>
        public bool resetPreTimeScale = true;
        public float resetPreTimeScaleValue = 0f;

        public LJGuideEventManager()
        {
        }

        /// <summary>
        /// Forgets every guide state; called on relogin.
        /// </summary>
        public void FInit()
        {
            nowGuideEvent = 0;
            battleEndGuide = false;
        }

        /// <summary>
        /// Called when the login screen starts a login.
        /// </summary>
        public void InitLoginData()
        {
            FInit();
        }

        public bool IsInGuideState()
        {
            return nowGuideEvent != 0;
        }

        /// <summary>
        /// Guide events 900 to 903 make a new role choose its name (the name panel ends them).
        /// </summary>
        public bool IsInChangeNameGuideState()
        {
            return nowGuideEvent >= ChangeNameGuideEvent && nowGuideEvent <= ChangeNameGuideEvent + 3;
        }

        public void ClearNowGuideEvnet()
        {
            if (nowGuideEvent != 0)
            {
                battleEndGuide = true;
            }
            nowGuideEvent = 0;
        }

        /// <summary>
        /// Ends the current event when its id is in the '|' separated list.
        /// </summary>
        public void EndGuideEvent(string ids)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return;
            }
            foreach (string id in ids.Split('|'))
            {
                int value;
                if (int.TryParse(id, out value) && value == nowGuideEvent)
                {
                    nowGuideEvent = 0;
                    return;
                }
            }
        }

        /// <summary>
        /// True when a guide event runs on entering the city. A role without a name starts the
        /// change-name guide: the name panel opens once the player data answers.
        /// </summary>
        public bool OnEnterCity()
        {
            if (!IsInGuideState())
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnPlayerMeQueried, new LJDtPlayer.QPBase()));
            }
            return IsInGuideState();
        }

        private void OnPlayerMeQueried(LJData data)
        {
            LJDtPlayerMe me = data as LJDtPlayerMe;
            if (me == null || IsInGuideState() || !string.IsNullOrEmpty(me.Name))
            {
                return;
            }
            nowGuideEvent = ChangeNameGuideEvent;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMainName);
        }

        /// <summary>
        /// Returns and clears the battle-end mark.
        /// </summary>
        public bool ResetBattleEndGuideState()
        {
            bool ret = battleEndGuide;
            battleEndGuide = false;
            return ret;
        }

        public bool checkResetCityGuide()
        {
            return IsInGuideState();
        }

        /// <summary>
        /// A running guide controls the battle speed.
        /// </summary>
        public bool CheckFightTimeScale()
        {
            return IsInGuideState();
        }

        /// <summary>
        /// Starts guide step guideId. The guide data is loaded (it takes steps only then) and the
        /// guide panel (75) opens first, so that its logic listens when the guide data announces
        /// the step a few frames later.
        /// </summary>
        public void StartGuide(int guideId)
        {
            nowGuideEvent = guideId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGuide, null, new LJData.QPAll()));
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIGuide);
            LJBhvDelaySystem.Instance.DelayFrame(() => ShowStep(guideId), 3);
        }

        /// <summary>
        /// -1 hides the guide panel.
        /// </summary>
        private void ShowStep(int guideId)
        {
            if (guideId > 0)
            {
                LJGlobal.GuideId = guideId;
            }
            LJDtGuide.OPGuide op = new LJDtGuide.OPGuide();
            op.guideId = guideId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtGuide, op));
        }

        /// <summary>
        /// A tap on the object the step points at moves on to the step's next id, or ends the
        /// guide; taps on anything else leave the step as it is.
        /// </summary>
        public void OnClick(GameObject clickObj)
        {
            if (!IsInGuideState() || clickObj == null || clickObj != LJGlobal.guiderTargetObj)
            {
                return;
            }
            LJDtGuideTriggerTab tab = LJUIUtils.Instance.GetGuideTriggerTab(nowGuideEvent);
            nowGuideEvent = tab != null && tab.NextId > 0 ? tab.NextId : 0;
            ShowStep(nowGuideEvent > 0 ? nowGuideEvent : -1);
        }

        public void OnHeroAdd()
        {
        }

        public void OnHeroCanStar()
        {
        }

        public void OnEquips(LJPDtHero hero, LJDtEquipment equip)
        {
        }

        public void OnGiftGet()
        {
        }

        public void OnNoticeShow()
        {
        }

        public void OnShortCut()
        {
        }

        public void OnFunctionOpen()
        {
        }

        public void OnClickUI(bool isMenuOpen)
        {
        }

        public void OnCloseShortCut()
        {
        }

        public void OnExclusiveCombingItemLevelStar()
        {
        }

        public void onExclusiveEquipLevelUp()
        {
        }

        public void OnExclusiveFragCollected()
        {
        }
    }
}
