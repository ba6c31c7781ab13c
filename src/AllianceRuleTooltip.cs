/*
 * A one-time hint shown above the rules list until the player closes it; the choice is kept in
 * PlayerPrefs.
 */
using UnityEngine;

public class AllianceRuleTooltip : DynamicControl
{
  private const string Key = "AllianceRuleTooltipShowed";

  public AllianceRuleTooltip()
    : base("AlliancePanel/Rules/AllianceRuleTooltip")
  {
  }

  public static bool NeedShow
  {
    get
    {
      // True while the stored value is 0, which is also the default when the key has never been
      // written.
      return PlayerPrefs.GetInt("AllianceRuleTooltipShowed", 0) == 0;
    }
    private set
    {
      PlayerPrefs.SetInt("AllianceRuleTooltipShowed", !value ? 1 : 0);
    }
  }

  public void CloseClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    AllianceRuleTooltip.NeedShow = false;
    this.Clean();
  }
}
