/*
 * Defeat panel that binds its buttons and lose sound in IntialValues, which must run before any
 * click or Show. The data, quit and guide buttons only raise string events through SendMessage.
 * The play-again button instead picks a replay route from the current fight type. Destroy is put
 * off while the scale animation is still running.
 */
using System;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPlunderFail : LJUIPanel
    {
        /// <summary>
        /// These event names are the only payload that SendMessage carries, so listeners match on
        /// these public constants.
        /// </summary>
        public const string DataBtnEvent    = "DataBtnEvent";
        public const string QuitBtnEvent    = "QuitBtnEvent";
        public const string GuideEvent      = "GuideEvent";

        private LJUIButton      _btnData;               // 数据
        private LJUIButton      _btnQuit;               // 退出
        private LJUIButton      _btnAgain;              // 再来一局

        private LJUISound       _loseSound;

        private LJUIButton _buttonGuideSkill;    //引导玩家技能
        private LJUIButton _buttonGuideStar; //引导玩家升星
        private LJUIButton _buttonGuideSumUp;    //引导玩家再来一次
        private LJUIButton _buttonGuideUpgrade;  //引导玩家升级

        public LJUIPanelPlunderFail(int id)
            : base(id)
        {

        }


        public override void IntialValues()
        {
            _btnData    = FindWidget<LJUIButton>("LJUIButtonData");
            _btnQuit    = FindWidget<LJUIButton>("LJUIButtonContinue");
            _btnAgain   = FindWidget<LJUIButton>("LJUIButtonVideo");

            _loseSound  = FindWidget<LJUISound>("LJUILoseSound");

            // Widgets are looked up by their exact names, digit prefixes included, and the digits
            // don't follow the field order: SumUp is 4 and Upgrade is 3.
            _buttonGuideSkill = FindWidget<LJUIButton>("1LJUIButtonGuideSkill");
            _buttonGuideStar = FindWidget<LJUIButton>("2LJUIButtonGuideStar");
            _buttonGuideSumUp = FindWidget<LJUIButton>("4LJUIButtonGuideSumUp");
            _buttonGuideUpgrade = FindWidget<LJUIButton>("3LJUIButtonGuideUpgrade");

            _btnData.AddMsgHandler(OnClickBtnData);
            _btnQuit.AddMsgHandler(OnClickBtnQuit);
            _btnAgain.AddMsgHandler(OnClickBtnAgain);

            // All four guide buttons share one handler, so a listener gets the same GuideEvent
            // whichever guide button was pressed.
            _buttonGuideSkill.AddMsgHandler(OnClickGuideSkillBtn);
            _buttonGuideStar.AddMsgHandler(OnClickGuideSkillBtn);
            _buttonGuideSumUp.AddMsgHandler(OnClickGuideSkillBtn);
            _buttonGuideUpgrade.AddMsgHandler(OnClickGuideSkillBtn);

            if (!LJHelperCheckOpen.Instance.CheckIsOpenJustRet(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.EquipMagic))
            {

            }

            // This is checked only once, at setup. The data button is hidden only for an auto-war
            // plunder fight, and later changes to either flag won't show it again.
            if (LJUIDataExclusiveEquip.Instance.IsAutoWar&&LJUIHelperFight.Instance.FightType==LJFightType.PlunderFight)
            {
                this._btnData.Visible = false;
            }
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // The sound plays only if the base panel actually showed. The null guard keeps a
            // missing sound widget from blocking the show.
            if (base.Show(arg))
            {
                if (_loseSound != null)
                {
                    _loseSound.Play();
                }
                return true;
            }

            return false;
        }

        public override void Destroy()
        {
            // While the scale-in is unfinished, only delayDestroy is set. Nothing is released or
            // passed to the base Destroy, so the references stay valid until then.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _btnData     = null;
            _btnQuit     = null;
            _btnAgain    = null;

            _loseSound   = null;

            base.Destroy();
        }

        void OnClickBtnData(System.Object obj)
        {
            this.SendMessage(DataBtnEvent);
        }

        void OnClickBtnQuit(System.Object obj)
        {
            this.SendMessage(QuitBtnEvent);
        }

        void OnClickBtnAgain(System.Object obj)
        {
            // Example: in a PlunderFight with auto war on, a main object present and a run state
            // that is not LJMSPlunderBattle, a new PlunderReplayFight starts with an empty
            // argument. Otherwise the PlunderFightReplay end action is used. Fight types not
            // listed here do nothing.
            if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight 
                || LJUIHelperFight.Instance.FightType == LJFightType.PlunderReplayFight)
			{
                // GetMain() is tested for null before GetRunState() is called on it. The exact
                // type comparison means a subclass of LJMSPlunderBattle counts as a different
                // state.
                if (LJUIDataExclusiveEquip.Instance.IsAutoWar && LJGame.Instance.GetMain() != null&& LJGame.Instance.GetMain().GetRunState().GetType()!= typeof(LJMSPlunderBattle))
                {
                    LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderReplayFight, String.Empty);
                }
                else
                {
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderFightReplay);
                }
            }
			else if (LJUIHelperFight.Instance.FightType == LJFightType.PlunderAutoFight)
			{
				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PlunderAutoFightReplay);
			}
			else if(    LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight 
					||  LJUIHelperFight.Instance.FightType == LJFightType.ResourceReplayFight
				)
			{
				LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.ResourceFightReplay);
			}
        }

        void OnClickGuideSkillBtn (object obj)
        {
            this.SendMessage(GuideEvent);
        }
    }
}
