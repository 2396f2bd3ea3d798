/*
 * Decides which game features the player has unlocked and shows this in the city scene by
 * switching between an unlocked board object and a locked board object for each feature.
 * InitOnCityLoad asks the data layer for the function-open config, the activity-mission config and
 * the player data, and registers a change handler. Every answer lands in OnDataQuery, which caches
 * it and, once the player data and the function-open config are both present, redraws the boards
 * through ProcessCityBoard. Level changes arrive through OnDataChange and trigger the same redraw.
 * The open test compares the cached player level with each feature's configured OpenLevel and an
 * optional map or mission condition. The same cached state also answers queries from other screens
 * through CheckIsOpen, GetOpenLevel, CheckActivityFunIsOpen and GetNewOpenFunctions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2
{
	public class LJHelperCheckOpen
	{
		/// <summary>
		/// Player data, set only in OnDataQuery. It is null until that answer arrives, and while it
		/// is null every open check returns false.
		/// </summary>
		private LJDtPlayerMe _playerMe = null;
		/// <summary>
		/// Function-open table, keyed by the LJFunTypeEnum value cast to int. Each tab gives an
		/// OpenLevel, an optional OpenCondition and the enBoard/disBoard scene object names. Board
		/// lookup reads it without a null check, so IntialCityBoards does nothing until it is set.
		/// </summary>
		private LJDtFunctionOpenCfg _cfgFunOpen = null;
		/// <summary>
		/// Activity-mission config. Both open checks require it to be loaded. Its LevelLimit values
		/// also feed _activityFunMinOpenLevel and the list built by GetNewOpenFunctions.
		/// </summary>
		private LJDtActivityMissionCfg _cfgActivityMission = null;
		/// <summary>
		/// Copied from _playerMe.Level when the player data arrives, then overwritten by each level
		/// change reported to OnDataChange. Every open check compares against this cached value
		/// rather than reading _playerMe.Level again.
		/// </summary>
		private int _playerLevel = 0;
		/// <summary>
		/// Starts at Int32.MaxValue so the first LevelLimit seen replaces it, and afterwards it
		/// only decreases. If the activity config has no tabs, it stays at the maximum and
		/// CheckActivityFunIsOpen fails for any lower player level.
		/// </summary>
		private int _activityFunMinOpenLevel = Int32.MaxValue;		// 最小活动开启级别
		
		/// <summary>
		/// Each feature has an unlocked board (plain name) and a locked board (name ending in D).
		/// Both are looked up once by scene name and then cached. For each pair that was found,
		/// ProcessCityBoard activates one board and deactivates the other.
		/// </summary>
		private GameObject huodong = null;
		private GameObject huodongD = null;
		private GameObject shichang = null;
		private GameObject shichangD = null;
		private GameObject baoxiang = null;
		private GameObject baoxiangD = null;
		private GameObject shangcheng = null;
		private GameObject shangchengD = null;
		private GameObject jingjichang = null;
		private GameObject jingjichangD = null;
		private GameObject zhengtu = null;
		private GameObject zhengtuD = null;
		private GameObject zhanyi = null;
		private GameObject zhanyiD = null;
		private GameObject gonghui = null;
		private GameObject gonghuiD = null;
		private GameObject lianzhi = null;
		private GameObject lianzhiD = null;
		private GameObject maze = null;
		private GameObject mazeD = null;
		/// <summary>
		/// The mailbox board is found by a fixed scene name instead of through the config, and it
		/// has no locked counterpart. In this class it only receives its localized caption and is
		/// never toggled.
		/// </summary>
		private GameObject mail = null;
		private GameObject plunder = null;//夺宝
		private GameObject plunderD = null;//夺宝未开启状态
		private GameObject resourceFight = null;
		private GameObject resourceFightD = null;

		/// <summary>
		/// Backing field for the lazily created shared instance. All callers see the same cached
		/// configs, level and board references.
		/// </summary>
		private static LJHelperCheckOpen _handler = null;

		public static LJHelperCheckOpen Instance {
			get {
				if (_handler == null) {
					_handler = new LJHelperCheckOpen ();
				}
				return _handler;
			}
			// Assigning null makes the next get build a fresh instance with empty caches, so all
			// data and board references are gathered again.
			set {
				_handler = value;
			}
		}

		public int PlayerLevel {
			get {
				return _playerLevel;
			}
		}

		/// <summary>
		/// Call when the city loads. Each config query is sent only if that config is not cached
		/// yet, so a later city load reuses the configs. The player data is queried on every call
		/// and a change handler is added. Answers come back through OnDataQuery; nothing is drawn
		/// here directly.
		/// </summary>
		public void InitOnCityLoad(){
			if (_cfgFunOpen == null) {
				LJGame.Instance.SendMessage (
					this,
					MsgTarget.Data,
					new LJMsgDtQuery (
						37,
						OnDataQuery,
						new LJData.QPAll ()
					)
				);
			}
			
			if (_cfgActivityMission == null) {
				LJGame.Instance.SendMessage (
					this,
					MsgTarget.Data,
					new LJMsgDtQuery (
						28,
						OnDataQuery,
						new LJData.QPAll ()
					)
				);
			}
			
			// The two player queries use different query parameters against the same data target.
			// Each answer is handled in OnDataQuery by its runtime type.
			LJGame.Instance.SendMessage (
				this,
				MsgTarget.Data,
				new LJMsgDtQuery (
					184,
					OnDataQuery,
					new LJDtPlayerMe.QPPVEMap ()
				)
			);
			
			LJGame.Instance.SendMessage (
				this,
				MsgTarget.Data,
				new LJMsgDtQuery (
					184,
					OnDataQuery,
					new LJDtPlayer.QPBase ()
				)
			);
			
			// Registers OnDataChange so that later level changes redraw the boards without another
			// query.
			LJGame.Instance.SendMessage (
				this,
				MsgTarget.Data,
				new LJMsgDtAddChangeHandler (
					184,
					OnDataChange
				)
			);
		}

		/// <summary>
		/// Repeats only the ShopSpecial toggle from ProcessCityBoard. OnDataQuery calls it after
		/// the full redraw when the player has at least one passed mission. It does not call
		/// IntialCityBoards, so it only affects boards that an earlier redraw already cached.
		/// </summary>
		public void CheckShopSpecialOpen()
		{
			if (CheckIsOpenJustRet(LJFunTypeEnum.ShopSpecial)) {
					if(shangcheng != null){
						shangcheng.SetActive(true);
					}
					if(shangchengD != null){
						shangchengD.SetActive(false);
					}
				}else{
					if(shangcheng != null){
						shangcheng.SetActive(false);
					}
					if(shangchengD != null){
						shangchengD.SetActive(true);
					}
				}
		}

		/// <summary>
		/// First caches any board not found yet. Then, for each feature, it activates the unlocked
		/// board and deactivates the locked one when CheckIsOpenJustRet passes, and does the
		/// reverse otherwise. Boards missing from the scene are skipped by the null checks.
		/// CheckIsOpenJustRet also needs the activity config, so a redraw that runs before that
		/// config arrives shows every locked board; the next query answer or level change redraws
		/// with the full data.
		/// </summary>
		public void ProcessCityBoard()
		{
			// Must run before the toggles below. GameObject.Find returns only active objects, so
			// boards have to be cached while they are still active. Later redraws then reach a
			// deactivated board through its cached reference.
			IntialCityBoards();
			// Each feature's block calls CheckIsOpenJustRet once. That call also sends a guide
			// trigger for each open feature, on every redraw.
			if (CheckIsOpenJustRet(LJFunTypeEnum.PVEActivity)) {
				if(huodong != null){
					huodong.SetActive(true);
				}
				if(huodongD != null){
					huodongD.SetActive(false);
				}
			}else{
				if(huodong != null){
					huodong.SetActive(false);
				}
				if(huodongD != null){
					huodongD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.Shop)) {
				if(shichang != null){
					shichang.SetActive(true);
				}
				if(shichangD != null){
					shichangD.SetActive(false);
				}
			}else{
				if(shichang != null){
					shichang.SetActive(false);
				}
				if(shichangD != null){
					shichangD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.CallBox)) {
				if(baoxiang != null){
					baoxiang.SetActive(true);
				}
				if(baoxiangD != null){
					baoxiangD.SetActive(false);
				}
			}else{
				if(baoxiang != null){
					baoxiang.SetActive(false);
				}
				if(baoxiangD != null){
					baoxiangD.SetActive(true);
				}
			}
			// Same ShopSpecial pair and test that CheckShopSpecialOpen applies on its own.
			if (CheckIsOpenJustRet(LJFunTypeEnum.ShopSpecial)) {
				if(shangcheng != null){
					shangcheng.SetActive(true);
				}
				if(shangchengD != null){
					shangchengD.SetActive(false);
				}
			}else{
				if(shangcheng != null){
					shangcheng.SetActive(false);
				}
				if(shangchengD != null){
					shangchengD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.Arena)) {
				if(jingjichang != null){
					jingjichang.SetActive(true);
				}
				if(jingjichangD != null){
					jingjichangD.SetActive(false);
				}
			}else{
				if(jingjichang != null){
					jingjichang.SetActive(false);
				}
				if(jingjichangD != null){
					jingjichangD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.BurnExpedition)) {
				if(zhengtu != null){
					zhengtu.SetActive(true);
				}
				if(zhengtuD != null){
					zhengtuD.SetActive(false);
				}
			}else{
				if(zhengtu != null){
					zhengtu.SetActive(false);
				}
				if(zhengtuD != null){
					zhengtuD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.Alliance)) {
				if(gonghui != null){
					gonghui.SetActive(true);
				}
				if(gonghuiD != null){
					gonghuiD.SetActive(false);
				}
			}else{
				if(gonghui != null){
					gonghui.SetActive(false);
				}
				if(gonghuiD != null){
					gonghuiD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.War)) {
				if(zhanyi != null){
					zhanyi.SetActive(true);
				}
				if(zhanyiD != null){
					zhanyiD.SetActive(false);
				}
			}else{
				if(zhanyi != null){
					zhanyi.SetActive(false);
				}
				if(zhanyiD != null){
					zhanyiD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.ItemMerge)) {
				if(lianzhi != null){
					lianzhi.SetActive(true);
				}
				if(lianzhiD != null){
					lianzhiD.SetActive(false);
				}
			}else{
				if(lianzhi != null){
					lianzhi.SetActive(false);
				}
				if(lianzhiD != null){
					lianzhiD.SetActive(true);
				}
			}
			if (CheckIsOpenJustRet(LJFunTypeEnum.CharLabyrinth)) {
				if(maze != null){
					maze.SetActive(true);
				}
				if(mazeD != null){
					mazeD.SetActive(false);
				}
			}else{
				if(maze != null){
					maze.SetActive(false);
				}
				if(mazeD != null){
					mazeD.SetActive(true);
				}
			}
			// The plunder pair is driven by the ExclusiveEquipment open rule.
			if(CheckIsOpenJustRet(LJFunTypeEnum.ExclusiveEquipment)){//专属装备本
				if(plunder != null){
					plunder.SetActive(true);
				}
				if(plunderD != null){
					plunderD.SetActive(false);
				}
			}else{
				if(plunder != null){
					plunder.SetActive(false);
				}
				if(plunderD != null){
					plunderD.SetActive(true);
				}
			}
			// The resourceFight pair is driven by the ResourceWar open rule.
			if (CheckIsOpenJustRet(LJFunTypeEnum.ResourceWar)) {//资源争夺战
				if(resourceFight != null){
					resourceFight.SetActive(true);
				}
				if(resourceFightD != null){
					resourceFightD.SetActive(false);
				}
			}else{
				if(resourceFight != null){
					resourceFight.SetActive(false);
				}
				if(resourceFightD != null){
					resourceFightD.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Looks up each board that is still null, using the scene names from the function-open
		/// config, and sets up its caption. A feature's unlocked and locked boards use the same
		/// caption key, so both show the same localized text and differ only in which one is
		/// active.
		/// </summary>
		private void IntialCityBoards()
		{
			// GetCityBoardName reads _cfgFunOpen directly, so no lookup is attempted until that
			// config has arrived. The board fields stay null and are retried on the next redraw.
			if (_cfgFunOpen == null) {
				return;
			}
			if (huodong == null) {
				// Only a null field is looked up, so a found board costs a single GameObject.Find.
				// A board absent from the scene is searched for again on every redraw.
				huodong = GameObject.Find (GetCityBoardName(LJFunTypeEnum.PVEActivity,true));
				if (huodong != null) {
						// The caption key picks the font id and the localized string. The string
						// is then passed through SetArabicLang, and its result replaces the text.
						TextMesh tmHuodong = huodong.GetComponentInChildren<TextMesh> ();
						int fontIdHuodong = LJUIUtils.Instance.GetFontIdByKeyWord ("FightActive");
						tmHuodong.font = LJLanguageSetting.Instance.GetFontLibById (fontIdHuodong);
						tmHuodong.text = LJUIUtils.Instance.GetString ("FightActive");
						tmHuodong.text = LJLanguageSetting.Instance.SetArabicLang (tmHuodong.text);
						// A TextMesh draws with its renderer's material. Giving the renderer the
						// new font's material makes the glyphs use that font's texture instead of
						// the previous one.
						MeshRenderer mrHuodong = tmHuodong.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrHuodong != null) {
							mrHuodong.material = tmHuodong.font.material;
						}
				}
			}
			if (huodongD == null) {
				huodongD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.PVEActivity,false));
				if (huodongD != null) {
						TextMesh tmhuodongD = huodongD.GetComponentInChildren<TextMesh> ();
						int fontIdhuodong = LJUIUtils.Instance.GetFontIdByKeyWord ("FightActive");
						tmhuodongD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdhuodong);
						tmhuodongD.text = LJUIUtils.Instance.GetString ("FightActive");
						tmhuodongD.text = LJLanguageSetting.Instance.SetArabicLang (tmhuodongD.text);
						MeshRenderer mrhuodongD = tmhuodongD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrhuodongD != null) {
							mrhuodongD.material = tmhuodongD.font.material;
						}
				}
			}
			if (shichang == null) {
				shichang = GameObject.Find (GetCityBoardName(LJFunTypeEnum.Shop,true));
				if (shichang != null) {
						TextMesh tmshichang = shichang.GetComponentInChildren<TextMesh> ();
						int fontIdshichang = LJUIUtils.Instance.GetFontIdByKeyWord ("ShopCaption");
						tmshichang.font = LJLanguageSetting.Instance.GetFontLibById (fontIdshichang);
						tmshichang.text = LJUIUtils.Instance.GetString ("ShopCaption");
						tmshichang.text = LJLanguageSetting.Instance.SetArabicLang (tmshichang.text);
						MeshRenderer mrshichang = tmshichang.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrshichang != null) {
							mrshichang.material = tmshichang.font.material;
						}
				}
			}
			if (shichangD == null) {
				shichangD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.Shop,false));
				if (shichangD != null) {
						TextMesh tmshichangD = shichangD.GetComponentInChildren<TextMesh> ();
						int fontIdshichangD= LJUIUtils.Instance.GetFontIdByKeyWord ("ShopCaption");
						tmshichangD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdshichangD);
						tmshichangD.text = LJUIUtils.Instance.GetString ("ShopCaption");
						tmshichangD.text = LJLanguageSetting.Instance.SetArabicLang (tmshichangD.text);
						MeshRenderer mrshichangD = tmshichangD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrshichangD != null) {
							mrshichangD.material = tmshichangD.font.material;
						}
				}
			}
			if (baoxiang == null) {
				baoxiang = GameObject.Find (GetCityBoardName(LJFunTypeEnum.CallBox,true));
				if (baoxiang != null) {
					TextMesh tmbaoxiang = baoxiang.GetComponentInChildren<TextMesh> ();
					int fontIdbaoxiang = LJUIUtils.Instance.GetFontIdByKeyWord ("SacrificialAltar");
					tmbaoxiang.font = LJLanguageSetting.Instance.GetFontLibById (fontIdbaoxiang);
					tmbaoxiang.text = LJUIUtils.Instance.GetString ("SacrificialAltar");
					tmbaoxiang.text = LJLanguageSetting.Instance.SetArabicLang (tmbaoxiang.text);
					MeshRenderer mrbaoxiang = tmbaoxiang.gameObject.GetComponentInChildren<MeshRenderer> ();
					if (mrbaoxiang != null) {
						mrbaoxiang.material = tmbaoxiang.font.material;
					}
				}
			}
			if (baoxiangD == null) {
				baoxiangD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.CallBox,false));
				if (baoxiangD != null) {
						TextMesh tmbaoxiangD = baoxiangD.GetComponentInChildren<TextMesh> ();
						int fontIdbaoxiangD = LJUIUtils.Instance.GetFontIdByKeyWord ("SacrificialAltar");
						tmbaoxiangD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdbaoxiangD);
						tmbaoxiangD.text = LJUIUtils.Instance.GetString ("SacrificialAltar");
						tmbaoxiangD.text = LJLanguageSetting.Instance.SetArabicLang (tmbaoxiangD.text);
						MeshRenderer mrbaoxiangD = tmbaoxiangD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrbaoxiangD != null) {
							mrbaoxiangD.material = tmbaoxiangD.font.material;
						}
				}
			}
			if (shangcheng == null) {
				shangcheng = GameObject.Find (GetCityBoardName(LJFunTypeEnum.ShopSpecial,true));
				if (shangcheng != null) {
						TextMesh tmshangcheng = shangcheng.GetComponentInChildren<TextMesh> ();
						int fontIdshangcheng = LJUIUtils.Instance.GetFontIdByKeyWord ("StuffStore");
						tmshangcheng.font = LJLanguageSetting.Instance.GetFontLibById (fontIdshangcheng);
						tmshangcheng.text = LJUIUtils.Instance.GetString ("StuffStore");
						tmshangcheng.text = LJLanguageSetting.Instance.SetArabicLang (tmshangcheng.text);
						MeshRenderer mrshangcheng = tmshangcheng.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrshangcheng != null) {
							mrshangcheng.material = tmshangcheng.font.material;
						}
				}
			}
			if (shangchengD == null) {
				shangchengD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.ShopSpecial,false));
				if (shangchengD != null) {
						TextMesh tmshangchengD = shangchengD.GetComponentInChildren<TextMesh> ();
						int fontIdshangchengD = LJUIUtils.Instance.GetFontIdByKeyWord ("StuffStore");
						tmshangchengD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdshangchengD);
						tmshangchengD.text = LJUIUtils.Instance.GetString ("StuffStore");
						tmshangchengD.text = LJLanguageSetting.Instance.SetArabicLang (tmshangchengD.text);
						MeshRenderer mrshangchengD = tmshangchengD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrshangchengD != null) {
							mrshangchengD.material = tmshangchengD.font.material;
						}
				}
			}
			if (jingjichang == null) {
				jingjichang = GameObject.Find (GetCityBoardName(LJFunTypeEnum.Arena,true));
				if (jingjichang != null) {
						TextMesh tmjingjichang = jingjichang.GetComponentInChildren<TextMesh> ();
						int fontIdjingjichang = LJUIUtils.Instance.GetFontIdByKeyWord ("ArenaBuild");
						tmjingjichang.font = LJLanguageSetting.Instance.GetFontLibById (fontIdjingjichang);
						tmjingjichang.text = LJUIUtils.Instance.GetString ("ArenaBuild");
						tmjingjichang.text = LJLanguageSetting.Instance.SetArabicLang (tmjingjichang.text);
						MeshRenderer mrjingjichang = tmjingjichang.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrjingjichang != null) {
							mrjingjichang.material = tmjingjichang.font.material;
						}
				}
			}
			if (jingjichangD == null) {
				jingjichangD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.Arena,false));
				if (jingjichangD != null) {
						TextMesh tmjingjichangD = jingjichangD.GetComponentInChildren<TextMesh> ();
						int fontIdjingjichangD = LJUIUtils.Instance.GetFontIdByKeyWord ("ArenaBuild");
						tmjingjichangD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdjingjichangD);
						tmjingjichangD.text = LJUIUtils.Instance.GetString ("ArenaBuild");
						tmjingjichangD.text = LJLanguageSetting.Instance.SetArabicLang (tmjingjichangD.text);
						MeshRenderer mrjingjichangD = tmjingjichangD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrjingjichangD != null) {
							mrjingjichangD.material = tmjingjichangD.font.material;
						}
				}
			}
			if (zhengtu == null) {
				zhengtu = GameObject.Find (GetCityBoardName(LJFunTypeEnum.BurnExpedition,true));
				if (zhengtu != null) {
						TextMesh tmzhengtu = zhengtu.GetComponentInChildren<TextMesh> ();
						int fontIdzhengtu = LJUIUtils.Instance.GetFontIdByKeyWord ("ExpeditionCaption");
						tmzhengtu.font = LJLanguageSetting.Instance.GetFontLibById (fontIdzhengtu);
						tmzhengtu.text = LJUIUtils.Instance.GetString ("ExpeditionCaption");
						tmzhengtu.text = LJLanguageSetting.Instance.SetArabicLang (tmzhengtu.text);
						MeshRenderer mrzhengtu = tmzhengtu.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrzhengtu != null) {
							mrzhengtu.material = tmzhengtu.font.material;
						}
				}
			}
			if (zhengtuD == null) {
				zhengtuD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.BurnExpedition,false));
				if (zhengtuD != null) {
					TextMesh tmzhengtuD = zhengtuD.GetComponentInChildren<TextMesh> ();
					int fontIdzhengtuD = LJUIUtils.Instance.GetFontIdByKeyWord ("ExpeditionCaption");
					tmzhengtuD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdzhengtuD);
					tmzhengtuD.text = LJUIUtils.Instance.GetString ("ExpeditionCaption");
					tmzhengtuD.text = LJLanguageSetting.Instance.SetArabicLang (tmzhengtuD.text);
					MeshRenderer mrzhengtuD = tmzhengtuD.gameObject.GetComponentInChildren<MeshRenderer> ();
					if (mrzhengtuD != null) {
						mrzhengtuD.material = tmzhengtuD.font.material;
					}
				}
			}
			if (gonghui == null) {
				gonghui = GameObject.Find (GetCityBoardName(LJFunTypeEnum.Alliance,true));
				if (gonghui != null) {
						TextMesh tmgonghui = gonghui.GetComponentInChildren<TextMesh> ();
						int fontIdgonghui = LJUIUtils.Instance.GetFontIdByKeyWord ("GuildBuild");
						tmgonghui.font = LJLanguageSetting.Instance.GetFontLibById (fontIdgonghui);
						tmgonghui.text = LJUIUtils.Instance.GetString ("GuildBuild");
						tmgonghui.text = LJLanguageSetting.Instance.SetArabicLang (tmgonghui.text);
						MeshRenderer mrgonghui = tmgonghui.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrgonghui != null) {
							mrgonghui.material = tmgonghui.font.material;
						}
				}
			}
			if (gonghuiD == null) {
				gonghuiD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.Alliance,false));
				if (gonghuiD != null) {
					TextMesh tmgonghuiD = gonghuiD.GetComponentInChildren<TextMesh> ();
					int fontIdgonghuiD = LJUIUtils.Instance.GetFontIdByKeyWord ("GuildBuild");
					tmgonghuiD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdgonghuiD);
					tmgonghuiD.text = LJUIUtils.Instance.GetString ("GuildBuild");
					tmgonghuiD.text = LJLanguageSetting.Instance.SetArabicLang (tmgonghuiD.text);
					MeshRenderer mrgonghuiD = tmgonghuiD.gameObject.GetComponentInChildren<MeshRenderer> ();
					if (mrgonghuiD != null) {
						mrgonghuiD.material = tmgonghuiD.font.material;
					}
				}
			}
			if (zhanyi == null) {
				zhanyi = GameObject.Find (GetCityBoardName(LJFunTypeEnum.War,true));
				if (zhanyi != null) {
						TextMesh tmzhanyi = zhanyi.GetComponentInChildren<TextMesh> ();
						int fontIdzhanyi = LJUIUtils.Instance.GetFontIdByKeyWord ("BattleFight");
						tmzhanyi.font = LJLanguageSetting.Instance.GetFontLibById (fontIdzhanyi);
						tmzhanyi.text = LJUIUtils.Instance.GetString ("BattleFight");
						tmzhanyi.text = LJLanguageSetting.Instance.SetArabicLang (tmzhanyi.text);
						MeshRenderer mrzhanyi = tmzhanyi.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrzhanyi != null) {
							mrzhanyi.material = tmzhanyi.font.material;
						}
				}
			}
			if (zhanyiD == null) {
				zhanyiD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.War,false));
				if (zhanyiD != null) {
					TextMesh tmzhanyiD = zhanyiD.GetComponentInChildren<TextMesh> ();
					int fontIdzhanyiD = LJUIUtils.Instance.GetFontIdByKeyWord ("BattleFight");
					tmzhanyiD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdzhanyiD);
					tmzhanyiD.text = LJUIUtils.Instance.GetString ("BattleFight");
					tmzhanyiD.text = LJLanguageSetting.Instance.SetArabicLang (tmzhanyiD.text);
					MeshRenderer mrzhanyiD = tmzhanyiD.gameObject.GetComponentInChildren<MeshRenderer> ();
					if (mrzhanyiD != null) {
						mrzhanyiD.material = tmzhanyiD.font.material;
					}
				}
			}
			if (lianzhi == null) {
				lianzhi = GameObject.Find (GetCityBoardName(LJFunTypeEnum.ItemMerge,true));
				if (lianzhi != null) {
						TextMesh tmlianzhi = lianzhi.GetComponentInChildren<TextMesh> ();
						int fontIdlianzhi = LJUIUtils.Instance.GetFontIdByKeyWord("ItemLab");
						tmlianzhi.font = LJLanguageSetting.Instance.GetFontLibById (fontIdlianzhi);
						tmlianzhi.text = LJUIUtils.Instance.GetString("ItemLab");
						tmlianzhi.text = LJLanguageSetting.Instance.SetArabicLang (tmlianzhi.text);
						MeshRenderer mrlianzhi = tmlianzhi.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrlianzhi != null) {
							mrlianzhi.material = tmlianzhi.font.material;
						}
				}
			}
			if (lianzhiD == null) {
				lianzhiD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.ItemMerge,false));
				if (lianzhiD != null) {
						TextMesh tmlianzhiD = lianzhiD.GetComponentInChildren<TextMesh> ();
						int fontIdlianzhiD = LJUIUtils.Instance.GetFontIdByKeyWord("ItemLab");
						tmlianzhiD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdlianzhiD);
						tmlianzhiD.text = LJUIUtils.Instance.GetString("ItemLab");
						tmlianzhiD.text = LJLanguageSetting.Instance.SetArabicLang (tmlianzhiD.text);
						MeshRenderer mrlianzhiD = tmlianzhiD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrlianzhiD != null) {
							mrlianzhiD.material = tmlianzhiD.font.material;
						}
				}
			}
			if (maze == null) {
				maze = GameObject.Find (GetCityBoardName(LJFunTypeEnum.CharLabyrinth,true));
				if (maze != null) {
						TextMesh tmmaze = maze.GetComponentInChildren<TextMesh> ();
						int fontIdmaze = LJUIUtils.Instance.GetFontIdByKeyWord ("Dungeon");
						tmmaze.font = LJLanguageSetting.Instance.GetFontLibById (fontIdmaze);
						tmmaze.text = LJUIUtils.Instance.GetString ("Dungeon");
						tmmaze.text = LJLanguageSetting.Instance.SetArabicLang (tmmaze.text);
						MeshRenderer mrMaze = tmmaze.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrMaze != null) {
							mrMaze.material = tmmaze.font.material;
						}
				}
			}
			if (mazeD == null) {
				mazeD = GameObject.Find (GetCityBoardName(LJFunTypeEnum.CharLabyrinth,false));
				if (mazeD != null) {
						TextMesh tmmazeD = mazeD.GetComponentInChildren<TextMesh> ();
						int fontIdmazeD = LJUIUtils.Instance.GetFontIdByKeyWord ("Dungeon");
						tmmazeD.font = LJLanguageSetting.Instance.GetFontLibById (fontIdmazeD);
						tmmazeD.text = LJUIUtils.Instance.GetString ("Dungeon");
						tmmazeD.text = LJLanguageSetting.Instance.SetArabicLang (tmmazeD.text);
						MeshRenderer mrmazeD = tmmazeD.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrmazeD != null) {
							mrmazeD.material = tmmazeD.font.material;
						}
				}
			}
			if (mail == null) {
				// Fixed scene name, not taken from the function-open config.
				mail = GameObject.Find ("UIPlane03_Youxiang");
				if (mail != null) {
						TextMesh tmmail = mail.GetComponentInChildren<TextMesh> ();
						int fontIdmail = LJUIUtils.Instance.GetFontIdByKeyWord("MailBuild");
						tmmail.font = LJLanguageSetting.Instance.GetFontLibById (fontIdmail);
						tmmail.text = LJUIUtils.Instance.GetString ("MailBuild");
						tmmail.text = LJLanguageSetting.Instance.SetArabicLang (tmmail.text);
						MeshRenderer mrmail = tmmail.gameObject.GetComponentInChildren<MeshRenderer> ();
						if (mrmail != null) {
							mrmail.material = tmmail.font.material;
						}
				}
			}
			// The ExclusiveEquipment pair uses the "Plunder" caption key for both boards.
			if(plunder == null){//夺宝开启
				plunder = GameObject.Find(GetCityBoardName(LJFunTypeEnum.ExclusiveEquipment,true));
				if(plunder != null){
					TextMesh plunderMesh = plunder.GetComponentInChildren<TextMesh>();
					int fontPlunder = LJUIUtils.Instance.GetFontIdByKeyWord("Plunder");
					plunderMesh.font = LJLanguageSetting.Instance.GetFontLibById(fontPlunder);
					plunderMesh.text = LJUIUtils.Instance.GetString("Plunder");
					plunderMesh.text = LJLanguageSetting.Instance.SetArabicLang(plunderMesh.text);
					MeshRenderer mrPlunder = plunderMesh.gameObject.GetComponentInChildren<MeshRenderer>();
					if(mrPlunder != null){
						mrPlunder.material = plunderMesh.font.material;
					}
				}
			}
			if(plunderD == null){//夺宝未开启
				plunderD = GameObject.Find(GetCityBoardName(LJFunTypeEnum.ExclusiveEquipment,false));
				if(plunderD != null){
					TextMesh plunderMesh = plunderD.GetComponentInChildren<TextMesh>();
					int fontPlunder = LJUIUtils.Instance.GetFontIdByKeyWord("Plunder");
					plunderMesh.font = LJLanguageSetting.Instance.GetFontLibById(fontPlunder);
					plunderMesh.text = LJUIUtils.Instance.GetString("Plunder");
					plunderMesh.text = LJLanguageSetting.Instance.SetArabicLang(plunderMesh.text);
					MeshRenderer mrPlunder = plunderMesh.gameObject.GetComponentInChildren<MeshRenderer>();
					if(mrPlunder != null){
						mrPlunder.material = plunderMesh.font.material;
					}
				}
			}
			//资源争夺战开启
			if(resourceFight == null){
				// The ResourceWar pair uses the "ResourceFight" key for both font and text.
				resourceFight = GameObject.Find(GetCityBoardName(LJFunTypeEnum.ResourceWar,true));
				if(resourceFight != null){
					TextMesh plunderMesh = resourceFight.GetComponentInChildren<TextMesh>();
					int fontPlunder = LJUIUtils.Instance.GetFontIdByKeyWord("ResourceFight");
					plunderMesh.font = LJLanguageSetting.Instance.GetFontLibById(fontPlunder);
					plunderMesh.text = LJUIUtils.Instance.GetString("ResourceFight");
					plunderMesh.text = LJLanguageSetting.Instance.SetArabicLang(plunderMesh.text);
					MeshRenderer mrPlunder = plunderMesh.gameObject.GetComponentInChildren<MeshRenderer>();
					if(mrPlunder != null){
						mrPlunder.material = plunderMesh.font.material;
					}
				}
			}
			//资源争夺战未开启
			if(resourceFightD == null){
				resourceFightD = GameObject.Find(GetCityBoardName(LJFunTypeEnum.ResourceWar,false));
				if(resourceFightD != null){
					TextMesh plunderMesh = resourceFightD.GetComponentInChildren<TextMesh>();
					int fontPlunder = LJUIUtils.Instance.GetFontIdByKeyWord("ResourceFight");
					plunderMesh.font = LJLanguageSetting.Instance.GetFontLibById(fontPlunder);
					plunderMesh.text = LJUIUtils.Instance.GetString("ResourceFight");
					plunderMesh.text = LJLanguageSetting.Instance.SetArabicLang(plunderMesh.text);
					MeshRenderer mrPlunder = plunderMesh.gameObject.GetComponentInChildren<MeshRenderer>();
					if(mrPlunder != null){
						mrPlunder.material = plunderMesh.font.material;
					}
				}
			}
		}
		
		/// <summary>
		/// Looks up the tab keyed by the enum's int value. It returns enBoard when enable is true
		/// (unlocked board) and disBoard when false (locked board). A missing tab gives
		/// string.Empty. It requires _cfgFunOpen to be non-null, which IntialCityBoards checks
		/// before calling.
		/// </summary>
		private string GetCityBoardName(LJFunTypeEnum type, bool enable)
		{
			LJDtFunctionOpenTab tab = _cfgFunOpen.GetTab ((int)type) as LJDtFunctionOpenTab;
			if (tab != null) {
				if(enable){
					return tab.enBoard;
				}else{
					return tab.disBoard;
				}
			}
			
			return string.Empty;
		}
		
		/// <summary>
		/// Single callback for every query sent in InitOnCityLoad; each answer is recognised by its
		/// runtime type and cached. Once both the player data and the function-open config are
		/// known, every further answer triggers a full redraw.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtPlayerMe) {
				_playerMe = data as LJDtPlayerMe;
				_playerLevel = _playerMe.Level;
			}
			if (data is LJDtFunctionOpenCfg) {
				_cfgFunOpen = data as LJDtFunctionOpenCfg;
			}
			if (data is LJDtActivityMissionCfg) {
				_cfgActivityMission = data as LJDtActivityMissionCfg;
				
				// Takes the lowest LevelLimit over all activity tabs. For example, limits 15, 8
				// and 20 leave the minimum at 8.
				List<int> tabKeys = _cfgActivityMission.GetTabKeys ();
				for (int i=0; i<tabKeys.Count; ++i) {
					LJDtActivityMissionTab tab = _cfgActivityMission.GetTab (tabKeys[i]) as LJDtActivityMissionTab;
					if (tab.LevelLimit < _activityFunMinOpenLevel) {
						_activityFunMinOpenLevel = tab.LevelLimit;
					}
				}
			}
			
			// Redraws as soon as the two pieces the board lookup and level test need are present,
			// even if the activity config is still missing.
			if (_playerMe != null && _cfgFunOpen != null) {
				ProcessCityBoard();
			}

			// The extra ShopSpecial pass runs only when the player has at least one passed
			// mission.
			if (_playerMe != null && _cfgFunOpen != null && _playerMe.PassMission.Count > 0) {
				CheckShopSpecialOpen();
			}
		}
		
		/// <summary>
		/// Reacts only to changes on LJDtPlayerMe; all other change parameters are ignored. Each
		/// OPCharInfoChangeRes in the batch sets the cached level and redraws, so several of them
		/// in one batch cause several redraws, and the last level wins.
		/// </summary>
		private void OnDataChange (LJData data, List<LJDtOperationParam> changeParams)
		{
			if (data is LJDtPlayerMe) {
				for (int i=0; i<changeParams.Count; ++i) {
					LJDtOperationParam param = changeParams[i];
					if (param is LJDtPlayer.OPCharInfoChangeRes) {
						LJDtPlayer.OPCharInfoChangeRes op = param as LJDtPlayer.OPCharInfoChangeRes;
						_playerLevel = op.Level;
						ProcessCityBoard();
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the tab for the feature id, or null when there is none or it is not a
		/// LJDtFunctionOpenTab. Callers must make sure _cfgFunOpen is loaded first.
		/// </summary>
		private LJDtFunctionOpenTab GetFunOpenTab(int funType) {
			int id = funType;
			LJDtFunctionOpenTab tab = _cfgFunOpen.GetTab (id) as LJDtFunctionOpenTab;
			if (tab == null) {
				return null;
			}
			return tab;
		}
		
		/// <summary>
		/// Hands the feature type to LJUIUtils.ShowFunctionTips. CheckIsOpen calls this only when
		/// showTips is true.
		/// </summary>
		private void ShowFunctionTips(LJFunTypeEnum funType) {
			string tips = string.Empty;
			switch (funType) {
			case LJFunTypeEnum.Alliance:
				tips = "AllianceInfo";
				break;
			case LJFunTypeEnum.Arena:
				tips = "ArenaInfo";
				break;
			case LJFunTypeEnum.BurnExpedition:
				tips = "ExpeditionInfo";
				break;
			case LJFunTypeEnum.CallBox:
				break;
			case LJFunTypeEnum.ExchangeGold:
				tips = "GoldInfo";
				break;
			case LJFunTypeEnum.PhysicalBuy:
				break;
			case LJFunTypeEnum.Shop:
				tips = "MarketInfo";
				break;
			case LJFunTypeEnum.ShopSpecial:
				tips = "ShopSpecialInfo";
				break;
			case LJFunTypeEnum.War:
				break;
			case LJFunTypeEnum.ItemMerge:
				tips = "ComposeFunctionInfo";
				break;
			case LJFunTypeEnum.CharLabyrinth:
				tips = "MazeInfo";
				break;
			case LJFunTypeEnum.PVEActivity:
				tips = "ExerciseLevelAstrict";
				break;
			case LJFunTypeEnum.ExclusiveEquipment:
				tips = "ExclusiveLevel";
				break;
			case LJFunTypeEnum.ResourceWar:
				tips = "ResourceFight";
				break;
			default:
				break;
			}
			LJUIUtils.Instance.ShowFunctionTips (funType);
		}
		/// <summary>
		/// Insertion sort by the level after the '|'. For example, "A|12","B|10","C|12" becomes
		/// "B|10","A|12","C|12": B goes before A, and C reaches the end without finding a higher
		/// level.
		/// </summary>
		private List<string> SortNewOpen(List<string> oldOpenFunctions) {
			List<string> openedList = new List<string>();
			for (int i = 0; i < oldOpenFunctions.Count; ++i) {
				string openString = oldOpenFunctions[i];
				// Entries must have the form "name|level". An entry that splits into any other
				// number of parts, including a name that itself contains '|', is dropped. A level
				// that is not an integer makes int.Parse throw.
				string[] openInfo = openString.Split(new char[] { '|' });
				if (openInfo.Length != 2) {
					continue;
				}
				int openLevel = int.Parse(openInfo[1]);
				
				if (openedList.Count == 0) {
					openedList.Add(openString);
				}
				else {
					bool needAppend = true;
					for (int j = 0; j < openedList.Count; ++j) {
						string[] tempOpenInfo = openedList[j].Split (new char[]{'|'});
						if (tempOpenInfo.Length != 2) {
							continue;
						}
						int tempOpenLevel = Int32.Parse (tempOpenInfo[1]);
						// Inserts before the first entry with a strictly higher level, so entries
						// with equal levels keep their input order.
						if (openLevel < tempOpenLevel) {
							openedList.Insert(j, openString);
							needAppend = false;
							break;
						}
					}
					if (needAppend) {
						openedList.Add(openString);
					}
				}
			}
			
			return openedList;
		}
		
		/// <summary>
		/// Returns 0 when the config or the tab is missing, so callers cannot tell that case apart
		/// from a feature configured to open at level 0.
		/// </summary>
		public int GetOpenLevel(LJFunTypeEnum funType)
		{
			if (_cfgFunOpen == null) {
				return 0;
			}
			LJDtFunctionOpenTab tab = GetFunOpenTab ((int)funType);
			if (tab == null) {
				return 0;
			}
			return tab.OpenLevel;
		}
		
		/// <summary>
		/// Open test used for the city boards; it never shows tips. It returns false until the
		/// player data and both configs have all arrived, and false for a feature with no tab.
		/// Otherwise the feature is open when the cached level reaches OpenLevel and any
		/// OpenCondition holds.
		/// </summary>
		public bool CheckIsOpenJustRet(LJFunTypeEnum funType) {
			if (_playerMe == null || _cfgFunOpen == null || _cfgActivityMission == null) {
				return false;
			}
			
			LJDtFunctionOpenTab tab = GetFunOpenTab ((int)funType);
			if (tab == null) {
				return false;
			}
			
			bool isOpen = _playerLevel >= tab.OpenLevel;
			if (isOpen) {
				if (!string.IsNullOrEmpty(tab.OpenCondition)) {
					// OpenCondition has the form "type|id". Type 1 requires map id to be passed,
					// and type 2 requires mission id to be open. Any other type leaves the level
					// result unchanged. For example, OpenLevel 10, player level 12 and "1|1005"
					// give the result of CheckMapIsPass(1005).
					string[] openCondition = tab.OpenCondition.Split(new char[]{'|'});
					int conditionType = System.Convert.ToInt32(openCondition[0]);
					if (conditionType == 1) {
						int mapId = System.Convert.ToInt32(openCondition[1]);
						isOpen = _playerMe.CheckMapIsPass(mapId);
					}else if (conditionType == 2) {
						int missionId = System.Convert.ToInt32(openCondition[1]);
						isOpen = _playerMe.CheckMissionIsOpen(missionId);
					}
				}
			}
			
			// Every true result sends an OnBuildingOpen guide trigger carrying the feature's byte
			// value as text. Because ProcessCityBoard calls this for each feature on every redraw,
			// the guide manager receives the trigger repeatedly.
			if(isOpen){
				LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.OnBuildingOpen,((byte)funType).ToString());
			}
			
			return isOpen;
		}

		/// <summary>
		/// Same open rule as CheckIsOpenJustRet, but it sends no guide trigger. With showTips true,
		/// it shows the feature's tips when the check fails.
		/// </summary>
		public bool CheckIsOpen(LJFunTypeEnum funType, bool showTips = true) {
			if (_playerMe == null || _cfgFunOpen == null || _cfgActivityMission == null) {
				return false;
			}

			LJDtFunctionOpenTab tab = GetFunOpenTab ((int)funType);
			if (tab == null) {
				return false;
			}
			
			bool isOpen = _playerLevel >= tab.OpenLevel;
			// A level below OpenLevel fails here, and the OpenCondition is not examined.
			if (!isOpen) {
				if (showTips) {
					ShowFunctionTips (funType);
				}
			}else {
				if (!string.IsNullOrEmpty(tab.OpenCondition)) {
					string[] openCondition = tab.OpenCondition.Split(new char[]{'|'});
					int conditionType = System.Convert.ToInt32(openCondition[0]);
					if (conditionType == 1) {
						int mapId = System.Convert.ToInt32(openCondition[1]);
						isOpen = _playerMe.CheckMapIsPass(mapId);
						if (!isOpen) {
							// Tips for a failed map condition are shown only if LJMapManager knows
							// the map. Otherwise the method returns false without any message.
							LJDtMapTab mapTab = LJMapManager.Instance.GetMapTab(mapId);
							if (mapTab != null && showTips) {
								ShowFunctionTips(funType);
							}
						}
					}
					// Checked as a separate if; a condition type cannot be both 1 and 2, so at
					// most one branch runs. Mission tips likewise need the mission tab to exist.
					if (conditionType == 2) {
						int missionId = System.Convert.ToInt32(openCondition[1]);
						isOpen = _playerMe.CheckMissionIsOpen(missionId);
						if (!isOpen) {
							LJDtMissionTab missionTab = LJMapManager.Instance.GetMissionTab(missionId);
							if (missionTab != null && showTips) {
								ShowFunctionTips(funType);
							}
						}
					}
				}
			}
			
			return isOpen;
		}

		/// <summary>
		/// Compares the cached level with the lowest activity LevelLimit. On failure it shows the
		/// error with that level as its parameter. For example, a minimum of 8 and a level of 5
		/// show the error with "8".
		/// </summary>
		public bool CheckActivityFunIsOpen() {
			bool isOpen = _playerLevel >= _activityFunMinOpenLevel;
			if (!isOpen) {
				LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ACTIVITY_FUN_OPEN, _activityFunMinOpenLevel.ToString());
			}
			return isOpen;
		}

		/// <summary>
		/// Reads _playerMe without a null check, so it must only be called after the player data
		/// has arrived.
		/// </summary>
		public bool CheckIsJoinAlliance() {
			return _playerMe.AllianceId > 0;
		}

		/// <summary>
		/// Collects the features and activity missions whose unlock level lies in the half-open
		/// range after beforTeamLevel up to and including afterTeamLevel. For example, 9 and 12
		/// pick levels 10, 11 and 12 but not 9. Both configs must already be loaded.
		/// </summary>
		public List<string> GetNewOpenFunctions(int beforTeamLevel, int afterTeamLevel) {
			List<string> newOpenFunctions = new List<string>();
			List <int>	keys = _cfgFunOpen.GetTabKeys();
			for (int i = 0; i < keys.Count; ++i) {
				LJDtFunctionOpenTab tab = _cfgFunOpen.GetTab(keys[i]) as LJDtFunctionOpenTab;
				if (tab.OpenLevel > beforTeamLevel && tab.OpenLevel <= afterTeamLevel) {
					// Entries are built as "name|level", the format SortNewOpen parses.
					newOpenFunctions.Add(tab.BuildingName + "|" + tab.OpenLevel);
				}
			}
			keys.Clear();
			
			List<int> acKeys = _cfgActivityMission.GetTabKeys();
			for (int i=0; i<acKeys.Count; ++i) {
				LJDtActivityMissionTab tab = _cfgActivityMission.GetTab(acKeys[i]) as LJDtActivityMissionTab;
				if (tab.LevelLimit > beforTeamLevel && tab.LevelLimit <= afterTeamLevel) {
					newOpenFunctions.Add(tab.MissionName + "|" + tab.LevelLimit);
				}
			}
			acKeys.Clear();

			// The result is ordered by ascending unlock level, with config order kept among equal
			// levels.
			newOpenFunctions = SortNewOpen (newOpenFunctions);
			return newOpenFunctions;
		}
	}
}
