/*
 * Base for UI blocks that redraw themselves when the game's managers report changes.
 * CreateControls subscribes private handlers to building, research, unit, city, quest, craft, task
 * and recovery events, then calls every virtual update hook once so a subclass shows current state
 * right away. Each handler drops its event arguments and forwards to one parameterless virtual
 * hook, except the city handler, which passes the city id on. Clean removes exactly the same
 * subscriptions, so the two methods must be kept in step.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class BaseBlock : DynamicControl {
    /// <summary>
    /// Backing store for HPProperty, which exposes it for data binding. HP is only a plain-value
    /// wrapper around it.
    /// </summary>
    private readonly EZData.Property<int> _privateHPProperty = new EZData.Property<int>();

    protected BaseBlock(string prefabPath)
        : base(prefabPath) {
    }

    public EZData.Property<int> HPProperty
    {
        get { return _privateHPProperty; }
    }

    public int HP
    {
        get { return HPProperty.GetValue(); }
        set { HPProperty.SetValue(value); }
    }

    /// <summary>
    /// The base controls are created first, and only then are the events wired and the initial hook
    /// calls made.
    /// </summary>
    protected override void CreateControls() {
        base.CreateControls();
        // Every subscription here has a matching removal in Clean. An event added here without a
        // removal there would keep the manager calling into a block that has already been cleaned.
        CoreBase.Game.BuildingManager.Changed +=
            BuildingChanged;
        CoreBase.Game.BuildingManager.QueueChanged += 
            BuildingQueueChanged;
        CoreBase.Game.BuildingManager.DestroyChanged += 
            BuildingDestroyChanged;

        CoreBase.Game.ResearchManager.Changed += 
            ResearchChanged;
        CoreBase.Game.ResearchManager.QueueChanged +=
            ResearchQueueChanged;

        CoreBase.Game.UnitsManager.QueueChanged += UnitQueueChanged;
        CoreBase.Game.UnitsManager.Changed +=
            UnitChanged;

        CoreBase.Game.CityManager.CityChanged += CityChangedHandler;

        CoreBase.Game.QuestManager.Changed +=
            QuestChangedHandler;

        CoreBase.Game.CraftManager.CraftChanged += CraftChangedHandler;
        CoreBase.Game.CraftManager.JewelCraftChanged += JewelCraftChangedHandler;

        CoreBase.Game.TaskManager.Changed +=
            TaskChangedHandler;

        CoreBase.Game.UnitsManager.RecoveryChanged +=
            RecoveryChangeHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged +=
            RecoveryQueueChangeHandler;

        // The initial sync runs every hook once, even hooks with no event behind them, such as
        // HeroSkillUpdated.
        BuildingsUpdated();
        ResearchUpdated();
        HeroSkillUpdated();
        UnitsUpdated();
        QuestUpdated();
        CraftUpdated();
        TaskUpdated();
        RecoveryUpdate();
        RecoveryQueueUpdate();
        // Without Data there is no city id, so the city hook is skipped here and runs only when
        // CityChanged fires later.
        if (Data != null) {
            CityUpdated(Data.CityId);
        }
    }

    /// <summary>
    /// Runs base.Clean first and then detaches the same handler set that CreateControls attached.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.BuildingManager.Changed -=
            BuildingChanged;
        CoreBase.Game.BuildingManager.QueueChanged -= 
            BuildingQueueChanged;
        CoreBase.Game.BuildingManager.DestroyChanged -= 
            BuildingDestroyChanged;
        CoreBase.Game.ResearchManager.Changed -=
            ResearchChanged;
        CoreBase.Game.ResearchManager.QueueChanged -=
            ResearchQueueChanged;
        CoreBase.Game.UnitsManager.QueueChanged -= UnitQueueChanged;
        CoreBase.Game.UnitsManager.Changed -= UnitChanged;
        CoreBase.Game.QuestManager.Changed -= QuestChangedHandler;
        CoreBase.Game.TaskManager.Changed -= TaskChangedHandler;
        CoreBase.Game.CityManager.CityChanged -= CityChangedHandler;
        CoreBase.Game.CraftManager.CraftChanged -= CraftChangedHandler;
        CoreBase.Game.CraftManager.JewelCraftChanged -= JewelCraftChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryChanged -= RecoveryChangeHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangeHandler;
    }


    private void BuildingQueueChanged(UpdateTypes type, int cityId, List<string> list) {
        BuildingsUpdated();
    }

    private void BuildingChanged(UpdateTypes type, int cityId, List<string> list) {
        BuildingsUpdated();
    }

    /// <summary>
    /// All three building events, whether state, queue or destroy, collapse into the same
    /// BuildingsUpdated hook.
    /// </summary>
    private void BuildingDestroyChanged(UpdateTypes v1, int v2, List<string> v3)
    {
        BuildingsUpdated();
    }

    /// <summary>
    /// Empty default. Subclasses override only the hooks they care about.
    /// </summary>
    protected virtual void BuildingsUpdated() {

    }


    /// <summary>
    /// The research list and the queue key list are both ignored, so any research change triggers a
    /// full refresh.
    /// </summary>
    private void ResearchChanged(UpdateTypes type, List<ResearchType> list) {
        ResearchUpdated();
    }

    private void ResearchQueueChanged(UpdateTypes type, List<string> list) {
        ResearchUpdated();
    }

    protected virtual void ResearchUpdated() {

    }

    /// <summary>
    /// No manager event is wired to this hook in this class. It runs during CreateControls.
    /// </summary>
    protected virtual void HeroSkillUpdated() {

    }




    private void UnitQueueChanged(UpdateTypes type, int cityId, List<string> list) {
        UnitsUpdated();
    }

    private void UnitChanged(UpdateTypes type, int cityId, List<UnitId> list) {
        UnitsUpdated();
    }

    protected virtual void UnitsUpdated() {

    }



    /// <summary>
    /// The changed city id is passed through unfiltered. An override must compare it with its own
    /// city if it only cares about one.
    /// </summary>
    private void CityChangedHandler(int cityId) {
        CityUpdated(cityId);
    }

    protected virtual void CityUpdated(int cityId) {

    }



    private void QuestChangedHandler(QuestEventData questEventData,
        QuestChangedType type) {
        QuestUpdated();
    }

    protected virtual void QuestUpdated() {

    }
  

    private void CraftChangedHandler(UpdateTypes type, string v) {
        CraftUpdated();
    }

    /// <summary>
    /// Jewel crafting and ordinary crafting share the CraftUpdated hook.
    /// </summary>
    private void JewelCraftChangedHandler(UpdateTypes type, string v)
    {
        CraftUpdated();
    }

    protected virtual void CraftUpdated() {

    }


    private void TaskChangedHandler(UpdateTypes type, List<string> keys) {
        TaskUpdated();
    }

    protected virtual void TaskUpdated() {

    }
   

    /// <summary>
    /// Changes to recovering units and to the recovery queue are kept as separate hooks, unlike the
    /// building events.
    /// </summary>
    private void RecoveryChangeHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        RecoveryUpdate();
    }

    protected virtual void RecoveryUpdate()
    {
    }

    private void RecoveryQueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        RecoveryQueueUpdate();
    }

    protected virtual void RecoveryQueueUpdate()
    {
    }

}
