/// <summary>A plain control that only holds others.</summary>
public class ContainerControl : DynamicControl
{
	public ContainerControl(string prefabName = "EmptyControl")
		: base(prefabName)
	{
	}
}
