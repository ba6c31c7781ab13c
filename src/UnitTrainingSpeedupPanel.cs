/*
 * Speedup panel for a unit training queue in a city. The remaining time comes from the entry found
 * by Data.CityId and Data.QueueKey; a missing entry gives 0, which closes the panel. Item use goes
 * to CoreBase.Server.Unit.Speedup, and a unit speedup success re-marks the suitable row.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitTrainingSpeedupPanel : SpeedupPanel
{
	public event EmptyHandler Created;

	public UnitTrainingSpeedupPanel()
	{
	}

	protected override float RemainingTime
	{
		get
		{
            global::Data.UnitData unitData = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
			
			return unitData != null ? unitData.RemainingTime : 0;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Server.Unit.SuccessSpeedUp += UnitsSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Unit.SuccessSpeedUp -= UnitsSuccessSpeedUp;

		// Created is raised at the end of Clean, after the server event is unsubscribed, not when
		// the panel is built.
		if (Created != null)
			Created();
	}

	private void UnitsSuccessSpeedUp(UpdateTypes type, global::Data.UnitEventData data)
	{
		UpdateScroll();
	}

	protected override SpeedupBlock AddSpeedupBlock()
	{
		var block = new UnitTrainingSpeedupBlock();
		_background.AddChild(block);

		return block;
	}

	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
		CoreBase.Server.Unit.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
		data.Result = true;
	}
}
