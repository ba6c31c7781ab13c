/*
 * Builds the world-map popup for one location and fills it with the blocks and actions that fit
 * that location and the player's state. Initialize runs from CreateControls. It checks the
 * location, builds a container with a caption and a background, and then hands off to one
 * Init*Block method. That method appends controls to _bg through overridable Add* hooks, so screen
 * order is call order. Initialize then subscribes to march-queue and location-change events, plus
 * hero, research and alliance events for monster locations. Each handler unsubscribes and clears
 * the children before calling CreateControls again, and Clean removes the subscriptions for good.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Subclasses change the layout by overriding ContainerHeight and the Add* hooks. The private
/// Init*Block methods decide which hooks run and in what order.
/// </summary>
public class WorldLocationDialog : CompactDialog
{
	/// <summary>
	/// Assigned only for resource locations the user does not own.
	/// </summary>
	protected WorldEnemyUserButtonBlock _worldUserButtonBlock;
	/// <summary>
	/// Created by InitResourceLocationBlock, AddCityUserInfoBlock or
	/// AddMyLocationWorldUserInfoBlock. UpdateControls and DignityAddHandler refresh it when it is
	/// non-null.
	/// </summary>
	protected WorldUserInfoBlock _worldUserInfoBlock;
	/// <summary>
	/// UpdateControls sets its visibility to match _worldUserInfoBlock, so a hidden block leaves no
	/// gap.
	/// </summary>
	protected VBorderSpacingControl _worldUserInfoBlockSpacing;
	protected WorldLocationMarchBlock _worldLocationMarchBlock;
	protected VBorderSpacingControl _worldLocationMarchBlockSpacing;
	/// <summary>
	/// Button block for city and own locations. UpdateControls and DignityAddHandler refresh it.
	/// </summary>
	private DynamicControl _buttons;
	/// <summary>
	/// Parent of every body control. InitializeContainer sets it, so every Add* hook depends on
	/// that method running first.
	/// </summary>
	protected DynamicControl _bg;
	private bool _isEmptyLocation;
	/// <summary>
	/// Set when a city of level 5 or lower is shown. Clean uses it to reset IsNewbie and to remove
	/// the AllianceChanged handler added in InitCityLocationBlock.
	/// </summary>
	private bool _isNewbieWarning;
	/// <summary>
	/// Created only for monster resource locations. Initialize calls UpdateEvents on it after
	/// building, and Clean cleans it and drops it.
	/// </summary>
	protected HintControl _hint;

	public WorldLocationDialog() : base("EmptyDialogWithShading")
	{
		_useFullRect = true;
	}

	/// <summary>
	/// Height handed to the SpacingControl in InitializeContainer. Subclasses override it for other
	/// layouts.
	/// </summary>
	protected virtual int ContainerHeight
	{
		get { return 570; }
	}

	/// <summary>
	/// Starts true and becomes false when one branch allows a move. With a phantom, the phantom's
	/// kingdom and the home kingdom are allowed. Without one, the enemy kingdom is allowed during
	/// an active competition, any foreign kingdom is allowed while the castle is below 6, and the
	/// home kingdom is allowed. Example: no phantom, castle 7, foreign non-enemy kingdom gives
	/// true.
	/// </summary>
	private bool CantMove
	{
		get
		{
			WorldLocationData location = Data.WorldLocation;
			CityData city = CoreBase.Game.User.CurrentCity;
			// The default of true covers every case that none of the branches below allows.
			bool cantMove = true;
			if (city.CityPhantom != null)
			{
				if (location.Point.Z == city.CityPhantom.Point.Z || location.Point.Z == city.KingdomId)
				{
					cantMove = false;
				}
			}
			else if (location.Point.Z != city.KingdomId && location.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
			{
				cantMove = false;
			}
			else if (location.Point.Z != city.KingdomId && city.Castle.Level < 6)
			{
				cantMove = false;
			}
			else if (location.Point.Z == city.KingdomId)
			{
				cantMove = false;
			}
			return cantMove;
		}
	}

	/// <summary>
	/// Returns false in two cases. The first is a cell in the phantom's kingdom that is not the
	/// phantom's own cell. The second is no phantom with the location in the enemy kingdom and the
	/// user in no alliance; when the castle is below 6, this second case also needs the newbie
	/// teleport to be missing.
	/// </summary>
	private bool ShowTextBlock
	{
		get
		{
			CityData city = CoreBase.Game.User.CurrentCity;
			WorldLocationData location = Data.WorldLocation;
			if (city.CityPhantom != null && location.Point.Z == city.CityPhantom.Point.Z)
			{
				if (location.Point.X != city.CityPhantom.Point.X || location.Point.Y != city.CityPhantom.Point.Y)
				{
					return false;
				}
			}
			// This rule applies only to the enemy kingdom without a phantom. Castle level decides
			// whether the newbie teleport counts as a way in.
			if (city.CityPhantom == null && city.KingdomId != location.Point.Z && location.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId)
			{
				if (city.Castle.Level < 6)
				{
					if (CoreBase.Game.User.Alliance == null && !HasNewbieTeleport)
					{
						return false;
					}
				}
				else if (CoreBase.Game.User.Alliance == null)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Maps location levels 1 to 6 to the matching MonsterHunting research. Any other level returns
	/// false. Example: level 3 passes only if MonsterHunting3 is present with a value above 0.
	/// </summary>
	private bool IsHasMonsterResearch()
	{
		ResearchType research;
		switch (Data.WorldLocation.Data.Level)
		{
			case 1:
				research = ResearchType.MonsterHunting1;
				break;
			case 2:
				research = ResearchType.MonsterHunting2;
				break;
			case 3:
				research = ResearchType.MonsterHunting3;
				break;
			case 4:
				research = ResearchType.MonsterHunting4;
				break;
			case 5:
				research = ResearchType.MonsterHunting5;
				break;
			case 6:
				research = ResearchType.MonsterHunting6;
				break;
			default:
				return false;
		}
		// A missing key or a zero level both count as not researched.
		return CoreBase.Game.User.Research.ContainsKey(research) && CoreBase.Game.User.Research[research] > 0;
	}

	/// <summary>
	/// Returns true when the location or its data is missing, and otherwise only for locations that
	/// are not the user's. InitializeContainer also requires the location to be in the user's
	/// kingdom before it enables bookmarks.
	/// </summary>
	protected bool BookmarksIsEnable
	{
		get
		{
			WorldLocationData location = Data.WorldLocation;
			if (location == null || location.Data == null)
			{
				return true;
			}
			return !location.IsMyLocation;
		}
	}

	/// <summary>
	/// Reads the item again on every access, so results follow the current inventory. An item with
	/// a count of 0 counts as absent.
	/// </summary>
	protected bool HasNewbieTeleport
	{
		get
		{
			ItemData item = DataHelper.GetUserItem(ItemType.NewbieTeleport);
			return item != null && item.Count > 0;
		}
	}

	public override void Clean()
	{
		// Uses the same city-type guard that WorldLocationChangedHandler uses before it removes
		// the dignity handler.
		if (Data != null && Data.WorldLocation != null && Data.WorldLocation.Data != null && Data.WorldLocation.Data.Type == LocationType.City)
		{
			CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
		}
		// These removals run whichever layout was built. Removing a handler that was never added
		// does nothing for C# events.
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		if (Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		RemoveMonsterListeners();
		base.Clean();
		// The newbie state is reset after base.Clean, and only when InitCityLocationBlock set it.
		if (_isNewbieWarning)
		{
			_isNewbieWarning = false;
			if (_worldUserInfoBlock != null)
			{
				_worldUserInfoBlock.IsNewbie = false;
			}
			CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		}
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}
	}

	/// <summary>
	/// The base controls must exist before Initialize adds the caption and background to this
	/// dialog.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		Initialize();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		// Each spacer is shown only while the block it separates is visible.
		if (_worldUserInfoBlock != null && _worldUserInfoBlockSpacing != null)
		{
			_worldUserInfoBlockSpacing.Visible = _worldUserInfoBlock.Visible;
		}
		if (_worldLocationMarchBlock != null && _worldLocationMarchBlockSpacing != null)
		{
			_worldLocationMarchBlockSpacing.Visible = _worldLocationMarchBlock.Visible;
		}
		if (_worldUserInfoBlock != null)
		{
			_worldUserInfoBlock.Update();
		}
		if (_buttons != null)
		{
			_buttons.Update();
		}
	}

    #region AddControl

	/// <summary>
	/// The caption is placed above the background in the container, and _bg is returned through the
	/// container so every hook after this can attach to it. The returned container is later used to
	/// anchor the material hint.
	/// </summary>
	protected virtual SpacingControl InitializeContainer()
 	{
 		// Bookmarks are enabled only for a location in the user's kingdom that does not belong to
 		// the user.
 		LocationCaptionControl captionControl = new LocationCaptionControl(null, Data.WorldLocation.IsMyKingdom && BookmarksIsEnable);
 		SpacingControl container = new SpacingControl(ContainerHeight, 0);
 		AddChild(container, -1);
 		AddCompactControl(container.AddChild(captionControl, -1));
 		_bg = container.AddChild(new WorldBackgroundControl(), -1);
 		return container;
 	}

 	/// <summary>
 	/// The spacing hooks below add a spacer of a fixed height to _bg. Subclasses override them to
 	/// change the gaps without touching the Init*Block order.
 	/// </summary>
 	protected virtual void AddUpSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(11), -1));
 	}

 	protected virtual void AddBottomSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(12), -1));
 	}

 	protected virtual void AddSpacingAfterDescription()
 	{
 		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
 	}

 	/// <summary>
 	/// Empty hook. Subclasses can start an inner background here; it is paired with
 	/// AddLocationInnerBackground.
 	/// </summary>
 	protected virtual void InitLocationInnerBackground()
 	{
 	}

 	protected virtual void AddLocationInnerBackground()
 	{
 	}

 	protected virtual void AddWorldLocationStatusBlock()
 	{
 	    AddCompactControl(_bg.AddChild(new WorldLocationStatusBlock(), -1));
 	    AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
 	}

 	/// <summary>
 	/// Adds whatever _worldLocationMarchBlock holds. Only InitResourceLocationBlock assigns it
 	/// before this is called.
 	/// </summary>
 	protected virtual void AddMarchBlock()
 	{
 		AddCompactControl(_bg.AddChild(_worldLocationMarchBlock, -1));
 	}

 	protected virtual void AddClanMemberText()
 	{
 		AddCompactControl(_bg.AddChild(new ClanMemberText(), -1));
 	}

 	/// <summary>
 	/// Like AddMarchBlock, this depends on _worldUserInfoBlock being created first, which
 	/// InitResourceLocationBlock does.
 	/// </summary>
 	protected virtual void AddWorldUserInfoBlock()
 	{
 		AddCompactControl(_bg.AddChild(_worldUserInfoBlock, -1));
 	}

 	/// <summary>
 	/// For monster resource locations only. The hint is anchored on the container instance and
 	/// handed to the materials block. It is kept in _hint so Initialize can call UpdateEvents and
 	/// Clean can dispose it.
 	/// </summary>
 	protected virtual void AddMonsterMaterialBlock(SpacingControl container, WorldLocationData location)
 	{
 		if (DataHelper.IsMonsterResourceLocation(location))
 		{
 			_hint = new HintControl(container.Instance, 15);
 			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterDenLocationMaterialsBlock>(_hint), -1));
 			AddSpacingAfterMonsterMaterialBlock();
 		}
 	}
 	
 	protected virtual void AddWorldLocationInfoBlock()
 	{
 		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationInfoBlock>(), -1));
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
 	}
 	
 	protected virtual void AddResourceLocationBottomSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(5), -1));
 	}
 	
 	protected virtual void AddCommonSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
 	}
 	
 	protected virtual void AddComboSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
 	}

 	protected virtual void AddBigComboSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(8), -1));
 	}

 	protected virtual void AddBigSpacing()
 	{
 		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(14), -1));
 	}

 	protected virtual void AddCityInnerBackground()
 	{
 	}
 	
 	protected virtual void AddCityBeforeDescriptionSpacing()
 	{
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10), -1));
 	}
 	
 	protected virtual void AddCityAfterDescriptionSpacing()
 	{
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7), -1));
 	}
 	
 	/// <summary>
 	/// Assigns the field inline, so InitCityLocationBlock can later set IsNewbie on this instance.
 	/// </summary>
 	protected virtual void AddCityUserInfoBlock()
 	{
 		AddCompactControl(_bg.AddChild(_worldUserInfoBlock = IoCSetup.Resolve<WorldUserInfoBlock>(), -1));
 	}

	protected virtual void AddAllianceCityBeforeDescriptionSpacing()
	{
	    AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10), -1));
	}

	protected virtual void AddAllianceCityAfterDescriptionSpacing()
	{
	    AddCompactControl(_bg.AddChild(new VBorderSpacingControl(8), -1));
	}
	
	/// <summary>
	/// Called only when the city has a shield boost.
	/// </summary>
	protected virtual void AddCityDefenceInfoBlock()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7), -1));
 		AddCompactControl(_bg.AddChild(new WorldDefenceInfoBlock(), -1));
	}
 	
 	/// <summary>
 	/// The shield argument can be null when the city has no shield. The warning sits between a
 	/// 5-unit gap and a 14-unit gap.
 	/// </summary>
 	protected virtual void AddNewbieWarningBlock(BoostData data)
 	{
 	    AddSmallSpacing();
 		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldAttackNewbieWarningBlock>(data), -1));
 		AddBigSpacing();
 	}
 	
 	protected virtual void AddCityBottomSpacing()
 	{
 	}
 	
 	protected virtual void AddAllianceCityBottomSpacing()
 	{
 	    AddBigSpacing();
 	}

 	protected virtual void AddAllianceCityBeforeButtonsSpacing()
 	{
 	    AddBigSpacing();
 	}
 	
 	protected virtual void AddSpacingAfterMonsterMaterialBlock()
 	{
 	    AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
 	}
 	
 	protected virtual void AddMyLocationWorldUserInfoBlock()
 	{
 	    AddCompactControl(_bg.AddChild(_worldUserInfoBlock = IoCSetup.Resolve<WorldUserInfoBlock>(), -1));
 	}

 	protected virtual void AddSmallSpacing()
 	{
 	    AddCompactControl(_bg.AddChild(new VBorderSpacingControl(5), -1));
 	}

 	/// <summary>
 	/// The timer and its leading gap appear only while the kingdom competition is active.
 	/// </summary>
 	protected virtual void AddKingdomBattleTimerInEmptyLocation()
 	{
 		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
 		{
 		    AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7), -1));
 		    AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleCompetitionTimeEllapsedControl>(), -1));
 		}
 	}

	protected virtual void AddBattleCompetitionTimeEllapsedControl()
	{
	    AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleCompetitionTimeEllapsedControl>(), -1));
	}
 	
 	/// <summary>
 	/// The inner background hook runs whether or not the kingdom block is added. The block appears
 	/// only when the location's owner has a phantom city, with 8-unit gaps on both sides.
 	/// </summary>
 	protected virtual void AddKingdomsUserBlock(WorldLocationData location)
 	{
 		InitLocationInnerBackground();
 		
 		if (location.Data.User.CityPhantom != null)
 		{
 			AddBigComboSpacing();
 	    	AddCompactControl(_bg.AddChild(new WorldKingdomsUserKingdomBlock(location.Data.User.CityPhantom), -1));
 			AddBigComboSpacing();
 		}
 	}
 	
 	/// <summary>
 	/// Virtual so subclasses can supply a different text for the player's own phantom cell.
 	/// </summary>
 	protected virtual string GetKingdomsYourLocationText()
 	{
 		return Language.KingdomsWar.TheLocationYourTownBeforeItWasRelocatedAnotherKingdom;
 	}
    #endregion

	private void Initialize()
	{
		WorldLocationData location = Data.WorldLocation;
		// An unavailable location closes the panel. A location with null data still passes here
		// and is later handled as empty.
		if (location == null || location.Data != null && location.Data.Type == LocationType.Unavailable)
		{
			PanelManager.Close(ParentPanel);
			return;
		}
		SpacingControl container = InitializeContainer();
		AddUpSpacing();
		CompetitionMonsterData monster = null;
		// Competition data is looked up only for non-empty monster locations.
		if (!DataHelper.IsEmptyLocation(location) && location.Data.Type == LocationType.Monster)
		{
			monster = CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.Data.MonsterId, location.Data.MonsterTimeId);
		}
		_isEmptyLocation = false;
		// A monster with no competition info falls back to the empty-location layout.
		if (DataHelper.IsEmptyLocation(location) || location.Data.Type == LocationType.Monster && monster == null)
		{
			_isEmptyLocation = true;
			InitEmptyLocationBlock();
		}
		else if (location.IsMyLocation)
		{
			InitMyLocationBlock();
		}
		else if (location.Data.Type == LocationType.City)
		{
			InitCityLocationBlock();
		}
		else if (location.Data.Type == LocationType.CityPhantom)
		{
			InitCityPhantomLocationBlock();
		}
		else if (DataHelper.IsResourceLocation(location) || DataHelper.IsMonsterResourceLocation(location))
		{
			InitResourceLocationBlock(container);
		}
		else if (location.Data.Type == LocationType.Empty)
		{
			InitEmptyLocationBlock();
		}
		else if (location.Data.Type == LocationType.Monster)
		{
			InitMonsterLocationBlock();
		}
		else
		{
			InitDefaultLocationBlock();
		}
		// Subscriptions come after the build so a rebuild triggered by them starts from a finished
		// layout. The handlers unsubscribe before calling CreateControls again, which keeps the
		// subscriptions from doubling.
		AddBottomSpacing();
		CoreBase.Game.MarchManager.QueueChanged += MarchChangedHandler;
		Data.WorldLocationChanged += WorldLocationChangedHandler;
		// This also runs when a monster without competition info got the empty layout, so hero,
		// research or alliance changes can still rebuild the dialog.
		if (!DataHelper.IsEmptyLocation(location) && location.Data.Type == LocationType.Monster)
		{
			AddMonsterListeners();
		}
		// Runs after every control exists, so the hint can attach its events to the finished
		// blocks.
		if (_hint != null)
		{
			_hint.UpdateEvents();
		}
	}

	private void InitResourceLocationBlock(SpacingControl container)
	{
		WorldLocationData location = Data.WorldLocation;
		// Both blocks are created here because AddWorldUserInfoBlock and AddMarchBlock only attach
		// existing instances.
		_worldUserInfoBlock = IoCSetup.Resolve<WorldUserInfoResourceBlock>();
		_worldLocationMarchBlock = IoCSetup.Resolve<WorldLocationMarchBlock>();
		// Gold mines and special revenge locations get a time-elapsed control above the
		// description.
		if (location.Data.Type == LocationType.GoldMine || DataHelper.IsSpecialRevengeLocation(location.Data))
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldGoldMineTimeEllapsedControl>(location.Data), -1));
			AddCommonSpacing();
		}
		AddCompactControl(_bg.AddChild(new WorldResourceLocationDescriptionBlock(), -1));
		AddSpacingAfterDescription();
		InitLocationInnerBackground();
		AddWorldLocationStatusBlock();
		AddWorldUserInfoBlock();
		AddMonsterMaterialBlock(container, location);
		AddWorldLocationInfoBlock();
		AddMarchBlock();
		AddLocationInnerBackground();
		AddCompactControl(_bg.AddChild(new WorldGrabButtonBlock(), -1));
		// The clan-member text appears only when the current city has no forward march to this
		// point and the helper reports an alliance member at the location.
		MarchData march = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, MarchDirection.Forward);
		if (march == null && DataHelper.IsAllianceMember(Data.WorldLocation))
		{
			AddClanMemberText();
		}
		// Only locations the user does not own get the enemy button block.
		if (!DataHelper.IsMyResourceLocation(location))
		{
			_worldUserButtonBlock = IoCSetup.Resolve<WorldEnemyUserButtonBlock>();
			AddCompactControl(_bg.AddChild(_worldUserButtonBlock, -1));
		}
		AddResourceLocationBottomSpacing();
	}

	private void InitCityPhantomLocationBlock()
	{
		WorldLocationData location = Data.WorldLocation;
		AddBeforeCoordsSpacing(false);
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationCoordsBlock>(), -1));
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
		CityData city = CoreBase.Game.User.CurrentCity;
		// The player's own phantom shows the relocation text only at the exact cell where the
		// current city's phantom stands. Any own phantom then gets the kingdom-battle blocks,
		// while someone else's phantom gets a notice and the competition timer.
		if (location.Data.User.Id == CoreBase.Game.User.Id)
		{
			if (city.CityPhantom != null && location.Point.Z == city.CityPhantom.Point.Z && location.Point.X == city.CityPhantom.Point.X && location.Point.Y == city.CityPhantom.Point.Y)
			{
				AddCompactControl(_bg.AddChild(new WorldKingdomsBattleLocationTextBlock(GetKingdomsYourLocationText()), -1));
				AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
			}
			InitializeKingdomsBattleBlocks();
		}
		else
		{
			AddCompactControl(_bg.AddChild(new WorldKingdomsNotMyPhantomBlock(), -1));
			AddBattleCompetitionTimeEllapsedControl();
		}
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
	}

	private void InitCityLocationBlock()
	{
		WorldLocationData location = Data.WorldLocation;
		BoostData shield;
		// TryGetValue leaves shield null when there is no Shield boost, and that null decides
		// whether the defence block is added.
		location.Data.Boosts.TryGetValue(BoostType.Shield, out shield);
		AddCityBeforeDescriptionSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityLocationDescriptionBlock>(), -1));
		AddCityAfterDescriptionSpacing();
		AddKingdomsUserBlock(location);
		AddCityUserInfoBlock();
		if (shield != null)
		{
			AddCityDefenceInfoBlock();
		}
		AddLocationInnerBackground();
		bool canAttack = true;
		AllianceData locationAlliance = location.Data.User.Alliance;
		AllianceData userAlliance = CoreBase.Game.User.Alliance;
		// Attacks are blocked only when all of these hold: the competition is active, the target
		// has no phantom, its level is below the configured minimum, it has no alliance (null or
		// id 0), the user has a phantom, and the location is on the current city's Z. Example:
		// minimum 10, target level 7, no clan, same Z shows the cannot-attack block and a close
		// button.
		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
		{
			float minCityLevel = CoreBase.Game.Dictionary.Commons[CommonConstants.KingdomCompetitionMinAttackLevel].Value;
			bool hasPhantom = location.Data.User.CityPhantom != null;
			if (!hasPhantom && location.Data.User.CityLevel < minCityLevel)
			{
				if (locationAlliance == null || locationAlliance.Id == 0)
				{
					if (CoreBase.Game.User.CurrentCity.CityPhantom != null && location.Data.Point.Z == CoreBase.Game.User.CurrentCity.Point.Z)
					{
						canAttack = false;
						AddBigComboSpacing();
						AddCompactControl(_bg.AddChild(new WorldKingdomsBattleCantUserAttackBlock(), -1));
						AddBigComboSpacing();
						AddCompactControl(_bg.AddChild(new WorldCloseButtonBlock(), -1));
						AddBigSpacing();
					}
				}
			}
		}
		if (canAttack)
		{
			// A target at level 5 or lower is marked as a newbie. The warning is skipped only when
			// both players share the same alliance id. The AllianceChanged subscription lets an
			// alliance change rebuild the dialog, and Clean removes it.
			if (location.Data.User.CityLevel <= 5)
			{
				_isNewbieWarning = true;
				if (_worldUserInfoBlock != null)
				{
					_worldUserInfoBlock.IsNewbie = true;
				}
				CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
				if (locationAlliance == null || userAlliance == null || userAlliance.Id != locationAlliance.Id)
				{
					AddNewbieWarningBlock(shield);
				}
			}
			// _buttons is skipped when the attack is blocked, so UpdateControls leaves it
			// untouched.
			AddCompactControl(_bg.AddChild<DynamicControl>(_buttons = IoCSetup.Resolve<WorldEnemyUserButtonBlock>(), -1));
		}
		AddCityBottomSpacing();
	}

	private void InitMyLocationBlock()
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityLocationDescriptionBlock>(), -1));
		AddSpacingAfterDescription();
		InitLocationInnerBackground();
		AddWorldLocationStatusBlock();
		AddMyLocationWorldUserInfoBlock();
		AddLocationInnerBackground();
		// The user's own location gets an enter-city button instead of attack buttons.
		AddCompactControl(_bg.AddChild<DynamicControl>(_buttons = IoCSetup.Resolve<EnterCityButtonBlock>(), -1));
		AddSmallSpacing();
	}

	private void InitEmptyLocationBlock()
	{
		AddBeforeCoordsSpacing(false);
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationCoordsBlock>(), -1));
		AddEmptyLocationTopSpacing();
		// When moving is not allowed, castle level picks the offer. Above 5 gets a kingdom move
		// with no item. At 5 or below, the newbie teleport is either requested through a
		// description block or offered when the item is held.
		if (CantMove)
		{
			if (CoreBase.Game.User.CurrentCity.Castle.Level > 5)
			{
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<EmptyLocationMoveKingdom>(ItemType.None), -1));
				AddAllianceCityBuildBlock();
				AddKingdomBattleTimerInEmptyLocation();
			}
			else if (!HasNewbieTeleport)
			{
				AddCompactControl(_bg.AddChild(CreateLocationTextBlock(false), -1));
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(ItemType.NewbieTeleport), -1));
				AddAllianceCityBuildBlock();
			}
			else
			{
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<EmptyLocationMoveKingdom>(ItemType.NewbieTeleport), -1));
				AddKingdomBattleTimerInEmptyLocation();
			}
		}
		else
		{
			// When moving is allowed, an inactive competition shows the ordinary move options. An
			// active competition switches to the kingdom-battle blocks.
			if (ShowTextBlock)
			{
				AddCompactControl(_bg.AddChild(CreateLocationTextBlock(true), -1));
				AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7), -1));
			}
			if (!CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
			{
				AddMovesBlock();
				AddAllianceCityBuildBlock();
			}
			else
			{
				InitializeKingdomsBattleBlocks();
			}
		}
		AddEmptyLocationBottomSpacing();
	}

	private void AddAllianceCityBuildBlock()
	{
	}

	protected virtual void AddBeforeCoordsSpacing(bool isPhantom = false)
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10), -1));
	}

	protected virtual void AddEmptyLocationTopSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6), -1));
	}

	protected virtual void AddEmptyLocationBottomSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7), -1));
	}

	/// <summary>
	/// Builds the monster view. The first matching branch wins, and the close button is added only
	/// for the blocked states.
	/// </summary>
	private void InitMonsterLocationBlock()
	{
		WorldLocationData location = Data.WorldLocation;
		AddCompactControl(_bg.AddChild(new WorldMonsterLocationDescriptionBlock(), -1));
		AddCommonSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationHeroBlock>(), -1));
		AddCommonSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationComboBlock>(), -1));
		AddComboSpacing();
		bool hasAlliance = CoreBase.Game.User.Alliance != null;
		bool heroFree = !CoreBase.Game.User.CurrentCity.Hero.HeroBusy();
		// The phantom counts as available only when it is activated and not busy. Either the hero
		// or the phantom is enough.
		bool phantomFree = CoreBase.Game.User.CurrentCity.Hero.FantomActivated() && !CoreBase.Game.User.CurrentCity.Hero.FantomBusy();
		bool heroAvailable = heroFree || phantomFree;
		bool hasResearch = IsHasMonsterResearch();
		bool showCloseButton = false;
		if (hasAlliance && heroAvailable && !hasResearch)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationNotHasResearchOrClanBlock>(WorldMonsterLocationNotHasResearchOrClanBlock.BlockType.Research), -1));
			AddCommonSpacing();
			showCloseButton = true;
		}
		else if (hasAlliance && !heroAvailable && hasResearch && location.IsMyKingdom)
		{
			AddCompactControl(_bg.AddChild(new WorldMonsterLocationHeroIsBusyBlock(), -1));
			AddCommonSpacing();
			showCloseButton = true;
		}
		else if (hasAlliance && heroAvailable && hasResearch)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationAttackButtonsBlock>(), -1));
			AddCommonSpacing();
		}
		else if (location.IsMyKingdom)
		{
			AddCompactControl(_bg.AddChild(new WorldMonsterLocationConditionsNotExecuteBlock(hasAlliance, heroAvailable, hasResearch), -1));
			AddCommonSpacing();
			showCloseButton = true;
		}
		else
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationAttackButtonsBlock>(), -1));
			AddCommonSpacing();
		}
		if (showCloseButton)
		{
			AddCompactControl(_bg.AddChild(new WorldMonsterLocationCloseButtonBlock(), -1));
			AddCommonSpacing();
		}
	}

	private void InitDefaultLocationBlock()
	{
		AddCompactControl(_bg.AddChild(new WorldResourceLocationDescriptionBlock(), -1));
		AddCommonSpacing();
		AddCompactControl(_bg.AddChild(new WorldLocationStatusBlock(), -1));
		AddCommonSpacing();
		AddCompactControl(_bg.AddChild(new WorldMoveButtonBlock(), -1));
	}

	private void InitializeKingdomsBattleBlocks()
	{
		WorldLocationData location = Data.WorldLocation;
		CityData city = CoreBase.Game.User.CurrentCity;
		// With a phantom: a different cell in the phantom's kingdom offers the way home, the
		// phantom's own cell offers ReturnTeleport, and the home kingdom offers Teleport. Any
		// other kingdom adds nothing here.
		if (city.CityPhantom != null)
		{
			if (location.Point.Z == city.CityPhantom.Point.Z)
			{
				if (location.Point.X != city.CityPhantom.Point.X || location.Point.Y != city.CityPhantom.Point.Y)
				{
					AddCompactControl(_bg.AddChild(new WorldKingdomsBattleLocationTextBlock(Language.KingdomsWar.ConditionsOfReturnFromAnotherKingdom), -1));
					AddComboSpacing();
					AddCompactControl(_bg.AddChild(new WorldKingdomsGoHomeBlock(), -1));
				}
				else
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(ItemType.ReturnTeleport), -1));
				}
			}
			else if (location.Point.Z == city.KingdomId)
			{
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(ItemType.Teleport), -1));
			}
		}
		else if (city.KingdomId != location.Point.Z)
		{
			if (location.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId)
			{
				if (city.Castle.Level > 5)
				{
					if (CoreBase.Game.User.Alliance != null)
					{
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(ItemType.KingdomTeleport), -1));
					}
					else
					{
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleAllianceBlock>(Language.KingdomsWar.RelocateCannotWithHelpOfItemAvailableForClanMembers), -1));
					}
				}
				else if (CoreBase.Game.User.Alliance != null)
				{
					AddCompactControl(_bg.AddChild(new WorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateForDurationOfCompetition), -1));
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(ItemType.KingdomTeleport), -1));
					AddNewbieTeleportBlock();
				}
				else
				{
					AddNewbieTeleportBlock();
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleAllianceBlock>(Language.KingdomsWar.RelocateWithHelpOfItemAvailableForClanMembers), -1));
				}
			}
			else if (city.Castle.Level <= 5)
			{
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(ItemType.NewbieTeleport), -1));
			}
		}
		else
		{
			AddMovesBlock();
			AddAllianceCityBuildBlock();
		}
		AddBigComboSpacing();
		// The timer shows for the enemy kingdom, the phantom's kingdom, or the current city's own
		// Z when there is no phantom.
		if (location.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId || (city.CityPhantom != null && location.Point.Z == city.CityPhantom.Point.Z || city.CityPhantom == null && location.Point.Z == city.Point.Z))
		{
			AddBattleCompetitionTimeEllapsedControl();
		}
	}

	/// <summary>
	/// The home kingdom always offers Teleport. A castle below 6 also gets the NewbieTeleport
	/// description outside the home kingdom, or inside it when the item is held. The gap is added
	/// only when both descriptions are shown. Example: castle 4, home kingdom, no item shows
	/// Teleport only.
	/// </summary>
	protected virtual void AddMovesBlock()
	{
		bool isMyKingdom = Data.WorldLocation.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId;
		bool isNewbie = CoreBase.Game.User.CurrentCity.Castle.Level < 6;
		if (isMyKingdom)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(ItemType.Teleport), -1));
		}
		if (isNewbie)
		{
			if (!isMyKingdom || HasNewbieTeleport)
			{
				if (isMyKingdom)
				{
					AddComboSpacing();
				}
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(ItemType.NewbieTeleport), -1));
			}
		}
	}

	private void AddNewbieTeleportBlock()
	{
		// Nothing is added without the item. The title appears when ShowTextBlock is false, or for
		// a clan newbie looking at the enemy kingdom.
		if (HasNewbieTeleport)
		{
			AddBigComboSpacing();
			bool isEnemyKingdomForClanNewbie = false;
			if (CoreBase.Game.User.CurrentCity.KingdomId != Data.WorldLocation.Point.Z && Data.WorldLocation.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId && CoreBase.Game.User.CurrentCity.Castle.Level < 6 && CoreBase.Game.User.Alliance != null)
			{
				isEnemyKingdomForClanNewbie = true;
			}
			if (!ShowTextBlock || isEnemyKingdomForClanNewbie)
			{
				AddCompactControl(_bg.AddChild(new WorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateToChangeKingdom), -1));
			}
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(ItemType.NewbieTeleport), -1));
		}
	}

	/// <summary>
	/// Returns the text control for the caller to attach. The gap for a held newbie teleport is
	/// added to _bg here, so it lands before the returned block. During a competition, a clan
	/// newbie viewing the enemy kingdom gets the options text. A newbie without the item facing a
	/// third kingdom gets the cannot-move text.
	/// </summary>
	private DynamicControl CreateLocationTextBlock(bool canMove)
	{
		Point point = Data.WorldLocationPoint;
		bool hasNewbieTeleport = HasNewbieTeleport;
		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
		{
			if (hasNewbieTeleport)
			{
				AddBigComboSpacing();
				bool isEnemyKingdomForClanNewbie = CoreBase.Game.User.CurrentCity.KingdomId != Data.WorldLocation.Point.Z && Data.WorldLocation.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId && CoreBase.Game.User.CurrentCity.Castle.Level < 6 && CoreBase.Game.User.Alliance != null;
				if (isEnemyKingdomForClanNewbie)
				{
					return IoCSetup.Resolve<WorldLocationTextBlock>(Language.KingdomsWar.LocationNotOccupiedSelectOneOptions);
				}
			}
			else if (point.Z != CoreBase.Game.CompetitionsManager.EnemyKingdomId && point.Z != CoreBase.Game.User.CurrentCity.KingdomId && CoreBase.Game.User.CurrentCity.Castle.Level < 6)
			{
				return IoCSetup.Resolve<WorldLocationTextBlock>(Language.Locations_Dialog.LocationIsNotCapturedTransferringCityCanNot);
			}
		}
		// After the competition checks, a wonder cell wins over the newbie-home text and the
		// default text.
		if (IsWonderLocation(point))
		{
			return new WonderLocationTextBlock();
		}
		if (CoreBase.Game.User.CurrentCity.Castle.Level < 6 && hasNewbieTeleport && CoreBase.Game.User.CurrentCity.CityPhantom == null && Data.WorldLocation.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId && canMove)
		{
			return IoCSetup.Resolve<WorldLocationTextBlock>(Language.KingdomsWar.NotOccupiedCanMoveTownSelectItem);
		}
		return IoCSetup.Resolve<WorldLocationTextBlock>(Language.Locations_Dialog.LocationIsNotCapturedTransferringCityPossible);
	}

	private bool IsWonderLocation(Point point)
	{
		// Uses the skin of the location's kingdom. A null skin returns false; otherwise the result
		// depends on the skin's cellType value at the location's X and Y.
		KingdomHelper.KingdomInfo skin = CoreBase.Game.KingdomManager.KingdomsById[point.Z].GetSkin();
		return skin != null && skin.cellType[point.X, point.Y] == 2;
	}

	/// <summary>
	/// Full rebuild for monster locations, skipped during a clearing animation. Updates stay locked
	/// while children are cleared. The same handlers Initialize added are removed first, so
	/// CreateControls can add them back once.
	/// </summary>
	private void UpdateMonstrLocation()
	{
		if (IsClearingAnimation)
		{
			return;
		}
		LockUpdate(true);
		CleanChilds();
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		if (Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		RemoveMonsterListeners();
		CreateControls();
		LockUpdate(false);
	}

	/// <summary>
	/// Paired with RemoveMonsterListeners. Every event added here must also be removed there to
	/// avoid duplicate rebuilds.
	/// </summary>
	private void AddMonsterListeners()
	{
		CoreBase.Game.HeroManager.HeroXpChanged += UpdateMonstrLocation;
		CoreBase.Game.HeroManager.FantomChanged += UpdateMonstrLocation;
		CoreBase.Game.ResearchManager.Changed += ResearchChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	private void RemoveMonsterListeners()
	{
		CoreBase.Game.HeroManager.HeroXpChanged -= UpdateMonstrLocation;
		CoreBase.Game.HeroManager.FantomChanged -= UpdateMonstrLocation;
		CoreBase.Game.ResearchManager.Changed -= ResearchChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
	}

	/// <summary>
	/// Also used by the newbie subscription in InitCityLocationBlock, so an alliance change
	/// rebuilds city views as well as monster views.
	/// </summary>
	private void AllianceChangedHandler(UpdateTypes updateType)
	{
		UpdateMonstrLocation();
	}

	/// <summary>
	/// Unlike UpdateMonstrLocation, this ignores the clearing animation. It also drops the dignity
	/// handler when the current location is a city before rebuilding from Data.
	/// </summary>
	private void WorldLocationChangedHandler(WorldLocationData previous, WorldLocationData next)
	{
		LockUpdate(true);
		if (Data != null && Data.WorldLocation != null && Data.WorldLocation.Data != null && Data.WorldLocation.Data.Type == LocationType.City)
		{
			CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
		}
		CleanChilds();
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		if (Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		RemoveMonsterListeners();
		CreateControls();
		LockUpdate(false);
	}

	private void ResearchChangedHandler(UpdateTypes updateType, List<ResearchType> researches)
	{
		UpdateMonstrLocation();
	}

	/// <summary>
	/// Every march change refreshes the dialog. Monster locations also rebuild, because a march can
	/// change whether the hero is busy.
	/// </summary>
	private void MarchChangedHandler(UpdateTypes updateType, int cityId, List<string> marchIds)
	{
		Update();
		if (!DataHelper.IsEmptyLocation(Data.WorldLocation) && Data.WorldLocation.Data.Type == LocationType.Monster)
		{
			UpdateMonstrLocation();
		}
	}

	private void DignityAddHandler(DignityInfoEventData eventData)
	{
		// Removes itself first, so only one dignity event is handled.
		CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
		foreach (DignityInfoData dignity in eventData.List)
		{
			// Only the first dignity whose user owns this location and has time left is used. Its
			// id is stored under the "dignityId" key, and the info and button blocks are refreshed
			// to show it.
			if (dignity.User != null && Data.WorldLocation.Data.User.Id == dignity.User.Id && dignity.DignityLeftSeconds > 0)
			{
				Data.Set("dignityId", dignity.DignityId);
				if (_worldUserInfoBlock != null)
				{
					_worldUserInfoBlock.Update();
				}
				if (_buttons != null)
				{
					_buttons.Update();
				}
				break;
			}
		}
	}
}
