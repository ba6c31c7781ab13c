/*
 * Shows one city found by the sentinel search and decides which actions its row offers.
 * CreateControls runs after the base setup: it loads the owner's avatar, lets the subclass set the
 * title, marks the row as friend or enemy, fills the alliance text and then looks for a march of
 * this city to the point. A row with a march gets Withdraw, and an incoming march also shows a
 * countdown that MarchWaitHandler refreshes through a keyed Helper.Wait timer. A row without a
 * march gets Reinforcement and Help for allies, or Attack and Spy when CanAttackUser allows it.
 * Clean stops the timer under the same key.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// City location item
/// </summary>
public abstract class CityLocation : SentinelLocation
{
    #region Properties

    /// <summary>
    /// Each property below pairs a private EZData.Property backing field, which is exposed for
    /// binding, with a plain accessor that reads and writes through that field.
    /// </summary>
    private readonly EZData.Property<bool> _privateMarchComingProperty = new EZData.Property<bool>();
    /// <summary>
    /// Is there any march coming to this location
    /// </summary>
    public EZData.Property<bool> MarchComingProperty
    {
        get { return _privateMarchComingProperty; }
    }
    /// <summary>
    /// Is there any march coming to this location
    /// </summary>
    public bool MarchComing
    {
        get { return MarchComingProperty.GetValue(); }
        set { MarchComingProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateCityIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// CityIcon player target location
    /// </summary>
    public EZData.Property<Texture2D> CityIconProperty
    {
        get { return _privateCityIconProperty; }
    }
    /// <summary>
    /// CityIcon player target location
    /// </summary>
    public Texture2D CityIcon
    {
        get { return CityIconProperty.GetValue(); }
        set { CityIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    /// <summary>
    /// Title
    /// </summary>
    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }
    /// <summary>
    /// Title
    /// </summary>
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTypeTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Type
    /// </summary>
    public EZData.Property<string> TypeTextProperty
    {
        get { return _privateTypeTextProperty; }
    }
    /// <summary>
    /// Type
    /// </summary>
    public string TypeText
    {
        get { return TypeTextProperty.GetValue(); }
        set { TypeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateCapturedInfoTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Captured Info Title
    /// </summary>
    public EZData.Property<string> CapturedInfoTextProperty
    {
        get { return _privateCapturedInfoTextProperty; }
    }
    /// <summary>
    /// Captured Info Title
    /// </summary>
    public string CapturedInfoText
    {
        get { return CapturedInfoTextProperty.GetValue(); }
        set { CapturedInfoTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeLeftProperty = new EZData.Property<string>();
    /// <summary>
    /// TimeLeft for March to arrive
    /// </summary>
    public EZData.Property<string> TimeLeftProperty
    {
        get { return _privateTimeLeftProperty; }
    }
    /// <summary>
    /// TimeLeft for March to arrive
    /// </summary>
    public string TimeLeft
    {
        get { return TimeLeftProperty.GetValue(); }
        set { TimeLeftProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privateLocationOwnerStateProperty = new EZData.Property<int>();
    public EZData.Property<int> LocationOwnerStateProperty
    {
        get { return _privateLocationOwnerStateProperty; }
    }
    public int LocationOwnerState
    {
        get { return LocationOwnerStateProperty.GetValue(); }
        set { LocationOwnerStateProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// The march found in CreateControls. MarchWaitHandler and Clean both read it, and both build
    /// the timer key "march" + its hash code from it.
    /// </summary>
    private MarchData _currentMarch;

    /// <summary>
    /// Checks run in order and the first match wins. With no kingdom competition running, an attack
    /// is always allowed. A missing target, a target at or above the minimum PvP level, or a target
    /// in an alliance with a nonzero id is allowed before any phantom checks. Example: minimum
    /// level 6 and a level 3 target with no alliance, where neither city has a phantom and the
    /// current kingdom equals the point's Z. No check matches, so the result is true.
    /// </summary>
    private bool CanAttackUser
    {
        get
        {
            if (!CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
            {
                return true;
            }
            var targetUser = WorldLocationData.Data.User;
            float minAttackLevel = CoreBase.Game.Dictionary.Commons[CommonConstants.PvP_MinimalLevel_ForInitatingAttack].Value;
            if (targetUser == null || targetUser.CityLevel >= minAttackLevel)
            {
                return true;
            }
            if (targetUser.Alliance != null && targetUser.Alliance.Id != 0)
            {
                return true;
            }
            var currentUser = CoreBase.Game.User.CurrentCity;
            // The kingdom of the target is read from the Z coordinate of the location's point.
            var kingdomId = WorldLocationData.Data.Point.Z;
            if (currentUser.CityPhantom == null && targetUser.CityPhantom != null)
            {
                return true;
            }
            if (currentUser.CityPhantom != null && currentUser.KingdomId == kingdomId)
            {
                return false;
            }
            if (currentUser.CityPhantom == null && currentUser.KingdomId != kingdomId)
            {
                return false;
            }
            if (targetUser.CityPhantom != null)
            {
                return false;
            }
            return true;
        }
    }
    #region Constructors

    /// <summary>
    /// Passes the fixed city-row prefab path to the base item.
    /// </summary>
    protected CityLocation(WorldLocationData worldLocationData)
        : base(worldLocationData, "BuildingsPanel/Sentinel/SearchTab/Item/Locations/CityLocation")
    {
    }
    #endregion

    public override void Clean()
    {
        base.Clean();
        if (_currentMarch != null)
        {
            // Cancels any pending MarchWaitHandler callback by rebuilding the exact key it was
            // scheduled with.
            Helper.StopWait("march" + _currentMarch.GetHashCode());
        }
    }

    /// <summary>
    /// Called from CreateControls with the result of IsFriend, before State is assigned.
    /// </summary>
    protected abstract void UpdateTitle(bool isFriend);

    protected virtual string GetTypeText()
    {
        // Example: tag "AB" and name "North" give "[AB]North". CreateControls calls this only when
        // AllianceData exists and has a nonzero id.
        return "[" + AllianceData.Tag + "]" + AllianceData.Name;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var user = WorldLocationData.Data.User;

        Helper.LoadUserAvatar(user, CityIconProperty);

        var isFriend = IsFriend();
        UpdateTitle(isFriend);
        State = isFriend ? LocationState.FriendFriendState : LocationState.EnemyLocationState;

        // AllianceData stays null unless the owner's alliance id is nonzero, so clanless owners
        // get an empty type text.
        if (AllianceData == null || AllianceData.Id == 0)
        {
            TypeText = String.Empty;
        }
        else
        {
            TypeText = GetTypeText();
        }

        // GetMarch tries Come, then Parade, then Raid, and returns the first march it finds.
        _currentMarch = GetMarch();

        if (_currentMarch != null)
        {
            AddMarchButton();

            // Only an incoming march gets the flag, the label and the live countdown. Parade and
            // Raid marches get only the Withdraw button.
            if (_currentMarch.Direction == MarchDirection.Come)
            {
                MarchComing = true;
                CapturedInfoText = Language.WatchTower_Dialog.MarchTroops;
                MarchWaitHandler();
            }
        }
        else
        {
            // Action buttons are offered only when no march targets the point. An enemy city that
            // CanAttackUser rejects ends up with no action buttons.
            if (IsFriend())
            {
                Buttons.AddButton(Language.Common.Reinforcement, Reinforce);
                Buttons.AddButton(Language.Common.Help, Help);
            }
            else if (CanAttackUser)
            {
                Buttons.AddButton(GetAttackBtnText(), Attack);
                Buttons.AddButton(Language.Common.Spy, Spy);
            }
        }
        // State is known only after the friend check above, so the bound owner state is written at
        // the end.
        LocationOwnerState = (int)State;
    }

    /// <summary>
    /// The default adds Withdraw wired to Recall; subclasses can replace it.
    /// </summary>
    protected virtual void AddMarchButton()
    {
        Buttons.AddButton(Language.Common.Withdraw, Recall);
    }

    protected virtual string GetAttackBtnText()
    {
        return Language.Common.Attack;
    }

    /// <summary>
    /// Shows the march's remaining time and reschedules itself every 0.3 s while more than 1 s
    /// remains. Example: 10.5 s reschedules; 0.8 s shows a final value and stops. It also stops
    /// quietly once Data or the march is null.
    /// </summary>
    private void MarchWaitHandler()
    {
        if (this.Data == null)
            return;


        if (_currentMarch == null)
            return;
        TimeLeft = Helper.SecondsToString(_currentMarch.RemainingTime, " ");

        if (_currentMarch.RemainingTime > 1f)
            Helper.Wait(0.3f, MarchWaitHandler, "march" + _currentMarch.GetHashCode());
    }
}
