/// <summary>The content of a dialog that changes something of the player's clan.</summary>
public class AllianceChangeInfoControl : DynamicControl
{
	public AllianceChangeInfoControl(string prefabName)
		: base(prefabName)
	{
	}
}
