/*
 * Shows a user card in a system mail: name, power, city, map position and avatar. The data comes
 * from the mail's user, or from the logged-in player when the control is constructed with
 * currentUser set. The info button asks EnemyManager for the mail user's statistics and opens the
 * enemy-player panel when StatisticReceived fires. The handler removes itself, and Clean also
 * removes it for an answer that has not arrived. CityClick moves the kingdom map to the shown
 * city, and an optional "Effect" child widget is toggled on hover.
 */
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class UserInfoSystemMailControl : SystemCommonBlock
{
	#region Constructor

	/// <summary>
	/// The flag is stored in _currentUser, which decides in CreateControls and CityClick whose data
	/// is used.
	/// </summary>
	public UserInfoSystemMailControl(bool currentUser = false)
		: base("UserInfoBlock")
	{
		_currentUser = currentUser;
	}

	#endregion // Constructor

	#region Properties

	private readonly EZData.Property<string> _privateUserNameProperty = new EZData.Property<string>();
	public EZData.Property<string> UserNameProperty
	{
		get { return _privateUserNameProperty; }
	}
	public string UserName
	{
		get { return UserNameProperty.GetValue(); }
		set { UserNameProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateMightValueProperty = new EZData.Property<string>();
	public EZData.Property<string> MightValueProperty
	{
		get { return _privateMightValueProperty; }
	}
	public string MightValue
	{
		get { return MightValueProperty.GetValue(); }
		set { MightValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateCityNameProperty = new EZData.Property<string>();
	public EZData.Property<string> CityNameProperty
	{
		get { return _privateCityNameProperty; }
	}
	public string CityName
	{
		get { return CityNameProperty.GetValue(); }
		set { CityNameProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privatePositionProperty = new EZData.Property<string>();
	public EZData.Property<string> PositionProperty
	{
		get { return _privatePositionProperty; }
	}
	/// <summary>
	/// Write-only. One assignment fills the formatted coordinate text and also the separate X and Y
	/// properties the prefab binds to.
	/// </summary>
	public Point Position
	{
		set 
		{
			PositionProperty.SetValue(Helper.CoordToUIString(value));
			PositionX = value.X;
			PositionY = value.Y;
		}
	}
	private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();
	public EZData.Property<int> PositionXProperty
	{
		get { return _privatePositionXProperty; }
	}
	public int PositionX
	{
		set { PositionXProperty.SetValue(value); }
	}
	private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();
	public EZData.Property<int> PositionYProperty
	{
		get { return _privatePositionYProperty; }
	}
	public int PositionY
	{
		set { PositionYProperty.SetValue(value); }
	}

	private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> AvatarProperty
	{
		get { return _privateAvatarProperty; }
	}
	public Texture2D Avatar
	{
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}

	#endregion // Properties
	#region Overrides

	public override void Clean()
	{
		// Unsubscribes before the base cleanup, so a statistic arriving later does not open a
		// panel for a removed control.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if(!_currentUser)
		{
			// The mail's user supplies PowerTotal and Location. The current-user branch below uses
			// Power and CurrentCity instead.
			UserName = DataHelper.GetUserName(this.System.User);
			MightValue = Helper.FormatNumberWithSeparator(this.System.User.PowerTotal);
			CityName = this.System.User.Location.Name;
			this.Position = this.System.User.Location.Point;
			Helper.LoadUserAvatar(this.System.User, AvatarProperty);
		}
		else
		{
			UserName = CoreBase.Game.User.Name;
			MightValue = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Power);
			CityName = CoreBase.Game.User.CurrentCity.Name;
			this.Position = CoreBase.Game.User.CurrentCity.Point;
			Helper.LoadUserAvatar(CoreBase.Game.User.Avatar, AvatarProperty);
		}
		// The prefab may lack an "Effect" child. Then _effectWidget stays null and hovering does
		// nothing.
		if (ContentTransform.Find("Effect") != null)
		{
			_effect = ContentTransform.Find("Effect").gameObject;
			if (_effect != null)
			{
				_effectWidget = _effect.GetComponent<UIWidget>();
			}
			// The effect starts hidden until the pointer enters.
			EffectSetActive(false);
		}
	}
	#endregion // Overrides
	#region Methods

	public void InfoBtnClick()
	{
		// Each click removes the handler before adding it; it removes itself once a statistic arrives.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
		CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
		// The request always uses the mail user's id, even when _currentUser is set.
		CoreBase.Game.EnemyManager.RequestStatistic(this.System.User.Id);
	}

	public void CityClick()
	{
		if(!_currentUser)
		{
			CoreBase.Game.KingdomManager.NavigateToLocation(this.System.User.Location.Point, true);
		}
		else
		{
			CoreBase.Game.KingdomManager.NavigateToLocation(CoreBase.Game.User.CurrentCity.Point, true);
		}
	}

	void EnemyManager_StatisticReceived(Data.UserStatistic v)
	{
		// Removes itself before opening the panel, so a later statistic does not open the panel
		// again.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
		PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
	#endregion // Methods

	#region Effect

	private GameObject _effect;
	private UIWidget _effectWidget;

	private bool _currentUser;
	public void OnItemOver()
	{
		EffectSetActive(true);
	}

	public void OnItemOut()
	{
		EffectSetActive(false);
	}

	/// <summary>
	/// Shows or hides the effect by enabling or disabling the widget component, while its
	/// GameObject stays active.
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
