/*
 * Base class for tutorial advisors that point an on-screen arrow at either a building sprite in
 * the world or a UI widget. It also re-raises the game's panel, building, research, unit and
 * view-switch events as protected events that subclasses subscribe to. Start hooks the forwarding
 * handlers to the game sources, wipes all subclass subscribers and resets arrow and target state,
 * so an override must attach its handlers after base.Start returns. Each UpdateAdvisor call
 * projects the current target into viewport space, eases the arrow rotation and pushes both to the
 * unbordered tutorial screen. Stop drops the subscribers and targets, clears the active advisor
 * and shows the empty tutorial screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Space.Unity;
using TypeConverter = Space.Unity.TypeConverter;
using NetworkManager;

public class Advisor : IAdvisor
{
    /// <summary>
    /// When true, UpdateAdvisor returns at once and the tutorial screen keeps whatever it last
    /// showed; Start resets it, Stop does not.
    /// </summary>
    protected bool forceStopUpdate = false;
    /// <summary>
    /// When true, UpdateArrowDirection leaves ArrowDirection alone, so a rotation set directly by a
    /// subclass is kept.
    /// </summary>
    protected bool isForceArrowDirection = false;

    /// <summary>
    /// If set, a widget target's viewport y is clamped between scrollBounds.x and scrollBounds.y,
    /// recomputed from this scroll on every update.
    /// </summary>
    protected Scroll boundingScroll = null;
    protected Vector2 scrollBounds = Vector2.zero;

    protected BuildingView _targetView = null;
    protected int _cachedDepth = 0;
    protected UIWidget _targetWidget = null;

    /// <summary>
    /// All components at positive infinity mark "no direction yet": its sqrMagnitude is +infinity,
    /// which is what every check here tests, and the next UpdateArrowDirection then snaps to 0 or
    /// 180 instead of easing.
    /// </summary>
    private Vector3 _arrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    /// <summary>
    /// z = 180 is the rotation used for targets in the upper half of the viewport.
    /// </summary>
    private Vector3 _downDirection = new Vector3(0, 0, 180);
 

    /// <summary>
    /// Each event is raised only by its matching Internal...Handler, and all are set to null by
    /// ClearEvents in both Start and Stop.
    /// </summary>
    protected event ParameterHandler<DynamicControl> PanelOpened;
    protected event ParameterHandler<DynamicControl> PanelClosed;
    protected event Parameter3Handler<UpdateTypes, int, List<string>> BuildQueueChanged;
    protected event Parameter3Handler<UpdateTypes, int, List<string>> BuildingManagerChanged;
    protected event Parameter2Handler<UpdateTypes, List<string>> ResearchQueueChanged;
    protected event Parameter2Handler<UpdateTypes, List<ResearchType>> ResearchChanged;
    protected event Parameter3Handler<UpdateTypes, int, List<UnitId>> UnitsManagerChanged;
    protected event Parameter3Handler<UpdateTypes, int, List<string>> UnitsQueueChanged;
    protected event EmptyHandler ViewChanged;

    /// <summary>
    /// Assigning a target resets the arrow to the sentinel, so the arrow snaps to suit the new
    /// target instead of turning from the old angle.
    /// </summary>
    protected BuildingView TargetView
    {
        get { return _targetView; }
        set
        {
            _targetView = value;

            if (!float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
            {
                ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            }
        }
    }

    protected UIWidget TargetWidget
    {
        get { return _targetWidget; }
        set
        {
            _targetWidget = value;

            if (!float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
            {
                ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            }
        }
    }

    /// <summary>
    /// The null check skips raising when no subclass handler is attached; the other forwarders
    /// below follow the same pattern.
    /// </summary>
    protected virtual void InternalPanelOpenedHandler(DynamicControl panel)
    {
        if (PanelOpened != null)
        {
            PanelOpened(panel);
        }
    }

    protected virtual void InternalPanelClosedHandler(DynamicControl panel)
    {
        if (PanelClosed != null)
        {
            PanelClosed(panel);
        }
    }

    protected virtual void InternalBuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (BuildQueueChanged != null)
        {
            BuildQueueChanged(type, cityId, list);
        }
    }

    protected virtual void InternalBuildingManagerChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (BuildingManagerChanged != null)
        {
            BuildingManagerChanged(type, cityId, list);
        }
    }

    protected virtual void InternalUnitsQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (UnitsQueueChanged != null)
        {
            UnitsQueueChanged(type, cityId, list);
        }
    }

    protected virtual void InternalUnitsManagerChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        if (UnitsManagerChanged != null)
        {
            UnitsManagerChanged(type, cityId, list);
        }
    }

    protected virtual void InternalResearchQueueChangedHandler(UpdateTypes v1, List<string> v2)
    {
        if (ResearchQueueChanged != null)
        {
            ResearchQueueChanged(v1, v2);
        }
    }

    protected virtual void InternalResearchChangedHandler(UpdateTypes v1, List<ResearchType> v2)
    {
        if (ResearchChanged != null)
        {
            ResearchChanged(v1, v2);
        }
    }

    protected virtual void InternalViewChangedHandler()
    {
        if (ViewChanged != null)
        {
            ViewChanged();
        }
    }

    public virtual void Start()
    {
        PrepareEvents();

        // These resets run after PrepareEvents, so a restarted advisor keeps none of the flags a
        // previous run set.
        forceStopUpdate = false;
        isForceArrowDirection = false;

        boundingScroll = null;
        scrollBounds = Vector2.zero;

        _cachedDepth = Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentInChildren<UIWidget>().depth;

        TargetView = null;
        TargetWidget = null;
        // The target setters reset the arrow only when it was set; this line guarantees the
        // sentinel regardless.
        ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    protected Vector3 ArrowDirection
    {
        get { return _arrowDirection; }
        set { _arrowDirection = value; }
    }

    /// <summary>
    /// From the sentinel it snaps: viewport y above 0.5 (upper half) gives 180, otherwise 0. After
    /// that it turns z toward that angle at 500 degrees per second. Example: z = 0, target moves to
    /// y = 0.8, deltaTime 0.02 gives z = 10, and z reaches 180 after 18 such frames.
    /// </summary>
    private void UpdateArrowDirection(Vector3 viewportPos)
    {
        if (isForceArrowDirection)
            return;

        if (float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
        {
            if (viewportPos.y > 0.5f)
            {
                ArrowDirection = _downDirection;
            }
            else
            {
                ArrowDirection = Vector3.zero;
            }
        }
        else
        {
            float value = ArrowDirection.z;

            if (viewportPos.y > 0.5f && value < 180)
            {
                value += 500 * Time.deltaTime;
            }

            if (viewportPos.y <= 0.5f && value > 0)
            {
                value -= 500 * Time.deltaTime;
            }

            // The clamp trims the overshoot on the last step, e.g. 175 + 10 = 185 becomes 180.
            value = Mathf.Clamp(value, 0.0f, 180.0f);

            ArrowDirection = new Vector3(0.0f, 0.0f, value);
        }
    }

    public virtual void UpdateAdvisor()
    {
        if(forceStopUpdate)
            return;

        // A building view wins over a widget when both are set.
        if (TargetView != null)
        {
            if (TargetView.SpriteRndr != null)
            {
                Vector4 viewportPos = Camera.main.WorldToViewportPoint(TargetView.transform.position);

                float width = TargetView.SpriteRndr.sprite.bounds.size.x;
                float height = TargetView.SpriteRndr.sprite.bounds.size.y;

                // A point offset by the sprite's full width and height; half the viewport distance
                // to it becomes the target's half extents. Example: x at 0.40 and offset x at 0.50
                // give a half width of 0.05.
                Vector3 bottomRightPoint = Camera.main.WorldToViewportPoint(TargetView.transform.position + new Vector3(width, height, 0.0f));

                width = Mathf.Abs(bottomRightPoint.x - viewportPos.x)/2.0f;
                height = Mathf.Abs(bottomRightPoint.y - viewportPos.y) / 2.0f;
                
                // z keeps the half width and w keeps the half height.
                viewportPos = new Vector4(viewportPos.x, viewportPos.y, width, height);

                UpdateArrowDirection(viewportPos);

                // Position, half size and rotation are pushed and the screen is shown again on
                // every call while a target exists.
                TutorialScreenManager.AdvisorUnborderedScreen.UpdatePosition(viewportPos);
                TutorialScreenManager.AdvisorUnborderedScreen.ForceArrowRotation(ArrowDirection);
                TutorialScreenManager.Show(TutorialScreenManager.AdvisorUnborderedScreen);
            }
        }
        else if (TargetWidget != null)
        {
            Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(TargetWidget);

            if (boundingScroll != null)
            {
                scrollBounds = TutorialHelper.GetVerticalBoundsPositions(boundingScroll.UIWidget);
                // Only y is clamped; x and the packed size in z and w pass through unchanged.
                viewportPos = new Vector4(viewportPos.x, Mathf.Clamp(viewportPos.y, scrollBounds.x, scrollBounds.y), viewportPos.z, viewportPos.w);
            }

            UpdateArrowDirection(viewportPos);

            TutorialScreenManager.AdvisorUnborderedScreen.UpdatePosition(viewportPos);
            TutorialScreenManager.AdvisorUnborderedScreen.ForceArrowRotation(ArrowDirection);
            TutorialScreenManager.Show(TutorialScreenManager.AdvisorUnborderedScreen);
        }
        else
        {
            // With no target the arrow goes back to the sentinel, so the next target snaps instead
            // of easing.
            if (!float.IsPositiveInfinity(ArrowDirection.sqrMagnitude))
            {
                ArrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            }
        }
    }

    /// <summary>
    /// Clearing events during a raise does not stop other handlers already in that raise, because
    /// the delegate being invoked was read before the field was nulled.
    /// </summary>
    public virtual void Stop()
    {
        ClearEvents();

        //stop advisor
        TutorialManager.Instance.SetActiveAdvisor(null);
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

        //clear data
        TargetView = null;
        TargetWidget = null;

        boundingScroll = null;
    }

    /// <summary>
    /// Removing before adding keeps exactly one subscription per forwarder, however many times
    /// Start runs.
    /// </summary>
    private void PrepareEvents()
    {
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelOpened += InternalPanelOpenedHandler;

        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
        PanelManager.Instance.PanelClosed += InternalPanelClosedHandler;

        CoreBase.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
        CoreBase.Game.BuildingManager.QueueChanged += InternalBuildQueueChangedHandler;

        CoreBase.Game.BuildingManager.Changed -= InternalBuildingManagerChangedHandler;
        CoreBase.Game.BuildingManager.Changed += InternalBuildingManagerChangedHandler;

        CoreBase.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
        CoreBase.Game.ResearchManager.QueueChanged += InternalResearchQueueChangedHandler;

        CoreBase.Game.ResearchManager.Changed -= InternalResearchChangedHandler;
        CoreBase.Game.ResearchManager.Changed += InternalResearchChangedHandler;

        CoreBase.Game.UnitsManager.Changed -= InternalUnitsManagerChangedHandler;
        CoreBase.Game.UnitsManager.Changed += InternalUnitsManagerChangedHandler;

        CoreBase.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;
        CoreBase.Game.UnitsManager.QueueChanged += InternalUnitsQueueChangedHandler;

        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
        ViewSwitcher.Instance.Changed += InternalViewChangedHandler;

        // Subscribers left on the protected events by an earlier run are dropped here, before the
        // subclass adds new ones.
        ClearEvents();
    }

    /// <summary>
    /// Every step event is cleared here, so no handler stays subscribed across Stop and Start.
    /// </summary>
    private void ClearEvents()
    {
        PanelOpened = null;
        PanelClosed = null;
        BuildQueueChanged = null;
        BuildingManagerChanged = null;
        ResearchQueueChanged = null;
        ResearchChanged = null;
        UnitsManagerChanged = null;
        UnitsQueueChanged = null;
        ViewChanged = null;
    }
}
