/// <summary>
/// Base panel with a title bar. Its text and back-on-close flag pass through to a resolved caption
/// control, which is hidden when the text is empty.
/// </summary>
public class CaptionPanel : DynamicPanel
{
	public CaptionPanel()
		: base(null) {
	}

	public PanelCaptionControl CaptionControl { get; private set; }

	/// <summary>
	/// Without a caption control the getters return null or false and the setters do nothing.
	/// </summary>
	public string Caption {
		get {
			if (this.CaptionControl == null)
				return (string)null;
			return this.CaptionControl.Text;
		}
		set {
			if (this.CaptionControl == null)
				return;
			this.CaptionControl.Text = value;
		}
	}

	public bool BackOnClose {
		get {
			if (this.CaptionControl == null)
				return false;
			return this.CaptionControl.BackOnClose;
		}
		set {
			if (this.CaptionControl == null)
				return;
			this.CaptionControl.BackOnClose = value;
		}
	}

	protected override void CreateControls() {
		base.CreateControls();
		if (this.CaptionControl == null)
			this.CaptionControl = IoCSetup.Resolve<PanelCaptionControl>(new object[0]);
		this.AddChild((DynamicControl)this.CaptionControl, -1);
		// Read from panel data, defaulting to false.
		this.BackOnClose = this.Data.Get<bool>("BackOnClose", false);
	}

	protected override void UpdateControls() {
		base.UpdateControls();
		this.CaptionControl.Visible = !string.IsNullOrEmpty(this.CaptionControl.Text);
	}

	public override void Clean() {
		// Dropped before base.Clean so that the next CreateControls resolves a fresh control.
		this.CaptionControl = (PanelCaptionControl)null;
		base.Clean();
	}
}
