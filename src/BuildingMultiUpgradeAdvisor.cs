/*
 * Tutorial advisor that leads the player to upgrade a building of the quest's type, going only
 * from one level below the quest level up to it. Start looks up the building type, finds a
 * matching building view, stops if none exists and asks the city view to show its placement. In
 * that callback it either checks an already open building panel or points the arrow at the
 * building. A matching panel leads to ShowAdvisorForPanel, which points at the improve button. If
 * that button is hidden, it freezes updates behind a dialog whose callback points at the first
 * requirement's button. A building or queue change, closing a panel other than the store, a tab
 * change, a view switch or an unsuitable panel each call Stop.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

using Enumerable = System.Linq.Enumerable;
using NetworkManager;

public class BuildingMultiUpgradeAdvisor : Advisor
{
    public DictionaryInfo.MultiUpgrade BuildingMultiUpgradeQuest { get; set; }

    /// <summary>
    /// Set in Start from the quest's building id; every panel check compares against it.
    /// </summary>
    private DictionaryInfo.BuildingType _buildingType;

    public override void Start()
    {
        base.Start();

        _buildingType = CoreBase.Game.Dictionary.Buildings[BuildingMultiUpgradeQuest.BuildingId].Type;
        Debug.Log(_buildingType);

        //choose target building
        BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByType(_buildingType, BuildingMultiUpgradeQuest.BuildingLevel);

        if (buildingView == null)
        {
            // Without a building of that type at the quest level there is nothing to point at.
            Stop();
            return;
        }

        //show placement and set target view
        CityView_v2.Instance.TutorialShowPlacement(buildingView.Building.PlacementId,
        () =>
        {
            // An already open panel must be this building type exactly one level below the quest
            // level. Example: with quest level 5, only level 4 passes, since level 5 fails the >=
            // test and level 3 fails 5 - 3 = 2 > 1.
            if (PanelManager.Instance.IsAnyPanelVisible)
            {
                BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;

                if (buildingPanel == null || 
                    buildingPanel.GetBuildingType() != _buildingType ||
                    buildingPanel.BuildingData.Level >= BuildingMultiUpgradeQuest.BuildingLevel ||
                    BuildingMultiUpgradeQuest.BuildingLevel - buildingPanel.BuildingData.Level > 1)
                {
                    Stop();
                    return;
                }

                BuildingPanelOpenedHandler(buildingPanel);
            }
            else
            {
                // With no panel open, the arrow points at the building in the city view until its
                // panel opens.
                TargetView = buildingView;
            }
        });

        //set events
        ViewChanged += ViewSwitchedHandler;
        // Attached after base.Start because Start nulls all of these events; any view switch then
        // ends the advisor.
        PanelOpened += BuildingPanelOpenedHandler;
    }

    /// <summary>
    /// Check any opened panel.
    /// Should be Building panel of type we need
    /// </summary>
	private void BuildingPanelOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;

        // Same rule as the placement callback: the first panel opened must be the right building
        // at the right level, or the advisor stops.
        if (buildingPanel == null ||
            buildingPanel.GetBuildingType() != _buildingType ||
            buildingPanel.BuildingData.Level >= BuildingMultiUpgradeQuest.BuildingLevel ||
            BuildingMultiUpgradeQuest.BuildingLevel - buildingPanel.BuildingData.Level > 1)
        {
            Stop();
            return;
        }

        // unsubscribe unused events
        PanelOpened -= BuildingPanelOpenedHandler;

        // subscribe events
        PanelOpened += NextPanelOpenedHandler;
        
        //advisor logic
        ShowAdvisorForPanel(panel);
    }

    /// <summary>
    /// Outside processing of panel opened event
    /// </summary>
    private void NextPanelOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;

        // && binds tighter than ||, so this stops only on a panel that is not a BuildingPanel, or
        // on this building type at a wrong level. A building panel of another type passes and is
        // handled by ShowAdvisorForPanel.
        if (buildingPanel == null ||
            buildingPanel.GetBuildingType() == _buildingType &&
            (buildingPanel.BuildingData.Level >= BuildingMultiUpgradeQuest.BuildingLevel ||
            BuildingMultiUpgradeQuest.BuildingLevel - buildingPanel.BuildingData.Level > 1))
        {
            Stop();
            return;
        }

        //advisor logic
        ShowAdvisorForPanel(panel);
    }

    /// <summary>
    /// Advisor logic
    /// </summary>
    private void ShowAdvisorForPanel(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;

        if (buildingPanel == null)
        {
            Stop();
            return;
        }

        // Clearing the view makes UpdateAdvisor use the widget branch, since a set view takes
        // priority.
        TargetView = null;

        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        CommonBuildingContent commonBuildingContent = buildingContent.FindChild<CommonBuildingContent>();


        // When the content sits inside a tab control, it is looked up through it and tab switches
        // are watched, so leaving the tab ends the advisor.
        if (commonBuildingContent == null)
        {
            TabControl tabControl = buildingContent.FindChild<TabControl>();

            tabControl.Changed += BuildingsTabControlChangedHandler;

            commonBuildingContent = tabControl.FindChild<CommonBuildingContent>();
        }

        Scroll scroll = commonBuildingContent.FindChild<Scroll>();
        BuildingImproveBlock improveBlock = scroll.FindChild<BuildingImproveBlock>();

        // if cannot find improve button advisor logic not required
        if (improveBlock == null || !improveBlock.Visible)
        {
            // Freezing updates keeps the dialog on screen; each dialog callback clears the flag
            // once the player continues.
            forceStopUpdate = true;

            BuildingProgressBlock progressBlock = scroll.FindChild<BuildingProgressBlock>();

            // if there are progress building, we cannot increase it level
            if(progressBlock.Visible)
            {
                // A visible progress block means the building is already being upgraded; after the
                // dialog the arrow goes to the first requirement item's button.
                TutorialScreenManager.DialogTutorialScreen.Update(Language.Helper.YouAreCurrentlyCompletingThisQuest, Language.Common.GoOn,
                    () =>
                    {
                        forceStopUpdate = false;

                        BuildingRequirementsBlock requirementsBlock = scroll.FindChild<BuildingRequirementsBlock>();
                        RequirementBlockItem requirementBlockItem = requirementsBlock.FindChild<RequirementBlockItem>();

                        // Without a requirement item there is no button to point at, so the
                        // advisor ends.
                        if (requirementBlockItem == null)
                        {
                            Stop();
                            return;
                        }

                        UIWidget increaseLevelButton = requirementBlockItem.ImproveButtonGameObject.GetComponent<UIWidget>();
                        UIButton buttonComponent = increaseLevelButton.GetComponentInChildren<UIButton>();
                        UIWidget widgetComponent = buttonComponent.GetComponent<UIWidget>();
                        TargetWidget = widgetComponent;

                        if (TargetWidget == null)
                        {
                            Stop();
                            return;
                        }

                        // Deactivating and reactivating the arrow object runs its components'
                        // OnDisable and OnEnable so it picks up the new target.
                        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
                        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
                    });
            }
            // if we have unfulfilled requirements...
            else
            {
                // Hidden improve block with no progress means unmet requirements; the callback
                // points at the first requirement item's button in the same way.
                TutorialScreenManager.DialogTutorialScreen.Update(Language.Helper.MyJarlToProduceThisActionYouMustFirstFulfillAllAboveRequirements, Language.Common.GoOn,
                    () =>
                    {
                        forceStopUpdate = false;

                        BuildingRequirementsBlock requirementsBlock = scroll.FindChild<BuildingRequirementsBlock>();
                        RequirementBlockItem requirementBlockItem = requirementsBlock.FindChild<RequirementBlockItem>();

                        if (requirementBlockItem == null)
                        {
                            Stop();
                            return;
                        }

                        UIWidget increaseLevelButton = requirementBlockItem.ImproveButtonGameObject.GetComponent<UIWidget>();
                        UIButton buttonComponent = increaseLevelButton.GetComponentInChildren<UIButton>();
                        UIWidget widgetComponent = buttonComponent.GetComponent<UIWidget>();
                        TargetWidget = widgetComponent;

                        if (TargetWidget == null)
                        {
                            Stop();
                            return;
                        }

                        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
                        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
                    });
            
            }

            // The dialog is shown now; the widget is chosen only when its callback runs.
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }
        else
        {
            // get improve button widget
            UIWidget increaseLevelButton = improveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
            UIButton buttonComponent = increaseLevelButton.GetComponentInChildren<UIButton>();
            UIWidget widgetComponent = buttonComponent.GetComponent<UIWidget>();
            TargetWidget = widgetComponent;

            if (TargetWidget == null)
            {
                Stop();
                return;
            }

            // The arrow is fixed at 180 degrees, the same as the base class's down direction, and
            // the forced flag keeps UpdateArrowDirection from turning it.
            isForceArrowDirection = true;
            ArrowDirection = new Vector3(0.0f, 0.0f, 180.0f);
        }

        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);

        //subscribe events for stop advisor
        BuildingManagerChanged += BuildingManagerChangedHandler;
        BuildQueueChanged += BuildQueueChangedHandler;
        PanelClosed += BuildingPanelClosedHandler;
    }

    /// <summary>
    /// Stop advisor if player select other tab in panel
    /// </summary>
    private void BuildingsTabControlChangedHandler()
    {
        // Every path through this handler ends in Stop; the second one also detaches it from the
        // tab control first.
        BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (buildingPanel == null || buildingPanel.GetBuildingType() != _buildingType)
        {
            Stop();
            return;
        }

        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = buildingContent.FindChild<TabControl>();

        //stop processing
        tabControl.Changed -= BuildingsTabControlChangedHandler;

        Stop();
    }

    /// <summary>
    /// Stop advisor
    /// </summary>
	private void BuildingPanelClosedHandler(DynamicControl panel)
    {
        // ignore building store closed action
        if (panel is BuildingsStorePanel)
            return;

        // Closing the buildings store is ignored above; any other closed panel ends the advisor.
        PanelClosed -= BuildingPanelClosedHandler;

        // stop advisor
        Stop();
    }

    private void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        BuildQueueChanged -= BuildQueueChangedHandler;
        
        Stop();
    }

    private void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        BuildingManagerChanged -= BuildingManagerChangedHandler;

        Stop();
    }

    private void ViewSwitchedHandler()
    {
        // Switching views at any stage ends the advisor.
        Stop();
    }
}
