/*
 * Drives a speedup progress bar for a queued timer and previews the effect of a chosen speedup.
 * The override of UpdateProgressTime reads the protected _queueData and _checkFreeSpeedup fields
 * and subtracts AdditionalSpeedupTime for display only. ScrollValue shows the timer's current
 * progress, SecondScrollValue shows the progress after the speedup, and TimeLeft shows either the
 * time still left or a finish message. The free-boost state also switches the layout of the time
 * label and the bar.
 */
using EZData;
using UnityEngine;

public class SpeedupBlock : ProgressBlock
{
	protected bool _checkFreeSpeedup;
	protected Data.TimerData _queueData;

	/// <summary>
	/// The number of seconds a pending speedup would remove. It is subtracted only for display and
	/// never changes the timer.
	/// </summary>
	public float AdditionalSpeedupTime;
	public float RemainingTime;

	public SpeedupBlock() : base("Blocks/Speedup")
	{
	}
	
	private readonly Property<Vector3> _privateTimePositionProperty = new Property<Vector3>();
    private readonly Property<Vector3> _privateProgressPositionProperty = new Property<Vector3>();
    private readonly Property<int> _privateProgressWidthProperty = new Property<int>();
    private readonly Property<float> _privateSecondScrollValueProperty = new Property<float>();
    private readonly Property<bool> _privateIsFullSpeedupProperty = new Property<bool>();
	
    public Property<Vector3> TimePositionProperty  {  get { return _privateTimePositionProperty; } }

    public Vector3 TimePosition
    {
    	get { return TimePositionProperty.GetValue(); }
    	set { TimePositionProperty.SetValue(value); }
    }
    
    public Property<Vector3> ProgressPositionProperty  {  get { return _privateProgressPositionProperty; } }

    public Vector3 ProgressPosition
    {
    	get { return ProgressPositionProperty.GetValue(); }
    	set { ProgressPositionProperty.SetValue(value); }
    }
    
    public Property<int> ProgressWidthProperty  {  get { return _privateProgressWidthProperty; } }

    public int ProgressWidth
    {
    	get { return ProgressWidthProperty.GetValue(); }
    	set { ProgressWidthProperty.SetValue(value); }
    }
    
    public Property<float> SecondScrollValueProperty  {  get { return _privateSecondScrollValueProperty; } }

    public float SecondScrollValue
    {
    	get { return SecondScrollValueProperty.GetValue(); }
    	set { SecondScrollValueProperty.SetValue(value); }
    }
    
    public Property<bool> IsFullSpeedupProperty  {  get { return _privateIsFullSpeedupProperty; } }

    public bool IsFullSpeedup
    {
    	get { return IsFullSpeedupProperty.GetValue(); }
    	set { IsFullSpeedupProperty.SetValue(value); }
    }
	
	protected override void UpdateProgressTime()
	{
		// Nothing is updated without a timer or while the panel is being cleaned.
		if (_queueData == null || IsPanelCleaning) return;
		
		// The free boost is offered only when this block checks for it and less time remains than
		// the free speedup allowance.
		FreeBoostEnabled = _checkFreeSpeedup && _queueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
		
		RemainingTime = _queueData.RemainingTime;

		// Clamped at 0 so that a speedup larger than the remaining time reads as complete.
		// Example: 40 s left with 30 s of speedup leaves 10 s, while 50 s of speedup leaves 0.
		var remainingSeconds = Mathf.Max(0, _queueData.RemainingTime - AdditionalSpeedupTime);
		
		// A full speedup needs an actual speedup: with none, a timer at zero still shows its time
		// string.
		if (remainingSeconds == 0 && AdditionalSpeedupTime > 0)
		{
			IsFullSpeedup = true;
			TimeLeft = Language.SpeedUpProcess_Dialog.BoostFinishProcess;
		}
		else
		{
			IsFullSpeedup = false;
			TimeLeft = Helper.SecondsToString(remainingSeconds);
		}
		
		ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
		
		// Uses the previewed remaining time. Example: a total of 100 with 10 s left after the
		// speedup gives 0.9.
		SecondScrollValue = (_queueData.TotalTime - remainingSeconds) / _queueData.TotalTime;
		
		var pos = TimePosition;
		// While the free boost is shown, the time label and the bar move further left and the bar
		// narrows.
		pos.x = FreeBoostEnabled ? -196 : -86;
		TimePosition = pos;
		
		ProgressWidth = FreeBoostEnabled ? 510 : 730;
		
		pos = ProgressPosition;
		pos.x = FreeBoostEnabled ? -110 : 0;
		ProgressPosition = pos;
	}
}
