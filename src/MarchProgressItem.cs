/*
 * Shows progress for a troop march and exposes bindable properties for reverse direction, button
 * label and extra highlight. UpdateData recomputes them, together with the timer and action text,
 * on construction, on every Update and on every assault add, update or delete event. Marches
 * linked to an assault subscribe to those assault manager events, and Clean removes the handlers,
 * so it has to run when the item is dropped. Onslaught and join-event marches open assault info
 * instead of a speedup panel.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

public class MarchProgressItem : ProgressItem
{
    private readonly EZData.Property<bool> _additionalBrightVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> AdditionalBrightVisibleProperty { get { return _additionalBrightVisibleProperty; } }
    public bool AdditionalBrightVisible
    {
        get { return AdditionalBrightVisibleProperty.GetValue(); }
        set { AdditionalBrightVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _buttonNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ButtonNameProperty { get { return _buttonNameProperty; } }
    public string ButtonName
    {
        get { return ButtonNameProperty.GetValue(); }
        set { ButtonNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _isReverseProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsReverseProperty { get { return _isReverseProperty; } }
    public bool IsReverse
    {
        get { return IsReverseProperty.GetValue(); }
        set { IsReverseProperty.SetValue(value); }
    }

    public Data.MarchBaseData QueueData { get; private set; }
	

    /// <summary>
    /// The base receives null. TimerData is assigned by UpdateData at the end of this constructor
    /// instead.
    /// </summary>
    public MarchProgressItem(Data.MarchData data) : base(null)
    {
        QueueData = data;
        // Only marches with an AssaultId listen for assault changes. Clean removes the handlers
        // regardless, and removing a handler that was never added is a no-op for C# events.
        if (!string.IsNullOrEmpty(data.AssaultId))
        {
            CoreBase.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
            CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
            CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        }
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
    }

    public override void Accelerate()
    {
        // This condition matches the one that makes ButtonName read Info. These marches never
        // reach the speedup panel, and if the assault is not found the click does nothing.
        if (QueueData.Direction == MarchDirection.Onslaught || QueueData.Type == MarchType.JoinEvent)
        {
            AssaultData data = GetAssaultData();
            if (data != null)
            {
                PanelManager.OpenAssaultInfo(data);
            }

            return;
        }

        PanelManager.ShowMarchSpeedup(QueueData.CityId, QueueData.TimerKey);
    }

    /// <summary>
    /// The body is empty, so the base Finish logic does not run for marches.
    /// </summary>
    protected override void Finish()
    {

    }

    public override void Update()
    {
        base.Update();
        UpdateData();
    }

    private void UpdateData()
    {
        // The timer is picked again on each refresh because the linked assault can appear or
        // disappear between updates.
        TimerData = GetTimerData();
        IsReverse = QueueData.Direction == MarchDirection.Return;

        // Any direction not listed below leaves the action text empty.
        string action = string.Empty;
        switch (QueueData.Direction)
        {
            case MarchDirection.Onslaught:
                action = Language.City_Dialog.OnslaughtStartsIn;
                break;
            case MarchDirection.Attack:
            case MarchDirection.Reinforcement:
                action = Language.City_Dialog.MarchIsPerformed;
                break;
            case MarchDirection.Return:
                // A returning Training march reads as a hero returning; every other returning type
                // reads as troops returning.
                action = QueueData.Type == MarchType.Training ? Language.CommandCenter_MarchMoreDetailed_Screen.ReturnOfHero : Language.City_Dialog.TroopReturns;
                break;
        }
        ActionName = action;
        ButtonName = QueueData.Direction == MarchDirection.Onslaught || QueueData.Type == MarchType.JoinEvent ? Language.Common.Info : Language.Common.SpeedUp;
        // The highlight is shown only for assault-linked marches that are still going out. For
        // example, a march with an AssaultId but Direction Return gets no highlight.
        AdditionalBrightVisible = !string.IsNullOrEmpty(QueueData.AssaultId) && QueueData.Direction != MarchDirection.Return;
    }

    public override void IconClick()
    {
        // Unlike Accelerate, this check also includes FakeEvent, so those marches open assault
        // info on icon click.
        if (QueueData.Direction == MarchDirection.Onslaught
            || QueueData.Type == MarchType.JoinEvent
            || QueueData.Type == MarchType.FakeEvent)
        {
            AssaultData data = GetAssaultData();
            if (data != null)
            {
                PanelManager.OpenAssaultInfo(data);
            }
        }
        else
        {
            PanelManager.OpenMarchPanel();
        }
    }

    private Data.TimerData GetTimerData()
    {
        // The assault's timer is used only for an outgoing Attack march with an AssaultId. For
        // example, Type Attack and Direction Attack with a matching assault uses the assault
        // timer, while the same march with Direction Return uses its own.
        if (string.IsNullOrEmpty(QueueData.AssaultId))
            return QueueData;

        if (QueueData.Type != MarchType.Attack || QueueData.Direction == MarchDirection.Return)
            return QueueData;

        AssaultData assault = GetAssaultData();
        // The cast gives both branches of the conditional the common TimerData type. If the
        // assault is missing, the march's own timer is used.
        return assault != null ? (Data.TimerData)assault : QueueData;
    }

    private AssaultData GetAssaultData()
    {
        AssaultData assault;
        CityData city = CoreBase.Game.User.GetCity(QueueData.CityId);
        // The assault is searched for in the march's own city, found by CityId, and not in the
        // current city. If the id is not in that city's Assault map, the result is null.
        return city.Assault.TryGetValue(QueueData.AssaultId, out assault) ? assault : null;
    }

    /// <summary>
    /// All three handlers ignore their argument and recompute everything, because any assault
    /// change may affect this march's timer or labels.
    /// </summary>
    private void AssaultAddHandler(List<AssaultData> v)
    {
        UpdateData();
    }

    private void AssaultUpdateHandler(AssaultData v)
    {
        UpdateData();
    }

    private void AssaultDeleteHandler(string v)
    {
        UpdateData();
    }
}
