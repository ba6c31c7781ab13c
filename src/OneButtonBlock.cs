using EZData;
using UnityEngine;

/// <summary>
/// A row of a world location dialog with one button; the subclass names the button, says when it
/// shows and what it does. A null or empty prefab takes the plain one-button row.
/// </summary>
public class OneButtonBlock : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();
	private readonly Property<GameObject> _privateButtonGameObjectProperty = new Property<GameObject>();

	public OneButtonBlock(string prefabName)
		: base(string.IsNullOrEmpty(prefabName) ? "World/OneButtonBlock" : prefabName)
	{
		ButtonVisible = true;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> ButtonVisibleProperty { get { return _privateButtonVisibleProperty; } }
	public bool ButtonVisible { get { return ButtonVisibleProperty.GetValue(); } set { ButtonVisibleProperty.SetValue(value); } }

	/// <summary>The button itself, which the tutorial points at.</summary>
	public Property<GameObject> ButtonGameObjectProperty { get { return _privateButtonGameObjectProperty; } }
	public GameObject ButtonGameObject { get { return ButtonGameObjectProperty.GetValue(); } set { ButtonGameObjectProperty.SetValue(value); } }

	public virtual void ButtonClick()
	{
	}
}
