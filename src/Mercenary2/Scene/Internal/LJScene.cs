// 游戏 场景
using UnityEngine;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Entity.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Scene.Internal;

namespace Cymevel.Mercenary2.Scene.Internal
{
	/// <summary>
	/// Load sends an asynchronous config query, and OnDataQueried finds the row for sceneId and
	/// loads the scene entity. OnEntityLoaded then runs PrepareScene; if that returns true, it
	/// starts background music and fires the loaded handler. A missing config or row stops the
	/// chain silently, and the handler is never called.
	/// </summary>
	public abstract class LJScene
	{
		protected ushort sceneId;
		private LJEntityScene entity;
        protected LJSound sound;
        protected int soundResId;
		
		/// <summary>
		/// Cleared after it is invoked, so it runs at most once per Load.
		/// </summary>
		private SceneLoadedHandler loadedHandler;
		
		protected LJScene()
		{
		}
		
		// 加载场景
		public void Load(ushort sceneId, SceneLoadedHandler loadedHandler)
		{
			this.sceneId = sceneId;
			this.loadedHandler = loadedHandler;
            // The result of this query comes back through OnDataQueried, which continues the load.
            LJDtQueryParam[] qp = { new LJData.QPAll() };
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgScene, new DataQueryHandler(OnDataQueried), qp));
        }
		
		// 更新
		public void Update()
		{
			// entity is null until OnDataQueried creates it and again after Unload, so Update
			// before then does nothing.
			if (null != entity) {
                entity.Update();
            }
		}
		
		// 数据查询成功
		protected void OnDataQueried(LJData data)
		{
			LJDtSceneCfg cfg = data as LJDtSceneCfg;
			if (null == cfg) 
            {
				return;
			}
			
			LJDtSceneTab tab = cfg.GetTab(sceneId) as LJDtSceneTab;
			if (null == tab) 
            {
				return;
			}

            //背景音乐
            soundResId = tab.SoundResId; 

            entity = new LJEntityScene();
			entity.Load(tab.ResId, OnEntityLoaded, false);
		}
		
		// 实体加载完毕
		private void OnEntityLoaded()
		{
            // When PrepareScene returns false, no music is loaded and the handler is never
            // invoked.
            if (PrepareScene())
            {
                //背景音乐
                sound = new LJSound();
                // The sound loads asynchronously and is played by OnSoundLoaded. The handler fires
                // without waiting for it.
                sound.Load(soundResId, OnSoundLoaded);

                if (null != loadedHandler)
                {
                    loadedHandler();
                    loadedHandler = null;
                }
            }
        }

		// 卸载
		public void Unload()
		{
			// DestroyScene runs while the entity is still loaded. Fields are nulled afterwards, so
			// a second Unload only calls DestroyScene again.
			DestroyScene();
			if (null != entity) {
				entity.Unload();
				entity = null;
			}
            if(null != sound)
            {
                sound.Unload(false);
                sound = null;
            }
        }
		
		protected abstract bool PrepareScene();
		
		protected abstract void DestroyScene();

        private void OnSoundLoaded()
        {
            // Marked as background music before it plays; the additive variant does not set this
            // flag.
            sound.IsBackMusic = true;
            sound.Play();
        }
	}

    /// <summary>
    /// Follows the same query, entity-load, prepare and handler chain as LJScene but loads an
    /// LJEntityAdditiveLevel. Its entity is protected so subclasses can query it.
    /// </summary>
    public abstract class LJSceneAddtive
    {
        protected LJEntityAdditiveLevel entity;  //增加
        protected ushort sceneId;
        protected LJSound sound;
        protected int soundResId;

        private SceneLoadedHandler loadedHandler;

        protected LJSceneAddtive()
        {
        }

        // 加载场景
        public void Load(ushort sceneId, SceneLoadedHandler loadedHandler)
        {
            this.sceneId = sceneId;
            this.loadedHandler = loadedHandler;
            LJDtQueryParam[] qp = { new LJData.QPAll() };
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgScene, new DataQueryHandler(OnDataQueried), qp));
        }

        // 更新
        public void Update()
        {
            if (null != entity) {
                entity.Update();
            }
        }

        // 数据查询成功
        protected void OnDataQueried(LJData data)
        {
            LJDtSceneCfg cfg = data as LJDtSceneCfg;
            if (null == cfg)
            {
                return;
            }

            LJDtSceneTab tab = cfg.GetTab(sceneId) as LJDtSceneTab;
            if (null == tab)
            {
                return;
            }
            //背景音乐
            soundResId = tab.SoundResId; 

            entity = new LJEntityAdditiveLevel();
            entity.Load(tab.ResId, OnEntityLoaded, false);
        }

        // 实体加载完毕
        private void OnEntityLoaded()
        {
            if (PrepareScene())
            {
                //背景音乐
                sound = new LJSound();
                sound.Load(soundResId, OnSoundLoaded);

                if (null != loadedHandler)
                {
                    loadedHandler();
                    loadedHandler = null;
                }
            }
        }

        // 卸载
        public void Unload()
        {
            DestroyScene();
            if (null != entity)
            {
                entity.Unload();
                entity = null;
            }
            if (null != sound)
            {
                sound.Unload(false);
                sound = null;
            }
        }

        protected abstract bool PrepareScene();
        protected abstract void DestroyScene();

        private void OnSoundLoaded()
        {
            sound.Play();
        }
    }
}

namespace Cymevel.Mercenary2.Scene
{
    /// <summary>
    /// 战斗场景
    /// </summary>
    public sealed class LJSceneBattle : LJScene
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LJSceneBattle()
        {
        }

        // 准备场景
        protected override bool PrepareScene()
        {
            // Returning true lets the load finish and the handler fire with no extra preparation.
            return true;
        }

        // 销毁场景
        protected override void DestroyScene()
        {
        }
    }

    /// <summary>
    /// 城市场景
    /// </summary>
    public sealed class LJSceneCity : LJScene
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LJSceneCity()
        {
        }

        // 准备场景
        protected override bool PrepareScene()
        {
            return true;
        }

        // 销毁场景
        protected override void DestroyScene()
        {
        }
    }

    /// <summary>
    /// 刷新场景
    /// </summary>
    public class LJSceneHeroHouse : LJSceneAddtive
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LJSceneHeroHouse()
        {
        }

        // 准备场景
        protected override bool PrepareScene()
        {
            // GameObject.Find returns null when no active object has the name. When the hero house
            // camera is found, it is deactivated.
            LJUIDataGainNewHero.Instance.CityCamera = GameObject.Find("CityMainCamera");
            LJUIDataGainNewHero.Instance.HeroHouseCamera = GameObject.Find("CK_Camera");
            if (LJUIDataGainNewHero.Instance.HeroHouseCamera != null)
            {
                LJUIDataGainNewHero.Instance.HeroHouseCamera.SetActive(false);
            }
            return true;
        }

        // 销毁场景
        protected override void DestroyScene()
        {
        }
    }

    /// <summary>
    /// 登录场景
    /// </summary>
    public class LJSceneLogin : LJScene
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LJSceneLogin()
        {
        }

        // 准备场景
        protected override bool PrepareScene()
        {
            return true;
        }

        // 销毁场景
        protected override void DestroyScene()
        {
        }
    }

    /// <summary>
    /// 资源战场景
    /// </summary>
    public class LJSceneResource : LJSceneAddtive
    {
        /// <summary>
        /// Becomes true only once PrepareScene has run, which happens after the additive level
        /// entity has loaded.
        /// </summary>
        public bool ScenePrepared = false;
        /// <summary>
        /// 构造函数
        /// </summary>
        public LJSceneResource()
        {
        }

        // 准备场景
        protected override bool PrepareScene()
        {
            LJUIDataResourceFight.Instance.CityCamera = GameObject.Find("CityMainCamera");
            LJUIDataResourceFight.Instance.ResourceCamera = GameObject.Find("ResourceCamera");
            if (LJUIDataResourceFight.Instance.ResourceCamera != null)
            {
                // The camera is registered with the camera manager and then hidden through its
                // name.
                Camera camera = LJUIDataResourceFight.Instance.ResourceCamera.GetComponent<Camera>();
                if (camera != null)
                {
                    CameraManager.LJCameraManager.Instance.AddNewCamera(camera);
                    CameraManager.LJCameraManager.Instance.SetVisible("ResourceCamera", false);
                }
            }
            ScenePrepared = true;
            return true;
        }

        // 销毁场景
        protected override void DestroyScene()
        {  
        }

        public bool IsSceneLoaded()
        {
            // Requires entity, which exists only between OnDataQueried and Unload.
            return entity.IsLevelLoadOver();
        }
    }
}
