/*
 * Runs the account login dialog. Four buttons are wired to handlers that raise string events for
 * the panel's listeners. Each time the dialog is shown, the account and password fields are
 * refilled from saved player settings, and GetData hands out the typed values. The login event is
 * raised only when both fields hold text; otherwise a localized dialog is shown.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Resource.Internal;
using Cymevel.Mercenary2.Message;
using LJUIDefine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelLoginAccount : LJUIPanel
	{
		public const string LoginBtnEvent = "LoginBtnEvent";
		public const string SigninBtnEvent = "SigninBtnEvent";
		public const string ForgetBtnEvent = "ForgetBtnEvent";

		private LJUIButton loginBtn;
		private LJUIButton signinBtn;
		private LJUIButton forgetBtn;
		private LJUIInput accountInput;
		private LJUIInput passwordInput;
		private LJUIButton closeBtn;

		public LJUIPanelLoginAccount (int id) : base (id)
		{
		}

		public override void IntialValues ()
		{
			loginBtn = this.FindWidget<LJUIButton> ("LJUIButtonLogin");
			signinBtn = this.FindWidget<LJUIButton> ("LJUIButtonSignIn");
			forgetBtn = this.FindWidget<LJUIButton> ("LJUIButtonForgotPassword");
			accountInput = this.FindWidget<LJUIInput> ("LJUIInputAccount");
			passwordInput = this.FindWidget<LJUIInput> ("LJUIInputPassword");
			closeBtn = this.FindWidget<LJUIButton> ("LJUIButtonClose");
			
			// The login button runs the empty-field check and raises LoginBtnEvent; the sign-in
			// button raises SigninBtnEvent.
			loginBtn.AddMsgHandler (OnLoginBtnClick);
			signinBtn.AddMsgHandler (OnSigninBtnClick);
			forgetBtn.AddMsgHandler (OnForgetPBtnClick);
			closeBtn.AddMsgHandler (OnCloseBtnClick);
		}

		void OnLoginBtnClick (object obj)
		{
			// IsNullOrEmpty counts a field holding only spaces as filled, so such input still
			// reaches LoginBtnEvent.
			if (string.IsNullOrEmpty (accountInput.GetText ()) || string.IsNullOrEmpty (passwordInput.GetText ())) {
				LJUIUtils.Instance.ShowUIDialog (LJUIUtils.Instance.GetString ("PasswordCannotNull"));
				return;
			}

			SendMessage (LoginBtnEvent);
		}

		void OnSigninBtnClick (object obj)
		{
			SendMessage (SigninBtnEvent);
		}

		void OnForgetPBtnClick (object obj)
		{	
			SendMessage (ForgetBtnEvent);
		}

		void OnCloseBtnClick (object obj)
		{
			SendMessage (CloseBtnClickEvent);
		}

		public override object GetData (System.Type type)
		{
			// Only a request for exactly the LJUIDataLoginAccount type gets a fresh object holding
			// the current texts; any other type, including subclasses, gets null.
			if (type.Equals (typeof(LJUIDataLoginAccount))) {
				LJUIDataLoginAccount data = new LJUIDataLoginAccount ();
				data.account = accountInput.GetText ();
				data.password = passwordInput.GetText ();
				return data;
			}
			
			return null;
		}

		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (base.Show (arg)) {
				// The fields are refilled on every Show, overwriting anything typed before the
				// previous hide.
				InitialUI ();
				return true;
			}
			
			return false;
		}

		private void InitialUI ()
		{
			string account = LJPlayerSetting.Instance.GetField<string> ("userName", false);
			string password = LJPlayerSetting.Instance.GetField<string> ("userPassword", false);
			// Both saved values must be present; if either is missing, both fields are cleared, so
			// a half-saved pair is never shown.
			if (string.IsNullOrEmpty (account) || string.IsNullOrEmpty (password)) {
				accountInput.SetText (string.Empty);
				passwordInput.SetText (string.Empty);
			} else {
				accountInput.SetText (account);
				passwordInput.SetText (password);
			}
		}

		public override void Destroy ()
		{
			// While scaling is unfinished, teardown is postponed through delayDestroy and all
			// fields stay set.
			if (!this.isScaleDone) {
				this.delayDestroy = true;
				return;
			}
     
			loginBtn = null;
			signinBtn = null;
			forgetBtn = null;
			accountInput = null;
			passwordInput = null;
			
			base.Destroy ();
		}
	}
}
