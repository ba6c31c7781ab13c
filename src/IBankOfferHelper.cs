/// <summary>How a bank offer shows its extra gold and lays out its parts.</summary>
public interface IBankOfferHelper
{
    float ChildPositionOffset { get; }
    string GetAdditionalPercentageValue(ProposalData proposal);
    string GetAdditionalGoldValue(ProposalData proposal);
    void AddPreSpacing(DynamicControl layout);
    void AddMidSpacing(DynamicControl layout);
    void AddPostSpacing(DynamicControl layout);
}
