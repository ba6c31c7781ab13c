/*
 * Implements IBilling with setup, purchase and subscription methods that do nothing. Its one
 * working member, FireOnBuyResponse, raises OnBuyResponse when a handler is attached.
 */
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings;

public class IosBilling : IBilling
{
	private bool _billingAvailable;

	private bool _gameConnected;

	public bool EnableLog = true;

	private readonly Dictionary<string, string> _productsDictionary = new Dictionary<string, string>();

	private int refreshTries;

	public event EmptyHandler OnPriceLoad;

	public event EmptyHandler OnBuyResponse;

	public void Init()
	{
	}

	public void Buy(string productId, int proposalId, string transactionId, string price, string currency)
	{
	}

	public void SubscribeEvents()
	{
	}

	public void UnsubscribeEvents()
	{
	}

	public void TestBuy(int proposalId, string internalTransactionId)
	{
	}

	public void Dispose()
	{
	}

	public void FireOnBuyResponse()
	{
		// An event with no handlers is null, and invoking it would throw, so it is checked first.
		if (this.OnBuyResponse != null)
		{
			this.OnBuyResponse();
		}
	}
}
