/*
 * A bar under the rules list with a mode switch and an add button, driven by AllianceRulesPanel
 * through UpdateView. Clicks become the SetMode and Add events, which the panel handles. The add
 * button is looked up once in CreateControls, so UpdateView needs CreateControls to have run
 * first.
 */
using EZData;

public class AllianceRulesEditBlock : DynamicControl, AllianceRulesPanel.IBlock
{
  private readonly Property<string> _privateLabelTextProperty = new Property<string>();
  private readonly Property<int> _privateModeProperty = new Property<int>();
  private readonly Property<bool> _privateCanAddProperty = new Property<bool>();
  private readonly Property<float> _privateEditAlphaProperty = new Property<float>();
  private UIButton _addButton;

  public event EmptyHandler SetMode;
  public event EmptyHandler Add;

  public Property<string> LabelTextProperty
  {
    get
    {
      return this._privateLabelTextProperty;
    }
  }

  public string LabelText
  {
    get
    {
      return this.LabelTextProperty.GetValue();
    }
    set
    {
      this.LabelTextProperty.SetValue(value);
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

  public Property<float> EditAlphaProperty
  {
    get
    {
      return this._privateEditAlphaProperty;
    }
  }

  public float EditAlpha
  {
    get
    {
      return this.EditAlphaProperty.GetValue();
    }
    set
    {
      this.EditAlphaProperty.SetValue(value);
    }
  }

  public AllianceRulesEditBlock()
    : base("AlliancePanel/Rules/AllianceRulesEditBlock")
  {
  }

  public void SetModeClick()
  {
    if (this.SetMode == null)
      return;
    this.SetMode();
  }

  public void AddClick()
  {
    // Adding works only in Edit mode (1) and only when a listener is attached.
    if (this.Mode != 1 || this.Add == null)
      return;
    this.Add();
  }

  /// <summary>
  /// Virtual so a derived block can find the button somewhere else.
  /// </summary>
  protected virtual UIButton AddButtonPath
  {
    get
    {
      return this.Instance.transform.Find("AddButton").GetComponent<UIButton>();
    }
  }

  public virtual void UpdateView(System.Collections.Generic.List<Data.AllianceRuleData> rules, AllianceRulesPanel.Mode mode)
  {
    // Shown only when a mode is active and at least one rule exists; the empty state has its own
    // add button.
    this.Visible = mode != AllianceRulesPanel.Mode.None && rules.Count > 0;
    // The rule limit comes from the game's common constants dictionary, and adding is allowed
    // while the count is below it.
    this.CanAdd = rules.Count < CoreBase.Game.Dictionary.Commons[(Braredex.Vikings.Server.API.Dictionary.CommonConstants) 52].Value;
    this.LabelText = this.CanAdd ? Language.ClanStatute.YouCanAddPart : Language.ClanStatute.CreateMaxNumberPart;
    this.Mode = (int) mode;
    this._addButton.isEnabled = mode == AllianceRulesPanel.Mode.Edit;
    // Copies the button's enabled or disabled alpha so the bound widgets fade together with the
    // button.
    this.EditAlpha = mode == AllianceRulesPanel.Mode.Edit ? this._addButton.defaultColor.a : this._addButton.disabledColor.a;
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._addButton = this.AddButtonPath;
  }
}
