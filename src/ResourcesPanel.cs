/*
 * Context for the resources bar. It keeps one colored text property per resource, plus, for each
 * one, a short-lived animated text and an enabled flag that show a signed change. Totals are
 * rebuilt from the current user whenever the city manager reports a change. The server's
 * animated-resource and gold events fill the animated labels, switch them on, and hand Helper.Wait
 * a callback that switches them off after _resourceAnimationDuration. Init subscribes to the three
 * events, hides all animated labels and draws the totals once.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResourcesPanel : Context {
    #region data

    /// <summary>
    /// Backing stores for the bound totals. Each holds a string that opens with a color tag and
    /// ends in [-], except Donate, which is set without any color tags.
    /// </summary>
    private readonly Property<string> _privateFoodProperty = new Property<string>();
    private readonly Property<string> _privateIronProperty = new Property<string>();
    private readonly Property<string> _privateWoodProperty = new Property<string>();
    private readonly Property<string> _privateStoneProperty = new Property<string>();
    private readonly Property<string> _privateSilverProperty = new Property<string>();
    private readonly Property<string> _privateDonateProperty = new Property<string>();

    

    public Property<string> FoodProperty {
        get { return _privateFoodProperty; }
    }

    public string Food {
        get { return FoodProperty.GetValue(); }
        set { FoodProperty.SetValue(value); }
    }

    public Property<string> IronProperty {
        get { return _privateIronProperty; }
    }

    public string Iron {
        get { return IronProperty.GetValue(); }
        set { IronProperty.SetValue(value); }
    }

    public Property<string> WoodProperty {
        get { return _privateWoodProperty; }
    }

    public string Wood {
        get { return WoodProperty.GetValue(); }
        set { WoodProperty.SetValue(value); }
    }

    public Property<string> StoneProperty {
        get { return _privateStoneProperty; }
    }

    public string Stone {
        get { return StoneProperty.GetValue(); }
        set { StoneProperty.SetValue(value); }
    }

    public Property<string> SilverProperty {
        get { return _privateSilverProperty; }
    }

    public string Silver {
        get { return SilverProperty.GetValue(); }
        set { SilverProperty.SetValue(value); }
    }

    public Property<string> DonateProperty {
        get { return _privateDonateProperty; }
    }

    public string Donate {
        get { return DonateProperty.GetValue(); }
        set { DonateProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Food through Donate each have an animated text and an enabled flag. The text is always
    /// written before the flag is set, so the label already holds the new value when it turns on.
    /// </summary>
    private readonly Property<string> _privateAnimatedFoodProperty = new Property<string>();
    private readonly Property<bool> _privateAnimatedFoodEnabledProperty = new Property<bool>();

    public Property<string> AnimatedFoodProperty {
        get { return _privateAnimatedFoodProperty; }
    }

    public string AnimatedFood {
        get { return AnimatedFoodProperty.GetValue(); }
        set { AnimatedFoodProperty.SetValue(value); }
    }

    public Property<bool> AnimatedFoodEnabledProperty {
        get { return _privateAnimatedFoodEnabledProperty; }
    }

    public bool AnimatedFoodEnabled {
        get { return AnimatedFoodEnabledProperty.GetValue(); }
        set { AnimatedFoodEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAnimatedIronProperty = new Property<string>();
    private readonly Property<bool> _privateAnimatedIronEnabledProperty = new Property<bool>();

    public Property<string> AnimatedIronProperty {
        get { return _privateAnimatedIronProperty; }
    }

    public string AnimatedIron {
        get { return AnimatedIronProperty.GetValue(); }
        set { AnimatedIronProperty.SetValue(value); }
    }

    public Property<bool> AnimatedIronEnabledProperty {
        get { return _privateAnimatedIronEnabledProperty; }
    }

    public bool AnimatedIronEnabled {
        get { return AnimatedIronEnabledProperty.GetValue(); }
        set { AnimatedIronEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAnimatedWoodProperty = new Property<string>();
    private readonly Property<bool> _privateAnimatedWoodEnabledProperty = new Property<bool>();

    public Property<string> AnimatedWoodProperty {
        get { return _privateAnimatedWoodProperty; }
    }

    public string AnimatedWood {
        get { return AnimatedWoodProperty.GetValue(); }
        set { AnimatedWoodProperty.SetValue(value); }
    }

    public Property<bool> AnimatedWoodEnabledProperty {
        get { return _privateAnimatedWoodEnabledProperty; }
    }

    public bool AnimatedWoodEnabled {
        get { return AnimatedWoodEnabledProperty.GetValue(); }
        set { AnimatedWoodEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAnimatedStoneProperty = new Property<string>();
    private readonly Property<bool> _privateAnimatedStoneEnabledProperty = new Property<bool>();

    public Property<string> AnimatedStoneProperty {
        get { return _privateAnimatedStoneProperty; }
    }

    public string AnimatedStone {
        get { return AnimatedStoneProperty.GetValue(); }
        set { AnimatedStoneProperty.SetValue(value); }
    }

    public Property<bool> AnimatedStoneEnabledProperty {
        get { return _privateAnimatedStoneEnabledProperty; }
    }

    public bool AnimatedStoneEnabled {
        get { return AnimatedStoneEnabledProperty.GetValue(); }
        set { AnimatedStoneEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAnimatedSilverProperty = new Property<string>();
    private readonly Property<bool> _privateAnimatedSilverEnabledProperty = new Property<bool>();

    public Property<string> AnimatedSilverProperty {
        get { return _privateAnimatedSilverProperty; }
    }

    public string AnimatedSilver {
        get { return AnimatedSilverProperty.GetValue(); }
        set { AnimatedSilverProperty.SetValue(value); }
    }

    public Property<bool> AnimatedSilverEnabledProperty {
        get { return _privateAnimatedSilverEnabledProperty; }
    }

    public bool AnimatedSilverEnabled {
        get { return AnimatedSilverEnabledProperty.GetValue(); }
        set { AnimatedSilverEnabledProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAnimatedDonateProperty = new Property<string>();
    private readonly Property<bool> _privateAnimatedDonateEnabledProperty = new Property<bool>();

    public Property<string> AnimatedDonateProperty {
        get { return _privateAnimatedDonateProperty; }
    }

    public string AnimatedDonate {
        get { return AnimatedDonateProperty.GetValue(); }
        set { AnimatedDonateProperty.SetValue(value); }
    }

    public Property<bool> AnimatedDonateEnabledProperty {
        get { return _privateAnimatedDonateEnabledProperty; }
    }

    public bool AnimatedDonateEnabled {
        get { return AnimatedDonateEnabledProperty.GetValue(); }
        set { AnimatedDonateEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Seconds passed to Helper.Wait before an animated label is switched off again. The same value
    /// is used for every resource and for gold.
    /// </summary>
    private float _resourceAnimationDuration = 1.2f;

    /// <summary>
    /// Meant to run once. A second call would subscribe the handlers again, and each event would
    /// then update the labels twice.
    /// </summary>
    public void Init() {
        Core.Game.CityManager.ResourcesChanged += ResourcesChangedHandler;
        Core.Server.City.CityResourceAnimatedChanged += ResourcesAnimatedChangedHandler;
        Core.Server.City.GoldAnimationChanged += GoldAnimationChanged;

        // Runs after subscribing, so every animated label starts hidden and the totals are drawn
        // once without waiting for the first ResourcesChanged.
        InitAnimatedResources();

        UpdateResources();
    }

    private void InitAnimatedResources() {
        // Silver is the label that ResourcesAnimatedChangedHandler fills for ResourceType.Mithril.
        AnimatedFoodEnabled = false;
        AnimatedIronEnabled = false;
        AnimatedWoodEnabled = false;
        AnimatedSilverEnabled = false;
        AnimatedStoneEnabled = false;
        AnimatedDonateEnabled = false;
    }

    /// <summary>
    /// ResourcesChanged carries no data, so the handler redraws every label from the current user
    /// state.
    /// </summary>
    private void ResourcesChangedHandler() {
        UpdateResources();
    }

    private void GoldAnimationChanged(int value, bool isAdded) {
        // Green plus for gains and red minus for losses, closed with [-]. For example, 50 added
        // gives [00FF00]+, then the converted 50, then [-].
        var sign = isAdded ? "+" : "-";
        var color = isAdded ? "[00FF00]" : "[FF0000]";

        AnimatedDonate = color + sign + value.ConvertIntNumberToString() + "[-]";
        AnimatedDonateEnabled = true;

        // The callback only clears the flag. AnimatedDonate keeps its last text until the next
        // gold event overwrites it.
        Helper.Wait(_resourceAnimationDuration, () => { AnimatedDonateEnabled = false; });
    }

    private void ResourcesAnimatedChangedHandler(CityResourceAnimatedEventData data) {
        // Each entry in data.Resources is handled on its own, so one event can switch on several
        // labels at once, each with its own hide callback.
        foreach (var item in data.Resources) {
            var sign = string.Empty;
            var color = "[FFFFFF]";

            // Dispatch uses the entry's Id, not the dictionary key. Mithril is shown through the
            // Silver label, any other id changes nothing, and Donate is animated only by
            // GoldAnimationChanged.
            switch (item.Value.Id) {
                case ResourceType.Food:
                    sign = item.Value.IsAdded ? "+" : "-";
                    color = item.Value.IsAdded ? "[00FF00]" : "[FF0000]";
                    
                    // Value is cast to long before conversion. For example, an entry with IsAdded
                    // false and Value 120 gives [FF0000]-, then the converted 120, then [-]. The
                    // other cases follow the same pattern and differ only in the pair of
                    // properties they write.
                    AnimatedFood = color + sign + ((long)item.Value.Value).ConvertIntNumberToString() + "[-]";
                    AnimatedFoodEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedFoodEnabled = false; });
                    break;
                case ResourceType.Iron:
                    sign = item.Value.IsAdded ? "+" : "-";
                    color = item.Value.IsAdded ? "[00FF00]" : "[FF0000]";
                    
                    AnimatedIron = color + sign + ((long)item.Value.Value).ConvertIntNumberToString() + "[-]";
                    AnimatedIronEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedIronEnabled = false; });
                    break;
                case ResourceType.Mithril:
                    sign = item.Value.IsAdded ? "+" : "-";
                    color = item.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedSilver = color + sign + ((long)item.Value.Value).ConvertIntNumberToString() + "[-]";
                    AnimatedSilverEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedSilverEnabled = false; });
                    break;
                case ResourceType.Stone:
                    sign = item.Value.IsAdded ? "+" : "-";
                    color = item.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedStone = color + sign + ((long)item.Value.Value).ConvertIntNumberToString() + "[-]";
                    AnimatedStoneEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedStoneEnabled = false; });
                    break;
                case ResourceType.Wood:
                    sign = item.Value.IsAdded ? "+" : "-";
                    color = item.Value.IsAdded ? "[00FF00]" : "[FF0000]";

                    AnimatedWood = color + sign + ((long)item.Value.Value).ConvertIntNumberToString() + "[-]";
                    AnimatedWoodEnabled = true;

                    Helper.Wait(_resourceAnimationDuration, () => { AnimatedWoodEnabled = false; });
                    break;
                default:
                    break;
            }
        }
    }

    private void AnimateResources() {

    }

    /// <summary>
    /// Returns without touching any label while there is no user, so the panel keeps its previous
    /// text until a later call finds one.
    /// </summary>
    private void UpdateResources() {
        if (Core.Game.User == null) {
            return;
        }

        // This value is a leading color tag. Food is drawn in [FF0000] when
        // DataHelper.CheckUnitResourceGain(0) returns false, and in [a6bedc] otherwise. For
        // example, a true check gives [a6bedc], then the converted food count, then [-].
        var postfix = !DataHelper.CheckUnitResourceGain(0) ? "[FF0000]" : "[a6bedc]";

        Food = postfix + DataHelper.GetResourceCount(ResourceType.Food).ConvertIntNumberToString() + "[-]";
        // Wood, iron, stone and silver always use [a6bedc]; only food changes color.
        Wood = "[a6bedc]" + DataHelper.GetResourceCount(ResourceType.Wood).ConvertIntNumberToString() + "[-]";
        Iron = "[a6bedc]" + DataHelper.GetResourceCount(ResourceType.Iron).ConvertIntNumberToString() + "[-]";
        Stone = "[a6bedc]" + DataHelper.GetResourceCount(ResourceType.Stone).ConvertIntNumberToString() + "[-]";
        Silver = "[a6bedc]" + DataHelper.GetResourceCount(ResourceType.Mithril).ConvertIntNumberToString() + "[-]";
        // Money is shown as the bare converted number with no color tags, unlike the resource
        // labels above.
        Donate = Core.Game.User.Money.ConvertIntNumberToString();
    }
}
