namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// What a march is for ("mid"). The screens of several versions name one type several ways;
    /// the names of one type are one value. Names that share one case list can't be one value: the
    /// one the evidence names joins the type, the others keep values of their own.
    /// </summary>
    public enum MarchType
    {
        AttackVillage = 0,
        AttackCity = 1,
        Support = 2,
        Attack = 3,
        ATTACK = Attack,
        Assault = 4,
        // The marches tab leaves out an alliance's PlayerAttackMarch (CommandcenterMarchesContent.cs:247)
        // where the count it shows (CountMarches, :40) leaves out an alliance's Attack
        // (DataHelper.cs:2554): one filter. Its row's frame is red for it
        // (CommandcenterMarchItem.cs:210-213); BanditRaidMarch and BanditAttackMarch share that
        // case list and keep their own.
        PlayerAttackMarch = Attack,
        BanditRaidMarch = 6,
        BanditAttackMarch = 7,
        // The row's frame of a foreign march of support (CommandcenterMarchItem.cs:215-216); the
        // foreign reinforcement the code looks for is Reinforcement (DataHelper.cs:2461). A reading
        // of the name and of the frame's blue, which a Reinforce's progress has too
        // (MarchInfoBase.cs:667-669).
        PlayerSupportMarch = Reinforcement,
        ItemDeliveryMarch = 9,
        SlotDeliveryMarch = 10,
        Embassy = 11,
        CongressInvite = 12,
        CongressHelp = 13,
        Relocation = 14,
        AssaultCarriage = 15,
        HelpResources = 16,
        Garrison = 17,
        WatchtowerSpy = 18,
        AssaultAttack = 19,
        Scanning = 20,
        Reinforcement = 21,
        REINFORCEMENT = Reinforcement,
        Scout = 22,
        None = 23,
        Resource = 24,
        Spy = 25,
        FirAssault = 26,
        FirWar = 27,
        Monster = 28,
        WatchTowerInside = 29,
        WatchTowerOutside = 30,
        ChargeGuard = 31,
        // The town's attack button and the mine's capture button both send Attack
        // (WorldEnemyUserButtonBlock.cs:557, WorldGrabButtonBlock.cs:59); the rows know an attack,
        // red with the attack text and icon, as Guard, AttackResourcesByGuests or
        // AttackResourcesByGuests_2 (MarchInfoBase.cs:660-664, :694-707), one case list, whose attack
        // text names a town or any other place (:788-797). Guard is the one that names no kind of
        // target: a reading of the names.
        Guard = Attack,
        AttackResourcesByGuests = 33,
        AttackWonderByGuests = 34,
        AttackResourcesByGuests_2 = 35,
        // An ally's town gets Reinforcement (WorldEnemyUserButtonBlock.cs:557), the wonder Reinforce
        // (WonderInfoControl.cs:120); the send panel calls it REINFORCEMENT (WorldSendUnitsPanel.cs:125).
        // The rows give Reinforce and ChargeGuard, one case list, the reinforce text, icon and blue
        // progress (MarchInfoBase.cs:667-668, :708-714); the map gives Reinforce and Surveillance the
        // support march (MarchView.cs:170-172); the send block leaves out the load bonus for Reinforce
        // (WorldSendBlock.cs:518-523). ChargeGuard is the assault's (MarchInfoBase.cs:604-611), so
        // Reinforce is the reinforcement.
        Reinforce = Reinforcement,
        // The spy button sends Spy; the send panel's spy rules and the march screens read it as
        // Espionage: one value.
        Espionage = Spy,
        ESPIONAGE = Espionage,
        AllianceSupport = 38,
        JoinEvent = 39,
        Training = 40,
        FakeEvent = 41,
        Hero = 42,
        BarbarianAttack = 43,
        Expedition = 44,
        MassiveAttack = 45,
        GiftToGuildMember = 46,
        Surveillance = 47,
        Raid = 48,
        MergedAttack = 49,
        Transport = 50,
        MergedTransport = 51,
        Storm = 52,
        // The storm button creates an assault (AssaultCreate) and an assault party's join sends
        // Assault (AssaultJoin): one value each under both names.
        AssaultCreate = Storm,
        AssaultJoin = Assault,
        CityHelpAndReinforce = 55,
        ONSLAUGHT = 56,
        MONSTER_ONSLAUGHT = 57,
        EASYBEER = 58,
        // The navigator's attack sends Raid; the send panel's unit filter reads it as RAID: one value.
        RAID = Raid
    }
}
