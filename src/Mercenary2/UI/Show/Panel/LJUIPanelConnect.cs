/*
 * Shows a reconnect dialog at top UI depth that retries automatically on a timer. Receiving
 * LJUIDataRelogin starts the timer and shows the connecting tip. Each tick sends OkBtnEvent
 * through SendMessage, up to three times at 5-second spacing, and then swaps to the disconnect
 * tip; the retry button sends the event again by hand. LJUIDataRelogin.Instance.bshow is set on
 * Show and cleared on Hide, and Hide also cancels the timer and resets the retry count.
 */
using UnityEngine;
using Cymevel.Mercenary2.Resource.Internal;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Main.Internal;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelConnect : LJUIPanel
	{
		public const string OkBtnEvent = "OkBtnEvent";
		public const string RetryBtnClickEvent = "RetryBtnClickEvent";

		private UnityEngine.Transform ConnectTipsTran;
		private UnityEngine.Transform DisConectTipsTran;
		private LJUIButton ReTryBtn;
		private int _retryCount = 0; 

		public LJUIPanelConnect (int id) : base (id)
		{
		}

		public LJINetRequest Res {
			get;
			set;
		}

		public override void IntialValues ()
		{
			ConnectTipsTran = FindChild ("LJUITips2", cachedTransform);
			DisConectTipsTran = FindChild ("LJUITips1", cachedTransform);

			ReTryBtn = this.FindWidget<LJUIButton> ("LJUIButtonConnect", null, true);
			ReTryBtn.AddMsgHandler (OnRetryBtnClick);

			SetPanelDepth (LJDepth.UI_DEPTH_TOP);
		}

		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (base.Show (arg)) {
				LJUIDataRelogin.Instance.bshow = true;
				cachedTransform.localPosition = new Vector3 (cachedTransform.localPosition.x, cachedTransform.localPosition.y, -1000);
				return true;
			}
			
			return false;
		}

		public override bool SetData (LJUIData data)
		{
			if (base.SetData (data)) {
				if (data is LJUIDataRelogin) {
					appTimer = this.SetTimer (LJUIDataRelogin.Instance.fTimeScale, OnTimeReConnect, true);
					ConnectTipsTran.gameObject.SetActive (true);
					DisConectTipsTran.gameObject.SetActive (false);
				}
				
				return true;
			}
			
			return false;
		}

		public override void Hide ()
		{
			base.Hide ();
			LJUIDataRelogin.Instance.bshow = false;
			this.CancelTimer (appTimer);
			_retryCount = 0;
		}

		private void OnTimeReConnect (object obj)
		{
			// Trace: the first tick, after fTimeScale, sends retry 1; the next two 5-second ticks
			// send retries 2 and 3; the tick after that finds _retryCount at 3 and shows the
			// disconnect tip instead.
			if (_retryCount < 3) {
				this.CancelTimer (appTimer);
				_retryCount++;
				appTimer = this.SetTimer (5, OnTimeReConnect, true); 
				this.SendMessage (OkBtnEvent);
			} else {
				ConnectTipsTran.gameObject.SetActive (false);
				DisConectTipsTran.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// _retryCount is not reset here. Once the three automatic retries are used up, the tick
		/// after a manual retry shows the disconnect tip again; only Hide clears the count.
		/// </summary>
		private void OnRetryBtnClick (object obj)
		{
			ConnectTipsTran.gameObject.SetActive (true);
			DisConectTipsTran.gameObject.SetActive (false);
			this.CancelTimer (appTimer);
			appTimer = this.SetTimer (5, OnTimeReConnect, true);
			this.SendMessage (OkBtnEvent);
		}

		public override void Destroy ()
		{
			// Destruction is postponed through delayDestroy while the scale step is unfinished.
			if (!this.isScaleDone) {
				this.delayDestroy = true;
				return;
			}

			ConnectTipsTran = null;
			DisConectTipsTran = null;
			ReTryBtn = null;
			
			base.Destroy ();
		}

		int appTimer = -1;
	}
}
