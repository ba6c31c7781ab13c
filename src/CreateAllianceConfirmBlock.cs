/*
 * Confirmation block under the create-alliance form, showing the price and the create button.
 * CreateButtonClick runs its checks in a fixed order, showing an alert and stopping at the first
 * that fails: phantom city, money against the AllianceCost constant, empty name or tag, length
 * ranges, whitespace inside the tag, and a missing emblem. Only then does it send the cleaned name
 * to CheckName. SetMenuControl must be called before any click, because the form values are read
 * from that control.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class CreateAllianceConfirmBlock : DynamicControl
{
    readonly Property<string> _privateCreateButtonTextProperty = new Property<string>();
    readonly Property<string> _privatePriceProperty = new Property<string>();
    /// <summary>
    /// Form control holding name, tag and emblem. It is set through SetMenuControl and read on
    /// every click.
    /// </summary>
    CreateAllianceMenuControl _privateMenuControl;

    public CreateAllianceConfirmBlock()
        : base("AlliancePanel/CreateAllianceConfirmBlock") {
    }

    public Property<string> CreateButtonTextProperty { get { return _privateCreateButtonTextProperty; } }

    public string CreateButtonText {
        get { return CreateButtonTextProperty.GetValue(); }
        set { CreateButtonTextProperty.SetValue(value); }
    }
    public Property<string> PriceProperty { get { return _privatePriceProperty; } }

    public string Price {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public void CreateButtonClick() {
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, (string)Language.Message.Warnings[107], PanelManager.Back, Language.Common.Close);
            return;
        }
        // Money is checked before any form field, so a user without enough money sees the offer
        // dialog even with an empty form.
        if (CoreBase.Game.User.Money < CoreBase.Game.Dictionary.Commons[CommonConstants.AllianceCost].Value) {
            PanelManager.OpenNotEnoughtMoneyForClanDialog(null, null);
            BillingStatistics.SetTriggerType(TriggerType.OpenAlianceOfferPopup);
            return;
        }
        // Name and tag are trimmed and passed through stripMultipleSpaces; the emptiness,
        // tag-range and whitespace checks below use these cleaned values.
        var stripedAllyName = Helper.stripMultipleSpaces(_privateMenuControl.AllyName.Trim());
        var stripedAllyTag = Helper.stripMultipleSpaces(_privateMenuControl.AllyTag.Trim());

        if (stripedAllyName.Length == 0 && stripedAllyTag.Length == 0) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterFieldClanNameAndTag, PanelManager.Back, Language.Common.Close);
            return;
        }
        if (stripedAllyName.Length == 0) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterFieldClanName, PanelManager.Back, Language.Common.Close);
            return;
        }
        if (stripedAllyTag.Length == 0) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FieldTagIsntFilled, PanelManager.Back, Language.Common.Close);
            return;
        }
        // The name range check uses the raw AllyName, 3 to 20 characters inclusive. A 2-character
        // or 21-character name both get the same at-least-3 alert.
        if ((_privateMenuControl.AllyName.Length < 3) || (_privateMenuControl.AllyName.Length > 20)) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return;
        }
        // The cleaned tag must be 3 to 5 characters inclusive; a 6-character tag also gets the
        // at-least-3 alert.
        if ((stripedAllyTag.Length < 3) || (stripedAllyTag.Length > 5)) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return;
        }
        // Any whitespace left inside the cleaned tag is rejected. For example, "A B" passes the
        // length check and fails here.
        for (int i = 0; i < stripedAllyTag.Length; ++i) {
            char ch = stripedAllyTag[i];
            if (char.IsWhiteSpace(ch)) {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouEnteredInvalidSymbol, PanelManager.Back, Language.Common.Close);
                return;
            }
        }
        if (_privateMenuControl.Gerb.Length == 0) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToCreateClanEmblem, PanelManager.Back, Language.Common.Close);
            return;
        }
        // Only the cleaned name is sent in this call; the tag and emblem are not passed.
        CoreBase.Server.Alliance.CheckName(stripedAllyName);
    }

    public void SetMenuControl(CreateAllianceMenuControl menuControl) {
        _privateMenuControl = menuControl;
    }

    protected override void CreateControls() {
        base.CreateControls();
        CreateButtonText = Language.Common.CreateClan;
        Price = Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.Commons[CommonConstants.AllianceCost].Value);
    }
}
