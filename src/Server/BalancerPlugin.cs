/*
 * Logs in to the balancer server. Authenticate checks that Params, the game Dictionary and the
 * Socket exist, then builds one JSON login message and sends it with SendBalanser. The reply,
 * under the same event code, is wrapped in BalancerLoginData and raised as LoginSuccess. A true
 * result from Authenticate only means the message was sent, not that login succeeded.
 */
using System;
using Data;
using SimpleJson;
using UnityEngine;
using HSServer;
using System.Collections.Generic;

namespace Server
{
	public class BalancerPlugin
	{
		public delegate void LoginSuccessHandler(BalancerLoginData data);
		public event LoginSuccessHandler LoginSuccess;

		public const String BalancerLoginSuccess = "scl.atn";

		public BalancerPlugin(ServerController server)
		{
		    server.AddServerEventListener(BalancerLoginSuccess, BalancerLoginSuccessHandler);
		}
		
		private void BalancerLoginSuccessHandler(SocketEventData data)
		{
			 if (LoginSuccess != null) 
				LoginSuccess(new BalancerLoginData(data));
		}
		
		public bool Authenticate()
		{
			CoreBase.Log("Authenticating on login server");
			// Each failed precondition logs an error and reports it to analytics as a "register"
			// or "connect" event (chosen by FirstRun) when analytics exist. It then returns false
			// before anything is sent.
			if (CoreBase.Params == null)
			{
				String error = "Authenticate: Params is null";
				CoreBase.LogError(error);
				if (CoreBase.GoogleAnalytics != null)
				{
					CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "075_login_failed", error);
				}
				return false;
			}

			if (CoreBase.Game.Dictionary == null)
			{
				String error = "Authenticate: Dictionary is null";
				CoreBase.LogError(error);
				if (CoreBase.GoogleAnalytics != null)
				{
					CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "075_login_failed", error);
				}
				return false;
			}

			if (CoreBase.Socket == null)
			{
				String error = "Authenticate: Socket is null";
				CoreBase.LogError(error);
				if (CoreBase.GoogleAnalytics != null)
				{
					CoreBase.GoogleAnalytics.LogEvent(CoreBase.FirstRun ? "register" : "connect", "075_login_failed", error);
				}
				return false;
			}

			if (CoreBase.Params.IsDebug)
				Ngui.gui.LoadScreenPanel.DebugText = "5. Authenticating on login server";
			
			JSONClass j = new JSONClass();
			// "e" carries the same code the constructor listens on, so the server's answer is
			// routed to BalancerLoginSuccessHandler.
			j["e"] = BalancerLoginSuccess;
			j["v"] = 1;
			j["nid"] = "AN";

			j["d"] = CoreBase.Game.Dictionary.Version;
			string serverToken = string.Empty;
			
			
			// Outside the editor, or with DebugFacebook set, the login id comes from Params. In
			// the editor, a non-empty "EditorUserId" player pref overrides it. Both branches build
			// the token the same way, e.g. id 42 hashes "1_42_1".
			if(!Application.isEditor || CoreBase.Params.DebugFacebook)
			{
				j["lid"] = CoreBase.Params.LoginId;
				serverToken = Helper.MD5("1_" + CoreBase.Params.LoginId + "_1");			
			}
			else
			{
				String EditorID = PlayerPrefs.GetString ("EditorUserId", string.Empty);
				String UserID = !String.IsNullOrEmpty(EditorID) ? EditorID : CoreBase.Params.LoginId;
				j["lid"] =  UserID;
				serverToken = Helper.MD5("1_" + UserID + "_1");			
			}
			
			j["tn"] = serverToken;
			j["sx"] = 1;
			
			j["u"] = BackofficeTracker.instance != null ? BackofficeTracker.instance.AdvertisingId : string.Empty;
			
			j["inr"] = string.Empty;
			j["loc"] = DataHelper.GetLanguage();
			
			j["dli"] = SystemInfo.deviceUniqueIdentifier;
			j["pv"] = SystemInfo.operatingSystem;
			j["dn"] = SystemInfo.deviceModel;
			j["dai"] = BackofficeTracker.instance != null ? BackofficeTracker.instance.AdvertisingId : string.Empty;
			
			j["dc"] = LanguageInitializer.systemLanguage();
			
			String clientName = string.Empty;
			clientName = "com.braredex.throne";
			
			j["cn"] = clientName;
			j["cv"] = CoreBase.Params.VersionValue;
			
			
			String accType = "com.google";
			j["gpa"] = BackofficeTracker.GetAndroidAccounts(accType);
				
			// The single object is wrapped in square brackets, so it is sent as a one-element JSON
			// array.
			CoreBase.Socket.SendBalanser(TYPES.JSON, "[" + j.ToString() + "]");
			return true;
		}
	}
}
