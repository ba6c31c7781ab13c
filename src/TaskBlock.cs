using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#if NGUI
using reIU2D.NGUI;
#else
#endif

public class TaskBlock : DynamicControl
{
    public Property<string> TaskTypeTitleProperty { get { return _privateTaskTypeTitleProperty; } }
    public string TaskTypeTitle { get { return TaskTypeTitleProperty.GetValue(); } set { TaskTypeTitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTaskTypeTitleProperty = new Property<string>();
    
    public Property<string> TaskTypeValueProperty { get { return _privateTaskTypeValueProperty; } }
    public string TaskTypeValue { get { return TaskTypeValueProperty.GetValue(); } set { TaskTypeValueProperty.SetValue(value); } }
    private readonly Property<string> _privateTaskTypeValueProperty = new Property<string>();
    
    public Property<int> TimeViewTypeProperty { get { return _privateTimeViewTypeProperty; } }
    public int TimeViewType { get { return TimeViewTypeProperty.GetValue(); } set { TimeViewTypeProperty.SetValue(value); } }
    private readonly Property<int> _privateTimeViewTypeProperty = new Property<int>();
    
    public Property<string> TaskTimeTitleProperty { get { return _privateTaskTimeTitleProperty; } }
    public string TaskTimeTitle { get { return TaskTimeTitleProperty.GetValue(); } set { TaskTimeTitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTaskTimeTitleProperty = new Property<string>();
    
    public Property<string> TaskTimeValueProperty { get { return _privateTaskTimeValueProperty; } }
    public string TaskTimeValue { get { return TaskTimeValueProperty.GetValue(); } set { TaskTimeValueProperty.SetValue(value); } }
    private readonly Property<string> _privateTaskTimeValueProperty = new Property<string>();
    
    public Property<string> TaskTimeValueSmallProperty { get { return _privateTaskTimeValueSmallProperty; } }
    public string TaskTimeValueSmall { get { return TaskTimeValueSmallProperty.GetValue(); } set { TaskTimeValueSmallProperty.SetValue(value); } }
    private readonly Property<string> _privateTaskTimeValueSmallProperty = new Property<string>();
    
    public Property<string> SpeedUpBtnTextProperty { get { return _privateSpeedUpBtnTextProperty; } }
    public string SpeedUpBtnText { get { return SpeedUpBtnTextProperty.GetValue(); } set { SpeedUpBtnTextProperty.SetValue(value); } }
    private readonly Property<string> _privateSpeedUpBtnTextProperty = new Property<string>();
    
    public Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
    public float ScrollValue { get { return ScrollValueProperty.GetValue(); } set { ScrollValueProperty.SetValue(value); } }
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    
    public Property<string> ProgressValueProperty { get { return _privateProgressValueProperty; } }
    public string ProgressValue { get { return ProgressValueProperty.GetValue(); } set { ProgressValueProperty.SetValue(value); } }
    private readonly Property<string> _privateProgressValueProperty = new Property<string>();
    
    public Property<double> TimeSecondsProperty { get { return _privateTimeSecondsProperty; } }
    public double TimeSeconds
    {
        get
        {
            return TimeSecondsProperty.GetValue(); 
        }
        set
        { 
            ProgressValue = Helper.SecondsToString(value, " ");
            TimeSecondsProperty.SetValue(value);
        }
    }
    private readonly Property<double> _privateTimeSecondsProperty = new Property<double>();
    
    public Property<int> TaskStatusViewProperty { get { return _privateTaskStatusViewProperty; } }
    public int TaskStatusView { get { return TaskStatusViewProperty.GetValue(); } set { TaskStatusViewProperty.SetValue(value); } }
    private readonly Property<int> _privateTaskStatusViewProperty = new Property<int>();
    
    public Property<bool> IsExpandedProperty { get { return _privateIsExpandedProperty; } }
    public bool IsExpanded { get { return IsExpandedProperty.GetValue(); } set { IsExpandedProperty.SetValue(value); } }
    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();

    public Property<bool> IsEnabledProperty { get { return _privateIsEnabledProperty; } }
    public bool IsEnabled { get { return IsEnabledProperty.GetValue(); } set { IsEnabledProperty.SetValue(value); } }
    private readonly Property<bool> _privateIsEnabledProperty = new Property<bool>();
    
    public Property<int> TaskTypeViewProperty { get { return _privateTaskTypeViewProperty; } }
    public int TaskTypeView { get { return TaskTypeViewProperty.GetValue(); } set { TaskTypeViewProperty.SetValue(value); } }
    private readonly Property<int> _privateTaskTypeViewProperty = new Property<int>();
    
    public Property<bool> ActivateBtnIsEnabledProperty { get { return _privateActivateBtnIsEnabledProperty; } }
    public bool ActivateBtnIsEnabled { get { return ActivateBtnIsEnabledProperty.GetValue(); } set { ActivateBtnIsEnabledProperty.SetValue(value); } }
    private readonly Property<bool> _privateActivateBtnIsEnabledProperty = new Property<bool>();
    
    public Property<string> ActivateTaskBtnTextProperty { get { return _privateActivateTaskBtnTextProperty; } }
    public string ActivateTaskBtnText { get { return ActivateTaskBtnTextProperty.GetValue(); } set { ActivateTaskBtnTextProperty.SetValue(value); } }
    private readonly Property<string> _privateActivateTaskBtnTextProperty = new Property<string>();
    
    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    
    public Property<string> TakeAwardBtnTextProperty { get { return _privateTakeAwardBtnTextProperty; } }
    public string TakeAwardBtnText { get { return TakeAwardBtnTextProperty.GetValue(); } set { TakeAwardBtnTextProperty.SetValue(value); } }
    private readonly Property<string> _privateTakeAwardBtnTextProperty = new Property<string>();
    
    public Property<bool> UberEffectEnableProperty { get { return _privateUberEffectEnableProperty; } }
    public bool UberEffectEnable { get { return UberEffectEnableProperty.GetValue(); } set { UberEffectEnableProperty.SetValue(value); } }
    private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();
    
    protected readonly TaskData _task;
    private readonly Scroll _scroll;
    protected TaskAwardsBlock _awardsBlock;

    public TaskBlock(TaskData task, Scroll scroll) : base("Blocks/Task/TaskBlock")
    {
        _task = task;
        _scroll = scroll;
    }
    
    public virtual void ExpandClick()
    {
        IsExpanded = !IsExpanded;
        
        UpdateAwardsBlock();
        
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);

        if (!IsExpanded)
        {
            return;
        }

        Helper.Wait1Frame(() =>
        {
            var listBox = FindParent<ListBox>();

            if (listBox == null)
            {
                return;
            }
            
            listBox.ShowItem(IndexInParent + 1);
        });
    }
    
    public void PressStart()
    {
        UberEffectEnable = true;
    }
    
    public void PressEnd()
    {
        UberEffectEnable = false;
    }
    
    public void ActivateTaskBtnClick()
    {
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        CoreBase.Server.Task.Activate(_task.Id, _task.Class);
        
        SoundManager.Instance.PlaySoundByName("task_start", string.Empty);
    }

    public void TakeAwardBtnClick()
    {
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        CoreBase.Server.Task.TakeAward(_task.Id);
        
        SoundManager.Instance.PlaySoundByName("pick_up_award", string.Empty);
    }

    public void SpeedUpBtnClick()
    {
        if (_task == null || Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        PanelManager.ShowTaskSpeedup(_task.Id);
    }

    public TaskData Task { get { return _task; } }

    public void UpdateView()
    {
        TaskStatusView = (int)_task.Status;
        TaskTypeView = (int)_task.Type;
        
        Title = (string)Language.Tasks.Title[_task.TextId];

        TaskTypeTitle = Language.Tasks_Dialog.Type;
        TaskTypeValue = (string)Language.Tasks_Dialog.Task_Types[TaskTypeView];

        TimeViewType = _task.Status == TaskStatus.Doing ? 1 : 0;
        TaskTimeTitle = Language.Tasks_Dialog.Time;
        TaskTimeValue = _task.Status == TaskStatus.Done ? Language.Tasks_Dialog.TaskIsDone : string.Empty;
        TaskTimeValueSmall = _task.Status == TaskStatus.Done ? string.Empty :  Helper.SecondsToString(_task.TotalTime, " ");

        switch (_task.Status)
        {
            case TaskStatus.Waiting:

                var allTasks = CoreBase.Game.User.Tasks;
                var activateBtnIsEnabled = true;
                
                foreach (var allTask in allTasks)
                {
                    if (allTask.Value.Status != TaskStatus.Doing || allTask.Value.Class != _task.Class)
                    {
                        continue;
                    }

                    activateBtnIsEnabled = false;
                    break;
                }

                ActivateBtnIsEnabled = activateBtnIsEnabled;
                ActivateTaskBtnText = Language.Common.Begin;

                break;
            case TaskStatus.Doing:
                ActivateTaskBtnText = Language.Common.Begin;

                SpeedUpBtnText = Language.Common.SpeedUp;
                ScrollValue = (_task.TotalTime - _task.RemainingTime)/_task.TotalTime;

                ProgressValue = Helper.SecondsToString(_task.RemainingTime, " ");
                break;
            case TaskStatus.Done:
                TakeAwardBtnText = Language.Common.Take;
                break;
        }
    }
    
    public override void Clean()
    {
        CoreBase.Server.Task.Changed -= TaskChangedHandler;
        base.Clean();
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        
        IsExpanded = false;
        UberEffectEnable = false;
        
        UpdateView();
        
        CoreBase.Server.Task.Changed += TaskChangedHandler;
    }

    protected virtual void AddTaskAwardsBlock(ListBox list)
    {
        _awardsBlock = list.AddChild<TaskAwardsBlock>(IoCSetup.Resolve<TaskAwardsBlock>(_task.Id, _task.Presents.List), NextSibling);
    }

    protected void UpdateAwardsBlock()
    {
        if (_awardsBlock != null && _awardsBlock.Parent == null && Parent != null)
        {
            _awardsBlock = null;
        }

        if (IsExpanded)
        {
            if (_awardsBlock == null)
            {
                var listBox = FindParent<ListBox>();
                if (listBox != null)
                {
                    AddTaskAwardsBlock(listBox);
                }
            }
            else
            {
                _awardsBlock.Visible = true;
            }
        }
        else
        {
            if (_awardsBlock != null)
            {
                _awardsBlock.Visible = false;
            }
        }
        
        _scroll.Update();
        Update();
    }
    
    private void TaskChangedHandler(UpdateTypes type, TaskEventData data)
    {
        UpdateView();
        
        for (int i = 0; i < data.Tasks.Count; i++)
        {
            if (data.Tasks[i].Id != _task.Id)
            {
                continue;
            }

            break;
        }
    }
    
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        if (_task.Status != TaskStatus.Doing)
        {
            return;
        }
        
        IsEnabled = _task.RemainingTime > 3;
        ScrollValue = (_task.TotalTime - _task.RemainingTime) / _task.TotalTime;

        TimeSeconds = _task.RemainingTime;
    }
}
