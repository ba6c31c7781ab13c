/// <summary>
/// Hospital message block that calls UnitsUpdated as soon as its base controls are created.
/// </summary>
public class HospitalMessageBlock : MessageBlock
{
	public HospitalMessageBlock(string text) : base(text, "BuildingsPanel/Hospital/HospitalMessageBlock")
    {
    }

	protected override void CreateControls()
	{
        base.CreateControls();
        UnitsUpdated();
    }
}
