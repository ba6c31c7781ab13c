/*
 * Shows a single string given at construction and reports a preferred height that follows the
 * rendered text.
 */
using UnityEngine;
using EZData;

public class WorldLocationTextBlock : DialogControl
{
    public WorldLocationTextBlock(string text) : base("World/LocationTextBlock")
	{
        Text = text;
	}

	#region Data
	
	private readonly Property<string> _privateTextProperty = new Property<string>();
	public Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}
	public string Text
	{
		get
		{
            return TextProperty.GetValue();
        }
        set
		{
			TextProperty.SetValue(value);
		}
	}
	
	#endregion

	public override Point PreferableSize
    {
        get 
        {
            var textTransform = Instance.transform.Find("text");
            // The width is kept from the base class. The height is taken from NGUI's widget bounds
            // under the "text" child and truncated to an int, so wrapped text makes the block
            // taller.
            return new Point(base.PreferableSize.X, (int)NGUIMath.CalculateRelativeWidgetBounds(textTransform).size.y);
        }
    }
}
