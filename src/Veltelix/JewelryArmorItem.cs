/*
 * Gives jewelry armor items in the Veltelix namespace a ribbon title style chosen by the item's
 * material class, and reuses the base global JewelryArmorItem for everything else.
 */
using UnityEngine;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class JewelryArmorItem : global::JewelryArmorItem
    {
        /// <summary>
        /// Passes the data and armor straight to the base constructor with no extra setup.
        /// </summary>
        public JewelryArmorItem(ArmorData data, Armor armor) : base(data , armor)
        {
        }

        protected override void SetBackgroundClass()
        {
            // Each of the six listed tiers maps to one style name; any other ClassType leaves
            // BackgroundClass unchanged.
            switch (_data.ClassType)
            {
                case MaterialClassType.Simple:
                    BackgroundClass = "grea_ribbon_title";
                    break;
                case MaterialClassType.Usual:
                    BackgroundClass = "white_ribbon_title";
                    break;
                case MaterialClassType.Unusual:
                    BackgroundClass = "green_ribbon_title";
                    break;
                case MaterialClassType.Magic:
                    BackgroundClass = "blue_ribbon_title";
                    break;
                case MaterialClassType.Epic:
                    BackgroundClass = "violete_ribbon_title";
                    break;
                case MaterialClassType.Legendary:
                    BackgroundClass = "orange_ribbon_title";
                    break;
            }
        }
    }
}
