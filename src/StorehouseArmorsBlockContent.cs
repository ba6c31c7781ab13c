/*
 * Builds the storehouse list: hero armors first, then the user's armors, each as a
 * JewelryArmorItem inside one lazily created Scroll, with a placeholder block when both are empty.
 * It subscribes to craft and hero armor change events in CreateControls, and on either event it
 * rebuilds the whole list one frame later. Clean unsubscribes both handlers.
 */
using System.Collections.Generic;

public class StorehouseArmorsBlockContent : VerticalDynamicContent
{
    /// <summary>
    /// Created by the first TryToCreateItem and reset by RemoveItems, so a list with no armors has
    /// no scroll.
    /// </summary>
    private Scroll _scroll;

    public StorehouseArmorsBlockContent() : base("EmptyControl", 768)
    {
    }

    protected override void CreateControls()
    {
	    base.CreateControls();
        CreateItems();
        CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChanged;
        CoreBase.Game.HeroManager.HeroArmorChanged += HeroManagerOnHeroArmorChanged;
    }

    /// <summary>
    /// Both handlers ignore their arguments and defer a full rebuild by one frame through
    /// Helper.Wait1Frame.
    /// </summary>
    private void HeroManagerOnHeroArmorChanged(int i, List<Data.ArmorData> armors)
    {
        Helper.Wait1Frame(UpdateItems, UniqueName);
    }

    private void CraftManagerOnArmorChanged(UpdateTypes v1, Data.ArmorData v2)
    {
        Helper.Wait1Frame(UpdateItems, UniqueName);
    }

    private void UpdateItems()
    {
        RemoveItems();
        CreateItems();
    }

    /// <summary>
    /// Dropping _scroll makes the next CreateItems add a fresh Scroll after the children are
    /// cleaned.
    /// </summary>
    private void RemoveItems()
    {
        CleanChilds();
        _scroll = null;
    }

    private void CreateItems()
    {
        AddUpSpacing();
        #region Hero
        var herArmors = CoreBase.Game.User.CurrentCity.Hero.Armors.List;
        for (int i = 0; i < herArmors.Count; i++)
        {
            TryToCreateItem(herArmors[i]);
        }
        #endregion
        #region Armors
        foreach (var t in CoreBase.Game.User.Armor)
        {
            TryToCreateItem(t.Value);
        }
        #endregion

        // The placeholder is added only when both sources are empty.
        if (herArmors.Count == 0 && CoreBase.Game.User.Armor.Count == 0)
            AddChild(new NoItemBlock("BuildingsPanel/Blacksmith/NoArmorsWarning"));
        AddBottomSpacing();
        Update();
    }

    protected virtual void AddUpSpacing()
    {
        AddChild(new VBorderSpacingControl(7));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(15));
    }

    /// <summary>
    /// Unsubscribing here pairs with the subscriptions in CreateControls; without it, the handlers
    /// would keep rebuilding a cleaned control.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.HeroManager.HeroArmorChanged -= HeroManagerOnHeroArmorChanged;
        CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChanged;
    }

    private void TryToCreateItem(Data.ArmorData data)
    {
        if (_scroll == null)
            _scroll = AddChild<Scroll>();
            
        var armor = CoreBase.Game.Dictionary.Armors[data.Id];
        CreateItem(data, armor);
    }

    private void CreateItem(Data.ArmorData value, DictionaryInfo.Armor armor)
    {
        var item = IoCSetup.Resolve<JewelryArmorItem>(value, armor);
        _scroll.AddChild(item);
        AddBetweenItemsSpacing(_scroll);
    }

    protected virtual void AddBetweenItemsSpacing(Scroll scroll)
    {
        scroll.AddChild(new VBorderSpacingControl(7)); 
    }
}
