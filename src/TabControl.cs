using UnityEngine;

/// <summary>
/// сontroll that contain heading tabs (buttons) and current active tab
/// </summary>
public class TabControl : DynamicControl
{
	/// <summary>
	/// Header strip holding one button per tab; created in CreateControls, so it stays null until
	/// this control is created.
	/// </summary>
	protected Tabs _tabsControl;
	protected readonly string _buttonPrefabName = "TabButton";
	protected readonly string _tabsPrefabName = "EmptyControl";
	protected bool _isHorizontal = true;

	/// <summary>
	/// Tab pages in the same order as the header buttons, so an index into this list matches a
	/// button index in _tabsControl.
	/// </summary>
	protected readonly System.Collections.Generic.List<DynamicControl> _tabs = new System.Collections.Generic.List<DynamicControl>();

	/// <summary>
	/// Constructors the specified button prefab name.
	/// </summary>
	/// <param name="buttonPrefabName">Name of the button prefab.</param>
	/// <param name="tabsPrefabName">Name of the tabs prefab.</param>
	/// <param name="prefabName">Name of the prefab.</param>
	public TabControl(string buttonPrefabName = null,string tabsPrefabName = null, string prefabName = null)
		: base(prefabName)
	{
		// Empty or null arguments keep the default prefab names instead of overriding them.
		IsFlexibleWidth = IsFlexibleHeight = true;
        if(!string.IsNullOrEmpty(buttonPrefabName))
        {
            _buttonPrefabName = buttonPrefabName;
        }

        if(!string.IsNullOrEmpty(tabsPrefabName))
        {
            _tabsPrefabName = tabsPrefabName;
        }
	}

	/// <summary>
	/// Occurs when [changed].
	/// </summary>
	public event EmptyHandler Changed;

	public bool IsHorizontal
	{
		get
		{
			return _isHorizontal;
		}
		set
		{
			// Returns early when unchanged. The header strip is only updated if it already exists;
			// CreateControls copies the value later otherwise.
			if (_isHorizontal == value)
			{
				return;
			}

			_isHorizontal = value;

			if (_tabsControl != null)
			{
				_tabsControl.IsHorizontal = value;
			}
		}
	}

	public int SelectedIndex
	{
		get
		{
			// Returns -1 before the header strip exists, which Reset treats as "nothing selected
			// yet".
			return _tabsControl != null? _tabsControl.SelectedTab:-1;
		}

		protected set
		{
			if (_tabsControl == null)
			{
				return;
			}

			_tabsControl.SelectedTab = value;
		}
	}

	public int TabsCount
	{
		get
		{
			// Throws if called before CreateControls, because _tabsControl is still null.
			return _tabsControl.ChildCount;
		}
	}

	/// <summary>
	/// Sets the index of the selected.
	/// </summary>
	/// <param name="index">The index.</param>
	public virtual void SetSelectedIndex(int index, bool fast = false)
	{
		// Indices outside the page list are ignored silently, with no selection change and no
		// Changed event.
		if ((index < 0) || (index >= _tabs.Count))
		{
			return;
		}

		// Update is locked so adding the page, moving the selection and toggling visibility apply
		// as one change.
		LockUpdate(true);

		var newControl = _tabs[index];

		// A page is added as a child lazily on first selection; AlwaysRecreate pages are added
		// again on every selection.
		var isFirst = !newControl.IsCreated;

		if (!newControl.IsCreated)
		{
			AddChild(newControl);
		} else if (newControl.AlwaysRecreate)
		{
			AddChild(newControl);
		}

		SelectedIndex = index;
		
		for (int i = 0, j = _tabs.Count; i < j; i++)
		{
			// Exactly one page is visible: the one matching the header strip's selected index.
			_tabs[i].Visible = (i == _tabsControl.SelectedTab);
		}

		FireChanged();

		LockUpdate(false);
	}

	/// <summary>
	/// Fires the changed.
	/// </summary>
	protected void FireChanged()
	{
		if (Changed != null)
		{
			Changed();
		}
	}

	/// <summary>
	/// Adds the tab.
	/// </summary>
	/// <param name="tab">The tab.</param>
	/// <param name="tabPrefab">The tab prefab.</param>
	/// <returns></returns>
	public virtual TabButton AddTab(DynamicControl tab, string spriteIcon = "", string tabPrefab = null)
	{
		// Tabs can only be added once this control is created and its header strip exists;
		// otherwise an error is logged and null returned.
		if (_tabsControl == null)
		{
			CoreBase.LogError("Before adding tab add TabControl to parent");
			return null;
		}

		// The page is appended before its button so both lists keep the same index.
		_tabs.Add(tab);

		TabButton button = _tabsControl.AddTab(tabPrefab,spriteIcon);

		return button;
	}
	
	/// <summary>
	/// Adds the tab.
	/// </summary>
	/// <param name="tab">The tab.</param>
	/// <param name="tabPrefab">The tab prefab.</param>
	/// <returns></returns>
	public virtual ProgressTabButton AddProgressTab(DynamicControl tab, ITabProgressContent progressTab,string spriteIcon, string tabPrefab = null)
	{
		if (_tabsControl == null)
		{
			CoreBase.LogError("Before adding tab add TabControl to parent");
			return null;
		}

		_tabs.Add(tab);
		
		ProgressTabButton button = _tabsControl.AddTab(tabPrefab, spriteIcon, progressTab);
		
		return button;
	}

	/// <summary>
	/// Sets the visibility. Tabs and current tab
	/// </summary>
	/// <param name="value">if set to <c>true</c> [value].</param>
	public void SetTabsVisibility(bool value)
	{
		if (_tabsControl != null)
		{
			_tabsControl.Visible = value;
		}
	}

	/// <summary>
	/// Gets the tab button.
	/// </summary>
	/// <param name="tabId">The tab id.</param>
	/// <returns></returns>
	public TabButton GetTabButton(int tabId)
	{
		if (_tabsControl == null)
		{
			return null;
		}

		return _tabsControl.GetChild(tabId) as TabButton;
	}

	/// <summary>
	/// Gets the tab.
	/// </summary>
	/// <param name="tabId">The tab id.</param>
	/// <returns></returns>
	public DynamicControl GetTab(int tabId)
	{
		if ((tabId < 0) || (tabId >= _tabs.Count))
		{
			return null;
		}

		return _tabs[tabId];
	}

	/// <summary>
	/// Gets the tabs.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public System.Collections.Generic.List<T> GetTabs<T>() where T: DynamicControl
	{
		var result = new System.Collections.Generic.List<T>();

		for (int i = 0; i < _tabs.Count; i++)
		{
			var t = _tabs[i] as T;

			if (t != null)
			{
				result.Add(t);
			}
		}

		return result;
	}

	/// <summary>
	/// Moves a header button to newIndex and moves its page the same way, so the lists stay
	/// aligned. Returns early when there is no button at tabIndex.
	/// </summary>
	public void InsertTab(int tabIndex, int newIndex)
	{
		var tabButton = _tabsControl.GetChild(tabIndex);

		if(tabButton == null) return;

		_tabsControl.SetChildPosition(tabButton, newIndex);

		var tab = _tabs[tabIndex];
		_tabs.RemoveAt(tabIndex);
		// SetChildPosition counts newIndex before the removal, so a forward move lands one lower.
		_tabs.Insert(newIndex > tabIndex ? newIndex - 1 : newIndex, tab);
	}

	/// <summary>
	/// Removes the tab.
	/// </summary>
	/// <param name="tabId">The tab id.</param>
	public void RemoveTab(int tabId)
	{
		// Cleans the button and the page at the same index so the two lists stay aligned.
		var button = _tabsControl.GetChild(tabId);
		button.Clean();

		var tab = _tabs[tabId];
		_tabs.RemoveAt(tabId);
		tab.Clean();
	}

	/// <summary>
	/// Removes the tabs.
	/// </summary>
	public void RemoveTabs()
	{
		// Loops on the button count, not the page count, removing index 0 each time.
		while (_tabsControl.ChildCount > 0)
		{
			RemoveTab(0);
		}
	}

	public override void Clean()
	{
		foreach (var tab in _tabs)
		{
			// Pages already created are skipped here; this cleans only pages that were never
			// shown, and the list is cleared afterwards.
			if (tab.IsCreated)
			{
				continue;
			}
			tab.Clean();
		}

		_tabs.Clear();

		base.Clean();

		// Subscribers are dropped so a reused control does not fire to old listeners.
		Changed = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_tabsControl = CreateTabs();

		// Orientation is copied before AddChild because Tabs chooses its layout type in its own
		// CreateControls.
		_tabsControl.TabClicked += TabClickedHandler;
		_tabsControl.IsHorizontal = IsHorizontal;

		AddChild(_tabsControl);
	}

	protected virtual Tabs CreateTabs()
	{
		return IoCSetup.Resolve<Tabs>(_buttonPrefabName, _tabsPrefabName);
	}

	protected override void Reset()
	{	
		base.Reset();
		// Selects the first tab on reset when nothing is selected yet; SetSelectedIndex ignores
		// this when there are no tabs.
		if(SelectedIndex < 0)SetSelectedIndex(0);
	}

	/// <summary>
	/// Handle Tab .Clicked
	/// </summary>
	/// <param name="tab"></param>
	protected void TabClickedHandler(int tab)
	{
		// The sound plays on every click the header strip forwards, even if the index is later
		// rejected.
		SoundManager.Instance.PlaySoundByName("click_base");
		SetSelectedIndex(tab);
	}
}
