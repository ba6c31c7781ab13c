using SimpleJson;

/// <summary>
/// Набор строковых констант для окна Жемчуга
/// </summary>
public class XJewellery_Dialog
{	
    /// <summary>
    /// Single strings are not cached. Each read looks the key up again in the currently loaded
    /// table.
    /// </summary>
    public string BtnRemove { get { return (string)Language.listId["id8199"]; } }   //Извлечь
    public string AttackInvadersOnWorldMap { get { return (string)Language.listId["id8301"]; } }   //Нападение захватчиков на глобальную карту
    public string BtnInsert { get { return (string)Language.listId["id8198"]; } }   //Вставить
    public string NotEnoughStoneForUpgrade { get { return (string)Language.listId["id8177"]; } }   //Недостаточно камней выбранного класса для улучшения до желаемого класса.
    public string NotAvailable { get { return (string)Language.listId["id8197"]; } }   //Не доступен
    public string YouDontHaveAnyGems { get { return (string)Language.listId["id8260"]; } }   //В Зале Жемчуга пусто! Камней в сокровищнице нет.
    public string TabName_Cache { get { return (string)Language.listId["id8259"]; } }   //Сокровищница
    public string CrushGem { get { return (string)Language.listId["id8289"]; } }   //Дробление камня
    public string StoneInfoBonusStone { get { return (string)Language.listId["id8186"]; } }   //Голубой, зеленый и золотой камни дают различные улучшения для экипировки.
    public string Class { get { return (string)Language.listId["id11991"]; } }   //Класс
    public string PlayerHas { get { return (string)Language.listId["id8192"]; } }   //У игрока ест
    public string EquipmentBonus { get { return (string)Language.listId["id8200"]; } }   //Бонусы от снаряжения
    public string StoneForUpgrade { get { return (string)Language.listId["id8174"]; } }   //Найдите камни, которые должны иметь один или выше класса камня, чтобы объединить их
    public string ForGetStoneYouMustHaveLevelBuilding { get { return (string)Language.listId["id8180"]; } }   //Чтобы получить камни необходимо иметь уровень здания не ниже 5.
    /// <summary>
    /// This key and the one for the question text below are separate entries. A dialog that shows
    /// both needs both keys in the table.
    /// </summary>
    public string IfYouInterruptProcessFusingGemsRunesYouLostSilver { get { return (string)Language.listId["id11988"]; } }   //При прерывании процесса слияния камней с помощью кнопки "Остановить" вы будете тратить серебро, но без результата.
    public string RuneInlay { get { return (string)Language.listId["id8214"]; } }   //Слот
    public string MaxStoneClassInlay { get { return (string)Language.listId["id8213"]; } }   //Максимально доступный класс камня для инкрустации
    public string Dismantle { get { return (string)Language.listId["id12603"]; } }   //Разделить
    public string ClassDiamondKnifeLowerThanGemClass { get { return (string)Language.listId["id8293"]; } }   //Класс "Клинок Алмаза" меньше класса камня
    public string TabInlay_Text { get { return (string)Language.listId["id8191"]; } }   //Инкрустируйте камни для предметов с целью улучшения.
    public string TabName_Inlay { get { return (string)Language.listId["id8190"]; } }   //Инкрустация
    public string ResultStoneCombine { get { return (string)Language.listId["id8175"]; } }   //Результат комбинаций:
    public string StoneInfoCaption { get { return (string)Language.listId["id8182"]; } }   //Камни могут быть уменьшены для того, чтобы помочь улучшить вещей
    public string IfYouInterruptProcessFusingGemsRunesYouLostSilver_Question { get { return (string)Language.listId["id11989"]; } }   //Вы хотите остановить процесс слияния?
    public string YouHaveForJewelly { get { return (string)Language.listId["id8292"]; } }   //У Вас есть
    public string Empty { get { return (string)Language.listId["id8196"]; } }   //Пусто
    public string CombineStoneForUpgradeClass { get { return (string)Language.listId["id8173"]; } }   //Объедините камни, чтобы увеличить класс
    public string YouCanGetStoneText1 { get { return (string)Language.listId["id8183"]; } }   //Игроки уровня 5 могут получить камни
    public string YouCanGetStoneText3 { get { return (string)Language.listId["id8185"]; } }   //Камни могут быть использованы, чтобы улучшить личный состав Вашего Джарла
    public string GetStones { get { return (string)Language.listId["id8201"]; } }   //Получить камни
    public string YouCanGetStoneText2 { get { return (string)Language.listId["id8184"]; } }   //К счастью, камня класса Жемчуга можно получить случайным образом, победив войска противников и захватывая их города.
    public string GemOrRune { get { return (string)Language.listId["id11990"]; } }   //Камень, Руна
    /// <summary>
    /// The trailing comments note a cost, but the code only fetches the text. No price is applied
    /// here.
    /// </summary>
    public string AllowsClearSlotFree { get { return (string)Language.listId["id8290"]; } }   //Позволяет очистить слот за 1 монету
    public string MaxStoneClass { get { return (string)Language.listId["id8195"]; } }   //Максимальный класс камня
    public string RemoveGem { get { return (string)Language.listId["id8288"]; } }   //Удаление камня
    public string Jewellis { get { return (string)Language.listId["id11920"]; } }   //Сокровищница
    public string TabName_Combine { get { return (string)Language.listId["id8172"]; } }   //Объединить камни
    public string AmountStoneSlot { get { return (string)Language.listId["id8194"]; } }   //Количество слотов для камней
    public string YouCannotImproveLegendaryGemsOrRunes { get { return (string)Language.listId["id11987"]; } }   //Вы не можете улучшать легендарные камни или руны.
    public string StoneInlaySpeed { get { return (string)Language.listId["id8215"]; } }   //Скорость процесса инкрустации
    public string ProcessCombineGems { get { return (string)Language.listId["id8187"]; } }   //Идет процесс объединения камней
    public string DismantleEquipment { get { return (string)Language.listId["id8202"]; } }   //Инкрустированные камни будут возвращены в сокровищницу
    public string JewelleryTab_Info { get { return (string)Language.listId["id8212"]; } }   //В этом окне вы преследуете Жемчуг легендарной силы!
    public string CannotUpgradeStoneMaxLevel { get { return (string)Language.listId["id8176"]; } }   //Камнями максимального класса уже невозможно будет улучшить.
    
    // *** Names and ClassTipe Stones and Runes ***
    private SimpleJson.JSONArray _StoneName = null;
    /// <summary>
    /// Built once on first read and cached for the life of this object. A language change after
    /// that first read is not reflected here.
    /// </summary>
    public SimpleJson.JSONArray StoneName
    {
        get
        {
            // The same array is returned on every later call. Changes a caller makes to it are
            // seen by all other readers.
            if (_StoneName != null)
                return _StoneName;

            // The list has 201 entries, and its order is the only link between a position and a
            // stone. Within each tier the order is always Attack, Defence, Hp, DamageAll.
            // Inserting or removing a line moves every entry after it.
            _StoneName = new SimpleJson.JSONArray();
            // Gems, classes 4 to 8: indices 0 to 19. Index = (class - 4) * 4 + stat, so Gem_Hp_6
            // is (6 - 4) * 4 + 2 = 10.
            _StoneName.Add(Language.listId["id8263"]);    // Gem_Attack_4
            _StoneName.Add(Language.listId["id8264"]);    // Gem_Defence_4
            _StoneName.Add(Language.listId["id8265"]);    // Gem_Hp_4
            _StoneName.Add(Language.listId["id8266"]);    // Gem_DamageAll_4
            _StoneName.Add(Language.listId["id8267"]);    // Gem_Attack_5
            _StoneName.Add(Language.listId["id8268"]);    // Gem_Defence_5
            _StoneName.Add(Language.listId["id8269"]);    // Gem_Hp_5
            _StoneName.Add(Language.listId["id8270"]);    // Gem_DamageAll_5 
            _StoneName.Add(Language.listId["id8271"]);    // Gem_Attack_6
            _StoneName.Add(Language.listId["id8272"]);    // Gem_Defence_6 
            _StoneName.Add(Language.listId["id8273"]);    // Gem_Hp_6
            _StoneName.Add(Language.listId["id8274"]);    // Gem_DamageAll_6
            _StoneName.Add(Language.listId["id8275"]);    // Gem_Attack_7
            _StoneName.Add(Language.listId["id8276"]);    // Gem_Defence_7
            _StoneName.Add(Language.listId["id8277"]);    // Gem_HP_7
            _StoneName.Add(Language.listId["id8278"]);    // Gem_DamageAll_7
            _StoneName.Add(Language.listId["id8279"]);    // Gem_Attack_8
            _StoneName.Add(Language.listId["id8280"]);    // Gem_Defence_8
            _StoneName.Add(Language.listId["id8281"]);    // Gem_Hp_8
            // The key jumps here from the id82xx run to id10871, so a key cannot be worked out
            // from an index. Each entry needs its own key.
            _StoneName.Add(Language.listId["id10871"]);    // Gem_DamageAll_8
            // Runes, classes 4 to 15: indices 20 to 67. Rune_Attack_4 is 20, and Rune_DamageAll_15
            // is 20 + 11 * 4 + 3 = 67.
            _StoneName.Add(Language.listId["id10872"]);    // Rune_Attack_4
            _StoneName.Add(Language.listId["id10873"]);    // Rune_Defence_4
            _StoneName.Add(Language.listId["id10874"]);    // Rune_Hp_4
            _StoneName.Add(Language.listId["id10875"]);    // Rune_DamageAll_4
            _StoneName.Add(Language.listId["id10876"]);    // Rune_Attack_5 
            _StoneName.Add(Language.listId["id10877"]);    // Rune_Defence_5
            _StoneName.Add(Language.listId["id10878"]);    // Rune_Hp_5 
            _StoneName.Add(Language.listId["id10879"]);    // Rune_DamageAll_5
            _StoneName.Add(Language.listId["id10880"]);    // Rune_Attack_6
            _StoneName.Add(Language.listId["id10881"]);    // Rune_Defence_6
            _StoneName.Add(Language.listId["id10882"]);    // Rune_Hp_6
            _StoneName.Add(Language.listId["id10883"]);    // Rune_DamageAll_6
            _StoneName.Add(Language.listId["id10884"]);    // Rune_Attack_7
            _StoneName.Add(Language.listId["id10885"]);    // Rune_Defence_7
            _StoneName.Add(Language.listId["id10886"]);    // Rune_HP_7
            _StoneName.Add(Language.listId["id10887"]);    // Rune_DamageAll_7
            _StoneName.Add(Language.listId["id10888"]);    // Rune_Attack_8
            _StoneName.Add(Language.listId["id10889"]);    // Rune_Defence_8
            _StoneName.Add(Language.listId["id10890"]);    // Rune_Hp_8
            _StoneName.Add(Language.listId["id10891"]);    // Rune_DamageAll_8
            _StoneName.Add(Language.listId["id10892"]);    // Rune_Attack_9
            _StoneName.Add(Language.listId["id10893"]);    // Rune_Defence_9
            _StoneName.Add(Language.listId["id10894"]);    // Rune_Hp_9
            _StoneName.Add(Language.listId["id10895"]);    // Rune_DamageAll_9
            _StoneName.Add(Language.listId["id10896"]);    // Rune_Attack_10
            _StoneName.Add(Language.listId["id10897"]);    // Rune_Defence_10
            _StoneName.Add(Language.listId["id10898"]);    // Rune_Hp_10
            _StoneName.Add(Language.listId["id10899"]);    // Rune_DamageAll_10
            _StoneName.Add(Language.listId["id10900"]);    // Rune_Attack_11
            _StoneName.Add(Language.listId["id10901"]);    // Rune_Defence_11
            _StoneName.Add(Language.listId["id10902"]);    // Rune_Hp_11
            _StoneName.Add(Language.listId["id10903"]);    // Rune_DamageAll_11
            _StoneName.Add(Language.listId["id10904"]);    // Rune_Attack_12
            _StoneName.Add(Language.listId["id10905"]);    // Rune_Defence_12
            _StoneName.Add(Language.listId["id10906"]);    // Rune_Hp_12
            _StoneName.Add(Language.listId["id10907"]);    // Rune_DamageAll_12
            _StoneName.Add(Language.listId["id10908"]);    // Rune_Attack_13
            _StoneName.Add(Language.listId["id10909"]);    // Rune_Defence_13
            _StoneName.Add(Language.listId["id10910"]);    // Rune_Hp_13
            _StoneName.Add(Language.listId["id10911"]);    // Rune_DamageAll_13 
            _StoneName.Add(Language.listId["id10912"]);    // Rune_Attack_14
            _StoneName.Add(Language.listId["id10913"]);    // Rune_Defence_14
            _StoneName.Add(Language.listId["id10914"]);    // Rune_Hp_14
            _StoneName.Add(Language.listId["id10915"]);    // Rune_DamageAll_14
            _StoneName.Add(Language.listId["id10916"]);    // Rune_Attack_15
            _StoneName.Add(Language.listId["id10917"]);    // Rune_Defence_15
            _StoneName.Add(Language.listId["id10918"]);    // Rune_Hp_15
            _StoneName.Add(Language.listId["id10919"]);    // Rune_DamageAll_15
            // Super gems, classes 5 to 8: indices 68 to 83. Index = 68 + (class - 5) * 4 + stat,
            // so SuperGem_Defence_7 is 68 + 8 + 1 = 77.
            _StoneName.Add(Language.listId["id10920"]);    // SuperGem_Attack_5
            _StoneName.Add(Language.listId["id10921"]);    // SuperGem_Defence_5
            _StoneName.Add(Language.listId["id10922"]);    // SuperGem_Hp_5 
            _StoneName.Add(Language.listId["id10923"]);    // SuperGem_DamageAll_5
            _StoneName.Add(Language.listId["id10924"]);    // SuperGem_Attack_6
            _StoneName.Add(Language.listId["id10925"]);    // SuperGem_Defence_6
            _StoneName.Add(Language.listId["id10926"]);    // SuperGem_Hp_6
            _StoneName.Add(Language.listId["id10927"]);    // SuperGem_DamageAll_6
            _StoneName.Add(Language.listId["id10928"]);    // SuperGem_Attack_7
            _StoneName.Add(Language.listId["id10929"]);    // SuperGem_Defence_7
            _StoneName.Add(Language.listId["id10930"]);    // SuperGem_Hp_7
            _StoneName.Add(Language.listId["id10931"]);    // SuperGem_DamageAll_7
            _StoneName.Add(Language.listId["id10932"]);    // SuperGem_Attack_8 
            _StoneName.Add(Language.listId["id10933"]);    // SuperGem_Defence_8
            _StoneName.Add(Language.listId["id10934"]);    // SuperGem_Hp_8
            _StoneName.Add(Language.listId["id10935"]);    // SuperGem_DamageAll_8
            // Super runes, classes 5 to 15: indices 84 to 127. SuperRune_Attack_10 is 84 + 5 * 4 =
            // 104.
            _StoneName.Add(Language.listId["id10936"]);    // SuperRune_Attack_5
            _StoneName.Add(Language.listId["id10937"]);    // SuperRune_Defence_5
            _StoneName.Add(Language.listId["id10938"]);    // SuperRune_Hp_5
            _StoneName.Add(Language.listId["id10939"]);    // SuperRune_DamageAll_5 
            _StoneName.Add(Language.listId["id10940"]);    // SuperRune_Attack_6
            _StoneName.Add(Language.listId["id10941"]);    // SuperRune_Defence_6
            _StoneName.Add(Language.listId["id10942"]);    // SuperRune_Hp_6
            _StoneName.Add(Language.listId["id10943"]);    // SuperRune_DamageAll_6
            _StoneName.Add(Language.listId["id10944"]);    // SuperRune_Attack_7
            _StoneName.Add(Language.listId["id10945"]);    // SuperRune_Defence_7
            _StoneName.Add(Language.listId["id10946"]);    // SuperRune_Hp_7
            _StoneName.Add(Language.listId["id10947"]);    // SuperRune_DamageAll_7
            _StoneName.Add(Language.listId["id10948"]);    // SuperRune_Attack_8
            _StoneName.Add(Language.listId["id10949"]);    // SuperRune_Defence_8
            _StoneName.Add(Language.listId["id10950"]);    // SuperRune_Hp_8
            _StoneName.Add(Language.listId["id10951"]);    // SuperRune_DamageAll_8
            _StoneName.Add(Language.listId["id10952"]);    // SuperRune_Attack_9
            _StoneName.Add(Language.listId["id10953"]);    // SuperRune_Defence_9
            _StoneName.Add(Language.listId["id10954"]);    // SuperRune_Hp_9
            _StoneName.Add(Language.listId["id10955"]);    // SuperRune_DamageAll_9
            _StoneName.Add(Language.listId["id10956"]);    // SuperRune_Attack_10
            _StoneName.Add(Language.listId["id10957"]);    // SuperRune_Defence_10
            _StoneName.Add(Language.listId["id10958"]);    // SuperRune_Hp_10
            _StoneName.Add(Language.listId["id10959"]);    // SuperRune_DamageAll_10 
            _StoneName.Add(Language.listId["id10960"]);    // SuperRune_Attack_11
            _StoneName.Add(Language.listId["id10961"]);    // SuperRune_Defence_11
            _StoneName.Add(Language.listId["id10962"]);    // SuperRune_Hp_11
            _StoneName.Add(Language.listId["id10963"]);    // SuperRune_DamageAll_11
            _StoneName.Add(Language.listId["id10964"]);    // SuperRune_Attack_12
            _StoneName.Add(Language.listId["id10965"]);    // SuperRune_Defence_12
            _StoneName.Add(Language.listId["id10966"]);    // SuperRune_Hp_12
            _StoneName.Add(Language.listId["id10967"]);    // SuperRune_DamageAll_12
            _StoneName.Add(Language.listId["id10968"]);    // SuperRune_Attack_13
            _StoneName.Add(Language.listId["id10969"]);    // SuperRune_Defence_13
            _StoneName.Add(Language.listId["id10970"]);    // SuperRune_Hp_13
            _StoneName.Add(Language.listId["id10971"]);    // SuperRune_DamageAll_13
            _StoneName.Add(Language.listId["id10972"]);    // SuperRune_Attack_14
            _StoneName.Add(Language.listId["id10973"]);    // SuperRune_Defence_14
            _StoneName.Add(Language.listId["id10974"]);    // SuperRune_Hp_14
            _StoneName.Add(Language.listId["id10975"]);    // SuperRune_DamageAll_14
            _StoneName.Add(Language.listId["id10976"]);    // SuperRune_Attack_15
            _StoneName.Add(Language.listId["id10977"]);    // SuperRune_Defence_15
            _StoneName.Add(Language.listId["id10978"]);    // SuperRune_Hp_15   
            _StoneName.Add(Language.listId["id10979"]);    // SuperRune_DamageAll_15
            // Legendary gems, classes 5 to 8: indices 128 to 143.
            _StoneName.Add(Language.listId["id10980"]);    // LegendaryGem_Attack_5
            _StoneName.Add(Language.listId["id10981"]);    // LegendaryGem_Defence_5
            _StoneName.Add(Language.listId["id10982"]);    // LegendaryGem_Hp_5
            _StoneName.Add(Language.listId["id10983"]);    // LegendaryGem_DamageAll_5
            _StoneName.Add(Language.listId["id10984"]);    // LegendaryGem_Attack_6 
            _StoneName.Add(Language.listId["id10985"]);    // LegendaryGem_Defence_6
            _StoneName.Add(Language.listId["id10986"]);    // LegendaryGem_Hp_6
            _StoneName.Add(Language.listId["id10987"]);    // LegendaryGem_DamageAll_6
            _StoneName.Add(Language.listId["id10988"]);    // LegendaryGem_Attack_7 
            _StoneName.Add(Language.listId["id10989"]);    // LegendaryGem_Defence_7
            _StoneName.Add(Language.listId["id10990"]);    // LegendaryGem_Hp_7
            _StoneName.Add(Language.listId["id10991"]);    // LegendaryGem_DamageAll_7
            _StoneName.Add(Language.listId["id10992"]);    // LegendaryGem_Attack_8
            _StoneName.Add(Language.listId["id10993"]);    // LegendaryGem_Defence_8
            _StoneName.Add(Language.listId["id10994"]);    // LegendaryGem_Hp_8
            _StoneName.Add(Language.listId["id10995"]);    // LegendaryGem_DamageAll_8
            // Legendary runes, classes 5 to 15: indices 144 to 187. LegendaryRune_Hp_15 is 144 +
            // 10 * 4 + 2 = 186.
            _StoneName.Add(Language.listId["id10996"]);    // LegendaryRune_Attack_5
            _StoneName.Add(Language.listId["id10997"]);    // LegendaryRune_Defence_5
            _StoneName.Add(Language.listId["id10998"]);    // LegendaryRune_Hp_5
            _StoneName.Add(Language.listId["id10999"]);    // LegendaryRune_DamageAll_5
            _StoneName.Add(Language.listId["id11000"]);    // LegendaryRune_Attack_6
            _StoneName.Add(Language.listId["id11001"]);    // LegendaryRune_Defence_6
            _StoneName.Add(Language.listId["id11002"]);    // LegendaryRune_Hp_6
            _StoneName.Add(Language.listId["id11003"]);    // LegendaryRune_DamageAll_6 
            _StoneName.Add(Language.listId["id11004"]);    // LegendaryRune_Attack_7
            _StoneName.Add(Language.listId["id11005"]);    // LegendaryRune_Defence_7
            _StoneName.Add(Language.listId["id11006"]);    // LegendaryRune_Hp_7
            _StoneName.Add(Language.listId["id11007"]);    // LegendaryRune_DamageAll_7
            _StoneName.Add(Language.listId["id11008"]);    // LegendaryRune_Attack_8 
            _StoneName.Add(Language.listId["id11009"]);    // LegendaryRune_Defence_8
            _StoneName.Add(Language.listId["id11010"]);    // LegendaryRune_Hp_8
            _StoneName.Add(Language.listId["id11011"]);    // LegendaryRune_DamageAll_8 
            _StoneName.Add(Language.listId["id11012"]);    // LegendaryRune_Attack_9
            _StoneName.Add(Language.listId["id11013"]);    // LegendaryRune_Defence_9
            _StoneName.Add(Language.listId["id11014"]);    // LegendaryRune_Hp_9 
            _StoneName.Add(Language.listId["id11015"]);    // LegendaryRune_DamageAll_9
            _StoneName.Add(Language.listId["id11016"]);    // LegendaryRune_Attack_10 
            _StoneName.Add(Language.listId["id11017"]);    // LegendaryRune_Defence_10
            _StoneName.Add(Language.listId["id11018"]);    // LegendaryRune_Hp_10
            _StoneName.Add(Language.listId["id11019"]);    // LegendaryRune_DamageAll_10
            _StoneName.Add(Language.listId["id11020"]);    // LegendaryRune_Attack_11
            _StoneName.Add(Language.listId["id11021"]);    // LegendaryRune_Defence_11
            _StoneName.Add(Language.listId["id11022"]);    // LegendaryRune_Hp_11
            _StoneName.Add(Language.listId["id11023"]);    // LegendaryRune_DamageAll_11
            _StoneName.Add(Language.listId["id11024"]);    // LegendaryRune_Attack_12
            _StoneName.Add(Language.listId["id11025"]);    // LegendaryRune_Defence_12
            _StoneName.Add(Language.listId["id11026"]);    // LegendaryRune_Hp_12
            _StoneName.Add(Language.listId["id11027"]);    // LegendaryRune_DamageAll_12 
            _StoneName.Add(Language.listId["id11028"]);    // LegendaryRune_Attack_13
            _StoneName.Add(Language.listId["id11029"]);    // LegendaryRune_Defence_13
            _StoneName.Add(Language.listId["id11030"]);    // LegendaryRune_Hp_13
            _StoneName.Add(Language.listId["id11031"]);    // LegendaryRune_DamageAll_13
            _StoneName.Add(Language.listId["id11032"]);    // LegendaryRune_Attack_14 
            _StoneName.Add(Language.listId["id11033"]);    // LegendaryRune_Defence_14
            _StoneName.Add(Language.listId["id11034"]);    // LegendaryRune_Hp_14
            _StoneName.Add(Language.listId["id11035"]);    // LegendaryRune_DamageAll_14
            _StoneName.Add(Language.listId["id11036"]);    // LegendaryRune_Attack_15
            _StoneName.Add(Language.listId["id11037"]);    // LegendaryRune_Defence_15
            _StoneName.Add(Language.listId["id11038"]);    // LegendaryRune_Hp_15
            _StoneName.Add(Language.listId["id11039"]);    // LegendaryRune_DamageAll_15
            // Mythic gems start at index 188. Classes 5 to 7 fill 188 to 199 in the usual
            // four-stat order.
            _StoneName.Add(Language.listId["id11040"]);    // MythicGem_Attack_5
            _StoneName.Add(Language.listId["id11041"]);    // MythicGem_Defence_5
            _StoneName.Add(Language.listId["id11042"]);    // MythicGem_Hp_5
            _StoneName.Add(Language.listId["id11043"]);    // MythicGem_DamageAll_5
            _StoneName.Add(Language.listId["id11044"]);    // MythicGem_Attack_6
            _StoneName.Add(Language.listId["id11045"]);    // MythicGem_Defence_6
            _StoneName.Add(Language.listId["id11046"]);    // MythicGem_Hp_6
            _StoneName.Add(Language.listId["id11047"]);    // MythicGem_DamageAll_6
            _StoneName.Add(Language.listId["id11048"]);    // MythicGem_Attack_7
            _StoneName.Add(Language.listId["id11049"]);    // MythicGem_Defence_7 
            _StoneName.Add(Language.listId["id11050"]);    // MythicGem_Hp_7
            _StoneName.Add(Language.listId["id11051"]);    // MythicGem_DamageAll_7
            // This is the last entry, at index 200, and only the Attack stat of class 8 is listed.
            // An index above 200 falls past the end of the array.
            _StoneName.Add(Language.listId["id11052"]);    // MythicGem_Attack_8        
            
            return _StoneName;
        }
    }
    
    /// <summary>
    /// Separate from the name list, with its own positions counted from 0. It is also cached on
    /// first read and never rebuilt.
    /// </summary>
    private SimpleJson.JSONArray _StoneClassType = null;
    public SimpleJson.JSONArray StoneClassType
    {
        get
        {
            // Returns the already-built array, so a language switch after the first read leaves
            // these labels in the old language.
            if (_StoneClassType != null)
                return _StoneClassType;

            // Seven labels. The trailing comments put the colour classes at 0 to 2, then 3 to 5
            // for the higher grades, and the plain stone label at 6. Position is all that ties a
            // label to its class, so a new class must be added without moving the existing ones.
            _StoneClassType = new SimpleJson.JSONArray();
            _StoneClassType.Add(Language.listId["id11345"]);    // Голубой
            _StoneClassType.Add(Language.listId["id11346"]);    // Зеленый
            _StoneClassType.Add(Language.listId["id11347"]);    // Золотой
            _StoneClassType.Add(Language.listId["id11348"]);    // Звездный
            _StoneClassType.Add(Language.listId["id11349"]);    // Легендарный
            _StoneClassType.Add(Language.listId["id11350"]);    // Мифический
            // The final entry, at index 6. Adding a class before it shifts this label to a new
            // position.
            _StoneClassType.Add(Language.listId["id11351"]);    // Камень

            return _StoneClassType;
        }
    }
}
