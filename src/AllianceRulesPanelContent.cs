/*
 * Lays out the rules list: a top area with the one-time tooltip or a separator, then a centred
 * Content container. That container holds either a scroll of AllianceRuleBlock items or an
 * AllianceRulesEmptyBlock. UpdateView reuses blocks by index, trims any extras and restores each
 * block's open state from Opened. During a drag in Sort mode, blocks call MoveUp and MoveDown to
 * swap with neighbours, and UpdatePositions sends the resulting order to the server when the drag
 * ends.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;

public class AllianceRulesPanelContent : DynamicControl, AllianceRulesPanel.IBlock
{
  /// <summary>
  /// Blocks in the order shown; after UpdateView, index i shows rules[i], and reordering swaps
  /// entries here.
  /// </summary>
  protected readonly List<AllianceRuleBlock> Blocks = new List<AllianceRuleBlock>();
  /// <summary>
  /// Ids of rules whose description is open, written by AllianceRuleBlock.SetOpened and read back
  /// in UpdateView.
  /// </summary>
  public HashSet<string> Opened = new HashSet<string>();
  protected Scroll Scroll;
  protected AllianceRulesEmptyBlock EmptyBlock;
  protected DynamicControl Content;

  public AllianceRulesPanelContent(string prefab = "EmptyControlWithBackground")
    : base(prefab)
  {
  }

  public void UpdateView(List<AllianceRuleData> rules, AllianceRulesPanel.Mode mode)
  {
    if (rules.Count == 0)
    {
      // An existing empty block is kept as it is, including its text for the earlier mode.
      if (this.EmptyBlock != null)
        return;
      this.Blocks.Clear();
      if (this.Scroll != null)
      {
        this.Scroll.Clean();
        this.Scroll = (Scroll) null;
      }
      this.Content.AddChild<AllianceRulesEmptyBlock>(this.EmptyBlock = IoCSetup.Resolve<AllianceRulesEmptyBlock>(), -1);
      this.EmptyBlock.UpdateView(mode);
      this.ParentPanel.Update();
    }
    else
    {
      if (this.EmptyBlock != null)
      {
        this.EmptyBlock.Clean();
        this.EmptyBlock = (AllianceRulesEmptyBlock) null;
      }
      if (this.Scroll == null)
        this.Content.AddChild<Scroll>(this.Scroll = new Scroll(), -1);
      for (int i = 0; i < rules.Count; ++i)
      {
        AllianceRuleBlock block = this.GetBlock(i);
        AllianceRuleData rule = rules[i];
        // SortEnd runs before UpdateData, while each block still holds its previous mode, so going
        // from Sort to Edit returns the blocks to place and sends their new order.
        if (mode == AllianceRulesPanel.Mode.Edit)
          block.SortEnd();
        block.UpdateData(rule, mode);
        block.SetOpened(this.Opened.Contains(rule.Id));
      }
      this.Scroll.ResetPosition(new Vector2());
      // Blocks beyond the new rule count are cleaned from the end; for example, 5 blocks and 3
      // rules remove the last 2.
      while (this.Blocks.Count > rules.Count)
      {
        this.Blocks[this.Blocks.Count - 1].Clean();
        this.Blocks.RemoveAt(this.Blocks.Count - 1);
      }
      this.ParentPanel.Update();
    }
  }

  private AllianceRuleBlock GetBlock(int i)
  {
    // Existing blocks are reused, and a new one is added to the end of the scroll only when i
    // reaches the current count.
    if (this.Blocks.Count > i)
      return this.Blocks[i];
    AllianceRuleBlock allianceRuleBlock = IoCSetup.Resolve<AllianceRuleBlock>((object) this);
    this.Scroll.AddChild<AllianceRuleBlock>(allianceRuleBlock, -1);
    this.Blocks.Add(allianceRuleBlock);
    return allianceRuleBlock;
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    bool flag1;
    this.IsFlexibleHeight = flag1 = true;
    this.IsFlexibleWidth = flag1;
    this.TopBorder();
    this.AddTopSpacing();
    if (AllianceRuleTooltip.NeedShow)
      this.AddChild<AllianceRuleTooltip>(IoCSetup.Resolve<AllianceRuleTooltip>(), -1);
    else
      this.AddTopSeparator();
    // Content is the container that UpdateView fills with the scroll or the empty block.
    DynamicControl dynamicControl = this.AddChild<DynamicControl>(this.Content = new DynamicControl(), -1);
    bool flag2;
    this.Content.IsFlexibleHeight = flag2 = true;
    dynamicControl.IsFlexibleWidth = flag2;
    this.Content.UIWidget.pivot = UIWidget.Pivot.Center;
    this.AddBottomSpacing();
  }

  protected virtual void TopBorder()
  {
  }

  protected virtual void AddTopSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16), -1);
  }

  protected virtual void AddBottomSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16), -1);
  }

  protected virtual void AddTopSeparator()
  {
  }

  public bool MoveUp(AllianceRuleBlock block)
  {
    int index = this.Blocks.IndexOf(block);
    // The first block cannot move up; the false return ends the drag loop.
    if (index == 0)
      return false;
    AllianceRuleBlock allianceRuleBlock = this.Blocks[index - 1];
    // Swaps the entries in Blocks, moves the neighbour to the dragged block's old index in the
    // scroll and lays the list out again. Positions are saved before and restored after, so
    // neither block jumps, and the neighbour then slides to its new slot.
    this.Blocks[index - 1] = block;
    this.Blocks[index] = allianceRuleBlock;
    block.SavePostion();
    allianceRuleBlock.SavePostion();
    this.Scroll.SetChildPosition((DynamicControl) allianceRuleBlock, index);
    this.ParentPanel.Update();
    block.RevertPostion();
    allianceRuleBlock.RevertPostion();
    allianceRuleBlock.MoveToDefaultPosition();
    return true;
  }

  public bool MoveDown(AllianceRuleBlock block)
  {
    int index = this.Blocks.IndexOf(block);
    // The last block cannot move down.
    if (index == this.Blocks.Count - 1)
      return false;
    AllianceRuleBlock allianceRuleBlock = this.Blocks[index + 1];
    this.Blocks[index + 1] = block;
    this.Blocks[index] = allianceRuleBlock;
    block.SavePostion();
    allianceRuleBlock.SavePostion();
    this.Scroll.SetChildPosition((DynamicControl) allianceRuleBlock, index);
    this.ParentPanel.Update();
    block.RevertPostion();
    allianceRuleBlock.RevertPostion();
    allianceRuleBlock.MoveToDefaultPosition();
    return true;
  }

  public void UpdatePositions()
  {
    Dictionary<string, int> newPositions = new Dictionary<string, int>();
    for (int index = 0; index < this.Blocks.Count; ++index)
    {
      AllianceRuleBlock block = this.Blocks[index];
      // Only rules whose index differs from their stored Position are sent. For example, stored
      // positions A 0, B 1, C 2 shown in the order B, A, C give {B: 0, A: 1}, and an unchanged
      // order sends nothing.
      if (block.Rule.Position != index)
        newPositions[block.Rule.Id] = index;
    }
    if (newPositions.Count == 0)
      return;
    CoreBase.Server.Alliance.SortAllianceRule(newPositions);
  }
}
