/// <summary>
/// Кнопка "Как пользоваться сторожевой башней?"
/// </summary>
public class SentinelInfoBlock : BaseBlock
{
    public SentinelInfoBlock()
        : base("BuildingsPanel/Sentinel/InfoTab/SentinelInfoBlock")
    {
    }

    public void Click()
    {
        // Opens the help panel without panel data.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SentinelBuildingInfoPanel>(), null, -1f);
    }
}
