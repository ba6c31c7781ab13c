/*
 * Shows one battle side as an alliance instead of a player: the alliance tag and name, its power,
 * and a crest built from a ';'-separated code. ShowAllianceInfo asks the game for that alliance's
 * data and waits on the server's AllianceInfo event. The handler unsubscribes itself on the first
 * reply and opens the enemy alliance panel, and Clean removes the handler if the block goes away
 * first. With no alliance (Id 0) the block shows the no-defenders text, and no info request is
 * made.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using UnityEngine;

public class ReportMailAlliance : ReportMailUser
{
	private readonly Property<bool> _privateHideCoordinatesProperty = new Property<bool>();
	private readonly Property<bool> _privateIsAllianceProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
	
	/// <summary>
	/// The default prefab is "User", so the block reuses the player block layout; -1 is passed
	/// through to ReportMailUser as its third argument.
	/// </summary>
	public ReportMailAlliance(bool attacker, string prefabName = "User") : base(attacker, prefabName, -1)
	{
	}

	public Property<bool> HideCoordinatesProperty { get { return _privateHideCoordinatesProperty; } }
	public bool HideCoordinates {
		get { return HideCoordinatesProperty.GetValue(); }
		set { HideCoordinatesProperty.SetValue(value); }
	}

	public Property<bool> IsAllianceProperty { get { return _privateIsAllianceProperty; } }
	public bool IsAlliance {
		get { return IsAllianceProperty.GetValue(); }
		set { IsAllianceProperty.SetValue(value); }
	}

	public Property<Texture2D> FormTextureProperty { get { return _privateFormTextureProperty; } }
	public Texture2D FormTexture {
		get { return FormTextureProperty.GetValue(); }
		set { FormTextureProperty.SetValue(value); }
	}

	public Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
	public Texture2D IconTexture {
		get { return IconTextureProperty.GetValue(); }
		set { IconTextureProperty.SetValue(value); }
	}

	public void ShowAllianceInfo()
	{
		if (Party.User.Alliance.Id == 0) {
			return;
		}

		// Removing before adding keeps a single subscription even if the button is pressed again
		// before a reply arrives.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
		CoreBase.Game.AllianceManager.GetAllianceInfo(Party.User.Alliance.Id);
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
	}

	private void EnemyAllianceInfoHandler(AllianceData alliance)
	{
		// One-shot: unsubscribing first means later AllianceInfo events do not reopen this panel.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
	
		var data = new PanelData();
		data.Set("allianceId", alliance.Id);
		data.Set("alliance", alliance);
	
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);	
		SoundManager.Instance.PlaySoundByName("alliance");
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		InitCrest(Party.User.Alliance.Gerb);
		
		HideCoordinates = true;
		IsAlliance = true;
		// InfoExists is true exactly when there is no alliance, which is the case that fills
		// InfoText below.
		InfoExists = Party.User.Alliance.Id == 0;

		if (Party.User.Alliance.Id != 0) {
			Nickname = "[" + Party.User.Alliance.Tag + "] " + Party.User.Alliance.Name;

			PowerLabel = Language.Stronghold_Dialog.Power;
			Power = Helper.FormatNumberWithSeparator(Party.User.PowerTotal, thousandsSeparator: ",");
			
			SetPower(Party.ReceivePower);
		}
		else {
			Nickname = string.Empty;
			PowerLabel = string.Empty;
			Power = string.Empty;

			InfoText = Language.ReportsMoreDetailed_Dialogs.NoDefenders;
		}
	}

	private void InitCrest(string crest)
	{
		// The crest code needs exactly four non-empty ';'-separated parts: icon, form, colour and
		// border, in that order. Each numeric part is shifted by one before lookup, so "3;0;5;1"
		// looks up icon 4, colour 6 and, inside that colour, form 1.
		var data = crest.Split(new[] { ';' });
		if (data.Length != 4) {
			return;
		}

		var crestIconSign = data[0];
		var crestFormSign = data[1];
		var crestColorSign = data[2];
		var crestBorderSign = data[3];

		if (crestIconSign.Length <= 0 || crestFormSign.Length <= 0 || crestColorSign.Length <= 0 || crestBorderSign.Length <= 0) {
			return;
		}
		
		// Convert.ToInt32 throws on non-numeric text, and nothing here catches it.
		var crestIconId = Convert.ToInt32(crestIconSign) + 1;
		
		if (!CoreBase.Game.Dictionary.AllianceCrestsIcons.ContainsKey(crestIconId)) {
			CoreBase.LogWarning("Error - can't find icon key " + crestIconId + " in crests collections!");
			return;
		}
		
		var icon = CoreBase.Game.Dictionary.AllianceCrestsIcons[crestIconId];
		var texturePath = icon.AssetId;
		// The icon is set before the colour and form checks, so a bad colour or form key leaves an
		// icon without a form texture.
		SetImage(IconTextureProperty, texturePath);

		var crestColorId = Convert.ToInt32(crestColorSign) + 1;
		
		if (!CoreBase.Game.Dictionary.AllianceCrestsColors.ContainsKey(crestColorId)) {
			CoreBase.LogWarning("Error - can't find color key " + crestColorId + " in crests collections!");
			return;
		}
		
		// Forms are looked up inside the chosen colour entry, so the form texture depends on both
		// parts.
		var crestColors = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[crestColorId];
		var formId = Convert.ToInt32(crestFormSign) + 1;

		if (!crestColors.Forms.ContainsKey(formId)) {
			CoreBase.LogWarning("Error - can't find form key " + formId + " in crests collections!");
			return;
		}
		
		var formTexturePath = (crestColors.Forms[formId]).AssetId;
		SetImage(FormTextureProperty, formTexturePath);
	}
}
