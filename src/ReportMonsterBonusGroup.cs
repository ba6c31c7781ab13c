using EZData;

using UnityEngine;

/// <summary>
/// Titled container for monster bonus items, loaded from its prefab path.
/// </summary>
public class ReportMonsterBonusGroup : DynamicControl
{
	public ReportMonsterBonusGroup()
		: base("Mail/Report/Block/ReportMonsterBonusGroup") { }

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	/// <summary>
	/// Поле описывает свойство TitleProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.Title
	/// </summary>
	public Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	/// <summary>
	/// Значение свойства TitleProperty
	/// </summary>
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

	/// <summary>
	/// Children are placed under the "childs" node of the prefab rather than its root.
	/// </summary>
	public override Transform ContentTransform { get { return Instance.transform.Find("childs"); } }
}
