/*
 * Builds a grid of unit cards for the defending side of a battle report, several per horizontal
 * line, plus a summary line giving how many units remain. CreateControls drives the work: AddUnits
 * copies the defender's units, merges in reinforcement units when the result is a win, adds one
 * card per unit type that still has survivors, and pads the grid with blank cards. The running
 * _total and _lost that AddUnits accumulates then feed UpdateTexts. _total, _lost and unitsCount
 * are reset or set only in CreateControls, so they reflect the most recent build.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;

public class ReportMailSpyUnitsInfoBlock : ReportMailBattlePartyBlock
{
  /// <summary>
  /// Number of cards per horizontal line; it also sets the padding multiple in AddEmptyUnits.
  /// </summary>
  private readonly int _lineCount;
  private readonly Property<string> _privateMessageLostProperty = new Property<string>();
  private int _total;
  private int _lost;
  private List<UnitData> _units;
  /// <summary>
  /// Number of cards AddUnits reports as shown, kept for subclasses.
  /// </summary>
  protected int unitsCount;

  public ReportMailSpyUnitsInfoBlock(bool attacker, int lineCount, string prefabName = "UserUnits")
    : base(attacker, prefabName)
  {
    _lineCount = lineCount;
  }

  /// <summary>
  /// Bindable holder for the summary text; MessageLost reads and writes through it.
  /// </summary>
  public Property<string> MessageLostProperty
  {
    get
    {
      return _privateMessageLostProperty;
    }
  }

  public string MessageLost
  {
    get
    {
      return MessageLostProperty.GetValue();
    }
    set
    {
      MessageLostProperty.SetValue(value);
    }
  }

  public override UnityEngine.Transform ContentTransform
  {
    get
    {
      return Instance.transform.Find("childs");
    }
  }

  /// <summary>
  /// Width is returned as 0 and height is the measured height of the "childs" content plus 124, so
  /// the block grows with the number of card lines.
  /// </summary>
  public override Point PreferableSize
  {
    get
    {
      UnityEngine.Bounds RuntimeBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
      return new Point(UnityEngine.Mathf.RoundToInt(0.0f), UnityEngine.Mathf.RoundToInt(RuntimeBounds.size.y) + 124, 0);
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    _layoutType = LayoutType.Vertical;
    // Totals are reset before AddUnits because AddUnits adds to them rather than assigning them.
    _total = 0;
    _lost = 0;
    unitsCount = AddUnits();
    UpdateTexts(unitsCount, _lost, _total);
    Update();
  }

  protected virtual string GetMessageLostText(int total, int lost)
  {
    // Shows units remaining, total minus lost, wrapped in NGUI color tags; for example, a total of
    // 1500 and 300 lost shows 1200 after the Total label. A total of zero or less shows the
    // no-forces text instead.
    return total > 0 ? string.Format("[E4BB5A]{0}:[-] [ffcf0f]{1}[-]", Language.ReportsMoreDetailed_Dialogs.Total, Helper.FormatNumberWithSeparator(total - lost, ",", false)) : "[E4BB5A]" + Language.ReportsMoreDetailed_Dialogs.NoForces + "[-]";
  }

  private int AddUnits()
  {
    List<UnitData> units = Mail.Battle.Defender.Units.List;
    // Works on a copy, so appending reinforcement types later does not add to the battle's own
    // defender list.
    _units = new List<UnitData>();
    foreach (UnitData unitData in units)
      _units.Add(unitData);
    Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int> reinforceUnits = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int>();
    // Maps each reinforcement unit Id that was appended as a new entry to the index of the
    // reinforcement that brought it.
    if (Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Win && Battle.Reinforces.Count > 0)
      reinforceUnits = AddReinforceUnits(_units);
    _units.Sort((it1, it2) => it2.Lost - it1.Lost);
    // The final order comes from this Id comparison.
    _units.Sort((it1, it2) => it1.Id.CompareTo(it2.Id));
    int lineItems = 0;
    HorizontalLayout horizontalLayout = CreateLine();
    int shownCount = 0;
    foreach (UnitData unitData in _units)
    {
      _total += unitData.Total;
      _lost += unitData.Lost;
      int unitTotal = unitData.Total;
      int unitLost = unitData.Lost;
      // For each reinforcement, the first unit with the same Id is added into this entry. The
      // exception is the reinforcement whose unit was itself appended as this entry, so its
      // numbers are not counted twice.
      if (Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Win && Battle.Reinforces.Count > 0)
      {
        for (int key = 0; key < Battle.Reinforces.Count; ++key)
        {
          foreach (UnitData unit in Battle.Reinforces[key].Units.List)
          {
            if (unitData.Id == unit.Id && (!reinforceUnits.ContainsKey(unit.Id) || reinforceUnits[unit.Id] != key))
            {
              _total += unit.Total;
              _lost += unit.Lost;
              unitTotal += unit.Total;
              unitLost += unit.Lost;
              break;
            }
          }
        }
      }
      // A unit type with nothing left gets no card and lowers shownCount by one if it is above
      // zero; for example, shown, fully lost, shown gives a count of 1, not 2.
      if (unitTotal == unitLost)
      {
        if (shownCount > 0)
          --shownCount;
      }
      else
      {
        // Starts a new line once the current one holds _lineCount cards.
        if (lineItems >= _lineCount)
        {
          horizontalLayout = CreateLine();
          lineItems = 0;
        }
        bool ownUnits = false;
        // Later checks override earlier ones: a Loot report decides by the attacker alone, and a
        // Reinforce report always counts as own units.
        if (Battle != null)
          ownUnits = _attacker ? Battle.Attacker.User.Id == CoreBase.Game.User.Id : Battle.Defender.User.Id == CoreBase.Game.User.Id;
        if (Loot != null)
          ownUnits = _attacker && Loot.Attacker.User.Id == CoreBase.Game.User.Id;
        if (Reinforce != null)
          ownUnits = true;
        horizontalLayout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[] { unitData, _attacker, true, unitTotal, unitLost, ownUnits }), -1);
        ++lineItems;
        ++shownCount;
      }
    }
    // lineItems is passed so that padding continues on the current line.
    AddEmptyUnits(shownCount, lineItems, horizontalLayout);
    return shownCount;
  }

  /// <summary>
  /// Appends each reinforcement unit whose Unit.Id is not yet in units, which changes the list the
  /// caller passed, and records which reinforcement index supplied it. Because appended entries
  /// join units, a type brought by two reinforcements is appended only once, from the first.
  /// </summary>
  private Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int> AddReinforceUnits(List<UnitData> units)
  {
    Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int> dictionary = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int>();
    if (Battle == null)
      return dictionary;
    int reinforceIndex = 0;
    foreach (BattlePartyData reinforce in Battle.Reinforces)
    {
      foreach (UnitData unit1 in reinforce.Units.List)
      {
        bool found = false;
        foreach (UnitData unit2 in units)
        {
          if (unit1.Unit.Id == unit2.Unit.Id)
          {
            found = true;
            break;
          }
        }
        if (!found)
        {
          dictionary[unit1.Id] = reinforceIndex;
          units.Add(unit1);
        }
      }
      ++reinforceIndex;
    }
    return dictionary;
  }

  private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
  {
    // A single line or less gets no padding. Otherwise the count is rounded up to a multiple of
    // _lineCount; for example, 6 shown with 4 per line becomes 8, giving 2 blank cards that
    // complete the second line.
    if (unitsCount <= _lineCount)
      return;
    int roundedCount;
    for (roundedCount = unitsCount; roundedCount % _lineCount != 0; ++roundedCount)
      ;
    for (int index = 0; index < roundedCount - unitsCount; ++index)
    {
      if (added >= _lineCount)
      {
        layout = CreateLine();
        added = 0;
      }
      bool ownUnits = false;
      if (Battle != null)
        ownUnits = _attacker ? Battle.Attacker.User.Id == CoreBase.Game.User.Id : Battle.Defender.User.Id == CoreBase.Game.User.Id;
      if (Loot != null)
        ownUnits = _attacker && Loot.Attacker.User.Id == CoreBase.Game.User.Id;
      if (Reinforce != null)
        ownUnits = true;
      // A blank card has no unit data and -1 for both counts.
      layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[] { null, _attacker, true, -1, -1, ownUnits }), -1);
      ++added;
    }
  }

  private void UpdateTexts(int unitsCount, int lost, int total)
  {
    ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
    Message = string.Empty;
    // ActionText keeps this last value.
    ActionText = Language.ReportsMoreDetailed_Dialogs.Forces;
    MessageLost = GetMessageLostText(total, lost);
  }

  private HorizontalLayout CreateLine()
  {
    // Each new line is centered and appended to this block, and CreateControls sets the vertical
    // layout, so lines stack in creation order.
    HorizontalLayout horizontalLayout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
    this.AddChild(horizontalLayout, -1);
    return horizontalLayout;
  }
}
