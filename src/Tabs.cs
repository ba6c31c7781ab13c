using UnityEngine;

/// <summary>
/// Component that contain list of tabs headers
/// </summary>
public class Tabs : DynamicControl
{
	/// <summary>
	/// -1 means no header is highlighted.
	/// </summary>
	private int _selectedTab = -1;

	protected readonly string _buttonButtonPrefabName = "TabButton";

	/// <summary>
	/// Constructor of Tabs
	/// </summary>
	public Tabs(string buttonPrefabName = null, string prefabName = null) : base(prefabName)
	{
		if(!string.IsNullOrEmpty(buttonPrefabName))
        {
            _buttonButtonPrefabName = buttonPrefabName;
        }

		IsFlexibleWidth = true;
	}

	/// <summary>
	/// Occurs when [tab clicked].
	/// </summary>
	public event ParameterHandler<int> TabClicked;

	/// <summary>
	/// Gets or sets the selected tab.
	/// </summary>
	/// <value>
	/// The selected tab.
	/// </value>
	public int SelectedTab
	{
		get
		{
			return _selectedTab;
		}

		set
		{
			// Setting the same value causes no redraw.
			if (_selectedTab == value)
			{
				return;
			}

			_selectedTab = value;

			Update();
		}
	}

	/// <summary>
	/// Gets the preferable size.
	/// </summary>
	/// <value>
	/// The preferable size.
	/// </value>
	public override Point PreferableSize
	{
		get
		{
			// Reports zero size when vertical, so only the horizontal strip takes space in the
			// parent layout.
			return (IsHorizontal ? base.PreferableSize : new Point());
		}
	}

	public bool IsHorizontal { get; set; }

	protected override void CreateControls()
	{
		// The layout type must be set before base.CreateControls, which presumably applies it, so
		// IsHorizontal must be assigned before creation.
		_layoutType = IsHorizontal? LayoutType.Horizontal : LayoutType.Vertical;

		base.CreateControls();		
	}

	/// <summary>
	/// Adds the tab.
	/// </summary>
	/// <param name="prefabName">Name of the prefab.</param>
	/// <param name="spriteIcon"></param>
	/// <returns></returns>
	public virtual TabButton AddTab(string prefabName = null, string spriteIcon = "")
	{
		// Falls back to the constructor's prefab name. If both are empty, no button is made and
		// null is returned.
		var value = (!string.IsNullOrEmpty(prefabName) ? prefabName : _buttonButtonPrefabName);

		if(string.IsNullOrEmpty(value))
		{
			return null;	
		}

		var tab = new TabButton(value, null, spriteIcon);
		// A new button starts unselected; UpdateControls sets highlighting from SelectedTab.
		tab.Selected = false;
		
        AddChild(tab);

		tab.Clicked += ClickedHandler;

		return tab;
	}

	/// <summary>
	/// Adds the progress tab.
	/// </summary>
	/// <param name="prefabName">Name of the prefab.</param>
	/// <param name="spriteIcon"></param>
	/// <param name="progressTab">The progress tab content.</param>
	/// <returns></returns>
	public ProgressTabButton AddTab(string prefabName, string spriteIcon, ITabProgressContent progressTab)
	{
		var value = (!string.IsNullOrEmpty(prefabName) ? prefabName : _buttonButtonPrefabName);
		
		if(string.IsNullOrEmpty(value))
		{
			return null;	
		}

		var tab = IoCSetup.Resolve<ProgressTabButton>(progressTab, value, null, spriteIcon);
		tab.Selected = false;

        AddChild(tab);
		
		tab.Clicked += ClickedHandler;
		
		return tab;
	}

	/// <summary>
	/// Handle Tab.Clicked
	/// </summary>
	/// <param name="tab"></param>
	protected void ClickedHandler(TabButton tab)
	{
		// Clicking the header that is already selected raises nothing.
		if (_selectedTab == _childs.IndexOf(tab))
		{
			return;
		}
		if (TabClicked != null)
		{
			TabClicked(_childs.IndexOf(tab));
		}
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

		for (int i = 0, j = _childs.Count; i < j; i++)
		{
			var tab = _childs[i] as TabButton;

			if (tab == null)
			{
				continue;
			}
			
			// Highlights the button whose child index equals SelectedTab; children that are not
			// TabButtons are skipped but still count toward the index.
			tab.Selected = (i == SelectedTab);
		}
	}
}
