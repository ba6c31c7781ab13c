/*
 * Reports each step of an in-app purchase to the server's bank API, tagging every report with the
 * transaction id that InAppBilling holds. A trigger (what led to the purchase) can be stored with
 * SetTriggerType and sent later by the parameterless DepositTriggerEvent, or passed straight to
 * the overload that takes it. Both deposit calls start a fresh transaction id before reporting.
 * The bank window, send and result events that follow reuse that id. TransactionResultEvent
 * reports the result first and then rotates the id, so the next purchase flow starts under a new
 * one.
 */
using Braredex.Vikings;
using Braredex.Vikings.Server.API;
using SimpleJson;

public class BillingStatistics
{
	/// <summary>
	/// Holds the trigger from SetTriggerType until the parameterless DepositTriggerEvent sends it
	/// and resets it.
	/// </summary>
	private static Braredex.Vikings.Server.API.TriggerType lastTriggerType;

	private static string[] lastTriggerIds;

	public static void SetTriggerType(Braredex.Vikings.Server.API.TriggerType type, params string[] triggerTypeIds)
	{
		lastTriggerType = type;
		lastTriggerIds = triggerTypeIds;
	}

	public static void DepositTriggerEvent()
	{
		InAppBilling.GenerateNewTransactionId();
		// If SetTriggerType was not called first, the enum's default value and a null id array are
		// sent.
		CoreBase.Server.Bank.DepositTrigger(InAppBilling.GetTransactionId(), (int)lastTriggerType, lastTriggerIds);
		lastTriggerType = default(Braredex.Vikings.Server.API.TriggerType);
		lastTriggerIds = null;
	}

	public static void DepositTriggerEvent(Braredex.Vikings.Server.API.TriggerType type, params string[] triggerTypeIds)
	{
		InAppBilling.GenerateNewTransactionId();
		CoreBase.Server.Bank.DepositTrigger(InAppBilling.GetTransactionId(), (int)type, triggerTypeIds);
		// Clears any stored trigger even though the arguments were sent instead, so a later
		// parameterless call cannot resend a stale one.
		lastTriggerType = default(Braredex.Vikings.Server.API.TriggerType);
		lastTriggerIds = null;
	}

	public static void BankWindowSelectEvent(string offerId, int offerPosition, int refreshClicksCount, JSONArray jsonOffers)
	{
		CoreBase.Server.Bank.BankWindow(InAppBilling.GetTransactionId(), offerId, offerPosition, CoreBase.GuiManager.CurrentLocation.ToString(), 2, refreshClicksCount, jsonOffers);
	}

	public static void BankWindowCloseEvent(int refreshClicksCount, JSONArray jsonOffers)
	{
		CoreBase.Server.Bank.BankWindowClose(InAppBilling.GetTransactionId(), CoreBase.GuiManager.CurrentLocation.ToString(), 1, refreshClicksCount, jsonOffers);
	}

	public static void SendTransactionEvent(string offerId, int offerPosition)
	{
		CoreBase.Server.Bank.SendTransaction(InAppBilling.GetTransactionId(), offerId, offerPosition);
	}

	public static void SendTransactionEvent_v2(string offerId, int offerPosition, string price, string currency, string oldPrice)
	{
		CoreBase.Server.Bank.SendTransaction(InAppBilling.GetTransactionId(), offerId, offerPosition, price, currency, oldPrice);
	}

	public static void TransactionResultEvent(int transactionStatus)
	{
		CoreBase.Server.Bank.TransactionResult(InAppBilling.GetTransactionId(), transactionStatus);
		// The id is rotated only after the report, so the result is still tagged with the finished
		// transaction's id.
		InAppBilling.GenerateNewTransactionId();
	}
}
