/*
 * Shows a countdown to a maintenance start time, refreshed once per second. The constructor takes
 * the target time, and CreateControls starts a coroutine on CoreBase.Game that rewrites TimeText
 * from the server clock on each tick. An EngineeringWorksAlert from the server moves the target
 * time. Clean stops the coroutine and removes the event handler.
 */
using System;
using System.Collections;
using Data;
using UnityEngine;

public class EngineeringWorksContent : DynamicControl
{
	#region Properties

	private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTextTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CloseButtonTextProperty { get { return _privateCloseButtonTextProperty; } }

	public string CloseButtonText
	{
		get
		{
			return CloseButtonTextProperty.GetValue();
		}
		set
		{
			CloseButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TextTextProperty { get { return _privateTextTextProperty; } }

	public string TextText
	{
		get
		{
			return TextTextProperty.GetValue();
		}
		set
		{
			TextTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeTextProperty { get { return _privateTimeTextProperty; } }

	public string TimeText
	{
		get
		{
			return TimeTextProperty.GetValue();
		}
		set
		{
			TimeTextProperty.SetValue(value);
		}
	}

	#endregion

	/// <summary>
	/// Target moment in local time, compared with server time converted by the same
	/// Helper.UnixTimeToLocal.
	/// </summary>
	private DateTime _engineeringWorksAlertTime;
	private Coroutine _coroutine;

	public EngineeringWorksContent(DateTime engineeringWorksAlertTime) : base("EngineeringWorksContent")
	{
		_engineeringWorksAlertTime = engineeringWorksAlertTime;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CloseButtonText = Language.Common.Close;
		TextText = Language.GameMaintenance.GameMaintenance_Text;
		StartUpdateCoroutine();

		CoreBase.Server.Game.EngineeringWorksAlert += EngineeringWorksAlertHandler;
	}

	/// <summary>
	/// Recomputes the target as current server time plus SecondsToStart; for example, 300 puts it
	/// five minutes after now. The running coroutine shows the new value on its next tick.
	/// </summary>
	private void EngineeringWorksAlertHandler(EngineeringWorksData data)
	{
		_engineeringWorksAlertTime = Helper.UnixTimeToLocal((uint)CoreBase.Game.ServerTime).AddSeconds(data.SecondsToStart);
	}

	public override void Clean()
	{
		base.Clean();
		StopUpdateCoroutine();
		CoreBase.Server.Game.EngineeringWorksAlert -= EngineeringWorksAlertHandler;
	}

	/// <summary>
	/// The null check keeps a second call from starting a parallel loop.
	/// </summary>
	private void StartUpdateCoroutine()
	{
		if (_coroutine == null)
			_coroutine = CoreBase.Game.StartCoroutine(UpdateCoroutine());
	}

	private void StopUpdateCoroutine()
	{
		if (_coroutine != null)
			CoreBase.Game.StopCoroutine(_coroutine);
		_coroutine = null;
	}

	/// <summary>
	/// This loop never ends on its own; only StopUpdateCoroutine ends it, which is why Clean has to
	/// run.
	/// </summary>
	private IEnumerator UpdateCoroutine()
	{
		while (true)
		{
			UpdateData();
			yield return new WaitForSeconds(1f);
		}
	}

	private void UpdateData()
	{
		var serverTime = Helper.UnixTimeToLocal((uint)CoreBase.Game.ServerTime);
		var timeSpan = _engineeringWorksAlertTime - serverTime;
		// Once the target has passed, the difference is negative and is clamped to 0, so the
		// display stays at zero.
		TimeText = Helper.SecondsToString(Math.Max(0, timeSpan.TotalSeconds), " ");
	}

	public void CloseButtonClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Close(ParentPanel);
	}
}
