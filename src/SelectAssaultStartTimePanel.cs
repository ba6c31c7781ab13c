/// <summary>
/// Compact dialog for choosing when an assault begins. It shows a caption, then a modal background
/// holding a spacer of 20, the SelectAssaultStartTimeContent, and bottom spacing from the
/// overridable AddBottomSpacing, which is 30 by default.
/// </summary>
internal class SelectAssaultStartTimePanel : CompactDialog
{
    #region Constructors

    public SelectAssaultStartTimePanel()
        : base("EmptyDialogWithShading")
    {
    }

    #endregion

    #region Overrides of Panel

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(AddChild(new DialogCaptionControl(Language.Locations_Dialog.Connected_Win_Name_BeginningOfOnslaught)));
        var bg = AddChild(new ModalBackground());
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(20)));
        AddCompactControl(bg.AddChild(new SelectAssaultStartTimeContent()));
        AddBottomSpacing(bg);
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(30)));
    }
    #endregion
}
