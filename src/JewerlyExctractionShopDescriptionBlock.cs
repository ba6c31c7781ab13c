/*
 * Description block for the jewel extraction shop. Clicking it removes a jewel from an armor slot
 * on the server and closes the panel.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

internal class JewerlyExctractionShopDescriptionBlock : DynamicControl
{
    public JewerlyExctractionShopDescriptionBlock(string prefabName = "BuildingsPanel/Jewelry/JewerlyShopDescription")
        : base(prefabName)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        var jewel = Data.Get<DictionaryInfo.Jewel>("jewel");
        var classType = Data.Get<MaterialClassType>("class");
    }

    /// <summary>
    /// Expects the "armorData", "heroArmor" and "jewelSlot" keys that JewleryExtractButtons places
    /// in the panel data it opens.
    /// </summary>
    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("gem_destroy");
        var jewel = Data.Get<DictionaryInfo.Jewel>("jewel");
        var classType = Data.Get<MaterialClassType>("class");

        var armorData = GetData<ArmorData>("armorData");
        var isHeroArmor = GetData<bool>("heroArmor");
        var jewelSlot = GetData<int>("jewelSlot");

        // Targets the user's current city and identifies the armor by its key and slot id plus the
        // jewel slot; the last two arguments are passed as given.
        CoreBase.Server.Craft.RemoveJewel(CoreBase.Game.User.CurrentCityId, isHeroArmor, armorData.Key, armorData.SlotId, jewelSlot, 0, false);
        PanelManager.Back();
    }
}
