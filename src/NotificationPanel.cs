/*
 * Drives an on-screen notification strip that slides in, shows either plain text or a row of
 * reward icons plus a text line for one item, waits, and slides back out. A three-value state
 * field controls when a show may start: TryToShowNotification only starts a show from Free. The
 * collapse callback moves on to the next item in Items, or returns the panel to Free when Items is
 * empty. Delays between steps share one coroutine slot on CoreBase.Instance, so starting a new
 * delay cancels the pending one. Each slide is a TweenPosition component that is added for one
 * move and destroyed when it finishes.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationPanel : MonoBehaviour
{
    #region State enum

    private enum State
    {
        Hidden,
        Expanded,
        Free,
    }

    #endregion

    /// <summary>
    /// Free means nothing is showing and a new item may start at once. Expanded is set as soon as
    /// the slide-in starts. Hidden covers the pause after a slide-out, until the next item shows or
    /// the panel returns to Free.
    /// </summary>
    private State _state;
    /// <summary>
    /// Set by ForceCollapse and read when the slide-out finishes, to pick AfterForceCloseDuration
    /// over DefaultWaitDuration as the pause before the next item. A Collapse call that finds the
    /// panel not Expanded clears it.
    /// </summary>
    bool _isLastCollapseForce = false;

    public GameObject HideArrow;
    public GameObject ItemsCounter;
    public GameObject DetailArrow;
    public GameObject SimpleNotification;
    public GameObject PresentsNotification;
    public UILabel SimpleTextContainer;
    public UILabel UnitsLabel;
    public UISprite TopBorder;
    public UISprite Background;
    public List<NotificationPresentItem> PresentsList;
    public UITable PresentsTable;
    public UILabel PresentsLabel;
    public UIPanel PresentsTrimPanel;
    public UILabel UnitsDotsLabel;
    public UILabel PresentsDotsLabel;
    /// <summary>
    /// Width of the clip panel, captured once in Awake; the overflow checks in
    /// ClipNotificationContent and RepositionPresents compare against this value, not the live
    /// width.
    /// </summary>
    private float _clipPanelWidth;

    /// <summary>
    /// Both default curves ease from 0 to 1; ExpandCurve drives the slide to y 75 and CollapseCurve
    /// the slide to y 200.
    /// </summary>
    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public AnimationCurve CollapseCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    /// <summary>
    /// Timings in seconds: TweenDuration is the length of each slide and ShowDuration how long a
    /// fully expanded notification stays. The last two are the pause after a normal or a forced
    /// slide-out before the next item is tried.
    /// </summary>
    public float TweenDuration = 0.5f;
    public float ShowDuration = 3.0f;
    public float DefaultWaitDuration = 0.5f;
    public float AfterForceCloseDuration = 1.0f;
    
    /// <summary>
    /// The list the panel reads its next item from; only index 0 is ever taken, and the setter lets
    /// a binding swap in a shared collection.
    /// </summary>
    private EZData.Collection<NotificatonItem> _privateItems = new EZData.Collection<NotificatonItem>(false);
    public EZData.Collection<NotificatonItem> Items
    {
        get { return _privateItems; }
        set { _privateItems = value; }
    }

    /// <summary>
    /// The item on screen; it receives DoExpired when its slide-out completes and stays set until
    /// the next show replaces it.
    /// </summary>
    public NotificatonItem CurrentItem;
    /// <summary>
    /// Starts Free with the top border hidden, so the first TryToShowNotification shows
    /// immediately; PresentsTrimPanel must be assigned because its width is read here.
    /// </summary>
    protected void Awake()
    {
        TopBorder.gameObject.SetActive(false);
        _state = State.Free;
        _isLastCollapseForce = false;
        _clipPanelWidth = PresentsTrimPanel.width;
    }

    #region Expand & collapse

    /// <summary>
    /// Starts the slide-out only from Expanded. From Hidden or Free it only clears the force flag,
    /// so that flag does not lengthen a later pause.
    /// </summary>
    private void Collapse()
    {
        if (_state != State.Expanded)
        {
            _isLastCollapseForce = false;
            return;
        }

        Tween(new Vector3(0, 200, 0), CollapseCurve, OnCollapseComplete);
    }

    /// <summary>
    /// Cancels the pending timer first, usually the ShowDuration wait that would call Collapse, so
    /// the slide-out does not start twice; the flag selects AfterForceCloseDuration for the
    /// following pause.
    /// </summary>
    public void ForceCollapse()
    {
        _isLastCollapseForce = true;
        StopSuspendedAction();
        Collapse();
    }

    /// <summary>
    /// Runs when the slide-out tween ends. The item is marked expired before the wait starts, so
    /// any change made to Items while handling DoExpired is seen when TryToShowNextNotification
    /// reads Items after the pause.
    /// </summary>
    private void OnCollapseComplete()
    {
        if (CurrentItem != null)
        {
            CurrentItem.DoExpired();
        }
        _state = State.Hidden;
        DoSuspendedAction(_isLastCollapseForce ? AfterForceCloseDuration : DefaultWaitDuration, TryToShowNextNotification);
        TopBorder.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// With no argument the head of Items is shown, or nothing if Items is empty; a passed item is
    /// shown even if Items does not hold it. The presents area is filled, or the text label for
    /// non-present items, then the content is clipped and the panel slides in.
    /// </summary>
    private void ShowNotification(NotificatonItem item = null)
    {
        // Example: with item null and Items holding A then B, CurrentItem becomes A; passing C
        // gives C whatever Items holds.
        CurrentItem = item == null ? (Items.Count > 0 ? CurrentItem = Items.GetItem(0) : null) : item;

        if (CurrentItem != null)
        {
            HideAllPresents();
            ShowPresentsFromItem(CurrentItem);
        }

        if (SimpleTextContainer != null)
        {
            if (CurrentItem != null && !CurrentItem.IsPresent)
            {
                SimpleTextContainer.text = CurrentItem.Text;
                SetBackgroundForSimpleNotification();
            }
            else
            {
                SimpleTextContainer.text = string.Empty;
            }
        }
        
        // Runs after the content is filled, because it measures the laid-out table and the label
        // widths that were just set.
        ClipNotificationContent();

        Expand();
    }

    /// <summary>
    /// Shows ellipsis labels and soft clipping when the content is wider than the clip panel. When
    /// only the icons overflow and the text line is empty, it tries fewer table columns instead.
    /// </summary>
    private void ClipNotificationContent()
    {
        // Resets the table position before measuring, because RepositionPresents moves it up by 5
        // when it runs for an earlier item.
        PresentsTable.transform.localPosition = new Vector3(-205, -30, 0);

        Bounds presentsTableBounds = NGUIMath.CalculateRelativeWidgetBounds(PresentsTable.transform);

        // The measure is the distance between the bounds' corners, so height counts as well as
        // width; a table whose diagonal reaches the clip width counts as overflowing.
        bool presentsOverflow = Vector3.Distance(presentsTableBounds.min, presentsTableBounds.max) >= _clipPanelWidth;
        PresentsDotsLabel.text = presentsOverflow ? "..." : string.Empty;

        // The extra 30 units leave room beside the label, and an empty label never counts.
        // Example: a clip width of 400 and a label width of 375 give 405, so the ellipsis shows.
        bool unitsLabelOverflow = (UnitsLabel.width + 30) >= _clipPanelWidth && UnitsLabel.text.Length != 0;
        UnitsDotsLabel.text = unitsLabelOverflow ? "..." : string.Empty;
        // A label that grows in height wraps its text, so it gets no ellipsis even when the width
        // test above matched.
        if (UnitsLabel.overflowMethod == UILabel.Overflow.ResizeHeight)
        {
            UnitsDotsLabel.text = string.Empty;
        }

        if (presentsOverflow || unitsLabelOverflow)
        {
            PresentsTrimPanel.clipping = UIDrawCall.Clipping.SoftClip;
        }
        else
        {
            PresentsTrimPanel.clipping = UIDrawCall.Clipping.None;
        }

        // Only tried when the text line is empty; otherwise the ellipsis and soft clip set above
        // stay in place.
        if (presentsOverflow && UnitsLabel.text.Length == 0)
        {
            RepositionPresents();
        }

        // The table layout is refreshed last, so the final column count and position take effect.
        PresentsTable.repositionNow = true;
        PresentsTable.Reposition();
    }

    /// <summary>
    /// Drops one column at a time and re-lays out and re-measures after each drop, until the table
    /// fits or only one column is left. It also clears the ellipsis and clipping set by the caller.
    /// Example: ten columns with a diagonal of 450 against a width of 400 go to nine, then eight,
    /// and so on until below 400. HideAllPresents restores ten columns on the next show.
    /// </summary>
    private void RepositionPresents()
    {
        PresentsTable.transform.localPosition = new Vector3(-205, -25, 0);
        PresentsDotsLabel.text = string.Empty;
        PresentsTrimPanel.clipping = UIDrawCall.Clipping.None;

        bool presentsOverflow = true;
        while (presentsOverflow && PresentsTable.columns > 1)
        {
            PresentsTable.columns--;
            PresentsTable.repositionNow = true;
            PresentsTable.Reposition();

            Bounds presentsTableBounds = NGUIMath.CalculateRelativeWidgetBounds(PresentsTable.transform);
            presentsOverflow = Vector3.Distance(presentsTableBounds.min, presentsTableBounds.max) >= _clipPanelWidth;
        }
    }
    
    /// <summary>
    /// Called after the post-collapse pause. An empty Items returns the panel to Free, so the next
    /// insert can show directly; otherwise the head item is shown without passing through Free.
    /// </summary>
    private void TryToShowNextNotification()
    {
        if (Items.Count == 0)
        {
            _state = State.Free;
            return;
        }

        ShowNotification(null);
    }

    /// <summary>
    /// Entry point for new items. It is ignored unless the panel is Free, so items that arrive
    /// mid-show wait for the chain started by the collapse callback, which reads Items itself.
    /// </summary>
    public void TryToShowNotification(NotificatonItem notificatonItem)
    {
        if (_state == State.Free)
        {
            ShowNotification(notificatonItem);
        }
    }

    /// <summary>
    /// Resets the presents area before each show. Every icon slot is deactivated and the table goes
    /// back to ten columns, undoing any reduction by RepositionPresents. Both labels are emptied
    /// because ShowPresentsFromItem appends to UnitsLabel with +=.
    /// </summary>
    private void HideAllPresents()
    {
        foreach (NotificationPresentItem present in PresentsList)
        {
            present.gameObject.SetActive(false);
        }

        PresentsTable.columns = 10;
        PresentsTable.Reposition();

        if (UnitsLabel)
        {
            UnitsLabel.text = string.Empty;
        }

        if (PresentsLabel)
        {
            PresentsLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Slot RESOURCES_INDEX_START minus one holds gold and this index holds food; Resource presents
    /// use this index plus the resource's numeric value.
    /// </summary>
    private const int RESOURCES_INDEX_START = 1;
    /// <summary>
    /// Switches between the simple and presents layouts, then fills icon slots and the text line
    /// from item.PresentsList for present items. Icon slots are picked by fixed PresentsList
    /// indices, so the scene list must hold enough entries in that order. Both layout objects must
    /// be assigned, or it returns before changing anything.
    /// </summary>
    private void ShowPresentsFromItem(NotificatonItem item)
    {
        if (item == null)
        {
            return;
        }

        if (!SimpleNotification || !PresentsNotification)
        {
            return;
        }

        if (PresentsLabel)
        {
            PresentsLabel.text = Language.Tasks_Dialog.Reward;
        }

        SimpleNotification.SetActive(!item.IsPresent);
        PresentsNotification.SetActive(item.IsPresent);

        if (!item.IsPresent)
        {
            return;
        }

        // Presents always use the tallest background height, the same value as the largest text
        // case in SetBackgroundForSimpleNotification.
        Background.height = 115;
        // Set when any icon-slot resource (gold, food, resource or warlord) appears; it decides
        // the text line's final layout after the loop.
        bool justResource = false;

        // Unit presents are summed per ItemId and written after the loop, so repeats show as one
        // entry. Example: two presents with the same ItemId and values 3 and 4 give one entry with
        // count 7.
        Dictionary<int, int> unitsAward = new Dictionary<int, int>();
        foreach (Data.PresentData present in item.PresentsList)
        {
            switch (present.Type)
            {
                case PresentType.Unknown:
                    break;
                case PresentType.Gold:
                    SetUnitsParams(isAnyResource: true);
                    PresentsList[RESOURCES_INDEX_START - 1].gameObject.SetActive(true);
                    PresentsList[RESOURCES_INDEX_START - 1].SetValue(Helper.FormatAwardValueWithSeparator(present.Value));
                    justResource = true;
                    break;
                case PresentType.Food:
                    SetUnitsParams(isAnyResource: true);
                    PresentsList[RESOURCES_INDEX_START].gameObject.SetActive(true);
                    PresentsList[RESOURCES_INDEX_START].SetValue(Helper.FormatAwardValueWithSeparator(present.Value));
                    justResource = true;
                    break;
                case PresentType.Unit:
                    if (!unitsAward.ContainsKey(present.ItemId))
                    {
                        unitsAward[present.ItemId] = 0;
                    }
                    unitsAward[present.ItemId] += present.Value;
                    break;
                case PresentType.Resource:
                    SetUnitsParams(isAnyResource: true);
                    // The slot is chosen by the resource's numeric value, offset by
                    // RESOURCES_INDEX_START.
                    PresentsList[RESOURCES_INDEX_START + (int)present.Resource].SetValue(Helper.FormatAwardValueWithSeparator(present.Value));
                    PresentsList[RESOURCES_INDEX_START + (int)present.Resource].gameObject.SetActive(true);
                    justResource = true;
                    break;
                case PresentType.Item:
                    // Text entries use NGUI color tags: a bracketed hex color starts the color and
                    // [-] ends it. Each entry ends with a space so that appended entries stay
                    // apart.
                    UnitsLabel.text += "[C6C2C2]" + Language.Units.Name[(int)present.UnitId].Value + " " + Helper.FormatAwardCountWithSeparator(present.Value) + "[-] ";
                    break;
                case PresentType.Material:
                    SetUnitsParams(isAnyResource: false);
                    // Name first, then the material class in parentheses, colored by
                    // GetColorByItemClass, then the count; SetUnitsParams switches the label to
                    // wrapping at a fixed width.
                    UnitsLabel.text += "[C6C2C2]" + Language.Materials.Name[present.MaterialId].Value + "[-] " +
                                            "[" + GetColorByItemClass(present.MaterialClassType) +  "](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")" + "[-] " +
                                            "[C6C2C2]" + Helper.FormatAwardCountWithSeparator(present.Value) + "[-] ";
                    break;
                case PresentType.Jewel:
                    SetUnitsParams(isAnyResource: false);
                    UnitsLabel.text += "[C6C2C2]" + Language.Jewellery_Dialog.StoneName[present.JewelryId].Value + "[-] " +
                        "[" + GetColorByItemClass(present.MaterialClassType) + "](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")" + "[-] " +
                                            "[C6C2C2]" + Helper.FormatAwardCountWithSeparator(present.Value) + "[-] ";
                    break;
                case PresentType.Pet:
                    // Pet, Berserk and Warlord use their own fixed slots; Berserk's slot index is
                    // its enum value.
                    PresentsList[7].gameObject.SetActive(true);
                    PresentsList[7].SetValue(Helper.FormatAwardValueWithSeparator(present.Value));
                    break;
                case PresentType.Berserk:
                    PresentsList[(int)PresentType.Berserk].gameObject.SetActive(true);
                    PresentsList[(int)PresentType.Berserk].SetValue(Helper.FormatAwardValueWithSeparator(present.Value));
                    break;
                case PresentType.Warlord:
                    SetUnitsParams(isAnyResource: true);
                    PresentsList[9].gameObject.SetActive(true);
                    PresentsList[9].SetValue(Helper.FormatAwardValueWithSeparator(present.Value));
                    justResource = true;
                    break;
                default:
                    break;
            }
        }

        foreach (var unitId in unitsAward.Keys)
        {
            string unitsItem = "[C6C2C2]" + Language.Items.Name[unitId].Value + " " +
                                        Helper.FormatAwardCountWithSeparator(unitsAward[unitId]) + "[-] ";
            UnitsLabel.text += unitsItem;
        }
        
        // Set again after the loop because SetUnitsParams runs once per present and the last call
        // wins; here any icon-slot resource decides the mode. Example: a material followed by gold
        // still ends as ResizeFreely.
        UnitsLabel.overflowMethod = justResource ? UILabel.Overflow.ResizeFreely : UILabel.Overflow.ResizeHeight;
        // With icon resources the text line sits lower, at y -67; without them it moves up to -37.
        UnitsLabel.transform.localPosition = new Vector3(-205, justResource ? -67 : -37);
        // The ellipsis goes to -75 when icon resources are present or the label has grown taller
        // than 45 units, otherwise to -47.
        UnitsDotsLabel.transform.localPosition = new Vector3(200, justResource ? -75 : UnitsLabel.height > 45 ? -75 : -47);
        
        PresentsTable.repositionNow = true;
        PresentsTable.Reposition();
    }

    /// <summary>
    /// Resource presents let the label grow freely. Other text presents fix the width at 394 and
    /// let the label grow downward, which makes the text wrap.
    /// </summary>
    private void SetUnitsParams(bool isAnyResource)
    {
        UnitsLabel.overflowMethod = isAnyResource ? UILabel.Overflow.ResizeFreely : UILabel.Overflow.ResizeHeight;
        if (!isAnyResource)
        {
            UnitsLabel.width = 394;
        }
    }

    /// <summary>
    /// Picks one of three background heights from the text label's height. Example: a height of 40
    /// passes the 36 test and gives 90; 20 gives 65; 60 gives 115.
    /// </summary>
    private void SetBackgroundForSimpleNotification()
    {
        var lines = SimpleTextContainer.height;

        int backGroundHeight;
        
        if (lines >= 54)
        {
            backGroundHeight = 115;
        }
        else if (lines >= 36)
        {
            backGroundHeight = 90;
        }
        else
        {
            backGroundHeight = 65;
        }

        Background.height = backGroundHeight;
    }

    /// <summary>
    /// Returns the hex part of an NGUI color tag; an unknown class falls back to the neutral color
    /// used for the rest of the line.
    /// </summary>
    private string GetColorByItemClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return "886720";
            case MaterialClassType.Epic:
                return "8c0eab";
            case MaterialClassType.Magic:
                return "004ec2";
            case MaterialClassType.Unusual:
                return "1b7e20";
            case MaterialClassType.Usual:
                return "c1c1bf";
            case MaterialClassType.Simple:
                return "666665";
            default:
                return "C6C2C2";
        }
    }

    /// <summary>
    /// The top border is shown even when the panel is already Expanded. The state changes to
    /// Expanded as the tween starts, so a drag or ForceCollapse during the slide-in already sees it
    /// as expanded.
    /// </summary>
    private void Expand()
    {
        TopBorder.gameObject.SetActive(true);

        if (_state == State.Expanded)
        {
            return;
        }

        Tween(new Vector3(0, 75, 0), ExpandCurve, OnExpandComplete);
        _state = State.Expanded;
    }

    /// <summary>
    /// Starts the display timer only once the slide-in ends, so ShowDuration counts from full view;
    /// ForceCollapse cancels this timer.
    /// </summary>
    private void OnExpandComplete()
    {
        _lastTimer = Time.realtimeSinceStartup;
        DoSuspendedAction(ShowDuration, Collapse);
    }

    protected void Update()
    {
    }

    /// <summary>
    /// Each call adds a separate TweenPosition to this object. The component destroys itself after
    /// running the callback, so tweens do not pile up across shows.
    /// </summary>
    private void Tween(Vector3 from, Vector3 to, AnimationCurve curve, Action finished = null)
    {
        TweenPosition tweener = gameObject.AddComponent<TweenPosition>();
        tweener.duration = TweenDuration;
        tweener.animationCurve = curve;
        tweener.from = from;
        tweener.to = to;
        tweener.onFinished.Add(new EventDelegate(() =>
            {
                if (finished != null)
                {
                    finished();
                }
                
                Destroy(tweener);
            }));
    }

    /// <summary>
    /// Slides from the current local position, so a slide started mid-motion continues from where
    /// the panel is.
    /// </summary>
    private void Tween(Vector3 to, AnimationCurve curve, Action finished = null)
    {
        Tween(transform.localPosition, to, curve, finished);
    }

    #region Drag support

    private float _dx;
    private float _dy;
    public void OnDragStart()
    {
        _dx = _dy = 0;
    }

    /// <summary>
    /// Sums the deltas since OnDragStart, so only the net movement of the whole drag is judged.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        _dx += delta.x;
        _dy += delta.y;
    }

    /// <summary>
    /// Collapses by force only while Expanded, when the net drag moved under 100 units sideways and
    /// more than 10 units toward negative y. Example: dx 20 and dy -30 collapse the panel; dx 150
    /// does not.
    /// </summary>
    public void OnDragEnd()
    {
        if (_state == State.Expanded)
        {
            if (Math.Abs(_dx) < 100 && _dy < -10)
            {
                ForceCollapse();
            }
        }
    }

    #endregion

    #region Cleanup

    /// <summary>
    /// Cancels any pending delay, which also stops the chain to the next notification.
    /// </summary>
    public virtual void Clean()
    {
        StopSuspendedAction();
    }
    #endregion

    #region Coroutine Functionality

    /// <summary>
    /// Holds the single pending delay; each DoSuspendedAction replaces it, so at most one delayed
    /// action waits at a time.
    /// </summary>
    private Coroutine myCoroutine;
	private float _lastTimer;
    /// <summary>
    /// The coroutine runs on CoreBase.Instance rather than on this component, so that object owns
    /// the delay and it must be stopped through it.
    /// </summary>
    private void DoSuspendedAction(float timer, Action action)
    {
        if (this.myCoroutine != null)
        {
            CoreBase.Instance.StopCoroutine(this.myCoroutine);
        }
        this.myCoroutine = CoreBase.Instance.StartCoroutine(this.TimerCoroutine(timer, action));
    }

    private void StopSuspendedAction()
    {
        if (this.myCoroutine != null)
        {
            CoreBase.Instance.StopCoroutine(this.myCoroutine);
        }
        this.myCoroutine = null;
    }
    
    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so the delay is in scaled game time; the action runs
    /// right after it.
    /// </summary>
    private IEnumerator TimerCoroutine(float timer, Action doAfterAction)
    {
        yield return new WaitForSeconds(timer);
        doAfterAction();
    }

    #endregion


}
