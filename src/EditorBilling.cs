/*
 * Implements IBilling by sending every purchase to the server's test purchase call. When the bank
 * reports a completed purchase, it ends processing and hides the waiting overlay.
 */
using Data;
using Braredex.Vikings;
using Server;

internal class EditorBilling : IBilling
{
	public event EmptyHandler OnPriceLoad;

	public event EmptyHandler OnBuyResponse;

	public void Init()
	{
		CoreBase.Server.Bank.PurchaseCompleted += BankOnPurchaseCompleted;
	}

	public void SubscribeEvents()
	{
	}

	public void UnsubscribeEvents()
	{
	}

	public void FireOnBuyResponse()
	{
	}

	private void BankOnProductList(BankProductEventData socketEventData)
	{
	}

	/// <summary>
	/// Undoes what InAppBilling.Buy shows by unlocking and hiding the overlay and its sign. Setting
	/// IsProcessing to false through its setter also stops any pending cancel coroutine.
	/// </summary>
	private void BankOnPurchaseCompleted(SocketEventData socketEventData)
	{
		InAppBilling.instance.IsProcessing = false;
		Ngui.gui.Waiting.IsVisibleLocked = false;
		Ngui.gui.Waiting.Visible = false;
		Ngui.gui.Waiting.SignVisible = false;
	}

	public void TestBuy(int proposalId, string internalTransactionId)
	{
		CoreBase.Server.Bank.TestPurchase(proposalId, internalTransactionId);
	}

	public void Buy(string productId, int proposalId, string internalTransactionId, string price, string currency)
	{
		// Only the proposal and transaction id reach the server; productId, price and currency are
		// ignored.
		CoreBase.Server.Bank.TestPurchase(proposalId, internalTransactionId);
	}

	public void Dispose()
	{
		CoreBase.Server.Bank.PurchaseCompleted -= BankOnPurchaseCompleted;
		CoreBase.Server.Bank.ProductList -= BankOnProductList;
	}
}
