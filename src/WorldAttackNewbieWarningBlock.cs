/*
 * Warning block that shows one localized message about attacking a city. Its preferred size
 * follows the height of its label.
 */
using UnityEngine;

public class WorldAttackNewbieWarningBlock : DynamicControl
{
  #region Data

  private readonly EZData.Property<string> _privateMessageLabelProperty = new EZData.Property<string>();
  public EZData.Property<string> MessageLabelProperty
  {
    get { return this._privateMessageLabelProperty; }
  }

  public string MessageLabel
  {
    get { return this.MessageLabelProperty.GetValue(); }
    set { this.MessageLabelProperty.SetValue(value); }
  }

  #endregion

  #region Properties

  public override Point PreferableSize
  {
    get
    {
      // The label is measured on every request, so the size follows however the message wraps.
      var labelTransform = this.Instance.transform.Find("Label");

      var calculateRelativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(labelTransform);

      var labelHeight = (int)calculateRelativeWidgetBounds.size.y;

      // With a size controller, the label height is passed as "messageHeight"; without one, the
      // width is fixed at 534 and the height is the label plus 26, so a 40-high label gives 534 ×
      // 66.
      if (this._preferableSizeController != null)
      {
        this._preferableSizeController.SetParameter("messageHeight", labelHeight);
        return this._preferableSizeController.GetSize(this);
      }
      return new Point(534, labelHeight + 26);
    }
  }

  #endregion

  #region Constructors

  public WorldAttackNewbieWarningBlock(Data.BoostData data)
    : base("World/WorldAttackNewbieWarning")
  {
  }

  #endregion

  #region Methods

  protected override void CreateControls()
  {
    base.CreateControls();

    MessageLabel = Language.Stronghold_Dialog.AttackCityLvlLessSix;
  }

  #endregion
}
