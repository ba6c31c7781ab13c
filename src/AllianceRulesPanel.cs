/*
 * Hosts the alliance rules view and keeps its rule list in step with the alliance manager. The
 * mode comes from panel data under "mode". A content block is always added, and an edit block only
 * when the mode is not None; both are kept as IBlock. Every rule event updates _rules and calls
 * UpdateView, which passes the same list and mode to each block in order. _rules stays null until
 * the first full AllianceRules event, so single add, remove and update events that come earlier
 * are ignored.
 */
using System;
using System.Collections.Generic;
using Data;

public class AllianceRulesPanel : CaptionPanel
{
  public const string MODE_KEY = "mode";
  private List<AllianceRuleData> _rules;
  private AllianceRulesPanel.Mode _mode;
  private List<AllianceRulesPanel.IBlock> _blocks;

  protected override void CreateControls()
  {
    base.CreateControls();
    this.Caption = Language.Common.ClanUstav;
    this._mode = this.Data.Get<AllianceRulesPanel.Mode>("mode");
    this._blocks = new List<AllianceRulesPanel.IBlock>();
    AllianceRulesPanelContent panelContent = IoCSetup.Resolve<AllianceRulesPanelContent>();
    this.AddChild<AllianceRulesPanelContent>(panelContent, -1);
    this._blocks.Add((AllianceRulesPanel.IBlock) panelContent);
    if (this._mode != AllianceRulesPanel.Mode.None)
    {
      AllianceRulesEditBlock instance = IoCSetup.Resolve<AllianceRulesEditBlock>();
      this.AddChild<AllianceRulesEditBlock>(instance, -1);
      this._blocks.Add((AllianceRulesPanel.IBlock) instance);
      instance.SetMode += new EmptyHandler(this.SetModeHandler);
      instance.Add += new EmptyHandler(this.AddHandler);
      // Hidden until the first UpdateView decides whether it applies.
      instance.Visible = false;
    }
    CoreBase.Game.AllianceManager.AllianceRuleAdded += new ParameterHandler<AllianceRuleData>(this.AllianceRuleAddedHandler);
    CoreBase.Game.AllianceManager.AllianceRuleRemoved += new ParameterHandler<string>(this.AllianceRuleRemovedHandler);
    CoreBase.Game.AllianceManager.AllianceRules += new ParameterHandler<AllianceRulesData>(this.AllianceRulesHandler);
    CoreBase.Game.AllianceManager.AllianceRuleUpdated += new ParameterHandler<AllianceRuleData>(this.AllianceRuleUpdatedHandler);
    CoreBase.Game.AllianceManager.AllianceRulesChanged += new EmptyHandler(this.AllianceRulesChangedHandler);
    CoreBase.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    // The reply arrives as the AllianceRules event.
    CoreBase.Server.Alliance.GetAllianceRules();
  }

  public override void Clean()
  {
    base.Clean();
    this._blocks.Clear();
    CoreBase.Game.AllianceManager.AllianceRuleAdded -= new ParameterHandler<AllianceRuleData>(this.AllianceRuleAddedHandler);
    CoreBase.Game.AllianceManager.AllianceRuleRemoved -= new ParameterHandler<string>(this.AllianceRuleRemovedHandler);
    CoreBase.Game.AllianceManager.AllianceRules -= new ParameterHandler<AllianceRulesData>(this.AllianceRulesHandler);
    CoreBase.Game.AllianceManager.AllianceRuleUpdated -= new ParameterHandler<AllianceRuleData>(this.AllianceRuleUpdatedHandler);
    CoreBase.Game.AllianceManager.AllianceRulesChanged -= new EmptyHandler(this.AllianceRulesChangedHandler);
    CoreBase.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
  }

  private void AllianceRuleAddedHandler(AllianceRuleData rule)
  {
    if (this._rules == null)
      return;
    this._rules.Add(rule);
    // The list is re-sorted with the element type's default ordering after every change.
    this._rules.Sort();
    this.UpdateView();
  }

  private void AllianceRuleRemovedHandler(string ruleId)
  {
    if (this._rules == null)
      return;
    // Removes every rule with that Id.
    this._rules.RemoveAll((Predicate<AllianceRuleData>) (r => r.Id == ruleId));
    this.UpdateView();
  }

  private void AllianceRulesHandler(AllianceRulesData rules)
  {
    // Copied into a new list, so later adds and removes do not touch the event's own data.
    this._rules = new List<AllianceRuleData>((IEnumerable<AllianceRuleData>) rules.Rules);
    this._rules.Sort();
    this.UpdateView();
  }

  private void AllianceRuleUpdatedHandler(AllianceRuleData rule)
  {
    if (this._rules == null)
      return;
    for (int index = 0; index < this._rules.Count; ++index)
    {
      if (this._rules[index].Id == rule.Id)
      {
        this._rules[index] = rule;
        break;
      }
    }
    this.UpdateView();
  }

  private void AllianceRulesChangedHandler()
  {
    // A change notice carries no data, so the whole list is fetched again.
    CoreBase.Server.Alliance.GetAllianceRules();
  }

  private void AllianceChangedHandler(UpdateTypes updateType)
  {
    // Only the Remove update closes the panel.
    if (updateType != UpdateTypes.Remove)
      return;
    PanelManager.Close(this);
  }

  public void UpdateView()
  {
    for (int index = 0; index < this._blocks.Count; ++index)
      this._blocks[index].UpdateView(this._rules, this._mode);
  }

  private void SetModeHandler()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    // Switches Edit to Sort and any other mode to Edit. Leaving Sort this way makes the content
    // call SortEnd on its blocks, which sends the changed positions.
    this._mode = this._mode != AllianceRulesPanel.Mode.Edit ? AllianceRulesPanel.Mode.Edit : AllianceRulesPanel.Mode.Sort;
    this.UpdateView();
  }

  private void AddHandler()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    // A new rule goes after the last rule of the sorted list: positions 0, 1, 4 give 5, and an
    // empty list gives 0.
    PanelManager.OpenAllianceAddRulePanel(this._rules.Count == 0 ? 0 : this._rules[this._rules.Count - 1].Position + 1);
  }

  /// <summary>
  /// The values are also stored as ints in the blocks' Mode properties, where 1 and 2 are checked
  /// directly.
  /// </summary>
  public enum Mode
  {
    None = 0,
    Edit = 1,
    Sort = 2,
  }

  public interface IBlock
  {
    void UpdateView(List<AllianceRuleData> rules, AllianceRulesPanel.Mode mode);
  }
}
