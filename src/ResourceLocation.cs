/*
 * Base for resource-type rows in the sentinel list. It binds the icon, resource amount, owner
 * name, alliance tag and countdowns to EZData properties, and picks buttons and a LocationState
 * from who holds the location. CreateControls branches three ways: the user has a march there,
 * another player owns it, or it is neutral. Subclasses supply the title text and may relabel
 * buttons or replace the march button. Two self-rescheduling timers, one for the march and one for
 * the gold countdown, share string keys with Clean, and the gold timer cleans its parent
 * SentinelItemContent when it runs out.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class ResourceLocation : SentinelLocation
{
    /// <summary>
    /// Holds a ResourceLocationOwnerState cast to int: 0 is another player, 1 is the user's own
    /// march, 2 is neutral.
    /// </summary>
    private readonly EZData.Property<int> _privateResourceLocationStateProperty = new EZData.Property<int>();

    private readonly EZData.Property<Texture2D> _privateCityIconProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTypeTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateInLocationProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateCapturedInfoTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<int> _privateResourceTypeProperty = new EZData.Property<int>();

    /// <summary>
    /// Written by both MarchWaitHandler and GoldKbWaitHandler. The branches in CreateControls start
    /// at most one of them per row.
    /// </summary>
    private readonly EZData.Property<string> _privateTimeLeftProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateResourceTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateResourceIconProperty = new EZData.Property<string>();

    /// <summary>
    /// Holds the final LocationState as an int, written at the end of CreateControls.
    /// </summary>
    private readonly EZData.Property<int> _privateLocationOwnerStateProperty = new EZData.Property<int>();

    /// <summary>
    /// True only on the neutral path when the gold countdown is running.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsGoldKbProperty = new EZData.Property<bool>();

    protected ResourceLocation(WorldLocationData worldLocationData, string prefab)
        : base(worldLocationData, prefab)
    {
    }

    public EZData.Property<int> ResourceLocationStateProperty
    {
        get
        {
            return _privateResourceLocationStateProperty;
        }
    }

    public int ResourceLocationState
    {
        get
        {
            return ResourceLocationStateProperty.GetValue();
        }
        set
        {
            ResourceLocationStateProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> CityIconProperty
    {
        get
        {
            return _privateCityIconProperty;
        }
    }

    public Texture2D CityIcon
    {
        get
        {
            return CityIconProperty.GetValue();
        }
        set
        {
            CityIconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TypeTextProperty
    {
        get
        {
            return _privateTypeTextProperty;
        }
    }

    public string TypeText
    {
        get
        {
            return TypeTextProperty.GetValue();
        }
        set
        {
            TypeTextProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> InLocationProperty
    {
        get
        {
            return _privateInLocationProperty;
        }
    }

    public bool InLocation
    {
        get
        {
            return InLocationProperty.GetValue();
        }
        set
        {
            InLocationProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CapturedInfoTextProperty
    {
        get
        {
            return _privateCapturedInfoTextProperty;
        }
    }

    public string CapturedInfoText
    {
        get
        {
            return CapturedInfoTextProperty.GetValue();
        }
        set
        {
            CapturedInfoTextProperty.SetValue(value);
        }
    }

    public EZData.Property<int> ResourceTypeProperty
    {
        get
        {
            return _privateResourceTypeProperty;
        }
    }

    public int ResourceType
    {
        get
        {
            return ResourceTypeProperty.GetValue();
        }
        set
        {
            ResourceTypeProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TimeLeftProperty
    {
        get
        {
            return _privateTimeLeftProperty;
        }
    }

    public string TimeLeft
    {
        get
        {
            return TimeLeftProperty.GetValue();
        }
        set
        {
            TimeLeftProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ResourceTextProperty
    {
        get
        {
            return _privateResourceTextProperty;
        }
    }

    public string ResourceText
    {
        get
        {
            return ResourceTextProperty.GetValue();
        }
        set
        {
            ResourceTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ResourceIconProperty
    {
        get
        {
            return _privateResourceIconProperty;
        }
    }

    public string ResourceIcon
    {
        get
        {
            return ResourceIconProperty.GetValue();
        }
        set
        {
            ResourceIconProperty.SetValue(value);
        }
    }

    public EZData.Property<int> LocationOwnerStateProperty
    {
        get
        {
            return _privateLocationOwnerStateProperty;
        }
    }

    public int LocationOwnerState
    {
        get
        {
            return LocationOwnerStateProperty.GetValue();
        }
        set
        {
            LocationOwnerStateProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsGoldKbProperty
    {
        get
        {
            return _privateIsGoldKbProperty;
        }
    }

    public bool IsGoldKb
    {
        get
        {
            return IsGoldKbProperty.GetValue();
        }
        set
        {
            IsGoldKbProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The gold timer is stopped before base.Clean and the march timer after it. Both keys match
    /// those used in GoldKbWaitHandler and MarchWaitHandler.
    /// </summary>
    public override void Clean()
    {
        if (WorldLocationData.Data != null && WorldLocationData.Data.Type == LocationType.Goldmine)
        {
            Helper.StopWait("locationGold" + WorldLocationData.Data.GetHashCode());
        }

        base.Clean();
        MarchData march = GetMarch();
        if (march != null)
        {
            Helper.StopWait("march" + march.GetHashCode());
        }
    }

    /// <summary>
    /// Virtual so a subclass can change the button shown while the user's march is there. By
    /// default it is a withdraw button bound to Recall.
    /// </summary>
    protected virtual void AddMarchButton()
    {
        Buttons.AddButton(Language.Common.Withdraw, Recall);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ResourceIcon = GetIcon();
        // Stores the normalized type, so farm and mine variants share one value with their
        // production types.
        ResourceType = (int)ConverLocationType(WorldLocationData.Data.Type);
        ResourceText = Helper.ConvertIntNumberToString(WorldLocationData.Data.ResourceQuantity);

        UserData user = WorldLocationData.Data.User;

        MarchData march = GetMarch();
        // Reset first because only the neutral branch turns it on.
        IsGoldKb = false;

        // A march of the user's is checked before ownership. A location the user is marching to
        // therefore takes the own-location path even when another player owns it.
        if (march != null)
        {
            SetMyLocationState(march);
        }
        else if (user != null)
        {
            // Fills TypeText from the base's AllianceData.
            UpdateAllianceName(AllianceData);

            ResourceLocationState = (int)ResourceLocationOwnerState.OtherPlayerLocationState;
            Helper.LoadUserAvatar(WorldLocationData.Data.User, CityIconProperty);

            bool isFriend = IsFriend();
            UpdateUserNameTitle(user.Name, isFriend);

            // Friendly owners get buttons bound to Reinforce and Help with a last argument of
            // false. Enemies get Attack and Spy with true, and GetAttackBtnText lets a subclass
            // relabel the attack button.
            if (isFriend)
            {
                Buttons.AddButton(Language.Common.Attack, Reinforce, false);
                Buttons.AddButton(Language.Common.Spy, Help, false);

                State = LocationState.FriendFriendState;
            }
            else
            {
                Buttons.AddButton(GetAttackBtnText(), Attack, true);
                Buttons.AddButton(Language.Common.Spy, Spy, true);

                State = LocationState.EnemyLocationState;
            }
        }
        else
        {
            // Neutral locations get a capture button. Gold mines and any location above level 6
            // also start the gold countdown.
            ResourceLocationState = (int)ResourceLocationOwnerState.NeutralLocation;
            State = LocationState.NeutralLocation;
            UpdateLocationTitle();
            Buttons.AddButton(Language.Common.Capture, Capture, true);
            if (WorldLocationData.Data.Type == LocationType.Goldmine || WorldLocationData.Data.Level > 6)
            {
                IsGoldKb = true;
                GoldKbWaitHandler();
            }
        }

        // Runs after every branch, so the bound owner state matches the State chosen above. If the
        // march direction matched neither case, it takes whatever State already held.
        LocationOwnerState = (int)State;
    }

    protected virtual string GetAttackBtnText()
    {
        return Language.Common.Attack;
    }

    /// <summary>
    /// Sets up the row for a location tied to the user's march. With ToDefenderFromAttacker, the
    /// title comes from the owner or the location, State reflects friend, enemy or neutral, and
    /// InLocation is false. With ToAttackerFromAllianceDefender, the row shows the user's own name,
    /// avatar and alliance with InLocation true. For any direction, the march countdown starts and
    /// the march button is added.
    /// </summary>
    protected virtual void SetMyLocationState(MarchData march)
    {
        ResourceLocationState = (int)ResourceLocationOwnerState.MylocationState;
        if (march.Direction == MarchDirection.ToDefenderFromAttacker)
        {
            UserData user = WorldLocationData.Data.User;

            if (user != null)
            {
                UpdateUserNameTitle(user.Name, false);
            }
            else
            {
                UpdateLocationTitle();
            }

            // IsFriend is tested first, so it takes precedence over the owner check.
            if (IsFriend())
            {
                State = LocationState.FriendFriendState;
            }
            else if (user != null)
            {
                State = LocationState.EnemyLocationState;
            }
            else
            {
                State = LocationState.NeutralLocation;
            }

            InLocation = false;
            CapturedInfoText = Language.WatchTower_Dialog.MarchTroops;
        }
        else if (march.Direction == MarchDirection.ToAttackerFromAllianceDefender)
        {
            UpdateMyUserNameTitle();
            State = LocationState.MylocationState;
            InLocation = true;
            CapturedInfoText = Language.WatchTower_Dialog.TroopsYeldingResources;
            Helper.LoadUserAvatar(CoreBase.Game.User.Avatar, CityIconProperty);
            UpdateAllianceName(CoreBase.Game.User.Alliance);
        }

        MarchWaitHandler();
        AddMarchButton();
    }

    /// <summary>
    /// Writes the march's remaining time into TimeLeft. While more than 1 second is left, it
    /// re-schedules itself every 0.3 seconds under the key "march" plus the march's hash code; at 1
    /// or less it writes once more and stops. It returns early when the base Data or the march is
    /// gone.
    /// </summary>
    private void MarchWaitHandler()
    {
        if (Data == null)
        {
            return;
        }

        MarchData march = GetMarch();
        if (march == null)
        {
            return;
        }

        TimeLeft = Helper.SecondsToString(march.RemainingTime, " ");
        if (march.RemainingTime > 1)
        {
            Helper.Wait(0.3f, MarchWaitHandler, "march" + march.GetHashCode());
        }
    }

    /// <summary>
    /// Gold countdown loop: while GoldMineKbLeftTime is above 1, it writes the value to TimeLeft
    /// and re-schedules every 0.3 seconds. For example, values 3, 2, 1 give two re-schedules, then
    /// at 1 the final text and clean-up of the enclosing SentinelItemContent. It stops silently if
    /// any data is null, or if the location is neither a Goldmine nor above level 6.
    /// </summary>
    private void GoldKbWaitHandler()
    {
        if (Data == null || WorldLocationData == null || WorldLocationData.Data == null)
        {
            return;
        }

        if (WorldLocationData.Data.Type == LocationType.Goldmine || WorldLocationData.Data.Level > 6)
        {
            TimeLeft = Helper.SecondsToString(WorldLocationData.Data.GoldMineKbLeftTime, " ");
            if (WorldLocationData.Data.GoldMineKbLeftTime > 1)
            {
                Helper.Wait(0.3f, GoldKbWaitHandler, "locationGold" + WorldLocationData.Data.GetHashCode());
            }
            else
            {
                if (WorldLocationData.Data != null && WorldLocationData.Data.Type == LocationType.Goldmine)
                {
                    Helper.StopWait("locationGold" + WorldLocationData.Data.GetHashCode());
                }

                // Once the countdown has run out, the enclosing SentinelItemContent is cleaned.
                // With no such parent, nothing more happens.
                var parent = this.FindParent<SentinelItemContent>();
                if (parent != null)
                {
                    parent.Clean();
                }
            }
        }
    }

    /// <summary>
    /// Subclasses set Title for the user's own location, another player's location and a neutral
    /// one, through these three methods.
    /// </summary>
    protected abstract void UpdateMyUserNameTitle();

    protected abstract void UpdateUserNameTitle(string userName, bool isFriend);

    protected abstract void UpdateLocationTitle();

    /// <summary>
    /// An alliance id of 0 counts as no alliance. Otherwise the tag is bracketed before the name,
    /// so tag ABC and name Raiders give "[ABC]Raiders".
    /// </summary>
    protected virtual void UpdateAllianceName(AllianceData alliance)
    {
        if (alliance == null || alliance.Id == 0)
        {
            TypeText = string.Empty;
        }
        else
        {
            TypeText = "[" + alliance.Tag + "]" + alliance.Name;
        }
    }

    /// <summary>
    /// Maps location types to their production counterparts; for example, WoodMill becomes
    /// LumberProduction. GoldMine and Goldmine both become GoldResource, and any other type passes
    /// through unchanged. Both ResourceType and GetIcon rely on it.
    /// </summary>
    protected LocationType ConverLocationType(LocationType type)
    {
        switch (type)
        {
            case LocationType.FoodFarm:
                return LocationType.FoodProduction;
            case LocationType.WoodMill:
                return LocationType.LumberProduction;
            case LocationType.StoneQuarry:
                return LocationType.StoneProduction;
            case LocationType.GoldMine:
            case LocationType.Goldmine:
                return LocationType.GoldResource;
            case LocationType.IronMine:
                return LocationType.MetalProduction;
            case LocationType.SilverMine:
                return LocationType.SilverProduction;
            default:
                return type;
        }
    }

    /// <summary>
    /// Returns a sprite name for the normalized type. Any type without an entry, such as
    /// InvasionNPC, gets an empty string.
    /// </summary>
    protected virtual string GetIcon()
    {
        switch (ConverLocationType(WorldLocationData.Data.Type))
        {
            case LocationType.FoodProduction:
                    return "icon_17_food_production_color";
            case LocationType.MetalProduction:
                   return "icon_20_metal_production_color";
            case LocationType.SilverProduction:
                    return "icon_21_silver_production_color";
            case LocationType.StoneProduction:
                    return "icon_19_stone_production_color";
            case LocationType.LumberProduction:
                    return "icon_18_wood_production_color";
            case LocationType.GoldResource:
                   return "resource_gold";
            case LocationType.Goldmine:
                    return "resource_gold";
        }

        return string.Empty;
    }

    /// <summary>
    /// Values are stored as int in ResourceLocationState, so their order (0, 1, 2) is what bindings
    /// see.
    /// </summary>
    protected enum ResourceLocationOwnerState
    {
        OtherPlayerLocationState,
        MylocationState,
        NeutralLocation
    }
}
