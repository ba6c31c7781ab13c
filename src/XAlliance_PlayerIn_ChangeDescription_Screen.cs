/*
 * Looks up two fixed keys in Language.listId and returns them as strings, repeating the lookup on
 * every access.
 */
using UnityEngine;

public class XAlliance_PlayerIn_ChangeDescription_Screen
{
	
	public string DescriptionOfClanUpTo50Symbols
	{
		get
		{
			return (string)Language.listId["id2156"];
		}
	}
	
	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2155"];
		}
	}
}
