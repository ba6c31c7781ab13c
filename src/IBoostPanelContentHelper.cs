/// <summary>The borders of the boosts panel's content.</summary>
public interface IBoostPanelContentHelper
{
	void AddTopBorder(DynamicControl content);
	void AddBottomBorder(DynamicControl content);
}
