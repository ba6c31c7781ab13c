/// <summary>
/// Twelve string properties that look up a fixed Language.listId key on each read, plus
/// longTap_Btns, a four-entry array built from keys id12008 to id12011 on first read and then
/// reused unchanged.
/// </summary>
public class XItems_Mass_Use
{
	/// <summary>
	/// Null until longTap_Btns is first read; afterwards it holds the array returned to every
	/// caller.
	/// </summary>
	SimpleJson.JSONArray _longTap_Btns;
	public string useItemCaption { get { return (string)Language.listId["id12012"]; } }
	public string amountAndPrice { get { return (string)Language.listId["id12007"]; } }
	public string amountItems { get { return (string)Language.listId["id12015"]; } }
	public string buyItemCaption { get { return (string)Language.listId["id12016"]; } }
	public string resultUsing { get { return (string)Language.listId["id12014"]; } }
	public string MoreForWeb { get { return (string)Language.listId["id13244"]; } }
	public string Buyed { get { return (string)Language.listId["id12345"]; } }
	public string Used { get { return (string)Language.listId["id12344"]; } }
	public string massBuyItems { get { return (string)Language.listId["id12017"]; } }
	public string massUseItems { get { return (string)Language.listId["id12013"]; } }
	public string massBuyAndUseItems { get { return (string)Language.listId["id12019"]; } }
	public string buyAndUseItemCaption { get { return (string)Language.listId["id12018"]; } }
	/// <summary>
	/// Position 0 holds id12008 and position 3 holds id12011, so callers indexing past 3 go beyond
	/// the four entries added below.
	/// </summary>
	public SimpleJson.JSONArray longTap_Btns
	{
		get
		{
			if ( _longTap_Btns != null )
				return _longTap_Btns;
			_longTap_Btns = new SimpleJson.JSONArray();
			_longTap_Btns.Add( Language.listId["id12008"] );
			_longTap_Btns.Add( Language.listId["id12009"] );
			_longTap_Btns.Add( Language.listId["id12010"] );
			_longTap_Btns.Add( Language.listId["id12011"] );
			return _longTap_Btns;
		}
	}
}
