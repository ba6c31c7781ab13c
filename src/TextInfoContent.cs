/*
 * Shows a closable text panel whose description defaults to the gold mine info text and whose
 * preferred size follows the rendered height of that description.
 */
using EZData;

public class TextInfoContent : DynamicControl
{
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public TextInfoContent()
        : base("World/TextInfoBlock")
    {
        Description = Language.Locations_Dialog.InfoGoldMine_Text;
    }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    public void CloseClick()
    {
        PanelManager.Back();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        //To improve resize/rescale of the panel widget
        Parent.Update();
    }

    public override Point PreferableSize
    {
        get
        {
            // Measures the current bounds of the description widget and passes its rounded height
            // to the size controller before the base computes the size, so longer text makes the
            // panel taller.
            var descriptionTransform = ContentTransform.Find("description");
            var descriptionHeight = UnityEngine.Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds(descriptionTransform).size.y);
            _preferableSizeController.SetParameter("description", descriptionHeight);

            return base.PreferableSize;
        }
    }
}
