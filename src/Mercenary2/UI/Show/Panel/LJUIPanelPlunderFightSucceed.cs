/*
 * Result panel for a plunder fight that shows the amount robbed, a result sentence and the
 * challenger's heroes. IntialValues looks up the widgets, builds five hero slots, fills the labels
 * from the LJUIDataResourceFight singleton and registers OnDataChange. Show clears the slots,
 * parses the challenger record, sorts its heroes by stand position, fills one slot per hero and
 * plays the victory sound. A later rob-end notice rewrites both labels. Destroy releases the
 * slots, removes the handler and resets RobNum to zero. The buttons only send string events
 * through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPlunderFightSucceed : LJUIPanel
    {
        /// <summary>
        /// Event names passed to SendMessage by the button handlers below.
        /// </summary>
        public const string DataBtnEvent = "DataBtnEvent";
        public const string RepeatBtnEvent = "RepeatBtnEvent";
        public const string NextBtnEvent = "NextBtnEvent";

        /// <summary>
        /// Shown in SwitchTop and hidden in SwitchBack.
        /// </summary>
        public Transform _goWinEffect;   //特效

        LJUILabel _labelMoney;      //获取筹码
        LJUILabel _labelSuccess;    //文字info

        LJUIButton _btnData;    //数据按钮
        LJUIButton _btnRestart; //再来一次
        LJUIButton _btnQuit;    //继续

        LJUISound _winSound;    //胜利音效

        /// <summary>
        /// One of the five hero slots, built in IntialValues from widgets whose names end in the
        /// slot number 1 to 5.
        /// </summary>
        class HeroWrapper
        {
            public int HeroId;                //英雄id （-1代表空）

            public GameObject Go;           //英雄所在的物体
            public string TableName;    //英雄所在的Table，星级等级显示需要。
            public LJUILabel LabelLevel;    //等级
            public LJUIImage IconPhoto;     //图片 
            public LJUIImage IconQuality;   //图片边框
            public LJUIImage[] IconStar = new LJUIImage[5]; //星级

            public HeroWrapper()
            {

            }

            /// <summary>
            /// Makes the slot visible and copies the given values into whichever widgets were
            /// found; any widget that is null is skipped.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount)
            {
                HeroId = heroId;

                UIUtils.SetActive(Go, true);

                if (LabelLevel != null)
                {
                    LabelLevel.SetText(heroLevel.ToString());
                }

                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(heroIconId);
                }

                if (IconQuality != null)
                {
                    // The sprite name is the quality number appended to a fixed prefix, so quality
                    // 2 gives "UINewIconHeroQuality2".
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);
                }

                for (int i = 0; i < 5; i++)
                {
                    LJUIImage star = IconStar[i];

                    if (star != null)
                    {
                        // Shows the first starCount stars and hides the rest: starCount 3 shows
                        // stars 0 to 2 and hides 3 and 4; 0 or less hides all of them, and 5 or
                        // more shows all.
                        if (i < starCount)
                        {
                            star.SetVisible(true);
                        }
                        else
                        {
                            star.SetVisible(false);
                        }
                    }
                }

                // Resets the table named by this slot's TableName once the set of visible stars
                // has changed.
                panel.ResetNGUITable(TableName);
            }

            public void Clear()
            {
                // -1 marks the slot as empty.
                HeroId = -1;

                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Destroys the icon and star images and drops every reference, so the wrapper cannot
            /// be used after this.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelLevel = null;

                if (IconPhoto != null)
                {
                    IconPhoto.Destroy();
                    IconPhoto = null;
                }

                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }

                for (int i = 0; i < this.IconStar.Length; i++)
                {
                    this.IconStar[i].Destroy(); 
                    this.IconStar[i] = null;
                }
                this.IconStar = null;
            }
            
        }

        /// <summary>
        /// Slot i is built from the widgets ending in i+1, and Show fills them in stand-position
        /// order.
        /// </summary>
        List<HeroWrapper> _heros = new List<HeroWrapper>();


        public LJUIPanelPlunderFightSucceed(int id)
            : base(id)
        {
           
        }

        public override void IntialValues()
        {
            this._goWinEffect = FindChild("TX_WIN");//胜利特效

            this._labelMoney = this.FindWidget<LJUILabel>("LJUILabelMoney");    //抢得筹码
            this._btnData = this.FindWidget<LJUIButton>("LJUIButtonData");  //数据按钮
            this._btnQuit = this.FindWidget<LJUIButton>("LJUIButtonContinue");  //继续按钮

            this._winSound = this.FindWidget<LJUISound>("LJUIVictorySound");    //胜利音效

            this._labelSuccess = this.FindWidget<LJUILabel>("LJUILabelEngraveStore");   //文字说明


            this._btnQuit.AddMsgHandler(OnClickBtnNext);
            

            this._btnData.AddMsgHandler(OnClickBtnData);

            // Each slot's star widgets are named star number first, then slot number: slot 2, star
            // 3 is "3LJUIImageStar2".
            for (int i = 1; i <= 5; i++)
            {
                HeroWrapper hero = new HeroWrapper();

                hero.Go = FindChild("LJUIHero" + i).gameObject;
                hero.LabelLevel = this.FindWidget<LJUILabel>("LJUILabelLevelInfo" + i);
                hero.IconPhoto = this.FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);
                hero.IconQuality = this.FindWidget<LJUIImage>("LJUIImageQualityGray" + i);

                for (int j = 1; j <= 5; j++)
                {
                    string path = j + "LJUIImageStar" + i;

                    hero.IconStar[j - 1] = this.FindWidget<LJUIImage>(path);
                }

                // Matches the table name that FillData passes to ResetNGUITable.
                hero.TableName = "LJUIStar" + i;
                
                _heros.Add(hero);

            }

            // Fills the labels from the current singleton value; Show fills them again each time
            // it runs.
            this._labelMoney.SetText(LJUIDataResourceFight.Instance.RobNum.ToString());

            // A nonzero amount uses "PlunderSucceed" and zero uses "PlunderSucceed1"; both get the
            // same amount as their argument.
            if (LJUIDataResourceFight.Instance.RobNum != 0)
            {

                _labelSuccess.SetText(LJUIUtils.Instance.GetString("PlunderSucceed", new string[] { LJUIDataResourceFight.Instance.RobNum.ToString() }));
            }
            else
            {

                _labelSuccess.SetText(LJUIUtils.Instance.GetString("PlunderSucceed1", new string[] { LJUIDataResourceFight.Instance.RobNum.ToString() }));

            }


            // Registers for data changes with IdDtResourceFight; Destroy removes the same handler with the
            // same id.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));
        }


        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // If the base panel refuses to show, the slots and labels are left as they were.
            if (false == base.Show(arg))
            {
                return false;
            }

            //填充所有英雄信息
            ClearHero();

            // With no challenger record, every slot stays hidden after ClearHero.
            if (LJUIDataResourceFight.Instance.FightePrepareResult.Challenger != null)
            {

                List<LJDtHero> listRecordHero = this.ConvertRecordHero(LJStringConvertPlayer.Parse(LJUIDataResourceFight.Instance.FightePrepareResult.Challenger) as LJParsePlayer);

                for (int i = 0; i < listRecordHero.Count; i++)
                {
                    int heroId = listRecordHero[i].Id;

                    int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);

                    int level = listRecordHero[i].Level;

                    // Quality and Star pass through a byte cast, so the int handed to FillData is
                    // in 0 to 255.
                    int heroQuality = (byte)listRecordHero[i].Quality;

                    int heroStar = (byte)listRecordHero[i].Star;

                    // The list order sets the slot, so the hero with the lowest stand position
                    // goes into slot 1.
                    _heros[i].FillData(this, heroId, heroIconId, heroQuality, level, heroStar);

                }

            }

            this._labelMoney.SetText(LJUIDataResourceFight.Instance.RobNum.ToString());

            if (LJUIDataResourceFight.Instance.RobNum != 0)
            {

                _labelSuccess.SetText(LJUIUtils.Instance.GetString("PlunderSucceed", new string[] { LJUIDataResourceFight.Instance.RobNum.ToString() }));

            }
            else
            {

                _labelSuccess.SetText(LJUIUtils.Instance.GetString("PlunderSucceed1", new string[] { LJUIDataResourceFight.Instance.RobNum.ToString() }));

            }


            // The sound plays on every successful Show, not only on the first one.
            if (_winSound != null)
            {
                _winSound.Play();
            }

            return true;
        }

        //
        //将获得的队伍信息转换成Hero
        //
        private List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
        {
            //从自己来描述从队伍反序列化英雄
            Dictionary<int, LJGameLivingAbstarct> deserializeHeroes = LJStringConvertPlayer.Deserialize(parsePlayer);

            List<LJDtHero> listCharHero = new List<LJDtHero>();

            // Each hero is converted by its index in parsePlayer.Heroes, using the dictionary
            // built by Deserialize.
            for (int i = 0; i < parsePlayer.Heroes.Count; i++)
            {
                LJPDtHero hero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, deserializeHeroes);

                listCharHero.Add(hero);
            }

            //排序，根据站位来排序
            listCharHero.Sort(
                    delegate(LJDtHero hero1, LJDtHero hero2)
                    {
                        // Ascending by stand position: positions 3, 1, 2 come out as 1, 2, 3.
                        // List.Sort is not stable, so heroes with equal positions may come out in
                        // either order.
                        return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition);
                    }
                );

            return listCharHero;
        }

        //
        //清除所有英雄的信息
        //
        private void ClearHero()
        {

            // Clears every slot, so heroes left over from an earlier Show are hidden before the
            // new ones are filled.
            for (int i = 0; i < this._heros.Count; i++)
            {
                if (this._heros[i] != null)
                {
                    this._heros[i].Clear();
                }
            }
        }


        bool _isInit;
        public override void OnUpdate()
        {
            // base.OnUpdate runs only while _isInit is true, and Destroy sets it to false.
            if (!_isInit)
                return;

            base.OnUpdate();
        }
        public override void Destroy()
        {
            this._isInit = false;

            // While the scale animation is unfinished, Destroy only sets delayDestroy and returns;
            // nothing is released and the handler stays registered on that call.
            if (false == isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _labelMoney = null;
            _labelSuccess = null;

            _btnData = null;
            _btnRestart = null;
            _btnQuit = null;

            _winSound = null;


            // Releases each slot before clearing the list, because Release destroys the widgets
            // each slot holds.
            if (_heros != null)
            {

                for (int i = 0; i < _heros.Count; i++)
                {
                    _heros[i].Release();
                    _heros[i] = null;
                }

                _heros.Clear();
                _heros = null;
            }

            // Removes the handler that IntialValues added, using the same data id and method.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));

            // Resets the shared amount, so later reads of the singleton see zero until new data is
            // written.
            LJUIDataResourceFight.Instance.RobNum = 0;


            base.Destroy();
        }

        public override void SwitchBack()
        {
            // The effect is hidden before the base switch, while SwitchTop shows it again only
            // after its base call.
            NGUITools.SetActiveSelf(this._goWinEffect.gameObject, false);

            base.SwitchBack();
        }

        public override void SwitchTop()
        {
            base.SwitchTop();

            NGUITools.SetActiveSelf(this._goWinEffect.gameObject, true);
        }

        //
        // 数据按钮
        //
        private void OnClickBtnData(object obj)
        {
            SendMessage(DataBtnEvent);
        }


        //
        //再来一次按钮
        //
        private void OnClickBtnRepeat(object obj)
        {
            SendMessage(RepeatBtnEvent);
        }

        //
        //继续按钮
        //
        private void OnClickBtnNext(object obj)
        {
            SendMessage(NextBtnEvent);
        }

        //
        // 数据改变了
        //
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Ignores changes that arrive once the panel's cached transform is gone.
            if (this.cachedTransform == null)
            {
                return;
            }

            if (data is LJDtResourceFight)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam operationParam = changeParams[i];

                    // Only rob-end notices are handled. If one batch holds several, the labels end
                    // up showing the last notice's amount.
                    if (operationParam is LJDtResourceFight.OPCharResourceRobEndNotice)
                    {
                        LJDtResourceFight.OPCharResourceRobEndNotice charResourceRobEndNotice = operationParam as LJDtResourceFight.OPCharResourceRobEndNotice;


                        // The amount shown here comes from the notice itself, not from the
                        // singleton that Show reads.
                        this._labelMoney.SetText(charResourceRobEndNotice.RobNum.ToString());

                        // Uses the same rule as Show: a nonzero amount takes "PlunderSucceed" and
                        // zero takes "PlunderSucceed1".
                        if (charResourceRobEndNotice.RobNum != 0)
                        {

                            _labelSuccess.SetText(LJUIUtils.Instance.GetString("PlunderSucceed", new string[] { charResourceRobEndNotice.RobNum.ToString() }));
                        }
                        else
                        {

                            _labelSuccess.SetText(LJUIUtils.Instance.GetString("PlunderSucceed1", new string[] { charResourceRobEndNotice.RobNum.ToString() }));

                        }

                    }
                }
            }
        }
    }
}
