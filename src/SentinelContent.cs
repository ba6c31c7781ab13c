/*
 * Shows the world locations that match the current filter as a scroll of tiles, ordered from
 * nearest to farthest from the user's current city. CreateControls lays out the filter block and
 * the scroll, builds a SentinelSearchFilterController over the block, subscribes to server, march,
 * competition and scroll events, and sends the first request. Clean removes those subscriptions.
 * Each WorldLocationsUpdateEvent either refreshes the existing tiles in place or rebuilds them, as
 * chosen by _preserveTilesOnUpdate. Tile content is created only while a tile is visible.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

public abstract class SentinelContent : DynamicControl
{
    private Scroll _scroll;
    private SentinelSearchFilterBlock _info;
    /// <summary>
    /// OnUpdateItemData sets this so the next location update refreshes tiles in place rather than
    /// rebuilding them. Every update clears it again.
    /// </summary>
    private bool _preserveTilesOnUpdate;
    private SentinelSearchFilterController _filter;


    protected abstract void BeforeScrollSpacing();

    protected SentinelContent() : base("EmptyControlWithBackground")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    public override void Clean()
    {
        if (_scroll != null)
        {
            _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
        }
        if (_filter != null)
        {
            _filter.Clean();
            _filter.OnFilterChanged -= FilterOnOnFilterChanged;
        }
        CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
        CoreBase.Server.March.MarchQueueChanged -= MarchOnMarchQueueChanged;
        CoreBase.Server.March.MarchReturn -= MarchOnMarchReturn;
        CoreBase.Game.CompetitionsManager.Deleted -= CompetitionDeleted;

        base.Clean();
    }

    protected virtual void AfterFilterSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3));
    }

    protected virtual void AfterScrollSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Data.Set("sentinel", this);

        _scroll = new Scroll();
        _info = new SentinelSearchFilterBlock();

        _scroll.DisableInvisibleItems = true;

        BeforeScrollSpacing();

        AddChild<SentinelSearchFilterBlock>(_info);
        AfterFilterSpacing();

        AddChild<Scroll>(_scroll);
        AfterScrollSpacing();

        _filter = new SentinelSearchFilterController(_info);

        var locationType = Data.Get<LocationType>("locationType");

        // Off means no preselected type, so the controller keeps the choice it restored from its
        // static fields.
        if (locationType != LocationType.Off)
        {
            _filter.SelectFilterByLocationType(locationType);
        }

        // These subscriptions come after the controller's constructor and type selection, so
        // OnFilterChanged is not received for either of them. The explicit SendMessage below
        // issues the first request.
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        _filter.OnFilterChanged += FilterOnOnFilterChanged;
        CoreBase.Server.Kingdom.WorldLocationsUpdateEvent += WorldLocationUpdateHandler;
        CoreBase.Server.March.MarchQueueChanged += MarchOnMarchQueueChanged;
        CoreBase.Server.March.MarchReturn += MarchOnMarchReturn;
        CoreBase.Game.CompetitionsManager.Deleted += CompetitionDeleted;

        SendMessage();
    }

    private void CompetitionDeleted(int v)
    {
        if (_filter.ActiveLocations.Locations[0] == LocationType.ResConfrontation)
        {
            OnUpdateItemData();
        }
    }

    private void MarchOnMarchQueueChanged(UpdateTypes type, MarchEventData data)
    {
        OnUpdateItemData();
    }

    private void MarchOnMarchReturn()
    {
        OnUpdateItemData();
    }

    private void FilterOnOnFilterChanged()
    {
        SendMessage();
    }

    private void CreateTiles(List<LocationData> locations)
    {
        var cityPoint = CoreBase.Game.User.CurrentCity.Point;

        // Sorts ascending by squared distance to the city. For example, squared distances 9 and 4
        // give 9 - 4 = 5, which is not below 0, so the comparer returns 1 and the farther location
        // goes second.
        locations.Sort((it1, it2) => it1.Point.SqrDistanceTo(cityPoint) - it2.Point.SqrDistanceTo(cityPoint) < 0 ? -1 : 1);

        for (int i = 0; i < locations.Count; ++i)
        {
            // A confrontation location gets a tile only when DataHelper reports its monster as
            // enabled in a competition. The tile count can therefore fall below the location
            // count.
            if ((locations[i].Type != LocationType.ResConfrontation) || (DataHelper.IsMonsterIsEnabledInCompetition(locations[i])))
                _scroll.AddChild(new SentinelItemContent(locations[i]));
        }

        _scroll.Update();
    }

    private void RemoveTiles()
    {
        for (var i = 0; i < _scroll.ChildCount; ++i)
        {
            var item = _scroll.GetChild(i) as SentinelItemContent;

            if (item == null)
                continue;

            if (item.SentinelItem != null)
            {
                // Unsubscribing before CleanChilds stops removed items from re-sending requests
                // through OnUpdateItemData.
                item.SentinelItem.OnUpdateItemData -= OnUpdateItemData;
            }
        }

        _scroll.CleanChilds();
        _scroll.Update();
    }

    private void WorldLocationUpdateHandler(WorldSectorData v)
    {
        // An in-place refresh pairs tiles with locations by index, so it is kept only when the
        // counts match. For example, 12 tiles and 13 locations force a full rebuild.
        if (_preserveTilesOnUpdate && v.Locations.Count != _scroll.ChildCount)
            _preserveTilesOnUpdate = false;

        if (_preserveTilesOnUpdate)
        {
            UpdateTiles(v.Locations);
        }
        else
        {
            LockUpdate(true);
            RemoveTiles();
            CreateTiles(v.Locations);
            LockUpdate(false);
            // A rebuild returns the scroll to its start, while an in-place refresh keeps the
            // current position.
            _scroll.ResetPosition();
        }

        _preserveTilesOnUpdate = false;
        _info.ResultText = v.Locations.Count.ToString();
    }

    private void OnUpdateItemData()
    {
        _preserveTilesOnUpdate = true;

        SendMessage();
    }

    public void SendMessage()
    {
        // Requests locations for the current city within the active range from MinLevel to
        // MaxLevel, limited to the active filter's location types.
        CoreBase.Server.Kingdom.RequestWorldLocationsByTypes(CoreBase.Game.User.CurrentCity.Id, _filter.ActiveLevels.MinLevel, _filter.ActiveLevels.MaxLevel, _filter.ActiveLocations.Locations);
    }

    private void UpdateTiles(List<LocationData> locations)
    {
        var cityPoint = CoreBase.Game.User.CurrentCity.Point;

        locations.Sort((it1, it2) => it1.Point.SqrDistanceTo(cityPoint) - it2.Point.SqrDistanceTo(cityPoint) < 0 ? -1 : 1);

        for (int i = 0; i < _scroll.ChildCount; ++i)
        {
            var item = _scroll.GetChild(i) as SentinelItemContent;

            if (item == null)
                continue;

            // Child i receives locations[i] from the same distance ordering. This relies on the
            // count check in WorldLocationUpdateHandler.
            item.UpdateLocationData(locations[i]);

            if(item.SentinelItem != null)
            {
                item.SentinelItem.UpdateData(locations[i]);
            }
        }
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        SentinelItemContent item = control as SentinelItemContent;

        if (item == null)
            return;

        // With DisableInvisibleItems set, a tile gets its content and subscription when it scrolls
        // into view. It loses both when it leaves, so only visible tiles hold a SentinelItem.
        if (item.SentinelItem == null && isVisible)
        {
            item.Create();
            item.SentinelItem.OnUpdateItemData += OnUpdateItemData;
        }
        else if (item.SentinelItem != null && !isVisible)
        {
            item.SentinelItem.OnUpdateItemData -= OnUpdateItemData;
            item.Remove();
        }
    }
}
