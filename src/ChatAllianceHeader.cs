/*
 * Chat header for one alliance, exposing its name, crest icon and form texture as bindable
 * properties filled from the alliance's Gerb string.
 */
using System;
using EZData;
using UnityEngine;

public class ChatAllianceHeader : DynamicControl
{
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>((Texture2D)null);
	private readonly Property<string> _privateNameProperty = new Property<string>((string)null);
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>((Texture2D)null);
	private readonly Data.AllianceData _allianceData;

	public ChatAllianceHeader(Data.AllianceData allianceData)
		: base("ChatPanel/AllianceHeader") {
		this._allianceData = allianceData;
		this.Name = this._allianceData.Name;
	}

	public Property<Texture2D> IconProperty => this._privateIconProperty;

	public Texture2D Icon {
		get => this.IconProperty.GetValue();
		set => this.IconProperty.SetValue(value);
	}

	public Property<string> NameProperty => this._privateNameProperty;

	public string Name {
		get => this.NameProperty.GetValue();
		set => this.NameProperty.SetValue(value);
	}

	public Property<Texture2D> FormTextureProperty => this._privateFormTextureProperty;

	public Texture2D FormTexture {
		get => this.FormTextureProperty.GetValue();
		set => this.FormTextureProperty.SetValue(value);
	}

	protected override void CreateControls() {
		base.CreateControls();
		// Gerb is split on ';' and needs at least four fields; with fewer, the images stay unset.
		// Each parsed number is looked up one key higher, e.g. "3;0;5;x" gives icon key 4, color
		// key 6 and form key 1 inside that color.
		string[] strArray = this._allianceData.Gerb.Split(new char[1]
			{
				';'});
		if (strArray.Length < 4)
			return;
		string str1 = strArray[1];
		string str2 = strArray[2];
		// Convert.ToInt32 throws on a non-numeric field.
		string assetId1 = CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(strArray[0]) + 1].AssetId;
		this.SetImage(this.IconProperty, assetId1, false);
		// Field 2 picks the color, and field 1 picks the form within that color's Forms.
		CrestColor crestColor = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(str2) + 1];
		string assetId2 = crestColor.Forms[Convert.ToInt32(str1) + 1].AssetId;
		this.SetImage(this.FormTextureProperty, assetId2, false);
		this.Name = this._allianceData.Name;
	}
}
