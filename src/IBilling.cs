/// <summary>
/// The store's billing as InAppBilling drives it.
/// </summary>
public interface IBilling
{
    event EmptyHandler OnPriceLoad;
    event EmptyHandler OnBuyResponse;
    void Init();
    void SubscribeEvents();
    void UnsubscribeEvents();
    void FireOnBuyResponse();
    void Buy(string productId, int proposalId, string internalTransactionId, string price, string currency);
    void Dispose();
}
