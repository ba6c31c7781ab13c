/*
 * Builds the detailed info block for one march in the command center and binds its coordinates,
 * info visibility and competition time bonus to UI properties. The constructor decides whether the
 * info part is shown. CreateControls first lets subclasses add their top row of buttons, then
 * creates the hint control and the base controls, computes the bonus and subscribes to competition
 * changes; Clean removes that subscription and any pending statistic one. The bonus value is kept
 * in a field shared by the visibility update and the hint text handler. The description overrides
 * choose a localized sentence from the march direction, the location type and whether the march is
 * the player's own.
 */
using Data;
using System;
using UnityEngine;

/// <summary>
/// Общий класс для блоков подробной информации о вылазке в командном центре
/// </summary>
public abstract class MarchDetailsInfo : MarchInfoBase
{
    /// <summary>
    /// Индекс подсказки бонуса соревновательного
    /// </summary>
    const int CompetitionHintId = 1;
    
    /// <summary>
    /// The march passed to the constructor; its User drives visibility and the detail request, and
    /// its Direction and Location pick the bonus type.
    /// </summary>
    Data.MarchBaseData _march;
    // Значение бонуса соревновательного
    int _competitionBonusValue;
    /// <summary>
    /// Created in CreateControls; the bonus update methods dereference it, so they rely on
    /// CreateControls having run first.
    /// </summary>
    HintControl _hint;

    protected MarchDetailsInfo(Data.MarchBaseData march)
        : base(march, "BuildingsPanel/CommandCenter/MarchDetail/Info")
    {
        _march = march;
        // Info is hidden for a march with no user or with a user whose Id is 0, e.g. a user with
        // Id 0 gives false.
        if (march.User == null || march.User.Id == 0)
            InfoVisibility = false;
        else
            InfoVisibility = true;

        // RightUnknownVisible wins over the user check and hides the info even when a real user is
        // present.
        if (RightUnknownVisible)
            InfoVisibility = false;
    }

    #region Свойства, привязанные с биндингом к UI

    /// <summary>
    /// Координаты
    /// </summary>
    public EZData.Property<string> PositionProperty { get { return _privatePositionProperty; } }
    EZData.Property<string> _privatePositionProperty = new EZData.Property<string>();

    /// <summary>
    /// Each plain property reads and writes the EZData property above it, so UI bindings see every
    /// assignment made through it.
    /// </summary>
    public string Position
    {
        get { return PositionProperty.GetValue(); }
        set { PositionProperty.SetValue(value); }
    }

    /// <summary>
    /// Информация
    /// </summary>
    public EZData.Property<bool> InfoVisibilityProperty { get { return _privateInfoVisibilityProperty; } }
    EZData.Property<bool> _privateInfoVisibilityProperty = new EZData.Property<bool>();

    public bool InfoVisibility
    {
        get { return InfoVisibilityProperty.GetValue(); }
        set { InfoVisibilityProperty.SetValue(value); }
    }

    public EZData.Property<bool> CompetitionBonusTimeProperty { get { return _privateCompetitionBonusTimeProperty; } }
    EZData.Property<bool> _privateCompetitionBonusTimeProperty = new EZData.Property<bool>();

    /// <summary>
    /// Set in UpdateCompetitionBonus to true only when the forced tutorial is finished and the
    /// bonus is above zero; the hint is registered only while it is true.
    /// </summary>
    public bool CompetitionBonusTime
    {
        get { return CompetitionBonusTimeProperty.GetValue(); }
        set { CompetitionBonusTimeProperty.SetValue(value); }
    }

    public EZData.Property<string> CompetitionBonusTimeValueProperty { get { return _privateCompetitionBonusTimeValueProperty; } }
    EZData.Property<string> _privateCompetitionBonusTimeValueProperty = new EZData.Property<string>();

    /// <summary>
    /// Holds a minus sign followed by Helper.FormatPercent of the bonus, e.g. 15 gives "-" plus
    /// FormatPercent("15").
    /// </summary>
    public string CompetitionBonusTimeValue
    {
        get { return CompetitionBonusTimeValueProperty.GetValue(); }
        set { CompetitionBonusTimeValueProperty.SetValue(value); }
    }

    public EZData.Property<bool> SpeedupMiddleVisibleProperty { get { return _privateSpeedupMiddleVisibleProperty; } }
    EZData.Property<bool> _privateSpeedupMiddleVisibleProperty = new EZData.Property<bool>();

    public bool SpeedupMiddleVisible
    {
        get { return SpeedupMiddleVisibleProperty.GetValue(); }
        set { SpeedupMiddleVisibleProperty.SetValue(value); }
    }

    public EZData.Property<bool> SpeedupRightVisibleProperty { get { return _privateSpeedupRightVisibleProperty; } }
    EZData.Property<bool> _privateSpeedupRightVisibleProperty = new EZData.Property<bool>();

    public bool SpeedupRightVisible
    {
        get { return SpeedupRightVisibleProperty.GetValue(); }
        set { SpeedupRightVisibleProperty.SetValue(value); }
    }

    #endregion

    #region MarchInfoBase
    public override Transform ContentTransform
    {
        // Transform.Find returns null if Instance has no direct child named "content".
        get { return this.Instance.transform.Find("content"); }
    }

    public override Point PreferableSize
    {
        get
        {
            // OR of every child's Visible; with no children, or none visible, it stays false, and
            // one visible child of three makes it true.
            bool anyVisible = false;

            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChild(i);
                anyVisible |= child.Visible;
            }
            
            // Set before asking the base for its size so the size controller works from the
            // current visibility.
            _preferableSizeController.SetParameter("isAnyVisible", anyVisible);

            return base.PreferableSize;
        }
    }
    #endregion

    /// <summary>
    /// Нажата кнопка детальнее
    /// </summary>
    public void DetailBtnClick()
    {
        // A march without a user has nobody to look up, so nothing is requested.
        if (_march.User == null)
            return;

        // The handler unsubscribes itself in EnemyManager_StatisticReceived and is removed before
        // adding, so repeated clicks keep a single subscription; Clean also drops it if the block
        // closes before the reply arrives.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(_march.User.Id);
    }

    /// <summary>
    /// Moves the kingdom view to the march's location point.
    /// </summary>
    public void GoToPoint()
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(base.MarchBase.Location.Point, true, new Vector2());
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }

    /// <summary>
    /// Путь к подсказке бонуса соревновательного.
    /// </summary>
    protected virtual string HintContainerPath
    {
        get { return "progress/ProgressValue/Timer"; }
    }

    /// <summary>
    /// Путь к иконки подсказки бонуса соревновательного.
    /// </summary>
    protected virtual string HintIconPath
    {
        get { return "progress/ProgressValue/CompetitionBonusTime"; }
    }

    protected virtual void CreateButtons()
    {
    }

    /// <summary>
    /// Order matters: buttons, hint, base controls, then the bonus, which looks up hint objects
    /// under Instance, and finally the subscription that Clean removes.
    /// </summary>
    protected override void CreateControls()
    {
        // Заполнение самого верхнего ряда кнопок (Заказать отзывание, ускорить и тп)
        this._layoutType = LayoutType.Horizontal;
        // Subclass buttons are created while the layout is horizontal and before the base
        // controls.
        CreateButtons();

        SoundManager.Instance.PlaySoundByName("campaigns", string.Empty);

        _hint = new HintControl(Parent.Instance.gameObject, 50);

        base.CreateControls();

        UpdateCompetitionBonus();

        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
    }

    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        base.MarchChanged(type, cityId, key);
        // A march change can change its direction or location and so the bonus type, so the bonus
        // is recomputed after the base handling.
        UpdateCompetitionBonus();
    }

    protected override void UpdateData()
    {
        base.UpdateData();
        // The coordinate is refreshed after the base data so it follows the current march state.
        UpdatePosition();
    }

    /// <summary>
    /// Обновление координаты.
    /// </summary>
    protected virtual void UpdatePosition()
    {
        // Определяем моя вылазка или нет
        var point = base.MarchBase.Location.Point;
        // For another player's march the shown coordinate is the city point from Data rather than
        // the march location.
        if (!this.IsMyMarch)
        {
            point = this.Data.City.Point;
        }

        this.Position = Helper.CoordToUIString(point, true);
    }

    /// <summary>
    /// Another player's march gets text about the player's own location; the jarl name is shown
    /// only if DataHelper allows the Type column, otherwise the unknown jarl text is used.
    /// </summary>
    protected override string GetAttackDescription()
    {
        // Если это не моя вылазка, то я её из своего города и не вижу её подробностей, а из другого
        if (!IsMyMarch)
        {
            if (!DataHelper.CanShowMarchValue(MarchBase, (int)MarchColumn.Type))
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YourLocationNAttacksUnknownJarl),
                                     GetMyLocationName());
            else
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YourLocationNAttacksJarlN),
                                 GetMyLocationName(),
                                 GetOtherUserName());
        }

        // Cities are described by their owner's name, other locations by location name.
        var isCity = MarchBase.Location.Type == (Braredex.Vikings.Server.API.Dictionary.LocationType.City);

        // От меня (моя вылазка)
        switch (MarchBase.Direction)
        {
            // Атака, Осада
            case Braredex.Vikings.Server.API.MarchDirection.Attack:
            // Siege falls through to Attack and gets the same text.
            case Braredex.Vikings.Server.API.MarchDirection.Siege:
                if (isCity)
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN),
                                         GetOtherUserName());
                else
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN),
                                         GetOtherLocationName());

            // Добыча
            case Braredex.Vikings.Server.API.MarchDirection.Transport:
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress),
                                     GetOtherLocationName());

            // Отзыв атаки
            case Braredex.Vikings.Server.API.MarchDirection.Return:
                if (isCity)
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
                                         GetOtherUserName());
                else
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN),
                                         GetOtherLocationName());
            default:
                return "TODO";
        }
    }

    /// <summary>
    /// Siege and Attack share one branch: reinforcing into the player's own land names the
    /// location, otherwise ownership decides between sent to a jarl and received from a jarl.
    /// </summary>
    protected override string GetReinforceDescription()
    {
        // От меня (моя вылазка)
        switch (MarchBase.Direction)
        {
            case Braredex.Vikings.Server.API.MarchDirection.Siege:
                // Зашёл в свою локацию
            case Braredex.Vikings.Server.API.MarchDirection.Attack:
                if (MarchBase.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.MyLand)
                {
                    return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ReinforceSendInLocationN),
                                     GetOtherLocationName());
                }
                else
                {
                    if (IsMyMarch)
                    {
                        return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN),
                                             GetOtherUserName());
                    }
                    else
                    {
                        return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentReinforcementToLocationN),
                                             GetOtherUserName(), GetMyLocationName());
                    }
                }
            case Braredex.Vikings.Server.API.MarchDirection.Return:
                // A return from own land names the location; any other return names the other
                // user's city.
                if (MarchBase.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.MyLand)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN),
                                     GetOtherLocationName());
                }
                else
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
                                         GetOtherUserName());
                }
            default:
                return "TODO";
        }
    }

    /// <summary>
    /// Monster lairs, resource locations and own land get the location text; anything else gets the
    /// city text, both filled with the other location's name.
    /// </summary>
    protected override string GetSpyDescription()
    {
        // От меня (моя вылазка)
        switch (MarchBase.Direction)
        {
            case Braredex.Vikings.Server.API.MarchDirection.Siege:
            case Braredex.Vikings.Server.API.MarchDirection.Attack:
            case Braredex.Vikings.Server.API.MarchDirection.Transport:
                if (MarchBase.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.MyLand || MarchBase.Location.IsMonsterLair || DataHelper.IsResourceLocation(MarchBase.Location.Type))
                    return string.Format(GetDescriptionText(Language.ReportsMoreDetailed_Dialogs.YouSentEspionageToLocationN),
                                     GetOtherLocationName());
                else
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentEspionageIntoCityJarlN),
                                         GetOtherLocationName());
            case Braredex.Vikings.Server.API.MarchDirection.Return:
                if (MarchBase.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.MyLand || MarchBase.Location.IsMonsterLair || DataHelper.IsResourceLocation(MarchBase.Location.Type))
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN),
                                     GetOtherLocationName());
                else
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
                                         GetOtherLocationName());
            default:
                return "TODO";
        }
    }

    /// <summary>
    /// For Siege or Attack, an own march means resources were sent to another jarl's city,
    /// otherwise another jarl sent resources to the player.
    /// </summary>
    protected override string GetSupportDescription()
    {
        // От меня (моя вылазка)
        switch (MarchBase.Direction)
        {
            case Braredex.Vikings.Server.API.MarchDirection.Siege:
            case Braredex.Vikings.Server.API.MarchDirection.Attack:
                if (IsMyMarch)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToJarlNInCityN),
                                         GetOtherUserName(), GetOtherLocationName());        
                }
                else
                {
                    return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouResources),
                                     GetOtherUserName());
                }
            case Braredex.Vikings.Server.API.MarchDirection.Return:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
                                     GetOtherLocationName());
            default:
                return "TODO";
        }
    }

    /// <summary>
    /// Transport to a non-gold location uses the transport bonus and every other direction uses the
    /// attack bonus; transport to a gold location changes nothing, so earlier values stay as they
    /// were.
    /// </summary>
    void UpdateCompetitionBonus()
    {
        if (_march.Direction == Braredex.Vikings.Server.API.MarchDirection.Transport)
        {
            if (!DataHelper.IsGoldLocation(_march.Location.Type))
            {
                UpdateCompetitionBonus(Braredex.Vikings.Server.API.BonusType.MarchTimeTransport);
            }
        }
        else
        {
            UpdateCompetitionBonus(Braredex.Vikings.Server.API.BonusType.MarchTimeAttack);
        }
    }

    void UpdateCompetitionBonus(Braredex.Vikings.Server.API.BonusType bonusType)
    {
        // Stored in a field because CompetitionHintShowHandler formats the same number later.
        _competitionBonusValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(bonusType);
        CompetitionBonusTime = TutorialManager.Instance.ForceTutorialFinished && _competitionBonusValue > 0;
        CompetitionBonusTimeValue = string.Format("-{0}", Helper.FormatPercent(_competitionBonusValue.ToString()));

        // When the hint cannot be registered its target is removed, so a hidden bonus does not
        // keep a hint; each update registers it again.
        if (!TryRegisterCompetitionHint())
            _hint.UnregisterTarget(CompetitionHintId);
    }

    /// <summary>
    /// Returns false at the first missing requirement: no Instance, the bonus not shown, or either
    /// hint path not found under Instance.
    /// </summary>
    bool TryRegisterCompetitionHint()
    {
        if (Instance == null)
            return false;

        if (!CompetitionBonusTime)
            return false;

        var hintContainer = Instance.transform.Find(this.HintContainerPath);
        if (!hintContainer)
            return false;

        var hintIcon = Instance.transform.Find(this.HintIconPath);
        if (!hintIcon)
            return false;

        // The icon is the hint target and the container is passed alongside, under the fixed hint
        // id so UnregisterTarget can remove it.
        _hint.RegisterTarget(hintIcon.gameObject, hintContainer.gameObject, this, CompetitionHintShowHandler, null, 5f, CompetitionHintId, -1);

        return true;
    }

    void CompetitionHintShowHandler()
    {
        var data = new PanelData();
        // The percent is passed as format argument {0} of Language.Common.TimeDicreasedOn, so that
        // text must contain {0}; the argument closes the first color tag and wraps the percent in
        // the second.
        data.Set("text", string.Format("[C1C1BF]" + Language.Common.TimeDicreasedOn, "[-][909BB0]" + Helper.FormatPercent(_competitionBonusValue.ToString()) + "[-]"));
        _hint.SetData(data);
    }

    void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    void EnemyManager_StatisticReceived(Data.UserStatistic v)
    {
        // Unsubscribes on the first reply, so each click opens at most one panel.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

        // Opens the enemy player panel on its Info tab with the received statistic.
        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }


}
