using SimpleJson;

/// <summary>
/// Описывает свойства строковых констант используемых в XAttack_Dialog.
/// </summary>
public class XAttack_Dialog
{
    /// <summary>
    /// Возвращает строку «Number»
    /// </summary>
    public string Number { get { return (string)Language.listId["id2744"]; } }   //Номер
	/// <summary>
    /// Возвращает строку «Your hero is on march and can't lead this troop»
    /// </summary>
    public string YourHeroIsOnMarchAndCantLeadThisTroop { get { return (string)Language.listId["id2745"]; } }   //Ваш герой находится в походе и не может командовать этим войском.
	/// <summary>
    /// Возвращает строку «Shadow of Evil has been activated for 60 minutes»
    /// </summary>
    public string FantomItemActivated { get { return (string)Language.listId["id8092"]; } }   //Проклятие Зла активировано на 60 минут
	/// <summary>
    /// Возвращает строку «Espionage»
    /// </summary>
    public string Win_Name_Espionage { get { return (string)Language.listId["id7538"]; } }   //Разведка
	/// <summary>
    /// Возвращает строку «"Level:"»
    /// </summary>
    public string Level { get { return (string)Language.listId["id1302"]; } }   //Уровень:
	/// <summary>
    /// Возвращает строку «With your hero in the City, the storm is weaker.»
    /// </summary>
    public string YourHeroIsOnTheMarch { get { return (string)Language.listId["id1306"]; } }   //Пока ваш герой в городе, шторм будет менее сильным.
	/// <summary>
    /// Возвращает строку «"Amount:"»
    /// </summary>
    public string Amount { get { return (string)Language.listId["id1304"]; } }   //Количество:
	/// <summary>
    /// Возвращает строку «Gold Capacity»
    /// </summary>
    public string GoldCapacity { get { return (string)Language.listId["id7541"]; } }   //Грузоподъемность для золота
	/// <summary>
    /// Возвращает строку «Hero / Valkyrja is not in the City. Proceed to render data?»
    /// </summary>
    public string HeroOrFantomNotInTown { get { return (string)Language.listId["id8091"]; } }   //Вашего героя/Валькирии нет в городе. Все равно проверить эффект?
	/// <summary>
    /// Возвращает строку «Army led by Ye will also receive bonuses related to Hero's combat characteristics»
    /// </summary>
    public string TroopLedByHeroGetsAdditionalBonusesToCharacteristics { get { return (string)Language.listId["id2742"]; } }   //Войска под предводительством героя также получают бонусы, относящиеся к боевым характеристикам героя.
	/// <summary>
    /// Возвращает строку «"Capacity:"»
    /// </summary>
    public string Capacity { get { return (string)Language.listId["id1305"]; } }   //Грузоподъемность:
	/// <summary>
    /// Возвращает строку «"Level:"»
    /// </summary>
    public string LevelOfHero { get { return (string)Language.listId["id2741"]; } }   //Уровень:
	/// <summary>
    /// Возвращает строку «"Formation of troop:"»
    /// </summary>
    public string FormationOfTroop { get { return (string)Language.listId["id2317"]; } }   //Состав войска
	/// <summary>
    /// Возвращает строку «Forces commanded by the Hero receive additional bonuses»
    /// </summary>
    public string ArmyLedByHeroReceivesAdditionalBonuses { get { return (string)Language.listId["id1303"]; } }   //Войска под предводительством героя также получают дополнительные бонусы!
	/// <summary>
    /// Возвращает строку «Forces»
    /// </summary>
    public string Troop { get { return (string)Language.listId["id2743"]; } }   //Войска
	/// <summary>
    /// Возвращает строку «Troop formation»
    /// </summary>
    public string Win_Name { get { return (string)Language.listId["id1301"]; } }   //Формирование войска
}
