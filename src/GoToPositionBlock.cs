/*
 * Runs a dialog where the player types X and Y map coordinates, then either cancels, which closes
 * all panels, or jumps the kingdom view to that point. UpdateControls resets the title, the button
 * labels and the error state, and attaches a keyboard visibility handler that Clean detaches.
 * Tapping a field clears it and highlights only that field's selection frame, and hiding the
 * on-screen keyboard hides both frames. RightBtnClick validates both fields, marks each rejected
 * one, shows one shared message, and navigates only when both fields pass.
 */
using System;
using EZData;

public class GoToPositionBlock : DialogControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<bool> _privateWrongXProperty = new Property<bool>();
    private readonly Property<bool> _privateWrongYProperty = new Property<bool>();
    private readonly Property<string> _privatePositionXProperty = new Property<string>();
    private readonly Property<string> _privatePositionYProperty = new Property<string>();
    private readonly Property<bool> _privateMessageIsVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateMessageLabelProperty = new Property<string>();
    private readonly Property<string> _privateLeftTextProperty = new Property<string>();
    private readonly Property<string> _privateRightTextProperty = new Property<string>();
    private readonly Property<bool> _privateSelectionFrameVisibleXProperty = new Property<bool>();
    private readonly Property<bool> _privateSelectionFrameVisibleYProperty = new Property<bool>();

    public GoToPositionBlock()
            : base("World/GoToPositionBlock")
    { }

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }

    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

    public Property<bool> WrongXProperty { get { return _privateWrongXProperty; } }

    public bool WrongX { get { return WrongXProperty.GetValue(); } set { WrongXProperty.SetValue(value); } }

    public Property<bool> WrongYProperty { get { return _privateWrongYProperty; } }

    public bool WrongY { get { return WrongYProperty.GetValue(); } set { WrongYProperty.SetValue(value); } }

    public Property<string> PositionXProperty { get { return _privatePositionXProperty; } }

    public string PositionX { get { return PositionXProperty.GetValue(); } set { PositionXProperty.SetValue(value); } }

    public Property<string> PositionYProperty { get { return _privatePositionYProperty; } }

    public string PositionY { get { return PositionYProperty.GetValue(); } set { PositionYProperty.SetValue(value); } }

    public Property<bool> MessageIsVisibleProperty { get { return _privateMessageIsVisibleProperty; } }

    public bool MessageIsVisible { get { return MessageIsVisibleProperty.GetValue(); } set { MessageIsVisibleProperty.SetValue(value); } }

    public Property<string> MessageLabelProperty { get { return _privateMessageLabelProperty; } }

    public string MessageLabel { get { return MessageLabelProperty.GetValue(); } set { MessageLabelProperty.SetValue(value); } }

    public Property<string> LeftTextProperty { get { return _privateLeftTextProperty; } }

    public string LeftText { get { return LeftTextProperty.GetValue(); } set { LeftTextProperty.SetValue(value); } }

    public Property<string> RightTextProperty { get { return _privateRightTextProperty; } }

    public string RightText { get { return RightTextProperty.GetValue(); } set { RightTextProperty.SetValue(value); } }

    public Property<bool> SelectionFrameVisibleXProperty { get { return _privateSelectionFrameVisibleXProperty; } }

    public bool SelectionFrameVisibleX { get { return SelectionFrameVisibleXProperty.GetValue(); } set { SelectionFrameVisibleXProperty.SetValue(value); } }

    public Property<bool> SelectionFrameVisibleYProperty { get { return _privateSelectionFrameVisibleYProperty; } }

    public bool SelectionFrameVisibleY { get { return SelectionFrameVisibleYProperty.GetValue(); } set { SelectionFrameVisibleYProperty.SetValue(value); } }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        Title = Language.Bookmarks_Dialog.EnterCoordinates;
        // WrongX and WrongY stay true for an accepted field and are set false to mark a rejected
        // one.
        WrongX = true;
        WrongY = true;
        MessageIsVisible = false;

        LeftText = Language.Common.Cancel;
        RightText = Language.Common.GoTo;

        (KeyboardWrapper.Instance).VisibleChanged += InstanceOnVisibleChanged;
    }

    public override void Clean()
    {
        base.Clean();

        (KeyboardWrapper.Instance).VisibleChanged -= InstanceOnVisibleChanged;
    }

    private void InstanceOnVisibleChanged(bool b)
    {
        // Only the keyboard hiding matters here; showing it leaves the frames as the clear methods
        // set them.
        if (!b)
        {
            SelectionFrameVisibleX = false;
            SelectionFrameVisibleY = false;
        }
    }

    public void ClearInputX()
    {
        // Clearing a field also moves the highlight to it, so exactly one frame shows while the
        // player types.
        PositionX = string.Empty;
        SelectionFrameVisibleX = true;
        SelectionFrameVisibleY = false;
    }

    public void ClearInputY()
    {
        PositionY = string.Empty;
        SelectionFrameVisibleX = false;
        SelectionFrameVisibleY = true;
    }

    public void LeftBtnClick()
    {
        // The cancel path plays the click sound every time, whereas the go-to path plays it only
        // after validation succeeds.
        SoundManager.Instance.PlaySoundByName("click_base", false);
        PanelManager.CloseAll();
    }

    public virtual void RightBtnClick()
    {
        // Errors from the previous attempt are cleared first so that only the current input is
        // flagged.
        WrongX = true;
        WrongY = true;
        MessageIsVisible = false;

        var isError = false;

        // The short-circuit order keeps int.Parse from running on an empty field or on a lone
        // minus sign. For example, an empty X and a Y above MAX_MAP_Y_COORD flag both fields,
        // because each check runs regardless of what the other found.
        if (string.IsNullOrEmpty(PositionX) || string.Equals(PositionX, "-") || int.Parse(PositionX) > CoreBase.Params.MAX_MAP_X_COORD)
        {
            MessageLabel = Language.Bookmarks_Dialog.EnteredWrongCoordinates;
            WrongX = false;
            isError = true;
        }

        if (string.IsNullOrEmpty(PositionY) || string.Equals(PositionY, "-") || int.Parse(PositionY) > CoreBase.Params.MAX_MAP_Y_COORD)
        {
            MessageLabel = Language.Bookmarks_Dialog.EnteredWrongCoordinates;
            WrongY = false;
            isError = true;
        }

        // Both fields are checked before this return, so the click sound and navigation happen
        // only for fully valid input.
        if (isError)
        {
            MessageIsVisible = true;
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base", false);

        // Both strings were already parsed during validation, so this conversion repeats that
        // result. The target point uses Z 0.
        var point = new Point(Convert.ToInt32(PositionX), Convert.ToInt32(PositionY), 0);

        GoToPoint(point);
    }

    private void GoToPoint(Point pt)
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(pt, false);
    }
}
