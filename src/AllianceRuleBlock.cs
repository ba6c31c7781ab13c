/*
 * Shows one alliance rule as a row that can open a description below it or, in Sort mode, be
 * dragged to a new place. In Sort mode (Mode 2), a drag moves the inner MovableBlock widget
 * vertically. When the offset passes half the block's height, the row asks its
 * AllianceRulesPanelContent to swap it with a neighbour. At the end of the drag the widget tweens
 * back, and the content sends the new order. In other modes a click toggles the description, and
 * the open state is kept in the content's Opened set so it survives rebuilds.
 */
using Data;
using EZData;
using UnityEngine;

public class AllianceRuleBlock : DynamicControl
{
  private readonly AllianceRulesPanelContent _content;
  private AllianceRuleDescriptionBlock _descriptionBlock;
  private UIDragScrollView _dragScrollView;
  private UIWidget _movableBlock;
  /// <summary>
  /// Height of the movable block, read at creation; half of it is the drag distance that swaps a
  /// block with its neighbour.
  /// </summary>
  private float _sacleY;
  private Vector3 _defaultPosition;
  private UIWidget[] _widgets;
  private bool _pressed;
  /// <summary>
  /// Vertical drag offset of the movable block from its default local position.
  /// </summary>
  private float _delta;
  private Vector3 _savedPosition;
  private readonly Property<string> _privateTitleProperty = new Property<string>();
  private readonly Property<bool> _privateOpenedProperty = new Property<bool>();
  private readonly Property<int> _privateModeProperty = new Property<int>();
  private Transform _contentTransform;

  public AllianceRuleBlock(AllianceRulesPanelContent content)
    : base("AlliancePanel/Rules/AllianceRuleBlock")
  {
    this._content = content;
  }

  public Property<string> TitleProperty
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

  public Property<bool> OpenedProperty
  {
    get
    {
      return this._privateOpenedProperty;
    }
  }

  public bool Opened
  {
    get
    {
      return this.OpenedProperty.GetValue();
    }
    set
    {
      this.OpenedProperty.SetValue(value);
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

  public void OnClick()
  {
    // Mode 2 is Sort; in that mode a click does not open or close the description.
    if (this.Mode == 2)
      return;
    SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
    this.SetOpened(!this.Opened);
  }

  public void SortStart()
  {
    if (this.Mode != 2)
      return;
    this.UpDepths();
    this._delta = 0.0f;
    this._pressed = true;
  }

  public void OnDrag(object delta)
  {
    if (this.Mode != 2 || !this._pressed)
      return;
    // Divides by the panel scale to turn the screen drag into local units.
    float y = ((Vector2) delta).y / PanelManager.Instance.Scale;
    this._delta += y;
    this._movableBlock.transform.localPosition = new Vector3(0.0f, this._delta);
    // Each successful swap re-derives _delta through RevertPostion. For example, with height 80
    // and offset 45, the block moves up one slot; if that slot is 80 higher, the offset becomes
    // about -35 and the loop ends. MoveUp returning false at the top also stops it.
    while ((double) this._delta > (double) this._sacleY / 2.0 && this._content.MoveUp(this))
      ;
    while ((double) this._delta < -(double) this._sacleY / 2.0 && this._content.MoveDown(this))
      ;
  }

  public void SortEnd()
  {
    if (this.Mode != 2)
      return;
    this.MoveToDefaultPosition();
    this._delta = 0.0f;
    this._pressed = false;
    // Sends any changed order to the server once the drag ends.
    this._content.UpdatePositions();
  }

  public AllianceRuleData Rule { get; private set; }

  public override Transform ContentTransform
  {
    get
    {
      // Found under the movable block on first use and cached; it stays null until CreateControls
      // has found the movable block.
      if ((Object) this._contentTransform == (Object) null && (Object) this._movableBlock != (Object) null)
        this._contentTransform = this._movableBlock.transform.Find("content");
      return this._contentTransform;
    }
  }

  protected override void RectChanged()
  {
    base.RectChanged();
    // The movable block is kept the same size as the control, so it covers the control exactly.
    this._movableBlock.width = this.UIWidget.width;
    this._movableBlock.height = this.UIWidget.height;
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._dragScrollView = this.Instance.GetComponent<UIDragScrollView>();
    this._movableBlock = (UIWidget) this.Instance.transform.Find("MovableBlock").GetComponent<UIWidget>();
    this._widgets = this._movableBlock.GetComponentsInChildren<UIWidget>(true);
    this._sacleY = this._movableBlock.GetComponent<UIWidget>().height;
    this._defaultPosition = this._movableBlock.transform.localPosition;
  }

  public virtual void UpdateData(AllianceRuleData rule, AllianceRulesPanel.Mode mode)
  {
    this.Title = rule.Title;
    this.Mode = (int) mode;
    this.Rule = rule;
    // In Sort mode the drag scroll view is off, so a drag reorders blocks instead of scrolling the
    // list.
    this._dragScrollView.enabled = mode != AllianceRulesPanel.Mode.Sort;
    if (mode == AllianceRulesPanel.Mode.Sort)
      this.SetOpened(false);
    else if (this.Opened && this._descriptionBlock != null)
      this._descriptionBlock.UpdateData(rule, mode);
  }

  public void SetOpened(bool value)
  {
    // Nothing happens before UpdateData has set a rule.
    if (this.Rule == null)
      return;
    if (value)
    {
      // Records the open state in the content's shared set, keyed by rule Id, so UpdateView can
      // restore it after blocks are reused.
      if (!this._content.Opened.Contains(this.Rule.Id))
        this._content.Opened.Add(this.Rule.Id);
    }
    else if (this._content.Opened.Contains(this.Rule.Id))
      this._content.Opened.Remove(this.Rule.Id);
    this.Opened = value;
    // The description block is created on the first call, even when closing, and after that it is
    // only shown or hidden.
    if (this._descriptionBlock == null)
    {
      this._descriptionBlock = IoCSetup.Resolve<AllianceRuleDescriptionBlock>();
      this.AddChild<AllianceRuleDescriptionBlock>(this._descriptionBlock, -1);
    }
    if (value)
      this._descriptionBlock.UpdateData(this.Rule, (AllianceRulesPanel.Mode) this.Mode);
    this._descriptionBlock.Visible = value;
    // The parent panel update is handed to Helper.Wait1Frame instead of being run here.
    Helper.Wait1Frame(new System.Action(((DynamicControl) this).ParentPanel.Update), (GameObject) null);
  }

  public void SavePostion()
  {
    this._savedPosition = this._movableBlock.transform.position;
  }

  public void RevertPostion()
  {
    this._movableBlock.transform.position = this._savedPosition;
    if (!this._pressed)
      return;
    // While dragging, the offset is rebuilt from where the restored world position now sits in
    // local space, and depths are raised again.
    this._delta = this._movableBlock.transform.localPosition.y - this._defaultPosition.y;
    this.UpDepths();
  }

  public void MoveToDefaultPosition()
  {
    TweenPosition.Begin(this._movableBlock.gameObject, 0.1f, this._defaultPosition);
  }

  private void UpDepths()
  {
    // Adds 10 to each widget depth so the dragged block draws above its neighbours; every call
    // adds another 10.
    foreach (UIWidget widget in this._widgets)
      widget.depth += 10;
  }
}
