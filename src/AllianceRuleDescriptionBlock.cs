/*
 * Shows a rule's text under its rule block and offers edit and remove actions for it. UpdateData
 * stores the rule that both actions use. Editing opens the change panel for that rule, and
 * removing asks for confirmation and then sends the rule Id to the server.
 */
using System;
using Data;
using EZData;
using UnityEngine;

public class AllianceRuleDescriptionBlock : DynamicControl
{
  private readonly Property<string> _privateTextProperty = new Property<string>();
  private readonly Property<int> _privateModeProperty = new Property<int>();
  /// <summary>
  /// Set by UpdateData; the click handlers need it to be set first.
  /// </summary>
  private AllianceRuleData _rule;
  private Transform _content;

  public AllianceRuleDescriptionBlock()
    : base("AlliancePanel/Rules/AllianceRuleDescriptionBlock")
  {
  }

  public Property<string> TextProperty
  {
    get
    {
      return this._privateTextProperty;
    }
  }

  public string Text
  {
    get
    {
      return this.TextProperty.GetValue();
    }
    set
    {
      this.TextProperty.SetValue(value);
    }
  }

  public Property<int> ModeProperty
  {
    get
    {
      return this._privateModeProperty;
    }
  }

  public int Mode
  {
    get
    {
      return this.ModeProperty.GetValue();
    }
    set
    {
      this.ModeProperty.SetValue(value);
    }
  }

  public void EditClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    PanelManager.OpenAllianceChangeRulePanel(this._rule);
  }

  public void RemoveClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    DoubleTextedAlertDialog.Show(Language.ClanStatute.YouCannotRestorePart, Language.ClanStatute.SaveChangesContent_SureContinue, new EmptyHandler(this.removeAcceptedHandler), "click_base");
  }

  private void removeAcceptedHandler()
  {
    CoreBase.Server.Alliance.RemoveAllianceRule(this._rule.Id);
  }

  public override Point PreferableSize
  {
    get
    {
      // Measures the real height of the Content child and passes it as ContentHeight to the size
      // controller before the base size is computed, so the block grows with its text.
      if ((UnityEngine.Object) this._content == (UnityEngine.Object) null)
        this._content = this.Instance.transform.Find("Content");
      Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this._content);
      this._preferableSizeController.SetParameter("ContentHeight", (object) (int) bounds.size.y);
      return base.PreferableSize;
    }
  }

  public void UpdateData(AllianceRuleData rule, AllianceRulesPanel.Mode mode)
  {
    this.Text = rule.Text;
    this.Mode = (int) mode;
    this._rule = rule;
  }
}
