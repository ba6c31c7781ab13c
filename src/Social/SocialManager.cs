/*
 * Runs the link, unlink and restore flows between the game account and a social service (Facebook,
 * Game Center or Google Play), one flow at a time, driven by a private State and the single stored
 * callback. Link and Restore log out of the service, log back in, fetch its data and send it to
 * the server. They then await a server state event, user event or error, and each reply may open a
 * confirmation panel. Unlink asks for confirmation and then calls the server directly. Every flow
 * ends in Clean, which drops the temporary event subscriptions, reports the result to the caller
 * once and resets the state to None.
 */
namespace Social
{
	using Data.Social;
	using Braredex.Vikings.Server.API;
	using System;
	using System.Collections;
	using UnityEngine;

	public class SocialManager : BaseManager
	{
		private Social _facebook;
		private Social _gameCenter;
		private Social _playGames;

		public event EmptyHandler StateChanged;

		public SocialManager() : base()
		{
			// This subscription is permanent and separate from CommandStateEventHandler. It keeps
			// the Is*Linked flags current whether or not a flow is running.
			CoreBase.Server.Social.StateEvent += StateEventHandler;
			// Stopping the game aborts any running flow, and the caller's callback receives false.
			CoreBase.Game.GameStopped += this.GameStoppedHandler;
		}

		/// <summary>
		/// The service of the flow in progress. Clean sets it back to null, so dialogs that print
		/// its name must open before Clean runs.
		/// </summary>
		public global::Social.Social Social { get; private set; }

		public bool IsFacebookLinked { get; private set; }
		public bool IsGameCenterLinked { get; private set; }
		public bool IsPlayGamesLinked { get; private set; }

		public global::Social.Social Facebook
		{
			get
			{
				// Created lazily on first access and then reused for the manager's lifetime.
				if (this._facebook == null)
					this._facebook = global::Social.Social.Create<FacebookSocial>();

				return this._facebook;
			}
		}

		public global::Social.Social PlayGames
		{
			get
			{
				if (this._playGames == null)
					this._playGames = global::Social.Social.Create<PlayGamesSocial>();

				return this._playGames;
			}
		}

		public string GetSocialName(BindingService service)
		{
			// Returns the localized button label for the service. Any other value falls through to
			// an empty string.
			switch (service)
			{
				case BindingService.Facebook:
					return Language.Common.FacebookBtn;
				case BindingService.GameCenter:
					return Language.Common.GameCenterBtn;
				case BindingService.GooglePlay:
					return Language.Common.GooglePlayBtn;
			}

			return string.Empty;
		}

		/// <summary>
		/// Only one flow may run at a time. Link, Unlink and Restore return silently while the
		/// state is not None, and the callback passed in that case is never invoked.
		/// </summary>
		private enum State
		{
			None = 0,
			Link = 1,
			Unlink = 2,
			Restore = 3,
		}

		private State _state;
		private Action<bool> _callback;

		// Link //

		public void Link(Social social, Action<bool> callback)
		{
			CoreBase.Log("SocialManager.Link: state={0}, social={1}", this._state, social.Service);

			// Проверяем состояние //

			if (this._state != State.None)
				return;

			// Запускаем //

			this.Social = social;
			this._callback = callback;
			this._state = State.Link;

			CoreBase.Instance.StartCoroutine(this.LogoutLoginCoroutine());
		}

		public void OpenLinkDoneDialog()
		{
			var alert = new PanelManager.AlertDialogData();

			alert.Caption = Language.Common.Done;

			// Wraps the name in an NGUI colour tag. With the default colour, a service named
			// Facebook gives "[FFF5B6]Facebook[-]".
			var socialName = string.Format("[{1}]{0}[-]", this.Social != null ? this.Social.Name : "UNDEFINED", this.GetSocialNameColor());
			alert.Text = string.Format(Language.GameAccountConnection_Dialog.YourGameAccountHasBeenLinked, socialName) + this.GetLabelSpacing() + Language.GameAccountConnection_Dialog.YouCanRestoreYourGameProgress;

			alert.HideYesButton = true;

			alert.NoAction = PanelManager.Back;
			alert.NoText = Language.Common.Close;

			alert.ShowCloseXButton = true;

			PanelManager.OpenAlertDialog(alert);
		}

		// Unlink //

		public void Unlink(Social social, Action<bool> callback)
		{
			CoreBase.Log("SocialManager.Unlink: state={0}, social={1}", this._state, social.Service);

			// Проверяем состояние //

			if (this._state != State.None)
				return;

			// Запускаем //

			this._state = State.Unlink;

			this.Social = social;
			this._callback = callback;

			this.OpenUnlinkDialog();
		}

		public void OpenUnlinkDialog()
		{
			var alert = new PanelManager.AlertDialogData();

			alert.Caption = Language.Message.Attention;

			var socialName = string.Format("[{1}]{0}[-]", this.Social != null ? this.Social.Name : "UNDEFINED", this.GetSocialNameColor());
			alert.Text = string.Format(Language.Message.AreYouSureWantUnlinkYourAccountFromService, socialName);
			alert.YesAction = this.UnlinkDialogYesCallback;
			alert.YesText = Language.Common.Unlink;
			// Pressing No backs out of the panel, while the close button passes false and skips
			// PanelManager.Back. Both end the flow with a false result.
			alert.NoAction = () => this.UnlinkDialogNoCallback(true);
			alert.NoText = Language.Common.Close;
			alert.ShowCloseXButton = true;
			alert.CloseAction = () => this.UnlinkDialogNoCallback(false);

			PanelManager.OpenAlertDialog(alert);
		}

		private void UnlinkDialogYesCallback()
		{
			// The dialog is closed before the waiter shows and the request goes out. Only state
			// and error replies are awaited here, with no user event.
			PanelManager.Back();

			this.ToggleWaiter(true);

			CoreBase.Server.Social.Unlink(this.Social.Service);

			CoreBase.Server.Social.StateEvent += CommandStateEventHandler;
			CoreBase.Server.Error.Error += ErrorHandler;
		}

		private void UnlinkDialogNoCallback(bool back)
		{
			if (back)
				PanelManager.Back();

			this.Clean(false);
		}

		// Restore //

		public void Restore(Social social, Action<bool> callback)
		{
			CoreBase.Log("SocialManager.Restore: state={0}, social={1}", this._state, social.Service);

			// Проверяем состояние //

			if (this._state != State.None)
				return;

			// Запускаем //

			this.Social = social;

			this._state = State.Restore;
			this._callback = callback;

			// Выходим из текущей сети и запускаем проверку //

			CoreBase.Instance.StartCoroutine(this.LogoutLoginCoroutine());
		}

		public void OpenNothingRestoreDialog()
		{
			var alert = new PanelManager.AlertDialogData();

			alert.Caption = Language.Message.AccountNotFound;

			var socialName = string.Format("[{1}]{0}[-]", this.Social != null ? this.Social.Name : "UNDEFINED", this.GetSocialNameColor());
			alert.Text = string.Format(Language.Message.AccountNotFound_Text, socialName);

			alert.HideYesButton = true;

			alert.NoAction = PanelManager.Back;
			alert.NoText = Language.Common.Close;

			alert.ShowCloseXButton = true;

			PanelManager.OpenAlertDialog(alert);
		}

		public void OpenRestoreAndLostDialog()
		{
			// The three actions are bound here so that subclasses overriding the Internal method
			// can change the layout without rewiring the flow.
			this.OpenRestoreAndLostDialogInternal(this.RestoreAndLostDialogYesCallback, () => this.RestoreAndLostDialogNoCallback(true), () => this.RestoreAndLostDialogNoCallback(false));
		}

		protected virtual void OpenRestoreAndLostDialogInternal(Action yesAction, Action noAction, Action closeAction)
		{
			var alert = new PanelManager.AlertDialogData();
			alert.Caption = Language.Message.Attention;
			alert.Text = "[" + this.GetSocialNameColor() + "]" + Language.GameAccountConnection_Dialog.YoursGameProgressWasntSavedAndWillBeLost + "[-]" + this.GetLabelSpacing() + Language.GameAccountConnection_Dialog.YoursGameProgressWasntSavedAndWillBeLost_qtn;
			alert.YesAction = yesAction;
			alert.YesText = Language.Common.Yes;
			alert.NoAction = noAction;
			alert.NoText = Language.Common.Noo;
			alert.ShowCloseXButton = true;
			alert.CloseAction = closeAction;

			PanelManager.OpenAlertDialog(alert);
		}

		protected virtual string GetSocialNameColor()
		{
			// A hex RGB value placed inside NGUI's [RRGGBB]...[-] markup. Subclasses may override
			// it.
			return "FFF5B6";
		}

		protected virtual string GetLabelSpacing()
		{
			// Three newlines separate the statement from the question or hint in the dialog texts.
			return "\n\n\n";
		}

		private void RestoreAndLostDialogYesCallback()
		{
			PanelManager.Back();
			this.DoRestore();
		}

		private void DoRestore()
		{
			this.ToggleWaiter(true);

			// Switches the local login id to the restored account and saves the profile before
			// asking the server to confirm, so the next game start uses that account.
			CoreBase.Params.LoginId = this._loginId;
			CoreBase.Game.SaveProfile();

			CoreBase.Server.Social.RestoreConfirm(this.Social.Service);

			// The confirmation result arrives through the plugin's generic waiting event instead
			// of the social events.
			Server.BasePlugin.Waiting += this.WaitingConfirmCommand;
		}

		private void WaitingConfirmCommand(string cmd, CommandWaitingType type, int errorCode)
		{
			// None is an intermediate notification. The handler stays subscribed until a final
			// Error or success type arrives.
			if (type == CommandWaitingType.None)
				return;

			Server.BasePlugin.Waiting -= this.WaitingConfirmCommand;

			if (type == CommandWaitingType.Error)
			{
				this.ToggleWaiter(false);
				this.Clean(false);
				return;
			}

			// On success the game restarts under the restored account, and Clean is not called
			// here.
			CoreBase.Instance.BeginGame();
		}

		private void RestoreAndLostDialogNoCallback(bool back)
		{
			// Here Clean runs before the panel is closed, which is the reverse of the Unlink No
			// path.
			this.Clean(false);

			if (back)
				PanelManager.Back();
		}

		public void OpenRestoreSameDialog()
		{
			var alert = new PanelManager.AlertDialogData();

			alert.Caption = Language.Message.Attention;
			alert.Text = Language.GameAccountConnection_Dialog.YouTryingRestoreTheSameAccount;
			alert.HideYesButton = true;

			alert.NoAction = PanelManager.Back;
			alert.NoText = Language.Common.Close;

			alert.ShowCloseXButton = true;

			PanelManager.OpenAlertDialog(alert);
		}

		// EventHandlers //

		private void GameStoppedHandler()
		{
			this.Clean(false);
		}

		/// <summary>
		/// Unsubscribes first so that no late server event re-enters a finished flow. The callback
		/// is cleared right after it is invoked, so each flow reports its result at most once.
		/// </summary>
		private void Clean(Boolean callbackResult)
		{
			CoreBase.Log("SocialManager.Clean");

			// Отписываемся //

			this.Unsubscribe();

			if (this._callback != null)
				this._callback(callbackResult);

			this._callback = null;
			this._state = State.None;
			this.Social = null;
		}

		private void StateEventHandler(StateData data)
		{
			CoreBase.Log("SocialManager.StateEventHandler: fb={0}->{1}", this.IsFacebookLinked, data.IsFacebook);
			CoreBase.Log("SocialManager.StateEventHandler: gc={0}->{1}", this.IsGameCenterLinked, data.IsGameCenter);
			CoreBase.Log("SocialManager.StateEventHandler: pg={0}->{1}", this.IsPlayGamesLinked, data.IsPlayGames);

			this.IsFacebookLinked = data.IsFacebook;
			this.IsGameCenterLinked = data.IsGameCenter;
			this.IsPlayGamesLinked = data.IsPlayGames;

			if (this.StateChanged != null)
				this.StateChanged();
		}

		private void LoginHandler(Boolean result)
		{
			CoreBase.Log("SocialManager.LoginHandler: state={2}, result={0}, social={1}", result, this.Social != null ? this.Social.Service.ToString() : "(NONE)", this._state);

			// The flow may already have been cleaned, for example by GameStopped, while the login
			// was pending. A late result is then ignored.
			if (this._state == State.None)
				return;

			// Проверяем результат //

			if (result == false)
			{
				this.ToggleWaiter(false);
				this.Clean(false);

				this.ShowError(Language.GameAccountConnection_Dialog.AuthorizationFailed_WrongInfo);

				return;
			}

			CoreBase.Log("SocialManager.LoginHandler: request data");

			// Login alone is not enough; the service data must be fetched before anything can be
			// sent to the server.
			this.Social.RequestData(this.RequestDataHandler);
		}

		private void RequestDataHandler(Boolean result)
		{
			CoreBase.Log("SocialManager.RequestDataHandler: state={2}, result={0}, social={1}", result, this.Social != null ? this.Social.Service.ToString() : "(NONE)", this._state);

			if (this._state == State.None)
				return;

			// Проверяем результат //

			if (result == false)
			{
				this.ToggleWaiter(false);
				this.Clean(false);

				this.ShowError(Language.GameAccountConnection_Dialog.AuthorizationFailed_ServiceUnavailable);

				return;
			}

			// Отправляем данные //

			CoreBase.Log("SocialManager.RequestDataHandler: send state={0}...", this._state);

			// Only Link and Restore reach this point, because Unlink never runs the login
			// coroutine.
			if (this._state == State.Link)
				CoreBase.Server.Social.Link(this.Social.Service, this.Social.Data);

			else if (this._state == State.Restore)
				CoreBase.Server.Social.Restore(this.Social.Service, this.Social.Data);

			CoreBase.Log("SocialManager.RequestDataHandler: done state={0}", this._state);

			// Ждем ответа //

			CoreBase.Server.Social.StateEvent += this.CommandStateEventHandler;
			CoreBase.Server.Social.UserEvent += this.CommandUserEventHandler;
			CoreBase.Server.Error.Error += ErrorHandler;
		}

		private void ErrorHandler(Int32 error)
		{
			CoreBase.Log("SocialManager.ErrorHandler: error={0}, social={1}", error, this.Social != null ? this.Social.Service.ToString() : "(NULL)");

			this.ToggleWaiter(false);

			this.Unsubscribe();

			// Only codes defined in UserWarning get special handling, and every branch ends the
			// flow with false. For an unknown social account, the dialog opens before Clean
			// because it reads Social.Name, which Clean sets to null.
			if (Enum.IsDefined(typeof(UserWarning), error))
			{
				if (error == (int)UserWarning.UnknownSocialAccount)
				{
					this.OpenNothingRestoreDialog();
					this.Clean(false);
				}
				else if (error == (int)UserWarning.SocialAccountNotLinked)
				{
					this.Clean(false);

					this.ShowError(Language.GameAccountConnection_Dialog.AuthorizationFailed_AccountDetailsNotFound);
				}
				else
				{
					this.Clean(false);
				}
			}
			else
			{
				this.Clean(false);
			}
		}

		private void CommandStateEventHandler(StateData v)
		{
			CoreBase.Log("SocialManager.CommandStateEventHandler: state={2}, social={0}, isLinked={1}", this.Social.Service, this.Social.IsLinked, this._state);

			// Отписываемся //

			this.ToggleWaiter(false);
			this.Unsubscribe();

			// The flow succeeds only when the service's own IsLinked flag matches the goal: linked
			// after Link, unlinked after Unlink. The done dialog is shown before Clean(true) so
			// Social.Name is still available.
			if (this._state == State.Link && this.Social.IsLinked)
			{
				this.OpenLinkDoneDialog();
				this.Clean(true);
			}
			else if (this._state == State.Unlink && !this.Social.IsLinked)
			{
				this.Clean(true);
			}
		}

		private String _loginId;
		private Boolean _isAccountSaved;

		/// <summary>
		/// A user event means the social account already belongs to a server user. A link then asks
		/// whether to overwrite that binding, and a restore asks whether to switch to that user.
		/// </summary>
		private void CommandUserEventHandler(UserData userData)
		{
			CoreBase.Log("SocialManager.CommandUserEventHandler: state={2}, social={0}, isLinked={1}", this.Social.Service, this.Social.IsLinked, this._state);

			// Отписываемся //

			this.ToggleWaiter(false);
			this.Unsubscribe();

			if (this._state == State.Link) // Запрос на привязку
			{
				var data = new PanelData();
				data.Set("social", this.Social);
				data.Set("user", userData);
				data.Set("yesCallback", new Action(this.OverwriteAccountDialogYesCallback));
				data.Set("noCallback", new Action(this.OverwriteAccountDialogNoCallback));

				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<OverwriteAccountDialog>(), data);
			}
			else if (this._state == State.Restore) // Запрос на восстановление
			{
				this._loginId = userData.LoginId;

				// Проверяем аккаунт // 
				if (CoreBase.Params.LoginId == this._loginId)
				{
					CoreBase.Log("SocialManager.CommandUserEventHandler: same login restoring");
					this.RestoreAccountDialogNoCallback(false);
					this.OpenRestoreSameDialog();
					return;
				}

				// Progress counts as saved only when Facebook or Play Games is already linked;
				// Game Center is not considered. If progress is unsaved, a further warning is
				// shown before the restore.
				this._isAccountSaved = this.IsFacebookLinked || this.IsPlayGamesLinked;

				var data = new PanelData();
				data.Set("social", this.Social);
				data.Set("user", userData);
				data.Set("isAccountSaved", this._isAccountSaved);
				data.Set("yesCallback", new Action(this.RestoreAccountDialogYesCallback));
				data.Set("noCallback", new Action(() => this.RestoreAccountDialogNoCallback(true)));

				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<RestoreAccountDialog>(), data);
			}
		}

		// Callbacks //

		private void OverwriteAccountDialogYesCallback()
		{
			// Guards against the panel's buttons firing after the flow was cleaned, for example by
			// GameStopped.
			if (this._state == State.None)
				return;

			CoreBase.Log("SocialManager.OverwriteAccountDialogYesCallback: state={2}, social={0}, isLinked={1}", this.Social.Service, this.Social.IsLinked, this._state);

			// The confirmation's outcome arrives as a state event or an error, and
			// CommandStateEventHandler then finishes the Link flow.
			CoreBase.Server.Social.LinkConfirm(this.Social.Service);
			CoreBase.Server.Social.StateEvent += this.CommandStateEventHandler;
			CoreBase.Server.Error.Error += ErrorHandler;

			PanelManager.Back();
		}

		private void OverwriteAccountDialogNoCallback()
		{
			if (this._state == State.None)
				return;

			CoreBase.Log("SocialManager.OverwriteAccountDialogNoCallback: state={2}, social={0}, isLinked={1}", this.Social.Service, this.Social.IsLinked, this._state);

			PanelManager.Back();
			this.Clean(false);
		}

		private void RestoreAccountDialogYesCallback()
		{
			PanelManager.Back();

			CoreBase.Log("SocialManager.RestoreAccountDialogYesCallback: state={2}, social={0}, isLinked={1}", this.Social.Service, this.Social.IsLinked, this._state);

			if (!this._isAccountSaved)
			{
				this.OpenRestoreAndLostDialog();
			}
			else
			{
				this.DoRestore();
			}
		}

		/// <summary>
		/// The Back happens before the state check, so the panel closes even when the flow has
		/// already ended.
		/// </summary>
		private void RestoreAccountDialogNoCallback(Boolean back)
		{
			if (back)
				PanelManager.Back();

			if (this._state == State.None)
				return;

			CoreBase.Log("SocialManager.RestoreAccountDialogNoCallback: state={2}, social={0}, isLinked={1}", this.Social.Service, this.Social.IsLinked, this._state);

			this.Clean(false);
		}

		// Misc //

		protected void ToggleWaiter(Boolean state)
		{
			// Locking visibility as well as showing the waiter, and then unlocking it on hide,
			// stops other code from changing the waiter while a flow is running.
			Ngui.gui.Waiting.IsVisibleLocked = state;
			Ngui.gui.Waiting.Visible = state;
			Ngui.gui.Waiting.SignVisible = state;
		}

		/// <summary>
		/// Removing a handler that is not attached does nothing on a C# event. This makes repeated
		/// calls harmless, which happens when a handler unsubscribes and then calls Clean.
		/// </summary>
		private void Unsubscribe()
		{
			CoreBase.Server.Social.StateEvent -= this.CommandStateEventHandler;
			CoreBase.Server.Social.UserEvent -= this.CommandUserEventHandler;
			CoreBase.Server.Error.Error -= ErrorHandler;
		}

		private void ShowError(String text)
		{
			PanelManager.OpenWarningDialog(text);
		}

		private IEnumerator LogoutLoginCoroutine()
		{
			this.ToggleWaiter(true);

			CoreBase.Log("SocialManager.LogoutLoginCoroutine.1: IsAuthenticated={0}, service={1}", this.Social.IsAuthenticated, this.Social.Service);

			// Game Center is not logged out. Every other service is logged out and then logged in
			// again, so the user can pick the account afresh.
			if (this.Social.Service != BindingService.GameCenter)
			{
				this.Social.Logout();

				while (true)
				{
					// Yielding null resumes on the next frame. The loop polls each frame until the
					// service reports it is no longer authenticated.
					yield return null;

					if (this.Social.IsAuthenticated)
						continue;

					break;
				}
			}

			CoreBase.Log("SocialManager.LogoutLoginCoroutine.2: IsAuthenticated={0}", this.Social.IsAuthenticated);

			this.Social.Login(this.LoginHandler);

			// Social is checked for null here because LoginHandler may already have run and
			// cleaned the flow.
			CoreBase.Log("SocialManager.LogoutLoginCoroutine.3: IsAuthenticated={0}", this.Social != null ? this.Social.IsAuthenticated.ToString() : "(UNKOWN)");
		}
	}
}
