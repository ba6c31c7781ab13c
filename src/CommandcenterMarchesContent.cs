/*
 * Builds the marches tab of the command center: a description, a description with a unit counter,
 * a no-marches message, and a scroll of march rows for the city in Data. Rows are created once in
 * CreateControls and then added as march events arrive. After every change, UpdateContent re-sorts
 * the rows, refreshes the tab counter and progress state, and toggles the message and
 * descriptions. The tab's progress flag and events follow whether the current city has any
 * marches. Subclasses supply the spacing and can reorder or react through the virtual hooks.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public abstract class CommandCenterMarchesContent : MarchControl, ITabProgressContent
{
    private Scroll _scroll;

    /// <summary>
    /// Runs before CreateControls, so progress is set from the current city's march count before
    /// any control exists. The three manager events subscribed here all end in UpdateContent.
    /// </summary>
    public CommandCenterMarchesContent() : base(null, "EmptyControlWithBackground")
    {
        TryToStartProgress();
        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ReinforceChanged += MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged += MarchManagerOnForeignMarchChanged;
    }

    public bool IsProgressActive { get; private set; }
    public TabButton TabButton { get; set; }


    public event EmptyHandler ProgressStarted;
    public event EmptyHandler ProgressFinished;

    /// <summary>
    /// Does nothing, not even the progress check, until a TabButton is assigned.
    /// </summary>
    public void UpdateCounter()
    {
        if (TabButton == null)
            return;
        TabButton.Counter = DataHelper.CountMarches(CoreBase.Game.User.CurrentCityId);
        TabButton.UpdateCounter();

        TryToStartProgress();
    }

    /// <summary>
    /// When true, the plain description comes before the counter variant; otherwise the order is
    /// reversed.
    /// </summary>
    protected virtual bool ShowDescriptionOnTop
    {
        get { return false; }
    }

    private DynamicControl _messageBlock;
    private CommandCenterTabDescriptionWithCounterControl _descriptionWithCounter;
    protected CommandCenterTabDescriptionControl _description;

    protected virtual void MessageVisibiliyChanged(DynamicControl message, DynamicControl scroll)
    {
    }

    protected abstract void TopSpacing();
    protected abstract void BottomSpacing();

    /// <summary>
    /// The plain description shows only when no units are marching; MarchCheck shows the counter
    /// variant in the opposite case.
    /// </summary>
    protected virtual void UpdateDescriptionVisibility(int unitsCount)
    {
        _description.Visible = unitsCount == 0;
    }

    protected virtual void AddBeforeScrollSpacing()
    {
        AddChild(new SpacingControl(0, 7));
    }

    protected virtual void MessageBlockBorder()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = true;
        IsFlexibleHeight = true;

        TopSpacing();

        if (ShowDescriptionOnTop)
        {
            AddDescription();
            AddDescriptionWithCounter();
        }
        else
        {
            AddDescriptionWithCounter();
            AddDescription();
        }
        
        MessageBlockBorder();

        // Shown only when the current city has no marches; see MarchCheck.
        _messageBlock = IoCSetup.Resolve<HospitalMessageBlock>(Language.CommandCenter_Dialog.NoMarches);
        AddChild<DynamicControl>(_messageBlock);

        AddBeforeScrollSpacing();

        _scroll = AddChild<Scroll>();

        _scroll.LeftMargin = 1;

        BottomSpacing();

        // Must come last, because it fills _scroll and calls UpdateContent, which needs the
        // message block and descriptions created above.
        AddMarchItems();
    }

    private void AddDescription()
    {
        _description =
            IoCSetup.Resolve<CommandCenterTabDescriptionControl>(Language.CommandCenter_Dialog.TabMarchesAllowsYouToLookThroughInformationAboutAllActiveMarches, CommandCenterTabDescriptionControl.Sections.Marches);
        AddChild<CommandCenterTabDescriptionControl>(_description);
    }

    private void AddDescriptionWithCounter()
    {
        _descriptionWithCounter = IoCSetup.Resolve<CommandCenterTabDescriptionWithCounterControl>(Language.CommandCenter_Dialog.TabMarchesAllowsYouToLookThroughInformationAboutAllActiveMarches,
            Language.CommandCenter_Dialog.CommonCountUnitsInMarch);
        AddChild<CommandCenterTabDescriptionWithCounterControl>(_descriptionWithCounter);
    }

    protected void StartProgress()
    {
        IsProgressActive = true;
        if (ProgressStarted != null)
        {
            ProgressStarted();
        }
    }

    protected void StopProgress()
    {
        IsProgressActive = false;
        if (ProgressFinished != null)
        {
            ProgressFinished();
        }
    }

    private void TryToStartProgress()
    {
        if (DataHelper.CountMarches(CoreBase.Game.User.CurrentCityId) != 0)
        {
            StartProgress();
        }
        else
        {
            StopProgress();
        }
    }

    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        // Events that arrive without Data, before creation, or for another city are dropped.
        if (Data == null)
            return;

        if (!IsCreated || cityId != Data.CityId)
            return;

        // A row is added on Create, and on Update when no row has that key yet. The march is
        // looked up in the city's March dictionary by key.
        if (type == UpdateTypes.Update && !MarchItemExist(key) || type == UpdateTypes.Create)
        {
            AddMarch(Data.City.March[key]);
        }

        UpdateContent();
    }

    protected override void ForeignMarchChanged(UpdateTypes type, int cityId, string key)
    {
        if (Data == null)
            return;

        if (!IsCreated || cityId != Data.CityId)
            return;

        // Foreign marches added here pass the same alliance and destination filters that AddMarchItems
        // applies.
        if (type == UpdateTypes.Create)
        {
            AddForeignMarch(Data.City.ForeignMarch[key]);
        }

        UpdateContent();
    }

    /// <summary>
    /// Both manager handlers ignore their arguments and refresh the whole content.
    /// </summary>
    private void MarchManagerOnForeignMarchChanged(UpdateTypes type, List<string> list)
    {
        UpdateContent();
    }

    private void MarchQueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        UpdateContent();
    }

    /// <summary>
    /// An assault march opens the assault found in the current city's Assault dictionary by
    /// AssaultId, and the click does nothing when that id is absent. Other marches open their
    /// detail panel.
    /// </summary>
    private static void HandleMarchItemClicked(MarchBaseData march)
    {
        if (march.IsAssault)
        {
            var cityData = CoreBase.Game.User.GetCity(CoreBase.Game.User.CurrentCityId);
            AssaultData assault;
            if(!cityData.Assault.TryGetValue(march.AssaultId, out assault))
                return;

            PanelManager.OpenAssaultInfo(assault);
        }
        else
        {
            PanelManager.OpenMarchDetails(march);   
        }
    }

    private void UpdateContent()
    {
        SortMarches();
        UpdateCounter();
        MarchCheck();
    }

    private void AddMarchItems()
    {
        var cityData = Data.City;

        foreach (var item in cityData.March)
        {
            AddMarch(item.Value);
        }

        foreach (var item in cityData.ForeignMarch)
        {
            AddForeignMarch(item.Value);
        }
        _scroll.ResetPosition(Vector2.zero);
        UpdateContent();
    }

    private void AddForeignMarch(Data.ForeignMarchData march)
    {
        // A player attack from the user's own alliance is skipped, as is any foreign march that is
        // not headed to this user.
        if (march.Type == MarchType.PlayerAttackMarch && DataHelper.IsUserAllianceMarch(march))
            return;
        
        if (!DataHelper.IsForeignMarchComeToMe(march))
            return;
        AddMarch(march);
    }

    private void AddMarch(Data.MarchBaseData data)
    {
        // Marches that are not common get no row. Each row routes its click to
        // HandleMarchItemClicked.
        if(!DataHelper.IsCommonMarch(data))
            return;
        var item = IoCSetup.Resolve<CommandCenterMarchItem>(data);
        item.Clicked += HandleMarchItemClicked;
        _scroll.AddChild(item);
    }

    private void SortMarches()
    {
        if (_scroll == null)
            return;
        // Children that are not march rows come first, then march rows by ascending remaining
        // time, with slots deliveries after all others. The time difference is cast to int, so
        // 10.7 against 3.2 gives 7 and places A after B, while any difference below 1 compares as
        // equal.
        _scroll.SortChilds((a, b) =>
        {
            var itemA = a as CommandCenterMarchItem;
            var itemB = b as CommandCenterMarchItem;

            if (itemA == null && itemB == null)
                return 0;
            if (itemA == null)
                return -1;
            if (itemB == null)
                return 1;
            if (itemA.MarchBase.Direction == MarchDirection.SlotsDelivery)
            {
                if (itemB.MarchBase.Direction != MarchDirection.SlotsDelivery)
                    return 1;
            }
            else if (itemB.MarchBase.Direction == MarchDirection.SlotsDelivery)
                return -1;
            return (int)(itemA.MarchBase.RemainingTime - itemB.MarchBase.RemainingTime);
        });
    }

    private void MarchCheck()
    {
        // Returns early until CreateControls has made all three controls, so updates before then
        // change nothing here.
        if (_messageBlock == null || _description == null || _descriptionWithCounter == null)
            return;

        if (DataHelper.CountMarches(CoreBase.Game.User.CurrentCityId) > 0)
        {
            StartProgress();
        }
        else
        {
            StopProgress();
        }

        // The march count is read again for the message block; it is zero exactly when progress
        // was stopped above.
        _messageBlock.Visible = DataHelper.CountMarches(CoreBase.Game.User.CurrentCityId) == 0;
        MessageVisibiliyChanged(_messageBlock, _scroll);

        var unitsInMarch = DataHelper.TotalUnitsInMarch();

        UpdateDescriptionVisibility(unitsInMarch);
        // The counter text is set only while the control is visible, so it keeps its last value
        // while hidden.
        _descriptionWithCounter.Visible = unitsInMarch > 0;
        if (_descriptionWithCounter.Visible)
        {
            _descriptionWithCounter.UnitsCount = Helper.FormatNumberWithSeparator(unitsInMarch, ",", false);
        }
    }

    private bool MarchItemExist(string key)
    {
        // Linear scan of the scroll's children; non-row children and rows without a march are
        // skipped.
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as MarchInfoBase;

            if(item == null)
                continue;

            if (item.March == null)
                continue;

            if (item.March.Key == key)
                return true;
        }
        return false;
    }
}
