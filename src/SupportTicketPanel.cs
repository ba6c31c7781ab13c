/// <summary>
/// The support ticket system in the in-game browser, opened for this game and this player. Back
/// steps back in the browser before it closes the panel.
/// </summary>
public class SupportTicketPanel : CaptionPanel
{
	private NativeBrowerControl _browser;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.Help;
		var url = URLHelper.AppendParameter(HelpBlock.SupportTiketSystemUrl, "game", GameKey());
		url = URLHelper.AppendParameter(url, "uid", CoreBase.Game.User.Id.ToString());
		_browser = AddChild(new NativeBrowerControl(url));
	}

	public override void Clean()
	{
		_browser = null;
		base.Clean();
	}

	/// <summary>The key the support system knows this game by.</summary>
	protected virtual string GameKey()
	{
		return string.Empty;
	}

	public override bool Back()
	{
		return !Data.IsClose && _browser != null && _browser.Back();
	}
}
