using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Enumerable = System.Linq.Enumerable;

/// <summary>
/// Guides the player to build BuildQuest: the building store, then the quest building's item in the
/// store, then the improve button on that building's panel.
/// </summary>
public class BuildAdvisor : Advisor
{
    public DictionaryInfo.BuildQuest BuildQuest { get; set; }

    /// <summary>
    /// BuildQuest must be set before Start, because building mode opens with its BuildingId.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // start building mode
        CoreBase.Game.BuildingManager.StartBuildingMode(BuildQuest.BuildingId, true);

        // advisor logic
        PanelOpened += BuildingStoreOpenedHandler;
    }

    public override void Stop()
    {
        base.Stop();

        CoreBase.Game.BuildingManager.StopBuildingMode();
    }

    /// <summary>
    /// Search for building widget that we want to build
    /// </summary>
    /// <param name="panel">Should be BuildingsStorePanel</param>
    private void BuildingStoreOpenedHandler(DynamicControl panel)
    {
        BuildingsStorePanel buildingsStorePanel = panel as BuildingsStorePanel;
        // Reacts only to the first panel opened after Start; anything other than the store ends
        // the tutorial.
        PanelOpened -= BuildingStoreOpenedHandler;

        if (buildingsStorePanel == null)
        {
            Stop();
            return;
        }

        // step3: search for building widget that we want to build
        TargetWidget = null;

        BuildingStoreContent buildingStoreContent = buildingsStorePanel.FindChild<BuildingStoreContent>();
        Scroll scroll = buildingStoreContent.FindChild<Scroll>();

        // get available buildings
        List<BuildingsStoreItem> availableBuildings = scroll.GetChilds<BuildingsStoreItem>();

        // No break here, so if several items match, the last one becomes the target; if none
        // match, TargetWidget stays null and no arrow is drawn.
        foreach (BuildingsStoreItem availableBuilding in availableBuildings)
        {
            if (availableBuilding.Building.Type == BuildQuest.Building)
            {
                TargetWidget = availableBuilding.UIWidget;
            }
        }

        // subscribe events for closing store and opening targeted building
        PanelClosed += BuildingStorePanelClosedHandler;
        PanelOpened += TargetBuildingPanelOpenedHandler;
    }

    /// <summary>
    /// BuildingsStore closed, stop tutorial
    /// </summary>
    private void BuildingStorePanelClosedHandler(DynamicControl panel)
    {
        // Closing the store only continues the tutorial when it hands over to a BuildingPanel.
        PanelClosed -= BuildingStorePanelClosedHandler;

        // if we are not on the BuildingPanel, stop Advisor
        if (!(PanelManager.Instance.ActivePanel is BuildingPanel))
        {
            // stop Advisor
            Stop();
        }
    }

    /// <summary>
    /// Check, whether target building panel opened, and search improve button
    /// </summary>
    private void TargetBuildingPanelOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        PanelOpened -= TargetBuildingPanelOpenedHandler;

        // The panel must show the quest's building type; any other panel ends the flow.
        if (buildingPanel == null || 
            buildingPanel.Data.Get<DictionaryInfo.Building>("building") == null ||
            buildingPanel.Data.Get<DictionaryInfo.Building>("building").Type != BuildQuest.Building)
        {
            // stop Advisor
            Stop();
            return;
        }

        // step4: get widget 
        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        CommonBuildingContent commonBuildingContent = buildingContent.FindChild<CommonBuildingContent>();
        Scroll scroll = commonBuildingContent.FindChild<Scroll>();

        BuildingImproveBlock improveBlock = scroll.FindChild<BuildingImproveBlock>();

        // A hidden improve block means the building cannot be improved now, so there is nothing to
        // point at.
        if (improveBlock == null || !improveBlock.Visible)
        {
            // stop Advisor
            Stop();
            return;
        }

        UIWidget increaseLevelButton = improveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
        UIButton buttonComponent = increaseLevelButton.GetComponentInChildren<UIButton>();
        UIWidget widgetComponent = buttonComponent.GetComponent<UIWidget>();
        TargetWidget = widgetComponent;

        //set event for escape from target buildings
        PanelOpened += OtherPanelOpened;
        PanelClosed += BuildingPanelClosedHandler;
    }

    private void BuildingPanelClosedHandler(DynamicControl panel)
    {
        // The store closing after this panel opened is expected and must not stop the flow.
        if (panel is BuildingsStorePanel)
            return;

        PanelClosed -= BuildingPanelClosedHandler;
        PanelOpened -= OtherPanelOpened;

        // something wrong with building, stop Advisor
        Stop();
    }

    private void OtherPanelOpened(DynamicControl panel)
    {
        PanelClosed -= BuildingPanelClosedHandler;
        PanelOpened -= OtherPanelOpened;

        // if other panel opened, stop Advisor
        Stop();
    }
}
