/*
 * Dialog block showing one fixed localized text about placing a town at this location. Its
 * preferred height follows the rendered height of its label.
 */
using UnityEngine;

public class WonderLocationTextBlock : DialogControl
{
  #region Data

  private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
  public EZData.Property<string> TextProperty
  {
    get { return this._privateTextProperty; }
  }

  public string Text
  {
    get { return this.TextProperty.GetValue(); }
    set { this.TextProperty.SetValue(value); }
  }

  #endregion

  #region Properties

  public override Point PreferableSize
  {
    get
    {
      // Measured each time the size is requested: the Label child's bounds give its height, which
      // is passed as "lHeight" to the size controller before the base computes the size.
      var labelTransform = this.Instance.transform.Find("Label");

      var calculateRelativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(labelTransform);
      int labelHeight = (int)calculateRelativeWidgetBounds.size.y;
      this._preferableSizeController.SetParameter("lHeight", labelHeight);

      return base.PreferableSize;
    }
  }

  #endregion

  #region Constructors

  public WonderLocationTextBlock()
    : base("World/WonderLocationTextBlock")
  {
  }

  #endregion

  #region Methods

  protected override void CreateControls()
  {
    // Assigned before base.CreateControls runs, so the text is already set when the base builds
    // the block.
    Text =
      Language.Locations_Dialog.YouCanPlaceYourTownHereButRememberIfAnEnemyAttackIsSuccessfulTownWillBeRelocatedToARandomSpotOnGlobalMap;

    base.CreateControls();
  }

  #endregion
}
