/*
 * Shows one participant panel in a battle report. The panel is for the battle party's user, or for
 * a supporting attacker or reinforcer when a non-negative support index is given. CreateControls
 * picks the user, then sets the avatar, victory flag, enemy-kingdom marker, action text and
 * reinforcement count. It finishes with either the user's name and power or, for user Id 0, an
 * info message saying there were no defenders. SetPower formats the power loss and is virtual so
 * subclasses can change that text.
 */
using EZData;
using UnityEngine;
using p = Braredex.Vikings.Server.API;

public class ReportMailUser : ReportMailBattlePartyBlock
{
    /// <summary>
    /// The default of -1 selects the party's own user. A value of 0 or more indexes
    /// Battle.Attackers for an attacker panel and Battle.Reinforces otherwise.
    /// </summary>
    private readonly int _supportIndex;
    private readonly Property<int> _privateReinforceCountProperty = new Property<int>();
    private readonly Property<bool> _privateInfoExistsProperty = new Property<bool>();
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();
    private readonly Property<string> _privateReinforceCountTextProperty = new Property<string>();
    private readonly Property<bool> _privateIsEnemyKingdomProperty = new Property<bool>();

    public ReportMailUser(bool attacker, string prefabName = "User",
        int supportIndex = -1) : base(attacker, prefabName)
    {
        _supportIndex = supportIndex;
    }

    public Property<int> ReinforceCountProperty { get { return _privateReinforceCountProperty; } }
    public int ReinforceCount
    {
        get { return ReinforceCountProperty.GetValue(); }
        set { ReinforceCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Shows InfoText and hides other data fields.
    /// </summary>
    public Property<bool> InfoExistsProperty { get { return _privateInfoExistsProperty; } }
    public bool InfoExists
    {
        get { return InfoExistsProperty.GetValue(); }
        set { InfoExistsProperty.SetValue(value); }
    }

    public Property<string> InfoTextProperty { get { return _privateInfoTextProperty; } }
    public string InfoText
    {
        get { return InfoTextProperty.GetValue(); }
        set { InfoTextProperty.SetValue(value); }
    }

    public Property<string> ReinforceCountTextProperty { get { return _privateReinforceCountTextProperty; } }
    public string ReinforceCountText
    {
        get { return ReinforceCountTextProperty.GetValue(); }
        set { ReinforceCountTextProperty.SetValue(value); }
    }

    public Property<bool> IsEnemyKingdomProperty { get { return _privateIsEnemyKingdomProperty; } }
    public bool IsEnemyKingdom
    {
        get { return IsEnemyKingdomProperty.GetValue(); }
        set { IsEnemyKingdomProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // _user is set here before InitEnemyMarker and the rest read it. A null user returns
        // early, leaving every field of this class unset.
        _user = Party.User;
        if (_supportIndex >= 0)
        {
            _user = _attacker ? Battle.Attackers[_supportIndex].User : Battle.Reinforces[_supportIndex].User;
        }

        if (_user == null)
        {
            return;
        }

        AddAvatar();
        var battleType = Battle.Type;
        Victory = IsWon;

        InitEnemyMarker();

        // The alliance and non-alliance switches differ only for Conquer: outside alliance mails
        // it gets Attacked/Defended, while in alliance mails ActionText is left unchanged.
        if (Mail.IsAlliance)
        {
            switch (battleType)
            {
                case p.BattleMailType.Attack:
                case p.BattleMailType.NightAttack:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Attacked : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
                case p.BattleMailType.Spy:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Spied : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
                case p.BattleMailType.Scout:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Spied : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
                case p.BattleMailType.Assault:
                case p.BattleMailType.NightAssault:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Attacked : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
            }
        }
        else
        {
            switch (battleType)
            {
                case p.BattleMailType.Attack:
                case p.BattleMailType.NightAttack:
                case p.BattleMailType.Assault:
                case p.BattleMailType.NightAssault:
                case p.BattleMailType.Conquer:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Attacked : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
                case p.BattleMailType.Spy:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Spied : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
                case p.BattleMailType.Scout:
                    ActionText = _attacker ? Language.ReportsMoreDetailed_Dialogs.Spied : Language.ReportsMoreDetailed_Dialogs.Defended;
                    break;
            }
        }


        if (_attacker && Battle != null)
        {
            if (battleType == p.BattleMailType.NightAssault || battleType == p.BattleMailType.NightAttack ||
                battleType == p.BattleMailType.Attack || battleType == p.BattleMailType.Assault)
            {
                // This counts attackers whose user id differs from the main attacker's. If any
                // exist, one more is added for the main attacker. For example, a main attacker
                // with two others gives 2, then 3, while a lone attacker stays at 0.
                // ReinforceCount is incremented rather than reset here.
                for (var i = 0; i < Battle.Attackers.Count; ++i)
                {
                    if (Battle.Attacker.User.Id != Battle.Attackers[i].User.Id)
                        ReinforceCount++;
                }
                if (ReinforceCount > 0)
                    ReinforceCount++;
                ReinforceCountText = Language.ReportsMoreDetailed_Dialogs.OnslaugthMembers;
            }
        }

        // A user Id of 0 is treated as no participant. Name and power fields are blanked and
        // InfoExists switches the panel to the info text.
        if (_user.Id == 0)
        {
            // show that there was no users
            Nickname = string.Empty;
            Power = string.Empty;
            PowerDelta = string.Empty;
            PowerLabel = string.Empty;
            InfoExists = true;
            InfoText = Language.ReportsMoreDetailed_Dialogs.NoDefenders;
        }
        else
        {
            Nickname = DataHelper.GetUserName(_user);
            Power = Helper.FormatNumberWithSeparator(_user.PowerTotal, ",", false);
            // The party's own ReceivePower is applied first. For a support entry it is then
            // overwritten by that entry's ReceivePower.
            SetPower(Party.ReceivePower);
            PowerLabel = Language.Stronghold_Dialog.Power;

            if (_supportIndex >= 0)
            {
                var partyData = _attacker ? Battle.Attackers[_supportIndex] : Battle.Reinforces[_supportIndex];
                SetPower(partyData.ReceivePower);
            }
        }

        // Position is set in both branches from the chosen user's location.
        Position = _user.Location.Point;
    }

    /// <summary>
    /// A positive power is wrapped as "(-" plus the comma-separated number plus ")". Zero or a
    /// negative value clears the text.
    /// </summary>
    protected virtual void SetPower(int power)
    {
        PowerDelta = power > 0
                        ? "(-" + Helper.FormatNumberWithSeparator(power, ",", false) + ")"
                        : string.Empty;
    }

    /// <summary>
    /// The marker is checked only for defenders in Attack, Spy and NightAttack battles, against the
    /// main attacker. It is checked only for attackers in Assault, Scout and NightAssault battles,
    /// against the main defender. It becomes true when exactly one of the two users has a
    /// CityPhantom, and it is never set back to false here.
    /// </summary>
    private void InitEnemyMarker()
    {
        var battleType = Battle.Type;
        switch (battleType)
        {
            case p.BattleMailType.Attack:
            case p.BattleMailType.Spy:
            case p.BattleMailType.NightAttack:
                if (!_attacker)
                {
                    if (Battle.Attacker.User.CityPhantom != null && _user.CityPhantom == null ||
                         Battle.Attacker.User.CityPhantom == null && _user.CityPhantom != null)
                    {
                        IsEnemyKingdom = true;
                    }
                }
                break;
            case p.BattleMailType.Assault:
            case p.BattleMailType.Scout:
            case p.BattleMailType.NightAssault:
                if (_attacker)
                {
                    if (Battle.Defender.User.CityPhantom != null && _user.CityPhantom == null ||
                         Battle.Defender.User.CityPhantom == null && _user.CityPhantom != null)
                    {
                        IsEnemyKingdom = true;
                    }
                }
                break;
        }
    }
}
