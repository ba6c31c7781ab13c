/*
 * A base row that keeps its texts and visibility values in Property objects, each with a plain
 * accessor, for the prefab to show. Subclasses set the texts and visible flags and override the
 * four click handlers, which do nothing here. The dignity button's visibility is the one value the
 * base sets itself: every UpdateControls copies HasDignityMechanics into DignityVisible. A
 * subclass therefore controls it by overriding that property, not by setting DignityVisible.
 */
using EZData;

/// <summary>
/// A row of a world location dialog with a left, a right and a centre button (the centre one
/// also as a disabled look), and a dignity button where the location has one. The subclass names
/// the buttons, says which show and what they do. A null or empty prefab takes the plain row.
/// </summary>
public class ThreeButtonBlock : DynamicControl
{
	private readonly Property<string> _privateLeftTextProperty = new Property<string>();
	private readonly Property<string> _privateRightTextProperty = new Property<string>();
	private readonly Property<string> _privateCenterTextProperty = new Property<string>();
	private readonly Property<bool> _privateLeftButtonVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateRightButtonVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateCenterButtonVisibleProperty = new Property<bool>();
	/// <summary>
	/// A separate flag for the centre button's disabled look. Nothing here ties it to
	/// CenterButtonVisible, so a subclass sets both.
	/// </summary>
	private readonly Property<bool> _privateCenterDisabledButtonVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateDignityVisibleProperty = new Property<bool>();
	/// <summary>
	/// Enabled is kept apart from visible, so a subclass may show the dignity button but disable
	/// it.
	/// </summary>
	private readonly Property<bool> _privateDignityButtonEnabledProperty = new Property<bool>();

	public ThreeButtonBlock(string prefabName)
		: base(string.IsNullOrEmpty(prefabName) ? "World/ThreeButtonBlock" : prefabName)
	{
	}

	public Property<string> LeftTextProperty { get { return _privateLeftTextProperty; } }
	public string LeftText { get { return LeftTextProperty.GetValue(); } set { LeftTextProperty.SetValue(value); } }

	public Property<string> RightTextProperty { get { return _privateRightTextProperty; } }
	public string RightText { get { return RightTextProperty.GetValue(); } set { RightTextProperty.SetValue(value); } }

	public Property<string> CenterTextProperty { get { return _privateCenterTextProperty; } }
	public string CenterText { get { return CenterTextProperty.GetValue(); } set { CenterTextProperty.SetValue(value); } }

	public Property<bool> LeftButtonVisibleProperty { get { return _privateLeftButtonVisibleProperty; } }
	public bool LeftButtonVisible { get { return LeftButtonVisibleProperty.GetValue(); } set { LeftButtonVisibleProperty.SetValue(value); } }

	public Property<bool> RightButtonVisibleProperty { get { return _privateRightButtonVisibleProperty; } }
	public bool RightButtonVisible { get { return RightButtonVisibleProperty.GetValue(); } set { RightButtonVisibleProperty.SetValue(value); } }

	public Property<bool> CenterButtonVisibleProperty { get { return _privateCenterButtonVisibleProperty; } }
	public bool CenterButtonVisible { get { return CenterButtonVisibleProperty.GetValue(); } set { CenterButtonVisibleProperty.SetValue(value); } }

	public Property<bool> CenterDisabledButtonVisibleProperty { get { return _privateCenterDisabledButtonVisibleProperty; } }
	public bool CenterDisabledButtonVisible { get { return CenterDisabledButtonVisibleProperty.GetValue(); } set { CenterDisabledButtonVisibleProperty.SetValue(value); } }

	public Property<bool> DignityVisibleProperty { get { return _privateDignityVisibleProperty; } }
	public bool DignityVisible { get { return DignityVisibleProperty.GetValue(); } set { DignityVisibleProperty.SetValue(value); } }

	public Property<bool> DignityButtonEnabledProperty { get { return _privateDignityButtonEnabledProperty; } }
	public bool DignityButtonEnabled { get { return DignityButtonEnabledProperty.GetValue(); } set { DignityButtonEnabledProperty.SetValue(value); } }

	/// <summary>Whether the dignity button belongs on this row at all.</summary>
	protected virtual bool HasDignityMechanics
	{
		// False by default, so the dignity button stays hidden on rows that do not override this.
		get { return false; }
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		// This is set on every update rather than once, so it overwrites any DignityVisible a
		// subclass set directly.
		DignityVisible = HasDignityMechanics;
	}

	/// <summary>
	/// Empty by default, so a shown button with no override does nothing when tapped.
	/// </summary>
	public virtual void LeftClick()
	{
	}

	public virtual void RightClick()
	{
	}

	public virtual void CenterClick()
	{
	}

	/// <summary>
	/// The same holds for dignity: the base has no action.
	/// </summary>
	public virtual void DignityClick()
	{
	}
}
