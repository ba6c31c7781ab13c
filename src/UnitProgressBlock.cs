/*
 * Tracks the city's queue entry for the panel's unit. UnitsUpdated finds the entry, hides the
 * block when there is none and sets the labels. UpdateProgressTime turns the entry's times into
 * text and a bar value, and the cancel and speed-up clicks act on its QueueKey. Every path checks
 * _queueData first, so with no queued unit nothing happens.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The training of the unit the panel shows (Data "unitId"), while that unit is in the city's
/// queue: time left, progress, cancel and speed-up.
/// </summary>
public class UnitProgressBlock : ProgressBlock
{
	private global::Data.UnitData _queueData;
	private readonly EZData.Property<bool> _privateIsEnabledProperty = new EZData.Property<bool>();

	public UnitProgressBlock(string prefabName = "Blocks/Progress")
		: base(prefabName)
	{
	}

	public EZData.Property<bool> IsEnabledProperty { get { return _privateIsEnabledProperty; } }
	public bool IsEnabled
	{
		get { return IsEnabledProperty.GetValue(); }
		set { IsEnabledProperty.SetValue(value); }
	}

	public override void CancelClick()
	{
		base.CancelClick();
		if (_queueData == null)
		{
			return;
		}
		PanelManager.OpenAlertDialog(Language.SpeedUpProcess_Dialog.ProgressOfPerformance, Language.Message.YouSureYouWantToCancelTrainingOfWarriors,
			() =>
			{
				PanelManager.Back();
				CoreBase.Server.Unit.DeleteQueue(Data.CityId, _queueData.QueueKey);
			}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
	}

	public override void BoostClick()
	{
		base.BoostClick();
		if (_queueData != null)
		{
			PanelManager.ShowUnitTrainingSpeedup(Data.CityId, _queueData.QueueKey);
		}
	}

	protected override void UpdateProgressTime()
	{
		base.UpdateProgressTime();
		if (_queueData == null)
		{
			return;
		}
		// IsEnabled becomes false once 3 seconds or fewer remain.
		IsEnabled = _queueData.RemainingTime > 3f;
		TimeLeft = Helper.SecondsToString((float)_queueData.RemainingTime, " ");
		// Progress is the share of time already elapsed: 100 s total with 25 s left gives 0.75.
		ScrollValue = ((float)_queueData.TotalTime - (float)_queueData.RemainingTime) / (float)_queueData.TotalTime;
	}

	protected override void UnitsUpdated()
	{
		base.UnitsUpdated();
		if (Data == null)
		{
			return;
		}
		var unitId = Data.Get<UnitId>("unitId");
		// UnitId.NONE skips the lookup and counts as having no queue.
		_queueData = unitId == UnitId.NONE ? null : DataHelper.GetUnitQueueData(Data.CityId, unitId);
		Visible = _queueData != null;
		if (_queueData == null)
		{
			return;
		}
		Description = Language.Barracks_Dialog.Training;
		CancelButtonText = Language.Common.Cancel;
		BoostButtonText = Language.Common.SpeedUp;
	}
}
