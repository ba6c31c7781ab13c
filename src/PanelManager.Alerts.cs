using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{
	/// <summary>What an alert dialog shows and does; AlertDialog reads it from its PanelData.</summary>
	public class AlertDialogData
	{
		public const string Key = "alertData";

		public string Caption { get; set; }
		public string Text { get; set; }
		public string WarningMessage { get; set; }
		public Action YesAction { get; set; }
		public string YesText { get; set; }
		public Action NoAction { get; set; }
		public string NoText { get; set; }
		public Action CloseAction { get; set; }
		public bool HideYesButton { get; set; }
		public bool ShowCloseXButton { get; set; }
		/// <summary>The map point the alert is about, if any.</summary>
		public Point Point { get; set; }
	}

	public static void OpenAlertDialog(AlertDialogData alert)
	{
		var data = new PanelData();
		data.Set(AlertDialogData.Key, alert);
		Open<AlertDialog>(data);
	}

	/// <summary>Action1 is the first (yes) button; without action2 the second button is not shown.</summary>
	public static void OpenAlertDialog(string caption, string text, Action action1, string text1, Action action2 = null, string text2 = null, bool showCloseXButton = false)
	{
		var alert = new AlertDialogData
		{
			Caption = caption,
			Text = text,
			ShowCloseXButton = showCloseXButton
		};
		if (action2 == null && text2 == null)
		{
			// A single button is the closing one.
			alert.HideYesButton = true;
			alert.NoAction = action1;
			alert.NoText = text1;
		}
		else
		{
			alert.YesAction = action1;
			alert.YesText = text1;
			alert.NoAction = action2;
			alert.NoText = text2;
		}
		OpenAlertDialog(alert);
	}

	public static void OpenAlertWithoutYesButton(string caption, string text, Action noAction, string noText, bool showCloseXButton = false)
	{
		OpenAlertDialog(new AlertDialogData
		{
			Caption = caption,
			Text = text,
			HideYesButton = true,
			NoAction = noAction,
			NoText = noText,
			ShowCloseXButton = showCloseXButton
		});
	}

	public static void OpenWarningDialog(string text)
	{
		OpenAlertWithoutYesButton(Language.Message.Attention, text, Back, Language.Common.Close);
	}

	public static void ShowImposibleAction()
	{
		OpenWarningDialog(Language.Message.ImpossibleAction);
	}

	/// <summary>Closes the alerts over the active panel, then steps back from it.</summary>
	public static void BackWithAlert()
	{
		CloseAlerts();
		Back();
	}

	public static void CloseAlerts()
	{
		if (Instance == null) return;
		var panels = Instance._panels;
		for (int i = panels.Count - 1; i >= 0; i--)
		{
			if (i < panels.Count && panels[i] is AlertDialog)
			{
				if (panels[i].Data != null) panels[i].Data.IsClose = true;
				Instance.RemovePanel(panels[i], i == panels.Count - 1);
			}
		}
	}
}
