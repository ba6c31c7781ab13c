/*
 * Eight string properties, each looked up afresh from Language.listId by a fixed key and cast to
 * string.
 */
using UnityEngine;


public class XWarBloc_Dialog
{ 
	public string TimeUntilBeginningOfOnslaught { get { return (string)Language.listId["id6228"]; } }
	public string Forces { get { return (string)Language.listId["id6227"]; } }
	/// <summary>
	/// Tab_Info reads id6224 here, not the id2384 key behind XEmbassy_Dialog.Tab_Info.
	/// </summary>
	public string Tab_Info { get { return (string)Language.listId["id6224"]; } }
	public string ParticipantsOfOnslaught { get { return (string)Language.listId["id6226"]; } }
	public string OnlyClanMembersCanFormOnslaughtsOrParticipateInThem { get { return (string)Language.listId["id7499"]; } }
	public string TimeBeforeArrivalToTarget { get { return (string)Language.listId["id6250"]; } }
	public string AvailableOnslaughtsIsMissing { get { return (string)Language.listId["id6301"]; } }
	public string Tab_Onslaughts { get { return (string)Language.listId["id6225"]; } }
}
