/*
 * On enable, sets the panel's local y from how far the scaled screen height falls below 1400
 * units, keeping x and z.
 */
using UnityEngine;

public class HeroNewLevelAligner : MonoBehaviour
{
    public Transform newHeroLevelPanel;
    public float targetAlignment = -0.18f;

    void OnEnable()
    {
        int screenHeight = (int)(Screen.height / PanelManager.Instance.Scale);
        // Example: a scaled height of 1000 gives 400, and 400 * -0.18 rounds to -72 for y; heights
        // of 1400 or more give 0.
        int heightSize = Mathf.Clamp(1400 - screenHeight, 0, 1400);

        newHeroLevelPanel.transform.localPosition = new Vector3(
            newHeroLevelPanel.transform.localPosition.x,
            Mathf.RoundToInt(heightSize * targetAlignment),
            newHeroLevelPanel.transform.localPosition.z);
    }
}
