/*
 * Shows one assault as a list row: the creator and destination names and avatars, participant and
 * force counts, a countdown label and a progress bar with a direction arrow. CreateControls fills
 * the fixed parts, subscribes to the assault manager's update event and calls UpdateData, which
 * rebuilds the counts and chooses the arrow and fill direction from the assault status.
 * FrameUpdate then refreshes the countdown text and bar value every frame through UpdateTime.
 * AssaultUpdateHandler copies matching updates into the held AssaultData and re-runs UpdateData,
 * and Clean removes the subscription again.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class AssaultListItem : DynamicControl
{
    /// <summary>
    /// Each Property&lt;T&gt; holds one value of the row, read and written through the paired
    /// accessors in the properties region.
    /// </summary>
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<float> _privateProgressValueProperty = new Property<float>();
    private readonly Property<string> _privateProgressStringProperty = new Property<string>();
    private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();
    private readonly Property<UnityEngine.Texture2D> _privateImageLeftProperty = new Property<UnityEngine.Texture2D>();
    private readonly Property<UnityEngine.Texture2D> _privateImageRightProperty = new Property<UnityEngine.Texture2D>();
    private readonly Property<UIProgressBar.FillDirection> _privateProgressDirectionProperty = new Property<UIProgressBar.FillDirection>();
    private readonly Property<UnityEngine.Vector3> _privateProgressSliderPositionProperty = new Property<UnityEngine.Vector3>();
    private readonly Property<UnityEngine.Vector3> _privateProgressSliderScaleProperty = new Property<UnityEngine.Vector3>();
    private readonly Property<string> _privateUserFromProperty = new Property<string>();
    private readonly Property<string> _privateUserToProperty = new Property<string>();
    private readonly Property<string> _privateAssaultMembersProperty = new Property<string>();
    private readonly Property<string> _privateMilitaryCountProperty = new Property<string>();
    private readonly Property<string> _privateTimeToAssaultStartLabelProperty = new Property<string>();
    private readonly Property<UnityEngine.Vector3> _privateArrowScaleProperty = new Property<UnityEngine.Vector3>();
    private readonly Property<UnityEngine.Vector3> _privateArrowPositionProperty = new Property<UnityEngine.Vector3>();
    private readonly Property<int> _privateArrowWidthProperty = new Property<int>();
    private readonly Property<bool> _privateNotAvailableProperty = new Property<bool>();

    /// <summary>
    /// Raised by DetailsClick with the same AssaultData instance the row holds, so a subscriber
    /// sees later in-place updates made by AssaultUpdateHandler.
    /// </summary>
    public ParameterHandler<AssaultData> Clicked;
    /// <summary>
    /// Kept by reference from the constructor and mutated by AssaultUpdateHandler; all text, counts
    /// and timing are derived from it.
    /// </summary>
    protected AssaultData _assaultData;
    private bool _progressLeftToRight;
    private bool _arrowLeftToRight;

    private DateTime _changeStatusTime;
    private DateTime _createTime;
    private DateTime _currentTime;



    /// <summary>
    /// Only stores the data; nothing is displayed until CreateControls runs.
    /// </summary>
    public AssaultListItem(AssaultData assaultData, string prefab = "Assault/AssaultListItem")
        : base(prefab)
    {
        _assaultData = assaultData;
    }

    #region properties

    public Property<bool> ClickEffectEnableProperty {get {return _privateClickEffectEnableProperty;}}
    public bool ClickEffectEnable {get {return ClickEffectEnableProperty.GetValue();} set {ClickEffectEnableProperty.SetValue(value);}}
    public Property<float> ProgressValueProperty {get {return _privateProgressValueProperty;}}
    public float ProgressValue {get {return ProgressValueProperty.GetValue();} set {ProgressValueProperty.SetValue(value);}}
    public Property<string> ProgressStringProperty {get {return _privateProgressStringProperty;}}
    public string ProgressString {get {return ProgressStringProperty.GetValue();} set {ProgressStringProperty.SetValue(value);}}
    public Property<string> ProgressSpriteProperty {get {return _privateProgressSpriteProperty;}}
    public string ProgressSprite {get {return ProgressSpriteProperty.GetValue();} set {ProgressSpriteProperty.SetValue(value);}}
    public Property<UnityEngine.Texture2D> ImageLeftProperty {get {return _privateImageLeftProperty;}}
    public UnityEngine.Texture2D ImageLeft {get {return ImageLeftProperty.GetValue();} set {ImageLeftProperty.SetValue(value);}}
    public Property<UnityEngine.Texture2D> ImageRightProperty {get {return _privateImageRightProperty;}}
    public UnityEngine.Texture2D ImageRight {get {return ImageRightProperty.GetValue();} set {ImageRightProperty.SetValue(value);}}
    public Property<UIProgressBar.FillDirection> ProgressDirectionProperty {get {return _privateProgressDirectionProperty;}}
    public UIProgressBar.FillDirection ProgressDirection {get {return ProgressDirectionProperty.GetValue();} set {ProgressDirectionProperty.SetValue(value);}}
    public Property<UnityEngine.Vector3> ProgressSliderPositionProperty {get {return _privateProgressSliderPositionProperty;}}
    public UnityEngine.Vector3 ProgressSliderPosition {get {return ProgressSliderPositionProperty.GetValue();} set {ProgressSliderPositionProperty.SetValue(value);}}
    public Property<UnityEngine.Vector3> ProgressSliderScaleProperty {get {return _privateProgressSliderScaleProperty;}}
    public UnityEngine.Vector3 ProgressSliderScale {get {return ProgressSliderScaleProperty.GetValue();} set {ProgressSliderScaleProperty.SetValue(value);}}
    public Property<string> UserFromProperty {get {return _privateUserFromProperty;}}
    public string UserFrom {get {return UserFromProperty.GetValue();} set {UserFromProperty.SetValue(value);}}
    public Property<string> UserToProperty {get {return _privateUserToProperty;}}
    public string UserTo {get {return UserToProperty.GetValue();} set {UserToProperty.SetValue(value);}}
    public Property<string> AssaultMembersProperty {get {return _privateAssaultMembersProperty;}}
    public string AssaultMembers {get {return AssaultMembersProperty.GetValue();} set {AssaultMembersProperty.SetValue(value);}}
    public Property<string> MilitaryCountProperty {get {return _privateMilitaryCountProperty;}}
    public string MilitaryCount {get {return MilitaryCountProperty.GetValue();} set {MilitaryCountProperty.SetValue(value);}}
    public Property<string> TimeToAssaultStartLabelProperty {get {return _privateTimeToAssaultStartLabelProperty;}}
    public string TimeToAssaultStartLabel {get {return TimeToAssaultStartLabelProperty.GetValue();} set {TimeToAssaultStartLabelProperty.SetValue(value);}}
    public Property<UnityEngine.Vector3> ArrowScaleProperty {get {return _privateArrowScaleProperty;}}
    public UnityEngine.Vector3 ArrowScale {get {return ArrowScaleProperty.GetValue();} set {ArrowScaleProperty.SetValue(value);}}
    public Property<UnityEngine.Vector3> ArrowPositionProperty {get {return _privateArrowPositionProperty;}}
    public UnityEngine.Vector3 ArrowPosition {get {return ArrowPositionProperty.GetValue();} set {ArrowPositionProperty.SetValue(value);}}
    public Property<int> ArrowWidthProperty {get {return _privateArrowWidthProperty;}}
    public int ArrowWidth {get {return ArrowWidthProperty.GetValue();} set {ArrowWidthProperty.SetValue(value);}}
    public Property<bool> NotAvailableProperty {get {return _privateNotAvailableProperty;}}
    public bool NotAvailable {get {return NotAvailableProperty.GetValue();} set {NotAvailableProperty.SetValue(value);}}

    #endregion

    #region control events

    /// <summary>
    /// PressStart and PressEnd toggle ClickEffectEnable for the duration of a press.
    /// </summary>
    public virtual void PressStart()
    {
        ClickEffectEnable = true;
    }

    public virtual void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void DetailsClick()
    {
        // Without a subscriber the click does nothing.
        if (Clicked != null)
        {
            Clicked(_assaultData);
        }
    }

    #endregion

    public string AssaultId
    {
        get { return _assaultData.Id; }
    }

    /// <summary>
    /// Setting this mirrors the slider horizontally and moves it to the opposite side: for a slider
    /// at x = 5, true gives scale x 1 and position x -5, false gives scale x -1 and position x 5;
    /// the magnitude of x is kept either way.
    /// </summary>
    protected bool ProgressLeftToRight
    {
        get { return _progressLeftToRight; }
        set
        {
            _progressLeftToRight = value;
            ProgressSliderScale = new UnityEngine.Vector3(_progressLeftToRight ? 1 : -1, 1f, 1f);
            var sliderPosition = ProgressSliderPosition;
            ProgressSliderPosition = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(sliderPosition.x) * (_progressLeftToRight ? -1 : 1), sliderPosition.y, sliderPosition.z);
        }
    }

    /// <summary>
    /// Setting this mirrors the arrow with scale x of 1 or -1 and puts it at x = 0 when pointing
    /// left to right, or at x = ArrowWidth when mirrored, so the flipped arrow is offset by its
    /// width.
    /// </summary>
    protected bool ArrowLeftToRight
    {
        get { return _arrowLeftToRight; }
        set
        {
            _arrowLeftToRight = value;
            ArrowScale = new UnityEngine.Vector3(_arrowLeftToRight ? 1 : -1, 1f, 1f);
            var arrowPosition = ArrowPosition;
            ArrowPosition = new UnityEngine.Vector3(_arrowLeftToRight ? 0 : ArrowWidth, arrowPosition.y, arrowPosition.z);
        }
    }

    /// <summary>
    /// The manager event carries updates for every assault, so each row ignores ids other than its
    /// own.
    /// </summary>
    protected void AssaultUpdateHandler(AssaultData assaultData)
    {
        if (_assaultData.Id != assaultData.Id)
        {
            return;
        }

        // Updates the held object in place before redrawing, so UpdateData reads the new counts
        // and status.
        _assaultData.Update(assaultData);
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();
        // Pairs with the subscription in CreateControls; without it the manager would keep calling
        // this handler on a cleaned row and keep the row referenced.
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
    }

    protected void ForeignMarchChanged(UpdateTypes type, int cityId, int key)
    {

    }

    // обновляет время и шкалу прогресса
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        UpdateTime();
    }

    /// <summary>
    /// Skipped while the panel is being cleaned so a row being torn down is not written to.
    /// </summary>
    protected virtual void UpdateTime()
    {
        if (IsPanelCleaning)
        {
            return;
        }
        ProgressString = Helper.SecondsToString(_assaultData.RemainingTime, " ");

        // Active assaults show the elapsed fraction and other statuses the remaining fraction:
        // with RemainingTime 30 and TotalTime 120 the value is 0.75 when Active and 0.25
        // otherwise. Both operands are cast to float, so a TotalTime of zero yields a non-finite
        // value instead of an exception.
        ProgressValue = _assaultData.Status == AssaultStatus.Active
                        ? 1 - ((float)_assaultData.RemainingTime) / (float)_assaultData.TotalTime
                        : 0 + ((float)_assaultData.RemainingTime) / (float)_assaultData.TotalTime;

        // Re-applies ArrowWidth every frame while the arrow is mirrored, so a width that changes
        // after UpdateData still places the arrow correctly.
        if (!ArrowLeftToRight)
        {
            var arrowPosition = ArrowPosition;
            ArrowPosition = new UnityEngine.Vector3(ArrowWidth, arrowPosition.y, arrowPosition.z);
        }
    }

    /// <summary>
    /// Availability is set first, then names and avatars; a wonder destination then overrides the
    /// destination name and right-hand image with the wonder's name and icon for the kingdom taken
    /// from the location's Z coordinate.
    /// </summary>
    protected override void CreateControls()
    {
        InitIsAvailable();
        UserFrom = _assaultData.UserCreator.Name;
        UserTo = _assaultData.UserDestination.Name;
        Helper.LoadUserAvatar(_assaultData.UserDestination, ImageRightProperty);
        Helper.LoadUserAvatar(_assaultData.UserCreator, ImageLeftProperty);
        if (_assaultData.UserDestination.Location.IsWonder)
        {
            UserTo = Language.Locations.Name[10].Value;
            var wonder = DataHelper.GetWonderByKingdom(_assaultData.UserDestination.Location.Point.Z);
            SetImage(ImageRightProperty, wonder.EmailIconSmall);
        }

        // Subscribed before the first UpdateData so no update for this assault is handled before
        // the row has drawn its initial state; Clean removes this handler.
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;

        UpdateData();
        
    }

    /// <summary>
    /// True when exactly one of the assault creator and the player's current city has a
    /// CityPhantom, that is, when the two sides differ in that respect.
    /// </summary>
    protected virtual void InitIsAvailable()
    {
        NotAvailable = (_assaultData.UserCreator.CityPhantom != null &&
                        CoreBase.Game.User.CurrentCity.CityPhantom == null) ||
                       (_assaultData.UserCreator.CityPhantom == null &&
                        CoreBase.Game.User.CurrentCity.CityPhantom != null);
    }

    /// <summary>
    /// Below capacity the count is plain bold, for example 3/5; once CurrentMarches reaches or
    /// exceeds MaxMarches both numbers are wrapped in an extra color tag.
    /// </summary>
    protected virtual string FormatAssaultMembers()
    {
        string s = "[553615]" + Language.WarBloc_Dialog.ParticipantsOfOnslaught;
        if (_assaultData.CurrentMarches < _assaultData.MaxMarches)
        {
            return (s + " [b]" + _assaultData.CurrentMarches + "/" + _assaultData.MaxMarches + "[/b]");
        }
        else
        {
            return s + " [b][8E0802]" + _assaultData.CurrentMarches + "[-]/" + _assaultData.MaxMarches + "[-][/b]";
        }
    }

    /// <summary>
    /// Counts are formatted with thousands separators by the helper; when CurrentUnits reaches or
    /// exceeds MaxUnits the text shows MaxUnits on both sides of the slash inside an extra color
    /// tag.
    /// </summary>
    protected virtual string FormatMilitaryCount()
    {
        string s = "[553615]" + Language.WarBloc_Dialog.Forces;
        string current = Helper.FormatNumberWithSeparator(_assaultData.CurrentUnits);
        string max = Helper.FormatNumberWithSeparator(_assaultData.MaxUnits);
        if (_assaultData.CurrentUnits < _assaultData.MaxUnits)
        {
            return s + " [b]" + current + "/" + max + "[/b]";

        }
        else
        {
            return s + " [b][8E0802]" + max + "[-]/" + max + "[-][/b]";
        }
    }

    /// <summary>
    /// Called on creation and on every matching update; FrameUpdate only refreshes time and bar
    /// value, so counts and direction change only here.
    /// </summary>
    protected virtual void UpdateData()
    {
        AssaultMembers = FormatAssaultMembers();

        MilitaryCount = FormatMilitaryCount();

        // Waiting assaults point the arrow and fill right to left under the start-time label;
        // every other status points left to right under the arrival label.
        if (_assaultData.Status == AssaultStatus.Waiting)
        {
            TimeToAssaultStartLabel = Language.WarBloc_Dialog.TimeUntilBeginningOfOnslaught;
            ArrowLeftToRight = false;
            ProgressDirection = UIProgressBar.FillDirection.RightToLeft;
        }
        else
        {
            TimeToAssaultStartLabel = Language.WarBloc_Dialog.TimeBeforeArrivalToTarget;

            ArrowLeftToRight = true;
            ProgressDirection = UIProgressBar.FillDirection.LeftToRight;
        }

        UpdateProgressState();
    }

    /// <summary>
    /// Stops when the panel is being cleaned, when the control has no instance, or when no
    /// AnimatedProgressBar is found among the instance's children.
    /// </summary>
    private void UpdateProgressState()
    {
        if (IsPanelCleaning || !Instance)
        {
            return;
        }

        var progress = Instance.GetComponentInChildren<AnimatedProgressBar>();

        if (!progress)
        {
            return;
        }
    }

}
