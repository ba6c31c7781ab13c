/// <summary>
/// A background control that stretches in both directions, needs no context binding, and hosts its
/// content under the "Panel/content" child of its instance, or under nothing (null) before an
/// instance exists.
/// </summary>
public class BackgroundControlWithPanel : DynamicControl
{
	private readonly int _paddings;

	public BackgroundControlWithPanel()
		: this(null)
	{
	}

	public BackgroundControlWithPanel(string prefabName = null)
		: base(prefabName)
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		RequireContextBinding = false;
	}

	public override UnityEngine.Transform ContentTransform
	{
		get
		{
			return Instance ? Instance.transform.Find("Panel/content") : null;
		}
	}
}
