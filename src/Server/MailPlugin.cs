using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;
using SimpleJson;

namespace Server
{
	/// <summary>
	/// Mail lists, private dialogs and unread counters. The requests are answered with the events
	/// below: mail of a list arrives as MailAdd, a dialog's messages as DialogLoad.
	/// </summary>
	public class MailPlugin : BasePlugin
	{
		public const string MAIL_ADD = "mal.add";
		public const string MAIL_OPEN = "mal.opn";
		public const string DIALOGS_ADD = "dlg.add";
		public const string DIALOG_UPDATE = "dlg.upd";
		public const string DIALOG_LOAD = "dlg.lod";
		public const string COUNTER_UPDATE = "mlc.upd";

		public const string REQUEST_DIALOGS = "act.mll";
		public const string LOAD_DIALOG = "act.mld";
		public const string LOAD_USER_DIALOG = "act.mlu";
		public const string SEND_MESSAGE = "act.mls";
		public const string MARK_READ = "act.mlr";
		public const string REMOVE_KEYS = "act.mlx";

		public MailPlugin(ServerController server)
		{
			server.AddServerEventListener(MAIL_ADD, MailAddHandler);
			server.AddServerEventListener(MAIL_OPEN, MailOpenHandler);
			server.AddServerEventListener(DIALOGS_ADD, DialogsAddHandler);
			server.AddServerEventListener(DIALOG_UPDATE, DialogUpdateHandler);
			server.AddServerEventListener(DIALOG_LOAD, DialogLoadHandler);
			server.AddServerEventListener(COUNTER_UPDATE, CounterUpdateHandler);
		}

		public event ParameterHandler<MailReportEventData> MailAdd;

		/// <summary>
		/// A mail sent in full, as when a report is opened.
		/// </summary>
		public event ParameterHandler<MailReportEventData> MailOpen;

		public event ParameterHandler<MailDialogEventData> DialogsAdd;

		public event ParameterHandler<MailDialogEventData> DialogUpdate;

		public event ParameterHandler<MailDialogLoadData> DialogLoad;

		public event ParameterHandler<MailCounterEventData> CounterChanged;

		/// <summary>
		/// Asks for count mail of the group from index start, counted from the oldest. The two
		/// last values are given by no caller and are not sent.
		/// </summary>
		public void RequestDialogs(MailGroup group, int start, int count, string unused1 = null, string unused2 = null)
		{
			SendAndWait(RequestBuilder.Build(REQUEST_DIALOGS)
				.AddParam("grp", (int)group)
				.AddParam("s", start)
				.AddParam("c", count));
		}

		public void LoadDialog(MailGroup group, string dialogKey, int start, int count)
		{
			SendAndWait(RequestBuilder.Build(LOAD_DIALOG)
				.AddParam("grp", (int)group)
				.AddParam("dkk", dialogKey)
				.AddParam("s", start)
				.AddParam("c", count));
		}

		/// <summary>
		/// Loads the last count messages of the dialog with this user.
		/// </summary>
		public void LoadUserDialog(int userId, int count)
		{
			SendAndWait(RequestBuilder.Build(LOAD_USER_DIALOG)
				.AddParam("uid", userId)
				.AddParam("c", count));
		}

		public void SendMessage(int userId, string title, string message)
		{
			SendAndWait(RequestBuilder.Build(SEND_MESSAGE)
				.AddParam("uid", userId)
				.AddParam("ttl", title)
				.AddParam("msg", message));
		}

		/// <summary>
		/// The two last values are given by no caller and are not sent.
		/// </summary>
		public void MarkRead(MailGroup group, string key, string unused1 = null, string unused2 = null)
		{
			MarkRead(group, new List<string> { key });
		}

		public void MarkRead(MailGroup group, List<string> keys)
		{
			SendAndWait(RequestBuilder.Build(MARK_READ)
				.AddParam("grp", (int)group)
				.AddParam("kks", GetKeysArray(keys)));
		}

		public void RemoveKeys(MailGroup group, List<string> keys)
		{
			SendAndWait(RequestBuilder.Build(REMOVE_KEYS)
				.AddParam("grp", (int)group)
				.AddParam("kks", GetKeysArray(keys)));
		}

		private void MailAddHandler(SocketEventData data)
		{
			if (MailAdd != null)
			{
				MailAdd(new MailReportEventData(data));
			}
		}

		private void MailOpenHandler(SocketEventData data)
		{
			if (MailOpen != null)
			{
				MailOpen(new MailReportEventData(data));
			}
		}

		private void DialogsAddHandler(SocketEventData data)
		{
			if (DialogsAdd != null)
			{
				DialogsAdd(new MailDialogEventData(data));
			}
		}

		private void DialogUpdateHandler(SocketEventData data)
		{
			if (DialogUpdate != null)
			{
				DialogUpdate(new MailDialogEventData(data));
			}
		}

		private void DialogLoadHandler(SocketEventData data)
		{
			if (DialogLoad != null)
			{
				DialogLoad(new MailDialogLoadData(data));
			}
		}

		private void CounterUpdateHandler(SocketEventData data)
		{
			if (CounterChanged != null)
			{
				CounterChanged(new MailCounterEventData(data));
			}
		}
	}
}
