/*
 * A text block whose preferred size follows the height of its rendered text. Each time the size is
 * read, it measures the "Text" child's widget bounds and hands that height to the base size logic.
 */
using EZData;
using UnityEngine;

public class AlliancePlayerMenuDialogInfoBlock : DynamicControl
{
    #region Fields

    private readonly Property<string> _textProperty = new Property<string>();

    #endregion

    #region Properties

    [DataProperty]
    public Property<string> TextProperty
    {
        get { return _textProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            Transform contentTransform = Instance.transform.Find("Text");
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(contentTransform);

            // The bounds height is cut to an int and passed as "messageHeight" before the base
            // size is computed. The size therefore tracks the text as it is now, not at
            // construction.
            _messageHeight = (int)bounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", _messageHeight);            
            return base.PreferableSize;
        }
    }

    #endregion

    #region Fields

    private int _messageHeight;

    #endregion

    public AlliancePlayerMenuDialogInfoBlock(string text)
        : base("AlliancePanel/AlliancePlayerMenuDialogInfoBlock")
    {
        Text = text;
    }
}
