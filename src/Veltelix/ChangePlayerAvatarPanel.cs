/*
 * Removes the top and bottom background borders by overriding both hooks with empty bodies.
 */
namespace Veltelix
{
    class ChangePlayerAvatarPanel: global::ChangePlayerAvatarPanel
    {
        protected override void AddBgTopBorder(DynamicControl layout)
        {
        }

        protected override void AddBgBottomBorder(DynamicControl layout)
        {
        }
    }
}
