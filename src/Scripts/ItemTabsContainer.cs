/*
 * Builds the item store's group tab bar with five tabs, added in the order treasure, resources,
 * speed-up, bonus and military, each with its icon and localized caption.
 */
namespace Scripts
{
    public class ItemTabsContainer : TabsContainer
    {
        public ItemTabsContainer()
        {
            GroupTabs.AddTab(null, TabButtonIcons.Treasure).Text = Language.Items_Store_Dialog.Tab_Treasure;
            GroupTabs.AddTab(null, TabButtonIcons.Resources).Text = Language.Items_Store_Dialog.Tab_Resource;
            GroupTabs.AddTab(null, TabButtonIcons.SpeedUp).Text = Language.Items_Store_Dialog.Tab_Boost;
            GroupTabs.AddTab(null, TabButtonIcons.Bonus).Text = Language.Items_Store_Dialog.Tab_Bonus;
            GroupTabs.AddTab(null, TabButtonIcons.Army).Text = Language.Items_Store_Dialog.Tab_Military;
        }
    }
}
