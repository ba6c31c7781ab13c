/// <summary>
/// Supplies localized text strings, each returned by a read-only getter that indexes the shared
/// Language.listId table with one fixed key. The class keeps no fields, so every read repeats the
/// lookup, reflects the table at that moment, and gives the same result from any instance. The
/// getters neither call one another nor depend on call order. Most keys lie between id11749 and
/// id11967; the rest fall in id12645 to id12651, id12812 to id12822, and id13251.
/// </summary>
public class XSetHero 
{
	public string SaveEquipmentInSetNotFoundInInventory 
	{ 
		get 
		{
		
			return Language.listId["id11780"];  
		
		} 
	}
	
	/// <summary>
	/// EquipmentDifferentFromSaveSetHero_Text uses id11779, the key right after the id11778 of
	/// EquipmentDifferentFromSaveSetHero. OpeningSlotCaption (id11824) and OpeningSlotCaption_Text
	/// (id11825) are paired the same way.
	/// </summary>
	public string EquipmentDifferentFromSaveSetHero_Text 
	{ 
		get 
		{
		
			return Language.listId["id11779"];  
		
		} 
	}
	
	public string PleaseEnterNameOfSetHero 
	{ 
		get 
		{
		
			return Language.listId["id11826"];  
		
		} 
	}
	
	public string LastActionActivatedSlot 
	{ 
		get 
		{
		
			return Language.listId["id11757"];  
		
		} 
	}
	
	public string YouCantAtivateSetUntilHeroOnMarch 
	{ 
		get 
		{
		
			return Language.listId["id11767"];  
		
		} 
	}
	
	/// <summary>
	/// NewSetHeroCaption reads id11772, while its _EnterTitle and _MaxSymbols variants read the two
	/// keys before it, id11770 and id11771.
	/// </summary>
	public string NewSetHeroCaption 
	{ 
		get 
		{
		
			return Language.listId["id11772"];  
		
		} 
	}
	
	public string EnterTheNameOfSets 
	{ 
		get 
		{
		
			return Language.listId["id11913"];  
		
		} 
	}
	
	public string YouNeedOpenPreviousSlot 
	{ 
		get 
		{
		
			return Language.listId["id11918"];  
		
		} 
	}
	
	public string SkillsPointsReceivedAndDistributed 
	{ 
		get 
		{
		
			return Language.listId["id11758"];  
		
		} 
	}
	
	public string YouCanAnewCreateThisEquiepment 
	{ 
		get 
		{
		
			return Language.listId["id11781"];  
		
		} 
	}
	
	public string SaveSetBtn 
	{ 
		get 
		{
		
			return Language.listId["id11762"];  
		
		} 
	}
	
	public string LastChanges 
	{ 
		get 
		{
		
			return Language.listId["id11759"];  
		
		} 
	}
	
	public string AreYouSureWantDeleteSetHero 
	{ 
		get 
		{
		
			return Language.listId["id11773"];  
		
		} 
	}
	
	public string SetStoredThisSlotWillOverwrittenWithCurrentSetHero 
	{ 
		get 
		{
		
			return Language.listId["id11768"];  
		
		} 
	}
	
	public string ChangeNameOfSetCaption 
	{ 
		get 
		{
		
			return Language.listId["id11769"];  
		
		} 
	}
	
	/// <summary>
	/// ActivationOfSetHeroCaption and its two suffixed variants take the consecutive keys id11775,
	/// id11776 and id11777.
	/// </summary>
	public string ActivationOfSetHeroCaption 
	{ 
		get 
		{
		
			return Language.listId["id11775"];  
		
		} 
	}
	
	/// <summary>
	/// ReachedMaximumNumberOfSlotsForSetHero reads id11919 and AchievedMaximumNumberOfSlotSetHero
	/// reads id13251; because the keys differ, the two can return different text.
	/// </summary>
	public string ReachedMaximumNumberOfSlotsForSetHero 
	{ 
		get 
		{
		
			return Language.listId["id11919"];  
		
		} 
	}
	
	public string ResetSkillsCaption 
	{ 
		get 
		{
		
			return Language.listId["id12647"];  
		
		} 
	}
	
	/// <summary>
	/// The CongratulationsEarl properties span id11914 to id11917, except
	/// CongratulationsEarl_SavingPointsNext, which reads id12822.
	/// </summary>
	public string CongratulationsEarl_SlotsSet 
	{ 
		get 
		{
		
			return Language.listId["id11916"];  
		
		} 
	}
	
	public string BonusesSet 
	{ 
		get 
		{
		
			return Language.listId["id11749"];  
		
		} 
	}
	
	public string SavingPoints 
	{ 
		get 
		{
		
			return Language.listId["id12819"];  
		
		} 
	}
	
	public string OpeningSlotCaption 
	{ 
		get 
		{
		
			return Language.listId["id11824"];  
		
		} 
	}
	
	public string LastActionSaveSlot 
	{ 
		get 
		{
		
			return Language.listId["id11756"];  
		
		} 
	}
	
	public string InsufficientMemoryPoints 
	{ 
		get 
		{
		
			return Language.listId["id11764"];  
		
		} 
	}
	
	public string ReplaceProfileCaption 
	{ 
		get 
		{
		
			return Language.listId["id12812"];  
		
		} 
	}
	
	public string CongratulationsEarl_Available 
	{ 
		get 
		{
		
			return Language.listId["id11915"];  
		
		} 
	}
	
	public string Current 
	{ 
		get 
		{
		
			return Language.listId["id11750"];  
		
		} 
	}
	
	public string OpeningSlotCaption_Text 
	{ 
		get 
		{
		
			return Language.listId["id11825"];  
		
		} 
	}
	
	/// <summary>
	/// ResetSkillsBtn, MyLordRedistributeHeroSkillsNeedResetSkills and ResetSkillsCaption read
	/// id12645, id12646 and id12647; UseItemResetAllHerosSkillsDedistributeThem reads id12651.
	/// </summary>
	public string ResetSkillsBtn 
	{ 
		get 
		{
		
			return Language.listId["id12645"];  
		
		} 
	}
	
	public string CongratulationsEarl_SavingPointsNext 
	{ 
		get 
		{
		
			return Language.listId["id12822"];  
		
		} 
	}
	
	public string ActivationOfSetHeroCaption_ActualSetWillBeReplaced 
	{ 
		get 
		{
		
			return Language.listId["id11776"];  
		
		} 
	}
	
	public string NewSetHeroCaption_EnterTitle 
	{ 
		get 
		{
		
			return Language.listId["id11770"];  
		
		} 
	}
	
	public string EquipmentDifferentFromSaveSetHero 
	{ 
		get 
		{
		
			return Language.listId["id11778"];  
		
		} 
	}
	
	public string CongratulationsEarl_Text 
	{ 
		get 
		{
		
			return Language.listId["id11917"];  
		
		} 
	}
	
	public string CurrentSetHero 
	{ 
		get 
		{
		
			return Language.listId["id11754"];  
		
		} 
	}
	
	public string SetHeroSave 
	{ 
		get 
		{
		
			return Language.listId["id11967"];  
		
		} 
	}
	
	public string BasicSkills 
	{ 
		get 
		{
		
			return Language.listId["id11755"];  
		
		} 
	}
	
	public string MyLordRedistributeHeroSkillsNeedResetSkills 
	{ 
		get 
		{
		
			return Language.listId["id12646"];  
		
		} 
	}
	
	public string CongratulationsEarl 
	{ 
		get 
		{
		
			return Language.listId["id11914"];  
		
		} 
	}
	
	public string SetsHero_Tab 
	{ 
		get 
		{
		
			return Language.listId["id11753"];  
		
		} 
	}
	
	public string AvailableSlot 
	{ 
		get 
		{
		
			return Language.listId["id11760"];  
		
		} 
	}
	
	public string ProfileDeletingCaption 
	{ 
		get 
		{
		
			return Language.listId["id12813"];  
		
		} 
	}
	
	public string NewSetHeroCaption_MaxSymbols 
	{ 
		get 
		{
		
			return Language.listId["id11771"];  
		
		} 
	}
	
	public string ActivationOfSetHeroCaption_IfYouHaveItemCanAlwaysActivateSet 
	{ 
		get 
		{
		
			return Language.listId["id11777"];  
		
		} 
	}
	
	public string ToSaveCurrentSetHeroSlotPress 
	{ 
		get 
		{
		
			return Language.listId["id11761"];  
		
		} 
	}
	
	public string UseItemResetAllHerosSkillsDedistributeThem 
	{ 
		get 
		{
		
			return Language.listId["id12651"];  
		
		} 
	}
	
	public string SetHeroCaption 
	{ 
		get 
		{
		
			return Language.listId["id11774"];  
		
		} 
	}
	
	public string CurrentSlot 
	{ 
		get 
		{
		
			return Language.listId["id12817"];  
		
		} 
	}
	
	public string InaccessibleSlot 
	{ 
		get 
		{
		
			return Language.listId["id11763"];  
		
		} 
	}
	
	/// <summary>
	/// A key absent from Language.listId surfaces only when its own getter runs, since nothing in
	/// this class touches the table ahead of a read.
	/// </summary>
	public string AchievedMaximumNumberOfSlotSetHero 
	{ 
		get 
		{
		
			return Language.listId["id13251"];  
		
		} 
	}
}
