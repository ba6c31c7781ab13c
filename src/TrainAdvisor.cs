/*
 * Guides the player from the city view to training one unit: the Barracks building, its Garrison
 * tab, the list item for Unit, the unit panel and its train button. Each step sets TargetView or
 * TargetWidget, detaches the handler that brought it there and attaches the next; a missing widget
 * or an unrelated event ends the advisor with Stop. boundingScroll holds the scroll that contains
 * the current target and is reset when the unit panel opens. The close handler switches from
 * building panel to unit panel once the unit panel is reached, so moving from the list to the unit
 * does not count as leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

public class TrainAdvisor : Advisor
{
    /// <summary>
    /// The unit to point at, matched against each list item's Unit.Id and the opened UnitPanel's
    /// unitId.
    /// </summary>
    public Braredex.Vikings.Server.API.Dictionary.UnitId Unit;

    public override void Start()
    {
        base.Start();
        // With no Barracks view in the city there is nothing to point at, so the advisor stops at
        // once.
        BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Barracks, int.MaxValue);
        if (buildingView == null)
        {
            Stop();
            return;
        }

        CityView_v2.Instance.TutorialShowPlacement(buildingView.Building.PlacementId, () =>
        {
            if (PanelManager.Instance.IsAnyPanelVisible)
            {
                BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

                if (panel == null || panel.GetBuildingType() != DictionaryInfo.BuildingType.Barracks)
                {
                    Stop();
                }
                else
                {
                    BarracksOpenedHandler(panel);
                }
            }
            else
            {
                TargetView = buildingView;
            }
        });

        // From here a view switch stops the advisor, and the next opened panel is checked in
        // BarracksOpenedHandler.
        ViewChanged += ViewSwitchedHandler;
        PanelOpened += BarracksOpenedHandler;
    }

    private void BarracksOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        // Detached first, so a later panel opening goes to OtherPanelOpenedHandler instead of this
        // step.
        PanelOpened -= BarracksOpenedHandler;
        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Barracks)
        {
            Stop();
            return;
        }
        TargetView = null;
        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = buildingContent.FindChild<TabControl>();
        BarrackUnitListContent barrackUnitListContent = tabControl.FindChild<BarrackUnitListContent>();
        // When the unit list content is already found under the tab control, the advisor stops
        // rather than pointing at the Garrison tab.
        if (barrackUnitListContent != null)
        {
            Stop();
            return;
        }
        tabControl.Changed += UnitsTabOpenedHanlder;

        TabButton unitBtn = tabControl.GetTabButton(DictionaryInfo.TabButtonType.Garrison);
        TargetWidget = unitBtn.UIWidget;

        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        // Moves the arrow sprite under the blocker's arrow and gives its widgets consecutive
        // depths from _cachedDepth; with 50 and two widgets they get 50 and 51.
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = Vector3.zero;
        int depth = _cachedDepth;
        foreach (UIWidget widget in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
        {
            widget.depth = depth;
            ++depth;
        }
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        // While the Barracks panel is open, a building-manager or build-queue change, another
        // panel opening, or the building panel closing ends the advisor.
        BuildingManagerChanged += BuildingManagerChangedHandler;
        BuildQueueChanged += BuildQueueChangedHandler;
        PanelOpened += OtherPanelOpenedHandler;
        PanelClosed += BarracksClosedHandler;
    }

    private void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        // Each of these handlers detaches itself before calling Stop.
        BuildQueueChanged -= BuildQueueChangedHandler;
        Stop();
    }

    private void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        BuildingManagerChanged -= BuildingManagerChangedHandler;
        Stop();
    }

    private void OtherPanelOpenedHandler(DynamicControl panel)
    {
        PanelOpened -= OtherPanelOpenedHandler;
        Stop();
    }

    private void BarracksClosedHandler(DynamicControl panel)
    {
        // A building panel closing stops the advisor unless a UnitPanel is then active, so opening
        // a unit from the list does not end the guidance.
        if (panel is BuildingPanel && !(PanelManager.Instance.ActivePanel is UnitPanel))
        {
            Stop();
        }
    }

    private void UnitsTabOpenedHanlder()
    {
        BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Barracks)
        {
            Stop();
            return;
        }
        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = buildingContent.FindChild<TabControl>();
        tabControl.Changed -= UnitsTabOpenedHanlder;
        BarrackUnitListContent barrackUnitListContent = tabControl.FindChild<BarrackUnitListContent>();
        if (barrackUnitListContent == null)
        {
            Stop();
            return;
        }
        Scroll scroll = barrackUnitListContent.FindChild<Scroll>();
        List<BarrackUnitListItem> listItems = scroll.GetChilds<BarrackUnitListItem>();
        // Clears the blocker's target object before the new widget target is chosen.
        Ngui.gui.InputBlockerPanel.TargetObject = null;
        foreach (BarrackUnitListItem unitListItem in listItems)
        {
            // The first item whose unit id equals Unit becomes the target.
            if (unitListItem.Unit.Id == Unit)
            {
                TargetWidget = unitListItem.UIWidget;
                break;
            }
        }
        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        // Keeps the list's scroll in boundingScroll while the arrow points at an item inside it.
        boundingScroll = scroll;
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        // Swaps handlers, so the unit panel that opens next is checked by UnitPanelOpenedHandler
        // instead of stopping the advisor as an unrelated panel.
        PanelOpened -= OtherPanelOpenedHandler;
        PanelOpened += UnitPanelOpenedHandler;
    }

    private void UnitPanelOpenedHandler(DynamicControl panel)
    {
        UnitPanel unitPanel = panel as UnitPanel;
        PanelOpened -= UnitPanelOpenedHandler;
        // Any panel that opens after this one stops the advisor again.
        PanelOpened += OtherPanelOpenedHandler;
        // Reset before the check, so a wrong panel leaves no scroll from the unit list behind.
        boundingScroll = null;
        if (unitPanel == null || unitPanel.unitId != Unit)
        {
            Stop();
            return;
        }

        // From here the advisor stops when the unit panel closes, no longer when a building panel
        // does.
        PanelClosed -= BarracksClosedHandler;
        PanelClosed += UnitPanelClosedHandler;

        CommonUnitContent unitUpgradeBlock = unitPanel.FindChild<CommonUnitContent>();
        Scroll scroll = unitUpgradeBlock.FindChild<Scroll>();
        boundingScroll = scroll;

        // With the train block absent or hidden there is no button to point at, so the advisor
        // stops.
        BarrackTrainBlock barrackTrainBlock = scroll.FindChild<BarrackTrainBlock>();
        if (barrackTrainBlock == null || !barrackTrainBlock.Visible)
        {
            Stop();
            return;
        }

        UIWidget widget = barrackTrainBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
        UIButton btn = widget.GetComponentInChildren<UIButton>();
        UIWidget targetWidget = btn.GetComponent<UIWidget>();
        TargetWidget = targetWidget;
        if (TargetWidget == null)
        {
            Stop();
            return;
        }
        // Fixes the arrow's direction to a rotation of 180 degrees about the z axis for the train
        // button.
        isForceArrowDirection = true;
        ArrowDirection = new Vector3(0, 0, 180);

        // A units-manager or units-queue change, such as training starting, ends the advisor.
        UnitsManagerChanged += UnitsManagerChangedHandler;
        UnitsQueueChanged += UnitsQueueChangedHandler;
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
    }

    private void UnitsManagerChangedHandler(UpdateTypes type, int cityId, List<Braredex.Vikings.Server.API.Dictionary.UnitId> list)
    {
        Stop();
    }

    private void UnitsQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        Stop();
    }

    private void UnitPanelClosedHandler(DynamicControl panel)
    {
        // Only the unit panel closing counts; other panels closing are ignored.
        if (panel is UnitPanel)
        {
            Stop();
        }
    }

    private void ViewSwitchedHandler()
    {
        Stop();
    }
}
