/*
 * Supplies the text for the transfer-power screen. Every getter reads Language.listId on each
 * access, so it returns the table's current contents rather than a cached copy.
 */
using UnityEngine;

public class XAlliance_PlayerIn_TransferPower_Screen
{
	public XAlliance_PlayerIn_TransferPower_Screen()
	{
	}

	public string NoMembersInClan 
	{
		get
		{
			return (string)Language.listId["id7745"];
		}
	}

	public string NoPlayerInClan 
	{
		get
		{
			return (string)Language.listId["id7747"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2159"];
		}
	}

	public string Position
	{
		get
		{
			return (string)Language.listId["id2160"];
		}
	}
}
