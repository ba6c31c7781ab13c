/// <summary>
/// Close button block whose click returns to the previous panel.
/// </summary>
public class ResearchInProgressCloseButton : DynamicControl
{
    public ResearchInProgressCloseButton() : base("BuildingsStorePanel/CloseButton")
    {
    }

    public void OnCloseClick()
    {
        PanelManager.Back();
    }
}
