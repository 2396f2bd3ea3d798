/*
 * Drives a victory panel for an expedition fight. It plays a win sound when shown, forwards its
 * button clicks as named messages, and fills up to five hero slots with each challenger's level,
 * portrait, quality frame, stars, HP and MP. IntialValues must run first: it resolves every
 * widget, builds the five slot wrappers, and sends a data query whose reply OnDataQuery caches as
 * _playerMe. SetData then resets the panel stars and calls UpdateInfo. UpdateInfo matches each
 * challenger against the heroes in that cached player and turns current health and energy into bar
 * fractions.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelExpeditionWin:LJUIPanel
	{
		/// <summary>
		/// Message names sent by the click handlers, so listeners can tell which button was
		/// pressed.
		/// </summary>
		public const string BackBtnClick = "BackBtnClick";
		public const string FightDataBtnClick = "FightDataBtnClick";
		public const string GoNextBtnClick = "GoNextBtnClick";
		public const string IconBtnClick = "IconBtnClick";


		public LJUIPanelExpeditionWin (int id)
			:base(id)
		{

		}

		/// <summary>
		/// Widgets are found by name. Each hero slot uses suffix i from 1 to 5, and each star name
		/// puts the star number first, so star 2 of slot 3 is "2LJUIImageStar3".
		/// </summary>
		public override void IntialValues ()
		{

			for (int i = 0; i < stars.Length; i++) {
				stars [i] = FindWidget<LJUIImage> ("LJUIImageStar" + (i + 1), null);
			}
		

			backBtn = FindWidget<LJUIButton> ("LJUIButtonBack", null);
			// The back button starts hidden.
			backBtn.Visible = false;
			fightInfoBtn = FindWidget<LJUIButton> ("LJUIButtonData", null);
			goNextBtn = FindWidget<LJUIButton> ("LJUIButtonFight", null);
			winSound = this.FindWidget<LJUISound> ("LJUISound", null);

			backBtn.AddMsgHandler (OnBackBtnClick);

			fightInfoBtn.AddMsgHandler (OnFightDataClick);
			goNextBtn.AddMsgHandler (OnGoNextBtnClick);

			for (int i = 1; i <= 5; i++) {
				LJFightHeroWrapper heroWrapper = new LJFightHeroWrapper ();
				heroWrapper.Go = (FindChild ("LJUIButtonSelectHero" + i, cachedTransform, false) as Transform).gameObject;
				LJUIButton btnSelectHero = FindWidget<LJUIButton> ("LJUIButtonSelectHero" + i, null);
				btnSelectHero.userData = (i - 1).ToString ();
				heroWrapper.LabelLevel = FindWidget<LJUILabel> ("LJUILabelHeroLevel" + i, heroWrapper.Go.transform, false);
				heroWrapper.IconPhoto = FindWidget<LJUIImage> ("LJUIImageHeroIcon" + i, heroWrapper.Go.transform, false);
				heroWrapper.IconQuality = FindWidget<LJUIImage> ("LJUIImageSide" + i, heroWrapper.Go.transform, false);
				heroWrapper.BarHp = FindWidget<LJUIProgressBar> ("LJUIProgressHeroHp" + i, heroWrapper.Go.transform, false);
				heroWrapper.BarMp = FindWidget<LJUIProgressBar> ("LJUIProgressHeroMp" + i, heroWrapper.Go.transform, false);

				for (int j = 1; j <= 5; j++) {
					string nameImgStar = j + "LJUIImageStar" + i;
					heroWrapper.IconStar [j - 1] = FindWidget<LJUIImage> (nameImgStar, null);
				}
				heroWrapper.TableName = "LJUIStar" + i;
				// Each slot is deactivated at once, so any slot left without a challenger stays
				// hidden.
				heroWrapper.Clear ();
				_fightHeroWrapperList.Add (heroWrapper);

			}

			// The reply arrives in OnDataQuery, which stores the player that UpdateInfo reads hero
			// stats from.
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtQuery (184, OnDataQuery, new LJDtPlayer.QPHero ()));

		}

		/// <summary>
		/// Hides all three panel star images each time new data is set.
		/// </summary>
		void IntialUIData ()
		{
			for (int i = 0; i < stars.Length; i++) {
				
				stars [i].SetVisible (false);
			}
	

		}

		/// <summary>
		/// The win sound plays only when the base panel accepts the show request.
		/// </summary>
		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (base.Show (arg)) {
				if (winSound != null) {
					winSound.Play ();
				}
				return true;
			} else {
				return false;
			}
		}

		void OnBackBtnClick (object obj)
		{
			SendMessage (BackBtnClick);
		}

		void OnFightDataClick (object obj)
		{
			SendMessage (FightDataBtnClick);
		}

		void OnGoNextBtnClick (object obj)
		{
			SendMessage (GoNextBtnClick);
		}

		/// <summary>
		/// The button's userData must hold exactly two parts split by '|', as in "1001|2", which
		/// gives itemKey "1001". Empty data or any other number of parts is ignored, and a
		/// non-numeric second part makes int.Parse throw.
		/// </summary>
		void OnIconBtnClick (object obj)
		{
			LJUIButton btn = (LJUIButton)obj;
			if (btn.userData == null || btn.userData.Length == 0) {
				return;
			}
			string[] strArray = btn.userData.Split ('|');
			if (strArray.Length != 2) {
				return;
			}
			LJUIDataSign.Instance.itemKey = strArray [0];
			int type = int.Parse (strArray [1]);
			LJUIDataMap.Instance.showTips = tipsType.FightTips;
			// Converts the tips position, taken relative to this panel's transform, into screen
			// coordinates before the tips message is sent.
			LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen (cachedTransform, LJUIDataSign.Instance.TipsPosition, false);
			SendMessage (IconBtnClick);
		}

		/// <summary>
		/// The base class must accept the data first. Only then are the stars reset and the hero
		/// slots filled.
		/// </summary>
		public override bool SetData (LJUIData data)
		{
			if (base.SetData (data)) {
				IntialUIData ();
				UpdateInfo ((LJUIDataExpedition)data);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Challengers are read from the LJUIDataExpedition singleton, and challenger i fills slot
		/// i. The list holds five wrappers, so a sixth challenger would throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		void UpdateInfo (LJUIDataExpedition data)
		{
			if (LJUIDataExpedition.Instance.Challengers != null) {
				int totalEnergy = LogicBattleTool.BattleTool.Instance.FinalSkillEnergy;

				for (int i = 0; i < LJUIDataExpedition.Instance.Challengers.Count; i++) {
					LJFightHeroWrapper uiInfo = _fightHeroWrapperList [i];
					int challengerHeroId = LJUIDataExpedition.Instance.Challengers [i].Id;
					int heroIconId = 0;
					int heroQuality = 0;
					int heroLevel = 0;
					int star = 0;
					int healthTotal = 0;

					// If no hero has a matching Id, or the hero list is null, every value stays
					// zero. The HP division then becomes a float division by zero.
					if (_playerMe.Heros != null) {
						foreach (LJDtHero heroProto in _playerMe.Heros) {
							if (heroProto.Id == challengerHeroId) {
								heroIconId = LJUIUtils.Instance.GetHeroIconId (challengerHeroId);
								heroQuality = (byte)heroProto.Quality;
								heroLevel = heroProto.Level;
								star = (byte)heroProto.Star;
								healthTotal = (int)heroProto.HealthTotal;
								break;
							}
						}
					}
					// For example, CurHealth 300 with HealthTotal 1200 gives 0.25.
					float hpPercent = (float)(LJUIDataExpedition.Instance.Challengers [i].CurHealth) / (float)healthTotal;
					// Energy is measured against the battle tool's FinalSkillEnergy, so 50 of 100
					// gives 0.5.
					float mpPercent = (float)(LJUIDataExpedition.Instance.Challengers [i].CurEnergy) / (float)totalEnergy;

					uiInfo.FillData (this, challengerHeroId, heroIconId, heroQuality, heroLevel, star, hpPercent, mpPercent);
				}
			}
		}

		void OnDataQuery (LJData data)
		{
			if (data is LJDtPlayerMe) {
				_playerMe = (data as LJDtPlayerMe);
			}
		}

		/// <summary>
		/// Until the scale animation finishes, teardown is only flagged through delayDestroy, and
		/// nothing is released.
		/// </summary>
		public override void Destroy ()
		{
			if (this .isScaleDone == false) {
				delayDestroy = true;
				return;
			}

			_playerMe = null;

			stars = null;
			backBtn = null;
			fightInfoBtn = null;
			goNextBtn = null;
			if (winSound != null) {
				winSound.Destory ();
			}
			winSound = null;

			base.Destroy ();
		}

		private LJUIImage[] stars = new LJUIImage[3];
		private LJUIButton backBtn;
		private LJUIButton fightInfoBtn;
		private LJUIButton goNextBtn;
		private LJUISound winSound;
		List<LJFightHeroWrapper> _fightHeroWrapperList = new List<LJFightHeroWrapper> ();
		LJDtPlayerMe _playerMe;

		/// <summary>
		/// Groups the widgets of one hero slot so they can be filled, hidden or released together.
		/// </summary>
		protected class LJFightHeroWrapper
		{
			public GameObject Go;
			public int HeroId = -1;
			public LJUILabel LabelLevel;
			public LJUIImage IconPhoto;
			public LJUIImage IconQuality;
			public LJUIImage[] IconStar = new LJUIImage[5];
			public LJUIProgressBar BarHp;
			public LJUIProgressBar BarMp;
			public string TableName;

			public LJFightHeroWrapper ()
			{
			}

			/// <summary>
			/// Activates the slot and fills its widgets. Stars with an index below starCount are
			/// shown, so starCount 3 shows the first three of the five and hides the last two.
			/// </summary>
			public void FillData (LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount, float hpPercent, float mpPercent)
			{
				HeroId = heroId;
				UIUtils.SetActive (Go, true);


				if (LabelLevel != null) {
					LabelLevel.SetText (heroLevel.ToString ());
				}
				if (IconPhoto != null) {
					IconPhoto.SetIcon (heroIconId);
				}
				if (IconQuality != null) {
					IconQuality.SetSpriteByName ("UINewIconHeroQuality" + heroQuality);
				}
				for (int i = 0; i < 5; i++) {
					LJUIImage img = IconStar [i];
					if (img != null) {
						if (i < starCount) {
							img.SetVisible (true);
						} else {
							img.SetVisible (false);
						}
					}
				}


				// The named table is reset after the star visibility has changed.
				panel.ResetNGUITable (TableName);

				BarHp.SetValue (hpPercent);
				BarMp.SetValue (mpPercent);
			}

			/// <summary>
			/// HeroId -1 marks the slot as empty.
			/// </summary>
			public void Clear ()
			{
				HeroId = -1;
				UIUtils.SetActive (Go, false);
			}

			/// <summary>
			/// The image widgets are destroyed. The label, bars and GameObject are only
			/// dereferenced.
			/// </summary>
			public void Release ()
			{
				Go = null;
				LabelLevel = null;
				if (IconPhoto != null) {
					IconPhoto.Destroy ();
					IconPhoto = null;
				}
				if (IconQuality != null) {
					IconQuality.Destroy ();
					IconQuality = null;
				}
				if (IconStar != null) {
					for (int i = 0; i < IconStar.Length; i++) {
						IconStar [i].Destroy ();
						IconStar [i] = null;
					}
					IconStar = null;
				}
				BarHp = null;
				BarMp = null;

			}

			public void SetVisible (bool visible)
			{
				UIUtils.SetActive (Go, visible);
			}
		}

		/// <summary>
		/// Holds widget references for one reward entry: its main icon, fragment and soul overlays,
		/// side frame, button and transforms.
		/// </summary>
		private class RewardUI
		{
			public LJUIImage Icon {
				get;
				set;
			}

			public LJUIImage FragIcon {
				get;
				set;
			}

			public LJUIImage SoulIcon {
				get;
				set;
			}

			public LJUIImage Side {
				get;
				set;
			}

			public Transform Tran {
				get;
				set;
			}

			public LJUIButton Btn {
				get;
				set;
			}

			public Transform TrsItem {
				get;
				set;
			}
		}
	}
}
