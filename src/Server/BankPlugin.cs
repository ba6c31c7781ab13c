/*
 * The constructor maps incoming bank and payment codes to private handlers, which wrap the payload
 * or pass it raw and raise public events. The public methods report receipts, bank window views,
 * transactions and triggers to the server with SendAndWait. Many requests include "cts", the
 * current UTC time in milliseconds since the Unix epoch, sent as a string. TransactionResult takes
 * its offer fields from BankOffer statics, so it sends whatever those hold at call time.
 */
using System;
using System.Collections.Generic;
using Data;

namespace Server
{
	public class BankPlugin : BasePlugin
	{		
		public const string BANK_ADD 					= "bnk.add";
		public const string BANK_UPDATE 				= "bnk.upd";
		public const string SHOW_PROPOSAL 				= "bnk.shw";
		public const string PURCHASE 					= "act.gpp";
		public const string PURCHASE_AMAZON_V2			= "act.azp";
		public const string PURCHASE_V2					= "act.gpp2";
		public const string PURCHASE_IOS 				= "act.asp";
		public const string PURCHASE_IOS_V2				= "act.asp2";
		public const string PURCHASE_IOS_V3				= "act.asp3";
		public const string PURCHASE_IOS_UNKNOWN		= "act.unk";
		public const string PURCHASE_COMPLETE 				= "pmn.suc";
		public const string PRODUCT_LIST 				= "prd.add";
		public const string CONSUME_PURCHASE_SUCCESS 	= "pmn.sio";
		public const string CONSUME_PURCHASE_FAILED 	= "pmn.fio";
		public const string DEPOSIT_TRIGGER				= "bit.ddt";
		public const string BANK_WINDOW					= "bit.dbw";
		public const string SEND_TRANSACTION			= "bit.dst";
		public const string SEND_TRANSACTION_V2			= "bit.dst2";
		public const string TRANSACTION_RESULT			= "bit.dtr";
		public const string TRANSACTION_RESULT_V2		= "bit.dtr2";
		public const string REFRESH_OFFERS				= "act.rfp";
		public const string AMAZON_TEST_PURCHASE		= "adm.ztp";
		public const string ANDROID_TEST_PURCHASE		= "adm.gtp";
		public const string IOS_TEST_PURCHASE			= "adm.atp";
		public const string GP_FREE_OFFER				= "act.fpp";

		public BankPlugin(ServerController server)
		{
			// Only incoming codes are registered here. The purchase, window and transaction
			// request codes are sent without listeners in this class.
			server.AddServerEventListener(BANK_ADD,    BankAddHandler);
			server.AddServerEventListener(BANK_UPDATE, BankUpdateHandler);
			server.AddServerEventListener(SHOW_PROPOSAL, ShowProposalHandler);
			server.AddServerEventListener(PURCHASE_COMPLETE, PurchaseHandler);
			server.AddServerEventListener(PRODUCT_LIST, ProductListHandler);
			server.AddServerEventListener(CONSUME_PURCHASE_SUCCESS, ConsumeSuccessHandler);
			server.AddServerEventListener(CONSUME_PURCHASE_FAILED, ConsumeFailedHandler);
		}
		
		public event ParameterHandler<BankEventData> Added;
		public event ParameterHandler<BankEventData> Changed;
		public event ParameterHandler<int> ShowProposal;
		public event ParameterHandler<SocketEventData> PurchaseCompleted;
		public event ParameterHandler<BankProductEventData> ProductList;

		public event ParameterHandler<int> ConsumeFailed;
		public event ParameterHandler<SocketEventData> ConsumeSuccess;

		public void RefreshOffers()
		{
			SendAndWait(RequestBuilder.Build(REFRESH_OFFERS));
		}

		public void ConfirmPurchaseAmazon(string receiptId, string userId, string internalTransactId, string sessionId, int proposalId, string localPrice, string marketPlace, bool isFail = false)
		{
			RequestBuilder request = RequestBuilder.Build(PURCHASE_AMAZON_V2)
					.AddParam("r", receiptId)
					.AddParam("aui", userId)
					.AddParam("iti", internalTransactId)
					.AddParam("sid", sessionId)
					.AddParam("pl", localPrice)
					.AddParam("cl", marketPlace)
					.AddParam("fp", isFail)
					.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString());
			
			// "pid" is added only for positive ids, so 0 or a negative value leaves the field out
			// entirely.
			if (proposalId > 0) request.AddParam("pid", proposalId);
			
			SendAndWait(request);
		}

		public void ConfirmPurchase(string sig, string receipt, string internalTransactId, string sessionId, List<int> proposalId = null)
		{
			string reguestType = string.Empty;
			// The request code is always PURCHASE_V2, whatever arguments are given.
			reguestType = PURCHASE_V2;
			
			var request = RequestBuilder.Build(reguestType)
					.AddParam("r", receipt)
					.AddParam("iti", internalTransactId)
					.AddParam("sid", sessionId)
					.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString());

			// The signature is appended after the receipt, ids and timestamp, in its own "sig"
			// field.
			request.AddParam("sig", sig);

			SendAndWait(request);
		}

		//test purchase
		public void TestPurchase(int proposalId, string internalTransactionId)
		{
			CoreBase.Log("TestPurchase");
		}
		
		
		public void DepositTrigger(string internalTransactionId, int triggerType, string[] triggerIds)
		{
			SendAndWait(RequestBuilder.Build(DEPOSIT_TRIGGER)
						.AddParam("trt", triggerType)
						.AddParam("tti", string.Join(",", triggerIds == null ? new string[0]: triggerIds))
						.AddParam("iti", internalTransactionId)
						.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString())
						);
		}
		
		public void BankWindow(string internalTransactionId, string offerId, int offerPosition, string playerLocation, int actionId, int refreshClicksCount, SimpleJson.JSONArray jsonOffers)
		{
			
			// BankWindow and BankWindowClose both send BANK_WINDOW. The close variant differs only
			// by leaving out the selected offer "soi" and its position "sop".
			SendAndWait(RequestBuilder.Build(BANK_WINDOW)
					.AddParam("soi", offerId)
					.AddParam("sop", offerPosition)
					.AddParam("iti", internalTransactionId)
					.AddParam("aid", actionId)
					.AddParam("pln", playerLocation)
					.AddParam("ucnt", refreshClicksCount)
					.AddParam("ofs", jsonOffers)
					.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString())
					);
		}
		
		public void BankWindowClose(string internalTransactionId, string playerLocation, int actionId, int refreshClicksCount, SimpleJson.JSONArray jsonOffers)
		{			
			SendAndWait(RequestBuilder.Build(BANK_WINDOW)
					.AddParam("iti", internalTransactionId)
					.AddParam("aid", actionId)
					.AddParam("pln", playerLocation)
					.AddParam("ucnt", refreshClicksCount)
					.AddParam("ofs", jsonOffers)
					.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString())
					);
		}
		
		public void SendTransaction(string internalTransactionId, string offerId, int offerPosition)
		{
			// The three-argument overload sends SEND_TRANSACTION with no price, currency or
			// timestamp.
			SendAndWait(RequestBuilder.Build(SEND_TRANSACTION)
						.AddParam("iti", internalTransactionId)
						.AddParam("oid", offerId)
						.AddParam("opn", offerPosition)
						);
		}

		public void SendTransaction(string internalTransactionId, string offerId, int offerPosition, string price, string currency, string oldPrice)
		{
			// The six-argument overload switches to SEND_TRANSACTION_V2 and adds currency, price,
			// old price and "cts".
			SendAndWait(RequestBuilder.Build(SEND_TRANSACTION_V2)
						.AddParam("iti", internalTransactionId)
						.AddParam("oid", offerId)
						.AddParam("opn", offerPosition)

						.AddParam("c", currency)
						.AddParam("p", price)
						.AddParam("po", oldPrice)

						.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString())
						);
		}
		
		public void TransactionResult(string internalTransactionId, int transactionStatus)
		{
			// Always reports under the V2 code. Offer id, currency and price come from BankOffer's
			// static last-offer fields rather than from arguments.
			SendAndWait(RequestBuilder.Build(TRANSACTION_RESULT_V2)
						.AddParam("iti", internalTransactionId)
						.AddParam("sts", transactionStatus)
						.AddParam("oid", BankOffer.LastOfferID)
						.AddParam("c", BankOffer.LastOfferCurrency)
						.AddParam("p", BankOffer.LastOfferPrice)
						.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString())
						);
		}

		public void FreeOfferTransaction(int proposelId)
		{
			var request = RequestBuilder.Build(GP_FREE_OFFER);
			// The proposal id is sent under the key "pig".
			request.AddParam("pig", proposelId);
			SendAndWait(request);
		}

		private void ConsumeSuccessHandler(SocketEventData data)
		{
			if (ConsumeSuccess != null) ConsumeSuccess(data);
		}
		private void ConsumeFailedHandler(SocketEventData data)
		{
			// Only the integer "st" field is passed on, whereas ConsumeSuccess receives the whole
			// SocketEventData.
			if (ConsumeFailed != null) ConsumeFailed(data.GetInt("st"));
		}


		private void BankAddHandler(SocketEventData data)
		{
			if (Added != null) Added(new BankEventData(data));
		}
		
		private void BankUpdateHandler(SocketEventData data)
		{
			if (Changed != null) Changed(new BankEventData(data));
		}
		
		private void ShowProposalHandler(SocketEventData data)
		{
			// Forwards the proposal id from the "ppi" field as an int.
			if (ShowProposal != null) ShowProposal(data.Data["ppi"].AsInt);
		}
		
		private void PurchaseHandler(SocketEventData data)
		{
			if (PurchaseCompleted != null) PurchaseCompleted(data);
		}
		
		private void ProductListHandler(SocketEventData data)
		{
			if (ProductList != null) ProductList(new BankProductEventData(data));
		}
	}
}
