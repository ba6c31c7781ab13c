/*
 * Shows wonder and dignity system mails. After the base switch, CreateControls writes Info for the
 * wonder subtypes. It then uses the subtype to decide whether coordinates, avatar and dignity
 * corners show, where the icon sits, which icon loads and how tall the prefab is. The occupation
 * and transfer notifications get coordinates and a height of 350, the others 312, and
 * PreferableSize repeats that rule. The two dignity-finished subtypes show the leader's avatar;
 * clicking it requests statistics and opens the enemy-player panel when they arrive.
 */
using EZData;
using System;
using System.Collections.Generic;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;

public class WonderInfoSystemMailControl : InfoSystemMailControl
{
	#region Constructor

	/// <summary>
	/// A null or empty prefab name falls back to "InfoWonderBlock".
	/// </summary>
	public WonderInfoSystemMailControl(string prefab = null)
		: base(string.IsNullOrEmpty(prefab) ? "InfoWonderBlock" : prefab)
	{

	}

	#endregion // Constructor

	#region Properties

	private readonly Property<bool> _privateAvatarVisibleProperty = new Property<bool>();
	public Property<bool> AvatarVisibleProperty
	{
		get { return _privateAvatarVisibleProperty; }
	}
	public bool AvatarVisible
	{
		get { return AvatarVisibleProperty.GetValue(); }
		set { AvatarVisibleProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
	public Property<Texture2D> AvatarProperty
	{
		get { return _privateAvatarProperty; }
	}
	public Texture2D Avatar
	{
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateIconPositionProperty = new Property<Vector3>();
	public Property<Vector3> IconPositionProperty
	{
		get { return _privateIconPositionProperty; }
	}
	public Vector3 IconPosition
	{
		get { return IconPositionProperty.GetValue(); }
		set { IconPositionProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty
	{
		get { return _privateIconProperty; }
	}
	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}

	/// <summary>
	/// Map coordinates shown for the two notification subtypes. CoordsClick reads the coordinates
	/// from System, not from these properties.
	/// </summary>
	private readonly Property<int> _privatePositionXProperty = new Property<int>();
	public Property<int> PositionXProperty
	{
		get { return _privatePositionXProperty; }
	}
	public int PositionX
	{
		get { return PositionXProperty.GetValue(); }
		set { PositionXProperty.SetValue(value); }
	}

	private readonly Property<int> _privatePositionYProperty = new Property<int>();
	public Property<int> PositionYProperty
	{
		get { return _privatePositionYProperty; }
	}
	public int PositionY
	{
		get { return PositionYProperty.GetValue(); }
		set { PositionYProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateCoordsVisibleProperty = new Property<bool>();
	public Property<bool> CoordsVisibleProperty
	{
		get { return _privateCoordsVisibleProperty; }
	}
	public bool CoordsVisible
	{
		get { return CoordsVisibleProperty.GetValue(); }
		set { CoordsVisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Height bound by the prefab: 350 with coordinates and 312 without. It is assigned just before
	/// UpdateVerticalLayout runs.
	/// </summary>
	private readonly Property<int> _privatePrefabHeightProperty = new Property<int>();
	public Property<int> PrefabHeightProperty
	{
		get { return _privatePrefabHeightProperty; }
	}
	public int PrefabHeight
	{
		get { return PrefabHeightProperty.GetValue(); }
		set { PrefabHeightProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateDignityCornersVisibleProperty = new Property<bool>();
	public Property<bool> DignityCornersVisibleProperty
	{
		get { return _privateDignityCornersVisibleProperty; }
	}
	public bool DignityCornersVisible
	{
		get { return DignityCornersVisibleProperty.GetValue(); }
		set { DignityCornersVisibleProperty.SetValue(value); }
	}

	#endregion // Properties
	#region Methods

	public void AvatarClick()
	{
		// Removing the handler before adding it keeps a single subscription; the handler removes
		// itself once statistics arrive.
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
		CoreBase.Game.EnemyManager.StatisticReceived += StatisticReceived;
		CoreBase.Game.EnemyManager.RequestStatistic(Mail.System.DignityApplyLeader.Id);
	}

	public void CoordsClick()
	{
		// Builds the target point from the mail's X, Y and kingdom id, then moves the map there.
		CoreBase.Game.KingdomManager.NavigateToLocation(new Point(this.System.PositionX, this.System.PositionY, this.System.KingdomId), true);
	}

	protected virtual int GetIconY()
	{
		return 0;
	}

	/// <summary>
	/// Shifts the icon 90 units left for the two dignity-finished subtypes, which also show the
	/// avatar. Every other subtype keeps x at 0.
	/// </summary>
	protected virtual int GetIconX()
	{
		return this.System.SubType == SystemMailType.DignityOccupationFinished 
			 || this.System.SubType == SystemMailType.DignityTransferFinished
			? -90 : 0;
	}

	/// <summary>
	/// Looks up the kingdom by the mail's KingdomId, takes its wonder type, and returns that
	/// wonder's small mail icon.
	/// </summary>
	protected virtual string GetWonderIcon()
	{
		return CoreBase.Game.Dictionary.Wonders[CoreBase.Game.KingdomManager.KingdomsById[this.System.KingdomId].WonderType].EmailIconSmall;
	}
	

	#endregion // Methods
		#region Overrides

	protected override void CreateControls()
	{
		base.CreateControls();
		switch (this.System.SubType)
		{
			case SystemMailType.NewWonderHasEmerging:
				// These subtypes index the message table by their own numeric value and substitute
				// nothing into the template.
				Info = " [838181]" + (string)Language.Types_Of_System_Messages.Message[(int)this.System.SubType] + "[-] ";
				break;
			case SystemMailType.WonderOccupationNotification:
				Info = " [838181]" + (string)Language.Types_Of_System_Messages.Message[(int)this.System.SubType] + "[-] ";
				PositionX = this.System.PositionX;
				PositionY = this.System.PositionY;
				break;
			case SystemMailType.WonderTransferNotification:
				Info = " [838181]" + (string)Language.Types_Of_System_Messages.Message[(int)this.System.SubType] + "[-] ";
				PositionX = this.System.PositionX;
				PositionY = this.System.PositionY;
				break;
			case SystemMailType.WonderTransferFailed:
				// Starts with the open label. The two checks replace it for a blockaded or a
				// protected wonder; any other state keeps the open label.
				string state = Language.Locations_Dialog.Open;
				if (this.System.WonderState == Dictionary.WonderLocationState.Blockaded) state = Language.Locations_Dialog.Siege;
				if (this.System.WonderState == Dictionary.WonderLocationState.Protected) state = Language.Locations_Dialog.UnderProtection;
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[(int)this.System.SubType],
				                      "[c6c2c2]" + state + "[-]") + "[-] ";
				break;
			case SystemMailType.DignityOccupationFinished:
				Info = " [838181]" + (string)Language.Types_Of_System_Messages.Message[(int)this.System.SubType] + "[-]";
				break;
			case SystemMailType.DignityTransferFinished:
				// Unlike the other cases, this one uses template 26 and reads the Value of the
				// table entries. The title name is indexed by DignityId.
				Info = " [838181]" + String.Format(Language.Types_Of_System_Messages.Message[26].Value,
				                      "[c6c2c2]" + Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)this.System.DignityId].Value + "[-]") + "[-] ";
				break;
		}
		// True only for the occupation and transfer notifications, which are also the cases that
		// set PositionX and PositionY above.
		CoordsVisible = (this.System.SubType == SystemMailType.WonderOccupationNotification)
			|| (this.System.SubType == SystemMailType.WonderTransferNotification);
		// For example, DignityTransferFinished gives (-90, 0, 0) and WonderTransferFailed gives
		// (0, 0, 0); z is 0 because only two arguments are passed.
		IconPosition = new Vector3(GetIconX(), GetIconY());
		if (this.System.SubType != SystemMailType.DignityOccupationFinished 
			&& this.System.SubType != SystemMailType.DignityTransferFinished)
		{
			AvatarVisible = false;
		}
		else
		{
			AvatarVisible = true;
			LoadAvatar();
		}
		// DignityTransferFinished shows the dignity's image. Every other subtype shows the wonder
		// icon, which depends on the mail's KingdomId.
		SetImage(IconProperty, this.System.SubType == SystemMailType.DignityTransferFinished ?
							  CoreBase.Game.Dictionary.Dignities[this.System.DignityId].Image:
			                  GetWonderIcon());
		DignityCornersVisible = this.System.SubType == SystemMailType.DignityTransferFinished;
		if (ContentTransform.Find("Effect") != null)
		{
			_effect = ContentTransform.Find("Effect").gameObject;
			if (_effect != null)
			{
				_effectWidget = _effect.GetComponent<UIWidget>();
			}
			EffectSetActive(false);
		}
		PrefabHeight = CoordsVisible ? 350 : 312;
		UpdateVerticalLayout();
	}

	public override void Clean()
	{
		// Here the base cleanup runs first, and the statistics handler is removed after it.
		base.Clean();
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
	}

	public override Point PreferableSize
	{
		get
		{
			// Width comes from the base measurement, which is fixed at 768. Height follows the
			// same rule as PrefabHeight.
			return new Point(base.PreferableSize.X, ((this.System.SubType == SystemMailType.WonderOccupationNotification)
				|| (this.System.SubType == SystemMailType.WonderTransferNotification)) ? 350 : 312);
		}
	}
	#endregion // Overrides
	#region Methods

	private void LoadAvatar()
	{
		Helper.LoadUserAvatar(this.System.DignityApplyLeader, AvatarProperty);
	}

	private void StatisticReceived(Data.UserStatistic v)
	{
		// Removes itself first, so only one panel opens per request.
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;

		PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
	#endregion // Methods
	#region Effect

	private GameObject _effect;
	private UIWidget _effectWidget;

	public void OnItemOver()
	{
		EffectSetActive(true);
	}

	public void OnItemOut()
	{
		EffectSetActive(false);
	}

	/// <summary>
	/// A prefab without an "Effect" child leaves the widget null, so hovering does nothing.
	/// Otherwise the effect is toggled by enabling the widget component.
	/// </summary>
	private void EffectSetActive(bool active)
	{
		if (_effectWidget == null)
		{
			return;
		}
		_effectWidget.enabled = active;
	}
	#endregion // Effect
}
