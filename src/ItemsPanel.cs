/// <summary>
/// Panel that Open makes visible; Showed adds nothing beyond the base.
/// </summary>
public class ItemsPanel : PanelControl
{
    protected override void Showed()
    {
        base.Showed();
    }

    public void Open()
    {
        Visible = true;
    }
}
