/*
 * Info block about getting stones. Its close handler plays the close sound and calls
 * PanelManager.Back.
 */
using UnityEngine;

public class JewelryGetStonesBlock : DynamicControl
{
    public JewelryGetStonesBlock()
        : base("BuildingsPanel/Jewelry/JewelryGetStonesInfo")
    {
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }
}
