/*
 * Switches locations on mobile: it does nothing while a view switch is running, otherwise it
 * closes every panel, stores the new location and raises LocationChanged.
 */
using UnityEngine;

public class GuiManagerMobile : GuiManager
{
    /// <summary>
    /// This empty override keeps the base Start from resetting the location to City.
    /// </summary>
    protected override void Start()
    {
        
    }

    public override void ChangeLocation(GUILocationType location)
    {
        if (ViewSwitcher.Instance.IsSwitching) return;

		PanelManager.CloseAll();

		GuiLocation = location;

		FireLocationChanged();
    }

	private void FireLocationChanged()
	{
		if (LocationChanged != null) LocationChanged();
	}
}
