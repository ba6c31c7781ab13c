/*
 * Shows a mail text block with bindable title, reason and description, and sizes itself from its
 * rendered text. Each string property reads and writes through its own data-binding Property.
 * Whenever layout reads PreferableSize, the getter measures the "Reason" and "Description" child
 * widgets and passes their summed height to the size controller as "messageHeight". It then lets
 * the base compute the size.
 */
using EZData;
using UnityEngine;

public class MailDescriptionBlock : DynamicControl
{
	private int _messageHeight;

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<string> _privateReasonProperty = new Property<string>();

	private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();

	public Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public Property<string> ReasonProperty
	{
		get
		{
			return _privateReasonProperty;
		}
	}

	public string Reason
	{
		get
		{
			return ReasonProperty.GetValue();
		}
		set
		{
			ReasonProperty.SetValue(value);
		}
	}

	public Property<string> DescriptionTextProperty
	{
		get
		{
			return _privateDescriptionTextProperty;
		}
	}

	public string DescriptionText
	{
		get
		{
			return DescriptionTextProperty.GetValue();
		}
		set
		{
			DescriptionTextProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// The measurement runs on every read, so text changed since the last layout is
			// counted; both named children must exist in the prefab.
			Transform transform = base.Instance.transform.Find("Reason");
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			// Each height is cut to an int before adding, e.g. 20.7 and 41.5 give 20 + 41 = 61.
			_messageHeight = (int)bounds.size.y;
			transform = base.Instance.transform.Find("Description");
			bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			_messageHeight += (int)bounds.size.y;
			_preferableSizeController.SetParameter("messageHeight", _messageHeight);
			return base.PreferableSize;
		}
	}

	public MailDescriptionBlock()
		: base("Mail/Common/MailDescriptionBlock")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Defaults are set after the base builds the prefab; the description starts as a fixed
		// localized message until a caller replaces it.
		Title = string.Empty;
		DescriptionText = Language.ReportsMoreDetailed_Dialogs.YourTroopCouldntReachTargetAndReturnedToCity;
	}
}
