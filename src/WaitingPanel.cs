/*
 * Shows a waiting panel while server commands are pending. Between GameStarted and GameStopped it
 * handles BasePlugin.Waiting, showing the panel when a command starts and hiding it for any other
 * waiting type. Each start also launches two coroutines on CoreBase.Instance: one reveals the wait
 * sign after 3 seconds, the other reports a connection error after 30 seconds. Any later waiting
 * notification or a game stop cancels them.
 */
using System.Collections;
using EZData;
using Server;
using UnityEngine;

public class WaitingPanel : Control
{
	/// <summary>
	/// While true, waiting notifications are ignored; a game stop clears it.
	/// </summary>
	public bool IsVisibleLocked;

	private IEnumerator _waitSignCoroutine;

	private IEnumerator _waitTimeoutCoroutine;

	private readonly Property<bool> _privateSignVisibleProperty = new Property<bool>();

	public Property<bool> SignVisibleProperty => this._privateSignVisibleProperty;

	public bool SignVisible
	{
		get
		{
			return this.SignVisibleProperty.GetValue();
		}
		set
		{
			this.SignVisibleProperty.SetValue(value);
		}
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.GameStarted += GameStartedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	private void GameStartedHandler()
	{
		BasePlugin.Waiting += WaitCommandHandler;
		SignVisible = false;
	}

	private void GameStoppedHandler()
	{
		BasePlugin.Waiting -= WaitCommandHandler;
		IsVisibleLocked = false;
		Visible = false;
		SignVisible = false;
		StopWaitingCoroutine();
	}

	private void WaitCommandHandler(string command, CommandWaitingType type, int error)
	{
		// Commands starting with either listed prefix never affect the panel. Any other
		// notification first stops the running timers, so only a start notification restarts them,
		// counting from zero.
		if (!command.StartsWith("act.sca") && !command.StartsWith("act.kns") && !IsVisibleLocked)
		{
			CoreBase.LogVerbose2("WaitingPanel: type={0}, command={1}", type, command);
			Visible = (type == CommandWaitingType.Start);
			SignVisible = false;
			StopWaitingCoroutine();
			if (type == CommandWaitingType.Start)
			{
				StartWaitingCoroutine();
			}
		}
	}

	private void StopWaitingCoroutine()
	{
		if (this._waitSignCoroutine != null)
		{
			CoreBase.Instance.StopCoroutine(this._waitSignCoroutine);
		}
		this._waitSignCoroutine = null;
		if (this._waitTimeoutCoroutine != null)
		{
			CoreBase.Instance.StopCoroutine(this._waitTimeoutCoroutine);
		}
		this._waitTimeoutCoroutine = null;
	}

	private void StartWaitingCoroutine()
	{
		this._waitSignCoroutine = WaitSignCoroutine();
		CoreBase.Instance.StartCoroutine(this._waitSignCoroutine);
		this._waitTimeoutCoroutine = WaitTimeoutCoroutine();
		CoreBase.Instance.StartCoroutine(this._waitTimeoutCoroutine);
	}

	private IEnumerator WaitSignCoroutine()
	{
		yield return new WaitForSeconds(3f);
		// Clearing the field when the coroutine finishes keeps StopWaitingCoroutine from stopping
		// a coroutine that has already ended.
		this._waitSignCoroutine = null;
		SignVisible = true;
	}

	private IEnumerator WaitTimeoutCoroutine()
	{
		yield return new WaitForSeconds(30f);
		this._waitTimeoutCoroutine = null;
		CoreBase.Game.ConnectionError("Connection lost", string.Empty);
	}
}
