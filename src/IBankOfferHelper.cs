/// <summary>
/// A skin's layout and bonus texts of a bank offer; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IBankOfferHelper
{
    float ChildPositionOffset { get; }
    string GetAdditionalPercentageValue(ProposalData proposal);
    string GetAdditionalGoldValue(ProposalData proposal);
    void AddPreSpacing(DynamicControl layout);
    void AddMidSpacing(DynamicControl layout);
    void AddPostSpacing(DynamicControl layout);
}
