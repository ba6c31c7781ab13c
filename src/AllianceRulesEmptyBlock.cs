/*
 * Shown in place of the list when the alliance has no rules. UpdateView lets only Edit mode add a
 * rule and picks the matching text.
 */
using EZData;

public class AllianceRulesEmptyBlock : DynamicControl
{
  private readonly Property<bool> _privateCanAddProperty = new Property<bool>();
  private readonly Property<string> _privateDescriptionProperty = new Property<string>();

  public AllianceRulesEmptyBlock()
    : base("AlliancePanel/Rules/AllianceRulesEmptyBlock")
  {
  }

  public Property<bool> CanAddProperty
  {
    get
    {
      return this._privateCanAddProperty;
    }
  }

  public bool CanAdd
  {
    get
    {
      return this.CanAddProperty.GetValue();
    }
    set
    {
      this.CanAddProperty.SetValue(value);
    }
  }

  public Property<string> DescriptionProperty
  {
    get
    {
      return this._privateDescriptionProperty;
    }
  }

  public string Description
  {
    get
    {
      return this.DescriptionProperty.GetValue();
    }
    set
    {
      this.DescriptionProperty.SetValue(value);
    }
  }

  public void AddClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    // The list is empty, so the first rule gets position 0.
    PanelManager.OpenAllianceAddRulePanel(0);
  }

  public virtual void UpdateView(AllianceRulesPanel.Mode mode)
  {
    // Any mode other than Edit, including Sort and None, shows the help text and does not allow
    // adding.
    if (mode == AllianceRulesPanel.Mode.Edit)
    {
      this.Description = Language.ClanStatute.DescriptionText;
      this.CanAdd = true;
    }
    else
    {
      this.Description = Language.ClanStatute.helpText;
      this.CanAdd = false;
    }
  }
}
