/*
 * Bindable info-text control for dignity tabs; the dignity list sets its text to the wording that
 * matches its mode.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WonderDignityTabInfo : DynamicControl
{
	private readonly Property<string> _privateInfoProperty = new Property<string>();

	public WonderDignityTabInfo() : base("WorldWonder/WorldWonderTabInfo") { }
	
	public Property<string> InfoProperty { get { return this._privateInfoProperty; } }
	public string Info
	{
		get { return this.InfoProperty.GetValue(); }
		set { this.InfoProperty.SetValue(value); }
	}
}
