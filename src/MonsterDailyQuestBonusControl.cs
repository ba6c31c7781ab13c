/// <summary>
/// Shows one monster competition: CreateControls reads a CompetitionData stored under the
/// "competition" key and fills the title, the countdown and the icon. The title is the description
/// for LanguageInitializer.currentLang, or a visible placeholder naming that language when no entry
/// exists. FrameUpdate re-formats RemainingTime every frame, which keeps the countdown live. It
/// does nothing until CreateControls has stored the data. BackClick plays a close sound and returns
/// to the previous panel. AddElement adds to Skins only while the collection does not hold exactly
/// five items.
/// </summary>
public class MonsterDailyQuestBonusControl : DynamicControl
{
  private CompetitionData _competitionData;
  private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<UnityEngine.Texture2D> _privateItemIconProperty = new EZData.Property<UnityEngine.Texture2D>();
  private readonly EZData.Collection<MonsterItem> _privateSkins = new EZData.Collection<MonsterItem>(false);
  private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

  public MonsterDailyQuestBonusControl()
    : base("Quest/MonsterCompetitionInfo")
  {
  }

  public EZData.Property<string> TimeTextProperty
  {
    get
    {
      return this._privateTimeTextProperty;
    }
  }

  public string TimeText
  {
    get
    {
      return this.TimeTextProperty.GetValue();
    }
    set
    {
      this.TimeTextProperty.SetValue(value);
    }
  }

  public EZData.Property<UnityEngine.Texture2D> ItemIconProperty
  {
    get
    {
      return this._privateItemIconProperty;
    }
  }

  public UnityEngine.Texture2D ItemIcon
  {
    get
    {
      return this.ItemIconProperty.GetValue();
    }
    set
    {
      this.ItemIconProperty.SetValue(value);
    }
  }

  public EZData.Collection<MonsterItem> Skins
  {
    get
    {
      return this._privateSkins;
    }
  }

  public EZData.Property<string> TitleProperty
  {
    get
    {
      return this._privateTitleProperty;
    }
  }

  public string Title
  {
    get
    {
      return this.TitleProperty.GetValue();
    }
    set
    {
      this.TitleProperty.SetValue(value);
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._competitionData = this.Data.Get<CompetitionData>("competition");
    // The fallback text is shown to the player, so a missing translation is visible on screen
    // rather than leaving the title blank.
    this.Title = this._competitionData.Description.ContainsKey(LanguageInitializer.currentLang) ? this._competitionData.Description[LanguageInitializer.currentLang] : "LOCALIZATION IS EMPTY FOR LANGUAGE " + LanguageInitializer.currentLang;
    this.TimeText = Helper.SecondsToString(this._competitionData.RemainingTime, " ");
    // With an empty IconUrl no request is made and ItemIcon keeps whatever value it already had.
    if (this._competitionData.IconUrl.Length <= 0)
      return;
    Helper.LoadWebTexture(this._competitionData.IconUrl, this.ItemIconProperty, (ProcessRequestCompleteImage) null, (DynamicControl) this, true);
  }

  protected override void FrameUpdate()
  {
    base.FrameUpdate();
    if (this._competitionData == null)
      return;
    this.TimeText = Helper.SecondsToString(this._competitionData.RemainingTime, " ");
  }

  public void BackClick()
  {
    SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
    PanelManager.Back();
  }

  private void AddElement(MonsterItem item)
  {
    if (this.Skins.Count == 5)
      return;
    this.Skins.Add(item);
  }
}
