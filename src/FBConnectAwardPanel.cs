/// <summary>
/// Compact modal dialog with an Attention caption over a ModalBackground that holds an
/// FBConnectAwardBlock between vertical spacers of 17 and 22; every piece is registered through
/// AddCompactControl.
/// </summary>
class FBConnectAwardPanel:CompactDialog
{
    public FBConnectAwardPanel() : base("EmptyDialogWithShading")
    {

    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddCompactControl(AddChild<DialogCaptionControl>( new DialogCaptionControl(Language.Message.Attention) ));
       
        var back = AddChild<ModalBackground>( new ModalBackground() );
        AddCompactControl(back.AddChild <VBorderSpacingControl>( new VBorderSpacingControl(17) ));
        AddCompactControl(back.AddChild<FBConnectAwardBlock>( new FBConnectAwardBlock() ));
        AddCompactControl(back.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(22)));
    }

}
