/*
 * Renders six league tabs for the user's opened competition and raises LeagueSelected when the
 * user picks a different tab. All displayed state goes through EZData Property objects that the
 * view named in the constructor binds to. CreateControls reads the opened competition, sets the
 * title, calls the avatar hook and UpdateView, then subscribes to
 * CompetitionsManager.UpdatePoints, and Clean removes that subscription. UpdateView derives the
 * selected index, league name, own-league markers and the place and points block from
 * _selectedLeague and the competition data. EventUpdatePointsHandler refreshes only the points
 * figure.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionLeaguesListControl : DynamicControl
{
    /// <summary>
    /// The tab currently shown. It is set from the constructor and changed only by the
    /// LeagueNClicked methods.
    /// </summary>
    private CompetitionLeagueType _selectedLeague;
    /// <summary>
    /// Read in CreateControls and re-read on every points update. Its LeagueType is the league that
    /// UpdateView compares with _selectedLeague for the markers and the place and points block.
    /// </summary>
    private CompetitionData _competitionData;

    public CompetitionLeaguesListControl(CompetitionLeagueType selectedLeague)
        : base("Competitions/CompetitionLeaguesListControl")
    {
        _selectedLeague = selectedLeague;
    }

    /// <summary>
    /// Raised with the new league after the selection and view have changed. It is not raised when
    /// the already selected tab is clicked again.
    /// </summary>
    public event ParameterHandler<CompetitionLeagueType> LeagueSelected;

    #region Properties

    /// <summary>
    /// Each bindable value pairs a private readonly Property field, exposed as XProperty for the
    /// view to bind, with a plain property that reads and writes through it, so code and view share
    /// one value.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    /// <summary>
    /// Integer value of _selectedLeague, written by UpdateView; it also indexes the league name
    /// list.
    /// </summary>
    private readonly Property<int> _privateSelectedProperty = new Property<int>();
    public Property<int> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }
    public int Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue(value); }
    }

    /// <summary>
    /// IsMyLeagueN is true only under three conditions: the eligibility check in UpdateView passes,
    /// tab N is the competition's LeagueType, and a different tab is selected. Because LeagueType
    /// is a single value, at most one of the six is true at a time.
    /// </summary>
    private readonly Property<bool> _privateIsMyLeague1Property = new Property<bool>();
    public Property<bool> IsMyLeague1Property
    {
        get { return _privateIsMyLeague1Property; }
    }
    public bool IsMyLeague1
    {
        get { return IsMyLeague1Property.GetValue(); }
        set { IsMyLeague1Property.SetValue(value); }
    }

    private readonly Property<bool> _privateIsMyLeague2Property = new Property<bool>();
    public Property<bool> IsMyLeague2Property
    {
        get { return _privateIsMyLeague2Property; }
    }
    public bool IsMyLeague2
    {
        get { return IsMyLeague2Property.GetValue(); }
        set { IsMyLeague2Property.SetValue(value); }
    }

    private readonly Property<bool> _privateIsMyLeague3Property = new Property<bool>();
    public Property<bool> IsMyLeague3Property
    {
        get { return _privateIsMyLeague3Property; }
    }
    public bool IsMyLeague3
    {
        get { return IsMyLeague3Property.GetValue(); }
        set { IsMyLeague3Property.SetValue(value); }
    }

    private readonly Property<bool> _privateIsMyLeague4Property = new Property<bool>();
    public Property<bool> IsMyLeague4Property
    {
        get { return _privateIsMyLeague4Property; }
    }
    public bool IsMyLeague4
    {
        get { return IsMyLeague4Property.GetValue(); }
        set { IsMyLeague4Property.SetValue(value); }
    }

    private readonly Property<bool> _privateIsMyLeague5Property = new Property<bool>();
    public Property<bool> IsMyLeague5Property
    {
        get { return _privateIsMyLeague5Property; }
    }
    public bool IsMyLeague5
    {
        get { return IsMyLeague5Property.GetValue(); }
        set { IsMyLeague5Property.SetValue(value); }
    }

    private readonly Property<bool> _privateIsMyLeague6Property = new Property<bool>();
    public Property<bool> IsMyLeague6Property
    {
        get { return _privateIsMyLeague6Property; }
    }
    public bool IsMyLeague6
    {
        get { return IsMyLeague6Property.GetValue(); }
        set { IsMyLeague6Property.SetValue(value); }
    }

    /// <summary>
    /// ClickEffectEnableN is true between PressStartN and PressEndN for the matching tab, whatever
    /// the selection.
    /// </summary>
    private readonly Property<bool> _privateClickEffectEnable1Property = new Property<bool>();
    public Property<bool> ClickEffectEnable1Property
    {
        get { return _privateClickEffectEnable1Property; }
    }
    public bool ClickEffectEnable1
    {
        get { return ClickEffectEnable1Property.GetValue(); }
        set { ClickEffectEnable1Property.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnable2Property = new Property<bool>();
    public Property<bool> ClickEffectEnable2Property
    {
        get { return _privateClickEffectEnable2Property; }
    }
    public bool ClickEffectEnable2
    {
        get { return ClickEffectEnable2Property.GetValue(); }
        set { ClickEffectEnable2Property.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnable3Property = new Property<bool>();
    public Property<bool> ClickEffectEnable3Property
    {
        get { return _privateClickEffectEnable3Property; }
    }
    public bool ClickEffectEnable3
    {
        get { return ClickEffectEnable3Property.GetValue(); }
        set { ClickEffectEnable3Property.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnable4Property = new Property<bool>();
    public Property<bool> ClickEffectEnable4Property
    {
        get { return _privateClickEffectEnable4Property; }
    }
    public bool ClickEffectEnable4
    {
        get { return ClickEffectEnable4Property.GetValue(); }
        set { ClickEffectEnable4Property.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnable5Property = new Property<bool>();
    public Property<bool> ClickEffectEnable5Property
    {
        get { return _privateClickEffectEnable5Property; }
    }
    public bool ClickEffectEnable5
    {
        get { return ClickEffectEnable5Property.GetValue(); }
        set { ClickEffectEnable5Property.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnable6Property = new Property<bool>();
    public Property<bool> ClickEffectEnable6Property
    {
        get { return _privateClickEffectEnable6Property; }
    }
    public bool ClickEffectEnable6
    {
        get { return ClickEffectEnable6Property.GetValue(); }
        set { ClickEffectEnable6Property.SetValue(value); }
    }

    /// <summary>
    /// Name of the selected league, looked up by Selected in UpdateView.
    /// </summary>
    private readonly Property<string> _privateLeagueNameProperty = new Property<string>();
    public Property<string> LeagueNameProperty
    {
        get { return _privateLeagueNameProperty; }
    }
    public string LeagueName
    {
        get { return LeagueNameProperty.GetValue(); }
        set { LeagueNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Label and value of the place line. Both stay empty unless the selected tab is the
    /// competition's LeagueType and the eligibility check passes.
    /// </summary>
    private readonly Property<string> _privateLeaguePlaceTextProperty = new Property<string>();
    public Property<string> LeaguePlaceTextProperty
    {
        get { return _privateLeaguePlaceTextProperty; }
    }
    public string LeaguePlaceText
    {
        get { return LeaguePlaceTextProperty.GetValue(); }
        set { LeaguePlaceTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLeaguePlaceValueProperty = new Property<string>();
    public Property<string> LeaguePlaceValueProperty
    {
        get { return _privateLeaguePlaceValueProperty; }
    }
    public string LeaguePlaceValue
    {
        get { return LeaguePlaceValueProperty.GetValue(); }
        set { LeaguePlaceValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Label and value of the points line, filled under the same rule as the place line;
    /// EventUpdatePointsHandler also rewrites the value.
    /// </summary>
    private readonly Property<string> _privateLeaguePointsTextProperty = new Property<string>();
    public Property<string> LeaguePointsTextProperty
    {
        get { return _privateLeaguePointsTextProperty; }
    }
    public string LeaguePointsText
    {
        get { return LeaguePointsTextProperty.GetValue(); }
        set { LeaguePointsTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLeaguePointsValueProperty = new Property<string>();
    public Property<string> LeaguePointsValueProperty
    {
        get { return _privateLeaguePointsValueProperty; }
    }
    public string LeaguePointsValue
    {
        get { return LeaguePointsValueProperty.GetValue(); }
        set { LeaguePointsValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Moved between two offsets by LeagueShortPosition and LeagueFullPosition, depending on
    /// whether the place and points lines are shown.
    /// </summary>
    private readonly Property<Vector2> _privateLeagueNamePositionProperty = new Property<Vector2>();
    public Property<Vector2> LeagueNamePositionProperty
    {
        get { return _privateLeagueNamePositionProperty; }
    }
    public Vector2 LeagueNamePosition
    {
        get { return LeagueNamePositionProperty.GetValue(); }
        set { LeagueNamePositionProperty.SetValue(value); }
    }

    /// <summary>
    /// True exactly when UpdateView fills in the place and points block.
    /// </summary>
    private readonly Property<bool> _privateLeagueRangVisibilityProperty = new Property<bool>();
    public Property<bool> LeagueRangVisibilityProperty
    {
        get { return _privateLeagueRangVisibilityProperty; }
    }
    public bool LeagueRangVisibility
    {
        get { return LeagueRangVisibilityProperty.GetValue(); }
        set { LeagueRangVisibilityProperty.SetValue(value); }
    }

    /// <summary>
    /// Not set in this class. SetPlayerAvatar, called from CreateControls, is the virtual a derived
    /// class can override to fill it.
    /// </summary>
    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
    public Property<Texture2D> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }
    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }
    #endregion
    #region Behaviour

    /// <summary>
    /// Clicking the tab that is already selected returns early, so no sound plays and
    /// LeagueSelected is not raised. Otherwise state and view are updated before listeners are
    /// called, so they see the new selection. The other five tab handlers follow the same steps.
    /// </summary>
    public void League1Clicked()
    {
        if (_selectedLeague == CompetitionLeagueType.League1)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        _selectedLeague = CompetitionLeagueType.League1;
        UpdateView();

        if (LeagueSelected != null)
        {
            LeagueSelected(_selectedLeague);
        }
    }

    public void League2Clicked()
    {
        if (_selectedLeague == CompetitionLeagueType.League2)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        _selectedLeague = CompetitionLeagueType.League2;
        UpdateView();

        if (LeagueSelected != null)
        {
            LeagueSelected(_selectedLeague);
        }
    }

    public void League3Clicked()
    {
        if (_selectedLeague == CompetitionLeagueType.League3)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        _selectedLeague = CompetitionLeagueType.League3;
        UpdateView();

        if (LeagueSelected != null)
        {
            LeagueSelected(_selectedLeague);
        }
    }

    public void League4Clicked()
    {
        if (_selectedLeague == CompetitionLeagueType.League4)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        _selectedLeague = CompetitionLeagueType.League4;
        UpdateView();

        if (LeagueSelected != null)
        {
            LeagueSelected(_selectedLeague);
        }
    }

    public void League5Clicked()
    {
        if (_selectedLeague == CompetitionLeagueType.League5)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        _selectedLeague = CompetitionLeagueType.League5;
        UpdateView();

        if (LeagueSelected != null)
        {
            LeagueSelected(_selectedLeague);
        }
    }

    public void League6Clicked()
    {
        if (_selectedLeague == CompetitionLeagueType.League6)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        _selectedLeague = CompetitionLeagueType.League6;
        UpdateView();

        if (LeagueSelected != null)
        {
            LeagueSelected(_selectedLeague);
        }
    }

    /// <summary>
    /// Press hooks per tab: PressStartN turns on the click effect of tab N and PressEndN turns it
    /// off.
    /// </summary>
    public void PressStart1()
    {
        ClickEffectEnable1 = true;
    }

    public void PressEnd1()
    {
        ClickEffectEnable1 = false;
    }

    public void PressStart2()
    {
        ClickEffectEnable2 = true;
    }

    public void PressEnd2()
    {
        ClickEffectEnable2 = false;
    }

    public void PressStart3()
    {
        ClickEffectEnable3 = true;
    }

    public void PressEnd3()
    {
        ClickEffectEnable3 = false;
    }

    public void PressStart4()
    {
        ClickEffectEnable4 = true;
    }

    public void PressEnd4()
    {
        ClickEffectEnable4 = false;
    }

    public void PressStart5()
    {
        ClickEffectEnable5 = true;
    }

    public void PressEnd5()
    {
        ClickEffectEnable5 = false;
    }

    public void PressStart6()
    {
        ClickEffectEnable6 = true;
    }

    public void PressEnd6()
    {
        ClickEffectEnable6 = false;
    }

    /// <summary>
    /// Undoes the UpdatePoints subscription made in CreateControls, after base cleanup.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
    }
    #endregion

    /// <summary>
    /// Offset used when the place and points block is hidden; LeagueFullPosition supplies the one
    /// used while it is shown.
    /// </summary>
    protected virtual void LeagueShortPosition()
    {
        LeagueNamePosition = new Vector2(385, -155);
    }

    protected virtual void LeagueFullPosition()
    {
        LeagueNamePosition = new Vector2(385, -143);
    }

    /// <summary>
    /// Empty by default; it runs once in CreateControls, before the first UpdateView.
    /// </summary>
    protected virtual void SetPlayerAvatar()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Without an opened competition the method stops here, so there is no title, no view
        // update and no UpdatePoints subscription.
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        if (_competitionData == null)
        {
            return;
        }

        Title = Language.DailyCompetitions_Dialog.Leagues;

        SetPlayerAvatar();

        UpdateView();

        CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
    }

    /// <summary>
    /// Can run while _competitionData is null, as when a tab is clicked before CreateControls has
    /// found a competition: the name is still set, then the method returns early.
    /// </summary>
    private void UpdateView()
    {
        // Selected must be set first because the name lookup uses it, so the name list needs an
        // entry for every league's integer value.
        Selected = (int)_selectedLeague;

        LeagueName = (string)Language.DailyCompetitions_Dialog.LeagueName[Selected];

        // The opened competition is looked up again by TimerId. If no entry is found, the markers
        // and the place and points block keep their previous values and Update is not called.
        CompetitionData competitionData = _competitionData != null ? CoreBase.Game.User.Competitions[_competitionData.TimerId] : null;
        if (competitionData == null)
        {
            return;
        }

        // True for any non-clan competition, and for a clan competition only when the user has an
        // alliance. && binds tighter than ||, so this reads (Clan && Alliance != null) || not
        // Clan.
        bool isKingdomWarsOrMyClanHasNoKingdom = competitionData.CompetitionsType == CompetitionsType.Clan
                                                 && CoreBase.Game.User.Alliance != null
                                                 || competitionData.CompetitionsType != CompetitionsType.Clan;

        IsMyLeague1 = isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == CompetitionLeagueType.League1 && _selectedLeague != CompetitionLeagueType.League1;
        IsMyLeague2 = isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == CompetitionLeagueType.League2 && _selectedLeague != CompetitionLeagueType.League2;
        IsMyLeague3 = isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == CompetitionLeagueType.League3 && _selectedLeague != CompetitionLeagueType.League3;
        IsMyLeague4 = isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == CompetitionLeagueType.League4 && _selectedLeague != CompetitionLeagueType.League4;
        IsMyLeague5 = isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == CompetitionLeagueType.League5 && _selectedLeague != CompetitionLeagueType.League5;
        IsMyLeague6 = isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == CompetitionLeagueType.League6 && _selectedLeague != CompetitionLeagueType.League6;

        // The place and points block is shown only while viewing the competition's own LeagueType.
        if (isKingdomWarsOrMyClanHasNoKingdom && _competitionData.LeagueType == _selectedLeague)
        {
            // The labels switch when the looked-up competition is flagged IsKingdom.
            LeaguePlaceText = competitionData.IsKingdom
                                  ? Language.DailyCompetitions_Dialog.MyClanInRanking
                                  : Language.DailyCompetitions_Dialog.PlaceInRating;
            // A place of "-" is shown unchanged; any other place is formatted together with
            // MaxPlaces, which gets "," as its separator.
            LeaguePlaceValue = _competitionData.Place == "-" ? _competitionData.Place : string.Format(Language.DailyCompetitions_Dialog.PositionInRanking, _competitionData.Place, Helper.FormatNumberWithSeparator(_competitionData.MaxPlaces, ",", false));
            LeaguePointsText = competitionData.IsKingdom
                                  ? Language.DailyCompetitions_Dialog.Points_Parameter
                                  : Language.DailyCompetitions_Dialog.Points + ":";
            // The larger of Points and PointsValue is shown, rounded. For example, Points 1234.6
            // and PointsValue 1200 give 1235 before formatting.
            double points = _competitionData.Points > _competitionData.PointsValue ? _competitionData.Points : _competitionData.PointsValue;
            LeaguePointsValue = Helper.FormatNumberWithSeparator(Math.Round(points), ",", false);

            LeagueFullPosition();
            LeagueRangVisibility = true;
        }
        else
        {
            // Clearing all four texts keeps the place and points of another league off screen.
            LeaguePlaceText = string.Empty;
            LeaguePlaceValue = string.Empty;
            LeaguePointsText = string.Empty;
            LeaguePointsValue = string.Empty;

            LeagueShortPosition();
            LeagueRangVisibility = false;
        }

        Update();
    }

    /// <summary>
    /// The argument is ignored and the opened competition is re-read. Only the points value is
    /// refreshed, by the same larger-of-two rule, and the place, markers and visibility stay as
    /// UpdateView left them.
    /// </summary>
    private void EventUpdatePointsHandler(CompetitionData competitionData)
    {
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        if (_competitionData == null)
        {
            return;
        }

        double points = _competitionData.Points > _competitionData.PointsValue ? _competitionData.Points : _competitionData.PointsValue;
        LeaguePointsValue = Helper.FormatNumberWithSeparator(Math.Round(points), ",", false);
    }
}
