/// <summary>
/// Base for dialog parts: flexible width, plus a Visible setter that asks the parent panel to
/// update its layout whenever the value really changes.
/// </summary>
public class DialogControl : DynamicControl
{
	protected DialogControl(string prefabName = null) : base(prefabName)
	{
		base.IsFlexibleWidth = true;
	}

	public override bool Visible
	{
		set
		{
			if (base.Visible == value)
			{
				return;
			}
			base.Visible = value;
			DynamicPanel parentPanel = base.ParentPanel;
			if (parentPanel != null)
			{
				parentPanel.Update();
			}
		}
	}
}
