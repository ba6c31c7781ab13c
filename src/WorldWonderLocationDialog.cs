/*
 * Shows a wonder location panel and rebuilds it whenever the panel's world location or the user's
 * alliance changes. Initialize adds the caption, status controls, and either an info control or an
 * enemy-user button block, then subscribes both handlers. ResetInfo unsubscribes, clears children,
 * and reruns Initialize under an update lock. The _canReset flag stays false during a rebuild, so
 * events fired meanwhile are ignored.
 */
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldWonderLocationDialog : CompactDialog
{
	private DynamicControl _bg = null;
	private bool _canReset = false;

	public WorldWonderLocationDialog() : base("EmptyDialogWithShading")
	{
	}

	/// <summary>
	/// Removes the same two handlers that Initialize added; Data may be null at this point, hence
	/// the check.
	/// </summary>
	public override void Clean()
	{
		if (Data != null) {
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}

		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

		base.Clean();
	}

	protected virtual void TopSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(21)));
	}

	protected virtual void BottomSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(15)));
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Allows handler-driven rebuilds once the first build starts.
		_canReset = true;

		Initialize();
	}

	private void Initialize()
	{
		WorldLocationData location = Data.WorldLocation;

		AddCompactControl(AddChild(new LocationCaptionControl(Language.Locations.Name[(int)LocationType.Wonder].Value, Data.WorldLocation.IsMyKingdom)));
		_bg = AddChild(new WorldBackgroundControl());
		TopSpacing();

		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WonderStatusControl>()));
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WonderCaptureStatusControl>()));

		// Team-held wonders, or wonders the user captured or defended while an alliance member,
		// show the info control; every other case shows the enemy button block.
		if (location.Data.WonderState == WonderLocationState.Team ||
			(DataHelper.IsAllianceMember(Data.WorldLocation) &&
			 (location.Data.WonderState == WonderLocationState.MyUserCaptured ||
			  location.Data.WonderState == WonderLocationState.MyUserDefended))) {
				  AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WonderInfoControl>()));
		}
		else {
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldEnemyUserButtonBlock>()));

		}

		BottomSpacing();

		Data.WorldLocationChanged += WorldLocationChangedHandler;

		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	private void ResetInfo()
	{
		// Unsubscribing before the rebuild matters because Initialize subscribes again; without
		// it, each reset would add another handler copy.
		_canReset = false;

		if (Data != null) {
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}

		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

		// The lock brackets the clear and rebuild, and _canReset returns to true only after the
		// lock is released.
		LockUpdate(true);
		CleanChilds();
		ClearCompactList();
		Initialize();
		LockUpdate(false);
		_canReset = true;
	}

	private void AllianceChangedHandler(UpdateTypes type)
	{
		if (!_canReset) {
			return;
		}

		ResetInfo();
	}

	private void WorldLocationChangedHandler(WorldLocationData prev, WorldLocationData next)
	{
		if (!_canReset) {
			return;
		}

		ResetInfo();
	}
}
