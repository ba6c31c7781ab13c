/*
 * Fifty-eight read-only string properties, each bound to one fixed key in Language.listId. Every
 * read performs the lookup again and casts the entry to string, so the class holds no state and no
 * call order applies. Keys are not in source order, and each property's key is the only link to
 * its entry.
 */
using UnityEngine;


public class XInvadersReport_Dialog
{ 
	public string TimeLimitText { get { return (string)Language.listId["id7884"]; } }
	public string KnowledgeUpgraded { get { return (string)Language.listId["id7906"]; } }
	public string Return_Btn { get { return (string)Language.listId["id7886"]; } }
	public string CannotAttackInvaders { get { return (string)Language.listId["id8044"]; } }
	public string CommonAttack { get { return (string)Language.listId["id7913"]; } }
	public string LeftTime { get { return (string)Language.listId["id7901"]; } }
	public string HeroCannotAttackInvaderInAnotherKingdom { get { return (string)Language.listId["id8045"]; } }
	public string BuyEnergyInStore { get { return (string)Language.listId["id7879"]; } }
	/// <summary>
	/// MaximumEnergyIs reads id12631 and MaxEnergyRestore reads id8222; they are separate entries
	/// despite the similar names.
	/// </summary>
	public string MaximumEnergyIs { get { return (string)Language.listId["id12631"]; } }
	/// <summary>
	/// OnePunch (id7911) and ThreePunch (id7912) sit on consecutive keys, as do CommonAttack
	/// (id7913) and IncreaseAttack (id7914).
	/// </summary>
	public string OnePunch { get { return (string)Language.listId["id7911"]; } }
	public string ForAttackNeedKnowledge { get { return (string)Language.listId["id7909"]; } }
	/// <summary>
	/// NotEnoughEnergy (id7877), NeedMoreEnergyForAttack (id7878) and
	/// YourHerodidntHaveEnoughEnergyToAttackInvader (id8162) each map to their own entry.
	/// </summary>
	public string NotEnoughEnergy { get { return (string)Language.listId["id7877"]; } }
	public string InvadersCaption { get { return (string)Language.listId["id7882"]; } }
	/// <summary>
	/// HeroInMarch (id7902), HeroInTown (id7907) and HeroAttackThisInvaders (id7903) read separate
	/// keys, and picking the wrong property shows another entry without any error.
	/// </summary>
	public string HeroInMarch { get { return (string)Language.listId["id7902"]; } }
	public string UnitNameAndLevel { get { return (string)Language.listId["id7891"]; } }
	public string MarchTime { get { return (string)Language.listId["id7910"]; } }
	public string KnowledgeNotUpgraded { get { return (string)Language.listId["id7908"]; } }
	public string InfoWindowText { get { return (string)Language.listId["id7883"]; } }
	public string Hits { get { return (string)Language.listId["id7921"]; } }
	public string CanGetSpecialMaterial { get { return (string)Language.listId["id7917"]; } }
	public string DropMaterial { get { return (string)Language.listId["id7885"]; } }
	public string HeroAttackThisInvaders { get { return (string)Language.listId["id7903"]; } }
	public string InvadersInfo { get { return (string)Language.listId["id7892"]; } }
	public string LairTextDestroyedInvader { get { return (string)Language.listId["id7888"]; } }
	public string YourHerodidntHaveEnoughEnergyToAttackInvader { get { return (string)Language.listId["id8162"]; } }
	public string RestoreTime { get { return (string)Language.listId["id7898"]; } }
	public string MaterialFromInvaders { get { return (string)Language.listId["id8049"]; } }
	public string MaxEnergyRestore { get { return (string)Language.listId["id8222"]; } }
	public string SpecialMaterials { get { return (string)Language.listId["id7896"]; } }
	/// <summary>
	/// CommonHit (id7872), CriticalHit (id7873), InvadersHit (id7871) and Hits (id7921) are four
	/// distinct keys, so a screen switching between them must read the matching property.
	/// </summary>
	public string CommonHit { get { return (string)Language.listId["id7872"]; } }
	public string AttackConditions { get { return (string)Language.listId["id7904"]; } }
	public string AttackingInvaderPlayerGetSpecialMaterial { get { return (string)Language.listId["id7895"]; } }
	public string NeedMoreEnergyForAttack { get { return (string)Language.listId["id7878"]; } }
	public string InvadersAttackPlayer { get { return (string)Language.listId["id7897"]; } }
	public string IncreaseAttack { get { return (string)Language.listId["id7914"]; } }
	public string Expirience { get { return (string)Language.listId["id7869"]; } }
	public string EnergyRestoreIn { get { return (string)Language.listId["id7880"]; } }
	public string AccessMaterialInLair { get { return (string)Language.listId["id7889"]; } }
	public string HeroFigthWithInvaders { get { return (string)Language.listId["id7979"]; } }
	public string InvaderLair { get { return (string)Language.listId["id7887"]; } }
	public string BonusForNextAttack { get { return (string)Language.listId["id7900"]; } }
	public string InvadersDestroyed { get { return (string)Language.listId["id7874"]; } }
	public string Energy { get { return (string)Language.listId["id7870"]; } }
	public string ThreePunch { get { return (string)Language.listId["id7912"]; } }
	public string InvadersHit { get { return (string)Language.listId["id7871"]; } }
	public string HeroInTown { get { return (string)Language.listId["id7907"]; } }
	/// <summary>
	/// Invader reads id13188, far outside the id7867 to id8222 span that most other properties here
	/// use, so it is easy to miss when scanning the keys.
	/// </summary>
	public string Invader { get { return (string)Language.listId["id13188"]; } }
	public string JarlConsistInClan { get { return (string)Language.listId["id7905"]; } }
	/// <summary>
	/// SerialAttack (id7899), BonusForNextAttack (id7900) and SerialAttackIncreaseStats (id7963)
	/// each read their own key.
	/// </summary>
	public string SerialAttackIncreaseStats { get { return (string)Language.listId["id7963"]; } }
	public string Life { get { return (string)Language.listId["id7868"]; } }
	public string ForAttackInvadersPlayerMustJoinClan { get { return (string)Language.listId["id7916"]; } }
	public string AttackInvadersCanOnlyClans { get { return (string)Language.listId["id7893"]; } }
	public string CriticalHit { get { return (string)Language.listId["id7873"]; } }
	public string SerialAttack { get { return (string)Language.listId["id7899"]; } }
	/// <summary>
	/// PlayerNotInClan (id7915), ForAttackInvadersPlayerMustJoinClan (id7916) and
	/// AttackInvadersCanOnlyClans (id7893) are separate keys.
	/// </summary>
	public string PlayerNotInClan { get { return (string)Language.listId["id7915"]; } }
	public string ClanPunchFinalGetReward { get { return (string)Language.listId["id7894"]; } }
	public string HeroNotEnoughSkillsToHitInvaders { get { return (string)Language.listId["id8080"]; } }
	/// <summary>
	/// Level reads id7867, the lowest key in this class, and UnitNameAndLevel (id7891) is a
	/// separate entry.
	/// </summary>
	public string Level { get { return (string)Language.listId["id7867"]; } }
}
