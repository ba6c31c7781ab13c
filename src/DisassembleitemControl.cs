/*
 * Content of the disassemble prompt. It shows the given text. On Yes it goes back twice, plays a
 * sound and asks the server to destroy the armor, by SlotId when it is equipped on the hero and by
 * Key otherwise. No plays a close sound and goes back once.
 */
using EZData;
using UnityEngine;

public class DisassembleitemControl : DynamicControl
{
	public DisassembleitemControl(Data.ArmorData data, string text, bool isEquiped) : base("DissasembleItemContent")
	{
		this._armorData = data;
		this._text = text;
		this._equiped = isEquiped;
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string InformationText
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.InformationText = this._text;
	}

	public void YesClick()
	{
		// Two Back calls pop two panels before the server request is sent.
		PanelManager.Back();
		PanelManager.Back();
		SoundManager.Instance.PlaySoundByName("thing_destroyed", false, string.Empty);
		if (this._equiped)
		{
			CoreBase.Server.Craft.DestoryArmorOnHero(CoreBase.Game.User.CurrentCityId, this._armorData.SlotId);
		}
		else
		{
			CoreBase.Server.Craft.DestroyArmor(CoreBase.Game.User.CurrentCityId, this._armorData.Key);
		}
	}

	public void NoClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
		PanelManager.Back();
	}

	private Data.ArmorData _armorData;

	private readonly string _text;

	private bool _equiped;

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
}
