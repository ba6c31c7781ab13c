/*
 * Simple rename view: it starts with the current name, and Click trims the name, ignores empty
 * input or a pending server command, sends ChangeName with false and closes every panel without
 * waiting for the result.
 */
using EZData;
using Server;
using UnityEngine;

public class ChangePlayerNameBlockOld : DynamicControl
{
	public ChangePlayerNameBlockOld() : base("ChangePlayerName/Main")
	{
		FirstName = CoreBase.Game.User.Name;
	}

	private readonly Property<string> _privateFirstNameProperty = new Property<string>();
	public Property<string> FirstNameProperty
	{
		get
		{
			return this._privateFirstNameProperty;
		}
	}

	public string FirstName
	{
		get
		{
			return this.FirstNameProperty.GetValue();
		}

		set
		{
			this.FirstNameProperty.SetValue(value);
		}
	}

	public void Click()
	{
		FirstName = FirstName.Trim();

		if (string.IsNullOrEmpty(FirstName))
			return;

		if (BasePlugin.IsWaitCommand)
			return;

		CoreBase.Server.User.ChangeName(FirstName, false);

		PanelManager.CloseAll();
	}
}
