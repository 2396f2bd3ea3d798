/*
 * Shows the alliance's current and next level, its honor against the amount needed for the next
 * level, and a science info line, and sends the level-up request from its button. IntialValues
 * caches the widgets, hooks up the button, asks the data layer for the alliance record and the
 * master config, and registers for alliance changes. OnDataQuery stores whichever result arrives
 * and draws the panel once both are held. A level-up result starts a new query and then either
 * closes the panel, at level 5 or more, or shows a transition frame that OnUpdate hides after
 * mClickEndTime seconds.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceLvUp : LJUIPanel
    {
        LJUILabel _lablelevel1;
		LJUILabel _lablelevel2;
        LJUILabel _lableHonor;
        LJUILabel _lableScience;
        LJUIButton _btnLevelUp;

        /// <summary>
        /// Row 0 of the master config; its AllianceLevelupHonor list is indexed by the current
        /// level.
        /// </summary>
        LJDtAllianceMasterTab _AllianceMasterTab;
		LJDtAlliance _alliance;
		
		public GameObject GoLevelFrame;
		
		// 过渡显示
		float mClickStartTime = 0.0f;
		float mClickEndTime = 2.0f;

        public LJUIPanelAllianceLvUp(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _lablelevel1 = FindWidget<LJUILabel>("LJUILabelLevel1");
			_lablelevel2 = FindWidget<LJUILabel>("LJUILabelLevel2");
            _lableHonor = FindWidget<LJUILabel>("LJUILabelNatuue");
            _lableScience = FindWidget<LJUILabel>("LJUILabelAllianceNatuue");
            _btnLevelUp = FindWidget<LJUIButton>("LJUIButtonRefresh");

			// 升级成功后过渡效果
			GoLevelFrame = FindChild("Tx_Ui_GetNewHero 1", cachedTransform, false).gameObject;

            _btnLevelUp.AddMsgHandler(OnClickBtnLevelUp);

            // data query
            LJMsgDtQuery queryDtAlliance = new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery,
                new LJDtAlliance.QPAllianceAfter());
            LJGame.Instance.SendMessage(this, MsgTarget.Data, queryDtAlliance);

            LJMsgDtQuery queryDtAllianceMasterCfg = new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceMaster, OnDataQuery,
                new LJData.QPAll());
            LJGame.Instance.SendMessage(this, MsgTarget.Data, queryDtAllianceMasterCfg);

            // This must be removed with the same delegate in Destroy.
            LJMsgDtAddChangeHandler dtAllianceChg = new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange);
            LJGame.Instance.SendMessage(this, MsgTarget.Data, dtAllianceChg);
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtAlliance dtAlliance = data as LJDtAlliance;
            if (dtAlliance != null)
            {
                // Only level-up results are acted on here; other change entries are skipped.
                foreach (var param in changeParams)
                {
                    if (param is LJDtAlliance.OPAllianceLevelUpRes)
                    {
                        LJDtAlliance.OPAllianceLevelUpRes levelUp = param as LJDtAlliance.OPAllianceLevelUpRes;
						
						// Querying again refreshes _alliance, so FillData redraws with the new
						// level.
						LJMsgDtQuery queryDtAlliance = new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery,
                			new LJDtAlliance.QPAllianceAfter());
           			 	LJGame.Instance.SendMessage(this, MsgTarget.Data, queryDtAlliance);
						
						if(levelUp.level >= 5)
						{
							LJUIUtils.Instance.ShowUIErrorInfo(220,string.Empty);
							LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceLevelUp);
						    LJUIUtils.Instance.EnableUI();
						}
						else
						{
							// Input stays disabled until OnUpdate sees that the transition time
							// has passed.
							mClickStartTime = Time.time;
							UIUtils.SetActive(GoLevelFrame, true);
							LJUIUtils.Instance.DisableUI();
						}
                    }
                }
            }
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtAllianceMasterCfg)
            {
                LJDtAllianceMasterCfg dtAllianceMasterCfg = data as LJDtAllianceMasterCfg;
                _AllianceMasterTab = dtAllianceMasterCfg.GetTab(0) as LJDtAllianceMasterTab;
            }
            else if (data is LJDtAlliance)
            {
                _alliance = data as LJDtAlliance;
            }
			
			// The first result to arrive is only stored; drawing waits for the second.
			if (_AllianceMasterTab != null && 
				_alliance != null)
			{
				FillData();
			}
        }

        public override bool SetData(LJUIData data)
        {
            // FillData runs only for this data type; true is returned in all cases.
            if (data != null && data is LJUIDataAllianceBattle)
            {
                FillData();
            }
            return true;
        }

        public void FillData()
        {
			int levelCur = _alliance.Level;
			// For example, current level 2 shows "LV2" and "LV3".
			int levelAfter = levelCur + 1;
			
			// At level 5 or more the panel shows message 220, hides itself, re-enables UI and
			// draws nothing.
			if(levelCur >= 5)
			{
				LJUIUtils.Instance.ShowUIErrorInfo(220,string.Empty);
				LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceLevelUp);
				LJUIUtils.Instance.EnableUI();
				return;
			}
			
			_lablelevel1.SetText(string.Format("LV{0}", levelCur));
			_lablelevel2.SetText(string.Format("LV{0}", levelAfter));
            // The honor needed is looked up by current level, so level 2 reads entry [2]. If the
            // level falls outside the list, the honor label and the button are left as they were.
            int countHonor = _AllianceMasterTab.AllianceLevelupHonor.Count;
            if (levelCur >= 0 && levelCur < countHonor)
            {
                // Too little honor shows "have / need" plainly and disables the button. For
                // example, 300 of 500 shows "300 / 500".
                if (_alliance.AllinanceHonour < _AllianceMasterTab.AllianceLevelupHonor[levelCur])
                {
                    _lableHonor.SetText(string.Format("{0} / {1}", _alliance.AllinanceHonour,
                        _AllianceMasterTab.AllianceLevelupHonor[levelCur]));
                    _btnLevelUp.SetEnable(false);
                }
                else
                {
                    // With enough honor, the current value is wrapped in colour markup, in a
                    // different order for Arabic.
                    if (LJLanguageSetting.Instance.IsArabicLang())
                    {
                     	_lableHonor.SetText("]-[ " + _alliance.AllinanceHonour + " [00ff00] / " + _AllianceMasterTab.AllianceLevelupHonor[levelCur]);
                    }
                    else
                    {
                        _lableHonor.SetText("[00ff00] " + _alliance.AllinanceHonour + " [-] / " + _AllianceMasterTab.AllianceLevelupHonor[levelCur]);
                    }
                    _btnLevelUp.SetEnable(true);
                }
                
            }
			
			// The localized text is filled in with the next level as its only argument.
			string str = LJUIUtils.Instance.GetString("AllianceLvUpScienceInfo", new string[] {
					levelAfter.ToString()
			});
			_lableScience.SetText(str);
        }
		
        public void Close(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }
		
        public override void Destroy()
        {
			_lablelevel1 = null;
			_lablelevel2 = null;
            _lableHonor = null;
            _lableScience = null;
            _btnLevelUp = null;

            _AllianceMasterTab = null;
            _alliance = null;
			
			GoLevelFrame = null;

            // This matches the registration in IntialValues and must come before base.Destroy.
            LJMsgDtDelChangeHandler dtAllianceChg = new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAlliance, OnDataChange);
            LJGame.Instance.SendMessage(this, MsgTarget.Data, dtAllianceChg);

            base.Destroy();
        }
		
		private void OnClickBtnLevelUp(object obj)
		{
			// The panel reacts to the outcome of this operation in OnDataChange.
			LJMsgDtOperation opAllianceLevelUp = new LJMsgDtOperation(LJDataGlobal.IdDtAlliance,
                		new LJDtAlliance.OPAllianceLevelUp());
            		LJGame.Instance.SendMessage(this, MsgTarget.Data, opAllianceLevelUp);
		}
		
		public override void OnUpdate()
		{
			// mClickStartTime starts at 0, so this check runs every frame. Once more than 2
			// seconds have passed since the last transition began, each frame hides the frame and
			// re-enables UI.
			float oldTime = Time.time - mClickStartTime;
			if(oldTime > mClickEndTime)
			{
				// 显示结束,重置
				UIUtils.SetActive(GoLevelFrame, false);
				LJUIUtils.Instance.EnableUI();
			}
		}
    }
}
