/*
 * Points the tutorial's spotlight screens at specific UI controls and city objects. Most Focus
 * methods first show the shaded screen, then walk a panel's child hierarchy to find the target.
 * They turn its bounds into a viewport rectangle, pass that rectangle and the target object to a
 * spotlight screen, and show it. Lookup failures go to ErrorHandler, which logs the error, shows
 * the empty screen and raises a game error. Focusing a quest-list item can wait for a panel
 * Created event and then a scroll-position event, so the quest id and the target widgets are
 * carried between those callbacks in static fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using NetworkManager;

public static class TutorialHelper
{
    /// <summary>
    /// Target object for the quest-list spotlight. It is set while the list is searched and cleared
    /// once the spotlight is shown, either immediately or in the scroll handler; a null after the
    /// search means no matching item was found.
    /// </summary>
    private static UIWidget _targetWidget;
    /// <summary>
    /// Widget whose bounds place the spotlight after the quest list has scrolled;
    /// FocusOnQuestListScrollPositionChangedHandler reads it.
    /// </summary>
    private static UIWidget _tutorialRectWidget;
    /// <summary>
    /// Quest id carried from FocusOnQuestListItem to the deferred handler; -1 means none is
    /// pending, and the handler resets it to -1 when it consumes it.
    /// </summary>
    private static int _questId = -1;

    /// <summary>
    /// Shared failure path: logs the message, replaces whatever tutorial screen is showing with the
    /// empty one, then reports the tutorial error code through the game's error call with every
    /// other argument null.
    /// </summary>
    public static void ErrorHandler(string error)
    {
        CoreBase.LogWarning("Error in tutorial. : <" + error + ">");
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        CoreBase.Game.GameError(LanguageDefaults.Common.TutorialErrorCode,null,null,null,null);
    }

    /// <summary>
    /// Projects worldCorners[0] (bottom-left) and worldCorners[2] (top-right) through the NGUI
    /// camera and returns (centerX, centerY, width, height) in viewport units, where 0..1 spans the
    /// camera view. Example: corners at (0.2, 0.4) and (0.4, 0.5) give (0.3, 0.45, 0.2, 0.1).
    /// </summary>
    public static Vector4 GetViewportPosFromWidget(UIWidget widget)
    {
        Vector3 leftBottomViewPosition = Ngui.Camera.WorldToViewportPoint(widget.worldCorners[0]);
        Vector3 topRightViewPosition = Ngui.Camera.WorldToViewportPoint(widget.worldCorners[2]);
        float height = topRightViewPosition.y - leftBottomViewPosition.y;
        float width = topRightViewPosition.x - leftBottomViewPosition.x;
        return new Vector4((leftBottomViewPosition.x + topRightViewPosition.x) / 2f,
                        (topRightViewPosition.y + leftBottomViewPosition.y) / 2f, width, height);
    }

    /// <summary>
    /// Returns the widget's bottom and top viewport y as (bottomY, topY), using the same two
    /// corners as GetViewportPosFromWidget.
    /// </summary>
    public static Vector2 GetVerticalBoundsPositions(UIWidget widget)
    {
        Vector3 leftBottomViewPosition = Ngui.Camera.WorldToViewportPoint(widget.worldCorners[0]);
        Vector3 topRightViewPosition = Ngui.Camera.WorldToViewportPoint(widget.worldCorners[2]);
        return new Vector2(leftBottomViewPosition.y, topRightViewPosition.y);
    }

    /// <summary>
    /// Closes every open panel before measuring the left panel's quest button, then spotlights that
    /// button with the bordered rectangle screen.
    /// </summary>
    public static void FocusOnQuestButton()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        PanelManager.CloseAll();
        UIWidget quest = Ngui.gui.LeftPanel.QuestButtonGameObject.GetComponent<UIWidget>();
        Vector4 vectorPos = GetViewportPosFromWidget(quest);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(quest.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Finds a child texture drawn with one of the two click-effect shaders, searching inactive
    /// children as well. It then toggles that texture's object on and off once per second while the
    /// input blocker still targets this object. It ends at once when no such texture exists, and
    /// stops when the target is destroyed or the blocker is retargeted.
    /// </summary>
    private static IEnumerator AnimationRoutine(GameObject target)
    {
        if (target == null)
            yield break;
        UITexture[] textures = target.GetComponentsInChildren<UITexture>(true);
        GameObject effect = null;
        foreach (UITexture tex in textures)
        {
            // Textures without a material or shader are skipped, because reading the shader name
            // would otherwise throw.
            if (tex.material == null || tex.material.shader == null)
                continue;
            if (tex.material.shader.name.Equals("Custom/GUIEffects/ClickEffectShader") ||
                tex.material.shader.name.Equals("Custom/GUIEffects/ClickEffectWithMaskShader"))
            {
                // The loop does not break, so if several textures match, the last one found is the
                // one that blinks.
                effect = tex.gameObject;
            }
        }
        while (effect != null && target != null && Ngui.gui.InputBlockerPanel.TargetObject == target)
        {
            effect.SetActive(!effect.activeSelf);
            yield return new WaitForSeconds(1.0f);
        }
        yield break;
    }

    /// <summary>
    /// Walks BuildingPanel → BuildingContent → CommonBuildingContent → Scroll →
    /// BuildingImproveBlock and hands the block on; a null or hidden block is reported by
    /// FocusOnStartForResourcesBtnInImproveBlock.
    /// </summary>
    public static void FocusOnBuildForResourcesButton(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null)
        {
            ErrorHandler("panel is not building panel");
            return;
        }

        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        CommonBuildingContent commonContent = buildingContent.FindChild<CommonBuildingContent>();
        Scroll scroll = commonContent.FindChild<Scroll>();
        BuildingImproveBlock improveBlock = scroll.FindChild<BuildingImproveBlock>();
        FocusOnStartForResourcesBtnInImproveBlock(improveBlock);
    }

    /// <summary>
    /// Walks UnitPanel → CommonUnitContent → Scroll → BarrackTrainBlock, sets the block's slider to
    /// its maximum, then reuses the improve-block spotlight, since BarrackTrainBlock is passed as
    /// an ImproveBlock. The shaded screen is shown by that call, not here.
    /// </summary>
    public static void FocusOnTrainForResourcesButton(DynamicControl panel, int numberOfUnits)
    {
        UnitPanel unitPanel = panel as UnitPanel;
        if (unitPanel == null)
        {
            ErrorHandler("panel is not building panel");
            return;
        }

        CommonUnitContent commonContent = unitPanel.FindChild<CommonUnitContent>();
        Scroll scroll = commonContent.FindChild<Scroll>();
        BarrackTrainBlock barrackBlock = scroll.FindChild<BarrackTrainBlock>();
        barrackBlock.Slider.SetMaxSliderValue();
        FocusOnStartForResourcesBtnInImproveBlock(barrackBlock);
    }

    /// <summary>
    /// Shows the shaded screen before validating, so a missing or hidden block is reported with the
    /// shade already shown. The rectangle is taken from the UIButton found inside the improve
    /// button object, not from the outer widget, and it is shown on the arrow-forcing variant of
    /// the bordered screen.
    /// </summary>
    public static void FocusOnStartForResourcesBtnInImproveBlock(ImproveBlock improveBlock)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        if (improveBlock == null || !improveBlock.Visible)
        {
            ErrorHandler("improve Block not exist or not visible");
            return;
        }
        UIWidget improveBtn = improveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
        UIButton improveTextBtn = improveBtn.GetComponentInChildren<UIButton>();
        UIWidget improveTextWidget = improveTextBtn.GetComponent<UIWidget>();
        Vector4 vectorPos = GetViewportPosFromWidget(improveTextWidget);
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.ForceArrowRotation(new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity));
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateTargetGameObject(improveTextWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen);
    }
    /// <summary>
    /// An unexpected panel type is only logged and every panel is closed; ErrorHandler and the game
    /// error are not used here. The quest id is parked in _questId so that the parameterless
    /// handler can read it later.
    /// </summary>
    public static void FocusOnQuestListItem(DynamicControl panel, int questId)
    {
        QuestListPanel questListPanel = panel as QuestListPanel;
        if (questListPanel == null)
        {
            CoreBase.Log("ERROR: panel is not quest list panel");
            PanelManager.CloseAll();
            return;
        }
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        _questId = questId;
        // While the panel reports its update as locked, the lookup waits for the panel's Created
        // event; otherwise it runs now.
        if (questListPanel.IsUpdateLocked)
        {
            questListPanel.Created += FocusOnQuestListItemAfterPanelCreation;
        }
        else
        {
            FocusOnQuestListItemAfterPanelCreation();
        }
    }

    /// <summary>
    /// Reads the active panel from PanelManager because, when it runs as a Created handler, it
    /// receives no arguments. It consumes _questId and unsubscribes itself, which is a no-op when
    /// it was called directly, since removing an absent delegate does nothing in C#. A matching
    /// QuestListItem sitting directly under BackgroundControl is spotlighted at once. Otherwise the
    /// scroll is searched and moved to the item, and the spotlight is placed later.
    /// </summary>
    public static void FocusOnQuestListItemAfterPanelCreation()
    {
        QuestListPanel questListPanel = PanelManager.Instance.ActivePanel as QuestListPanel;
        if (questListPanel == null)
        {
            CoreBase.Log("ERROR: panel is not quest list panel");
            PanelManager.CloseAll();
            return;
        }
        int questId = _questId;
        _questId = -1;
        questListPanel.Created -= FocusOnQuestListItemAfterPanelCreation;
        BackgroundControl backgroundControl = questListPanel.FindChild<BackgroundControl>();
        QuestListItem completedQuestListItem = backgroundControl.FindChild<QuestListItem>();
        // Cleared first so that, on the scroll path, a null after the loop means the quest was not
        // found.
        _targetWidget = null;
        if (completedQuestListItem != null && completedQuestListItem.Quest.Id == questId)
        {
            GameObject tutorialRectGameObject = completedQuestListItem.TutorialRectGameObject;
            if (tutorialRectGameObject == null)
            {
                ErrorHandler("no background on quest item in quest list");
                return;
            }
            UIWidget tutorialRectWidget = tutorialRectGameObject.GetComponent<UIWidget>();
            if (tutorialRectWidget == null)
            {
                ErrorHandler("no widget on background object on quest item in quest list");
                return;
            }
            Vector4 vectorPos = GetViewportPosFromWidget(tutorialRectWidget);
            _targetWidget = completedQuestListItem.UIWidget;
            // Uses the item's tutorial rect for the bounds but the whole item widget as the
            // target, with the (0.3, -0.04) offset argument.
            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos, new Vector2(0.3f, -0.04f));
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(_targetWidget.gameObject);
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
            // Converts the viewport size into pixels for the input blocker's animation effect; for
            // example, a width of 0.25 on a 1920-pixel screen gives 480.
            Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * vectorPos.z);
            Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * vectorPos.w);
            // This path ends synchronously, so no scroll handler needs the target and it is
            // cleared here.
            _targetWidget = null;
            return;
        }
        //Focusing on quest in the list with widget for comlete or take reward
        Scroll scroll = backgroundControl.FindChild<Scroll>();
        int height = 0;
        int objHeight = 0;
        bool found = false;
        // height sums every scroll child, while objHeight sums only the children before the first
        // matching quest item. Each child's height comes from its UIWidget, or else from its
        // UIPanel height truncated to int.
        List<DynamicControl> children = scroll.GetChilds<DynamicControl>();
        foreach (DynamicControl obj in children)
        {
            int resultHeight = (obj.UIWidget != null) ? obj.UIWidget.height : (int)obj.UIPanel.height;
            height += resultHeight;
            // Only the first QuestListItem whose quest id matches is taken, because found blocks
            // later matches.
            if (!found && obj is QuestListItem && (obj as QuestListItem).Quest.Id == questId)
            {
                found = true;
                GameObject tutorialRectGameObject = (obj as QuestListItem).TutorialRectGameObject;
                if (tutorialRectGameObject != null)
                {
                    _tutorialRectWidget = tutorialRectGameObject.GetComponent<UIWidget>();
                }
                if (_tutorialRectWidget == null)
                {
                    _tutorialRectWidget = _targetWidget;
                }
                // The item's own widget becomes the spotlight target, while _tutorialRectWidget
                // supplies the bounds.
                _targetWidget = obj.UIWidget;
            }
            // found is already set for the matching item, so its own height is left out and
            // objHeight ends at the item's top edge. Example: with children of height 100, 120 and
            // 80 and a match on the second, objHeight is 100 and height is 300.
            if (!found)
            {
                objHeight += resultHeight;
            }
        }
        if (_targetWidget == null)
        {
            ErrorHandler(string.Format("quest list item for questId <{0}> not found", questId));
            return;
        }
        // Continuing the example, 100 / 300 ≈ 0.333 becomes the y of the scroll reset position.
        float normalizedValue = (float)objHeight / (float)height;
        // Subscribing before ResetPosition lets the position change caused by the reset trigger
        // the spotlight, which then measures the item in its scrolled place.
        scroll.ScrollPositionChanged += FocusOnQuestListScrollPositionChangedHandler;
        scroll.ResetPosition(new Vector2(0, normalizedValue));
    }

    /// <summary>
    /// One-shot: it unsubscribes first so later scrolls, including the user's, do not move the
    /// spotlight, and it ignores byUser. It uses the (0.3, 0) offset rather than the direct path's
    /// (0.3, -0.04), then clears _targetWidget.
    /// </summary>
    private static void FocusOnQuestListScrollPositionChangedHandler(bool byUser, ListBox listBox)
    {
        Scroll scroll = listBox as Scroll;
        scroll.ScrollPositionChanged -= FocusOnQuestListScrollPositionChangedHandler;
        Vector4 vectorPos = GetViewportPosFromWidget(_tutorialRectWidget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos, new Vector2(0.3f, 0));
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(_targetWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        _targetWidget = null;
    }

    /// <summary>
    /// Forces a scroll Update, then after one frame subscribes the handler and resets the scroll to
    /// (0, 1); the spotlight itself is placed in ScrollPositionChangedHandler.
    /// </summary>
    public static void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        QuestPanel questPanel = panel as QuestPanel;
        if (questPanel == null)
        {
            ErrorHandler("panel is not quest panel");
            return;
        }

        BackgroundControl backgroundControl = questPanel.FindChild<BackgroundControl>();
        Scroll scroll = backgroundControl.FindChild<Scroll>();

        scroll.Update();
        //waiting one frame for correct scroll size and position
        Helper.WaitFrame(1, () =>
        {
            scroll.ScrollPositionChanged += ScrollPositionChangedHandler;
            scroll.ResetPosition(new Vector2(0,1));
        }, null);
    }

    /// <summary>
    /// One-shot handler: removes itself, then spotlights the take-quest button of the
    /// QuestAwardBlock inside the scroll.
    /// </summary>
    private static void ScrollPositionChangedHandler(bool byUser, ListBox listBox)
    {
        Scroll scroll = listBox as Scroll;
        scroll.ScrollPositionChanged -= ScrollPositionChangedHandler;
        QuestAwardBlock questAwardBlock = scroll.FindChild<QuestAwardBlock>();
        UIWidget takeQuestButtonWidget = questAwardBlock.TakeQuestButtonGameObject.GetComponent<UIWidget>();
        Vector4 vectorPos = GetViewportPosFromWidget(takeQuestButtonWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(takeQuestButtonWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Takes the award button of the first list item whose quest id matches. A missing item and a
    /// button whose widget reports isVisible false are reported as separate errors.
    /// </summary>
    public static void FocusOnTakeRewardButton(DynamicControl panel, int questId)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        QuestListPanel questPanel = panel as QuestListPanel;
        if (questPanel == null)
        {
            ErrorHandler("panel is not quest panel");
            return;
        }

        BackgroundControl backgroundControl = questPanel.FindChild<BackgroundControl>();
        Scroll scroll = backgroundControl.FindChild<Scroll>();
        List<QuestListItem> questItems = scroll.GetChilds<QuestListItem>();
        UIWidget takeQuestButtonWidget = null;
        foreach (QuestListItem questListItem in questItems)
        {
            if (questListItem.Quest.Id == questId)
            {
                takeQuestButtonWidget = questListItem.AwardButtonGameObject.GetComponent<UIWidget>();
                break;
            }
        }
        if (takeQuestButtonWidget == null)
        {
            ErrorHandler(string.Format("quest item for questId <{0}> not found", questId));
            return;
        }
        if (!takeQuestButtonWidget.isVisible)
        {
            ErrorHandler(string.Format("take reward button on quest item with questId <{0}> not visible", questId));
            return;
        }
        Vector4 vectorPos = GetViewportPosFromWidget(takeQuestButtonWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(takeQuestButtonWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Everything is measured inside the TutorialShowPlacement callback. cellView is checked again
    /// there because a Unity object destroyed in the meantime compares equal to null. The
    /// CircleCollider2D is required because its radius sizes the spotlight.
    /// </summary>
    public static void FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType type)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        CellView cellView = CityView_v2.Instance.GetRandomCellViewOfType(type);
        if (cellView == null)
        {
            ErrorHandler(string.Format("no empty cell of type <{0}> for building", type));
            return;
        }
        CircleCollider2D collider = cellView.GetComponent<CircleCollider2D>();
        if (collider != null)
        {
            CityView_v2.Instance.TutorialShowPlacement(cellView.PlacementId, () =>
            {
                if (cellView == null)
                {
                    ErrorHandler(string.Format("no empty cell of type <{0}> for building", type));
                    return;
                }
                // Camera.main, not the NGUI camera, projects these world-space city objects.
                Vector3 cellViewCenterPoint = Camera.main.WorldToViewportPoint(cellView.transform.position);
                Vector3 cellViewBorderPoint = Camera.main.WorldToViewportPoint(cellView.transform.position +
                                                                          new Vector3(collider.radius, 0, 0));
                // Twice the viewport distance from the center to a point one radius to the right
                // gives the circle's diameter; the height passed is half of it. Example: a center
                // x of 0.5 and a border x of 0.6 give a width of 0.2 and a height of 0.1.
                float width = 2 * Mathf.Abs(cellViewBorderPoint.x - cellViewCenterPoint.x);
                TutorialScreenManager.SpotUnborderedScreen.UpdatePosition(new Vector4(cellViewCenterPoint.x, cellViewCenterPoint.y, width, width/2));
                TutorialScreenManager.SpotUnborderedScreen.UpdateTargetGameObject(cellView.gameObject);
                cellView.Animation.SetActive(true);
                TutorialScreenManager.Show(TutorialScreenManager.SpotUnborderedScreen);
            });
        }
        else
        {
            ErrorHandler("no collider on cell view");
        }
    }

    /// <summary>
    /// Repeats start, wait three seconds, stop while the input blocker targets the cell. If the
    /// target changed during the wait, it exits without calling StopClickAnimation.
    /// </summary>
    private static IEnumerator CellClickAnimationRoutine(CellView cell)
    {
        if (cell == null)
            yield break;
        while (Ngui.gui.InputBlockerPanel.TargetObject == cell.gameObject)
        {
            cell.StartClickAnimation();
            yield return new WaitForSeconds(3);
            if (Ngui.gui.InputBlockerPanel.TargetObject == cell.gameObject)
            {
                cell.StopClickAnimation();
            }
            else
                yield break;
        }
        yield break;
    }

    /// <summary>
    /// Returns the building view straight away, even though the spotlight is placed later in the
    /// callback; it returns null for a missing view or a missing sprite renderer.
    /// </summary>
    public static BuildingView FocusOnBuildingOfType(DictionaryInfo.BuildingType type)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        BuildingView buildingView = CityView_v2.Instance.GetBuildingViewByType(type, int.MaxValue);
        if (buildingView == null)
        {
            ErrorHandler(string.Format("no building view of type <{0}>", type));
            return null;
        }
        SpriteRenderer sprite = buildingView.SpriteRndr;
        if (sprite != null)
        {
            CityView_v2.Instance.TutorialShowPlacement(buildingView.Building.PlacementId, () =>
            {
                if (buildingView == null)
                {
                    ErrorHandler(string.Format("no building view of type <{0}>", type));
                    return;
                }
                Vector3 buildingViewCenterPos = Camera.main.WorldToViewportPoint(buildingView.transform.position);
                // The sprite's world-space bounds are added to the position to get a corner point,
                // and the projected distances are halved. Example: a center x of 0.5 and a corner
                // x of 0.7 give a width of 0.1.
                float width = sprite.sprite.bounds.size.x;
                float height = sprite.sprite.bounds.size.y;
                Vector3 buildingViewBorderPoint = Camera.main.WorldToViewportPoint(buildingView.transform.position +
                                                                          new Vector3(width, height, 0));
                width = Mathf.Abs(buildingViewBorderPoint.x - buildingViewCenterPos.x) / 2;
                height = Mathf.Abs(buildingViewBorderPoint.y- buildingViewCenterPos.y) / 2;
                TutorialScreenManager.SpotUnborderedScreen.UpdatePosition(new Vector4(buildingViewCenterPos.x, buildingViewCenterPos.y, width, height));
                TutorialScreenManager.SpotUnborderedScreen.UpdateTargetGameObject(buildingView.gameObject);
                TutorialScreenManager.Show(TutorialScreenManager.SpotUnborderedScreen);
                // The coroutine runs on the building view itself, so Unity stops it when that
                // object is destroyed or deactivated.
                buildingView.StartCoroutine(BuildingClickAnimationRoutine(buildingView));
            });
        }
        else
        {
            ErrorHandler(string.Format("no sprite renderer in building view of type <{0}>", type));
            return null;
        }
        return buildingView;
    }

    /// <summary>
    /// Same loop as the cell routine, but with a 0.5 argument to StartClickAnimation and a
    /// one-second wait.
    /// </summary>
    private static IEnumerator BuildingClickAnimationRoutine(BuildingView building)
    {
        if (building == null)
            yield break;
        while (Ngui.gui.InputBlockerPanel.TargetObject == building.gameObject)
        {
            building.StartClickAnimation(0.5f);
            yield return new WaitForSeconds(1f);
            if (Ngui.gui.InputBlockerPanel.TargetObject == building.gameObject)
            {
                building.StopClickAnimation();
            }
            else
                yield break;
        }
        yield break;
    }

    /// <summary>
    /// CommonBuildingContent may sit directly under BuildingContent or inside its TabControl; the
    /// direct child is tried first. The free boost button is selected, and no shaded screen is
    /// shown here.
    /// </summary>
    public static void FocusOnFreeBoostButtonInBuildingProgressBlock(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null)
        {
            ErrorHandler("Panel is not building panel");
            return;
        }
        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        CommonBuildingContent commonContent = buildingContent.FindChild<CommonBuildingContent>();
        if (commonContent == null)
        {
            TabControl tabControl = buildingContent.FindChild<TabControl>();
            commonContent = tabControl.FindChild<CommonBuildingContent>();
        }
        Scroll scroll = commonContent.FindChild<Scroll>();
        BuildingProgressBlock progressBlock = scroll.FindChild<BuildingProgressBlock>();

        FocusOnBoostButtonInProgressBlock(progressBlock, true);
    }

    /// <summary>
    /// Training progress is found through the TabControl's BarrackTrainContent, and the paid boost
    /// button is selected by passing free as false.
    /// </summary>
    public static void FocusOnBoostButtonInUnitTrainProgressBlock(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null)
        {
            ErrorHandler("Panel is not building panel");
            return;
        }
        BuildingContent buildingContent = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = buildingContent.FindChild<TabControl>();
        BarrackTrainContent barrackTrainContent = tabControl.FindChild<BarrackTrainContent>();
        BarrackTrainingProgressBlock progressBlock = barrackTrainContent.FindChild<BarrackTrainingProgressBlock>();

        FocusOnBoostButtonInProgressBlock(progressBlock, false);
    }

    /// <summary>
    /// free picks FreeBoostButtonGameObject, otherwise BoostButtonGameObject. A missing button
    /// object is reported, but a button without a UIWidget returns silently with no spotlight.
    /// </summary>
    public static void FocusOnBoostButtonInProgressBlock(ProgressBlock progressBlock, bool free = true)
    {
        GameObject buttonObj = null;
        if (free)
        {
            buttonObj = progressBlock.FreeBoostButtonGameObject;
        }
        else
        {
            buttonObj = progressBlock.BoostButtonGameObject;
        }

        if (buttonObj == null)
        {
            ErrorHandler("free boost btn in progress block not found");
            return;
        }

        UIWidget buttonWidget = buttonObj.GetComponent<UIWidget>();
        if (buttonWidget == null)
        {
            return;
        }

        Vector4 vectorPos = GetViewportPosFromWidget(buttonWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(buttonWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Clearing the blocker's target first also ends any click-animation loop above, since those
    /// loops compare against TargetObject. Only the first store item of the given building type is
    /// used; if none matches, nothing is shown and no error is raised.
    /// </summary>
    public static void FocusOnBuildingInBuildingStoreOfType(DynamicControl panel, DictionaryInfo.BuildingType type)
    {
        Ngui.gui.InputBlockerPanel.TargetObject = null;
        BuildingsStorePanel storePanel = panel as BuildingsStorePanel;
        if (storePanel == null)
        {
            ErrorHandler("panel is not bulding store panel");
            return;
        }
        BuildingStoreContent buildingStoreContent = storePanel.FindChild<BuildingStoreContent>();
        Scroll scroll = buildingStoreContent.FindChild<Scroll>();   
        List<BuildingsStoreItem> storeItems = scroll.GetChilds<BuildingsStoreItem>();
        foreach (BuildingsStoreItem storeItem in storeItems)
        {
            if (storeItem.Building.Type == type)
            {
                GameObject rectGameObject = storeItem.TutorialRectGameObject;
                if (rectGameObject == null)
                {
                    ErrorHandler("no tutorial rect on building store item");
                    return;
                }
                UIWidget rectWidget = rectGameObject.GetComponent<UIWidget>();
                if (rectWidget == null)
                {
                    ErrorHandler("no widget on tutorial rect object on building store item");
                    return;
                }
                Vector4 vectorPos = GetViewportPosFromWidget(rectWidget);

                // The bounds come from the item's tutorial rect, while the target is the whole
                // item widget; the animation effect is then sized in pixels the same way as in the
                // quest list.
                TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos, new Vector2(0.3f, 0));
                TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(storeItem.UIWidget.gameObject);
                TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
                Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * vectorPos.z);
                Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * vectorPos.w);
                return;
            }
        }
    }

    /// <summary>
    /// Every progress item is scanned with no break, so the last building item of this type wins.
    /// The spotlight is measured on the first child's UIWidget when it has one, otherwise on the
    /// boost widget itself, but the boost widget stays the target.
    /// </summary>
    public static void FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType type)
    {
        Ngui.gui.InputBlockerPanel.TargetObject = null;
        UIWidget freeBoostWidget = null;
        foreach (ProgressItem groupedItems in Ngui.gui.ProgressWidget.Items.Items)
        {
            BuildingProgressItem progItem = groupedItems as BuildingProgressItem;
            if (progItem == null || progItem.QueueData.Building.Type != type)
            {
                continue;
            }
            freeBoostWidget = progItem.FreeBoostGameObject.GetComponent<UIWidget>();
        }

        if (freeBoostWidget == null)
        {
            ErrorHandler("free boost button in progress widget not found");
            return;
        }
		Transform fBGO = freeBoostWidget.transform.GetChild(0);
		if (fBGO == null || fBGO.GetComponent<UIWidget>() == null)
		    fBGO =freeBoostWidget.transform;

        Vector4 vectorPos = GetViewportPosFromWidget(fBGO.GetComponent<UIWidget>());
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(freeBoostWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Same search as the building variant, over research progress items, but it shows the shaded
    /// screen instead of clearing the input blocker's target.
    /// </summary>
    public static void FocusOnResearchFreeBoostInProgressWidget(Braredex.Vikings.Server.API.Dictionary.ResearchType type)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        UIWidget freeBoostWidget = null;
        foreach (ProgressItem groupedItems in Ngui.gui.ProgressWidget.Items.Items)
        {
            ResearchProgressItem progItem = groupedItems as ResearchProgressItem;
            if (progItem == null || progItem.QueueData.Research.Type != type)
            {
                continue;
            }
            freeBoostWidget = progItem.FreeBoostGameObject.GetComponent<UIWidget>();
        }

        if (freeBoostWidget == null)
        {
            ErrorHandler("free boost button in progress widget not found");
            return;
        }
        Transform fBGO = freeBoostWidget.transform.GetChild(0);
        if (fBGO == null || fBGO.GetComponent<UIWidget>() == null)
            fBGO = freeBoostWidget.transform;

        Vector4 vectorPos = GetViewportPosFromWidget(fBGO.GetComponent<UIWidget>());
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(freeBoostWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Same as the building variant, but it matches training progress items by unit type.
    /// </summary>
    public static void FocusOnUnitTrainFreeBoostInProgressWidget(Braredex.Vikings.Server.API.Dictionary.UnitType type)
    {
        Ngui.gui.InputBlockerPanel.TargetObject = null;
        UIWidget freeBoostWidget = null;
        foreach (ProgressItem groupedItems in Ngui.gui.ProgressWidget.Items.Items)
        {
            TrainingProgressItem progItem = groupedItems as TrainingProgressItem;
            if (progItem == null || progItem.QueueData.Unit.Type != type)
            {
                continue;
            }
            freeBoostWidget = progItem.FreeBoostGameObject.GetComponent<UIWidget>();
        }

        if (freeBoostWidget == null)
        {
            ErrorHandler("free boost button in progress widget not found");
            return;
        }
		Transform fBGO = freeBoostWidget.transform.GetChild(0);
		if (fBGO == null || fBGO.GetComponent<UIWidget>() == null)
		    fBGO =freeBoostWidget.transform;

        Vector4 vectorPos = GetViewportPosFromWidget(fBGO.GetComponent<UIWidget>());
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(freeBoostWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Uses the first march progress item without any type filter, breaking out of the loop as soon
    /// as one is found.
    /// </summary>
    public static void FocusOnMarchBoostInProgressWidget()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        UIWidget boostWidget = null;
        foreach (ProgressItem groupedItems in Ngui.gui.ProgressWidget.Items.Items)
        {
            MarchProgressItem progItem = groupedItems as MarchProgressItem;
            if (progItem == null)
            {
                continue;
            }
            boostWidget = progItem.FreeBoostGameObject.GetComponent<UIWidget>();
            break;
        }

        if (boostWidget == null)
        {
            ErrorHandler("free boost button in progress widget not found");
            return;
        }
		Transform fBGO = boostWidget.transform.GetChild(0);
		if (fBGO == null || fBGO.GetComponent<UIWidget>() == null)
		    fBGO =boostWidget.transform;

        Vector4 vectorPos = GetViewportPosFromWidget(fBGO.GetComponent<UIWidget>());
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(vectorPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(boostWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }
}
