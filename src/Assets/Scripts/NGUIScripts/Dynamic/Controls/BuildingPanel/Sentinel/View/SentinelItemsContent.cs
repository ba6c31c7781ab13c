/*
 * Declares an empty class with no members, state or behavior.
 */
namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Sentinel.View
{
    public class SentinelItemsContent
    {
    }
}
