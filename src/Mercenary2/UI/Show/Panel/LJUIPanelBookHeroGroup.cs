/*
 * Shows one hero's entry in a book-style panel with three tabs: general info, skills and
 * equipment. Show sends four data queries that all answer into OnDataQuery. That method caches
 * three skill configuration tables and the player's record for the current hero, and once all
 * three tables are present it runs FillData. FillData fills only the wrapper for the selected tab,
 * hides the other two, refreshes the page counter and sets _isInit, which lets OnUpdate run. The
 * info and skill tabs load a hero model and a target dummy inside a small LJSingleBattle so skill
 * actions can be previewed, while the equipment tab hides the model. Page turns go through
 * LJBookMaker captures, and holding a skill button shows a tips panel that OnUpdate closes again
 * shortly after.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Character;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Character.UI;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Panel controller for the hero book page; widgets are located by name in IntialValues, and
    /// the three nested wrappers own the per-tab widgets.
    /// </summary>
    public class LJUIPanelBookHeroGroup : LJUIPanel
    {
        /// <summary>
        /// Event name raised through SendMessage when the change button is clicked; listeners
        /// outside this class react to it.
        /// </summary>
        public const string ClickChangeBtnEvent = "ClickChangeBtnEvent";

        /// <summary>
        /// Event name raised when the exclusive-equipment button is clicked.
        /// </summary>
        public const string ClickSwitchToExclusiveBtn = "ClickSwitchToExclusiveBtn";

        /// <summary>
        /// Each wrapper is created with the panel so the Find*Widget methods can fill it during
        /// IntialValues; Destroy releases it and sets the field to null.
        /// </summary>
        private HeroInfoWrapper _heroInfoWrapper = new HeroInfoWrapper();

        private HeroSkillWrapper _heroSkillWrapper = new HeroSkillWrapper();

        private HeroEquipWrapper _heroEquipWrapper = new HeroEquipWrapper();

        private LJUIButton _btnBack;

        private LJUIButton _btnChange;

        private LJUIButton _btnLeftPage;

        private LJUIButton _btnRightPage;

        private LJUIButton m_BtnSwitchToExclusive;

        private LJUIToggleButton m_BtnSwitchToBookMain;

        private LJUITab _tabGroup;

        /// <summary>
        /// Root of the 3D model display; FillHeroModel activates it for the info and skill tabs and
        /// UnFillHeroModel deactivates it for the equipment tab.
        /// </summary>
        private GameObject _heroModelGo;

        /// <summary>
        /// Parent transform of the hero model; OnHeroModelLoaded moves and scales this node, not
        /// the model itself.
        /// </summary>
        private GameObject _modelBindGo;

        /// <summary>
        /// Parent transform of the target dummy; PlaySkillAction moves it forward so the target
        /// sits at the skill's preview distance.
        /// </summary>
        private GameObject _targetBindGo;

        /// <summary>
        /// Receives the hero entity's transform in OnHeroModelLoaded so the displayed model can be
        /// controlled.
        /// </summary>
        private LJBhvModelController _modelController;

        private LJUIButton _btnCommet;

        /// <summary>
        /// Hero fighter shown in the panel; it is rebuilt each time FillHeroModel switches to a
        /// different hero.
        /// </summary>
        private LJUIFighter _modelEntity;

        /// <summary>
        /// Dummy fighter that skill previews are aimed at; it is loaded from a fixed resource id
        /// alongside the hero.
        /// </summary>
        private LJUIFighter _targetEntity;

        /// <summary>
        /// Pairs the hero (attacker list) with the dummy (defender list) so OnUpdate can advance
        /// effects and sounds of previewed skills.
        /// </summary>
        private LJSingleBattle battle;

        /// <summary>
        /// The three tables are filled in any order by OnDataQuery; FillData runs only when all of
        /// them are non-null, and PlaySkillAction walks skill, then battle skill, then action.
        /// </summary>
        private LJDtSkillCfg _cfgSkill;

        private LJDtBattleSkillCfg _cfgBattleSkill;

        private LJDtSkillActionCfg _cfgSkillAction;

        /// <summary>
        /// 0 is the info tab, 1 the skill tab and 2 the equipment tab; FillData compares against
        /// these values.
        /// </summary>
        private int _selectedTabIndex;

        /// <summary>
        /// Set only after the hero table lookup succeeds, so repeated FillHeroModel calls for the
        /// same hero keep the loaded model.
        /// </summary>
        private int _curModelHeroId;

        /// <summary>
        /// True from a Hold event until OnUpdate closes the tips panel; while it is set, a normal
        /// tap on a skill button does not play the skill.
        /// </summary>
        private bool holdBtn;

        /// <summary>
        /// Set at the end of FillData and cleared in Destroy; OnUpdate does nothing while it is
        /// false.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Position and total filled by LJUIDataBook.GetCurHeroIndex and shown as "current/total"
        /// in m_PageLabel.
        /// </summary>
        private int m_CurIndex;
        private int m_TotalNum;

        private LJUILabel m_PageLabel;

        public LJUIPanelBookHeroGroup(int id) : base(id)
        {
        }

        /// <summary>
        /// Finds all widgets and child objects by name, fills the wrappers and attaches click
        /// handlers. The initial tab is selected before OnTabChange is attached, so that first
        /// selection does not go through the handler.
        /// </summary>
        public override void IntialValues()
        {
            _btnBack = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnChange = FindWidget<LJUIButton>("LJUIButtonChange");
            _btnLeftPage = FindWidget<LJUIButton>("LJUIButtonLeft");
            _btnRightPage = FindWidget<LJUIButton>("LJUIButtonRight");
            _tabGroup = FindWidget<LJUITab>("LJUITabGroup");
            this._btnCommet = FindWidget<LJUIButton>("LJUIButtonAppraise");
            m_PageLabel = FindWidget<LJUILabel>("LJUILabelPageQuantity");
            m_BtnSwitchToExclusive = FindWidget<LJUIButton>("LJUIButtonExclusiveEquip");
            m_BtnSwitchToBookMain = FindWidget<LJUIToggleButton>("LJUIButtonEquipHero");
            // The book-main toggle starts switched on, and its click goes to OnClickBackBtn (see
            // below), so it closes the panel the same way the close button does.
            m_BtnSwitchToBookMain.SetToggleState(true);

            FindHeroInfoWidget();
            FindHeroSkillWidget();
            FindHeroEquipWidget();

            _heroModelGo = FindChild("HeroModel").gameObject;
            _modelBindGo = FindChild("ModelBindPoint").gameObject;
            _targetBindGo = FindChild("TargetBindPoint").gameObject;
            _modelController = _heroModelGo.GetComponent<LJBhvModelController>();

            _tabGroup.SelectTab(_selectedTabIndex);
            _tabGroup.AddMsgHandler(OnTabChange);

            _btnBack.AddMsgHandler(OnClickBackBtn);
            _btnChange.AddMsgHandler(OnClickChangeBtn);
            _btnLeftPage.AddMsgHandler(OnClickLeftPageBtn);
            _btnRightPage.AddMsgHandler(OnClickRightPageBtn);
            this._btnCommet.AddMsgHandler(OnClickComment);

            m_BtnSwitchToExclusive.AddMsgHandler(OnClickSwitchToExclusiveBtn);
            m_BtnSwitchToBookMain.AddMsgHandler(OnClickBackBtn);
        }

        /// <summary>
        /// Returns false without querying if the base panel refuses to show. Otherwise it asks for
        /// the three skill tables and the player's hero data, all answered by OnDataQuery. Replies
        /// may come in any order, so nothing here fills the panel directly.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg)) return false;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgSkill, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgBattleSkill, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgSkillAction, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPHero()));
            return true;
        }

        /// <summary>
        /// The early return comes before base.OnUpdate, so even the base update is skipped until
        /// the first FillData.
        /// </summary>
        public override void OnUpdate()
        {
            if (!_isInit) return;
            base.OnUpdate();

            if (_modelEntity != null)
                _modelEntity.UpdateEditor();
            if (battle != null)
                battle.UpdateEffectAndSound(Time.deltaTime);

            // The tips flag lives in the shared LJUIDataHero instance and is set by
            // OnClickSkillBtn on a Hold event.
            if (LJUIDataHero.Instance.skillTipsPanelShow)
            {
                // Closes the tips once more than 0.3 seconds of server time have passed since time
                // was last stamped by a Hold event, and clears holdBtn so taps play skills again.
                if ((LJTime.ServerTime - time).TotalSeconds > 0.3f)
                {
                    LJUIDataHero.Instance.skillTipsPanelShow = false;
                    holdBtn = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI,
                                                new LJMsgUIHide(LJUIGlobal.IdUISkillTips));
                }
            }
        }

        /// <summary>
        /// _isInit is cleared first so OnUpdate stops even when teardown is deferred. If the scale
        /// animation has not finished, only delayDestroy is set and the method returns, leaving
        /// every reference in place.
        /// </summary>
        public override void Destroy()
        {
            _isInit = false;

            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            _btnBack = null;
            _btnChange = null;
            _btnLeftPage = null;
            _btnRightPage = null;
            _tabGroup = null;

            _heroModelGo = null;
            _modelBindGo = null;
            _targetBindGo = null;

            _modelController = null;

            m_PageLabel = null;

            m_BtnSwitchToExclusive = null;
            m_BtnSwitchToBookMain = null;

            // Wrapper Release destroys the image widgets it holds and drops its other references;
            // the null checks keep this step from running twice.
            if (_heroInfoWrapper != null)
            {
                _heroInfoWrapper.Release();
                _heroInfoWrapper = null;
            }

            if (_heroSkillWrapper != null)
            {
                _heroSkillWrapper.Release();
                _heroSkillWrapper = null;
            }

            if (_heroEquipWrapper != null)
            {
                _heroEquipWrapper.Release();
                _heroEquipWrapper = null;
            }

            _cfgSkill = null;
            _cfgBattleSkill = null;
            _cfgSkillAction = null;

            // Battle effects and sounds are destroyed before the fighters that produce them.
            if (battle != null)
            {
                battle.DestroyEffectAndSound();
                battle = null;
            }

            if (_modelEntity != null)
            {
                _modelEntity.Destroy();
                _modelEntity = null;
            }
            if (_targetEntity != null)
            {
                _targetEntity.Destroy();
                _targetEntity = null;
            }

            base.Destroy();
        }

        /// <summary>
        /// Fills the info-tab wrapper with its group object, name and intro labels, three attribute
        /// labels and three profession icons.
        /// </summary>
        private void FindHeroInfoWidget()
        {
            _heroInfoWrapper.Panel = this;
            _heroInfoWrapper.Go = FindChild("LJUIGroupInfo").gameObject;
            _heroInfoWrapper.LabelHeroName = FindWidget<LJUILabel>("LJUILabelHeroInfoName1");
            _heroInfoWrapper.LabelHeroIntro = FindWidget<LJUILabel>("LJUILabelHeroIntroduce");
            _heroInfoWrapper.LabelStrNum = FindWidget<LJUILabel>("LJUILabelPowerInfo");
            _heroInfoWrapper.LabelAgiNum = FindWidget<LJUILabel>("LJUILabelBrainInfo");
            _heroInfoWrapper.LabelIntNum = FindWidget<LJUILabel>("LJUILabelQuickInfo");
            _heroInfoWrapper.ImgHeroType1 = FindWidget<LJUIImage>("LJUIImageInfoType1");
            _heroInfoWrapper.ImgHeroType2 = FindWidget<LJUIImage>("LJUIImageInfoType2");
            _heroInfoWrapper.ImgHeroType3 = FindWidget<LJUIImage>("LJUIImageInfoType3");
        }

        /// <summary>
        /// Fills the skill-tab wrapper. Trs1 is skill button 1 and Trs2 is skill button 3, and
        /// GetSkillTrs uses them as the anchor for each pair of buttons when placing the tips
        /// panel.
        /// </summary>
        private void FindHeroSkillWidget()
        {
            _heroSkillWrapper.Panel = this;
            _heroSkillWrapper.Go = FindChild("LJUIGroupSkill").gameObject;
            _heroSkillWrapper.TrsSkills = FindChild("LJUISkill2");
            _heroSkillWrapper.LabelHeroName = FindWidget<LJUILabel>("LJUILabelHeroSkillName1");
            _heroSkillWrapper.LabelSkill1 = FindWidget<LJUILabel>("LJUILabelSkillName1");
            _heroSkillWrapper.LabelSkill2 = FindWidget<LJUILabel>("LJUILabelSkillName2");
            _heroSkillWrapper.LabelSkill3 = FindWidget<LJUILabel>("LJUILabelSkillName3");
            _heroSkillWrapper.LabelSkill4 = FindWidget<LJUILabel>("LJUILabelSkillName4");
            _heroSkillWrapper.ImgSkill1 = FindWidget<LJUIImage>("LJUIImageSkill1");
            _heroSkillWrapper.ImgSkill2 = FindWidget<LJUIImage>("LJUIImageSkill2");
            _heroSkillWrapper.ImgSkill3 = FindWidget<LJUIImage>("LJUIImageSkill3");
            _heroSkillWrapper.ImgSkill4 = FindWidget<LJUIImage>("LJUIImageSkill4");
            _heroSkillWrapper.ImgSkillPlay1 = FindWidget<LJUIImage>("LJUIImagePlay1");
            _heroSkillWrapper.ImgSkillPlay2 = FindWidget<LJUIImage>("LJUIImagePlay2");
            _heroSkillWrapper.ImgSkillPlay3 = FindWidget<LJUIImage>("LJUIImagePlay3");
            _heroSkillWrapper.ImgSkillPlay4 = FindWidget<LJUIImage>("LJUIImagePlay4");
            _heroSkillWrapper.ImgHeroType1 = FindWidget<LJUIImage>("LJUIImageSkillType1");
            _heroSkillWrapper.ImgHeroType2 = FindWidget<LJUIImage>("LJUIImageSkillType2");
            _heroSkillWrapper.ImgHeroType3 = FindWidget<LJUIImage>("LJUIImageSkillType3");

            _heroSkillWrapper.Trs1 = FindChild("LJUIButtonSkill1");
            _heroSkillWrapper.Trs2 = FindChild("LJUIButtonSkill3");

            // Wires LJUIButtonSkill1 to LJUIButtonSkill4. Each button reports both clicks and
            // holds, and its userData is its one-based slot ("1" to "4"), which GetSkillId and
            // GetSkillTrs read back.
            for (int i = 1; i < 5; i++)
            {
                LJUIButton skillCell = FindWidget<LJUIButton>("LJUIButtonSkill" + i);
                skillCell.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                skillCell.userData = i.ToString();
                skillCell.AddMsgHandler(OnClickSkillBtn);
            }
        }

        /// <summary>
        /// Fills the equipment-tab wrapper. It holds 15 hero icons with 15 selection arrows, one
        /// pair per quality step, and 6 equipment slots, all found by one-based name suffixes.
        /// </summary>
        private void FindHeroEquipWidget()
        {
            _heroEquipWrapper.Panel = this;
            _heroEquipWrapper.Go = FindChild("LJUIGroupEquip").gameObject;
            _heroEquipWrapper.LabelHeroName = FindWidget<LJUILabel>("LJUILabelEquipHeroName2");
            _heroEquipWrapper.ImgHeroType1 = FindWidget<LJUIImage>("LJUIImageEquipType1");
            _heroEquipWrapper.ImgHeroType2 = FindWidget<LJUIImage>("LJUIImageEquipType2");
            _heroEquipWrapper.ImgHeroType3 = FindWidget<LJUIImage>("LJUIImageEquipType3");

            for (int i = 0; i < _heroEquipWrapper.ImgHeroIcons.Length; i++)
            {
                int nIndex = i + 1;
                _heroEquipWrapper.ImgHeroIcons[i] = FindWidget<LJUIImage>("LJUIImageHeroIcon" + nIndex);
            }
            // Uses the icon array's length as the bound; both arrays are created with 15 entries.
            for (int i = 0; i < _heroEquipWrapper.ImgHeroIcons.Length; i++)
            {
                int nIndex = i + 1;
                _heroEquipWrapper.ImgHeroSelect[i] = FindWidget<LJUIImage>("LJUIImageTargetArrow" + nIndex);
            }

            for (int i = 0; i < _heroEquipWrapper.Equips.Length; i++)
            {
                int nIndex = i + 1;
                _heroEquipWrapper.Equips[i] = new EquipWrapper();
                _heroEquipWrapper.Equips[i].ImgPhoto = FindWidget<LJUIImage>("LJUIImageEquipIcon" + nIndex);
                _heroEquipWrapper.Equips[i].ImgQuality = FindWidget<LJUIImage>("LJUIImageEquipSide" + nIndex);
            }

            // Hero quality buttons store a one-based userData ("1" to "15"). OnClickQualityBtn
            // turns it into CurCheckHeroQuality, which later indexes ImgHeroSelect at quality
            // minus 1.
            for (int i = 0; i < _heroEquipWrapper.ImgHeroIcons.Length; i++)
            {
                int nIndex = i + 1;
                LJUIButton btnIcon = FindWidget<LJUIButton>("LJUIButtonFightHero" + nIndex);
                btnIcon.userData = nIndex.ToString();
                btnIcon.AddMsgHandler(OnClickQualityBtn);
            }
            // Equipment buttons store a zero-based userData ("0" to "5"), used directly as the
            // index into Equips by OnClickEquipBtn.
            for (int i = 0; i < _heroEquipWrapper.Equips.Length; i++)
            {
                int nIndex = i + 1;
                LJUIButton btnIcon = FindWidget<LJUIButton>("LJUIButtonSelectEquip" + nIndex);
                btnIcon.userData = i.ToString();
                btnIcon.AddMsgHandler(OnClickEquipBtn);
            }
        }

        /// <summary>
        /// Tests each reply against every expected type and caches or stores it. The player reply
        /// stores the entry for the book's current hero into LJUIDataHero. After any reply,
        /// FillData runs if all three skill tables are cached, so it can run more than once, for
        /// example when the player reply arrives after the tables.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtSkillCfg)
                {
                    _cfgSkill = data as LJDtSkillCfg;
                }
                if (data is LJDtBattleSkillCfg)
                {
                    _cfgBattleSkill = data as LJDtBattleSkillCfg;
                }
                if (data is LJDtSkillActionCfg)
                {
                    _cfgSkillAction = data as LJDtSkillActionCfg;
                }
                if (data is LJDtPlayerMe)
                {
                    LJDtPlayerMe playData = data as LJDtPlayerMe;
                    LJUIDataHero.Instance.heroInfo = playData.GetHero(LJUIDataBook.Instance.CurCheckHeroId);
                }

                if (_cfgSkill != null && _cfgBattleSkill != null && _cfgSkillAction != null)
                {
                    FillData();
                }
            }
        }

        /// <summary>
        /// Shows the comment button only when the reply carries non-null HeroCommentInfo; replies
        /// of other types leave it unchanged.
        /// </summary>
        private void HeroCommentData(LJData data)
        {
            if (data != null)
            {
                if (data is LJDtHeroComment)
                {
                    LJDtHeroComment heroComment = data as LJDtHeroComment;
                    if (heroComment.HeroCommentInfo == null)
                        this._btnCommet.Visible = false;
                    else
                        this._btnCommet.Visible = true;
                }
            }
        }

        /// <summary>
        /// Returns at once if the panel's transform is gone. It asks for comment data with Refresh
        /// set on every call, fills the selected tab and clears the other two. It then updates the
        /// page label, for example "3/10" when GetCurHeroIndex returns 3 and 10, and finally sets
        /// _isInit.
        /// </summary>
        private void FillData()
        {
            if (cachedTransform == null)
            {
                return;
            }
            LJDtHeroComment.QPHeroComment qpData = new LJDtHeroComment.QPHeroComment();
            qpData.Refresh = true;
            qpData.HeroId = LJUIDataBook.Instance.CurCheckHeroId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtHeroComment, HeroCommentData, qpData));

            if (_selectedTabIndex == 0)
            {
                _heroInfoWrapper.FillData(LJUIDataBook.Instance.CurCheckHeroId);
                _heroSkillWrapper.Clear();
                _heroEquipWrapper.Clear();
            }

            if (_selectedTabIndex == 1)
            {
                _heroInfoWrapper.Clear();
                _heroSkillWrapper.FillData(LJUIDataBook.Instance.CurCheckHeroId, _cfgSkill);
                _heroEquipWrapper.Clear();
            }

            if (_selectedTabIndex == 2)
            {
                _heroInfoWrapper.Clear();
                _heroSkillWrapper.Clear();
                _heroEquipWrapper.FillData(LJUIDataBook.Instance.CurCheckHeroId, LJUIDataBook.Instance.CurCheckHeroQuality);
            }

            LJUIDataBook.Instance.GetCurHeroIndex(out m_CurIndex, out m_TotalNum);
            m_PageLabel.SetText(string.Format("{0}/{1}", m_CurIndex, m_TotalNum));

            _isInit = true;
        }

        /// <summary>
        /// The model root is activated even when the same hero is requested. For a new hero it
        /// destroys the old fighters and effects, starts loading a new hero and dummy, and builds
        /// the battle right away with the not-yet-loaded fighters. The load callbacks place them
        /// later. An unknown hero id returns early and leaves the previous model in place.
        /// </summary>
        public void FillHeroModel(int heroId)
        {
            UIUtils.SetActive(_heroModelGo, true);
            if (heroId == _curModelHeroId)
            {
                return;
            }

            LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
            if (heroTab == null)
            {
                return;
            }
            _curModelHeroId = heroId;

            if (_modelEntity != null)
            {
                _modelEntity.Destroy();
            }
            if (_targetEntity != null)
            {
                _targetEntity.Destroy();
            }
            if (battle != null)
            {
                battle.DestroyEffectAndSound();
            }

            _modelEntity = new LJUIFighter();
            _modelEntity.Load(heroTab.ModelResId, OnHeroModelLoaded);

            _targetEntity = new LJUIFighter();
            // The dummy always uses this fixed resource id, whatever the hero.
            _targetEntity.Load(116003, OnTargetlLoaded);

            var listAtt = new List<LJFighter>();
            var listDef = new List<LJFighter>();
            listAtt.Add(_modelEntity);
            listDef.Add(_targetEntity);
            battle = new LJSingleBattle(listAtt, listDef);
        }

        public void UnFillHeroModel()
        {
            UIUtils.SetActive(_heroModelGo, false);
        }

        /// <summary>
        /// Reads BookUIZoom as scale at index 0, x offset at 1 and y offset at 2, with z fixed at
        /// 7. For example [1.2, 0.5, -1] puts the bind point at (0.5, -1, 7) with uniform scale
        /// 1.2. The model is then reset to zero position and unit scale, so only the bind point
        /// positions it.
        /// </summary>
        private void OnHeroModelLoaded()
        {
            LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(_curModelHeroId);
            if (heroTab != null)
            {
                float heroScale = heroTab.BookUIZoom[0];
                float offsetX = heroTab.BookUIZoom[1];
                float offsetY = heroTab.BookUIZoom[2];

                _modelBindGo.transform.localPosition = new Vector3(offsetX, offsetY, 7f);
                _modelBindGo.transform.localScale = new Vector3(heroScale, heroScale, heroScale);
            }

            AddChild("ModelBindPoint", _modelEntity.GameObj.transform);
            _modelEntity.GameObj.transform.localPosition = Vector3.zero;
            _modelEntity.GameObj.transform.localScale = Vector3.one;

            NGUITools.SetActive(_modelEntity.GameObj, true);
            // The book layer is applied to the whole model root, which now includes the newly
            // parented hero.
            NGUITools.SetLayer(_heroModelGo, (int) LayerMask.Book);

            // The hero's shadow child, if any, is deactivated in the book view.
            LJBhvShadow shadow = _modelEntity.GameObj.transform.GetComponentInChildren<LJBhvShadow>();
            if (shadow != null)
            {
                shadow.transform.gameObject.SetActive(false);
            }

            // Starts the looping stand animation on the stand layer, so the hero idles until a
            // skill action plays.
            _modelEntity.entity.PlayAnim("stand", (byte)AnimationPlayMode.LOOP, 1f, (int)FighterAnimationLayer.Stand);

            _modelController.SetControlObject(_modelEntity.entity.Trans);
        }

        /// <summary>
        /// Parents the dummy under its bind point with zero position and unit scale; its distance
        /// is set per skill in PlaySkillAction.
        /// </summary>
        private void OnTargetlLoaded()
        {
            AddChild("TargetBindPoint", _targetEntity.GameObj.transform);
            _targetEntity.GameObj.transform.localPosition = Vector3.zero;
            _targetEntity.GameObj.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Resolves skill, then battle skill, then skill action, and returns silently if any link
        /// is missing. It also ignores new requests while an action is still playing.
        /// </summary>
        private void PlaySkillAction(int skillid)
        {
            LJDtSkillTab _skillTab = _cfgSkill.GetTab(skillid) as LJDtSkillTab;
            if (_skillTab == null) return;
            LJDtBattleSkillTab _battleSkillTab = _cfgBattleSkill.GetTab(_skillTab.BattleSkillId) as LJDtBattleSkillTab;
            if (_battleSkillTab == null) return;
            LJDtSkillActionTab _skillActionTab = _cfgSkillAction.GetTab(_battleSkillTab.ActionId) as LJDtSkillActionTab;
            if (_skillActionTab == null) return;

            if (_modelEntity.ActionPlayer.IsPlaying())
            {
                return;
            }

            // The dummy is placed straight ahead at the skill's preview distance; an
            // UiShowDistance of 3 gives local position (0, 0, 3).
            _targetBindGo.transform.localPosition = Vector3.forward * _battleSkillTab.UiShowDistance;
            
            // The list starts with the hero and then repeats the dummy once per damage time; two
            // damage times give [hero, dummy, dummy].
            var listAtt = new List<LJFighter>();
            listAtt.Add(_modelEntity);

            for (int j = 0; j < _battleSkillTab.DemageTime.Count; j++)
            {
                listAtt.Add(_targetEntity);
            }

            _modelEntity.ActionPlayer.PlayAction(_skillActionTab, listAtt, false);
        }

        /// <summary>
        /// Resumes the hero's animation after a page turn; skipped if the panel's transform is
        /// gone.
        /// </summary>
        private void PlayHeroModelAnim()
        {
            if (cachedTransform == null)
            {
                return;
            }
            _modelEntity.entity.SetAnimPause(false);
        }

        /// <summary>
        /// Pauses the hero's animation while the page-turn capture runs; skipped if the panel's
        /// transform is gone.
        /// </summary>
        private void PauseHeroModelAnim()
        {
            if (cachedTransform == null)
            {
                return;
            }
            _modelEntity.entity.SetAnimPause(true);
        }

        /// <summary>
        /// Used by both the close button and the book-main toggle; it raises the base class's close
        /// event.
        /// </summary>
        private void OnClickBackBtn(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }

        private void OnClickChangeBtn(object data)
        {
            SendMessage(ClickChangeBtnEvent);
        }

        private void OnClickSwitchToExclusiveBtn(object data)
        {
            SendMessage(ClickSwitchToExclusiveBtn);
        }

        /// <summary>
        /// Moves the book to the previous hero and locks both page buttons. When the old page has
        /// been captured, the panel is refilled with the new hero and the model paused. When the
        /// new page has been captured, the model resumes and the buttons unlock. The last argument
        /// is true here and false for the right-page turn.
        /// </summary>
        private void OnClickLeftPageBtn(object data)
        {
            LJUIDataBook.Instance.CheckLeftSideHero();

            DisableWidget();
            LJBookMaker.Instance.CaptureOldTex(() =>
            {
                FillData();
                PauseHeroModelAnim();
            });

            LJBookMaker.Instance.CaptureNewTex(null, () =>
            {
                PlayHeroModelAnim();
                EnableWidget();
            }, true);
        }

        /// <summary>
        /// Same sequence as the left-page turn, moving to the next hero and passing false as the
        /// last capture argument.
        /// </summary>
        private void OnClickRightPageBtn(object data)
        {
            LJUIDataBook.Instance.CheckRightSideHero();

            DisableWidget();
            LJBookMaker.Instance.CaptureOldTex(() =>
            {
                FillData();
                PauseHeroModelAnim();
            });

            LJBookMaker.Instance.CaptureNewTex(null, () =>
            {
                PlayHeroModelAnim();
                EnableWidget();
            }, false);
        }

        /// <summary>
        /// Stores the current hero id in LJUIDataHero for the comment panel, then shows it as a
        /// modal that closes automatically and has a blurred background.
        /// </summary>
        private void OnClickComment(object data)
        {
            LJUIDataHero.Instance.HeroId = LJUIDataBook.Instance.CurCheckHeroId;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            arg.IsShowBlurBg = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, 
                new LJMsgUIShow(LJUIGlobal.IdHeroComment, arg));
        }

        /// <summary>
        /// Sets the previewed quality from the button's one-based userData and refills the selected
        /// tab; only the equipment tab reads the quality.
        /// </summary>
        private void OnClickQualityBtn(object data)
        {
            LJUIButton btn = data as LJUIButton;
            int id = Convert.ToInt32(btn.userData);
            LJUIDataBook.Instance.CurCheckHeroQuality = id;
            FillData();
        }

        /// <summary>
        /// Reads the equipment id recorded by the slot's last FillData, stores it in LJUIDataBook
        /// and opens the equipment info panel.
        /// </summary>
        private void OnClickEquipBtn(object data)
        {
            LJUIButton btn = data as LJUIButton;
            int index = Convert.ToInt32(btn.userData);
            LJUIDataBook.Instance.CurCheckEquipId = _heroEquipWrapper.Equips[index].EquipId;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookEquipInfo);
        }

        /// <summary>
        /// Server time of the latest Hold event; OnUpdate measures the 0.3-second tips timeout from
        /// it.
        /// </summary>
        private DateTime time = LJTime.ServerTime;

        /// <summary>
        /// A normal-state tap plays the slot's skill only when no hold is in progress. A Hold event
        /// always restarts the timer and sets holdBtn, then fills the shared LJUIDataHero fields
        /// and shows the tips panel if it is not already open. Because holdBtn stays set until
        /// OnUpdate closes the tips, a tap shortly after a hold does nothing.
        /// </summary>
        private void OnClickSkillBtn(object data)
        {
            LJUIButton btn = data as LJUIButton;
            int index = Convert.ToInt32(btn.userData);
            if (btn.GetButtonState() == LJUIButton.OperateType.Normal && !holdBtn)
            {
                int skillId = _heroSkillWrapper.GetSkillId(index);
                PlaySkillAction(skillId);
            }
            else if (btn.GetButtonState() == LJUIButton.OperateType.Hold)
            {
                time = LJTime.ServerTime;
                holdBtn = true;
                if (!LJUIDataHero.Instance.skillTipsPanelShow)
                {
                    LJUIDataHero.Instance.skillTipsPanelShow = true;
                    int skillId = _heroSkillWrapper.GetSkillId(index);
                    LJDtSkillTab _skillTab = _cfgSkill.GetTab(skillId) as LJDtSkillTab;
                    // No skill table means no tips, so both flags are reset to let the next hold
                    // try again.
                    if (_skillTab == null)
                    {
                        LJUIDataHero.Instance.skillTipsPanelShow = false;
                        holdBtn = false;
                        return;
                    }
                    HeroSkill skill = new HeroSkill();
                    skill.skillDesc = _skillTab.Desc;
                    skill.minuteDesc = _skillTab.MinuteDesc;

                    LJUIDataHero.Instance.isBuffTips = false;
                    LJUIDataHero.Instance.skillInfo = skill;
                    LJUIDataHero.Instance.nowSkillLevel = 1;
                    // The tips are placed using x and z from the skill group and y from the row
                    // anchor of the pressed button, so slots 1 and 2 share one height and slots 3
                    // and 4 another.
                    LJUIDataHero.Instance.skillTipsLocation = new Vector3(_heroSkillWrapper.TrsSkills.position.x,
                        _heroSkillWrapper.GetSkillTrs(index).position.y, _heroSkillWrapper.TrsSkills.position.z);
                    LJUIDataHero.Instance.TipsOnRight = true;
                    LJUIDataHero.Instance.skillTipsOffset =
                        NGUIMath.CalculateRelativeWidgetBounds(_heroSkillWrapper.GetSkillTrs(index)).size;

                    // The tips panel is not modal and does not close automatically; OnUpdate hides
                    // it.
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = false;
                    arg.IsCloseAuto = false;
                    arg.obj = LJUIDataDialog.Instance;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI,
                                                new LJMsgUIShow(LJUIGlobal.IdUISkillTips, arg));
                }
            }
        }

        /// <summary>
        /// Refills only when the selected index actually changes, so clicking the current tab does
        /// nothing.
        /// </summary>
        private void OnTabChange(object obj)
        {
            LJUITab tab = (LJUITab) obj;
            int index = tab.GetSelectedIndex();

            if (_selectedTabIndex != index)
            {
                _selectedTabIndex = index;
                FillData();
            }
        }

        /// <summary>
        /// Locks both page buttons during a page turn; skipped if the panel's transform is gone.
        /// </summary>
        private void DisableWidget()
        {
            if (cachedTransform == null)
            {
                return;
            }
            _btnLeftPage.SetEnable(false);
            _btnRightPage.SetEnable(false);
        }

        /// <summary>
        /// Clearing the effect cache and unloading unused assets happen before the transform check,
        /// so they run even after the panel is gone; button re-enabling does not.
        /// </summary>
        private void EnableWidget()
        {
            LJEffect.CacheManager().ClearCacheEffect();
            Resources.UnloadUnusedAssets();

            if (cachedTransform == null)
            {
                return;
            }
            _btnLeftPage.SetEnable(true);
            _btnRightPage.SetEnable(true);
        }

        /// <summary>
        /// Holds the info-tab widgets: name and profession icons on the left, intro and attribute
        /// values on the right.
        /// </summary>
        private class HeroInfoWrapper
        {
            public int HeroId;
            public LJUIPanelBookHeroGroup Panel;
            public GameObject Go;
            public LJUILabel LabelHeroName;
            public LJUILabel LabelHeroIntro;

            public LJUILabel LabelStrNum;

            public LJUILabel LabelAgiNum;

            public LJUILabel LabelIntNum;

            public LJUIImage ImgHeroType1;
            public LJUIImage ImgHeroType2;
            public LJUIImage ImgHeroType3;

            /// <summary>
            /// Records the hero, activates the group and fills both halves; it is called only while
            /// the info tab is selected.
            /// </summary>
            public void FillData(int heroId)
            {
                HeroId = heroId;
                UIUtils.SetActive(Go, true);
                FillLeftData(heroId);
                FillRightData(heroId);
            }

            /// <summary>
            /// Also asks the panel to show the model for the book's current hero. Exactly one
            /// profession icon is shown for strength, agility or intelligence, and none for any
            /// other profession value.
            /// </summary>
            public void FillLeftData(int heroId)
            {
                Panel.FillHeroModel(LJUIDataBook.Instance.CurCheckHeroId);

                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
                if (heroTab == null)
                {
                    return;
                }

                if (LabelHeroName != null)
                {
                    LabelHeroName.SetTextByKeyWord(heroTab.Name);
                }

                ImgHeroType1.Visible = false;
                ImgHeroType2.Visible = false;
                ImgHeroType3.Visible = false;

                int heroType = heroTab.Profession;
                if (heroType == (int) ProfessionTypeEnum.Strength)
                {
                    ImgHeroType1.Visible = true;
                }
                if (heroType == (int) ProfessionTypeEnum.Agility)
                {
                    ImgHeroType2.Visible = true;
                }
                if (heroType == (int) ProfessionTypeEnum.Intelligence)
                {
                    ImgHeroType3.Visible = true;
                }
            }

            /// <summary>
            /// Writes the intro text and the three attribute values from the hero table; a missing
            /// hero table leaves the labels unchanged.
            /// </summary>
            public void FillRightData(int heroId)
            {
                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
                if (heroTab == null)
                {
                    return;
                }

                if (LabelHeroIntro != null)
                {
                    LabelHeroIntro.SetTextByKeyWord(heroTab.Desc);
                }

                if (LabelStrNum != null)
                {
                    LabelStrNum.SetText(heroTab.StrengthAdd.ToString());
                }

                if (LabelAgiNum != null)
                {
                    LabelAgiNum.SetText(heroTab.AgilityAdd.ToString());
                }

                if (LabelIntNum != null)
                {
                    LabelIntNum.SetText(heroTab.IntelligenceAdd.ToString());
                }
            }

            /// <summary>
            /// Marks the wrapper empty with HeroId -1 and hides its group.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Labels are only dropped, while the image widgets are also destroyed.
            /// </summary>
            public void Release()
            {
                Panel = null;
                Go = null;
                LabelHeroName = null;
                LabelHeroIntro = null;
                LabelStrNum = null;
                LabelAgiNum = null;
                LabelIntNum = null;

                if (ImgHeroType1 != null)
                {
                    ImgHeroType1.Destroy();
                    ImgHeroType1 = null;
                }
                if (ImgHeroType2 != null)
                {
                    ImgHeroType2.Destroy();
                    ImgHeroType2 = null;
                }
                if (ImgHeroType3 != null)
                {
                    ImgHeroType3.Destroy();
                    ImgHeroType3 = null;
                }
            }
        }

        /// <summary>
        /// Holds the skill-tab widgets and the four skill ids last shown, which GetSkillId returns
        /// for button clicks.
        /// </summary>
        private class HeroSkillWrapper
        {
            public int HeroId;
            public int Skill1;
            public int Skill2;
            public int Skill3;
            public int Skill4;
            public LJUIPanelBookHeroGroup Panel;
            public GameObject Go;
            public Transform TrsSkills;
            public Transform Trs1;
            public Transform Trs2;
            public LJUILabel LabelHeroName;
            public LJUILabel LabelSkill1;
            public LJUILabel LabelSkill2;
            public LJUILabel LabelSkill3;
            public LJUILabel LabelSkill4;
            public LJUIImage ImgSkill1;
            public LJUIImage ImgSkill2;
            public LJUIImage ImgSkill3;
            public LJUIImage ImgSkill4;
            public LJUIImage ImgHeroType1;
            public LJUIImage ImgHeroType2;
            public LJUIImage ImgHeroType3;
            public LJUIImage ImgSkillPlay1;
            public LJUIImage ImgSkillPlay2;
            public LJUIImage ImgSkillPlay3;
            public LJUIImage ImgSkillPlay4;

            /// <summary>
            /// Records the hero, activates the group and fills both halves with the given skill
            /// table.
            /// </summary>
            public void FillData(int heroId, LJDtSkillCfg skillCfg)
            {
                HeroId = heroId;
                UIUtils.SetActive(Go, true);
                FillLeftData(heroId, skillCfg);
                FillRightData(heroId, skillCfg);
            }

            /// <summary>
            /// Same left-side fill as the info tab: the model for the book's current hero, the name
            /// and one profession icon.
            /// </summary>
            public void FillLeftData(int heroId, LJDtSkillCfg skillCfg)
            {
                Panel.FillHeroModel(LJUIDataBook.Instance.CurCheckHeroId);

                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
                if (heroTab == null)
                {
                    return;
                }

                if (LabelHeroName != null)
                {
                    LabelHeroName.SetTextByKeyWord(heroTab.Name);
                }

                ImgHeroType1.Visible = false;
                ImgHeroType2.Visible = false;
                ImgHeroType3.Visible = false;

                int heroType = heroTab.Profession;
                if (heroType == (int) ProfessionTypeEnum.Strength)
                {
                    ImgHeroType1.Visible = true;
                }
                if (heroType == (int) ProfessionTypeEnum.Agility)
                {
                    ImgHeroType2.Visible = true;
                }
                if (heroType == (int) ProfessionTypeEnum.Intelligence)
                {
                    ImgHeroType3.Visible = true;
                }
            }

            /// <summary>
            /// Skill types 2 to 5 fill slots 1 to 4. A slot shows its play icon only when its skill
            /// has a non-zero battle skill id, that is, when PlaySkillAction can find a battle
            /// skill for it. A slot whose skill table is missing keeps its earlier label and icon.
            /// </summary>
            public void FillRightData(int heroId, LJDtSkillCfg skillCfg)
            {
                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
                if (heroTab == null)
                {
                    return;
                }

                Skill1 = heroTab.GetSkillByType(2, 1);
                Skill2 = heroTab.GetSkillByType(3, 1);
                Skill3 = heroTab.GetSkillByType(4, 1);
                Skill4 = heroTab.GetSkillByType(5, 1);

                LJDtSkillTab skillTab1 = skillCfg.GetTab(Skill1) as LJDtSkillTab;
                if (skillTab1 != null)
                {
                    LabelSkill1.SetTextByKeyWord(skillTab1.Name);
                    ImgSkill1.SetIcon(skillTab1.IconResId);
                    if (skillTab1.BattleSkillId == 0)
                    {
                        ImgSkillPlay1.SetVisible(false);
                    }
                    else
                    {
                        ImgSkillPlay1.SetVisible(true);
                    }
                }

                LJDtSkillTab skillTab2 = skillCfg.GetTab(Skill2) as LJDtSkillTab;
                if (skillTab2 != null)
                {
                    LabelSkill2.SetTextByKeyWord(skillTab2.Name);
                    ImgSkill2.SetIcon(skillTab2.IconResId);
                    if (skillTab2.BattleSkillId == 0)
                    {
                        ImgSkillPlay2.SetVisible(false);
                    }
                    else
                    {
                        ImgSkillPlay2.SetVisible(true);
                    }
                }

                LJDtSkillTab skillTab3 = skillCfg.GetTab(Skill3) as LJDtSkillTab;
                if (skillTab3 != null)
                {
                    LabelSkill3.SetTextByKeyWord(skillTab3.Name);
                    ImgSkill3.SetIcon(skillTab3.IconResId);
                    if (skillTab3.BattleSkillId == 0)
                    {
                        ImgSkillPlay3.SetVisible(false);
                    }
                    else
                    {
                        ImgSkillPlay3.SetVisible(true);
                    }
                }

                LJDtSkillTab skillTab4 = skillCfg.GetTab(Skill4) as LJDtSkillTab;
                if (skillTab4 != null)
                {
                    LabelSkill4.SetTextByKeyWord(skillTab4.Name);
                    ImgSkill4.SetIcon(skillTab4.IconResId);
                    if (skillTab4.BattleSkillId == 0)
                    {
                        ImgSkillPlay4.SetVisible(false);
                    }
                    else
                    {
                        ImgSkillPlay4.SetVisible(true);
                    }
                }
            }

            /// <summary>
            /// Marks the wrapper empty with HeroId -1 and hides its group.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Transforms and labels are dropped, while image widgets are destroyed.
            /// </summary>
            public void Release()
            {
                Panel = null;
                Go = null;
                TrsSkills = null;
                Trs1 = null;
                Trs2 = null;
                LabelHeroName = null;
                LabelSkill1 = null;
                LabelSkill2 = null;
                LabelSkill3 = null;
                LabelSkill4 = null;
                if (ImgSkill1 != null)
                {
                    ImgSkill1.Destroy();
                    ImgSkill1 = null;
                }
                if (ImgSkill2 != null)
                {
                    ImgSkill2.Destroy();
                    ImgSkill2 = null;
                }
                if (ImgSkill3 != null)
                {
                    ImgSkill3.Destroy();
                    ImgSkill3 = null;
                }
                if (ImgSkill4 != null)
                {
                    ImgSkill4.Destroy();
                    ImgSkill4 = null;
                }
                if (ImgHeroType1 != null)
                {
                    ImgHeroType1.Destroy();
                    ImgHeroType1 = null;
                }
                if (ImgHeroType2 != null)
                {
                    ImgHeroType2.Destroy();
                    ImgHeroType2 = null;
                }
                if (ImgHeroType3 != null)
                {
                    ImgHeroType3.Destroy();
                    ImgHeroType3 = null;
                }
                if (ImgSkillPlay1 != null)
                {
                    ImgSkillPlay1.Destroy();
                    ImgSkillPlay1 = null;
                }
                if (ImgSkillPlay2 != null)
                {
                    ImgSkillPlay2.Destroy();
                    ImgSkillPlay2 = null;
                }
                if (ImgSkillPlay3 != null)
                {
                    ImgSkillPlay3.Destroy();
                    ImgSkillPlay3 = null;
                }
                if (ImgSkillPlay4 != null)
                {
                    ImgSkillPlay4.Destroy();
                    ImgSkillPlay4 = null;
                }
            }

            /// <summary>
            /// Maps a one-based slot to its cached skill id; any other value returns 0.
            /// </summary>
            public int GetSkillId(int index)
            {
                if (index == 1)
                {
                    return Skill1;
                }
                if (index == 2)
                {
                    return Skill2;
                }
                if (index == 3)
                {
                    return Skill3;
                }
                if (index == 4)
                {
                    return Skill4;
                }
                return 0;
            }

            /// <summary>
            /// Slots 1 and 2 share the first anchor and slots 3 and 4 the second; any other value
            /// falls back to the first anchor.
            /// </summary>
            public Transform GetSkillTrs(int index)
            {
                if (index == 1)
                {
                    return Trs1;
                }
                if (index == 2)
                {
                    return Trs1;
                }
                if (index == 3)
                {
                    return Trs2;
                }
                if (index == 4)
                {
                    return Trs2;
                }
                return Trs1;
            }
        }

        /// <summary>
        /// Holds the equipment-tab widgets: 15 hero icons with selection arrows for quality steps,
        /// and 6 equipment slots.
        /// </summary>
        private class HeroEquipWrapper
        {
            public int HeroId;
            public int HeroQuality;
            public LJUIPanelBookHeroGroup Panel;
            public GameObject Go;
            public LJUILabel LabelHeroName;
            public LJUIImage ImgHeroType1;
            public LJUIImage ImgHeroType2;
            public LJUIImage ImgHeroType3;
            public LJUIImage[] ImgHeroIcons = new LJUIImage[15];
            public LJUIImage[] ImgHeroSelect = new LJUIImage[15];
            public EquipWrapper[] Equips = new EquipWrapper[6];

            /// <summary>
            /// Records hero and quality, activates the group and fills both halves.
            /// </summary>
            public void FillData(int heroId, int heroQuality)
            {
                HeroId = heroId;
                HeroQuality = heroQuality;
                UIUtils.SetActive(Go, true);
                FillLeftData(heroId, heroQuality);
                FillRightData(heroId, heroQuality);
            }

            /// <summary>
            /// Hides the 3D model for this tab. Every icon shows the same hero image, and only the
            /// arrow at quality minus 1 is shown; quality 3 shows the arrow at index 2. The quality
            /// must be between 1 and 15 for that index to be valid.
            /// </summary>
            public void FillLeftData(int heroId, int heroQuality)
            {
                Panel.UnFillHeroModel();

                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
                if (heroTab == null)
                {
                    return;
                }

                if (LabelHeroName != null)
                {
                    LabelHeroName.SetTextByKeyWord(heroTab.Name);
                }

                ImgHeroType1.Visible = false;
                ImgHeroType2.Visible = false;
                ImgHeroType3.Visible = false;

                int heroType = heroTab.Profession;
                if (heroType == (int) ProfessionTypeEnum.Strength)
                {
                    ImgHeroType1.Visible = true;
                }
                if (heroType == (int) ProfessionTypeEnum.Agility)
                {
                    ImgHeroType2.Visible = true;
                }
                if (heroType == (int) ProfessionTypeEnum.Intelligence)
                {
                    ImgHeroType3.Visible = true;
                }

                for (int i = 0; i < ImgHeroIcons.Length; i++)
                {
                    ImgHeroIcons[i].SetIcon(heroTab.IconResId);
                }

                for (int i = 0; i < ImgHeroIcons.Length; i++)
                {
                    ImgHeroSelect[i].Visible = false;
                }

                ImgHeroSelect[heroQuality - 1].Visible = true;
            }

            /// <summary>
            /// For slots 1 to 6, looks up the equipment id for the quality (cast to byte) in that
            /// slot's table. TryGetValue leaves 0 when the quality has no entry, and that 0 is
            /// still passed to the slot.
            /// </summary>
            public void FillRightData(int heroId, int heroQuality)
            {
                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(heroId);
                if (heroTab == null)
                {
                    return;
                }

                for (int i = 0; i < Equips.Length; i++)
                {
                    int pos = i + 1;
                    ushort equipId = 0;
                    if (pos == (int) EquipmentSlotEnum.POS1)
                    {
                        heroTab.EquipmentPos1.TryGetValue((byte)heroQuality, out equipId);
                    }
                    if (pos == (int)EquipmentSlotEnum.POS2)
                    {
                        heroTab.EquipmentPos2.TryGetValue((byte)heroQuality, out equipId);
                    }
                    if (pos == (int)EquipmentSlotEnum.POS3)
                    {
                        heroTab.EquipmentPos3.TryGetValue((byte)heroQuality, out equipId);
                    }
                    if (pos == (int)EquipmentSlotEnum.POS4)
                    {
                        heroTab.EquipmentPos4.TryGetValue((byte)heroQuality, out equipId);
                    }
                    if (pos == (int)EquipmentSlotEnum.POS5)
                    {
                        heroTab.EquipmentPos5.TryGetValue((byte)heroQuality, out equipId);
                    }
                    if (pos == (int)EquipmentSlotEnum.POS6)
                    {
                        heroTab.EquipmentPos6.TryGetValue((byte)heroQuality, out equipId);
                    }

                    Equips[i].FillData(equipId);
                }
            }

            /// <summary>
            /// Marks the wrapper empty with HeroId -1 and quality 0, and hides its group.
            /// </summary>
            public void Clear()
            {
                HeroId = -1;
                HeroQuality = 0;
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Destroys every image in both 15-entry arrays and releases each equipment slot before
            /// dropping the arrays.
            /// </summary>
            public void Release()
            {
                Panel = null;
                Go = null;
                LabelHeroName = null;
                if (ImgHeroType1 != null)
                {
                    ImgHeroType1.Destroy();
                    ImgHeroType1 = null;
                }
                if (ImgHeroType2 != null)
                {
                    ImgHeroType2.Destroy();
                    ImgHeroType2 = null;
                }
                if (ImgHeroType3 != null)
                {
                    ImgHeroType3.Destroy();
                    ImgHeroType3 = null;
                }
                if (ImgHeroIcons != null)
                {
                    for (int i = 0; i < ImgHeroIcons.Length; i++)
                    {
                        ImgHeroIcons[i].Destroy();
                        ImgHeroIcons[i] = null;
                    }
                    ImgHeroIcons = null;
                }
                if (ImgHeroSelect != null)
                {
                    for (int i = 0; i < ImgHeroSelect.Length; i++)
                    {
                        ImgHeroSelect[i].Destroy();
                        ImgHeroSelect[i] = null;
                    }
                    ImgHeroSelect = null;
                }
                if (Equips != null)
                {
                    for (int i = 0; i < Equips.Length; i++)
                    {
                        Equips[i].Release();
                        Equips[i] = null;
                    }
                    Equips = null;
                }
            }
        }

        /// <summary>
        /// One equipment slot: the id last shown, its icon and its quality frame.
        /// </summary>
        private class EquipWrapper
        {
            public int EquipId;
            public LJUIImage ImgPhoto;
            public LJUIImage ImgQuality;

            /// <summary>
            /// EquipId is stored before the lookup, so an id with no equipment table is still
            /// recorded while the images keep their previous content. The quality frame sprite is
            /// chosen by the item quality for equipment items.
            /// </summary>
            public void FillData(int equipId)
            {
                EquipId = equipId;
                
                LJDtEquipTab equipTab = LJUIUtils.Instance.GetEquipTab(equipId);
                if (equipTab == null)
                {
                    return;
                }

                if (ImgPhoto != null)
                {
                    ImgPhoto.SetIcon(equipTab.IconResId);
                }
                if (ImgQuality != null)
                {
                    string resName = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, equipTab.Quality);
                    ImgQuality.SetSpriteByName(resName);
                }
            }

            /// <summary>
            /// Destroys both image widgets and drops the references.
            /// </summary>
            public void Release()
            {
                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }
                if (ImgQuality != null)
                {
                    ImgQuality.Destroy();
                    ImgQuality = null;
                }
            }
        }
    }
}
