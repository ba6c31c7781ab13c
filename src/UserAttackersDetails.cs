/*
 * Fills the report block for one attacking party: the user's name, position and power, an optional
 * hero with an experience bar and level labels, and a grid of unit cards, three per line, sorted
 * by losses. A null party makes the constructor pick the empty prefab; ContentTransform and
 * PreferableSize then fall back to the base, and CreateControls stops after the base. The filter
 * by battle type and unit type appears twice, in PreferableSize to compute the height and in
 * AddUnits to build the cards, so a change to one should be mirrored in the other.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

public class UserAttackersDetails : ReportMailBattlePartyBlock
{
  /// <summary>
  /// The party shown by this block; null selects the empty layout and skips all filling.
  /// </summary>
  private readonly BattlePartyData _data;
  /// <summary>
  /// Each Property below backs a bindable value read by the prefab; the plain property next to it
  /// reads and writes through GetValue and SetValue.
  /// </summary>
  private readonly Property<int> _privateLevelProperty = new Property<int>();
  private readonly Property<string> _privateXpLabelProperty = new Property<string>();
  private readonly Property<string> _privateXpProperty = new Property<string>();
  private readonly Property<int> _privateReinforceCountProperty = new Property<int>();
  private readonly Property<string> _privateHeroCaptionTextProperty = new Property<string>();
  private readonly Property<string> _privateHeroNameProperty = new Property<string>();
  private readonly Property<bool> _privateHeroExistsProperty = new Property<bool>();
  private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
  private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
  private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();
  private readonly Property<string> _privateLevelFirstProperty = new Property<string>();
  private readonly Property<string> _privateLevelSecondProperty = new Property<string>();
  private readonly Property<string> _privateUnitsCaptionProperty = new Property<string>();
  private readonly Property<bool> _privateNoLossesProperty = new Property<bool>();
  private readonly Property<string> _privateLostTextProperty = new Property<string>();
  private readonly Property<bool> _privateFantomVisibleProperty = new Property<bool>();

  public UserAttackersDetails(bool attacker, bool victory, BattlePartyData data)
    : base(attacker, data != null ? "UserAttackersDetails" : "UserAttackersDetailsEmpty")
  {
    _data = data;
    // Victory comes from the caller rather than from the battle data.
    Victory = victory;
  }

  public Property<int> LevelProperty
  {
    get
    {
      return _privateLevelProperty;
    }
  }

  public int Level
  {
    get
    {
      return LevelProperty.GetValue();
    }
    set
    {
      LevelProperty.SetValue(value);
    }
  }

  public Property<string> XpLabelProperty
  {
    get
    {
      return _privateXpLabelProperty;
    }
  }

  public string XpLabel
  {
    get
    {
      return XpLabelProperty.GetValue();
    }
    set
    {
      XpLabelProperty.SetValue(value);
    }
  }

  public Property<string> XpProperty
  {
    get
    {
      return _privateXpProperty;
    }
  }

  public string Xp
  {
    get
    {
      return XpProperty.GetValue();
    }
    set
    {
      XpProperty.SetValue(value);
    }
  }

  public Property<int> ReinforceCountProperty
  {
    get
    {
      return _privateReinforceCountProperty;
    }
  }

  public int ReinforceCount
  {
    get
    {
      return ReinforceCountProperty.GetValue();
    }
    set
    {
      ReinforceCountProperty.SetValue(value);
    }
  }

  public Property<string> HeroCaptionTextProperty
  {
    get
    {
      return _privateHeroCaptionTextProperty;
    }
  }

  public string HeroCaptionText
  {
    get
    {
      return HeroCaptionTextProperty.GetValue();
    }
    set
    {
      HeroCaptionTextProperty.SetValue(value);
    }
  }

  public Property<string> HeroNameProperty
  {
    get
    {
      return _privateHeroNameProperty;
    }
  }

  public string HeroName
  {
    get
    {
      return HeroNameProperty.GetValue();
    }
    set
    {
      HeroNameProperty.SetValue(value);
    }
  }

  public Property<bool> HeroExistsProperty
  {
    get
    {
      return _privateHeroExistsProperty;
    }
  }

  public bool HeroExists
  {
    get
    {
      return HeroExistsProperty.GetValue();
    }
    set
    {
      HeroExistsProperty.SetValue(value);
    }
  }

  public Property<int> HeroLevelProperty
  {
    get
    {
      return _privateHeroLevelProperty;
    }
  }

  public int HeroLevel
  {
    get
    {
      return HeroLevelProperty.GetValue();
    }
    set
    {
      HeroLevelProperty.SetValue(value);
    }
  }

  public Property<float> ScrollValueFirstProperty
  {
    get
    {
      return _privateScrollValueFirstProperty;
    }
  }

  public float ScrollValueFirst
  {
    get
    {
      return ScrollValueFirstProperty.GetValue();
    }
    set
    {
      ScrollValueFirstProperty.SetValue(value);
    }
  }

  public Property<float> ScrollValueSecondProperty
  {
    get
    {
      return _privateScrollValueSecondProperty;
    }
  }

  public float ScrollValueSecond
  {
    get
    {
      return ScrollValueSecondProperty.GetValue();
    }
    set
    {
      ScrollValueSecondProperty.SetValue(value);
    }
  }

  public Property<string> LevelFirstProperty
  {
    get
    {
      return _privateLevelFirstProperty;
    }
  }

  public string LevelFirst
  {
    get
    {
      return LevelFirstProperty.GetValue();
    }
    set
    {
      LevelFirstProperty.SetValue(value);
    }
  }

  public Property<string> LevelSecondProperty
  {
    get
    {
      return _privateLevelSecondProperty;
    }
  }

  public string LevelSecond
  {
    get
    {
      return LevelSecondProperty.GetValue();
    }
    set
    {
      LevelSecondProperty.SetValue(value);
    }
  }

  public Property<string> UnitsCaptionProperty
  {
    get
    {
      return _privateUnitsCaptionProperty;
    }
  }

  public string UnitsCaption
  {
    get
    {
      return UnitsCaptionProperty.GetValue();
    }
    set
    {
      UnitsCaptionProperty.SetValue(value);
    }
  }

  public Property<bool> NoLossesProperty
  {
    get
    {
      return _privateNoLossesProperty;
    }
  }

  public bool NoLosses
  {
    get
    {
      return NoLossesProperty.GetValue();
    }
    set
    {
      NoLossesProperty.SetValue(value);
    }
  }

  public Property<string> LostTextProperty
  {
    get
    {
      return _privateLostTextProperty;
    }
  }

  public string LostText
  {
    get
    {
      return LostTextProperty.GetValue();
    }
    set
    {
      LostTextProperty.SetValue(value);
    }
  }

  public Property<bool> FantomVisibleProperty
  {
    get
    {
      return _privateFantomVisibleProperty;
    }
  }

  public bool FantomVisible
  {
    get
    {
      return FantomVisibleProperty.GetValue();
    }
    set
    {
      FantomVisibleProperty.SetValue(value);
    }
  }

  public override UnityEngine.Transform ContentTransform
  {
    get
    {
      // Without party data the base content transform is used; with it, cards live under the
      // "childs" child of the instance.
      if (_data == null)
        return base.ContentTransform;
      UnityEngine.Transform transform = Instance.transform.Find("childs");
      return transform;
    }
  }

  public override Point PreferableSize
  {
    get
    {
      if (_data == null)
        return base.PreferableSize;
      // Width is fixed at 368; a null unit list gives a height of 0.
      List<UnitData> list = _data.Units.List;
      if (list == null)
        return new Point(368, 0, 0);
      int shownCount = 0;
      // Counts cards with the battle-type filter that AddUnits also applies; without a Battle,
      // every unit counts.
      if (Battle != null)
      {
        foreach (UnitData unitData in list)
        {
          // Stronghold and citadel battles keep only siege machines; default, khutor, cave and
          // cave raid battles drop them.
          if ((Battle.Type == BattleMailType.BattleOnStronghold || Battle.Type == BattleMailType.BattleOnCitadel) && unitData.Unit.Type != UnitType.SiegeMachine)
            continue;
          if ((Battle.Type == BattleMailType.BattleOnDefault || Battle.Type == BattleMailType.BattleOnKhutor) && unitData.Unit.Type == UnitType.SiegeMachine)
            continue;
          if (Battle.Type == BattleMailType.BattleOnCave && unitData.Unit.Type == UnitType.SiegeMachine)
            continue;
          if (Battle.Type == BattleMailType.BattleOnCaveRaid && unitData.Unit.Type == UnitType.SiegeMachine)
            continue;
          ++shownCount;
        }
      }
      else
        shownCount = list.Count;
      // Lines round up, so 7 units make 3 lines and a height of 3 * 166 + 462 = 960. No units
      // gives 0 lines and the larger base of 492.
      int lines = shownCount / 3;
      if (shownCount % 3 != 0)
        ++lines;
      if (shownCount == 0)
        return new Point(368, lines * 166 + 492, 0);
      return new Point(368, lines * 166 + 462, 0);
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // There is nothing to fill when there is no party; only the base controls remain.
    if (_data == null)
      return;
    // _user is set first, because Nickname, Position and Power below read it.
    _user = _data.User;
    ActionText = Language.ReportsMoreDetailed_Dialogs.Attacked;
    UnitsCaption = Language.ReportsMoreDetailed_Dialogs.Losses;
    AddAvatar();
    HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
    HeroExists = _data.Hero != null;
    // The picture flag is on only when the party belongs to the current game user.
    ShowPict = _data.User.Id == CoreBase.Game.User.Id;
    if (_data.Hero != null)
    {
      // _hero is set before AddHeroAvatar is called.
      _hero = _data.Hero;
      AddHeroAvatar();
      // FantomVisible is on when the hero has a positive FantomId.
      FantomVisible = _hero.FantomId > 0;
      HeroName = _hero.Name;
      HeroLevel = _hero.Level;
      XpLabel = Language.Common.Experience;
      // Shows current experience followed by the experience received in brackets, for example
      // 1200(300).
      Xp = _hero.Xp + "(" + _hero.ReceiveXp + ")";
      Dictionary<int, DictionaryInfo.HeroLevel> heroLevels = CoreBase.Game.Dictionary.HeroLevels;
      // Uses the threshold of the next level. When there is no entry for Level + 1, it falls back
      // to the entry keyed by heroLevels.Count; if that key is also absent, the indexer throws
      // KeyNotFoundException.
      int nextLevelXp = heroLevels.ContainsKey(_hero.Level + 1) ? heroLevels[_hero.Level + 1].Xp : heroLevels[heroLevels.Count].Xp;
      // The first bar shows current experience against that threshold; the second bar starts
      // empty.
      ScrollValueFirst = _hero.Xp / nextLevelXp;
      ScrollValueSecond = 0.0f;
      // With 30 level entries, a level 10 hero shows labels for 10 and 11. A level 29 hero has 29
      // + 1, which is not below 30, so the first label is blank and the second shows level 30.
      if (_hero.Level + 1 < heroLevels.Count)
      {
        LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + _hero.Level;
        LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (_hero.Level + 1);
      }
      else
      {
        LevelFirst = string.Empty;
        LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + heroLevels.Count;
      }
    }
    else
      Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
    Nickname = DataHelper.GetUserName(_user);
    this.Position = _user.Location.Point;
    PowerLabel = Language.Stronghold_Dialog.Power;
    Power = Helper.FormatNumberWithSeparator(_user.PowerTotal, ",", false);
    AddUnits();
    Update();
  }

  private void AddUnits() {
    // A null unit list is replaced by an empty one. Otherwise the party's own list is sorted in
    // place, largest losses first, so the party data keeps that order afterwards.
    List<UnitData> unitDataList = _data.Units.List ?? new List<UnitData>();
    unitDataList.Sort((it1, it2) => it2.Lost - it1.Lost);
    int lineItems = 0;
    HorizontalLayout horizontalLayout = CreateLine();
    int shownCount = 0;
    foreach (UnitData unitData in unitDataList)
    {
      // Uses the same filter as PreferableSize; keep the two in step.
      if (Battle != null)
      {
        if ((Battle.Type == BattleMailType.BattleOnStronghold || Battle.Type == BattleMailType.BattleOnCitadel) && unitData.Unit.Type != UnitType.SiegeMachine)
          continue;
        if ((Battle.Type == BattleMailType.BattleOnDefault || Battle.Type == BattleMailType.BattleOnKhutor) && unitData.Unit.Type == UnitType.SiegeMachine)
          continue;
        if (Battle.Type == BattleMailType.BattleOnCave && unitData.Unit.Type == UnitType.SiegeMachine)
          continue;
        if (Battle.Type == BattleMailType.BattleOnCaveRaid && unitData.Unit.Type == UnitType.SiegeMachine)
          continue;
      }
      // The line check comes before the empty-unit skip, so it runs for every unit that passed the
      // filter.
      if (lineItems >= 3) {
        horizontalLayout = CreateLine();
        lineItems = 0;
      }
      // Units with zero total and zero lost get no card and do not count as shown.
      if (unitData != null && unitData.Total == 0 && unitData.Lost == 0) {
        continue;
      }
      // Real cards pass false as the last argument; padding cards in AddEmptyUnits pass true.
      horizontalLayout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[] {
        unitData,
        _attacker,
        true,
        -1,
        -1,
        false
      }), -1);
      ++lineItems;
      ++shownCount;
    }
    // NoLosses is true when no card was added; LostText is set either way.
    NoLosses = shownCount == 0;
    LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
    // lineItems is passed so that padding first fills the current line.
    AddEmptyUnits(shownCount, lineItems, horizontalLayout);
  }

  private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
  {
    int roundedCount;
    // Rounds up to a multiple of 3: 4 shown becomes 6 and adds 2 blank cards, while 0 or 3 shown
    // add none.
    for (roundedCount = unitsCount; roundedCount % 3 != 0; ++roundedCount)
      ;
    for (int index = 0; index < roundedCount - unitsCount; ++index)
    {
      if (added >= 3)
      {
        layout = CreateLine();
        added = 0;
      }
      // A blank card has no unit data and -1 for both counts.
      layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[]
      {
        null,
        _attacker,
        true,
        -1,
        -1,
        true
      }), -1);
      ++added;
    }
  }

  private HorizontalLayout CreateLine()
  {
    // Each line is a centered horizontal layout appended to this block, so lines stack in the
    // order they are created.
    HorizontalLayout horizontalLayout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
    this.AddChild(horizontalLayout, -1);
    return horizontalLayout;
  }
}
