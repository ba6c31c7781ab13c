/*
 * Description variant with its own prefab and 47 units of text padding.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class MaintenanceActionDescription : MaintenanceDescription
{
	public MaintenanceActionDescription(string text) : base(text, "Maintenance/ActionDescription")
    {
	    _textPadding = 47;
	}
}
