/*
 * Holds references to the widgets of a research block skin; ResearchContextBinding copies them
 * after instantiating that skin.
 */
using UnityEngine;

public class ResearchContentContainer : MonoBehaviour
{
  public UITexture Icon = (UITexture) null;
  public UILabel Title = (UILabel) null;
  public UILabel LevelCaption = (UILabel) null;
  public AnimatedProgressBar Progress = (AnimatedProgressBar) null;
  public GameObject TimerContainer = (GameObject) null;
  public UILabel TimerValue = (UILabel) null;
  public GameObject ClickEffect = (GameObject) null;
}
