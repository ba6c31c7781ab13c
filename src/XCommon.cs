/*
 * Returns display text for a fixed set of named entries, one read-only string property per entry,
 * each taken from the shared Language.listId table under its own hard-coded key string. The class
 * has no fields and an empty constructor, so every getter reads straight from that static table.
 * Nothing is cached: each read does a fresh lookup and casts the result to string. Whatever the
 * table holds under a key at the moment of the read is what the caller gets. No getter fills,
 * checks or changes the table.
 */
using System;

/// <summary>
/// Instances carry no state of their own. Two XCommon objects therefore return identical text at
/// the same moment, and a caller can create one wherever it is needed without sharing it.
/// </summary>
public class XCommon
{
	/// <summary>
	/// Does no setup. The getters neither load nor check Language.listId, so the table must already
	/// hold the keys before any property is read.
	/// </summary>
	public XCommon()
	{
	}

	public string Restore
	{
		// Each read evaluates Language.listId["id504"] and then casts it. A null stored value
		// comes back as null, and a stored non-string object makes the cast throw
		// InvalidCastException. A key that is absent is handled by whatever collection type listId
		// is, since this class neither checks nor catches anything.
		get { return (string)Language.listId["id504"]; }
	}

	public string Select
	{
		// Keys are plain string literals, so a mistyped key still compiles and only shows up when
		// the lookup runs. Copy each key exactly as it appears in the table.
		get { return (string)Language.listId["id6254"]; }
	}

	public string ExploreNow
	{
		get { return (string)Language.listId["id510"]; }
	}

	public string TermsOfUse
	{
		get { return (string)Language.listId["id2411"]; }
	}

	public string Join
	{
		get { return (string)Language.listId["id2040"]; }
	}

	public string Timer_Second
	{
		// Timer_Second, Timer_Minute, Timer_Hour, Timer_Day and Timer_Week are five separate
		// lookups. Nothing in this class joins them or puts numbers into them, so the caller
		// builds any time string.
		get { return (string)Language.listId["id2406"]; }
	}

	public string Improve
	{
		get { return (string)Language.listId["id537"]; }
	}

	public string Alliance
	{
		get { return (string)Language.listId["id5886"]; }
	}

	public string Attach
	{
		get { return (string)Language.listId["id1086"]; }
	}

	public string SpeedUp
	{
		get { return (string)Language.listId["id539"]; }
	}

	public string JoinClan
	{
		get { return (string)Language.listId["id1160"]; }
	}

	public string Train
	{
		get { return (string)Language.listId["id534"]; }
	}

	/// <summary>
	/// Delete, DeleteLetter, DeleteReport, DeleteChosen, DeleteContact and DeleteProfile each read
	/// a different key, so their texts can differ. Choose the property by the key a screen needs,
	/// not by how alike the names look.
	/// </summary>
	public string DeleteLetter
	{
		get { return (string)Language.listId["id2280"]; }
	}

	public string Destroy
	{
		get { return (string)Language.listId["id1993"]; }
	}

	public string Loading
	{
		// The lookup runs again on every read. A caller that stores the returned string keeps the
		// old text if the table entry is replaced later, while a caller that reads the property
		// each time sees the new entry.
		get { return (string)Language.listId["id8101"]; }
	}

	public string Close
	{
		get { return (string)Language.listId["id1995"]; }
	}

	public string StartGame
	{
		get { return (string)Language.listId["id4991"]; }
	}

	public string InformationAboutClan
	{
		get { return (string)Language.listId["id12540"]; }
	}

	public string HowGetStoneBtn
	{
		get { return (string)Language.listId["id8178"]; }
	}

	public string BuyVIP
	{
		get { return (string)Language.listId["id512"]; }
	}

	public string Rate
	{
		get { return (string)Language.listId["id6338"]; }
	}

	public string Review
	{
		get { return (string)Language.listId["id2784"]; }
	}

	/// <summary>
	/// The member name is kept exactly as spelled. Renaming a property breaks every caller that
	/// refers to it by name, while changing only the key string changes the returned text and
	/// leaves callers untouched.
	/// </summary>
	public string ApplyingThisTtemWillGiveYouFollowingBonuses
	{
		get { return (string)Language.listId["id11391"]; }
	}

	public string Gold
	{
		// Strings are immutable, so a caller holding the returned value cannot alter the table
		// entry through it. Only code that writes Language.listId can change what this property
		// returns.
		get { return (string)Language.listId["id1711"]; }
	}

	public string Claim
	{
		get { return (string)Language.listId["id12527"]; }
	}

	public string Random
	{
		get { return (string)Language.listId["id2034"]; }
	}

	public string HidePanel
	{
		get { return (string)Language.listId["id12541"]; }
	}

	public string ToSearch
	{
		get { return (string)Language.listId["id2846"]; }
	}

	public string Action
	{
		get { return (string)Language.listId["id6021"]; }
	}

	public string GameCenterBtn
	{
		get { return (string)Language.listId["id11395"]; }
	}

	public string SendMessage
	{
		get { return (string)Language.listId["id2254"]; }
	}

	public string ImproveNowResearches
	{
		get { return (string)Language.listId["id1031"]; }
	}

	public string Remove
	{
		get { return (string)Language.listId["id6236"]; }
	}

	public string SendBack
	{
		get { return (string)Language.listId["id2393"]; }
	}

	public string GoToKingdomBtn
	{
		get { return (string)Language.listId["id13373"]; }
	}

	public string Stone
	{
		get { return (string)Language.listId["id1143"]; }
	}

	public string Start
	{
		get { return (string)Language.listId["id532"]; }
	}

	public string ImproveNow
	{
		get { return (string)Language.listId["id538"]; }
	}

	public string Enter
	{
		get { return (string)Language.listId["id3464"]; }
	}

	public string Information
	{
		get { return (string)Language.listId["id2049"]; }
	}

	public string Combine
	{
		get { return (string)Language.listId["id1968"]; }
	}

	public string GoOn
	{
		get { return (string)Language.listId["id1812"]; }
	}

	public string Restart
	{
		get { return (string)Language.listId["id519"]; }
	}

	public string Store
	{
		get { return (string)Language.listId["id1701"]; }
	}

	public string WriteToLeader
	{
		get { return (string)Language.listId["id2215"]; }
	}

	public string Boosts
	{
		get { return (string)Language.listId["id977"]; }
	}

	public string DeblockChosen
	{
		get { return (string)Language.listId["id2415"]; }
	}

	public string Management
	{
		get { return (string)Language.listId["id2116"]; }
	}

	public string Deblock
	{
		get { return (string)Language.listId["id543"]; }
	}

	public string PrivacyPolicy
	{
		get { return (string)Language.listId["id2412"]; }
	}

	public string FullListNItems
	{
		get { return (string)Language.listId["id3454"]; }
	}

	public string btnAccount
	{
		get { return (string)Language.listId["id13217"]; }
	}

	public string Create
	{
		get { return (string)Language.listId["id1989"]; }
	}

	public string Mix
	{
		get { return (string)Language.listId["id522"]; }
	}

	public string DeleteChosen
	{
		get { return (string)Language.listId["id2082"]; }
	}

	public string Food
	{
		get { return (string)Language.listId["id1145"]; }
	}

	public string ReplaceBtn
	{
		get { return (string)Language.listId["id11398"]; }
	}

	public string Continue
	{
		get { return (string)Language.listId["id4992"]; }
	}

	public string Take
	{
		get { return (string)Language.listId["id507"]; }
	}

	public string SpeedUpOn
	{
		get { return (string)Language.listId["id7927"]; }
	}

	public string Save
	{
		get { return (string)Language.listId["id531"]; }
	}

	public string KnowledgeBtn
	{
		get { return (string)Language.listId["id8083"]; }
	}

	public string Reinforcement
	{
		get { return (string)Language.listId["id523"]; }
	}

	public string ToAttack
	{
		get { return (string)Language.listId["id502"]; }
	}

	public string AreYouSure
	{
		get { return (string)Language.listId["id13039"]; }
	}

	public string Done
	{
		get { return (string)Language.listId["id11393"]; }
	}

	public string Delete
	{
		get { return (string)Language.listId["id536"]; }
	}

	public string Withdraw
	{
		get { return (string)Language.listId["id516"]; }
	}

	public string Hide
	{
		get { return (string)Language.listId["id2017"]; }
	}

	public string DeleteProfile
	{
		get { return (string)Language.listId["id2428"]; }
	}

	public string Disassemble
	{
		get { return (string)Language.listId["id1200"]; }
	}

	public string Units_Duplicate
	{
		get { return (string)Language.listId["id11400"]; }
	}

	public string ChangeIcon
	{
		get { return (string)Language.listId["id2427"]; }
	}

	public string Use
	{
		get { return (string)Language.listId["id963"]; }
	}

	public string RemoveBuilding
	{
		get { return (string)Language.listId["id529"]; }
	}

	public string MoreInfo
	{
		get { return (string)Language.listId["id7890"]; }
	}

	public string SetUp
	{
		get { return (string)Language.listId["id7508"]; }
	}

	public string ClearBtn
	{
		get { return (string)Language.listId["id13205"]; }
	}

	public string PointsOfValour
	{
		get { return (string)Language.listId["id5833"]; }
	}

	public string ChangeSkin
	{
		get { return (string)Language.listId["id12640"]; }
	}

	public string ItemInfo
	{
		get { return (string)Language.listId["id11397"]; }
	}

	public string Heal
	{
		get { return (string)Language.listId["id2263"]; }
	}

	public string AddAll
	{
		get { return (string)Language.listId["id2264"]; }
	}

	public string Money
	{
		get { return (string)Language.listId["id1141"]; }
	}

	public string Timer_Hour
	{
		get { return (string)Language.listId["id2404"]; }
	}

	public string Craft
	{
		get { return (string)Language.listId["id2216"]; }
	}

	public string Noo
	{
		// Yes and Noo read unrelated keys. Nothing here pairs them or checks that both exist, so a
		// dialog that shows both depends on both entries being present.
		get { return (string)Language.listId["id514"]; }
	}

	public string ChangeLanguage
	{
		get { return (string)Language.listId["id528"]; }
	}

	public string Leagues
	{
		get { return (string)Language.listId["id6264"]; }
	}

	public string ToBankBtn
	{
		get { return (string)Language.listId["id8170"]; }
	}

	public string Yes
	{
		// With a table holding the string "ok" under "id506", this getter returns "ok". If that
		// entry held a boxed number instead, the same read would throw at the cast rather than
		// convert it.
		get { return (string)Language.listId["id506"]; }
	}

	public string Max
	{
		get { return (string)Language.listId["id1187"]; }
	}

	public string Edit
	{
		get { return (string)Language.listId["id527"]; }
	}

	public string Deselect
	{
		get { return (string)Language.listId["id2083"]; }
	}

	public string Reload
	{
		get { return (string)Language.listId["id8051"]; }
	}

	public string DeleteReport
	{
		get { return (string)Language.listId["id2330"]; }
	}

	public string AskQuestion
	{
		get { return (string)Language.listId["id2408"]; }
	}

	public string Complete
	{
		get { return (string)Language.listId["id1811"]; }
	}

	public string Metal
	{
		get { return (string)Language.listId["id1144"]; }
	}

	public string ChangeName
	{
		get { return (string)Language.listId["id2426"]; }
	}

	public string Dismiss
	{
		get { return (string)Language.listId["id1821"]; }
	}

	public string Block
	{
		get { return (string)Language.listId["id503"]; }
	}

	public string ResurrectionBtn
	{
		get { return (string)Language.listId["id8089"]; }
	}

	public string Spy
	{
		get { return (string)Language.listId["id540"]; }
	}

	public string SelectAll
	{
		get { return (string)Language.listId["id505"]; }
	}

	public string DialogNotEnoughStoneCaption
	{
		get { return (string)Language.listId["id8179"]; }
	}

	public string InviteToClan
	{
		get { return (string)Language.listId["id2790"]; }
	}

	public string Purchase
	{
		get { return (string)Language.listId["id5863"]; }
	}

	public string RejectApplication
	{
		get { return (string)Language.listId["id2144"]; }
	}

	public string Wood
	{
		get { return (string)Language.listId["id1142"]; }
	}

	public string RejectInvitation
	{
		get { return (string)Language.listId["id2284"]; }
	}

	public string GetMaterial
	{
		get { return (string)Language.listId["id1969"]; }
	}

	public string Silver
	{
		get { return (string)Language.listId["id1146"]; }
	}

	public string Unlink
	{
		get { return (string)Language.listId["id1720"]; }
	}

	public string ReturnTo
	{
		get { return (string)Language.listId["id13179"]; }
	}

	public string GroupOnFacebook
	{
		get { return (string)Language.listId["id2409"]; }
	}

	/// <summary>
	/// Cancel, CancelRequest and CancelInvitation are independent lookups on different keys.
	/// Changing one key leaves the others unaffected.
	/// </summary>
	public string Cancel
	{
		get { return (string)Language.listId["id515"]; }
	}

	public string ContactSupportCaption
	{
		get { return (string)Language.listId["id11983"]; }
	}

	public string Support
	{
		get { return (string)Language.listId["id3303"]; }
	}

	public string HelpAll
	{
		get { return (string)Language.listId["id2104"]; }
	}

	public string RemoveSelected
	{
		get { return (string)Language.listId["id3463"]; }
	}

	public string Participate
	{
		get { return (string)Language.listId["id6238"]; }
	}

	public string BuyAndGift
	{
		get { return (string)Language.listId["id219"]; }
	}

	public string Help
	{
		get { return (string)Language.listId["id1186"]; }
	}

	public string Invate
	{
		get { return (string)Language.listId["id12006"]; }
	}

	public string ImproveStorage
	{
		get { return (string)Language.listId["id1179"]; }
	}

	public string WriteMessage
	{
		get { return (string)Language.listId["id2080"]; }
	}

	public string Copy
	{
		get { return (string)Language.listId["id2381"]; }
	}

	public string LoadSet
	{
		get { return (string)Language.listId["id12759"]; }
	}

	public string miles
	{
		get { return (string)Language.listId["id11511"]; }
	}

	public string Mark
	{
		get { return (string)Language.listId["id3409"]; }
	}

	public string VipStatuses
	{
		get { return (string)Language.listId["id2582"]; }
	}

	public string Title
	{
		get { return (string)Language.listId["id6327"]; }
	}

	public string Hero
	{
		get { return (string)Language.listId["id5885"]; }
	}

	public string Assault
	{
		get { return (string)Language.listId["id544"]; }
	}

	public string PointsOfLoyalty
	{
		get { return (string)Language.listId["id5834"]; }
	}

	public string Update
	{
		get { return (string)Language.listId["id4975"]; }
	}

	public string Move
	{
		get { return (string)Language.listId["id521"]; }
	}

	public string Maximum
	{
		// Max and Maximum read different keys ("id1187" and "id7933"), so they can return
		// different text even though their names overlap.
		get { return (string)Language.listId["id7933"]; }
	}

	public string Hire
	{
		get { return (string)Language.listId["id1825"]; }
	}

	public string ReferenceData
	{
		get { return (string)Language.listId["id2410"]; }
	}

	public string BuildNow
	{
		get { return (string)Language.listId["id525"]; }
	}

	public string Alliances
	{
		get { return (string)Language.listId["id500"]; }
	}

	public string Unlock
	{
		get { return (string)Language.listId["id6299"]; }
	}

	public string Attack
	{
		get { return (string)Language.listId["id501"]; }
	}

	public string Explore
	{
		get { return (string)Language.listId["id509"]; }
	}

	public string Bonuses
	{
		get { return (string)Language.listId["id2597"]; }
	}

	public string SendRequest
	{
		get { return (string)Language.listId["id2050"]; }
	}

	public string Timer_Minute
	{
		get { return (string)Language.listId["id2405"]; }
	}

	public string Return
	{
		get { return (string)Language.listId["id641"]; }
	}

	public string Previous
	{
		get { return (string)Language.listId["id2332"]; }
	}

	public string BuyAndApply
	{
		get { return (string)Language.listId["id513"]; }
	}

	public string NoRunningProcesses
	{
		get { return (string)Language.listId["id13204"]; }
	}

	public string DeleteContact
	{
		get { return (string)Language.listId["id2169"]; }
	}

	public string ChangeTitle
	{
		get { return (string)Language.listId["id2429"]; }
	}

	public string AcceptToClan
	{
		get { return (string)Language.listId["id2143"]; }
	}

	public string Skills
	{
		get { return (string)Language.listId["id2598"]; }
	}

	public string MarkAsRead
	{
		get { return (string)Language.listId["id2230"]; }
	}

	public string ChangePosition
	{
		get { return (string)Language.listId["id2118"]; }
	}

	public string Capture
	{
		get { return (string)Language.listId["id508"]; }
	}

	public string Buy
	{
		// Buy, BuyVIP, BuyAndApply, BuyAndGift, Purchase and Procure are all separate entries with
		// their own keys. No property falls back to another when its key yields nothing.
		get { return (string)Language.listId["id511"]; }
	}

	public string GooglePlayBtn
	{
		get { return (string)Language.listId["id11396"]; }
	}

	public string Search
	{
		get { return (string)Language.listId["id1185"]; }
	}

	public string Experience
	{
		get { return (string)Language.listId["id1140"]; }
	}

	public string Achievements
	{
		get { return (string)Language.listId["id7703"]; }
	}

	public string ChangeNameOfCity
	{
		get { return (string)Language.listId["id3151"]; }
	}

	public string btnBankRefresh
	{
		get { return (string)Language.listId["id12536"]; }
	}

	public string CancelRequest
	{
		get { return (string)Language.listId["id2060"]; }
	}

	public string Discuss
	{
		get { return (string)Language.listId["id3417"]; }
	}

	public string Level
	{
		get { return (string)Language.listId["id12824"]; }
	}

	public string FreeOfCharge
	{
		get { return (string)Language.listId["id2817"]; }
	}

	public string FacebookBtn
	{
		get { return (string)Language.listId["id11394"]; }
	}

	public string CancelInvitation
	{
		get { return (string)Language.listId["id2059"]; }
	}

	public string GetPoints
	{
		get { return (string)Language.listId["id1794"]; }
	}

	public string Contains
	{
		get { return (string)Language.listId["id13218"]; }
	}

	public string DisconnectFromFacebook
	{
		get { return (string)Language.listId["id2876"]; }
	}

	public string MomentBtn
	{
		get { return (string)Language.listId["id8181"]; }
	}

	public string Reconnaissance
	{
		get { return (string)Language.listId["id542"]; }
	}

	public string ViewAllItems
	{
		get { return (string)Language.listId["id3453"]; }
	}

	public string Form
	{
		get { return (string)Language.listId["id6298"]; }
	}

	public string Collect
	{
		get { return (string)Language.listId["id530"]; }
	}

	public string Link
	{
		get { return (string)Language.listId["id1717"]; }
	}

	public string SendMarch
	{
		get { return (string)Language.listId["id518"]; }
	}

	public string TimeDicreasedOn
	{
		get { return (string)Language.listId["id7928"]; }
	}

	public string CreateClan
	{
		get { return (string)Language.listId["id2037"]; }
	}

	public string Build
	{
		get { return (string)Language.listId["id524"]; }
	}

	public string Enter2
	{
		// Enter and Enter2 are distinct properties on distinct keys. The suffix only keeps the
		// member names apart.
		get { return (string)Language.listId["id6399"]; }
	}

	public string KingdomsMapBtn
	{
		get { return (string)Language.listId["id11542"]; }
	}

	public string ExpelFromClan
	{
		get { return (string)Language.listId["id2855"]; }
	}

	public string Open
	{
		get { return (string)Language.listId["id2005"]; }
	}

	public string Units
	{
		get { return (string)Language.listId["id8114"]; }
	}

	public string RestoreSavedAccountBtn
	{
		get { return (string)Language.listId["id11399"]; }
	}

	public string Begin
	{
		get { return (string)Language.listId["id2578"]; }
	}

	public string GoTo
	{
		get { return (string)Language.listId["id520"]; }
	}

	public string Info
	{
		get { return (string)Language.listId["id6293"]; }
	}

	public string Agree
	{
		get { return (string)Language.listId["id7560"]; }
	}

	public string ImproveResearches
	{
		get { return (string)Language.listId["id1030"]; }
	}

	public string btnCrush
	{
		get { return (string)Language.listId["id8291"]; }
	}

	public string Onslaught
	{
		get { return (string)Language.listId["id6217"]; }
	}

	public string btnFuse
	{
		get { return (string)Language.listId["id8255"]; }
	}

	public string Apply
	{
		get { return (string)Language.listId["id526"]; }
	}

	public string Teleport
	{
		get { return (string)Language.listId["id533"]; }
	}

	public string Add
	{
		// Add and AddAll read different keys. Nothing derives one text from the other.
		get { return (string)Language.listId["id2231"]; }
	}

	public string CitySkinCaption
	{
		get { return (string)Language.listId["id11392"]; }
	}

	public string Timer_Day
	{
		get { return (string)Language.listId["id2403"]; }
	}

	public string TakeOffFromHero
	{
		get { return (string)Language.listId["id227"]; }
	}

	public string AppointLeader
	{
		get { return (string)Language.listId["id2161"]; }
	}

	public string Expand
	{
		get { return (string)Language.listId["id2016"]; }
	}

	public string Next
	{
		get { return (string)Language.listId["id2331"]; }
	}

	public string Timer_Week
	{
		get { return (string)Language.listId["id2407"]; }
	}

	public string Message
	{
		get { return (string)Language.listId["id2916"]; }
	}

	public string ReadMessage
	{
		get { return (string)Language.listId["id2302"]; }
	}

	public string AcceptInvitation
	{
		get { return (string)Language.listId["id2058"]; }
	}

	public string Fulfil
	{
		get { return (string)Language.listId["id1201"]; }
	}

	public string ChangeLook
	{
		get { return (string)Language.listId["id2853"]; }
	}

	public string ClanUstav
	{
		get { return (string)Language.listId["id12542"]; }
	}

	public string TrainNow
	{
		get { return (string)Language.listId["id535"]; }
	}

	public string GetVipPoints
	{
		get { return (string)Language.listId["id2927"]; }
	}

	public string Power
	{
		get { return (string)Language.listId["id5516"]; }
	}

	public string EquipHero
	{
		get { return (string)Language.listId["id226"]; }
	}

	public string Activate
	{
		get { return (string)Language.listId["id2929"]; }
	}

	public string Processes
	{
		get { return (string)Language.listId["id13203"]; }
	}

	public string Kingdom
	{
		get { return (string)Language.listId["id6454"]; }
	}

	public string Bank
	{
		get { return (string)Language.listId["id1080"]; }
	}

	public string Back
	{
		get { return (string)Language.listId["id541"]; }
	}

	public string Miles
	{
		// Miles and miles differ only in letter case. C# treats them as two members, one reading
		// "id13253" and the other "id11511", so a reference with the wrong case compiles against
		// the other member and quietly returns the other text.
		get { return (string)Language.listId["id13253"]; }
	}

	public string SkillBtn
	{
		get { return (string)Language.listId["id8082"]; }
	}

	public string Procure
	{
		get { return (string)Language.listId["id5862"]; }
	}

	public string Send
	{
		// Properties are independent and their order in the class has no effect on lookups. A new
		// entry needs only a new getter with its key, placed anywhere in the class.
		get { return (string)Language.listId["id517"]; }
	}
}
