/// <summary>
/// Error state for too few jewels; its button plays a click and opens JewelryGetStonesInfoDialog.
/// </summary>
public class NotEnoughtJewelsErrorBlock : DynamicControl
{
    public NotEnoughtJewelsErrorBlock()
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/EnoughError")
    {
    }

    public void GetJewelClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof(JewelryGetStonesInfoDialog));
    }
}
