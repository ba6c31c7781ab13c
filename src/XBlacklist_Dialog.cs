/*
 * Returns five fixed texts from Language.listId for the blacklist dialog, repeating the lookup and
 * string cast on each read, so each result follows whatever the table holds at that moment.
 */
using UnityEngine;

public class XBlacklist_Dialog
{
	
	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1925"];
		}
	}
	
	public string CommentToContact
	{
		get
		{
			return (string)Language.listId["id2418"];
		}
	}
	
	public string BlockedUserWontSendYouLettersAndYouWontSeeHisChatMessages
	{
		get
		{
			return (string)Language.listId["id2417"];
		}
	}
	
	public string PlayerIsBlocked
	{
		get
		{
			return (string)Language.listId["id2416"];
		}
	}
	
	public string ContactsNotFound
	{
		get
		{
			return (string)Language.listId["id2493"];
		}
	}
}
