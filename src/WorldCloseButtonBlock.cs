/// <summary>
/// Button block whose click calls PanelManager.Back to return to the previous panel.
/// </summary>
public class WorldCloseButtonBlock : DynamicControl
{
    public WorldCloseButtonBlock()
            : base("World/KingdomsBattle/WorldCloseButtonBlock")
    { }

    public void ButtonClick()
    {
        PanelManager.Back();
    }
}
