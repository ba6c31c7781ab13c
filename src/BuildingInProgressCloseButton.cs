/// <summary>
/// A store panel close button that returns to the previous panel.
/// </summary>
public class BuildingInProgressCloseButton : DynamicControl
{
    public BuildingInProgressCloseButton()
        : base("BuildingsStorePanel/CloseButton")
    {
    }

    public void OnCloseClick()
    {
        PanelManager.Back();
    }
}
