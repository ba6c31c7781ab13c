/*
 * Unity component that owns the platform billing object, the shared transaction id and the waiting
 * state around a purchase. Awake registers the instance as a static singleton that survives scene
 * loads, disposes any earlier billing object and creates an AndroidBilling. Init then enables the
 * component, initialises billing and hooks its price and buy-response events. OnEnable and
 * OnDisable subscribe and unsubscribe billing's own events. Buy passes the current transaction id
 * to billing and locks the waiting overlay until a buy response or a delayed cancel hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Braredex.Vikings;

public class InAppBilling : MonoBehaviour
{
	public static InAppBilling instance;

	protected bool _isProcessing;

	private IBilling billing;

	protected Coroutine _cancelProcessingCoroutine;

	public string AndroidKey = "YOUR_ANDROID_LICENSE_KEY";

	private static string currentTransactionId = string.Empty;

	public bool IsProcessing
	{
		get
		{
			return _isProcessing;
		}
		set
		{
			// Turning processing off stops a pending cancel coroutine, so it cannot fire a buy
			// response later for a purchase that has already finished.
			if (!value && _cancelProcessingCoroutine != null)
			{
				StopCoroutine(_cancelProcessingCoroutine);
				_cancelProcessingCoroutine = null;
			}
			_isProcessing = value;
		}
	}

	public bool PriceLoaded { get; private set; }

	private void Awake()
	{
		// The component starts disabled so that the enabled check in Init can tell whether setup
		// has already run.
		base.enabled = false;
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(instance.gameObject);
		if (billing != null)
		{
			billing.OnPriceLoad -= PriceLoadHandler;
			billing.UnsubscribeEvents();
			billing.Dispose();
			billing = null;
		}
		PriceLoaded = false;
		billing = new AndroidBilling(AndroidKey);
	}

	private void PriceLoadHandler()
	{
		PriceLoaded = true;
	}

	private void OnBuyResponseHandler()
	{
		Ngui.gui.Waiting.IsVisibleLocked = false;
		Ngui.gui.Waiting.Visible = false;
		Ngui.gui.Waiting.SignVisible = false;
	}

	public void Init()
	{
		// Runs only while billing exists and the component is disabled, so repeated Init calls
		// neither re-initialise billing nor add the handlers twice.
		if (!(billing == null) && !base.enabled)
		{
			// Enabling an active component makes Unity call OnEnable at once, so billing's
			// SubscribeEvents runs before billing.Init.
			base.enabled = true;
			billing.Init();
			billing.OnPriceLoad += PriceLoadHandler;
			billing.OnBuyResponse += OnBuyResponseHandler;
		}
	}

	public void Buy(string itemId, int proposalId, string currentPrice, string currentCurrency)
	{
		CoreBase.Log("InAppBilling.Buy: {0}", billing);
		if (!(billing == null))
		{
			billing.Buy(itemId, proposalId, GetTransactionId(), currentPrice, currentCurrency);
			Ngui.gui.Waiting.IsVisibleLocked = true;
			Ngui.gui.Waiting.Visible = true;
			Ngui.gui.Waiting.SignVisible = true;
		}
	}

	private void OnEnable()
	{
		if (!(billing == null))
		{
			billing.SubscribeEvents();
		}
	}

	private void OnDisable()
	{
		if (!(billing == null))
		{
			billing.UnsubscribeEvents();
		}
	}

	public static string GenerateNewTransactionId()
	{
		currentTransactionId = GenerateTransactionId();
		return currentTransactionId;
	}

	public static string GetTransactionId()
	{
		// Creates an id lazily on first use, so reports sent before any deposit trigger still
		// carry one.
		if (string.IsNullOrEmpty(currentTransactionId))
		{
			GenerateNewTransactionId();
		}
		return currentTransactionId;
	}

	public static void CancelProcessing()
	{
		if (instance != null)
		{
			instance.CancelProcessingInternal();
		}
	}

	protected void CancelProcessingInternal()
	{
		// Acts only while processing. Starting again replaces any pending coroutine, so the 5
		// second delay counts from the latest call.
		if (instance.IsProcessing)
		{
			if (_cancelProcessingCoroutine != null)
			{
				StopCoroutine(_cancelProcessingCoroutine);
			}
			_cancelProcessingCoroutine = StartCoroutine(CancelProcessingCoroutine());
		}
	}

	protected IEnumerator CancelProcessingCoroutine()
	{
		yield return new WaitForSeconds(5f);
		_cancelProcessingCoroutine = null;
		// Clears processing, then asks billing to raise its buy response, which
		// OnBuyResponseHandler turns into hiding the waiting overlay.
		IsProcessing = false;
		if (billing != null)
		{
			billing.FireOnBuyResponse();
		}
	}

	private static string GenerateTransactionId()
	{
		int id = CoreBase.Game.User.Id;
		MD5 mD = MD5.Create();
		// The hash input joins the user id, the seconds since startup and a random integer from 0
		// up to, but not including, 100000000.
		string s = string.Concat(id.ToString(), Time.realtimeSinceStartup, global::UnityEngine.Random.Range(0, 100000000));
		byte[] array = mD.ComputeHash(Encoding.UTF8.GetBytes(s));
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < array.Length; i++)
		{
			// Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a 32-character id.
			stringBuilder.Append(array[i].ToString("x2"));
		}
		return stringBuilder.ToString();
	}
}
