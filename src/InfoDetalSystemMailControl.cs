/*
 * Extends the caption block with a flexible-height description, filled only for alliance
 * notification mails. CreateControls takes the caption from the mail title, a fixed subtype text
 * as info, and the description from the 'm' field of the mail's JSON message, then updates the
 * block.
 */
using EZData;
using Braredex.Vikings.Server.API;
using SimpleJson;
using UnityEngine;

public class InfoDetalSystemMailControl : InfoCaptionSystemMailControl
{
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("Description");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            // Keeps the base width and takes the description's height plus 220, rounded: a
            // description 180.4 units tall gives a height of 400.
            return new Point(base.PreferableSize.X, Mathf.RoundToInt(bounds.size.y + 220), 0);
        }
    }

    public InfoDetalSystemMailControl() : base("InfoDetailsBlock")
    {
        // The height is flexible because PreferableSize derives it from the description's measured
        // bounds.
        IsFlexibleHeight = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        if (System.SubType == SystemMailType.AllianceNotification)
        {
            Caption = System.Title;
            Info = " [838181]" + Language.Types_Of_System_Messages.Message[(int)System.SubType].Value + "[-] ";
            // Parses System.Message as JSON and casts its 'm' field to a string.
            Description = (string)JSON.Parse(System.Message)["m"];
            Update();
        }
    }
}
