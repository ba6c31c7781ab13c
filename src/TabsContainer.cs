using UnityEngine;

/// <summary>
/// Container with tabs in side
/// </summary>
public class TabsContainer : DynamicControl
{
    public TabsContainer() : this("CommonTabControl")
    {
    }

	/// <summary>
	/// Constructors the specified prefab name.
	/// </summary>
	/// <param name="prefabName">Name of the prefab.</param>
	public TabsContainer(string prefabName, string buttonPrefabName = null)
		: base(prefabName)
	{
		// Defaults the button prefab to "GroupTab" when none is given.
		GroupTabs = IoCSetup.Resolve<Tabs>((!string.IsNullOrEmpty(buttonPrefabName) ? buttonPrefabName : "GroupTab"));
		GroupTabs.IsHorizontal = true;

		GroupTabs.TabClicked += GroupTabClickedHandler;
		AddChild(GroupTabs);
	}

	/// <summary>
	/// Occurs when [selected tab changed].
	/// </summary>
	public event ParameterHandler<int> SelectedTabChanged;

	/// <summary>
	/// Gets the group tabs.
	/// </summary>
	/// <value>
	/// The group tabs
	/// </value>
	public Tabs GroupTabs
	{
		get;
		private set;
	}

	/// <summary>
	/// Groups the tab clicked handler.
	/// </summary>
	/// <param name="v">The v.</param>
	protected void GroupTabClickedHandler(int v)
	{
        // With no subscriber, the click is ignored completely, including the sound.
        if(SelectedTabChanged == null)
        {
            return;
        }

		SoundManager.Instance.PlaySoundByName("click_base");
        SelectedTabChanged(v);
	}
}
