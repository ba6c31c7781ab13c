/// <summary>The castle's statistics tab: CastleStatisticsContent with no gap above its tabs.</summary>
public class TownStatisticsContent : CastleStatisticsContent
{
	public TownStatisticsContent(TabControl parentTabControl)
		: base(parentTabControl)
	{
	}

	protected override void TopSpacing()
	{
	}
}
