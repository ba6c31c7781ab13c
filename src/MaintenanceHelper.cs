/// <summary>
/// Shows the maintenance caption and text through the standard error panel.
/// </summary>
public class MaintenanceHelper
{
	public MaintenanceHelper()
	{
	}

    public virtual void ShowError()
    {
        PanelManager.ShowError(LanguageDefaults.Maintenance.Caption, LanguageDefaults.GameMaintenance.ReasonGameMaintenance_Text);
    }
}
