/*
 * Builds a horizontal row of monster reward items for the current world location and shows a text
 * hint for whichever one is tapped. CreateControls adds at most five MonsterItem children,
 * registers each with the shared HintControl, and records each item in _items under the id of the
 * hint target just created for it. ItemClickHandler later reads the active target's id back out of
 * _items and asks GetPresentDescription for a colour-tagged name. Clean releases the hint and
 * nulls it, which makes later clicks do nothing.
 */
using UnityEngine;
using EZData;
using System.Collections.Generic;
using System;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;

public class WorldMonsterDenLocationMaterialsBlock : DialogControl
{
    /// <summary>
    /// Hint supplied by the constructor; this block registers targets on it and cleans it in Clean,
    /// after which the field is null.
    /// </summary>
    private HintControl _hint;
    /// <summary>
    /// Maps a hint target id to the item registered under it; filled in CreateControls and read in
    /// ItemClickHandler.
    /// </summary>
    private Dictionary<int, MonsterItem> _items;

    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Collection<MonsterItem> _privateSkins = new EZData.Collection<MonsterItem>(false);

    /// <summary>
    /// The hint comes from the caller, but this block is the one that cleans it.
    /// </summary>
    public WorldMonsterDenLocationMaterialsBlock(HintControl hint)
        : base("World/MonsterDen/MonsterDenLocationMaterialsBlock")
    {
        this._hint = hint;
    }

    public Property<string> CaptionProperty
    {
        get
        {
            return this._privateCaptionProperty;
        }
    }

    public string Caption
    {
        get
        {
            return this.CaptionProperty.GetValue();
        }
        set
        {
            this.CaptionProperty.SetValue(value);
        }
    }

    public Collection<MonsterItem> Skins
    {
        get
        {
            return this._privateSkins;
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            // Looked up by name on each access; Unity's Transform.Find gives null when there is no
            // child named Container.
            var result = this.Instance.transform.Find("Container");
            return result;
        }
    }

    public override void Clean()
    {
        base.Clean();

        if (this._hint != null)
        {
            this._hint.Clean();
        }

        // Nulling the field is what makes ItemClickHandler return early after cleanup.
        this._hint = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var location = Data.WorldLocation;

        this.Caption = Language.InvadersReport_Dialog.AccessMaterialInLair;

        this._items = new Dictionary<int, MonsterItem>();

        this._layoutType = LayoutType.Horizontal;

        // The loop stops after the item at index 4 has been added, so at most five presents are
        // shown: with eight presents, items 0 to 4 are added and the loop breaks when i is 4.
        for (var i = 0; i < location.Data.MonsterPresents.Count; i++)
        {
            var item = new MonsterItem(location.Data.MonsterPresents[i]);

            this.AddChild(item);
            // ItemClickHandler takes no arguments; it finds the tapped item through the hint's
            // active target.
            this._hint.RegisterTarget(item.Instance, item.Instance, this, this.ItemClickHandler);

            // Relies on RegisterTarget appending the new target to Targets, so the last entry
            // belongs to this item; a repeated id would make Dictionary.Add throw.
            this._items.Add(this._hint.Targets[this._hint.Targets.Count - 1].Id, item);

            if (i > 3)
            {
                break;
            }
        }
    }

    private void ItemClickHandler()
    {
        if (this._hint == null)
        {
            return;
        }

        // The dictionary indexer throws KeyNotFoundException if the active target is not one of
        // the items registered in CreateControls.
        var item = this._items[this._hint.ActiveTarget.Id];

        var panelData = new PanelData();
        // The colour tag opened here is closed by the [-] that GetPresentDescription puts after a
        // material or stone name, and the final [-] closes the class-coloured label it opens. For
        // an Epic material named N with class label T, the text is [C1C1BF]N[-] [84268f](T)[-].
        panelData.Set("text", "[C1C1BF]" + this.GetPresentDescription(item.PresentData) + "[-]");
        this._hint.SetData(panelData);
    }

    /// <summary>
    /// Maps a present to display text: plain localized labels for experience, gold, resources and
    /// points; names looked up by id for items, units, materials and stones; and, for materials and
    /// stones, an extra class label in a class-specific colour tag.
    /// </summary>
    private string GetPresentDescription(PresentData present)
    {
        switch (present.Type)
        {
            case PresentType.Exp:
                return Language.Common.Experience;

            case PresentType.Gold:
                return Language.Common.Gold;

            case PresentType.Item:
                // The Language tables are indexed by the present's id and cast to string.
                return (string)Language.Items.Name[present.ItemId];

            case PresentType.Unit:
                var item = DataHelper.GetUnitName(present.UnitId, 0);
                // If no unit name is found for the unit id, the name is taken from the unit
                // dictionary by unit id instead.
                if (string.IsNullOrEmpty(item))
                {
                     item = CoreBase.Game.Dictionary.Units[present.UnitId].Name;
                }
                
                return item;

            case PresentType.MinableMaterial:
                switch (present.MaterialClassType)
                {
                    case MaterialClassType.Legendary:
                        // Each material class uses its own colour tag for the class label, and the
                        // label is read from Material_Types by the enum's integer value.
                        return (string)Language.Materials.Name[present.MaterialId] + "[-] [efba00](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Epic:
                        return (string)Language.Materials.Name[present.MaterialId] + "[-] [84268f](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Magic:
                        return (string)Language.Materials.Name[present.MaterialId] + "[-] [1860aa](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Unusual:
                        return (string)Language.Materials.Name[present.MaterialId] + "[-] [46870d](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Usual:
                        return (string)Language.Materials.Name[present.MaterialId] + "[-] [ffffff](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Simple:
                        return (string)Language.Materials.Name[present.MaterialId] + "[-] [7d7d7d](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                }
                // Reached for a class type with no case above, which leaves an empty hint text
                // between the colour tags.
                return string.Empty;

            case PresentType.Resurce:
                switch (present.Resource)
                {
                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
                        return Language.Common.Wood;

                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
                        return Language.Common.Stone;

                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
                        return Language.Common.Metal;

                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
                        return Language.Common.Food;

                    case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
                        return Language.Common.Silver;
                }
                // Resource types other than the five listed give an empty description.
                return string.Empty;

            case PresentType.VipPoint:
                return Language.Bank_Dialog.VipPoints;

            case PresentType.LoyaltyPoint:
                return Language.Common.PointsOfLoyalty;

            case PresentType.ValourPoint:
                return Language.Common.PointsOfValour;

            case PresentType.Stone:
                // Stones use the same class colours as materials, but the name comes from the
                // jewellery stone table by JewelryId.
                switch (present.MaterialClassType)
                {
                    case MaterialClassType.Legendary:
                        return (string)Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] [efba00](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Epic:
                        return (string)Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] [84268f](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Magic:
                        return (string)Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] [1860aa](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Unusual:
                        return (string)Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] [46870d](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Usual:
                        return (string)Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] [ffffff](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";

                    case MaterialClassType.Simple:
                        return (string)Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] [7d7d7d](" + (string)Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                }
                return string.Empty;
        }

        // Any present type without a case falls back to the enum member's name.
        return present.Type.ToString();
    }
}
