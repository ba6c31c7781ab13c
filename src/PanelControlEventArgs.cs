/// <summary>
/// Событие работы с панелью управления.
/// </summary>
public class PanelControlEventArgs : System.EventArgs
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PanelControlEventArgs"/> class.
	/// </summary>
	/// <param name="panel">Panel.</param>
	public PanelControlEventArgs(PanelControl panel)
	{
		// The panel is set once here and is read-only for subscribers.
		Panel = panel;
	}

	/// <summary>
	/// Панель управления.
	/// </summary>
	public PanelControl Panel { get; private set; }
}
