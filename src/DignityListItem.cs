/*
 * Renders one dignity row from a prefab through bindable properties. CreateControls fills the
 * static parts once: the title, the boost lines, the icon and the assignment text. FrameUpdate
 * runs every frame and checks again whether a user holds the dignity with time left. It loads the
 * avatar once per holding and shows the countdown. In the non-full list, taps raise OnSelect and
 * toggle a press effect; the full list ignores them. InfoBtnClick fetches the holder's statistics
 * and opens the player panel once they arrive.
 */
using System;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DignityListItem : DynamicControl
{
	/// <summary>
	/// True in the all-dignities view, where taps are ignored and the bottom section and taller
	/// height are used.
	/// </summary>
	protected bool _fullList = false;
	private readonly Property<bool>	_privateUserVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateBuffListProperty = new Property<string>();
	private readonly Property<Texture2D> _privateUserAvatarProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateDignityIconProperty = new Property<Texture2D>();
	private readonly Property<bool>	_privateTimerVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateTimeTextProperty = new Property<string>();
	private readonly Property<string> _privateAssignedToTextProperty = new Property<string>();
	private readonly Property<bool>	_privateBottomVisibleProperty = new Property<bool>();
	private readonly Property<int>	_privateItemHeightProperty = new Property<int>();
	private readonly Property<bool>	_privateClickEffectEnableProperty = new Property<bool>();
	private readonly Property<string> _privateTimerCaptionProperty = new Property<string>();
	/// <summary>
	/// Raised with this dignity's id when the row is tapped in the non-full list.
	/// </summary>
	public ParameterHandler<DignityId> OnSelect;
	/// <summary>
	/// Set when an avatar load starts and cleared once no user holds the dignity, so a later holder
	/// gets their avatar loaded.
	/// </summary>
	private bool _avatarLoaded;
	private Dignity _dignity;
	/// <summary>
	/// Server state for the dignity. It may be null, as the unused list passes null, and
	/// UserVisible then stays false.
	/// </summary>
	protected DignityInfoData _dignityData;

	public DignityListItem(Dignity dignity, DignityInfoData dignityData = null, bool fullList = true) : base("WorldWonder/WorldWonderDignityItem")
	{
		this.IsFlexibleHeight = true;
		this._fullList = fullList;

		this._dignity = dignity;
		this._dignityData = dignityData;

		// Rows in the full list are 195 high because of the extra holder section; rows in the
		// selectable list are 155.
		this.ItemHeight = this._fullList ? 195 : 155;
	}

	public Property<bool> UserVisibleProperty { get { return this._privateUserVisibleProperty; } }
	public bool UserVisible
	{
		get { return this.UserVisibleProperty.GetValue(); }
		set { this.UserVisibleProperty.SetValue(value); }
	}

	public Property<string> TitleProperty { get { return this._privateTitleProperty; } }
	public string Title
	{
		get { return this.TitleProperty.GetValue(); }
		set { this.TitleProperty.SetValue(value); }
	}

	public Property<string> BuffListProperty { get { return this._privateBuffListProperty; } }
	public string BuffList
	{
		get { return this.BuffListProperty.GetValue(); }
		set { this.BuffListProperty.SetValue(value); }
	}

	public Property<Texture2D> UserAvatarProperty { get { return this._privateUserAvatarProperty; } }
	public Texture2D UserAvatar
	{
		get { return this.UserAvatarProperty.GetValue(); }
		set { this.UserAvatarProperty.SetValue(value); }
	}

	public Property<Texture2D> DignityIconProperty { get { return this._privateDignityIconProperty; } }
	public Texture2D DignityIcon
	{
		get { return this.DignityIconProperty.GetValue(); }
		set { this.DignityIconProperty.SetValue(value); }
	}

	public Property<bool> TimerVisibleProperty { get { return this._privateTimerVisibleProperty; } }
	public bool TimerVisible
	{
		get { return this.TimerVisibleProperty.GetValue(); }
		set { this.TimerVisibleProperty.SetValue(value); }
	}

	public Property<string> TimeTextProperty { get { return this._privateTimeTextProperty; } }
	public string TimeText
	{
		get { return this.TimeTextProperty.GetValue(); }
		set { this.TimeTextProperty.SetValue(value); }
	}

	public Property<string> AssignedToTextProperty { get { return this._privateAssignedToTextProperty; } }
	public string AssignedToText
	{
		get { return this.AssignedToTextProperty.GetValue(); }
		set { this.AssignedToTextProperty.SetValue(value); }
	}
	
	public Property<bool> BottomVisibleProperty { get { return this._privateBottomVisibleProperty; } }
	public bool BottomVisible
	{
		get { return this.BottomVisibleProperty.GetValue(); }
		set { this.BottomVisibleProperty.SetValue(value); }
	}

	public Property<int> ItemHeightProperty { get { return this._privateItemHeightProperty; } }
	public int ItemHeight 
	{
		get { return this.ItemHeightProperty.GetValue(); }
		set { this.ItemHeightProperty.SetValue(value); }
	}

	public Property<bool> ClickEffectEnableProperty { get { return this._privateClickEffectEnableProperty; } }
	public bool ClickEffectEnable 
	{
		get { return this.ClickEffectEnableProperty.GetValue(); }
		set { this.ClickEffectEnableProperty.SetValue(value); }
	}

	public Property<string> TimerCaptionProperty { get { return this._privateTimerCaptionProperty; } }
	public string TimerCaption
	{
		get { return this.TimerCaptionProperty.GetValue(); }
		set { this.TimerCaptionProperty.SetValue(value); }
	}


	/// <summary>
	/// Raises OnSelect only outside the full list and only if a handler is attached.
	/// </summary>
	public void DetailsClick()
	{
		if(this._fullList)
			return;

		if(this.OnSelect != null)
			this.OnSelect(this._dignity.Id);
	}

	public void PressStart()
	{
		if(!this._fullList)
			this.ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		if(!this._fullList)
			this.ClickEffectEnable = false;
	}

	/// <summary>
	/// Requires _dignityData with a user. The handler is removed before adding and removes itself
	/// after the first reply, so repeated taps before the reply produce one panel.
	/// </summary>
	public void InfoBtnClick()
	{
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
		CoreBase.Game.EnemyManager.StatisticReceived += StatisticReceived;
		CoreBase.Game.EnemyManager.RequestStatistic(this._dignityData.User.Id);
	}

	/// <summary>
	/// Passes the mode to the size controller before the base size is computed, so layout can
	/// depend on it.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			if(this._preferableSizeController != null)
				this._preferableSizeController.SetParameter("fullList", this._fullList);

			return base.PreferableSize;
		}
	}

	/// <summary>
	/// Hook for subclasses; it is called after CreateControls and again every frame.
	/// </summary>
	protected virtual void SetItemHeight()
	{
	}

	/// <summary>
	/// Builds color markup: the GivenTo caption followed by the user name, each in its own color,
	/// or TitleNotGiven alone. The format indexes are swapped, so {1} comes first.
	/// </summary>
	protected virtual void SetAssignText()
	{
		if(this.UserVisible)
			this.AssignedToText = string.Format("[DCA563]{1} [-][FFE49C]{0}[-]", DataHelper.GetUserName(this._dignityData.User), Language.PlaceOfPower_Title_Dialog.GivenTo);
		else
			this.AssignedToText = string.Format("[DCA563]{0}[-]", Language.PlaceOfPower_Title_Dialog.TitleNotGiven);
	}

	/// <summary>
	/// Each sign opens a color tag that FormatBoostValue closes with "[-]" after the percent.
	/// </summary>
	protected virtual string PositiveSign { get { return "[4d730f]+"; } }
	protected virtual string NegativeeSign { get { return "[8D0802]-"; } }
	protected virtual string BoostColor { get { return "[553615]"; } }

	protected override void CreateControls()
	{
		base.CreateControls();

		// The localized title array is indexed by the dignity id cast to int.
		this.Title = Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)this._dignity.Id].Value;

		this.AddBoosts();

		this.BottomVisible = this._fullList;

		// Needs data, a user, a user id above 0 and seconds left above 0. For example, a user with
		// 0 seconds left counts as not holding.
		this.UserVisible = this._dignityData != null && this._dignityData.User != null && this._dignityData.User.Id > 0 && this._dignityData.DignityLeftSeconds > 0;

		this.SetAssignText();
		// The icon comes from the game dictionary entry looked up by this dignity's id.
		this.SetImage(this.DignityIconProperty, CoreBase.Game.Dictionary.Dignities[this._dignity.Id].Image);

		if(this.UserVisible)
			this.LoadAvatar();

		this.SetItemHeight();
	}

	/// <summary>
	/// Removing the statistics handler keeps a reply that arrives after cleanup from opening a
	/// panel.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
	}

	private void LoadAvatar()
	{
		Helper.LoadUserAvatar(this._dignityData.User, this.UserAvatarProperty);
		this._avatarLoaded = true;
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		// This is checked again every frame because the remaining seconds count down and the
		// holder can change.
		this.UserVisible = this._dignityData != null && this._dignityData.User != null && this._dignityData.User.Id > 0 && this._dignityData.DignityLeftSeconds > 0;

		this.SetAssignText();

		if(this.UserVisible)
		{
			if(!this._avatarLoaded)
				this.LoadAvatar();

			this.TimerCaption = Language.PlaceOfPower_Title_Dialog.Duration;
			this.TimerVisible = true;
			this.TimeText = Helper.SecondsToString(this._dignityData.DignityLeftSeconds, " ");
		}
		else
		{
			// Resetting the flag means the next holder's avatar is loaded again.
			this._avatarLoaded = false;
			this.TimerVisible = false;
			this.TimeText = string.Empty;
			this.TimerCaption = string.Empty;
		}

		this.SetItemHeight();
	}

	/// <summary>
	/// Appends one formatted line per boost, each ending in a newline, to BuffList.
	/// </summary>
	private void AddBoosts()
	{
		foreach(KeyValuePair<BoostType, VipLevelBoostData> boost in this._dignity.Boosts)
			this.BuffList += this.FormatBoostValue(boost.Value) + "\n";
	}

	/// <summary>
	/// Unsubscribes first, so only the first reply opens the enemy player panel on its Info tab.
	/// </summary>
	private void StatisticReceived(UserStatistic v)
	{
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
		PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}

	private string FormatBoostValue(VipLevelBoostData boost)
	{
		List<BoostType> negativeBoosts = new List<BoostType>
			{
				BoostType.WonderDignityGreatBerli,
				BoostType.WonderDignityGreatHild,
				BoostType.WonderDignityGreatKara,
				BoostType.WonderDignityGreatOzur,
				BoostType.WonderDignityGreatOla,
				BoostType.WonderDignityGreatTyra,
				BoostType.WonderDignityGreatVar,
				BoostType.WonderDignityGreatGrim
			};

		// Boost types in the negative list get the red minus sign; all others get the green plus.
		string sign = negativeBoosts.Contains(boost.BoostType) ? this.NegativeeSign : this.PositiveSign;
		// The localized description for the boost type is the format string, and its {0} is
		// replaced by the colored sign and percent. The whole line is wrapped in BoostColor and
		// closed with "[-]".
		return string.Format(this.BoostColor + Language.Boosts.BoostsDescription[(int)boost.BoostType] + "[-]", string.Format("{0}{1}[-]", sign, Helper.FormatPercent(boost.BoostValue.ToString())));
	}
}
