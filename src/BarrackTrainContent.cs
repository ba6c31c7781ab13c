using System.Collections.Generic;

/// <summary>
/// The barracks' training tab: the unit in training and its progress. Its tab button shows the
/// progress while the city's training queue is not empty. Subclasses draw the border and the
/// separator.
/// </summary>
public class BarrackTrainContent : DynamicControl, ITabProgressContent
{
	protected DynamicControl _unitIconBlock;

	public BarrackTrainContent()
		: base("EmptyControl")
	{
	}

	public event EmptyHandler ProgressStarted;

	public event EmptyHandler ProgressFinished;

	public bool IsProgressActive
	{
		get { return CoreBase.Game.User.CurrentCity.UnitsQueue.Count > 0; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopBorder();
		_unitIconBlock = AddChild(IoCSetup.Resolve<BarrackTrainingUnitIconBlock>());
		AddSeparator();
		AddChild(new BarrackTrainingProgressBlock());
		CoreBase.Game.UnitsManager.QueueChanged += QueueChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.UnitsManager.QueueChanged -= QueueChangedHandler;
		base.Clean();
		_unitIconBlock = null;
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddSeparator()
	{
	}

	private void QueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		if (type == UpdateTypes.Add && ProgressStarted != null)
		{
			ProgressStarted();
		}
		else if (type == UpdateTypes.Remove && !IsProgressActive && ProgressFinished != null)
		{
			ProgressFinished();
		}
		Update();
	}
}
