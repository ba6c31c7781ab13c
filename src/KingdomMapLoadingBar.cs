/*
 * Shows a kingdom map loading bar while Inc calls outnumber Dec calls; hiding waits 0.3 seconds
 * after the count drops, and any Inc or Reset cancels that pending check.
 */
using System.Collections;
using UnityEngine;

public class KingdomMapLoadingBar : WidgetControl
{
	private int _counter;
	
	private IEnumerator _decCoroutine;
	
	
	public void Inc()
	{
		_counter++;
		UpdateVisible();
		StopDecCoroutine();
	}

	public void Dec()
	{
		_counter--;
		// Clamping at zero lets extra Dec calls happen without matching Inc calls.
		if(_counter < 0)
		{
			_counter = 0;
		}
		StopDecCoroutine();
		CoreBase.Instance.StartCoroutine(_decCoroutine = DecCoroutine());
	}

	public void Reset()
	{
		_counter = 0;
		UpdateVisible();
		StopDecCoroutine();
	}

	private void UpdateVisible()
	{
		Visible = _counter > 0;
	}

	private void StopDecCoroutine()
	{
		if(_decCoroutine != null)
		{
			CoreBase.Instance.StopCoroutine(_decCoroutine);
		}
		_decCoroutine = null;
	}
	
	private IEnumerator DecCoroutine()
	{
		yield return new WaitForSeconds(0.3f);
		UpdateVisible();
		StopDecCoroutine();
	}
	
	
}
