/// <summary>
/// Stand-in for the Android store's billing, which is not to be had here: it loads no prices and
/// every purchase ends unpaid, so the only answer a Buy gets is the buy response that closes the
/// waiting screen.
/// </summary>
public class AndroidBilling : IBilling
{
    public event EmptyHandler OnPriceLoad;

    public event EmptyHandler OnBuyResponse;

    public AndroidBilling(string licenseKey)
    {
    }

    public void Init()
    {
    }

    public void SubscribeEvents()
    {
    }

    public void UnsubscribeEvents()
    {
    }

    public void FireOnBuyResponse()
    {
        if (OnBuyResponse != null)
            OnBuyResponse();
    }

    public void Buy(string productId, int proposalId, string internalTransactionId, string price, string currency)
    {
        // A store answers after Buy returns, once InAppBilling has put up the waiting screen.
        Helper.Wait1Frame(() =>
        {
            if (InAppBilling.instance != null)
                InAppBilling.instance.IsProcessing = false;
            FireOnBuyResponse();
        });
    }

    public void Dispose()
    {
    }
}
