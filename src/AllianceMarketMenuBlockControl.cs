/// <summary>An entry of the clan market's menu (buy, procure, history), laid out as the clan menu's entries.</summary>
public class AllianceMarketMenuBlockControl : AllianceMenuBlockControl
{
	public AllianceMarketMenuBlockControl(int menuListType)
		: base(menuListType)
	{
	}
}
