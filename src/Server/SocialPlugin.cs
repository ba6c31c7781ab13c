/*
 * Handles binding the account to external sign-in services. Link and Restore choose a command name
 * per BindingService and forward the caller's key/value pairs, while LinkConfirm, RestoreConfirm
 * and Unlink send only the service, as its int value under "bs". Two server pushes, a state change
 * and user info, are parsed from the raw payload into StateData and UserData and raised as events.
 */
namespace Server {
	using System.Collections.Generic;
	using Data;
	using Braredex.Vikings.Server.API;

	using UserData = Data.Social.UserData;
	using Data.Social;

	public class SocialPlugin : BasePlugin {
		public static string StateChanged = "usr.bgu";
		public static string User = "usr.bui";

		public static string LinkConfirmCmd = "abc.rba";
		public static string RestoreConfirmCmd = "abc.cra";
		public static string UnlinkMsg = "abc.uba";

		public static string FacebookLink = "abc.bfb";
		public static string FacebookRestore = "abc.rfb";
		public static string GameCenterLink = "abc.bgc";
		public static string GameCenterRestore = "abc.rgc";
		public static string PlayGamesLink = "abc.bpgv4";
		public static string PlayGamesRestore = "abc.rpgv4";

		public event ParameterHandler<StateData> StateEvent;

		public event ParameterHandler<UserData> UserEvent;

		public SocialPlugin(ServerController server) {
			server.AddServerEventListener(StateChanged, this.StateChangedHandler);
			server.AddServerEventListener(User, this.UserHandler);
		}

		private void StateChangedHandler(SocketEventData data) {
			if (this.StateEvent != null) {
				this.StateEvent(new StateData(data.Data));
			}
		}

		private void UserHandler(SocketEventData data) {
			if (this.UserEvent != null) {
				this.UserEvent(new UserData(data.Data));
			}
		}

		/// <summary>
		/// Example: BindingService.Facebook selects "abc.bfb". Any value the switch does not match
		/// leaves cmd empty, so the method returns without sending anything.
		/// </summary>
		public void Link(BindingService serivce, Dictionary<string, string> data) {
			string cmd = string.Empty;
			switch (serivce) {
				case BindingService.Facebook:
					cmd = FacebookLink;
					break;
				case BindingService.GameCenter:
					cmd = GameCenterLink;
					break;
				case BindingService.PlayGames:
					cmd = PlayGamesLink;
					break;
			}

			if (string.IsNullOrEmpty(cmd)) {
				return;
			}
			this.Send(cmd, data);
		}

		/// <summary>
		/// Uses the same selection as Link but with the restore names, such as "abc.rgc" for
		/// GameCenter.
		/// </summary>
		public void Restore(BindingService serivce, Dictionary<string, string> data) {
			string cmd = string.Empty;
			switch (serivce) {
				case BindingService.Facebook:
					cmd = FacebookRestore;
					break;
				case BindingService.GameCenter:
					cmd = GameCenterRestore;
					break;
				case BindingService.PlayGames:
					cmd = PlayGamesRestore;
					break;
			}

			if (string.IsNullOrEmpty(cmd)) {
				return;
			}
			this.Send(cmd, data);
		}

		/// <summary>
		/// Copies the caller's dictionary before enumerating it, so the request is built from the
		/// copy and the caller's instance is never iterated. Each pair becomes one request
		/// parameter, with its key as the parameter name.
		/// </summary>
		private void Send(string cmd, Dictionary<string, string> data) {
			data = new Dictionary<string, string>(data);
			var req = RequestBuilder.Build(cmd);
			foreach (var keyValue in data) {
				req.AddParam(keyValue.Key, keyValue.Value);
			}
			this.SendAndWait(req);
		}

		public void LinkConfirm(BindingService service) {
			this.SendAndWait(
				RequestBuilder.Build(LinkConfirmCmd)
					.AddParam("bs", (int) service)
			);
		}

		public void RestoreConfirm(BindingService service) {
			this.SendAndWait(
				RequestBuilder.Build(RestoreConfirmCmd)
					.AddParam("bs", (int) service)
			);
		}

		public void Unlink(BindingService service) {
			this.SendAndWait(
				RequestBuilder.Build(UnlinkMsg)
					.AddParam("bs", (int) service)
			);
		}
	}
}
