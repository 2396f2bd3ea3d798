/*
 * Drives the city hub: it loads a day or night city scene plus a hero-house and a resource-fight
 * scene, then wires the city's 3D buildings to press highlights, click sequences and notice
 * badges. Load starts the level loader and the scene loads; the loader's OnLevelLoaded callback
 * binds scene objects by name, sends data queries and decides whether to resume a pending fight or
 * continue the normal city flow. Update must run each frame: it ticks the sub-scenes, fires
 * delayed building click handlers and polls the arena badge every few seconds. A click runs in two
 * steps: the click method starts an animation, disables UI and stores an end handler, and
 * UpdateClickAnimation calls that handler once its delay has passed. Unload tears down the scenes,
 * unregisters the handlers and destroys the bound objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Logic.City
{
	/// <summary>
	/// Holds the per-building arrays indexed by SCENE_OBJECT and the cached data objects that the
	/// query callbacks fill in; the click, notice and altar-hero code all read this shared state.
	/// </summary>
	public class LJCity
	{
	    /// <summary>
	    /// Each value is an index into mSceneObjClickInfos and mNoticeObjcet, so the order here
	    /// fixes the array slots; SCENE_OBJ_MAX is the array length, not a building.
	    /// </summary>
	    public enum SCENE_OBJECT
        {
            SCENE_OBJ_ALLIANCE = 0,
            SCENE_OBJ_FIGHTARENA,
            SCENE_OBJ_FIGHTPVE,
            SCENE_OBJ_MAGICBOX,
            SCENE_OBJ_SHOP ,
            SCENE_OBJ_FIGHTEXPENDITION,
            SCENE_OBJ_FUBEN,
            SCENE_OBJ_MAIL,
            SCENE_OBJ_MALL,
            SCENE_OBJ_PROP,
            SCENE_OBJ_MAZE,
            SCENE_OBJ_PLUNDER,
            SCENE_OBJ_RESOURCE,
            /// <summary>
            /// Equals 13, one past SCENE_OBJ_RESOURCE, and sizes both per-building arrays; a new
            /// building must be added above it to get a slot.
            /// </summary>
            SCENE_OBJ_MAX,    
        };

        /// <summary>
        /// Per-building click state: the model whose materials get the press highlight, the
        /// optional Animation for the click, the optional sound, and the timer plus end handler
        /// that UpdateClickAnimation fires. Being a class, each slot is one shared object that the
        /// click methods and the per-frame update all modify.
        /// </summary>
        protected class SceneObjectClickInfo
        {
            public Transform mSceneObjModel;
            public bool mUpdateTime;
            /// <summary>
            /// Start time for the press highlight curve; ChangeClickShaderParam measures elapsed
            /// time from it.
            /// </summary>
            public float mHitStartTime;
            /// <summary>
            /// Set to Time.time when a click begins; UpdateClickAnimation compares Time.time minus
            /// this value against mClickEndTime.
            /// </summary>
            public float mClickStartTime;
            public Animation mSceneObjAnim;
            bool mbHasAnim;
            bool mbClick;
            /// <summary>
            /// End-of-click callback; while it is non-null and the delay has passed it is invoked
            /// on every frame, so each end method clears it to make it run once.
            /// </summary>
            public ClickHandle handle;

            /// <summary>
            /// Seconds from the click until the handler runs; OnLevelLoaded overrides it for mail
            /// (0.7), props (1.5), FuBen (1.5), plunder (0.4) and expedition (0.8), the rest keep
            /// 0.6.
            /// </summary>
            public float mClickEndTime = 0.6f;
            public Cymevel.Mercenary2.Sound.LJSound mSound;
        };
        public delegate void ClickHandle();
        /// <summary>
        /// Seconds between arena-badge checks in UpdateNoticeArena.
        /// </summary>
        private const float _checkCD = 3f;
        protected const float ClickTime = 0.6f;
        protected const float ClickTime1 = 1.1f;
        protected const float TotalTime = 0.2f;
        /// <summary>
        /// Starts equal to _checkCD, so the first Update runs the arena-badge check at once instead
        /// of waiting three seconds.
        /// </summary>
        private float _checkNoticeCDTimer = 3f;
		protected LJLevelLoading levelLoading;
		protected Cymevel.Mercenary2.Scene.LJSceneCity scene;
        protected Cymevel.Mercenary2.Scene.LJSceneHeroHouse heroHouse;
        protected Cymevel.Mercenary2.Scene.LJSceneResource resourceFight;
        /// <summary>
        /// Filled by OnDataQuery; CheckActivity, the badge checks and the language dialog read it,
        /// and most of them do nothing while it is still null.
        /// </summary>
        private Cymevel.Mercenary2.Data.LJDtPlayerMe _playerMe = null;
        private Cymevel.Mercenary2.Data.LJDtArena _dtArena = null;
        private Cymevel.Mercenary2.Data.LJDtPeakedNessArena _dtPeaked = null;
        /// <summary>
        /// Parent for the altar hero model; FillData returns early while it is null, which it is
        /// until OnLevelLoaded finds it.
        /// </summary>
        private GameObject _heroModelParentObj = null;
        private Transform _mainLight = null;
        private ParticleSystem _particleGangShui = null;
        private ParticleSystem _particleHuoShan = null;
        private ParticleSystem _particleThunder = null;

        private Cymevel.Mercenary2.Entity.Character.LJEntityCharacter _entityAltarHero = null;
        /// <summary>
        /// Set by Unload so that a data callback arriving afterwards does not create a new altar
        /// model.
        /// </summary>
        private bool _isDestroy = false;
        /// <summary>
        /// Last icon id handled for the altar; FillData skips a repeat of the same id. It starts at
        /// 0, so an icon id of 0 never loads a model.
        /// </summary>
        private int _oldHeroIconId = 0;

        private Animation mShopAnim = null;

        /// <summary>
        /// Highlight rate over time: flat at 1 for the first 0.1 seconds, then rising to 2 at 0.2
        /// seconds; beyond that ChangeClickShaderParam pins it to 2.
        /// </summary>
        protected readonly AnimationCurve mClickModelCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.1f, 1f), new Keyframe(0.2f, 2f));
        /// <summary>
        /// One entry per SCENE_OBJECT value; the constructor fills every slot, so click code
        /// indexes without null checks until Unload sets the whole array to null.
        /// </summary>
        protected SceneObjectClickInfo[] mSceneObjClickInfos = new SceneObjectClickInfo[(int)SCENE_OBJECT.SCENE_OBJ_MAX];
        /// <summary>
        /// Badge objects per building; OnLevelLoaded fills only the mail, magic box, FuBen and
        /// arena slots, the rest stay null and the refresh code skips null slots.
        /// </summary>
        protected GameObject[] mNoticeObjcet = new GameObject[(int)SCENE_OBJECT.SCENE_OBJ_MAX];

		public LJCity()
		{
			// The sub-scenes are only created here; nothing is loaded until Load runs.
			this.scene = new Cymevel.Mercenary2.Scene.LJSceneCity();
            this.heroHouse = new Cymevel.Mercenary2.Scene.LJSceneHeroHouse();
            this.levelLoading = new LJLevelLoading();
            this.resourceFight = new Cymevel.Mercenary2.Scene.LJSceneResource();
            // Subscribes to shared UI notice channels; each callback shows or hides one building
            // badge, and Unload removes them all.
            UI.Data.LJUIDataMain.Instance.CheckActivitySales += OnCheckActivitySales;
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewEmail, RefreshNoticeEmail);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.ExpFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.GoldFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.IntellFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.AgilityFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.ChampFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.HardFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.GodFight, RefreshNoticeActiveFuben);
            
            
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewTreasureSilver, RefreshNoticeMagicBox);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewTreasureGold, RefreshNoticeMagicBox);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewTreasureSoul, RefreshNoticeMagicBox);

			// Fills every slot so later code can read fields of any building's info without
			// checking the slot for null.
			for (int i = 0; i < (int)SCENE_OBJECT.SCENE_OBJ_MAX; ++i)
			{	
				mSceneObjClickInfos[i] = new SceneObjectClickInfo();
			}
		}
        /// <summary>
        /// Clip names each building Animation must contain: the one-shot click clip and the looping
        /// idle clip that the end handlers return to.
        /// </summary>
        private static string mAnimStateName = "Click";
        private static string mAnimStateOrigin = "Idle";
        /// <summary>
        /// Per-frame driver. The sub-scene updates, click timers, badge poll and light rotation run
        /// only while scene is set, that is between construction and Unload; the loader is checked
        /// on its own because Unload nulls it too.
        /// </summary>
        public void Update()
        {
		    if (this.scene != null)
		    {
		        this.scene.Update();
                this.heroHouse.Update();
                this.resourceFight.Update();
                // Deferred launch of the resource fight requested by OnLevelLoaded: it waits until
                // the resource scene reports it is prepared, then fires once and clears the flag.
                if (this.goto_resource_fight && this.resourceFight.ScenePrepared)
                {
                    LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceFight, string.Empty);
                    this.goto_resource_fight = false;
                }

				// Advances every building's click timer so pending end handlers fire on time.
				for (int i = 0; i < (int)SCENE_OBJECT.SCENE_OBJ_MAX; ++i)
				{	
					if (mSceneObjClickInfos[i] != null)
					{
						UpdateClickAnimation(ref mSceneObjClickInfos[i]);
					}
				}
                UpdateNoticeArena();
                // Swings the light to yaw -30 while the bag or hero-list panel is open and to -180
                // otherwise; it is set on every frame, so closing the panel restores the light on
                // the next frame.
                if (null != _mainLight)
                {
                    if (UI.Manager.LJUIManager.IsPanelShow(LJUIGlobal.IdUIBag)
                        || UI.Manager.LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroList))
                    {
                        _mainLight.localEulerAngles = new Vector3(50f, -30f, 0f);
                    }
                    else
                    {
                        _mainLight.localEulerAngles = new Vector3(50f, -180f, 0f);
                    }
                }
            }
            // Ticks the loading screen, which calls OnLevelLoaded once loading completes.
            if (this.levelLoading != null)
            {
                this.levelLoading.Update();
            }
        }

        private void OnCheckActivitySales(object obj)
        {
            // Reacts to the activity-sales notice by opening the activity panel as a modal that
            // does not close by itself, only when the player has an operating activity; it reads
            // _playerMe, which OnDataQuery fills.
            if (_playerMe.LevelOperatingActivity != null)
            {
                Message.LJMsgUIShow.MsgArg arg = new Message.LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, Message.MsgTarget.UI, new Message.LJMsgUIShow(LJUIGlobal.IdUIActivityPanelMain, arg));
            }
        }

        //更新单体建筑的点击反馈表现
        private void UpdateClickAnimation(ref SceneObjectClickInfo info)
        {
            // Elapsed seconds since the click began. Example: a shop click at Time.time 10.0 with
            // the default end time 0.6 fires the handler on the first frame after 10.6. Slots with
            // no handler do nothing beyond this subtraction.
            float t = Time.time - info.mClickStartTime;
						
			//缩放时间到，设置点击效果的结束时间节点
			if(t > info.mClickEndTime)
			{
				// The handler is not cleared here; each end method sets handle to null itself,
				// otherwise it would be called again on every later frame.
				if(info.handle != null)
				{
					info.handle();				
				}
			}
        }
		public void Load()
		{
			// Clears pooled UI sounds before the city loads.
			UI.Sound.LJUISoundPool.Dispose();
			Main.Manager.LJMain main = LJGame.Instance.GetMain();
        
            // The loader calls OnLevelLoaded when it finishes; the scene loads below report back
            // through OnSceneLoaded and OnResourceLoaded.
            levelLoading.Begin(OnLevelLoaded);
            // The first CityChangeTime entry picks the mode: 0 follows the server clock, 1 forces
            // the day scene, anything else forces night. Entries 1 and 2 are read only in clock
            // mode.
            byte changeTime = UI.Utils.LJUIUtils.Instance.GetGameMasterTab().CityChangeTime[0];
            if (changeTime == 0)
            {
                byte changeTimeDay = UI.Utils.LJUIUtils.Instance.GetGameMasterTab().CityChangeTime[1];
                byte changeTimeNight = UI.Utils.LJUIUtils.Instance.GetGameMasterTab().CityChangeTime[2];
                // Night when the server hour is at or past the night hour, or at or before the day
                // hour. Example with day 6 and night 18: hours 20 and 6 load night, hours 7 and 17
                // load day.
                if (LJTime.ServerTime.Hour >= changeTimeNight || LJTime.ServerTime.Hour <= changeTimeDay)
                {
                    scene.Load(Cymevel.Mercenary2.Scene.LJSceneGlobal.IdNewCityNight, OnSceneLoaded);
                }
                else
                {
                    scene.Load(Cymevel.Mercenary2.Scene.LJSceneGlobal.IdNewCity, OnSceneLoaded);
                }
            }
            else if (changeTime == 1)
            {
                scene.Load(Cymevel.Mercenary2.Scene.LJSceneGlobal.IdNewCity, OnSceneLoaded);
            }
            else
            {
                scene.Load(Cymevel.Mercenary2.Scene.LJSceneGlobal.IdNewCityNight, OnSceneLoaded);
            }
            
            // The resource-fight scene loads alongside the city so Update can launch the resource
            // fight once that scene is prepared.
            resourceFight.Load(Cymevel.Mercenary2.Scene.LJSceneGlobal.IdResourceFight, OnResourceLoaded);

            // Email, seven fight types and three treasure types feed the three badge refreshers;
            // Unload removes each of these registrations.
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewEmail, RefreshNoticeEmail);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.ExpFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.GoldFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.IntellFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.AgilityFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.ChampFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.HardFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.GodFight, RefreshNoticeActiveFuben);
            
            
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewTreasureSilver, RefreshNoticeMagicBox);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewTreasureGold, RefreshNoticeMagicBox);
            UI.Data.LJUIDataMain.Instance.Register(UI.Data.LJUIDataMain.NoticeType.NewTreasureSoul, RefreshNoticeMagicBox);

            // Asks the data layer to call OnDataChange when player or maze data change; both
            // handlers are removed in Unload.
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe,
                OnDataChange));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtAddChangeHandler(LJDataGlobal.IdDtMazeLogic,
                OnDataChange));

			// If the first UI resource tier has not finished updating, the loader is held with
			// ManualOver until the update panel's completion callback clears it.
			if(LJGame.Instance.ResUpdateManager.IsPriorityDone((int)LJConstantRulePvR.ResUpdatePriority.UI1) == false)
            {
                levelLoading.ManualOver = true;
				LJGame.Instance.ResUpdateManager.ShowUpdatePanelWithPriority((int)LJConstantRulePvR.ResUpdatePriority.UI1,
					()=>
					{
						levelLoading.ManualOver = false;
					});
            }
        }

        public void Unload()
        {
            // Marks the instance destroyed first so later FillData calls return early, then
            // unloads and nulls each sub-scene; Update checks scene and the loader for null, so it
            // stops driving them.
            _isDestroy = true;
            if (this.scene != null)
            {
                this.scene.Unload();
                this.scene = null;
            }
            if (this.heroHouse != null)
            {
                this.heroHouse.Unload();
                this.heroHouse = null;
            }
            // The loader is dropped without any call on it; Update skips it once it is null.
            this.levelLoading = null;

            if (this.resourceFight != null)
            {
                this.resourceFight.Unload();
                this.resourceFight = null;
            }

            // Mirrors the subscriptions made in the constructor and in Load.
            UI.Data.LJUIDataMain.Instance.CheckActivitySales -= OnCheckActivitySales;
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.NewEmail, RefreshNoticeEmail);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.ExpFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.GoldFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.IntellFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.AgilityFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.ChampFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.HardFight, RefreshNoticeActiveFuben);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.GodFight, RefreshNoticeActiveFuben);
      
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.NewTreasureSilver, RefreshNoticeMagicBox);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.NewTreasureGold, RefreshNoticeMagicBox);
            UI.Data.LJUIDataMain.Instance.UnRegister(UI.Data.LJUIDataMain.NoticeType.NewTreasureSoul, RefreshNoticeMagicBox);
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe,
                OnDataChange));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtDelChangeHandler(LJDataGlobal.IdDtMazeLogic,
                OnDataChange));
            // Removes the altar hero model created by FillData.
            if (_entityAltarHero != null)
            {
                _entityAltarHero.Unload();
                _entityAltarHero = null;
            }
            // Badge objects are destroyed immediately and their slots cleared; the array itself is
            // kept.
            for (int i = 0; i < mNoticeObjcet.Length; i++)
            {
                if (null != mNoticeObjcet[i])
                {
                    UnityEngine.GameObject.DestroyImmediate(mNoticeObjcet[i]);
                    mNoticeObjcet[i] = null;
                }
            }
            // Destroys each building model bound in OnLevelLoaded; slots that were never bound,
            // such as the resource building, are skipped.
            for (int i = 0; i < mSceneObjClickInfos.Length; i++)
            {
                if (null != mSceneObjClickInfos[i].mSceneObjModel)
                {
                    UnityEngine.GameObject.DestroyImmediate(mSceneObjClickInfos[i].mSceneObjModel.gameObject);
                    mSceneObjClickInfos[i].mSceneObjModel = null;
                }
            }
            // OnClick returns early once this is null, so clicks arriving after Unload are
            // ignored.
            mSceneObjClickInfos = null;

            // Disposes the city's UI panels and then the UI sound pool.
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIDispose(LJUIGlobal.CityPanels));
            UI.Sound.LJUISoundPool.Dispose();
        }
        
        #region 场景加载回调处理
        protected void OnSceneLoaded()
        {
            // The city scene is ready: the loader is set to full progress, then the hero house
            // starts loading and the feature-open checks are initialised.
            levelLoading.SetProgress(1f);
            // Its completion callback OnHeroHouseLoaded does nothing.
            heroHouse.Load(Cymevel.Mercenary2.Scene.LJSceneGlobal.IdHeroHouse, OnHeroHouseLoaded);
            LJHelperCheckOpen.Instance.InitOnCityLoad();
        }
        protected void OnHeroHouseLoaded()
        {
        }
        protected void OnResourceLoaded()
        {
        }
        #endregion
        #region UI回调
        protected void OnLevelLoaded()
        {
			//背景下去 - 一定要在这里下去，否则会闪
			GameObject.Find("Starter").GetComponent<LJStarter>().ShowBG(false);
            // Map manager setup follows hiding the starter background; the three null messages go
            // to the guide, story and recharge targets.
            LJMapManager.Instance.InitOnCityLoad();
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Guide, null);
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Story, null);
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Regcharge, null);
            
            //registe
			CameraManager.LJCameraManager.Instance.Register3DUIClickEvent("CityMainCamera", OnClick);
            // The guide manager receives every 3D click on the city camera as well, in addition to
            // OnClick.
            CameraManager.LJCameraManager.Instance.Register3DUIClickEvent("CityMainCamera", Singleton<LJGuideEventManager>.GetSingleton.OnClick);
            // Presses drive the building highlight through OnPress, and OnOver resets it.
            CameraManager.LJCameraManager.Instance.Register3DUIPressEvent("CityMainCamera", OnPress, OnOver);
			CameraManager.LJCameraManager.Instance.SetVisible("CityMainCamera", true);
            CameraManager.LJCameraManager.Instance.SetVisible("MapCamera", false);

            //load res
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjModel
                    = GameObject.Find("Alliance_R").transform;
            // Binds each building's highlight model by scene name; GameObject.Find returns null
            // for a missing name, so each of these objects must exist in the loaded scene. The
            // resource building gets no model and is never highlighted.
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjModel
                    = GameObject.Find("FightArena_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTPVE].mSceneObjModel
                    = GameObject.Find("FightPve_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAGICBOX].mSceneObjModel
                    = GameObject.Find("MagicBox_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjModel
                    = GameObject.Find("Shop_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAZE].mSceneObjModel
                    = GameObject.Find("Maze_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mSceneObjModel
                    = GameObject.Find("FightExpedition_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjModel
                    = GameObject.Find("FightFuBen_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mSceneObjModel
                    = GameObject.Find("Mail_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjModel
                    = GameObject.Find("Mall_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjModel
                    = GameObject.Find("Props_R").transform;
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSceneObjModel
                    = GameObject.Find("QiangDuo_R").transform;

            // Click sounds per building; the magic box and resource buildings get none, and
            // plunder uses the same sound id as props.
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSound.Load((int)LJAudioIDPvr.CityUI_BuildBattle_Alliance, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSound.Load((int)LJAudioIDPvr.CityUI_BuildBattle_Arena, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTPVE].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTPVE].mSound.Load((int)LJAudioIDPvr.CityUI_BuildBattle_PVE, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSound.Load((int)LJAudioIDPvr.CityUI_Build_Shop, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mSound.Load((int)LJAudioIDPvr.CityUI_BuildBattle_Expedition, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSound.Load((int)LJAudioIDPvr.CityUI_BuildBattle_Activity, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mSound.Load((int)LJAudioIDPvr.CityUI_Create_Email, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSound.Load((int)LJAudioIDPvr.CityUI_Build_Mall, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSound.Load((int)LJAudioIDPvr.CityUI_Build_Consume, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAZE].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAZE].mSound.Load((int)LJAudioIDPvr.CityUI_Build_Maze, null);
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSound = new Cymevel.Mercenary2.Sound.LJSound();
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSound.Load((int)LJAudioIDPvr.CityUI_Build_Consume, null);

            // Altar anchor used by FillData.
            _heroModelParentObj = GameObject.Find("JiTanHeroModel");
            // The scene's city box spawner and the box it copies, which removes itself (goSelf)
            // once opened; a scene that has not wired them gets them here.
            LJCityBoxManager cityBoxes = GameObject.Find("CityBoxManager").GetComponent<LJCityBoxManager>();
            if (cityBoxes.goBox == null)
            {
                cityBoxes.goBox = GameObject.Find("CityBox");
                cityBoxes.goBox.GetComponent<LJCityBox>().goSelf = cityBoxes.goBox;
            }
            // Cached for the panel-dependent rotation in Update.
            _mainLight = GameObject.Find("Directional light").transform;

            //build anim
            GameObject uiShopAnim = GameObject.Find("Shop_R_Anim");
            // Click animations are optional here: a building whose _Anim object is absent keeps a
            // null mSceneObjAnim, and most click methods then skip the animation, the timer and
            // the UI lock.
            if (null != uiShopAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim
                            = uiShopAnim.transform.GetComponent<Animation>();
            }
            GameObject uiAllianceAnim = GameObject.Find("Alliance_R_Anim");
            if (null != uiAllianceAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim
                            = uiAllianceAnim.transform.GetComponent<Animation>();
            }
            GameObject uiMallAnim = GameObject.Find("Mall_R_Anim");
            if (uiMallAnim != null)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim
                            = uiMallAnim.transform.GetComponent<Animation>();
            }
            GameObject uiArenaAnim = GameObject.Find("FightArena_R_Anim");
            if (uiArenaAnim != null)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim
                            = uiArenaAnim.transform.GetComponent<Animation>();
            }
            GameObject uiMailAnim = GameObject.Find("Mail_R_Anim");
            if (null != uiMailAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mSceneObjAnim
                            = uiMailAnim.transform.GetComponent<Animation>();
                // The longer delays for mail, props, FuBen and plunder are set only when their
                // animation object exists.
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mClickEndTime = 0.7f;
            }
            GameObject uiPropsAnim = GameObject.Find("Props_R_Anim");
            if (null != uiPropsAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim
                            = uiPropsAnim.transform.GetComponent<Animation>();
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mClickEndTime = 1.5f;
            }

            // The expedition lookup uses the model object itself and assigns no Animation; its
            // click relies on _particleHuoShan and the 0.8-second timer, which is set here
            // unconditionally.
            GameObject uiExpeditionAnim = GameObject.Find("FightExpedition_R");
            mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mClickEndTime = 0.8f;
            GameObject uiFubenAnim = GameObject.Find("FightFuBen_R");
            if (null != uiFubenAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim
                            = uiFubenAnim.transform.GetComponent<Animation>();
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mClickEndTime = 1.5f;
            }

            GameObject uiPlunderAnim = GameObject.Find("QiangDUO_R_Anim");
            if (null != uiPlunderAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSceneObjAnim
                            = uiPlunderAnim.transform.GetComponent<Animation>();
                // Plunder uses the shortest delay, 0.4 seconds.
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mClickEndTime = 0.4f;
            }

            // These three lookups are not null-checked: the props, expedition and plunder objects
            // and their named children must be present. playOnAwake is turned off on each particle
            // system, and the click methods call Play and Stop on them.
            GameObject guideChild = UI.Utils.LJUIUtils.Instance.FindChild("city_gangshui_001", uiPropsAnim.transform).gameObject;
            _particleGangShui = guideChild.GetComponentInChildren<ParticleSystem>();
            _particleGangShui.playOnAwake = false;

            GameObject guidePositionChild = UI.Utils.LJUIUtils.Instance.FindChild("Tx_huoshan", uiExpeditionAnim.transform).gameObject;
            _particleHuoShan = guidePositionChild.GetComponentInChildren<ParticleSystem>();
            _particleHuoShan.playOnAwake = false;

            GameObject guideParent = UI.Utils.LJUIUtils.Instance.FindChild("Dianjiclick", uiPlunderAnim.transform).gameObject;
            _particleThunder = guideParent.GetComponentInChildren<ParticleSystem>();
            _particleThunder.playOnAwake = false;

            // Four buildings have badges; a badge object missing from the scene leaves a null slot
            // that the refresh methods skip.
            mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_MAIL] = UnityEngine.GameObject.Find("NewEmail");
            mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_MAGICBOX] = UnityEngine.GameObject.Find("NewTreasure");
            mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN] = UnityEngine.GameObject.Find("NewActiveFuben");
            mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA] = UnityEngine.GameObject.Find("NewFightArena");

            // Sets the initial badge states: email, FuBen and magic box follow the shared notice
            // states, while the arena badge starts hidden until UpdateNoticeArena decides.
            RefreshNoticeEmail(null);
            RefreshNoticeActiveFuben(null);
            RefreshNoticeMagicBox(null);
            RefreshNoticeArena(false);

            //查询日活数据
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                this.OnDataQuery, new LJDtPlayerMe.QPBase()));
            // Apart from the base player query above, these queries pass no callback and only
            // request the data; OnDataQuery therefore sees player data from this method, and arena
            // and peak data through the queries in UpdateNoticeArena.
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, new LJDtPlayerMe.QPMail()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, new LJDtPlayerMe.QPBoxInfo()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, new LJDtPlayerMe.QPGetEveryDayFight()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtTask, null, new LJDtTask.QPTaskDailyInfo()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtTask, null, new LJDtTask.QPTaskMainInfo()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtArena, null, new LJDtArena.QPArenaReplay()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, null, new LJDtPeakedNessArena.QPPeakedReplay()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtFunctionTips, null, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, new LJDtPlayerMe.QPChatInfo()));
            LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, null, new LJDtPlayerMe.QPUnityAdsInfo()));

            //打开界面
            if (LJUIHelperFight.Instance.IsAllianceWorldFightAginOnCityLoad == false)
            {
                // The assist panel is skipped when an alliance world fight is about to resume;
                // that flag is cleared further down in this method.
                UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAssist, false);	
            }
            // Main and HUD panels open before any resume branch; the maze branch hides them again.
            UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain, false);
            UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHud, false);
            // A pending lose redirect takes precedence over every other resume: the stored panel
            // opens, the id is reset to 0 and the rest of the method is skipped.
            if (UI.Data.LJUIDataFight.Instance.fightLoseSkipToPanel > 0)
            {
                UI.Utils.LJUIUtils.Instance.ShowPanel(UI.Data.LJUIDataFight.Instance.fightLoseSkipToPanel);
                UI.Data.LJUIDataFight.Instance.fightLoseSkipToPanel = 0;
                return;
            }
            else if (LJUIHelperFight.Instance.IsPvpFightReplayOnCityLoad == true)
            {
                // Each resume flag is cleared before acting on it, so the same fight is not
                // resumed again on the next city load.
                LJUIHelperFight.Instance.IsPvpFightReplayOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PvpReplayFight, string.Empty);
                return;
            }
            else if (LJUIHelperFight.Instance.IsPvpPeakedReplayOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPvpPeakedReplayOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PeakedReplayFight, string.Empty);
                return;
            }
            else if (LJUIHelperFight.Instance.IsPvpPeakedViewAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPvpPeakedViewAgainOnCityLoad = false;
                // Reopens the arena main panel in peak-view mode and stops here.
                LJUIHelperFight.Instance.IsViewPeakedFight = 1;

                UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaMain, true, true);
                return;
            }
            else if (LJUIHelperFight.Instance.IsPvpPeakedOpenMainPanel == true)
            {
                // This branch does not return, so after opening the peak arena panel the second
                // chain of checks below still runs.
                LJUIHelperFight.Instance.IsPvpPeakedOpenMainPanel = false;
                UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaMain, true);
            }

            // Second chain: at most one pending fight resumes. Branches that restart a normal
            // fight also call CheckActivity, and every branch except the last returns, skipping
            // the first-entry, local-notice and language checks at the end.
            if (LJUIHelperFight.Instance.IsPvpFightAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPvpFightAgainOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PvpFight, "2");
                CheckActivity();
                return;
            }
            else if (LJUIHelperFight.Instance.IsPlunderFightReplayOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPlunderFightReplayOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderReplayFight, string.Empty);
                return;
            }
            else if (LJUIHelperFight.Instance.IsPlunderFightAutoReplayOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPlunderFightAutoReplayOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderAutoFight, string.Empty);
                return;
            }
            else if (LJUIHelperFight.Instance.IsPlunderFightAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPlunderFightAgainOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
                CheckActivity();
                return;
            }
            else if (LJUIHelperFight.Instance.IsResourceFightReplayOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsResourceFightReplayOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceReplayFight, string.Empty);
                return;
            }
            else if (LJUIHelperFight.Instance.IsResourceFightAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsResourceFightAgainOnCityLoad = false;
                if (UI.Data.LJUIDataResourceFight.Instance.OpenFromChat == false)
                {
                    // The fight is not started here: Update launches it once the resource scene is
                    // prepared. When it was opened from chat the flag is not set, and OpenFromChat
                    // is reset either way.
                    goto_resource_fight = true;
                }
                UI.Data.LJUIDataResourceFight.Instance.OpenFromChat = false;
                CheckActivity();
                return;
            }
            else if (LJUIHelperFight.Instance.IsPveFightAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPveFightAgainOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PveFight, string.Empty);
                CheckActivity();
                return;
            }
            else if (LJUIHelperFight.Instance.IsPveFightRepeatOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsPveFightRepeatOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PveFight, "ShowMissionInfo");
                return;
            }
            else if (LJUIHelperFight.Instance.IsExpeditionAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsExpeditionAgainOnCityLoad = false;
                // Re-enables the UI camera if it was turned off; no fight is launched on this
                // path.
                if (UICamera.currentCamera.enabled == false)
                {
                    UICamera.currentCamera.enabled = true;
                }
                return;
            }
            else if (LJUIHelperFight.Instance.IsFubenFightAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsFubenFightAgainOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.ActivityFgiht, string.Empty);
                CheckActivity();
                return;
            }
            else if (LJUIHelperFight.Instance.IsMazeFightAgainOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsMazeFightAgainOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.MazeFight, string.Empty);

                // The maze fight hides the main, HUD and main-active panels opened above.
                UI.Utils.LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMain);
                UI.Utils.LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIHud);
                UI.Utils.LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMainActive);
                return;
            }
            else if (LJUIHelperFight.Instance.IsAllianceFightReplayOnCityLoad == true)
            {
                // Goes back to the alliance chapter map for the selected chapter and shows the
                // all-star panel instead of starting a fight.
                UI.Data.LJUIDataFight.Instance.IsBackToAlliance = true;//战斗后马上回到联盟
                LJUIHelperFight.Instance.IsAllianceFightReplayOnCityLoad = false;
                LJMapManager.Instance.ShortcutMap(LJMapType.AllianceTuitu, Cymevel.Mercenary2.UI.Data.LJUIDataAllianceTuituData.Instance.SelChapterId);
                UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceAllStar, false);
                return;
            }
            else if (LJUIHelperFight.Instance.IsAllianceWorldFightAginOnCityLoad == true)
            {
                LJUIHelperFight.Instance.IsAllianceWorldFightAginOnCityLoad = false;
                LJUIHelperFight.Instance.GoToFight(LJFightType.AllianceWorldFight, string.Empty);
                return;
            }
            else
            {
                // Reached only when no resume flag was set; the story target gets a battle-success
                // message.
                LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Story, new Cymevel.Mercenary2.Message.LJMsgBattleSuccess());
            }


            // The analytics event and CPA call are sent only while alreadyStart is false; the
            // first-entry block below sets it.
            if (!UI.Data.LJUIDataGameNotice.Instance.alreadyStart)
            {
                LJTalkingDataShareSdkScript.Instance.OnEvent("300003-进入游戏成功", null);
                LJTalkingDataShareSdkScript.Instance.LJCallTDAppCpa();
            }

            // 检查本地通知状态
            LJNoticePushManager.Instance.SetNoticeState();

            // 第一次进入游戏
            // 检查引导状态
            if (!Singleton<LJGuideEventManager>.GetSingleton.OnEnterCity() && !Singleton<LJGuideEventManager>.GetSingleton.IsInGuideState() && !UI.Data.LJUIDataGameNotice.Instance.alreadyStart
                && !LJGlobal.IsChangeLanguageShow)
            {
                // 修改显示状态
				UI.Data.LJUIDataGameNotice.Instance.alreadyStart = true;
                // With alreadyStart now true, this block does not run again while the flag stays
                // set; the first-time activity check runs only when no game notice is shown.
                bool curShow = UI.Data.LJUIDataGameNotice.Instance.CheckToShowGameNoticeAtCity();

                // 不需要弹出游戏公告
                if (curShow == false)
                {
                    UI.Utils.LJUIUtils.Instance.CheckShowFirstTimeActivity();
                }
            }

            //检查语言
            if (LJGlobal.IsChangeLanguageShow && !Singleton<LJGuideEventManager>.GetSingleton.IsInGuideState())
            {
                // Cleared before the dialog opens; the dialog callback clears it again whichever
                // button is pressed.
                LJGlobal.IsChangeLanguageShow = false;
                UI.Utils.LJUIUtils.Instance.ShowUIDialog(UI.Utils.LJUIUtils.Instance.GetString("ChangeLanguageTips"),
                    UI.Utils.LJUIUtils.Instance.GetString("Yes"), UI.Utils.LJUIUtils.Instance.GetString("No"), UI.Data.DialogStyle.OK_CLOSE,
                    OnCallBackDialogChangeLanguage, false);
            }
        }

        private void CheckActivity()
        {
            // Needs both player and arena data, so it does nothing until OnDataQuery has received
            // both. It opens the activity panel, then the award panel for pending rewards.
            if (_playerMe != null && _dtArena != null)
            {
                if (_playerMe.LevelOperatingActivity != null)
                {
                    Message.LJMsgUIShow.MsgArg arg = new Message.LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, Message.MsgTarget.UI, new Message.LJMsgUIShow(LJUIGlobal.IdUIActivityPanelMain, arg));
                }
                if (_playerMe.LevelOperatingActivityReward != null)
                {
                    // Example: rewards [gold, hero] build the list [gold] but set showGot false,
                    // so no panel opens; rewards [gold, gem] open the award panel with both items.
                    List<MercenarySoldier2.Protocols.LJGoodsInfo> goodsList = new List<MercenarySoldier2.Protocols.LJGoodsInfo>();
                    bool showGot = true;
                    foreach (var item in _playerMe.LevelOperatingActivityReward)
                    {
                        if (item.TypeEnum != MercenarySoldier2.Protocols.LJDropDownEnum.Hero)
                        {
                            goodsList.Add(item);
                        }
                        else
                        {
                            showGot = false;
                        }
                        
                    }
                    if (goodsList.Count > 0 && showGot)
                    {
                        Message.LJMsgUIShow.MsgArg arg = new Message.LJMsgUIShow.MsgArg();
                        arg.IsModel = true;
                        arg.IsCloseAuto = false;
                        arg.IsShowBlurBg = false;
                        arg.obj = goodsList;
                        LJGame.Instance.SendMessage(this, Message.MsgTarget.UI, new Message.LJMsgUIShow(LJUIGlobal.IdUIActivityAward, arg));
                        // Cleared only on this path, so rewards that include a hero item remain
                        // set on the player data.
                        _playerMe.LevelOperatingActivityReward = null;
                    }
                }
            }
        }

        private void OnDataQuery(Cymevel.Mercenary2.Data.LJData data)
        {
            // Callback for every query sent with a callback: caches whichever data type arrived,
            // then re-evaluates the arena and peak record notices, the mall box notice and the
            // altar hero. The three type checks are independent, so each call updates only the
            // matching cache.
            if (data is Cymevel.Mercenary2.Data.LJDtPlayerMe)
            {
                _playerMe = data as Cymevel.Mercenary2.Data.LJDtPlayerMe;
            }
            if (data is Cymevel.Mercenary2.Data.LJDtArena)
            {
                _dtArena = data as Cymevel.Mercenary2.Data.LJDtArena;
            }
            if (data is Cymevel.Mercenary2.Data.LJDtPeakedNessArena)
            {
                _dtPeaked = data as Cymevel.Mercenary2.Data.LJDtPeakedNessArena;
            }
            // The newest record is the last one. If its id differs from the one saved in settings
            // and the player was not the challenger, the notice flag is set and the id saved, so
            // the same record cannot raise the flag twice.
            if (_playerMe != null && _dtArena != null && _dtArena.RecordData != null && _dtArena.RecordData.Count > 0)
            {
                string curArenaRecordId = _dtArena.RecordData[_dtArena.RecordData.Count - 1].Id;              
                if (curArenaRecordId != Data.LJPlayerSetting.Instance.ArenaRecordId &&
                    _playerMe.CharId != _dtArena.RecordData[_dtArena.RecordData.Count - 1].ChalengerId)
                {
                    Data.LJPlayerSetting.Instance.ArenaRecordNotice = true;
                    Data.LJPlayerSetting.Instance.ArenaRecordId = curArenaRecordId;
                }
               
            }

            // Same rule for peak records, reading the last entry of mWarMap and comparing its
            // ChallengerId with the player.
            if (_playerMe != null && _dtPeaked != null && _dtPeaked.mWarMap != null && _dtPeaked.mWarMap.Count != 0)
            {
                string curPeakedID = _dtPeaked.mWarMap[_dtPeaked.mWarMap.Count - 1].RecodeId;
                if (curPeakedID != Data.LJPlayerSetting.Instance.PeakedRecordID &&
                    _playerMe.CharId != _dtPeaked.mWarMap[_dtPeaked.mWarMap.Count - 1].ChallengerId)
                {
                    Data.LJPlayerSetting.Instance.PeakedRecordNotice = true;
                    Data.LJPlayerSetting.Instance.PeakedRecordID = curPeakedID;
                }
                bool IsInCD = false;
                DateTime temptime = _dtPeaked.mCoolDownTime;

                // IsInCD becomes true once the server time has reached the cooldown time. Example:
                // cooldown at 12:00, server time 12:05 and 3 remaining attempts raise the peak
                // notice.
                if (LJTime.ServerTime >= temptime)
                {
                    IsInCD = true;
                }

                if (_dtPeaked.mRemainNum > 0 && IsInCD)
                {
                    Data.LJPlayerSetting.Instance.PeakedRecordNotice = true;
                }


            }


            // FillData runs on every query callback; it returns early when the head icon id is
            // unchanged.
            if (_playerMe != null)
            {
                _playerMe.CheckMallBoxNotice();
                FillData(_playerMe.HeadIconResId);
            }
        }
        private void OnDataChange(Cymevel.Mercenary2.Data.LJData data, List<Cymevel.Mercenary2.Data.LJDtOperationParam> changeParams)
        {
            // Player changes: a photo-change result swaps the altar hero to the new icon. Maze
            // changes: a maze-enter result jumps straight into the maze fight. Other operation
            // types in the list are ignored.
            if (data is Cymevel.Mercenary2.Data.LJDtPlayerMe)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    Cymevel.Mercenary2.Data.LJDtOperationParam param = changeParams[i];
                    if (param is Cymevel.Mercenary2.Data.LJDtPlayer.OPCharChangePhotoRes)
                    {
                        Cymevel.Mercenary2.Data.LJDtPlayer.OPCharChangePhotoRes opResult = param as Cymevel.Mercenary2.Data.LJDtPlayer.OPCharChangePhotoRes;
                        FillData(opResult.Res.NewIconId);
                    }
                }
            }
            else if(data is Cymevel.Mercenary2.Data.LJDtMazeLogic)
			{
                for (int i = 0; i < changeParams.Count; i++)
                {
                    Cymevel.Mercenary2.Data.LJDtOperationParam param = changeParams[i];
                    if (param is Cymevel.Mercenary2.Data.LJDtMazeLogic.OPMazeEnterInfoRes)
                    {
                        LJUIHelperFight.Instance.GoToFight(LJFightType.MazeFight, "ImmediateMazeFight");
                    }
                }				
			}
        }


        private void FillData(int headIconId)
        {
            // Rebuilds the altar hero from a head icon id. It returns early after Unload, before
            // the altar anchor is found, and when the id matches the last one handled.
            if (_isDestroy)
            {
                return;
            }
            if (null == _heroModelParentObj)
            {
                return;
            }
            // The id is recorded before the lookup, so an icon with no matching hero is not
            // searched again on the next call with that id.
            if (_oldHeroIconId == headIconId)
            {
                return;
            }
            _oldHeroIconId = headIconId;

            int modelId = 0;
            float zoom = 0f;
            float rotate = 0f;
            // Linear scan of the hero config for the first tab whose icon id matches; that tab's
            // model id, zoom and rotation are used. With no config or no match modelId stays 0.
            Cymevel.Mercenary2.Data.LJDtHeroCfg heroCfg = LJUIUtils.Instance.GetHeroCfg();
            if (null != heroCfg)
            {
                List<int> keyList = heroCfg.GetTabKeys();
                for (int i = 0; i < keyList.Count; i++)
                {
                    int key = keyList[i];
                    Cymevel.Mercenary2.Data.LJDtHeroTab tab = heroCfg.GetTab(key) as Cymevel.Mercenary2.Data.LJDtHeroTab;
                    if (tab.IconResId == headIconId)
                    {
                        modelId = tab.ModelResId;
                        zoom = tab.CityHeroZoom;
                        rotate = tab.CityHeroRotate;
                        break;
                    }
                }
            }

            // The old model is unloaded even when no new one will be created, so an unmatched icon
            // leaves the altar empty.
            if (null != _entityAltarHero)
            {
                _entityAltarHero.Unload();
                _entityAltarHero = null;
            }
            if (modelId != 0)
            {
                _entityAltarHero = new Cymevel.Mercenary2.Entity.Character.LJEntityCharacter();
                _entityAltarHero.Load(modelId, () =>
                {
                    // Runs when the model finishes loading and parents it at the altar's local
                    // origin. Example: rotate 180 and zoom 1.2 give a yaw of 180 degrees and a
                    // uniform scale of 1.2.
                    _entityAltarHero.Trans.parent = _heroModelParentObj.transform;
                    _entityAltarHero.Trans.localPosition = Vector3.zero;
                    _entityAltarHero.Trans.localEulerAngles = new Vector3(0f, rotate, 0f);
                    _entityAltarHero.Trans.localScale = Vector3.one * zoom;
                    if (null != _entityAltarHero.GameObj)
                    {
                        // NGUITools.SetLayer moves the model and all its children onto layer 0.
                        NGUITools.SetLayer(_entityAltarHero.GameObj, 0);
                    }
                });
            }
        }

        #endregion
        #region 点击头像 任务等相关 鼠标事件
		private void OnOver()
		{
            // Pressing ended: each building with a bound model gets its material rate reset to 1
            // and its mUpdateTime cleared.
            for (int i = 0; i < (int)SCENE_OBJECT.SCENE_OBJ_MAX; ++i)
            {                
                SetBuildingShineOff(i);
            }	
		}

        /// <summary>
        /// Maps the pressed object's name to its building and applies the highlight; names must
        /// match exactly and unknown names do nothing. The press names lack the _R suffix of the
        /// highlight models.
        /// </summary>
        private void OnPress(GameObject clickObj)
        {
            // 触碰酒馆
            if (clickObj.name == "Shop")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_SHOP);
            }
            // 触碰战斗
            else if (clickObj.name == "FightPve")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_FIGHTPVE);
            }
				// 触碰试炼
            else if (clickObj.name == "FightFuBen")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_FUBEN);
            }
            // 触碰竞技
            else if (clickObj.name == "FightArena")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_FIGHTARENA);
            }
            // 触碰远征
            else if (clickObj.name == "FightExpedition")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION);
            }
            // 触碰魔盒
            else if (clickObj.name == "MagicBox")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_MAGICBOX);
            }
            // 触碰联盟
            else if (clickObj.name == "Alliance")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_ALLIANCE);
            }
            // 触碰邮件
            else if (clickObj.name == "Mail")
            {
				SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_MAIL);
            }
            // 触碰商城
            else if (clickObj.name == "Mall")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_MALL);
            }
            else if (clickObj.name == "Maze")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_MAZE);
            }
            else if (clickObj.name == "Props")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_PROP);
            }
            else if (clickObj.name == "QiangDuo")
            {
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_PLUNDER);
            }
            else if (clickObj.name == "ResourceFight")
            {
                // The resource building has no bound model, so SetBuildingShine does nothing for
                // it.
                SetBuildingShine(SCENE_OBJECT.SCENE_OBJ_RESOURCE);
            }
        }

        /// <summary>
        /// Runs the guide check first, then dispatches by the clicked object's name. It returns at
        /// once after Unload, when the info array is null.
        /// </summary>
        private void OnClick(GameObject clickObj)
        {
            if (null == mSceneObjClickInfos)
            {
                return;
            }
            //GUIDE
            OnGuiderClickEvent(clickObj);


            // 触碰酒馆
            if (clickObj.name == "Shop")
            {
                OnClickShop(clickObj);
            }
            // 触碰战斗
            else if (clickObj.name == "FightPve")
            {
                OnClickFightPve();
            }
            // 触碰试炼
            else if (clickObj.name == "FightFuBen")
            {
                OnClickFightFuBen();
            }
            // 触碰竞技
            else if (clickObj.name == "FightArena")
            {
                OnClickFightArena();
            }
            // 触碰远征
            else if (clickObj.name == "FightExpedition")
            {
                OnClickFightExpedition();
            }
            // 触碰魔盒
            else if (clickObj.name == "MagicBox")
            {
                OnClickMagicBox();
            }
            // 触碰联盟
            else if (clickObj.name == "Alliance")
            {
                OnClickAlliance();
            }
            // 触碰邮件
            else if (clickObj.name == "Mail")
            {
                OnClickMail();
            }
            // 触碰商城
            else if (clickObj.name == "Mall")
            {
                OnClickMall();
            }
            else if (clickObj.name == "Props")
            {
                OnClickProps();
            }
            else if (clickObj.name == "Maze")
            {
                OnClickMaze();
            }
            else if (clickObj.name == "QiangDuo")
            {
                OnClickPlunder() ;
            }
            else if (clickObj.name == "ResourceFight")
            {
                OnClickResource();
            }
        }

        /// <summary>
        /// Finishes the current guide step only when a guide is active, a target is set and the
        /// clicked object is exactly that target.
        /// </summary>
        void OnGuiderClickEvent(UnityEngine.GameObject clickObj)
        {
            if (null == LJGlobal.guiderTargetObj || LJGlobal.isGuider == false)
            {
                return;
            }

            if (clickObj == LJGlobal.guiderTargetObj)
            {
                LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Guide, new Cymevel.Mercenary2.Message.LJMsgGuideFinish(LJGlobal.GuideId));
            }
        }
        /// <summary>
        /// Shop click: with an Animation, plays the one-shot click clip, stores OnClickShopEnd with
        /// the start time and disables UI; UpdateClickAnimation calls the end handler 0.6 seconds
        /// later. Without an Animation the end handler is not stored, so only the sound plays.
        /// </summary>
        private void OnClickShop(GameObject clickObj)
        {
            if (null == mSceneObjClickInfos)
            {
                return;
            }
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim)
            {
                // WrapMode.Once makes the click clip play a single time as CrossFade blends it in.
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim.CrossFade(mAnimStateName);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].handle = OnClickShopEnd;
				
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mClickStartTime = Time.time;	                
                // UI stays disabled until the end handler calls EnableUI.
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			// The sound plays whether or not the animation exists.
			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSound.Play();
			}
        }
        /// <summary>
        /// Returns the shop to its looping idle clip, clears the handler so it fires once, opens
        /// the goods shop and re-enables UI.
        /// </summary>
        private void OnClickShopEnd()
        {
			if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_SHOP].handle = null;
            }

            UI.Data.LJUIDataShop.Instance.GoToShop(LJShopType.ShopGoods);
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }
        private void OnClickFightPve()
        {
            // PVE opens the general map at once, with no animation or delay.
            LJMapManager.Instance.ShortcutMap(LJMapType.General);
			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTPVE].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTPVE].mSound.Play();
			}
        }
        private void OnClickFightFuBen()
        {

            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim.CrossFade(mAnimStateName);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].handle = OnClickFightFuBenEnd;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mClickStartTime = Time.time;
                
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSound.Play();
			}
        }
        /// <summary>
        /// Runs after the 1.5-second delay and starts the activity fight only if the PVEActivity
        /// feature is open; the building then returns to idle and UI is re-enabled.
        /// </summary>
        private void OnClickFightFuBenEnd()
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.PVEActivity, true)) //检查是否开启了试炼
            {
                LJUIHelperFight.Instance.GoToFight(LJFightType.ActivityFgiht, string.Empty);

            }
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].handle = null;
                UI.Utils.LJUIUtils.Instance.EnableUI();
            }
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }
        /// <summary>
        /// Arena click follows the shop pattern with the default 0.6-second delay.
        /// </summary>
        private void OnClickFightArena()
        {
			//anim
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim.CrossFade(mAnimStateName);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].handle = OnClickFightArenaEnd;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mClickStartTime = Time.time;
				
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSound.Play();
			}
        }
        private void OnClickFightArenaEnd()
        {
            // Opens the arena fight with argument "1"; the resume path in OnLevelLoaded uses "2"
            // for the same fight type.
            LJUIHelperFight.Instance.GoToFight(LJFightType.PvpFight, "1");

            // end anim 
			if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA].handle = null;
                UI.Utils.LJUIUtils.Instance.EnableUI();
            }
        }
        /// <summary>
        /// Expedition has no Animation: the timer and handler are set unconditionally,
        /// _particleHuoShan plays and UI is disabled until OnClickFightExpeditionEnd runs 0.8
        /// seconds later.
        /// </summary>
        private void OnClickFightExpedition()
        {
			mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].handle = OnClickFightExpeditionEnd;
			mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mClickStartTime = Time.time;
				
			_particleHuoShan.Play();
            UI.Utils.LJUIUtils.Instance.DisableUI();	
				
			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].mSound.Play();
			}			
        }
        /// <summary>
        /// Clears the handler first so it fires once, then starts the expedition, stops the
        /// particles and restores UI.
        /// </summary>
        private void OnClickFightExpeditionEnd()
        {
			mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTEXPENDITION].handle = null;
            LJUIHelperFight.Instance.GoToFight(LJFightType.ExpeditionFight, string.Empty);
			_particleHuoShan.Stop();
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }

        private void OnClickMagicBox()
        {
            // Magic box opens its panel directly when the CallBox feature is open; there is no
            // animation, sound or delay.
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.CallBox, true)) //奇门遁甲界面
            {
                UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxMain, true);
            }
        }
        /// <summary>
        /// Alliance click follows the same pattern with the default 0.6-second delay.
        /// </summary>
        private void OnClickAlliance()
        {
			//anim
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim.CrossFade(mAnimStateName);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].handle = OnClickAllianceEnd;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mClickStartTime = Time.time;
				
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSound.Play();
			}
        }
        /// <summary>
        /// After the delay, opens the alliance main panel for a member or the alliance begin panel
        /// otherwise, with OpenFromChat reset; both only when the Alliance feature is open.
        /// </summary>
        private void OnClickAllianceEnd()
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.Alliance, true))
            {
                if (LJHelperCheckOpen.Instance.CheckIsJoinAlliance())
                {
                    UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceMain, true);
                }
                else
                {
                    UI.Data.LJUIDataAlliance.Instance.OpenFromChat = false;
                    UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceBegin, true);
                }
            }

			 //end anim
			if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_ALLIANCE].handle = null;
            }
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }

        private void OnClickMail()
        {
            //anim
            SceneObjectClickInfo info = mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL];
			if (null != info && null != info.mSceneObjAnim)
            {
                info.mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                info.mSceneObjAnim.CrossFade(mAnimStateName);
                // The local info refers to the same slot object, so these changes apply to the
                // array entry; the handler is OnClickMainEnd and the delay 0.7 seconds.
                info.handle = OnClickMainEnd;
                info.mClickStartTime = Time.time;
				
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].mSound.Play();
			}
        }
        /// <summary>
        /// Opens the mail panel first, then plays Click02 and crossfades to the idle clip, clearing
        /// the handler.
        /// </summary>
        private void OnClickMainEnd()
        {
            UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMail, true);
            SceneObjectClickInfo info = mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAIL];
			if (null != info && null != info.mSceneObjAnim)
            {
                // Play switches to Click02 at once; the CrossFade below then blends from it to
                // Idle.
                info.mSceneObjAnim.Play("Click02");
                info.mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Loop;
                info.mSceneObjAnim.CrossFade(mAnimStateOrigin);
                info.handle = null;
            }
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }

        /// <summary>
        /// Mall click follows the same pattern with the default 0.6-second delay.
        /// </summary>
        private void OnClickMall()
        {
            //anim
			if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim.CrossFade(mAnimStateName);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].handle = OnClickMallEnd;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mClickStartTime = Time.time;
				
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSound.Play();
			}
        }
        /// <summary>
        /// Opens the mall and returns the building to idle.
        /// </summary>
        private void OnClickMallEnd()
        {
            UI.Data.LJUIDataShop.Instance.GoToMall();

            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MALL].handle = null;
            }
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }

        /// <summary>
        /// Props click runs for 1.5 seconds before its end handler.
        /// </summary>
        private void OnClickProps()
        {
			//anim
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim[mAnimStateName].wrapMode = WrapMode.Once;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim.CrossFade(mAnimStateName);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].handle = OnClickPropsEnd;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mClickStartTime = Time.time;
				
				// _particleGangShui plays alongside the click clip and is stopped in
				// OnClickPropsEnd.
				_particleGangShui.Play();
			
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSound.Play();
			}
        }
        private void OnClickPropsEnd()
        {
			if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PROP].handle = null;
			
				_particleGangShui.Stop();
            }

			// The item merge panel opens only when the ItemMerge feature is open; UI is re-enabled
			// either way.
			if(LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ItemMerge, true)) //道具合成界面
			{
            	UI.Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsCombine, true);	
			}
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }

        /// <summary>
        /// Maze starts its fight directly when CharLabyrinth is open, with no animation or delay;
        /// the sound plays regardless.
        /// </summary>
        private void OnClickMaze()
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.CharLabyrinth, true))
            {
                LJUIHelperFight.Instance.GoToFight(LJFightType.MazeFight, string.Empty);

            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAZE].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_MAZE].mSound.Play();
			}
        }

        private void OnClickPlunder()
        {
            // Plunder requires the Animation object to exist but plays no click clip; it only
            // starts the timer, _particleThunder and the UI lock, and the handler runs 0.4 seconds
            // later.
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].handle = OnClickPlunderEnd;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mClickStartTime = Time.time;
                
                _particleThunder.Play();
                UI.Utils.LJUIUtils.Instance.DisableUI();
            }

			if(mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSound != null)
			{
				mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSound.Play();
			}
        }
        /// <summary>
        /// Restores idle, stops _particleThunder and clears the handler before deciding whether to
        /// launch the fight.
        /// </summary>
        private void OnClickPlunderEnd()
        {
            if (null != mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSceneObjAnim)
            {
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSceneObjAnim[mAnimStateOrigin].wrapMode = WrapMode.Loop;
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].mSceneObjAnim.CrossFade(mAnimStateOrigin);
                mSceneObjClickInfos[(int)SCENE_OBJECT.SCENE_OBJ_PLUNDER].handle = null;
                _particleThunder.Stop();
            }
            // Sets openInCity before launching the plunder fight when ExclusiveEquipment is open;
            // UI is restored either way.
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ExclusiveEquipment, true))
            {
                UI.Data.LJUIDataExclusiveEquip.Instance.openInCity = true;
                LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
            }
            
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }

        private void OnClickResource()
        {
            // Resource fight opens at page 0 when ResourceWar is open; it launches at once, unlike
            // the deferred resume in OnLevelLoaded.
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ResourceWar, true))
            {
                UI.Data.LJUIDataExclusiveEquip.Instance.openInCity = true;
                UI.Data.LJUIDataResourceFight.Instance.CurrentPage = 0;
                LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceFight, string.Empty);
            }
            UI.Utils.LJUIUtils.Instance.EnableUI();
        }
        private void OnClickResourceEnd()
        {
        }
        #endregion
        #region NGUI场景物体相关

        /// <summary>
        /// Applies the press highlight when the building has a bound model and its mUpdateTime is
        /// false; Transform's implicit bool is false for null or destroyed objects.
        /// </summary>
        private void SetBuildingShine(SCENE_OBJECT buildingType)
		{
           	int nIndex = (int)buildingType;
			Transform building = mSceneObjClickInfos[nIndex].mSceneObjModel;
            bool bUpdateTime = mSceneObjClickInfos[nIndex].mUpdateTime;
			if ( building && !bUpdateTime )
			{
				//小范围闪烁
				ChangeClickShaderParam( ref mSceneObjClickInfos[nIndex] );
			}
		}

        /// <summary>
        /// Resets the _Rate shader property to 1 on every skinned and plain mesh renderer under the
        /// building model.
        /// </summary>
        private void SetBuildingShineOff(int index)
        {
            if (mSceneObjClickInfos[index].mSceneObjModel)
            {
                SkinnedMeshRenderer[] skinnedMeshRenderer = mSceneObjClickInfos[index].mSceneObjModel.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < skinnedMeshRenderer.Length; ++i)
                {
                    if (skinnedMeshRenderer[i] != null && skinnedMeshRenderer[i].material != null)
                    {
                        // In Unity, reading .material gives each renderer its own material
                        // instance, so _Rate changes affect only this building.
                        skinnedMeshRenderer[i].material.SetFloat("_Rate", 1);
                    }
                }

                MeshRenderer[] meshRenderer = mSceneObjClickInfos[index].mSceneObjModel.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < meshRenderer.Length; ++i)
                {
                    if (meshRenderer[i] != null && meshRenderer[i].material != null)
                    {
                        meshRenderer[i].material.SetFloat("_Rate", 1);
                    }
                }
                mSceneObjClickInfos[index].mUpdateTime = false;
            }
        }

		/// <summary>
		/// Sets _Rate on all renderers under the model from the click curve.
		/// </summary>
		private void ChangeClickShaderParam( ref SceneObjectClickInfo info )
		{
			if(info.mSceneObjModel)
			{
				float t = Time.time - info.mHitStartTime;
				// Example with the curve's keys: t 0.05 gives 1, t 0.15 gives 1.5 since the
				// keyframes have flat tangents, and any t over 0.2 gives 2.
				float rate = mClickModelCurve.Evaluate( t );
						
				//特效时间到，设置点击效果的结束时间节点
				if( t > TotalTime )
				{
					// Past TotalTime (0.2 seconds) the rate is pinned at 2, the curve's last
					// value.
					rate = 2;
				}

                SkinnedMeshRenderer[] skinnedMeshRenderer = info.mSceneObjModel.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < skinnedMeshRenderer.Length; ++i )
                {
                    if (skinnedMeshRenderer[i] != null && skinnedMeshRenderer[i].material != null)
                    {
                        skinnedMeshRenderer[i].material.SetFloat("_Rate", rate);
                    }
                }

                MeshRenderer[] meshRenderer = info.mSceneObjModel.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < meshRenderer.Length; ++i)
                {
                    if (meshRenderer[i] != null && meshRenderer[i].material != null)
                    {
                        meshRenderer[i].material.SetFloat("_Rate", rate);
                    }
                }
			}
		}

        /// <summary>
        /// 刷新新邮件提示
        /// </summary>
        /// <param name="obj"></param>
        void RefreshNoticeEmail(object obj)
        {
            // Shows the mail badge when the NewEmail notice is on; the argument is ignored, and
            // the slot is null before OnLevelLoaded binds it.
            if (null != mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_MAIL])
            {
                bool curState = UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.NewEmail);
                mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_MAIL].SetActive(curState);
            }
        }
        /// <summary>
        /// 刷新活动副本提示
        /// </summary>
        /// <param name="obj"></param>
        void RefreshNoticeActiveFuben(object obj)
        {
            if (null != mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN])
            {
                // The FuBen badge shows if any of the seven fight notices is on.
                bool curState = UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.ExpFight)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.GoldFight)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.IntellFight)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.AgilityFight)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.ChampFight)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.HardFight)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.GodFight);
                
				mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_FUBEN].SetActive(curState);
            }
        }
        /// <summary>
        /// 刷新魔盒提示
        /// </summary>
        /// <param name="obj"></param>
        void RefreshNoticeMagicBox(object obj)
        {
            if (null != mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_MAGICBOX])
            {
                // The magic box badge shows if any of the three treasure notices is on.
                bool curState = UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.NewTreasureSilver)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.NewTreasureGold)
                    || UI.Data.LJUIDataMain.Instance.GetNoticeTypeState(UI.Data.LJUIDataMain.NoticeType.NewTreasureSoul);
                
				mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_MAGICBOX].SetActive(curState);
            }
        }
        /// <summary>
        /// Calls SetActive only when the badge's active state actually changes.
        /// </summary>
        void RefreshNoticeArena(bool isActive)
        {
            if (null == mNoticeObjcet)
            {
                return;
            }
            GameObject objNotice = mNoticeObjcet[(int)SCENE_OBJECT.SCENE_OBJ_FIGHTARENA];
            if (null != objNotice)
            {
                if (objNotice.activeSelf !=isActive)
                {
                    objNotice.SetActive(isActive);
                }
            }
        }
        /// <summary>
        /// Throttled poll: adds frame time and runs the check once _checkCD seconds have
        /// accumulated. Example at 60 fps: about 180 frames pass between checks.
        /// </summary>
        void UpdateNoticeArena()
        {
            _checkNoticeCDTimer += Time.deltaTime;
            if (_checkNoticeCDTimer < _checkCD)
            {
                return;
            }
            _checkNoticeCDTimer = 0f;
            // Arena data is fetched lazily: while it is missing and the feature is open, base and
            // record queries are sent again on each poll until OnDataQuery caches the result.
            if (null == _dtArena)//可能还未检查开启
            {
                if (LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.Arena))
                {
                    LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtArena,
                        this.OnDataQuery, new LJDtArena.QPArenaBase()));
                    LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtArena,
                        this.OnDataQuery, new LJDtArena.QPArenaRecord()));
                }
            }

            // Same lazy fetch for peak arena data under the SublimeArena feature.
            if (null == _dtPeaked)//巅峰竞技，可能还未检查开启
            {
                if (LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.SublimeArena))
                {
                    LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPeakedness,
                        this.OnDataQuery, new LJDtPeakedNessArena.QPPeakedNessArenaBase()));
                    LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPeakedness,
                        this.OnDataQuery, new LJDtPeakedNessArena.QPPeakedNessArenaRecord()));
                }
            }

            // Without player and arena data the badge keeps its current state.
            if (null == _playerMe || null == _dtArena)
            {
                return;
            }

            // A pending record notice from either arena takes precedence: the badge is shown
            // unless IsInAreanCD returns true, and is otherwise left as it is.
            if (Data.LJPlayerSetting.Instance.ArenaRecordNotice || Data.LJPlayerSetting.Instance.PeakedRecordNotice)
            {
                if (!IsInAreanCD())
                {
                    RefreshNoticeArena(true);
                }
                return;
            }

            // With no attempts left or at rank 1, the badge is hidden.
            if (_dtArena.ArenaMyInfo.RemainTimes == 0 || _dtArena.ArenaMyPlayerInfo.Rank == 1)
            {
                RefreshNoticeArena(false);
                return;
            }

            // While the cooldown is still running the badge is hidden; otherwise attempts remain
            // and the cooldown has passed, so it is shown.
            if (LJTime.ServerTime < _dtArena.ArenaMyInfo.CoolDownTime)
            {
                RefreshNoticeArena(false);
                return;
            }

            RefreshNoticeArena(true);
        }
        /// <summary>
        /// Returns true only when the cooldown time is still ahead and no attempts remain. Example:
        /// cooldown ahead with 2 attempts gives false, cooldown ahead with 0 attempts gives true,
        /// cooldown passed gives false; with no arena data it returns false.
        /// </summary>
        bool IsInAreanCD()
        {
            if (null == _dtArena)
            {
                return false;
            }
            bool IsInCD = true; // 今日有无次数冷却
            DateTime temptime = _dtArena.ArenaMyInfo.CoolDownTime;

            if (LJTime.ServerTime >= temptime)
            {
                IsInCD = false;
            }

            if (_dtArena.ArenaMyInfo.RemainTimes > 0 && IsInCD)
            {
                IsInCD = false;
            }
            return IsInCD;
        }




        #endregion
        /// <summary>
        /// Set by the resource-resume branch of OnLevelLoaded and consumed by Update once the
        /// resource scene is prepared.
        /// </summary>
        private bool goto_resource_fight = false;

        /// <summary>
        /// Result of the change-language dialog: OK applies the player's language and logs in
        /// again, Close stores ChangeLanguageKey as "1" in player settings; either way the show
        /// flag is cleared.
        /// </summary>
        void OnCallBackDialogChangeLanguage(object obj)
        {
            if (UI.Data.LJUIDataDialog.Instance.operate == UI.Data.OperateType.Ok)
            {
                // Reads _playerMe, which OnDataQuery fills.
                LJLanguageSetting.Instance.SetLanguage(_playerMe.LanguageType);
                LJGame.Instance.ReLogin();
            }
            else if (UI.Data.LJUIDataDialog.Instance.operate == UI.Data.OperateType.Close)
            {
                Data.LJPlayerSetting.Instance.SaveField("ChangeLanguageKey", "1", true);
            }
            LJGlobal.IsChangeLanguageShow = false;
        }
	}
}
