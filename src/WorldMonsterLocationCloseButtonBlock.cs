/// <summary>
/// Plays the window-close sound and steps the panel manager back when its Close action runs.
/// </summary>
public class WorldMonsterLocationCloseButtonBlock : WorldLocationDescriptionBlock
{
    public WorldMonsterLocationCloseButtonBlock()
        : base("World/Monsters/WorldMonsterLocationCloseButtonBlock")
    {
    }

    public void Close()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }
}
