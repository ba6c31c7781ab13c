/*
 * Guides the player from the city view to starting one chosen research: the Academy building, its
 * Cure tab, the class item that matches Research.Class, the tree entry that matches Research.Type,
 * and the improve button. Each step sets TargetView or TargetWidget for the arrow, detaches the
 * handler that brought it there and attaches the next, driven by Advisor events and by TabControl
 * and ResearchContent events. Most other events call Stop: another panel opening, a building panel
 * closing, build-queue, building-manager or research changes, a view switch, or a widget that
 * cannot be found. wasFocusedOnResearchItemTree and _cleanableItem hold the state that later
 * handlers read.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

public class ResearchAdvisor : Advisor
{
    /// <summary>
    /// The research to point at: its Class selects the list item and its Type the entry in the
    /// tree.
    /// </summary>
    public DictionaryInfo.Research Research;
    /// <summary>
    /// Set once the tree step is reached; OnBackClicked does nothing until then.
    /// </summary>
    protected bool wasFocusedOnResearchItemTree;
    /// <summary>
    /// The item content whose Cleaned event is attached, kept so that
    /// ResearchItemContentCleanedHandler can detach from it.
    /// </summary>
    private DynamicControl _cleanableItem;

    public override void Start()
    {
        base.Start();
        // Reset on each Start, so a Back press is ignored until the tree step runs again.
        wasFocusedOnResearchItemTree = false;
        // With no Academy view in the city there is nothing to point at, so the advisor stops at
        // once.
        BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Academy, int.MaxValue);
        if (buildingView == null)
        {
            Stop();
            return;
        }

        // The callback runs once the placement is shown: an open panel other than the Academy ends
        // the advisor, an open Academy panel is handled as if just opened, and with no panel the
        // arrow moves to the building itself.
        CityView_v2.Instance.TutorialShowPlacement(buildingView.Building.PlacementId, () =>
        {
            if (PanelManager.Instance.IsAnyPanelVisible)
            {
                BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

                if (panel == null || panel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
                {
                    Stop();
                }
                else
                {
                    OraculOpenedHandler(panel);
                }
            }
            else
            {
                TargetView = buildingView;
            }
        });

        // From here any view switch stops the advisor, and the next opened panel is checked in
        // OraculOpenedHandler.
        ViewChanged += ViewSwitchedHandler;
        PanelOpened += OraculOpenedHandler;
    }

    private void OnBackClicked()
    {
        // Back matters only after the tree step; it stops the advisor when the active panel is not
        // a BuildingPanel or is the Academy panel.
        if (wasFocusedOnResearchItemTree)
        {
            DynamicPanel activePanel = PanelManager.Instance.ActivePanel;

            BuildingPanel panel = activePanel as BuildingPanel;
            if (panel == null || panel.GetBuildingType() == DictionaryInfo.BuildingType.Academy)
            {
                Stop();
            }
        }
    }

    private void OraculOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        // Detached first, so a later panel opening reaches AnotherPanelOpenedHandler instead of
        // this step.
        PanelOpened -= OraculOpenedHandler;
        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
        {
            Stop();
            return;
        }
        // Clearing TargetView moves the arrow from the building in the city to widgets inside the
        // panel.
        TargetView = null;

        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = buildingContent.FindChild<TabControl>();
        // The next tab change runs the class-list step.
        tabControl.Changed += ResearchClassesTabOpenedHanlder;

        TabButton cureBtn = tabControl.GetTabButton(DictionaryInfo.TabButtonType.Cure);
        TargetWidget = cureBtn.UIWidget;

        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        // Moves the arrow sprite under the blocker's arrow, zeroes its offset and gives its
        // widgets consecutive depths starting at _cachedDepth; for example, with _cachedDepth 50
        // and three widgets they get 50, 51 and 52.
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = Vector3.zero;
        int depth = _cachedDepth;
        foreach (UIWidget widget in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
        {
            widget.depth = depth;
            ++depth;
        }
        // Turning the object off and on again makes Unity run OnDisable and OnEnable on its
        // components after the change; the later steps repeat this after each new target.
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        // While the Academy panel is open, a build-queue or building-manager change, another panel
        // opening, or a building panel closing ends the advisor.
        BuildQueueChanged += BuildQueueChangedHandler;
        BuildingManagerChanged += BuildingManagerChangedHandler;
        PanelOpened += AnotherPanelOpenedHandler;
        PanelClosed += OraculClosedHandler;
    }

    private void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        Stop();
    }

    private void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        Stop();
    }

    private void AnotherPanelOpenedHandler(DynamicControl panel)
    {
        Stop();
    }

    private void OraculClosedHandler(DynamicControl panel)
    {
        // Only the close of a building panel counts; the handler detaches itself before stopping.
        if (panel is BuildingPanel)
        {
            PanelClosed -= OraculClosedHandler;
            Stop();
        }
    }

    private void ResearchClassesTabOpenedHanlder()
    {
        // The tab change is acted on only while the Academy panel is still active.
        BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
        {
            Stop();
            return;
        }
        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = buildingContent.FindChild<TabControl>();
        // Detached so that later tab switches do not run this step again.
        tabControl.Changed -= ResearchClassesTabOpenedHanlder;
        ResearchContent researchContentPanel = tabControl.FindChild<ResearchContent>();

        ResearchClassListContent researchClassListContent = researchContentPanel.FindChild<ResearchClassListContent>();
        Scroll scroll = researchClassListContent.FindChild<Scroll>();
        List<ResearchClassListItem> listItems = scroll.GetChilds<ResearchClassListItem>();
        // Removes any OnBackClicked subscription from the research content before the tree step
        // attaches it again.
        researchContentPanel.BackClicked -= OnBackClicked;
        foreach (ResearchClassListItem researchClassListItem in listItems)
        {
            // The first item whose Class equals Research.Class becomes the target.
            if (researchClassListItem.Class == Research.Class)
            {
                TargetWidget = researchClassListItem.UIWidget;
                break;
            }
        }
        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        // Selecting a class opens the tree, which FocusOnResearchItemInTree receives.
        researchContentPanel.ClassSelected += FocusOnResearchItemInTree;
    }

    private void FocusOnResearchItemInTree(ResearchTreeContent treeContent)
    {
        wasFocusedOnResearchItemTree = true;
        // Cleared before the search, so a tree with no matching entry ends in Stop instead of
        // keeping the class item as the target.
        TargetWidget = null;
        ResearchContent researchContentPanel = treeContent.Parent as ResearchContent;
        researchContentPanel.BackClicked += OnBackClicked;
        researchContentPanel.ClassSelected -= FocusOnResearchItemInTree;
        ResearchTreeItem researchTreeItem = treeContent.FindChild<ResearchTreeItem>();
        // Searches the ResearchContextBinding components under the tree item for the one whose
        // ResearchType equals Research.Type.
        ResearchContextBinding[] listItems = researchTreeItem.UIWidget.GetComponentsInChildren<ResearchContextBinding>();
        foreach (ResearchContextBinding researchContextBinding in listItems)
        {
            if (researchContextBinding.ResearchType == Research.Type)
            {
                TargetWidget = researchContextBinding.GetComponent<UIWidget>();
                break;
            }
        }
        if (TargetWidget == null)
        {
            Stop();
            return;
        }
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        researchContentPanel.ResearchSelected += FocusOnStartBtnInResearchItemPanel;
    }

    private void FocusOnStartBtnInResearchItemPanel(ResearchItemContent itemContent)
    {
        // Cleared first, so that any failure below leaves no stale target.
        TargetWidget = null;
        ResearchContent researchContentPanel = itemContent.Parent as ResearchContent;
        researchContentPanel.ResearchSelected -= FocusOnStartBtnInResearchItemPanel;
        Scroll scroll = itemContent.FindChild<Scroll>();

        // Kept so that the Cleaned handler can detach from this content later; the content being
        // cleaned stops the advisor.
        _cleanableItem = itemContent;
        itemContent.Cleaned += ResearchItemContentCleanedHandler;
        ResearchImproveBlock researchImproveBlock = scroll.FindChild<ResearchImproveBlock>();
        // With the improve block absent or hidden there is no button to point at, so the advisor
        // stops.
        if (researchImproveBlock == null || !researchImproveBlock.Visible)
        {
            Stop();
            return;
        }
        // The target is the widget on the UIButton found under the improve button's object, not
        // the outer widget.
        UIWidget widget = researchImproveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
        UIButton btn = widget.GetComponentInChildren<UIButton>();
        UIWidget targetWidget = btn.GetComponent<UIWidget>();
        TargetWidget = targetWidget;
        if (TargetWidget == null)
        {
            Stop();
            return;
        }
        // Fixes the arrow's direction to a rotation of 180 degrees about the z axis for this last
        // button.
        isForceArrowDirection = true;
        ArrowDirection = new Vector3(0, 0, 180);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        // Any research-queue or research change, such as the research starting, ends the advisor.
        ResearchQueueChanged += StopAdvisor;
        ResearchChanged += ResearchChangedHandler;
    }

    private void ResearchItemContentCleanedHandler()
    {
        // Guards against the handler running with no content stored.
        if (_cleanableItem != null)
        {
            _cleanableItem.Cleaned -= ResearchItemContentCleanedHandler;
        }
        Stop();
    }

    private void StopAdvisor(UpdateTypes v1, List<string> v2)
    {
        Stop();
    }

    private void ResearchChangedHandler(UpdateTypes v1, List<Braredex.Vikings.Server.API.Dictionary.ResearchType> v2)
    {
        Stop();
    }

    private void ViewSwitchedHandler()
    {
        Stop();
    }
}
