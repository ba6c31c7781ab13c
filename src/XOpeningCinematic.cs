/*
 * Eight string properties, each casting the Language.listId entry for one fixed key to string on
 * every read.
 */
using UnityEngine;


public class XOpeningCinematic
{ 
	public string N2_ThankGodsYouHaveGivenUsSalvation { get { return (string)Language.listId["id6388"]; } }
	public string N0_Scene { get { return (string)Language.listId["id7561"]; } }
	public string N3_SomeTimeLater { get { return (string)Language.listId["id6389"]; } }
	public string N1_AboutAStrangerISpeakToYouNotAsAConquerorButAsASavior { get { return (string)Language.listId["id6387"]; } }
	public string Victory { get { return (string)Language.listId["id7721"]; } }
	public string N0_Scene_Part3 { get { return (string)Language.listId["id7701"]; } }
	/// <summary>
	/// Part1, Part2 and Part3 read the consecutive keys id7699 to id7701, while N0_Scene itself
	/// reads id7561.
	/// </summary>
	public string N0_Scene_Part1 { get { return (string)Language.listId["id7699"]; } }
	public string N0_Scene_Part2 { get { return (string)Language.listId["id7700"]; } }
}
