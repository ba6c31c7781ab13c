/*
 * Routes popup server events: one type code opens a panel directly, and every other type is
 * resolved through IoCSetup and passed to Popup subscribers. Unlike most plugins here, it has no
 * base class and sends no requests.
 */
namespace Server {
	public class PopupPlugin {
		public const string POPUP_ADD = "pop.add";

		public event ParameterHandler<PopupEventData> Popup;

		public PopupPlugin(ServerController server) {
			server.AddServerEventListener(POPUP_ADD, PopupAddHandler);
		}


		#region Handlers

		public void PopupAddHandler(SocketEventData data) {
			if (data.GetInt("t") == 77) { //special dialog warning about the reinforcement limit
				PanelData pData = new PanelData();
				pData.Set("count", data.Data["ou"].AsInt);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldMaxReinforcementWarningDialog>(), pData);
			}else{
				if (Popup != null) {
					Popup(IoCSetup.Resolve<PopupEventData>(data));
				}
			}
		}
		#endregion
	}
}
