/*
 * Shows one VIP level, the id given to the constructor, as a tile. The tile marks whether the user
 * is below, at or past that level and can expand to list the level's boosts. CreateControls fills
 * the texts, builds one VipCharacteristicItemTile child per boost unless InitializeOnStart is
 * overridden to false, and subscribes to VipStatusManager.Changed, which Clean removes.
 * UpdateBlock runs on creation and on each status change. While the level is active, FrameUpdate
 * rewrites the activated text each frame, and ShowAdditionalInfo switches TileHeight between
 * collapsed and expanded.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipMoreInfoTile : DynamicControl
{
	public VipMoreInfoTile(int id) : base("BuyVipAccount/MoreInfoTile")
	{
		_id = id;
	}

	#region Constants

	/// <summary>
	/// Height of the collapsed tile; expanding adds _additionalHeight to it.
	/// </summary>
	protected const int BASE_HEIGHT = 100;

	#endregion

	#region Fields

	/// <summary>
	/// Optional callback, given the level id and the new expanded state after each OnClick toggle.
	/// </summary>
	public Parameter2Handler<int, bool> ClickShowHandler;
	private readonly int _id;
	/// <summary>
	/// Null until Initialize runs, so ShowAdditionalInfo, ForceShow, ForceHide and OnClick need
	/// Initialize to have run first.
	/// </summary>
	protected List<VipCharacteristicItemTile> _tiles;
	/// <summary>
	/// Sum of TileHeightValue over the boost tiles, built up by Initialize; three boosts at 40 give
	/// 120, so the expanded height is 220.
	/// </summary>
	protected int _additionalHeight;

	#endregion
	#region Bindings

	private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelTextProperty
	{
		get { return _privateLevelTextProperty; }
	}

	public string LevelText
	{
		get { return LevelTextProperty.GetValue(); }
		set { LevelTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNotEnoughtPointsTextProperty = new EZData.Property<string>();

	public EZData.Property<string> NotEnoughtPointsTextProperty
	{
		get { return _privateNotEnoughtPointsTextProperty; }
	}

	public string NotEnoughtPointsText
	{
		get { return NotEnoughtPointsTextProperty.GetValue(); }
		set { NotEnoughtPointsTextProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateIsActivatedTextProperty = new EZData.Property<string>();

	public EZData.Property<string> IsActivatedTextProperty
	{
		get { return _privateIsActivatedTextProperty; }
	}

	public string IsActivatedText
	{
		get { return IsActivatedTextProperty.GetValue(); }
		set { IsActivatedTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateTimerTextProperty = new EZData.Property<string>();

	public EZData.Property<string> TimerTextProperty
	{
		get { return _privateTimerTextProperty; }
	}

	public string TimerText
	{
		get { return TimerTextProperty.GetValue(); }
		set { TimerTextProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateLevelValueTextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelValueTextProperty
	{
		get { return _privateLevelValueTextProperty; }
	}

	public string LevelValueText
	{
		get { return LevelValueTextProperty.GetValue(); }
		set { LevelValueTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateIsLessProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsLessProperty
	{
		get { return _privateIsLessProperty; }
	}

	public bool IsLess
	{
		get { return IsLessProperty.GetValue(); }
		set { IsLessProperty.SetValue(value); }
	}

	private readonly EZData.Property<bool> _privateIsMoreProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsMoreProperty
	{
		get { return _privateIsMoreProperty; }
	}

	public bool IsMore
	{
		get { return IsMoreProperty.GetValue(); }
		set { IsMoreProperty.SetValue(value); }
	}

	private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsActiveProperty
	{
		get { return _privateIsActiveProperty; }
	}

	public bool IsActive
	{
		get { return IsActiveProperty.GetValue(); }
		set { IsActiveProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateIsShowProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsShowProperty
	{
		get { return _privateIsShowProperty; }
	}

	public bool IsShow
	{
		get { return IsShowProperty.GetValue(); }
		set { IsShowProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	#endregion
	
	public int TileHeight { get; protected set; }
	
	/// <summary>
	/// When overridden to false, CreateControls skips Initialize, and the subclass must call it
	/// before the tile is expanded.
	/// </summary>
	protected virtual bool InitializeOnStart { get { return true; } }

	/// <summary>
	/// Looked up by name under the instance on every access.
	/// </summary>
	public override Transform ContentTransform
	{
		get { return Instance.transform.Find("ItemsContainer"); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		
		// The localized level format takes the tile's id in its {0} slot.
		LevelText = string.Format(Language.Vip_Bonuses_Screen.Level, _id);
		UpdateBlock();

		if (InitializeOnStart)
			Initialize();
		// Set after Initialize, so the tile starts collapsed at BASE_HEIGHT however many boosts
		// were added.
		TileHeight = BASE_HEIGHT;
		
		// Paired with the unsubscribe in Clean.
		CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
	}

	protected void Initialize()
	{
		_tiles = new List<VipCharacteristicItemTile>();
		var i = 0;

		// Creates one child tile per boost of this level, in the collection's order, and marks the
		// last one with IsLast.
		foreach (var characteristic in CoreBase.Game.Dictionary.VipLevels[_id].Boosts)
		{
			var isLast = (i == CoreBase.Game.Dictionary.VipLevels[_id].Boosts.Count - 1);

			var tile = new VipCharacteristicItemTile("BuyVipAccount/CharacteristicItemTile", characteristic.Value) {IsLast = isLast};
			AddChild(tile);
			// Each child adds TileHeightValue to the expanded height.
			_additionalHeight += TileHeightValue;
			_tiles.Add(tile);
			i++;
		}
	}

	public override void Clean()
	{
		base.Clean();
		
		CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
	}
	
	protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // User can be null here, and the timer text reads VipStatusData.RemainingTime from it, so
        // the null check comes first.
        if (IsActive && CoreBase.Game.User != null)
        {
			SetIsActivatedText();
        }
    }
	
	protected virtual void SetIsActivatedText()
    {
        // Replaces the plain Active text set by UpdateBlock with the remaining time appended in
        // bold markup.
        IsActivatedText = Language.Vip_Dialog.Active + " [b]" + Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ") + "[-]";
    }

	public void ForceShow()
	{
		ShowAdditionalInfo(true);
	}

	public void ForceHide()
	{
		ShowAdditionalInfo(false);
	}

	public void OnClick()
	{
		// Toggles first, so ClickShowHandler receives the state after the click.
		ShowAdditionalInfo(!IsShow);
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

		if(ClickShowHandler != null)
			ClickShowHandler(_id, IsShow);
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// Ignores the passed data and reads the user's state from CoreBase.Game again.
	/// </summary>
	private void VipStatusChangedHandler(VipStatusData v)
	{
		UpdateBlock();
	}

	/// <summary>
	/// Compares the user's level with this tile's id. With the user at level 5, tile 7 gets IsMore
	/// and a text with the points still missing, and tile 3 gets IsLess. Tile 5 gets IsActive when
	/// the status is Active, or IsLess when it is InActive.
	/// </summary>
	private void UpdateBlock()
	{
		IsMore = CoreBase.Game.User.VipStatusData.Id < _id;
		IsLess = CoreBase.Game.User.VipStatusData.Id > _id
		         || (CoreBase.Game.User.VipStatusData.Id == _id && CoreBase.Game.User.VipStatus == VipStatusType.InActive);
		IsActive = (CoreBase.Game.User.VipStatusData.Id == _id && CoreBase.Game.User.VipStatus == VipStatusType.Active);

		if (IsMore)
		{
			// Points still missing are this level's threshold minus the user's current points.
			NotEnoughtPointsText = string.Format(Language.Vip_Bonuses_Screen.NotEnoughVipPoints, Helper.FormatNumberWithSeparator((CoreBase.Game.Dictionary.VipLevels[_id].Points - CoreBase.Game.User.VipPoints), ",", false));
		}

		if (IsActive)
		{
			IsActivatedText = Language.Vip_Dialog.Active;
		}
		
		LevelValueText = _id.ToString();
	}
	
	/// <summary>
	/// Height each boost tile adds when expanded; subclasses can change it.
	/// </summary>
	protected virtual int TileHeightValue
	{
		get { return 40; }
	}

	/// <summary>
	/// Updates each child tile with the new state, then sets TileHeight before calling Update.
	/// </summary>
	protected virtual void ShowAdditionalInfo(bool isShow)
	{
		IsShow = isShow;
		foreach (var tiles in _tiles)
		{
			tiles.UpdateTile(IsShow);
		}

		TileHeight = IsShow ? (BASE_HEIGHT + _additionalHeight) : BASE_HEIGHT;

		Update();
	}
}
