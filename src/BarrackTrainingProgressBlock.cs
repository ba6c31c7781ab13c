/*
 * Shows training progress for the first entry in the city's unit queue: a title with the unit
 * count, remaining time, a completed fraction, and cancel and speed-up buttons. Both refresh
 * paths, time ticks and unit updates, first pass through Visibility(), which hides the block when
 * there is no data or the queue is empty. The queue entry cached by UnitsUpdated is what the
 * cancel, boost and time logic read.
 */
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API;

public class BarrackTrainingProgressBlock : ProgressBlock
{
	/// <summary>
	/// Head of the city's units queue, set in UnitsUpdated and used later by the cancel, boost and
	/// time updates.
	/// </summary>
	protected Data.UnitData _queueData;
	private readonly Property<bool> _privateIsEnabledProperty = new Property<bool>();

	public BarrackTrainingProgressBlock() : base("BuildingsPanel/Barrack/Train/BarrackUnitTrainProgressBlock")
	{
	}

	public Property<bool> IsEnabledProperty
	{
		get
		{
			return _privateIsEnabledProperty;
		}
	}
	
	public bool IsEnabled
	{
		get
		{
			return IsEnabledProperty.GetValue();
		}
		set
		{
			IsEnabledProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UnitsUpdated();
	}

	public override void CancelClick()
	{
		base.CancelClick();

		string yesButtonName = Language.Common.Yes;
		PanelManager.OpenAlertDialog(
			Language.SpeedUpProcess_Dialog.ProgressOfPerformance,
			Language.Message.YouSureYouWantToCancelTrainingOfWarriors, 
			delegate
			{
				PanelManager.Back();
				// Removes the server queue entry by the key of the cached head entry, after
				// closing the dialog.
				CoreBase.Server.Unit.DeleteQueue(Data.CityId, _queueData.QueueKey);
			},
			yesButtonName, 
			delegate 
			{
				SoundManager.Instance.PlaySoundByName("window_close");
				PanelManager.Back();
			},
			Language.Common.Noo
		);
	}

	public override void BoostClick()
	{
		base.BoostClick();
		PanelManager.ShowUnitTrainingSpeedup(Data.CityId, _queueData.QueueKey);
	}

	protected override void UpdateProgressTime()
	{
		base.UpdateProgressTime();
		if (!Visibility())
			return;

		if (_queueData == null)
			return;

		// Speed-up stays enabled only while more than 3 seconds remain.
		IsEnabled = _queueData.RemainingTime > 3f;
		TimeLeft = Helper.SecondsToString((float)_queueData.RemainingTime, " ");
		// Fraction done: TotalTime 100 and RemainingTime 25 give (100 - 25) / 100 = 0.75.
		ScrollValue = ((float)_queueData.TotalTime - (float)_queueData.RemainingTime) / (float)_queueData.TotalTime;
	}

	protected override void UnitsUpdated()
	{
		base.UnitsUpdated();
		if (!Visibility())
			return;

		var city = CoreBase.Game.User.GetCity(Data.CityId);

		// First() runs only after Visibility() confirmed the queue is non-empty.
		_queueData = city.UnitsQueue.First().Value;

		Title = string.Format("[909bb0]" + Language.Barracks_Dialog.Training + "[-]", "[C6C2C2]" + Helper.FormatNumberWithSeparator(_queueData.Count) + "[-]");
		Description = Language.Barracks_Dialog.Training;
		CancelButtonText = Language.Common.Cancel;
		BoostButtonText = Language.Common.SpeedUp;        
	}

	private bool Visibility()
	{
		if (Data == null)
		{
			Visible = false;
			return false;
		}

		var city = CoreBase.Game.User.GetCity(Data.CityId); 

		if (city.UnitsQueue.Count != 0)
		{
			Visible = city.UnitsQueue.Count != 0;
			return Visible;
		}

		// Once the queue is empty, a parent building panel is switched to tab 1 before this block
		// hides.
		if (ParentPanel is BuildingPanel)
		{
			var panel = ParentPanel as BuildingPanel;
			panel.SetTab(1);
		}

		Visible = city.UnitsQueue.Count != 0;
		return Visible;
	}
}
