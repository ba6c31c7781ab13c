/*
 * Shows an item-style system mail. After the base text is built, CreateControls replaces Info and
 * fills an item name and image. For MemberAppointedWithTitle these show the alliance position
 * granted; for any other subtype they show a gift from the sending user. The block has a fixed
 * size of 768 by 525.
 */
using System;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;

public class ItemRecieveSystemMailControl : InfoSystemMailControl
{
	#region Constructor

	public ItemRecieveSystemMailControl()
		: base("ItemRecieveBlock")
	{
	}

	#endregion // Constructor

	#region Properties

	private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
	public EZData.Property<string> ItemNameProperty
	{
		get { return _privateItemNameProperty; }
	}
	public string ItemName
	{
		get { return ItemNameProperty.GetValue(); }
		set { ItemNameProperty.SetValue(value); }
	}

	private readonly EZData.Property<Texture2D> _privateItemImageProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> ItemImageProperty
	{
		get { return _privateItemImageProperty; }
	}
	public Texture2D ItemImage
	{
		get { return ItemImageProperty.GetValue(); }
		set { ItemImageProperty.SetValue(value); }
	}

	#endregion // Properties
	#region Methods

	protected virtual string FormatAllianceChangeRole()
	{
		// Uses System.Alliance directly rather than the Alliance fallback. It picks the template
		// by the subtype's numeric value.
		string rangName = "\n" + "[c6c2c2][" + this.System.Alliance.Tag + "] " + this.System.Alliance.Name + "[-]\n";
		return " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[(int)Mail.System.SubType], rangName) + "[-] ";
	}
	#endregion // Methods

	#region Overrides

	public override Point PreferableSize
	{
		get { return new Point(768, 525); }
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		// Both branches overwrite the Info that the base switch set.
		if (this.System.SubType == SystemMailType.MemberAppointedWithTitle)
		{
			Info = FormatAllianceChangeRole();
			// The member role's numeric value indexes both the position names here and the
			// position icons two lines below, so the two tables must line up.
			ItemName = (string)Language.Alliance_PlayerIn_Dialog.Positions[(int)this.System.Alliance.MemberRole];
			ItemName = ItemName.ToUpper();
			SetImage(ItemImageProperty, CoreBase.Game.Dictionary.AlliancePositinsIcons[(int)this.System.Alliance.MemberRole]);
		}
		else
		{
			// The gift branch takes item 120 from DataHelper whatever the subtype, and shows its
			// name and its icon URL.
			Info = String.Format(Language.MailMoreDetailed_Dialogs.PlayerSentYouGift, DataHelper.GetUserName(this.System.User));
			var item = DataHelper.GetItemInfo(120);
			ItemName = item.Name;
			SetImage(ItemImageProperty, item.IconURL);
		}
	}
	#endregion // Overrides
}
