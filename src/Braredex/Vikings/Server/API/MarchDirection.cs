namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Where a march is ("did"). The screens of several versions name one direction several ways;
    /// the names of one direction are one value. A name whose only evidence is its name or a
    /// handler nothing calls keeps a value of its own.
    /// </summary>
    public enum MarchDirection
    {
        AssaultReturn = 0,
        // Troops on their way: CityLocation.cs:242-245 and ResourceLocation.cs:386,413 (MarchTroops).
        Come = Outgoing,
        // At the target fighting: MarchInfoBase.cs:902-903 (Fighting) and CommandCenterMarchDetailPanel.cs:40,62
        // (TargetFighting) show one text, HeroFigthWithInvaders; MarchView.cs:217-253,333-340 has the
        // hero that Reached its point attack the monster. Not Collecting: the detail panel would
        // show a collecting march as a fight.
        TargetFighting = 2,
        // Titled garrisons (CommandCenterMarchDetailPanel.cs:69-71), as DataHelper.IsGarrison reads
        // Incoming: a reading of the title.
        Supply = Incoming,
        ItemDelivery = 4,
        SlotsDelivery = 5,
        PlayerSupport = 6,
        T2P = 7,
        Во_встречу = 8,
        // The direction a march without "did" has: a foreign march coming at the city
        // (MarchBaseData.cs:59). The marches tab lists one only as Outgoing or Support
        // (DataHelper.cs:2718-2723, CommandcenterMarchesContent.cs:245-252); MarchDetailsInfo.cs:256
        // calls the outward switch "От меня" (reading).
        От = Outgoing,
        Unknown = 10,
        // On the way out to the target.
        Outgoing = 11,
        // Coming into the city as its garrison: the camp button (UserCampButton.cs:43-46,61) counts
        // ToPlayer marches and reinforcements where the garrisons tab it opens counts Incoming ones
        // and reinforcements (DataHelper.cs:2756,2760-2768).
        Incoming = 12,
        // On the way back. The marches tab lists Outgoing and Support (DataHelper.cs:2715,
        // CountMarches :2542-2565); the march button that opens it counts FromPlayer and
        // ReturnFromAssignment (UserMarchButton.cs:50-55,114). Its rows (MarchInfoBase.cs:585-587,
        // 646) offer speed-up and no cancel and fill right to left for BackFromCollect, and they are
        // shown in that tab only: BackFromCollect is listed, so it is Support.
        Support = 13,
        Resettlement_Out = 14,
        // Holding a resource place: KingdomManager.cs:456 and WorldLocationStatusBlock.cs:95-97
        // (YourForcesAreInLocation). The tutorial's speed-up step (SendMarchTutoiralStage.cs:393)
        // is a handler nothing subscribes.
        ToCity = Collecting,
        // The cancel dialog's cancel block (MarchCancelCancelBlock.cs:180), with the text of the way
        // to the target (MarchCancelStatusBlock.cs:62-63); the row's TravelToTarget offers cancel.
        Outbound = Outgoing,
        FinishReturn = 17,
        // Collecting at the target: the status text TillEndOfCollectingResourcesLeft
        // (MarchCancelStatusBlock.cs:65-67) and the recall block's AbortCollectingResources...
        // (MarchCancelReturnBlock.cs:47,61).
        OutboundReturn = Collecting,
        Finish = 19,
        Returned = 20,
        School = 21,
        // MarchDetailsInfo overrides MarchInfoBase's descriptions with the same texts:
        // Attack+Siege for TravelToTarget+CollectComplete, Transport for Collecting, Return for
        // BackFromCollect (MarchDetailsInfo.cs:237-377 and MarchInfoBase.cs:777-860).
        // Attack is the one the progress list says "MarchIsPerformed" of (MarchProgressItem.cs:108).
        Attack = Outgoing,
        Siege = CollectComplete,
        Transport = Collecting,
        Return = Support,
        // The row offers speed-up and cancel for it (MarchInfoBase.cs:585-587).
        TravelToTarget = Outgoing,
        BackFromCollect = Support,
        CollectComplete = 28,
        // At the target: ResourceProductionInLocationNInProgress (MarchInfoBase.cs:798-799).
        Collecting = 29,
        Fighting = TargetFighting,
        Onslaught = 31,
        Reinforcement = 32,
        // The march whose mining the location's march block shows (WorldLocationMarchBlock.cs:245):
        // a reading of the name.
        Mining = Collecting,
        Bringback = 34,
        Reached = TargetFighting,
        // The map moves a ReturnJourney march from the city to its target and turns it to the
        // target, a GoingToMonster one from the target to the city, turned to the city
        // (MarchView.cs:286-294,317, arrows :358-364): the code, not the names, decides.
        ReturnJourney = Outgoing,
        GoingToMonster = Support,
        // The tutorial's march: its update into ToUser starts the mining step, into BackToUser the
        // last dialog, "resources will be added after return of your army"
        // (SendMarchTutoiralStage.cs:350-356, :530); ToUser, ToCity and BackToCity are read only there
        // or in handlers nothing calls (:393, :471, :512), so ToUser and BackToCity keep their own.
        ToUser = 38,
        BackToUser = Support,
        BackToCity = 40,
        PreTravel = 41,
        PreReturn = 42,
        // Troops on their way, not in the place (MarchTroops), and troops in it yielding resources
        // (ResourceLocation.cs:386-414, :415-420).
        ToDefenderFromAttacker = Outgoing,
        ToAttackerFromAllianceDefender = Collecting,
        Parade = 45,
        Raid = 46,
        // An update into To sounds "troops reached" (SoundManager.cs:900-903); the resource place's
        // button cancels a To or Return march at it (WorldGrabButtonBlock.cs:24-28,107-110).
        To = Collecting,
        ToPlayer = Incoming,
        FromPlayer = Outgoing,
        ReturnFromAssignment = Support,
        // Forward: the assault's forward march is its Outgoing one (DataHelper.cs:2490-2499); Back
        // its pair. Readings of the names.
        Back = Support,
        Forward = Outgoing,
        Died = 53,
        // The status block's forces attacking, between in the place and leaving it
        // (WorldLocationStatusBlock.cs:95-112): a reading of the text.
        ToLocation = Outgoing,
        ToPlayerCityHelp = Outgoing
    }
}
