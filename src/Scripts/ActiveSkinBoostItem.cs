/*
 * Adapts the boost control to the city skin boost. Remaining time and progress come from the first
 * user boost whose dictionary category is Skins, while description and icon come from the skin in
 * the current city's BoostSkin. A click plays a sound and opens the city skin boost dialog. The
 * UpdateData override ties the item's lifetime to BoostSkin being set, not to a boost entry of the
 * CitySkinBoost type.
 */
using JetBrains.Annotations;
using Braredex.Vikings.Server.API.Dictionary;
using Assets.Scripts.Dialogs;

namespace Scripts
{
    internal class ActiveSkinBoostItem : ActiveBoostItem
    {
        public ActiveSkinBoostItem() : base(BoostType.CitySkinBoost)
        {
            // Copies time and progress from the first Skins-category boost met in dictionary
            // order; with none, both keep their defaults until the next refresh.
            foreach (var keyValue in CoreBase.Game.User.Boosts)
            {
                if (CoreBase.Game.Dictionary.BoostCategories[keyValue.Key] == BoostCategory.Skins)
                {
                    var boostData = CoreBase.Game.User.Boosts[keyValue.Key];
                    TimeSeconds = boostData.RemainingTime;
                    Progress = boostData.TotalTime != 0
                                   ? 1f - boostData.RemainingTime / boostData.TotalTime
                                   : 0f;
                    break;
                }
            }
            // Forced to true after the base constructor's first UpdateData pass, so the item
            // starts active whatever that pass found.
            _isActive = true;
            SetImage(IconTextureProperty, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.CategoryIcon, false);
        }

        /// <summary>
        /// Show info about current skinning
        /// </summary>
        [UsedImplicitly]
        public void ActiveBoostClick()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ActiveCitySkinBoostDialog>(), new PanelData());
        }

        /// <summary>
        /// Activity is decided by the current city having a BoostSkin; without one the item clears
        /// _isActive and cleans itself up. The description is looked up by the skin's id in the
        /// city skin text table.
        /// </summary>
        public override void UpdateData()
        {
            if (CoreBase.Game.User.CurrentCity.BoostSkin == null)
            {
                _isActive = false;
                Clean();
                return;
            }
            _isActive = true;
            foreach (var keyValue in CoreBase.Game.User.Boosts)
            {
                if (CoreBase.Game.Dictionary.BoostCategories[keyValue.Key] == BoostCategory.Skins)
                {
                    var boostData = CoreBase.Game.User.Boosts[keyValue.Key];
                    TimeSeconds = boostData.RemainingTime;
                    Progress = boostData.TotalTime != 0
                                   ? 1f - boostData.RemainingTime / boostData.TotalTime
                                   : 0f;
                    break;
                }
            }
            Description = Language.Boosts.ActiveBoostsCitySkins[CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id];
            SetImage(IconTextureProperty, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.CategoryIcon, false);
        }
    }
}
