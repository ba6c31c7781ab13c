/*
 * Adapts the march button to count marches heading to the player plus the city's reinforcement
 * marches, and keeps the rule that the button shows only in the World view. Its Click opens the
 * command-center building panel with 3 instead of the base's 2. Its Init also listens for
 * reinforcement changes. It uses its own show and hide offsets.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class UserCampButton : UserMarchButton
{
	public override void Click()
	{
		BuildingData buildingByType = DataHelper.GetBuildingByType(BuildingType.CommandCenter);
		if (buildingByType != null)
		{
			PanelManager.OpenBuildingPanel(buildingByType, 3);
		}
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
	}

	/// <summary>
	/// Replaces the base count instead of extending it. Example: two marches passing CanAddMarch
	/// plus three reinforcement marches give Count 5 and a visible button. With no user, nothing
	/// changes.
	/// </summary>
	protected override void UpdateData()
	{
		if (CoreBase.Game.User != null)
		{
			if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.World)
			{
				Visible = false;
				Ngui.gui.Common.UpdateRightBottomButtons();
				return;
			}
			CityData currentCity = CoreBase.Game.User.CurrentCity;
			int num = 0;
			foreach (KeyValuePair<string, MarchData> item in currentCity.March)
			{
				num += (CanAddMarch(item.Value) ? 1 : 0);
			}
			num += currentCity.ReinforceMarch.Count;
			Count = num;
			Visible = (num > 0);
			Ngui.gui.Common.UpdateRightBottomButtons();
		}
	}

	/// <summary>
	/// Keeps the base visibility filter but accepts only marches heading to the player.
	/// </summary>
	protected override bool CanAddMarch(MarchBaseData data)
	{
		if (!DataHelper.CanShowMarchValue(data))
		{
			return false;
		}
		return data.Direction == MarchDirection.ToPlayer;
	}

	protected override Vector3 GetHidePosition()
	{
		return new Vector3(0f, -170f, 0f);
	}

	protected override Vector3 GetShowPosition()
	{
		return new Vector3(0f, 0f, 0f);
	}

	private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		UpdateData();
	}
}
