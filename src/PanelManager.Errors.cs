/*
 * Opens the connection error, maintenance and update dialogs. ShowError stores each of its
 * arguments under its own key and marks the dialog Topmost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{
	public static void ShowError(string caption, string text, string code = null, string buttonText = null, Action buttonAction = null, string message = "")
	{
		var data = new PanelData();
		data.Set("caption", caption);
		data.Set("text", text);
		data.Set("errorCode", code);
		data.Set("additionalMessage", message);
		data.Set("buttonText", buttonText);
		data.Set("buttonAction", buttonAction);
		data.Topmost = true;
		Open<ConnectionErrorDialog>(data);
	}

	public static void ShowMaintenance()
	{
		Open<MaintenanceDialog>();
	}

	public static void ShowUpdate(string url, bool isRequired)
	{
		var data = new PanelData();
		data.Set("url", url);
		data.Set("isRequired", isRequired);
		Open<UpdateDialog>(data);
	}
}
