/*
 * Holds Unity inspector references to one skill entry's icon, labels, state objects and progress
 * bar.
 */
using UnityEngine;

public class SkillContentContainer : MonoBehaviour
{
    public UITexture Icon;
    public UILabel Level;
    public UILabel Caption;
    public UILabel LevelCaption;
    public GameObject NotLearned;
    public GameObject IsLearned;
    public GameObject IsAvailable;
    public AnimatedProgressBar Progress;
}
