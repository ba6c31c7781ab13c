/// <summary>The borders of a boost shop's content.</summary>
public interface IBoostShopPanelContentHelper
{
	void AddTopBorder(DynamicControl content);
	void AddBottomBorder(DynamicControl content);
}
