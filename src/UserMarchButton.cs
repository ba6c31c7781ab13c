/*
 * Counts the current city's outgoing marches and shows a button with that count, only in the World
 * view and only when the count is above zero. Init subscribes to march queue changes, view
 * switches and game stop. The first two recompute through UpdateData; game stop cancels tweening
 * and hides the button. Click opens the command-center building panel. Subclasses can override
 * Click, UpdateData, CanAddMarch and the show and hide positions.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class UserMarchButton : OutdoorMapControl
{
	private readonly Property<int> _privateCountProperty = new Property<int>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	public Property<int> CountProperty => this._privateCountProperty;

	public int Count
	{
		get
		{
			return this.CountProperty.GetValue();
		}
		set
		{
			this.CountProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty => this._privateClickEffectEnableProperty;

	public bool ClickEffectEnable
	{
		get
		{
			return this.ClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickEffectEnableProperty.SetValue(value);
		}
	}

	public virtual void Click()
	{
		BuildingData buildingByType = DataHelper.GetBuildingByType(BuildingType.CommandCenter);
		if (buildingByType != null)
		{
			PanelManager.OpenBuildingPanel(buildingByType, 2);
		}
	}

	public void ClickStart()
	{
		ClickEffectEnable = true;
	}

	public void ClickEnd()
	{
		ClickEffectEnable = false;
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.MarchManager.QueueChanged += QueueChangeHandler;
		ViewSwitcher.Instance.Changed += RequestChangedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// With no user, nothing changes. Outside the World view the button is hidden whatever the
	/// marches are. After each visibility change, UpdateRightBottomButtons is called so the shared
	/// bottom-right buttons reflect it.
	/// </summary>
	protected virtual void UpdateData()
	{
		if (CoreBase.Game.User == null)
		{
			return;
		}
		if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.World)
		{
			Visible = false;
			Ngui.gui.Common.UpdateRightBottomButtons();
			return;
		}
		int num = 0;
		CityData currentCity = CoreBase.Game.User.CurrentCity;
		foreach (KeyValuePair<string, MarchData> item in currentCity.March)
		{
			num += (CanAddMarch(item.Value) ? 1 : 0);
		}
		Count = num;
		Visible = (num > 0);
		Ngui.gui.Common.UpdateRightBottomButtons();
	}

	/// <summary>
	/// A march counts only if DataHelper allows its value to be shown and it is leaving the player
	/// or returning from an assignment. Example: one FromPlayer and one ToPlayer march, both
	/// showable, give Count 1 here.
	/// </summary>
	protected virtual bool CanAddMarch(MarchBaseData data)
	{
		if (!DataHelper.CanShowMarchValue(data))
		{
			return false;
		}
		return data.Direction == MarchDirection.FromPlayer || data.Direction == MarchDirection.ReturnFromAssignment;
	}

	/// <summary>
	/// Show and hide positions share x -120 and differ only in y, which drops to -170 when hidden.
	/// </summary>
	protected override Vector3 GetHidePosition()
	{
		return new Vector3(-120f, -170f, 0f);
	}

	protected override Vector3 GetShowPosition()
	{
		return new Vector3(-120f, 0f, 0f);
	}

	private void QueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
	{
		UpdateData();
	}

	private void RequestChangedHandler()
	{
		UpdateData();
	}

	private void GameStoppedHandler()
	{
		CleanTween();
		Visible = false;
	}
}
