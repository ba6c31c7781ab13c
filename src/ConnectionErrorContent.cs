/*
 * Fills a connection-error panel's bindable properties from the control's Data and passes its two
 * button clicks on as events. CreateControls reads "text", "errorCode", "additionalMessage" and
 * "buttonText" from Data. It sets the visibility flags from whether the code and the extra message
 * are non-empty. It takes captions from Language when Language.Message is set and from
 * LanguageDefaults otherwise. Each public property wraps a private EZData.Property field.
 * SupportClick and RestartClick only raise SupportClicked and RestartClicked, which the owning
 * dialog subscribes to.
 */
using System;
using UnityEngine;

public class ConnectionErrorContent : DynamicControl
{
	public ConnectionErrorContent() : base("ErrorDialog/ConnectionErrorControl")
	{
	}

	public event EmptyHandler SupportClicked;

	public event EmptyHandler RestartClicked;

	public EZData.Property<string> SupportCaptionProperty
	{
		get
		{
			return this._privateSupportCaptionProperty;
		}
	}

	public string SupportCaption
	{
		get
		{
			return this.SupportCaptionProperty.GetValue();
		}
		set
		{
			this.SupportCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> RestartCaptionProperty
	{
		get
		{
			return this._privateRestartCaptionProperty;
		}
	}

	public string RestartCaption
	{
		get
		{
			return this.RestartCaptionProperty.GetValue();
		}
		set
		{
			this.RestartCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ErrorCodeTextProperty
	{
		get
		{
			return this._privateErrorCodeTextProperty;
		}
	}

	public string ErrorCodeText
	{
		get
		{
			return this.ErrorCodeTextProperty.GetValue();
		}
		set
		{
			this.ErrorCodeTextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Backs ErrorMessageText, not ErrorCodeText, despite its name.
	/// </summary>
	public EZData.Property<string> ErrorCodeMessageProperty
	{
		get
		{
			return this._privateErrorMessageTextProperty;
		}
	}

	public string ErrorMessageText
	{
		get
		{
			return this.ErrorCodeMessageProperty.GetValue();
		}
		set
		{
			this.ErrorCodeMessageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ErrorDescriptionTextProperty
	{
		get
		{
			return this._privateErrorDescriptionTextProperty;
		}
	}

	public string ErrorDescriptionText
	{
		get
		{
			return this.ErrorDescriptionTextProperty.GetValue();
		}
		set
		{
			this.ErrorDescriptionTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ErrorCodeVisibleProperty
	{
		get
		{
			return this._privateErrorCodeVisibleProperty;
		}
	}

	public bool ErrorCodeVisible
	{
		get
		{
			return this.ErrorCodeVisibleProperty.GetValue();
		}
		set
		{
			this.ErrorCodeVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ErrorMessageVisibleProperty
	{
		get
		{
			return this._privateErrorMessageVisibleProperty;
		}
	}

	public bool ErrorMessageVisible
	{
		get
		{
			return this.ErrorMessageVisibleProperty.GetValue();
		}
		set
		{
			this.ErrorMessageVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> PositionCodeProperty
	{
		get
		{
			return this._privatePositionCodeProperty;
		}
	}

	public Vector3 PositionCode
	{
		get
		{
			return this.PositionCodeProperty.GetValue();
		}
		set
		{
			this.PositionCodeProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Raises SupportClicked only if something subscribed; with no subscriber the click does
	/// nothing.
	/// </summary>
	public virtual void SupportClick()
	{
		if (this.SupportClicked != null)
		{
			this.SupportClicked();
		}
	}

	/// <summary>
	/// Same pattern as SupportClick: with no RestartClicked subscriber the click is ignored.
	/// </summary>
	public virtual void RestartClick()
	{
		if (this.RestartClicked != null)
		{
			this.RestartClicked();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.ErrorDescriptionText = base.Data.Get<string>("text");
		string text = base.Data.Get<string>("errorCode");
		// The code line is shown only when "errorCode" is neither null nor empty.
		this.ErrorCodeVisible = !string.IsNullOrEmpty(text);
		string text2 = base.Data.Get<string>("additionalMessage");
		// A missing "additionalMessage" is left null. Line breaks become spaces so the message
		// stays on one line.
		if (text2 != null)
		{
			text2 = text2.Replace('\n', ' ');
		}
		this.ErrorMessageVisible = !string.IsNullOrEmpty(text2);
		// With the extra message visible the code text sits at y -47; without it, at y -75.
		this.PositionCode = ((!this.ErrorMessageVisible) ? new Vector3(0f, -75f, 0f) : new Vector3(0f, -47f, 0f));
		// When Language.Message is null, the else branch takes captions from LanguageDefaults and
		// shows the raw code without the CodeOfError format.
		if (Language.Message != null)
		{
			// ErrorCodeText stays unset when there is no code; otherwise the code is passed as
			// argument 0 to string.Format with CodeOfError as the format.
			if (!string.IsNullOrEmpty(text))
			{
				this.ErrorCodeText = string.Format(Language.Message.CodeOfError, text);
			}
			this.SupportCaption = Language.Common.Support;
			this.ErrorMessageText = text2;
			string text3 = base.Data.Get<string>("buttonText");
			// A non-empty "buttonText" replaces the default Restart caption.
			this.RestartCaption = ((!string.IsNullOrEmpty(text3)) ? text3 : Language.Common.Restart);
		}
		else
		{
			// The raw code may be null or empty here; ErrorCodeVisible already hides it in that
			// case.
			this.ErrorCodeText = text;
			this.SupportCaption = LanguageDefaults.Common.ContactSupport;
			this.ErrorMessageText = text2;
			string text4 = base.Data.Get<string>("buttonText");
			this.RestartCaption = ((!string.IsNullOrEmpty(text4)) ? text4 : LanguageDefaults.Common.Restart);
		}
	}

	private readonly EZData.Property<string> _privateSupportCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateRestartCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateErrorCodeTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateErrorMessageTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateErrorDescriptionTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateErrorCodeVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateErrorMessageVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<Vector3> _privatePositionCodeProperty = new EZData.Property<Vector3>();
}
