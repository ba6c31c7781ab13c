/*
 * Adjusts the layout once at start by comparing the scaled screen height with a 1024 base. Taller
 * screens spread the content: bottom content and buttons move down, and the crown and flag move
 * up, each by its own fraction of the excess. Shorter screens shift this whole object up by half
 * the shortfall.
 */
using UnityEngine;

public class NewVipLevelAligner : MonoBehaviour
{
    private const int BaseHeight = 1024;

    public Transform bottomContent;
    public Transform buttons;
    public Transform flagContent;
    public Transform crown;

    void Start()
    {
        int resolutionHeight = (int)(Screen.height / PanelManager.Instance.Scale);
        int heightDiff = resolutionHeight - BaseHeight;
        // Example: a scaled height of 1160 gives 136, so bottom content drops 30, the buttons drop
        // 14, the crown rises 34 and the flag rises 23.
        if (heightDiff > 0)
        {
            bottomContent.localPosition = new Vector3(bottomContent.localPosition.x, bottomContent.localPosition.y - Mathf.RoundToInt(heightDiff / 4.5f), bottomContent.localPosition.z);
            buttons.localPosition = new Vector3(buttons.localPosition.x, buttons.localPosition.y - Mathf.RoundToInt(heightDiff / 9.5f), buttons.localPosition.z);
            crown.localPosition = new Vector3(crown.localPosition.x, crown.localPosition.y + Mathf.RoundToInt(heightDiff / 4f), crown.localPosition.z);
            flagContent.localPosition = new Vector3(flagContent.localPosition.x, flagContent.localPosition.y + Mathf.RoundToInt(heightDiff / 6f), flagContent.localPosition.z);
        }
        else
        {
            // heightDiff is zero or negative here, so subtracting it raises y. A height of 900
            // gives -124; half is -62, so y goes up 62.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - Mathf.RoundToInt(heightDiff / 2f), transform.localPosition.z);
        }
    }
}
