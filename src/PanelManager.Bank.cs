using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{

	/// <summary>
	/// Opens the swiped bank: it is the one the user model and the server speak to (the view mode
	/// of User, UserManager and UserPlugin); requiredMoney below zero closes it on any purchase.
	/// </summary>
	public static void OpenBank(int requiredMoney = -1, bool withoutRegular = false)
	{
		var data = new PanelData();
		data.Set("requiredMoney", requiredMoney);
		data.Set("withoutRegular", withoutRegular);
		Open<BankPanelSwiped.BankPanel>(data);
	}

	/// <summary>The bank from its button: no trigger offer pops up with it.</summary>
	public static void OpenBankWithoutTrigger(int requiredMoney = 0, bool withoutRegular = false)
	{
		OpenBank(requiredMoney, withoutRegular);
	}
}
