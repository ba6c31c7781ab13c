/*
 * Supplies values from Language.listId in two styles: eleven string properties that look up a
 * fixed key on every read, and one JSON array of entries built on first access and reused
 * afterwards. The two styles react differently when Language.listId changes. The string properties
 * show the new entries at once, while Achievements_Name keeps the entries it collected the first
 * time it was read. Nothing else is shared, and no call order is required.
 */
using UnityEngine;

public class XGooglePlay_Dialog
{
	/// <summary>
	/// Cache for Achievements_Name: null until the first read of that property, then the array
	/// built there for the rest of this object's life.
	/// </summary>
	SimpleJson.JSONArray _Achievements_Name;
	/// <summary>
	/// Unlike Achievements_Name, each string property below repeats its lookup on every read and
	/// casts the entry to string.
	/// </summary>
	public string ConnectBtn { get { return (string)Language.listId["id7531"]; } }
	public string PlayerConnectToGP_Text { get { return (string)Language.listId["id7535"]; } }
	public string PlayerNoConnectedToGP_Text { get { return (string)Language.listId["id7534"]; } }
	public string NoConnectionStatus { get { return (string)Language.listId["id7532"]; } }
	public string IfYouDisconnectGPSYouNotBeAbleToShareYourAchievementsWithFriends { get { return (string)Language.listId["id7704"]; } }
	public string ConnectToGP_Text { get { return (string)Language.listId["id7530"]; } }
	public string ErrorConnection_Text { get { return (string)Language.listId["id7536"]; } }
	public string PlayerGotAchievment { get { return (string)Language.listId["id7529"]; } }
	public string ConnectionStatus { get { return (string)Language.listId["id7533"]; } }
	public string MenuNameIcon { get { return (string)Language.listId["id7537"]; } }
	public string WinName { get { return (string)Language.listId["id7528"]; } }
	/// <summary>
	/// Ordered list of 101 Language.listId entries, keys id7591 through id7691 in ascending order,
	/// so position n holds the entry for key id(7591 + n). For example, position 0 is id7591,
	/// position 36 is id7627 and position 100 is id7691. Entries are added as the table returns
	/// them, without the string cast the other properties apply.
	/// </summary>
	public SimpleJson.JSONArray Achievements_Name
	{
		get
		{
			// Every read after the first returns the cached array. The same instance goes to every
			// caller, so a caller that adds to or removes from it changes what later callers see.
			if ( _Achievements_Name != null )
				return _Achievements_Name;
			// First read only: the new array is stored in the field before it is filled, and then
			// the entries are appended in key order.
			_Achievements_Name = new SimpleJson.JSONArray();
			// The order of these Add calls is the index order callers see. Inserting, removing or
			// reordering a line shifts every later entry; for example, dropping the id7600 line
			// moves id7601 from position 10 to position 9.
			_Achievements_Name.Add( Language.listId["id7591"] );
			_Achievements_Name.Add( Language.listId["id7592"] );
			_Achievements_Name.Add( Language.listId["id7593"] );
			_Achievements_Name.Add( Language.listId["id7594"] );
			_Achievements_Name.Add( Language.listId["id7595"] );
			_Achievements_Name.Add( Language.listId["id7596"] );
			_Achievements_Name.Add( Language.listId["id7597"] );
			_Achievements_Name.Add( Language.listId["id7598"] );
			_Achievements_Name.Add( Language.listId["id7599"] );
			_Achievements_Name.Add( Language.listId["id7600"] );
			_Achievements_Name.Add( Language.listId["id7601"] );
			_Achievements_Name.Add( Language.listId["id7602"] );
			_Achievements_Name.Add( Language.listId["id7603"] );
			_Achievements_Name.Add( Language.listId["id7604"] );
			_Achievements_Name.Add( Language.listId["id7605"] );
			_Achievements_Name.Add( Language.listId["id7606"] );
			_Achievements_Name.Add( Language.listId["id7607"] );
			_Achievements_Name.Add( Language.listId["id7608"] );
			_Achievements_Name.Add( Language.listId["id7609"] );
			_Achievements_Name.Add( Language.listId["id7610"] );
			_Achievements_Name.Add( Language.listId["id7611"] );
			_Achievements_Name.Add( Language.listId["id7612"] );
			_Achievements_Name.Add( Language.listId["id7613"] );
			_Achievements_Name.Add( Language.listId["id7614"] );
			_Achievements_Name.Add( Language.listId["id7615"] );
			_Achievements_Name.Add( Language.listId["id7616"] );
			_Achievements_Name.Add( Language.listId["id7617"] );
			_Achievements_Name.Add( Language.listId["id7618"] );
			_Achievements_Name.Add( Language.listId["id7619"] );
			_Achievements_Name.Add( Language.listId["id7620"] );
			_Achievements_Name.Add( Language.listId["id7621"] );
			_Achievements_Name.Add( Language.listId["id7622"] );
			_Achievements_Name.Add( Language.listId["id7623"] );
			_Achievements_Name.Add( Language.listId["id7624"] );
			_Achievements_Name.Add( Language.listId["id7625"] );
			_Achievements_Name.Add( Language.listId["id7626"] );
			_Achievements_Name.Add( Language.listId["id7627"] );
			_Achievements_Name.Add( Language.listId["id7628"] );
			_Achievements_Name.Add( Language.listId["id7629"] );
			_Achievements_Name.Add( Language.listId["id7630"] );
			_Achievements_Name.Add( Language.listId["id7631"] );
			_Achievements_Name.Add( Language.listId["id7632"] );
			_Achievements_Name.Add( Language.listId["id7633"] );
			_Achievements_Name.Add( Language.listId["id7634"] );
			_Achievements_Name.Add( Language.listId["id7635"] );
			_Achievements_Name.Add( Language.listId["id7636"] );
			_Achievements_Name.Add( Language.listId["id7637"] );
			_Achievements_Name.Add( Language.listId["id7638"] );
			_Achievements_Name.Add( Language.listId["id7639"] );
			_Achievements_Name.Add( Language.listId["id7640"] );
			_Achievements_Name.Add( Language.listId["id7641"] );
			_Achievements_Name.Add( Language.listId["id7642"] );
			_Achievements_Name.Add( Language.listId["id7643"] );
			_Achievements_Name.Add( Language.listId["id7644"] );
			_Achievements_Name.Add( Language.listId["id7645"] );
			_Achievements_Name.Add( Language.listId["id7646"] );
			_Achievements_Name.Add( Language.listId["id7647"] );
			_Achievements_Name.Add( Language.listId["id7648"] );
			_Achievements_Name.Add( Language.listId["id7649"] );
			_Achievements_Name.Add( Language.listId["id7650"] );
			_Achievements_Name.Add( Language.listId["id7651"] );
			_Achievements_Name.Add( Language.listId["id7652"] );
			_Achievements_Name.Add( Language.listId["id7653"] );
			_Achievements_Name.Add( Language.listId["id7654"] );
			_Achievements_Name.Add( Language.listId["id7655"] );
			_Achievements_Name.Add( Language.listId["id7656"] );
			_Achievements_Name.Add( Language.listId["id7657"] );
			_Achievements_Name.Add( Language.listId["id7658"] );
			_Achievements_Name.Add( Language.listId["id7659"] );
			_Achievements_Name.Add( Language.listId["id7660"] );
			_Achievements_Name.Add( Language.listId["id7661"] );
			_Achievements_Name.Add( Language.listId["id7662"] );
			_Achievements_Name.Add( Language.listId["id7663"] );
			_Achievements_Name.Add( Language.listId["id7664"] );
			_Achievements_Name.Add( Language.listId["id7665"] );
			_Achievements_Name.Add( Language.listId["id7666"] );
			_Achievements_Name.Add( Language.listId["id7667"] );
			_Achievements_Name.Add( Language.listId["id7668"] );
			_Achievements_Name.Add( Language.listId["id7669"] );
			_Achievements_Name.Add( Language.listId["id7670"] );
			_Achievements_Name.Add( Language.listId["id7671"] );
			_Achievements_Name.Add( Language.listId["id7672"] );
			_Achievements_Name.Add( Language.listId["id7673"] );
			_Achievements_Name.Add( Language.listId["id7674"] );
			_Achievements_Name.Add( Language.listId["id7675"] );
			_Achievements_Name.Add( Language.listId["id7676"] );
			_Achievements_Name.Add( Language.listId["id7677"] );
			_Achievements_Name.Add( Language.listId["id7678"] );
			_Achievements_Name.Add( Language.listId["id7679"] );
			_Achievements_Name.Add( Language.listId["id7680"] );
			_Achievements_Name.Add( Language.listId["id7681"] );
			_Achievements_Name.Add( Language.listId["id7682"] );
			_Achievements_Name.Add( Language.listId["id7683"] );
			_Achievements_Name.Add( Language.listId["id7684"] );
			_Achievements_Name.Add( Language.listId["id7685"] );
			_Achievements_Name.Add( Language.listId["id7686"] );
			_Achievements_Name.Add( Language.listId["id7687"] );
			_Achievements_Name.Add( Language.listId["id7688"] );
			_Achievements_Name.Add( Language.listId["id7689"] );
			_Achievements_Name.Add( Language.listId["id7690"] );
			_Achievements_Name.Add( Language.listId["id7691"] );
			// The field is per instance, so a new XGooglePlay_Dialog builds its own array from the
			// table as it stands at that point.
			return _Achievements_Name;
		}
	}
}
