/*
 * Loads the login scene and shows UI panel 1 once loading completes; Unload disposes the login
 * panels, and Update forwards each frame to the scene.
 */
using UnityEngine;
using Cymevel.Mercenary2.Scene;
using Message = Cymevel.Mercenary2.Message;
using UI = Cymevel.Mercenary2.UI;
namespace Cymevel.Mercenary2.Logic.Login
{
	public class LJHeroHouse
	{
		protected LJSceneLogin scene;
		public LJHeroHouse ()
		{
			scene = new LJSceneLogin ();
		}
		
		public void Load ()
		{
			// OnSceneLoaded runs only after the scene reports it has loaded, so the panel is never
			// shown over a half-loaded scene.
			scene.Load (5, new SceneLoadedHandler (OnSceneLoaded));
		}
		
		protected void OnSceneLoaded ()
		{
			Message.LJMsgUIShow.MsgArg param = new Message.LJMsgUIShow.MsgArg ();
			param.IsModel = false;
			param.IsCloseAuto = false;
			LJGame.Instance.SendMessage (
				this, Message.MsgTarget.UI,
				new Message.LJMsgUIShow (1, param));
		}
		
		public void Unload ()
		{
			LJGame.Instance.SendMessage (
				this, Message.MsgTarget.UI,
				new Message.LJMsgUIDispose (UI.LJUIGlobal.LoginPanels));
		}
		
		public void Update ()
		{
			if (scene != null) {
				scene.Update ();
			}
		}
	}
}
