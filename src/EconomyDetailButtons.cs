/*
 * Builds the economy detail button strip. The constructor adds one clickable resource tile per
 * entry in a fixed resource list. Each button or tile click resolves a detail-statistics object
 * from IoCSetup and passes it to the shared CastleStatisticsContent to open, so all detail views
 * go through that one content object.
 */
using UnityEngine;

public class EconomyDetailButtons : DynamicControl
{
    private readonly CastleStatisticsContent _content;
    private Transform _contentTransform;

    public EconomyDetailButtons(CastleStatisticsContent content) : base("BuildingsPanel/Castle/StatisticItems/Economy/EconomyDetailButtons")
    {
        _content = content;
        // Tiles are added in array order: Food, Wood, Ore, Marble, Shard.
        foreach (var resourceType in ResourceTypes)
        {
            var tile = new ResourceStatisticsTileBlock(resourceType);
            tile.Clicked += ResourceStatisticsTileClickedHandler;
            AddChild(tile);
        }
    }

    private static readonly Braredex.Vikings.Server.API.Dictionary.ResourceType[] ResourceTypes =
    {
        Braredex.Vikings.Server.API.Dictionary.ResourceType.Food,
        Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood,
        Braredex.Vikings.Server.API.Dictionary.ResourceType.Ore,
        Braredex.Vikings.Server.API.Dictionary.ResourceType.Marble,
        Braredex.Vikings.Server.API.Dictionary.ResourceType.Shard
    };

    public override Transform ContentTransform
    {
        // Returns null while Instance is missing; otherwise the "content" child is looked up once
        // and cached, and a null lookup result is retried on the next access.
        get { return Instance == null ? null : _contentTransform ?? (_contentTransform = Instance.transform.Find("content")); }
    }

    public void TotalInformationClicked()
    {
        _content.OpenDatails(IoCSetup.Resolve<TotalEconomyDetailStatistics>());
    }

    public void CaravanInforamtionClicked()
    {
        _content.OpenDatails(IoCSetup.Resolve<CaravanDetailStatistics>());
    }

    /// <summary>
    /// Tiles report which resource was clicked, so one handler serves all five tiles.
    /// </summary>
    private void ResourceStatisticsTileClickedHandler(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType)
    {
        var detalis = IoCSetup.Resolve<ResourceDetailStatistics>();
        // ResourceType is set before OpenDatails so the opened view describes the clicked
        // resource.
        detalis.ResourceType = resourceType;
        _content.OpenDatails(detalis);
    }
}
