/*
 * Builds the display state for one troop march in an NGUI-style panel. The constructor fills the
 * left and right images once, based on the player's city and the march target. CreateControls and
 * Update-type march changes run UpdateData, which sets the button visibility, the progress bar
 * direction and color, and the description text. FrameUpdate refreshes the remaining-time string
 * and fill value every frame. Each displayed value lives in a Property<T> that the view can bind
 * to, with a plain accessor that reads or writes it.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class MarchInfoBase : MarchControl
{
	/// <summary>
	/// Resolved in the constructor; it supplies the colors, the name format string and the slider x
	/// position used by the text builders and by ProgressLeftToRight.
	/// </summary>
	protected IMarchInfoBaseHelper _helper;
	/// <summary>
	/// Backing flag for ProgressLeftToRight; SetProgressScale reads it directly, so it must hold
	/// the new value before that method runs.
	/// </summary>
	private bool _progressLeftToRight;

	/// <summary>
	/// Every bindable value below follows the same shape: a readonly Property&lt;T&gt; exposed for
	/// binding, plus a same-named accessor that goes through GetValue/SetValue so the bound view
	/// sees each change.
	/// </summary>
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}
	
	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}
	
	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateCaptionSpriteProperty = new Property<string>();
	public Property<string> CaptionSpriteProperty
	{
		get
		{
			return _privateCaptionSpriteProperty;
		}
	}
	
	public string CaptionSprite
	{
		get
		{
			return CaptionSpriteProperty.GetValue();
		}
		set
		{
			CaptionSpriteProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateEnemyLevelVisibleProperty = new Property<bool>();
	public Property<bool> EnemyLevelVisibleProperty
	{
		get
		{
			return _privateEnemyLevelVisibleProperty;
		}
	}
	
	public bool EnemyLevelVisible
	{
		get
		{
			return EnemyLevelVisibleProperty.GetValue();
		}
		set
		{
			EnemyLevelVisibleProperty.SetValue(value);
		}
	}
	
	private readonly Property<int> _privateEnemyLevelProperty = new Property<int>();
	public Property<int> EnemyLevelProperty
	{
		get
		{
			return _privateEnemyLevelProperty;
		}
	}
	
	public int EnemyLevel
	{
		get
		{
			return EnemyLevelProperty.GetValue();
		}
		set
		{
			EnemyLevelProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Filled by UpdateTime as the elapsed share of the trip, 0 at departure and 1 at arrival or
	/// when the time is hidden.
	/// </summary>
	private readonly Property<float> _privateProgressValueProperty = new Property<float>();
	public Property<float> ProgressValueProperty
	{
		get
		{
			return _privateProgressValueProperty;
		}
	}
	
	public float ProgressValue
	{
		get
		{
			return ProgressValueProperty.GetValue();
		}
		set
		{
			ProgressValueProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Written only from the ProgressLeftToRight setter, so it stays in step with the slider scale
	/// and position.
	/// </summary>
	private readonly Property<UIProgressBar.FillDirection> _privateProgressDirectionProperty = new Property<UIProgressBar.FillDirection>();

	public Property<UIProgressBar.FillDirection> ProgressDirectionProperty
	{
		get { return _privateProgressDirectionProperty; }
	}

	public UIProgressBar.FillDirection ProgressDirection
	{
		get { return ProgressDirectionProperty.GetValue(); }
		set { ProgressDirectionProperty.SetValue(value); }
	}

	/// <summary>
	/// Holds either the formatted remaining time or the localized "unknown" text, chosen in
	/// UpdateTime.
	/// </summary>
	private readonly Property<string> _privateProgressStringProperty = new Property<string>();
	public Property<string> ProgressStringProperty
	{
		get
		{
			return _privateProgressStringProperty;
		}
	}

	public string ProgressString
	{
		get
		{
			return ProgressStringProperty.GetValue();
		}
		set
		{
			ProgressStringProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Sprite name picked by march type in UpdateProgressColor; types not listed there keep
	/// whatever value it already had.
	/// </summary>
	private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();
	public Property<string> ProgressSpriteProperty
	{
		get
		{
			return _privateProgressSpriteProperty;
		}
	}

	public string ProgressSprite
	{
		get
		{
			return ProgressSpriteProperty.GetValue();
		}
		set
		{
			ProgressSpriteProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateCancelVisibleProperty = new Property<bool>();
	public Property<bool> CancelVisibleProperty
	{
		get
		{
			return _privateCancelVisibleProperty;
		}
	}

	public bool CancelVisible
	{
		get
		{
			return CancelVisibleProperty.GetValue();
		}
		set
		{
			CancelVisibleProperty.SetValue(value);
		}
	}
	
	private readonly Property<bool> _privateSpeedupVisibleProperty = new Property<bool>();
	public Property<bool> SpeedupVisibleProperty
	{
		get
		{
			return _privateSpeedupVisibleProperty;
		}
	}

	public bool SpeedupVisible
	{
		get
		{
			return SpeedupVisibleProperty.GetValue();
		}
		set
		{
			SpeedupVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Set to false in the constructor and not changed again in this class.
	/// </summary>
	private readonly Property<bool> _privateLeftUnknownVisibleProperty = new Property<bool>();
	public Property<bool> LeftUnknownVisibleProperty
	{
		get
		{
			return _privateLeftUnknownVisibleProperty;
		}
	}

	public bool LeftUnknownVisible
	{
		get
		{
			return LeftUnknownVisibleProperty.GetValue();
		}
		set
		{
			LeftUnknownVisibleProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// True when the target user may not be shown; in that case the constructor leaves ImageRight
	/// unset.
	/// </summary>
	private readonly Property<bool> _privateRightUnknownVisibleProperty = new Property<bool>();
	public Property<bool> RightUnknownVisibleProperty
	{
		get
		{
			return _privateRightUnknownVisibleProperty;
		}
	}

	public bool RightUnknownVisible
	{
		get
		{
			return RightUnknownVisibleProperty.GetValue();
		}
		set
		{
			RightUnknownVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Mirrors the branch taken in UpdateTime, true when the remaining time may not be shown.
	/// </summary>
	private readonly Property<bool> _privateIsTimeUnknownProperty = new Property<bool>();
	public Property<bool> IsTimeUnknownProperty
	{
		get
		{
			return _privateIsTimeUnknownProperty;
		}
	}

	public bool IsTimeUnknown
	{
		get
		{
			return IsTimeUnknownProperty.GetValue();
		}
		set
		{
			IsTimeUnknownProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Always the current city's icon, set once in the constructor.
	/// </summary>
	private readonly Property<Texture2D> _privateImageLeftProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageLeftProperty
	{
		get
		{
			return _privateImageLeftProperty;
		}
	}

	public Texture2D ImageLeft
	{
		get
		{
			return ImageLeftProperty.GetValue();
		}
		set
		{
			ImageLeftProperty.SetValue(value);
		}
	}

	private readonly Property<Texture2D> _privateImageRightProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageRightProperty
	{
		get
		{
			return _privateImageRightProperty;
		}
	}

	public Texture2D ImageRight
	{
		get
		{
			return ImageRightProperty.GetValue();
		}
		set
		{
			ImageRightProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Only the x component is recomputed, by the helper, whenever the progress direction is set; y
	/// and z are kept.
	/// </summary>
	private readonly Property<Vector3> _privateProgressSliderPositionProperty = new Property<Vector3>();
	public Property<Vector3> ProgressSliderPositionProperty
	{
		get
		{
			return _privateProgressSliderPositionProperty;
		}
	}

	public Vector3 ProgressSliderPosition
	{
		get
		{
			return ProgressSliderPositionProperty.GetValue();
		}
		set
		{
			ProgressSliderPositionProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Its x is +1 or -1 so the slider graphic is mirrored for right-to-left progress.
	/// </summary>
	private readonly Property<Vector3> _privateProgressSliderScaleProperty = new Property<Vector3>();
	public Property<Vector3> ProgressSliderScaleProperty
	{
		get
		{
			return _privateProgressSliderScaleProperty;
		}
	}

	public Vector3 ProgressSliderScale
	{
		get
		{
			return ProgressSliderScaleProperty.GetValue();
		}
		set
		{
			ProgressSliderScaleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Plain copy of ProgressLeftToRight for views that bind to a bool rather than to the fill
	/// direction.
	/// </summary>
	private readonly Property<bool> _privateIsLeftToRightProperty = new Property<bool>();
	public Property<bool> IsLeftToRightProperty
	{
		get
		{
			return _privateIsLeftToRightProperty;
		}
	}

	public bool IsLeftToRight
	{
		get
		{
			return IsLeftToRightProperty.GetValue();
		}
		set
		{
			IsLeftToRightProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The order matters: the helper is resolved first, the left image comes from the player's
	/// city, and then the right image is filled unless the target is hidden.
	/// </summary>
	protected MarchInfoBase(MarchBaseData march, string prefabName) : base(march, prefabName)
	{
		_helper = IoCSetup.Resolve<IMarchInfoBaseHelper>();
		
		LeftUnknownVisible = false;

        // A city with a boost skin gets the skin-specific icon for its castle level; otherwise the
        // plain icon for that level is used.
        if(CoreBase.Game.User.CurrentCity.BoostSkin != null)
        {
            SetImage(ImageLeftProperty, DataHelper.GetLocationIconPath(LocationType.City, CoreBase.Game.User.CurrentCity.Castle.Level, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id), false);
        }
        else
        {
		    SetImage(ImageLeftProperty, DataHelper.GetLocationIconPath(LocationType.City, CoreBase.Game.User.CurrentCity.Castle.Level), false);
        }
		
		// If the march's target user may not be revealed, the right side shows the unknown
		// placeholder and the method returns before any right image is loaded.
		RightUnknownVisible = !DataHelper.CanShowMarchValue(march, MarchValue.TargetUser);

	    if (RightUnknownVisible)
	    {
	        return;
	    }

	    // Only a MarchData carries a Monster; the cast gives null for other march kinds, and the
	    // MonsterLair case checks for that.
	    var monsterMarch = march as MarchData;

        switch (march.Location.Type)
        {
            case LocationType.City:
                // Cities show the owner's avatar, loaded into the property by Helper rather than
                // through SetImage.
                Helper.LoadUserAvatar(march.User, ImageRightProperty);
                break;
            case LocationType.Wonder:
				// The wonder icon is looked up by the kingdom id of the target location.
				SetImage(ImageRightProperty, DataHelper.GetWonderByKingdom(march.Location.KingdomId).EmailIconSmall, false);
				break;
            case LocationType.MonsterLair:
                if (monsterMarch != null)
                {
                    SetImage(ImageRightProperty, monsterMarch.Monster.PreviewUrl, false);
                }
				break;
            // These location types share the single preview image carried on the march itself.
            case LocationType.Lair:
            case LocationType.Cave:
            case LocationType.Volcano:
            case LocationType.WispForest:
            case LocationType.HotSprings:
            case LocationType.FogMountain:
                SetImage(ImageRightProperty, march.LairPreview, false);
                break;
            default:
				// Any other location type gets the generic icon from its type, level and city skin
				// id.
				SetImage(ImageRightProperty, DataHelper.GetLocationIconPath(march.Location.Type, march.Location.Level, march.Location.CitySkinId), false);
                break;
        }
	}

	/// <summary>
	/// Hands the march to MarchManager; any visible change comes back through the march update
	/// path.
	/// </summary>
	public void CancelClick()
	{
		MarchManager.CancelMarch(March);
	}
	
	/// <summary>
	/// Opens the speed-up panel for this march, identified by the owning city id and the march key.
	/// </summary>
	public void SpeedupClick()
	{
		PanelManager.ShowMarchSpeedup(Data.CityId, March.Key);
	}
	
	/// <summary>
	/// Setting this applies a whole direction change: fill direction, slider scale, the bool mirror
	/// and the slider x position, in that order.
	/// </summary>
	protected bool ProgressLeftToRight
	{
		get
		{
			return _progressLeftToRight;
		}
		set
		{
			_progressLeftToRight = value;

			ProgressDirection = (_progressLeftToRight ?  UIProgressBar.FillDirection.LeftToRight : UIProgressBar.FillDirection.RightToLeft);

			// Must run after the backing field is assigned, because SetProgressScale reads the
			// field rather than the new value.
			SetProgressScale();
			IsLeftToRight = _progressLeftToRight;
			var position = ProgressSliderPosition;
			// The helper gets the new direction and the current x and returns the x to use, so
			// repeated sets start from the last position.
			ProgressSliderPosition = new Vector3(_helper.GetProgressSliderPosition(_progressLeftToRight, position.x), position.y, position.z);
		}
	}

	/// <summary>
	/// The base class builds the controls first, so the first UpdateData can find the progress bar
	/// child it looks for.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		UpdateData();
	}

	/// <summary>
	/// Only Update notifications refresh the panel; other update types and the city id and key
	/// arguments are ignored here.
	/// </summary>
	protected override void MarchChanged(UpdateTypes type, int cityId, string key)
	{
		if (type == UpdateTypes.Update)
		{
			UpdateData();
		}
	}

	/// <summary>
	/// Runs every frame so the countdown text and fill keep moving between server updates.
	/// </summary>
	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		UpdateTime();
	}

	/// <summary>
	/// Skipped while the panel is being cleaned up, so no property is written during teardown.
	/// </summary>
	protected virtual void UpdateTime()
	{
		if (IsPanelCleaning)
		{
			return;
		}

		if (DataHelper.CanShowMarchValue(MarchBase, MarchValue.RemainingTime))
		{
			ProgressString = Helper.SecondsToString(MarchBase.RemainingTime, " ");
			// A march that has just left (RemainingTime equal to TotalTime) shows 0; one with
			// RemainingTime 0 shows 1.
			ProgressValue = 1 - MarchBase.RemainingTime / MarchBase.TotalTime;
			IsTimeUnknown = false;
		}
		else
		{
			// When the time is hidden the bar is drawn full and the text is the localized
			// "unknown" string, so no progress is revealed.
			ProgressString = Language.CommandCenter_MarchMoreDetailed_Screen.Unknown;
			ProgressValue = 1;
			IsTimeUnknown = true;
        }
	}
	
	/// <summary>
	/// Buttons, then progress, then description; each step reads the current march data
	/// independently.
	/// </summary>
	protected virtual void UpdateData()
	{
		if (IsPanelCleaning)
		{
			return;
		}

		UpdateButtonState();
		UpdateProgressState();
		UpdateDescription();

	}

    /// <summary>
    /// Decides whether the speed-up and cancel buttons show, with separate rules for ordinary
    /// marches and assault marches.
    /// </summary>
    protected virtual void UpdateButtonState()
    {
        // With no march, both buttons are hidden.
        if (March == null)
        {
            SpeedupVisible = false;
            CancelVisible = false;
            return;
        }

        if (!March.IsAssault)
        {
            // For ordinary marches, only the player's own march can be sped up, and only while
            // outbound or returning from collection; cancel is offered in every direction except
            // the return.
            SpeedupVisible = IsMyMarch && (MarchBase.Direction == MarchDirection.TravelToTarget || MarchBase.Direction == MarchDirection.BackFromCollect);
            CancelVisible = IsMyMarch && MarchBase.Direction != MarchDirection.BackFromCollect;
            return;
        }

        // For assaults, the assault is looked up by id in the current city's assault table; when
        // it is missing TryGetValue leaves availableAssault null.
        var city = CoreBase.Game.User.CurrentCity;
        AssaultData availableAssault;
        city.Assault.TryGetValue(March.AssaultId, out availableAssault);

        // True only when the assault exists and was created by the current user.
        bool registeredParticipant = availableAssault != null && availableAssault.UserCreator.Id == CoreBase.Game.User.Id;

        // In an assault, speed-up needs the player's own march, the creator or a ChargeGuard
        // march, and an outbound or returning direction.
        SpeedupVisible = IsMyMarch
                         && (registeredParticipant || MarchBase.Type == MarchType.ChargeGuard)
                         && (MarchBase.Direction == MarchDirection.TravelToTarget || MarchBase.Direction == MarchDirection.BackFromCollect);

        // In an assault, only the player's own ChargeGuard march can be cancelled, and not while
        // returning.
        CancelVisible = IsMyMarch
                        && MarchBase.Type == MarchType.ChargeGuard
                        && MarchBase.Direction != MarchDirection.BackFromCollect;
    }

    /// <summary>
    /// x is 1 for left-to-right and -1 to mirror the slider otherwise; y and z stay 1.
    /// </summary>
    protected virtual void SetProgressScale()
	{
		ProgressSliderScale = new Vector3(_progressLeftToRight ? 1 : -1, 1, 1);
	}

	/// <summary>
	/// Needs a live instance with at least one AnimatedProgressBar child, inactive ones included;
	/// without one, neither direction nor color is updated.
	/// </summary>
	private void UpdateProgressState()
	{
		if (IsPanelCleaning || ! Instance)
		{
			return;
		}
		var array = Instance.GetComponentsInChildren<AnimatedProgressBar>(true);
		if (array == null || array.Length == 0)
		{
			return;
		}

		var controll = array[0];
		if (! controll)
		{
			return;
		}

		// The direction is applied one frame later, so it takes effect after this method and
		// UpdateProgressColor have already run. It is left-to-right only for the player's own
		// march that is not returning.
		Helper.Wait1Frame(delegate
		{
			ProgressLeftToRight = IsMyMarch && March.Direction != MarchDirection.BackFromCollect;
		}, null);

		UpdateProgressColor();
	}

	/// <summary>
	/// Maps march types to sprite names; any type not listed leaves ProgressSprite as it was.
	/// </summary>
	protected virtual void UpdateProgressColor()
	{
		switch (MarchBase.Type)
		{
			case MarchType.Guard:
			case MarchType.AttackResourcesByGuests:
			case MarchType.AttackWonderByGuests:
			case MarchType.AttackResourcesByGuests_2:
				ProgressSprite = "red";
				break;
				
			case MarchType.Reinforce:
			case MarchType.ChargeGuard:
				ProgressSprite = "blue";
				break;
				
			case MarchType.Espionage:
				ProgressSprite = "violette";
				break;
				
			case MarchType.Support:
			case MarchType.AllianceSupport:
				ProgressSprite = "green";
				break;
		}
	}

	/// <summary>
	/// The enemy level is always hidden here but still filled from the target location's level, so
	/// a subclass only has to flip the visibility.
	/// </summary>
	protected virtual void UpdateDescription()
	{
		EnemyLevelVisible = false;
		EnemyLevel = MarchBase.Location.Level;

		switch (MarchBase.Type)
		{
			case MarchType.Guard:
			case MarchType.AttackResourcesByGuests:
            case MarchType.AttackResourcesByGuests_2:
				// Assault and plain attacks use different text builders but the same caption
				// choice, which depends only on whether the march is the player's own.
				if (MarchBase.IsAssault)
				{
					Description = GetAssaultCreatorDescription();
					CaptionSprite = IsMyMarch ? "icon_67_uspeshnaja_atack" : "icon_25_atack";
				}
				else
				{
					Description = GetAttackDescription();
					CaptionSprite = IsMyMarch ? "icon_67_uspeshnaja_atack" : "icon_25_atack";
				}
				break;
			case  MarchType.Reinforce:
			case MarchType.ChargeGuard:
				Description = GetReinforceDescription();
				// Only the player's own march on its way back gets the first icon; every other
				// reinforce or ChargeGuard march gets the second.
				CaptionSprite = IsMyMarch && MarchBase.Direction == MarchDirection.BackFromCollect
					                ? "icon_68_podkreplenia_bezuspeshnie"
					                : "icon_06_max_number_of_reinforcements";
				break;
			case MarchType.Espionage:
				Description = GetSpyDescription();
				CaptionSprite = "icon_70_spy_uspeshnij";
				break;
			case MarchType.Support:
				Description = GetSupportDescription();
				CaptionSprite = "icon_66_sbor_resoursec";
				break;
			case MarchType.AllianceSupport:
				// Alliance support sent to a clan storage uses its own text builder; any other
				// target reuses the ordinary support wording.
				Description = MarchBase.Location.Type == LocationType.ClanStorage
					              ? GetAllianceSupportDescription()
					              : GetSupportDescription();
				CaptionSprite = "icon_66_sbor_resoursec";
				break;
			case MarchType.AttackWonderByGuests:
				// Monster lairs and roaming monsters use different text builders; the caption is
				// the same for both.
				Description = MarchBase.Location.IsMonsterLair ? GetMonsterLairDescription() : GetMonsterDescription();
				CaptionSprite = "icon_67_uspeshnaja_atack";
				break;
		}
	}

	/// <summary>
	/// A march that is not the player's own is described from the defender's side, naming the
	/// attacker only when the target user may be shown. The player's own march is described by
	/// direction, naming the player for city targets and the location for everything else.
	/// </summary>
	protected virtual string GetAssaultCreatorDescription()
	{
		if (! IsMyMarch)
		{
			if (!DataHelper.CanShowMarchValue(MarchBase, MarchValue.TargetUser))
			{
				return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouBeenAttacked);
			}
			return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.YouAreAttackedByPlayer), GetOtherUserName());
		}

		var isTownHall = MarchBase.Location.Type == LocationType.City;
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
				if (isTownHall)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.OnslaughtOnTownOfJarlN), GetOtherUserName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.OnslaughtOnLocationNIsPerformed), GetOtherLocationName());
			case MarchDirection.Collecting:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress), GetOtherLocationName());
			case MarchDirection.BackFromCollect:
				if (isTownHall)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.TroopReturnsFromCityOfPlayer), GetOtherUserName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
		}

		return "TODO~GetAssaultCreatorDescription";
	}
	
	/// <summary>
	/// Same structure as the assault text but with the ordinary attack strings: the defender's view
	/// first, then the player's own march by direction and by whether the target is a city.
	/// </summary>
	protected virtual string GetAttackDescription()
	{
		if (! IsMyMarch)
		{
			if (!DataHelper.CanShowMarchValue(MarchBase, MarchValue.TargetUser))
			{
				return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouBeenAttacked);
			}
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAreAttackedByJarlN), GetOtherUserName());
		}

		var isTownHall = MarchBase.Location.Type == LocationType.City;
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
				if (isTownHall)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN), GetOtherUserName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), GetOtherLocationName());
			case MarchDirection.Collecting:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress), GetOtherLocationName());
			case MarchDirection.BackFromCollect:
				if (isTownHall)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
		}

		return "TODO~GetAttackDescription";
	}
	
	/// <summary>
	/// Marches to the diplomacy hall name the location; all others name the other user, with sender
	/// or receiver wording chosen by IsMyMarch while outbound. The return text does not depend on
	/// ownership.
	/// </summary>
	protected virtual string GetReinforceDescription()
	{
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
				if (MarchBase.Location.Type == LocationType.DiplomacyHilsmanHall)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ReinforceSendInLocationN), GetOtherLocationName());
				}
				else if (IsMyMarch)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN), GetOtherUserName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouReinforcement), GetOtherUserName());
			case MarchDirection.BackFromCollect:
				if (MarchBase.Location.Type == LocationType.DiplomacyHilsmanHall)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
		}

		return "TODO~GetReinforceDescription";
	}
	
	/// <summary>
	/// Spying on the diplomacy hall, a monster lair or a resource location names the location; any
	/// other target is treated as a player's city and names its owner.
	/// </summary>
	protected virtual string GetSpyDescription()
	{
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
			case MarchDirection.Collecting:
				if (MarchBase.Location.Type == LocationType.DiplomacyHilsmanHall || MarchBase.Location.IsMonsterLair || DataHelper.IsResourceLocation(MarchBase.Location.Type))
				{
					return string.Format(GetDescriptionText(Language.ReportsMoreDetailed_Dialogs.YouSentEspionageToLocationN), GetOtherLocationName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentEspionageIntoCityJarlN), GetOtherUserName());
			case MarchDirection.BackFromCollect:
				if (MarchBase.Location.Type == LocationType.DiplomacyHilsmanHall  || MarchBase.Location.IsMonsterLair || DataHelper.IsResourceLocation(MarchBase.Location.Type))
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
		}

		return "TODO~GetSpyDescription";
	}
	
	/// <summary>
	/// Outbound text names the receiver and their city for the player's own march, or the sender
	/// otherwise; a returning march names the other user.
	/// </summary>
	protected virtual string GetSupportDescription()
	{
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
				if (IsMyMarch)
				{
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToJarlNInCityN), GetOtherUserName(), GetOtherLocationName());
				}
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouResources), GetOtherUserName());
			case MarchDirection.BackFromCollect:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
		}
		return "TODO~GetSupportDescription";
	}
	
	protected virtual string GetAllianceSupportDescription()
	{
		return "TODO~GetSupportDescription";
	}

	/// <summary>
	/// Only MarchData has a monster, so any other march gets an empty string. The monster name
	/// comes from the current language and is empty when that language is missing.
	/// </summary>
	protected virtual string GetMonsterDescription()
	{
		var marchData = MarchBase as MarchData;
		if (marchData == null)
		{
			return string.Empty;
		}
		var name = marchData.Monster.Names.ContainsKey(LanguageInitializer.currentLang) ? marchData.Monster.Names[LanguageInitializer.currentLang] : string.Empty;
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
				// The name is wrapped in the location color and bold markup before it is placed
				// into the colored description text.
				return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.PlayerAttackedInvaders), string.Format("[{0}][b]{1}[/b][-]", _helper.LocationNameColor, name));
			// Fighting is handled only here; the other text builders fall through to their default
			// for it.
			case MarchDirection.Fighting:
				return GetDescriptionText(Language.InvadersReport_Dialog.HeroFigthWithInvaders);
			case MarchDirection.BackFromCollect:
				return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.HeroBackAfterFightWithInvaders);
		}

		return string.Empty;
	}

	/// <summary>
	/// Uses the fixed localized lair label, passed in raw without the helper's name color.
	/// </summary>
	protected virtual string GetMonsterLairDescription()
	{
		switch (MarchBase.Direction)
		{
			case MarchDirection.TravelToTarget:
			case MarchDirection.CollectComplete:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), Language.InvadersReport_Dialog.InvaderLair);
			case MarchDirection.BackFromCollect:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), Language.InvadersReport_Dialog.InvaderLair);
		}

		return string.Empty;
	}

	/// <summary>
	/// Wraps text in NGUI color markup: with DescriptionColor "C" and str "S" the result is
	/// "[C]S[-]", where "[-]" ends the color.
	/// </summary>
	protected string GetDescriptionText(string str)
	{
		return string.Format("[{0}]{1}[-]", _helper.DescriptionColor, str);
    }

	/// <summary>
	/// TextFormat receives the name color as argument 0 and the name as argument 1; the
	/// name-building methods below share this pattern.
	/// </summary>
	protected string GetMyName()
	{
		return string.Format(_helper.TextFormat, _helper.LocationNameColor, CoreBase.Game.User.Name);
	}

	/// <summary>
	/// Uses the march owner's name together with its alliance tag.
	/// </summary>
	protected string GetOtherUserName()
	{
		return string.Format(_helper.TextFormat, _helper.LocationNameColor, DataHelper.GetUserNameWithAllianceTag(MarchBase.User));
	}

	/// <summary>
	/// Takes the name of the city the panel's data belongs to.
	/// </summary>
	protected string GetMyLocationName()
	{
        string locationName = string.Format(_helper.TextFormat, _helper.LocationNameColor, Data.City.Name);
	    return locationName;
    }

    protected string GetClanCitadelName()
    {
        return null;
    }

    /// <summary>
    /// For a city target, the location's own name is used, falling back to the owner's name.
    /// Anything still empty, including every non-city target, uses the localized name for the
    /// location type, indexed by the enum's integer value.
    /// </summary>
    protected string GetOtherLocationName()
	{
		var isTownHall = MarchBase.Location.Type == LocationType.City;

		string name = null;
		if (isTownHall)
		{
			if (!string.IsNullOrEmpty(MarchBase.Location.Name))
			{
				name = MarchBase.Location.Name;
			}
			else if (MarchBase.User != null)
			{
				name = DataHelper.GetUserName(MarchBase.User);
			}
		}

		if (string.IsNullOrEmpty(name))
		{
			name = Language.Locations.Name[(int)MarchBase.Location.Type].Value;
		}
		string locationName = string.Format(_helper.TextFormat, _helper.LocationNameColor, name);

		return locationName;
	}
}
