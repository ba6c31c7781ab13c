/*
 * Returns five fixed texts from Language.listId, a window title and four enlistment prompts and
 * labels, looking each one up and casting it to string on every read rather than storing it.
 */
using UnityEngine;

public class XAlliance_PlayerIn_EnlistmentToClan_Screen
{
	
	public string DoYouWantToChangeEnlistmentRules
	{
		get
		{
			return (string)Language.listId["id2138"];
		}
	}
	
	public string WithOpenEnlistmentPlayersWhoAppliedToJoinClanWillBeAcceptedAutomatically
	{
		get
		{
			return (string)Language.listId["id2139"];
		}
	}
	
	public string ClosedEnlistment
	{
		get
		{
			return (string)Language.listId["id2140"];
		}
	}
	
	public string OpenedEnlistment
	{
		get
		{
			return (string)Language.listId["id2141"];
		}
	}
	
	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2137"];
		}
	}
}
