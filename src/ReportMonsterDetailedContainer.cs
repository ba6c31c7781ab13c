using EZData;

using UnityEngine;

/// <summary>
/// Container for detailed monster report entries with an optional message line.
/// </summary>
public class ReportMonsterDetailedContainer : DynamicControl
{
	public ReportMonsterDetailedContainer()
		: base("Mail/Report/Block/ReportMonsterDetailedContainer")
	{}

	private readonly Property<string> _privateMessageProperty = new Property<string>();

	/// <summary>
	/// Поле описывает свойство MessageProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.Message
	/// </summary>
	public Property<string> MessageProperty
	{
		get
		{
			return this._privateMessageProperty;
		}
	}

	/// <summary>
	/// Значение свойства MessageProperty
	/// </summary>
	public string Message
	{
		get
		{
			return this.MessageProperty.GetValue();
		}
		set
		{
			this.MessageProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Bound so the view can hide the message row when there is no message.
	/// </summary>
	private readonly Property<bool> _privateMessageExistsProperty = new Property<bool>();

	/// <summary>
	/// Поле описывает свойство MessageExistsProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.MessageExists
	/// </summary>
	public Property<bool> MessageExistsProperty
	{
		get
		{
			return this._privateMessageExistsProperty;
		}
	}

	/// <summary>
	/// Значение свойства MessageExistsProperty
	/// </summary>
	public bool MessageExists
	{
		get
		{
			return this.MessageExistsProperty.GetValue();
		}
		set
		{
			this.MessageExistsProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Content goes under the "childs" node of the prefab.
	/// </summary>
	public override Transform ContentTransform { get { return Instance.transform.Find("childs"); } }
}
