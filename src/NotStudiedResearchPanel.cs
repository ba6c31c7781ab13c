/*
 * Dialog telling the player there is not enough energy to attack invaders, with research, skill
 * and close buttons. NotStudiedResearchPanel builds a caption and a modal background with spacers
 * around NotStudiedResearchBlock. The block sets its texts in CreateControls. ResearchClick opens
 * the research screen on one of two researches. SkillsClick opens the details panel of a hero
 * skill of type Energy_Big.
 */
using Braredex.Vikings.Server.API.Dictionary;

internal class NotStudiedResearchBlock : DynamicControl
{
  private readonly EZData.Property<string> _privateErrorTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateResearchButtonTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateSkillsButtonTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();

  public NotStudiedResearchBlock()
    : base("Monsters/NotStudiedResearchBlock")
  {
  }

  public EZData.Property<string> ErrorTextProperty
  {
    get
    {
      return this._privateErrorTextProperty;
    }
  }

  public string ErrorText
  {
    get
    {
      return this.ErrorTextProperty.GetValue();
    }
    set
    {
      this.ErrorTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> ResearchButtonTextProperty
  {
    get
    {
      return this._privateResearchButtonTextProperty;
    }
  }

  public string ResearchButtonText
  {
    get
    {
      return this.ResearchButtonTextProperty.GetValue();
    }
    set
    {
      this.ResearchButtonTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> SkillsButtonTextProperty
  {
    get
    {
      return this._privateSkillsButtonTextProperty;
    }
  }

  public string SkillsButtonText
  {
    get
    {
      return this.SkillsButtonTextProperty.GetValue();
    }
    set
    {
      this.SkillsButtonTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> CloseButtonTextProperty
  {
    get
    {
      return this._privateCloseButtonTextProperty;
    }
  }

  public string CloseButtonText
  {
    get
    {
      return this.CloseButtonTextProperty.GetValue();
    }
    set
    {
      this.CloseButtonTextProperty.SetValue(value);
    }
  }

  public void ResearchClick()
  {
    // Focuses research_resource_attack while the user's level is below that research's MaxLevel,
    // otherwise research_defense_fortification. Example: a max of 10 with the user at 10 opens
    // defense fortification.
    PanelManager.OpenResearches(this.Data.CityId, DataHelper.GetUserResearchLevel(ResearchType.research_resource_attack) < DataHelper.GetResearch(ResearchType.research_resource_attack).MaxLevel ? ResearchType.research_resource_attack : ResearchType.research_defense_fortification, -1, false, false, 1);
  }

  public void SkillsClick()
  {
    // Uses the first Energy_Big skill met in dictionary iteration order and stops. If no such
    // skill exists, the click does nothing.
    foreach (DictionaryInfo.HeroSkill heroSkill in CoreBase.Game.Dictionary.HeroSkills.Values)
    {
      if (heroSkill.Type != HeroSkillsType.Energy_Big)
        continue;
      PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), new PanelData()
      {
        CityId = this.Data.CityId,
        SkillId = heroSkill.Id
      }, -1f);
      break;
    }
  }

  public void CloseClick()
  {
    PanelManager.Back();
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.ErrorText = Language.Message.NotEnoughEnergyForAttackInvaders;
    this.ResearchButtonText = Language.Common.KnowledgeBtn;
    this.SkillsButtonText = Language.Common.SkillBtn;
    this.CloseButtonText = Language.Common.Close;
  }
}

internal class NotStudiedResearchPanel : CompactDialog
{
  public NotStudiedResearchPanel()
    : base("EmptyDialogWithShading")
  {
  }

  /// <summary>
  /// Virtual so a subclass can show a different caption while reusing the same layout.
  /// </summary>
  protected virtual string CaptionText
  {
    get
    {
      return Language.Message.Attention;
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(this.CaptionText, (string) null, DialogTitulColor.Black), -1));
    ModalBackground control = this.AddChild<ModalBackground>(new ModalBackground(), -1);
    // The spacers of 17 above and 20 below match those NotEnoughPowerPanel uses around its block.
    this.AddCompactControl(control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17), -1));
    this.AddCompactControl(control.AddChild<NotStudiedResearchBlock>(new NotStudiedResearchBlock(), -1));
    this.AddCompactControl(control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
  }
}
