/// <summary>
/// Dialog whose CreateControls reads the "isAnimation" flag from panel data and passes it when
/// resolving its content from the IoC container; Clean runs the base cleanup and then cleans that
/// content.
/// </summary>
class VipAccountNewLevelDialog : DynamicDialog
{
	private VipAccountNewLevelContent _content;
	private bool _isAnimation;
	
	public VipAccountNewLevelDialog(string prefabName = "EmptyDialogWithShading")
		: base (prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_isAnimation = Data.Get<bool>("isAnimation");

		_content = IoCSetup.Resolve<VipAccountNewLevelContent>(_isAnimation);
		this.AddChild<VipAccountNewLevelContent>(_content);
	}

    public override void Clean()
    {
        base.Clean();
        _content.Clean();
    }
}
