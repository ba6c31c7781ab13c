using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#if NGUI
using reIU2D.NGUI;
#else
#endif

public class TaskRefreshComponent : DynamicControl
{
#region Properties
    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    
    public Property<string> TimeValueProperty { get { return _privateTimeValueProperty; } }
    public string TimeValue { get { return TimeValueProperty.GetValue(); } set { TimeValueProperty.SetValue(value); } }
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();
#endregion
    
#region Unity methods

    public TaskRefreshComponent() : base("Blocks/Task/TaskRefreshComponent")
    {
    }
    
    public override void Clean()
    {
        base.Clean();
        
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
    }
#endregion
    
#region Override methods
    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Tasks_Dialog.TimeLeftTillUpdateTaskList;
        TimeValue = Helper.SecondsToString(CoreBase.Game.TaskManager.tasksTime, " ");

        CoreBase.Game.TaskManager.TasksTimeChanged += TasksTimeChanged;
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;
    }
#endregion
    
#region Private methods
    private void TasksTimeChanged(float taskTime)
    {
        TimeValue = Helper.SecondsToString(taskTime, " ");
    }
    
    private void FrameUpdateHandler()
    {
        TimeValue = Helper.SecondsToString(CoreBase.Game.TaskManager.tasksTime, " ");
    }
#endregion
}
