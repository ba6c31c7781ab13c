/*
 * Fills the header of a mail report with an icon index, action text, a location name and
 * coordinates, and the date and time. CreateControls takes the alliance path or the simple path
 * depending on Mail.IsAlliance. Each path picks ReportIcon from the mail or battle type and
 * result, then sets a place through the Location setter. GoToPosition resolves a map point from
 * the same mail data in a similar per-type order and asks the KingdomManager to navigate there.
 * GetReportLocation is the shared fallback both paths use for types they do not handle themselves.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using p = Braredex.Vikings.Server.API;

public class ReportMailShortInfo : ReportMailBattleBlock
{
    private readonly Property<string> _privateLocationNameProperty = new Property<string>();
    private readonly Property<string> _privateLocationProperty = new Property<string>();
    private readonly Property<int> _privateLocationXProperty = new Property<int>();
    private readonly Property<int> _privateLocationYProperty = new Property<int>();
    private readonly Property<string> _privateDateTextProperty = new Property<string>();
    private readonly Property<string> _privateTimeTextProperty = new Property<string>();
    /// <summary>
    /// ReportIcon stores an index. The values assigned in this class run from 0 to 10: battle
    /// outcomes use pairs where the first is chosen on victory (0/1, 2/3, 4/5, 6/7), reinforcement
    /// uses 8/9, and 10 is used for conquer, present and resource-collect mails.
    /// </summary>
    private readonly Property<int> _privateReportIconProperty = new Property<int>();

    public ReportMailShortInfo() : base("ShortInfo") { }

    public Property<string> LocationNameProperty { get { return _privateLocationNameProperty; } }
    public string LocationName
    {
        get { return LocationNameProperty.GetValue(); }
        set { LocationNameProperty.SetValue(value); }
    }

    public Property<string> LocationProperty { get { return _privateLocationProperty; } }
    /// <summary>
    /// Location is write-only. One assignment writes the UI coordinate string and the separate X
    /// and Y properties, so all three stay in step.
    /// </summary>
    public Point Location
    {
        set
        {
            LocationProperty.SetValue(Helper.CoordToUIString(value, true));
            LocationX = value.X;
            LocationY = value.Y;
        }
    }

    public Property<int> LocationXProperty { get { return _privateLocationXProperty; } }
    public int LocationX
    {
        get { return LocationXProperty.GetValue(); }
        set { LocationXProperty.SetValue(value); }
    }

    public Property<int> LocationYProperty { get { return _privateLocationYProperty; } }
    public int LocationY
    {
        get { return LocationYProperty.GetValue(); }
        set { LocationYProperty.SetValue(value); }
    }

    public Property<string> DateTextProperty { get { return _privateDateTextProperty; } }
    public string DateText
    {
        get { return DateTextProperty.GetValue(); }
        set { DateTextProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty { get { return _privateTimeTextProperty; } }
    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<int> ReportIconProperty { get { return _privateReportIconProperty; } }
    public int ReportIcon
    {
        get { return ReportIconProperty.GetValue(); }
        set { ReportIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Coordinates start at zero. Any branch that finds no location still navigates, using the
    /// point (0, 0, 0).
    /// </summary>
    public void GoToPosition()
    {
        var locationX = 0;
        var locationY = 0;
        var locationKingdomId = 0;

        // The alliance check comes before any type check, so alliance mails always use the battle
        // defender's location whatever their type.
        if (Mail.IsAlliance)
        {
            var loc = Mail.Battle.Defender.User.Location;
            locationX = loc.Point.X;
            locationY = loc.Point.Y;
            locationKingdomId = loc.KingdomId;
        }
        else if (Mail.Type == Braredex.Vikings.Server.API.MailType.Reinforce)
        {
            // When the reinforcement payload is null, the zero point is kept.
            if (Mail.Reinforce != null)
            {
                locationX = Mail.Reinforce.Receiver.User.Location.Point.X;
                locationY = Mail.Reinforce.Receiver.User.Location.Point.Y;
                locationKingdomId = Mail.Reinforce.Receiver.User.Location.KingdomId;
            }
        }
        else if (Mail.Type == p.MailType.Present)
        {
            // Present mails point at the player's current city rather than at any location in the
            // mail.
            locationX = CoreBase.Game.User.CurrentCity.Point.X;
            locationY = CoreBase.Game.User.CurrentCity.Point.Y;
            locationKingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
        }
        else if (Mail.Type == Braredex.Vikings.Server.API.MailType.Monster)
        {
            locationX = Mail.User.Location.Point.X;
            locationY = Mail.User.Location.Point.Y;
            // The monster branches take the kingdom id from the player's current city, not from
            // the mail location.
            locationKingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
        }
        else if (Mail.Type == Braredex.Vikings.Server.API.MailType.MonsterFail)
        {

            // A monster-fail mail uses Mail.User's location when that user exists and sits on a
            // monster lair. Otherwise it uses the defender of the MonsterFail payload.
            if (Mail.User != null && Mail.User.Location.IsMonsterLair)
            {
                locationX = Mail.User.Location.Point.X;
                locationY = Mail.User.Location.Point.Y;
                locationKingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
            }
            else
            {
                locationX = Mail.MonsterFail.Defender.User.Location.Point.X;
                locationY = Mail.MonsterFail.Defender.User.Location.Point.Y;
                locationKingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
            }
        }
        else
        {
            // Every other type, such as battle, the other fail types and resource collection, goes
            // through GetReportLocation; a null result keeps the zero point.
            var location = GetReportLocation();
            if (location != null)
            {
                locationX = location.Point.X;
                locationY = location.Point.Y;
                locationKingdomId = location.KingdomId;
            }
        }

        CoreBase.Game.KingdomManager.NavigateToLocation(new Point(locationX, locationY, locationKingdomId));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The header data must be set up inside CreateControls because it reads Mail, which the
        // base is expected to supply by then.
        if (Mail.IsAlliance)
        {
            AddAllianceInfo();
        }
        else
        {
            AddSimpleInfo();
        }

        // The date is shown as a two-digit day, a two-digit month and a four-digit year separated
        // by slashes. The time uses the 24-hour HH:mm form.
        DateText = string.Format("{0:dd}/{0:MM}/{0:yyyy}", Mail.Date);
        TimeText = string.Format("{0:HH}:{0:mm}", Mail.Date);
    }

    /// <summary>
    /// This virtual hook is called only for resource-collection mails. By default it uses index 10,
    /// the same as conquer and present.
    /// </summary>
    protected virtual void SetResourceCollectIcon()
    {
        ReportIcon = 10;
    }

    private void AddAllianceInfo()
    {
        // The victory flag is computed once and shared by every alliance case below.
        var victory = Mail.Battle.ResultType == p.BattleResultType.Victory;
        var battleType = Mail.Battle.Type;
        switch (Mail.AllianceType)
        {
            // For attackers away, the icon starts as 0/1 by result. Spy and Scout battles then
            // replace it with 6/7, and the attacker's name becomes the action text.
            case MessageType.AllianceAwayAttackers:
                ReportIcon = victory ? 0 : 1;
                switch (battleType)
                {
                    case p.BattleMailType.Spy:
                    case p.BattleMailType.Scout:
                        ReportIcon = victory ? 6 : 7;
                        break;
                    default:
                        break;
                }

                ActionText = Mail.Battle.Attacker.User.Name;
                LocationName = Language.ReportsMoreDetailed_Dialogs.Attacked;
                break;
            case MessageType.AllianceAwayDefenders:
                // For defenders away, the icon starts as 4/5. The inner switch below then replaces
                // it with 2/3 for Spy and Scout, and the defender's name becomes the action text.
                ReportIcon = victory ? 4 : 5;
                ActionText = Mail.Battle.Defender.User.Name;
                LocationName = Language.ReportsMoreDetailed_Dialogs.Defended;

                switch (battleType)
                {
                    case p.BattleMailType.Spy:
                    case p.BattleMailType.Scout:
                        ReportIcon = victory ? 2 : 3;
                        break;
                }
                break;
            case MessageType.Alliance:
                ReportIcon = victory ? 0 : 1;
                ActionText = Mail.Battle.Attacker.User.Name;
                LocationName = Language.ReportsMoreDetailed_Dialogs.Attacked;
                break;
            case MessageType.AllianceEnemy:
                ReportIcon = victory ? 4 : 5;
                ActionText = Mail.Battle.Defender.User.Name;
                LocationName = Language.ReportsMoreDetailed_Dialogs.Defended;
                break;
        }

        // The location is always the battle defender's point. This holds even when no alliance
        // case matched, in which case the icon, action text and location name keep their earlier
        // values.
        Location = Mail.Battle.Defender.User.Location.Point;
    }

    private void AddSimpleInfo()
    {
        switch (Mail.Type)
        {
            case p.MailType.Battle:
                // Battle types not listed here leave ReportIcon unchanged.
                switch (Mail.Battle.Type)
                {
                    case p.BattleMailType.Attack:
                        ReportIcon = Mail.Battle.ResultType == p.BattleResultType.Victory ? 0 : 1;
                        break;

                    case p.BattleMailType.Assault:
                        ReportIcon = Mail.Battle.ResultType == p.BattleResultType.Victory ? 4 : 5;
                        break;

                    case p.BattleMailType.Spy:
                        ReportIcon = Mail.Battle.ResultType == p.BattleResultType.Victory ? 6 : 7;
                        break;

                    case p.BattleMailType.Scout:
                        ReportIcon = Mail.Battle.ResultType == p.BattleResultType.Victory ? 2 : 3;
                        break;

                    case p.BattleMailType.Conquer:
                        ReportIcon = 10;
                        break;

                    case p.BattleMailType.NightAttack:
                        ReportIcon = Mail.Battle.ResultType == p.BattleResultType.Victory ? 0 : 1;
                        break;

                    case p.BattleMailType.NightAssault:
                        ReportIcon = Mail.Battle.ResultType == p.BattleResultType.Victory ? 4 : 5;
                        break;
                }
                break;

            case p.MailType.Reinforce:
                if (Mail.Reinforce == null)
                {
                    // A null reinforcement returns before ActionText and the location are set, so
                    // those keep their earlier values.
                    return;
                }

                ReportIcon = Mail.Reinforce.Direction == ReinforceDirection.Outgoing ? 8 : 9;
                break;

            case p.MailType.Monster:
                // The damage share of max health is turned into a percentage, rounded up and
                // capped at 100. Only zero versus non-zero matters for the icon: zero gives 1, and
                // any positive percentage gives 0.
                var dmgPercent = Math.Ceiling(Mail.Monster.Damage / Mail.Monster.DictionaryInfo.MaxHealth * 100);
                if (dmgPercent > 100)
                    dmgPercent = 100;
                ReportIcon = dmgPercent == 0 ? 1 : 0;
                break;

            case p.MailType.ReinforceFail:
                ReportIcon = 9;
                break;

            case p.MailType.AttackFail:
                ReportIcon = 1;
                break;

            case p.MailType.SpyFail:
                ReportIcon = 7;
                break;

            case p.MailType.ResourceCollect:
                SetResourceCollectIcon();
                break;

            case p.MailType.Present:
                ReportIcon = 10;
                break;

            case MailType.AssaultFail:
                ReportIcon = 1;
                break;
            case MailType.MonsterFail:
                ReportIcon = 1;
                break;
        }

        // "Target" is the default action text. The monster and monster-fail branches below
        // overwrite it.
        ActionText = Language.ReportsMoreDetailed_Dialogs.Target;
        if (Mail.Type == Braredex.Vikings.Server.API.MailType.Reinforce)
        {
            LocationName = Mail.Reinforce.Receiver.User.Location.Name;
            Location = Mail.Reinforce.Receiver.User.Location.Point;
        }
        else if (Mail.Type == p.MailType.Present)
        {
            LocationName = CoreBase.Game.User.CurrentCity.Name;
            Location = CoreBase.Game.User.CurrentCity.Point;
        }
        else if (Mail.Type == Braredex.Vikings.Server.API.MailType.Monster)
        {
            ActionText = Language.ReportsMoreDetailed_Dialogs.TargetInvaders;
            if (!Mail.User.Location.IsMonsterLair)
            {
                // When Monster is null, or has no name for the current language, the literal
                // "null" is shown as the location name.
                var monsterName = (Monster != null && Monster.DictionaryInfo.Names.ContainsKey(LanguageInitializer.currentLang))
                    ? Monster.DictionaryInfo.Names[LanguageInitializer.currentLang]
                    : "null";
                LocationName = monsterName;
            }
            else
            {
                LocationName = Language.InvadersReport_Dialog.InvaderLair;
            }
            Location = Mail.User.Location.Point;
        }
        else if (Mail.Type == Braredex.Vikings.Server.API.MailType.MonsterFail)
        {
            // The lair check mirrors GoToPosition, so the header text and the navigation target
            // use the same source.
            if (Mail.User != null && Mail.User.Location.IsMonsterLair)
            {
                ActionText = Language.CommandCenter_MarchMoreDetailed_Screen.Target;
                LocationName = Language.InvadersReport_Dialog.InvaderLair;
                Location = Mail.User.Location.Point;
            }
            else
            {
                ActionText = Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted;
                LocationName = string.Empty;
                Location = Mail.MonsterFail.Defender.User.Location.Point;
            }
        }
        else
        {
            // For the remaining types, the name depends on the location found. Random locations
            // show no name, monster lairs show the lair label and special revenge locations show a
            // war-specific label. Resource sites show the localized name of their type, indexed by
            // (int)location.Type, and all others show the location's own name.
            var location = GetReportLocation();
            if (location != null)
            {
                if (location.Type == LocationType.Random)
                {
                    LocationName = string.Empty;
                }
                else if (location.IsMonsterLair)
                {
                    LocationName = Language.InvadersReport_Dialog.InvaderLair;
                }
                else if (DataHelper.IsSpecialRevengeLocation(location))
                {
                    LocationName = Language.KingdomsWar.LocationName[(int)location.Type].Value;
                }
                else
                {
                    LocationName = IsResourceLocation(location.Type) ? Language.Locations.Name[(int)location.Type].Value : location.Name;
                }
                Location = location.Point;
            }
        }
    }

    /// <summary>
    /// Mail.User takes priority over the mail type: when it is set, its location is returned for
    /// any type. Otherwise Battle and any type not listed return null. Reinforce also returns null
    /// when its payload is missing.
    /// </summary>
    private Data.LocationData GetReportLocation()
    {
        if (Mail.User != null)
        {
            return Mail.User.Location;
        }

        switch (Mail.Type)
        {
            case Braredex.Vikings.Server.API.MailType.Battle:
                break;

            case Braredex.Vikings.Server.API.MailType.Reinforce:
                return Mail.Reinforce == null ? null : Mail.Reinforce.Receiver.User.Location;

            case Braredex.Vikings.Server.API.MailType.ReinforceFail:
                return Mail.ReinforceFail.Defender.User.Location;

            case Braredex.Vikings.Server.API.MailType.AttackFail:
                return Mail.AttackFail.Defender.User.Location;

            case Braredex.Vikings.Server.API.MailType.SpyFail:
                return Mail.SpyFail.Defender.User.Location;

            case Braredex.Vikings.Server.API.MailType.AssaultFail:
                return Mail.AssaultFail.Defender.User.Location;

            case Braredex.Vikings.Server.API.MailType.ResourceCollect:
                return Mail.Loot.Location;
        }
        return null;
    }

    /// <summary>
    /// Exactly these eight location types count as resource sites. Every other type returns false.
    /// </summary>
    private bool IsResourceLocation(LocationType type)
    {
        switch (type)
        {
            case LocationType.Food:
            case LocationType.Wood:
            case LocationType.Ore:
            case LocationType.Iron:
            case LocationType.Gold:
            case LocationType.Quarry:
            case LocationType.Silver:
            case LocationType.LegacyStone:
                return true;

            default:
                return false;
        }
    }
}
