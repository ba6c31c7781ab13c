//Alliance/Windows/ClanStore/Blocks/AllianceMarketWhatThisBlock.cs

using Data;
using EZData;

/// <summary>
/// Help block for the clan store. It picks a title, a two-paragraph explanation and a close caption
/// once, in CreateControls, based on the substate given to the constructor. Each text is held in a
/// Property&lt;string&gt; for the bound layout, with a plain string wrapper beside it.
/// </summary>
internal class AllianceMarketWhatThisBlock : DynamicControl
{
    private readonly Property<string> _privateMainTextProperty = new Property<string>();
    private readonly Property<string> _privateTitleLabelProperty = new Property<string>();
    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();

    public AllianceMarketWhatThisBlock(int substate)
        : base("AlliancePanel/AllianceMarket/AllianceMarketWhatThis")
    {
        _substate = substate;
    }

    /// <summary>
    /// Chooses the text set. 1 selects the item catalogue texts, and any other value selects the
    /// store texts.
    /// </summary>
    private int _substate;

    public Property<string> MainTextProperty { get { return _privateMainTextProperty; } }

    public string MainText
    {
        get { return MainTextProperty.GetValue(); }
        set { MainTextProperty.SetValue(value); }
    }

    public Property<string> TitleLabelProperty { get { return _privateTitleLabelProperty; } }

    public string TitleLabel
    {
        get { return TitleLabelProperty.GetValue(); }
        set { TitleLabelProperty.SetValue(value); }
    }
    public Property<string> CloseButtonTextProperty { get { return _privateCloseButtonTextProperty; } }

    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Starts the close sound and then steps back one panel, which closes this dialog.
    /// </summary>
    public void Cancel()
    {
        SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Only the exact value 1 takes this branch. Any other substate, including 0 from a missing
        // Data entry, falls to the store texts.
        if (_substate == 1)
	    {
		    TitleLabel = Language.ClanStore_Dialog.ItemCatalogue;
            // The two sentences are joined with "\n\n", so the second appears as a separate
            // paragraph after a blank line.
            MainText = Language.ClanStore_Dialog.InThisSectionThe4thAnd5thRankPlayersClanChiefAndEldersCanProcureItemsUsingLoyaltyPointsAfterWhichOtherClanMembersCanPurchaseTheseItemsInTheClanStoreForProwessPoints
                       + "\n\n" + Language.ClanStore_Dialog.YouCanGetProwessPointsByCompletingClanTasksAndByHelpingYourFellowClansmen;
            }
        else
	    {
		    TitleLabel = Language.ClanStore_Dialog.Store;
            MainText = Language.ClanStore_Dialog.InTheClanStoreAnyMemberOfTheClanCanUseTheirProwessPointsToPurchaseItemsProcuredForThemFromTheItemCatalogueByTheClanChiefOrElders
                        + "\n\n" + Language.ClanStore_Dialog.YouCanAddToLoyaltyPointsByCompletingClanTasksAndByHelpingYourFellowClansmen;
            }

            // Set after the if/else, so both substates get the same close caption.
            CloseButtonText = Language.Common.Close;
    }
}
