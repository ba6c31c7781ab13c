/*
 * Panel that shows a wonder location in an info tab, an optional troops tab and a dignity tab. If
 * the panel's data has no world location yet, it asks the kingdom manager for it and builds the
 * tabs once a matching response arrives; otherwise it builds them straight away. The subscription
 * made in CreateControls is removed in Clean.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;


public class WorldWonderPanel : CaptionPanel
{
	private TabControl _tabs;

	protected override void CreateControls()
	{
		DontCleanPanel = true;

		base.CreateControls();
		// Subscribing before the request means a response raised during the call is not missed.
		CoreBase.Game.KingdomManager.WonderLocationReceived += ApplyLocationData;

		if (Data.WorldLocation == null)
		{
			CoreBase.Game.KingdomManager.GetWonderLocationData(Data.Get<int>("kingdomId"));
			return;
		}
		PrepareTabs();
	}	

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.KingdomManager.WonderLocationReceived -= ApplyLocationData;
	}

	private void ApplyLocationData(LocationData obj)
	{
		// A response for another kingdom, matched by the point's Z, or one that arrives after the
		// location is known is ignored, so the tabs are built only once.
		if (Data.WorldLocation != null || obj.Point.Z != Data.Get<int>("kingdomId"))
			return;
		Data.WorldLocation = new WorldLocationData(obj.Point, obj);
		PrepareTabs();
	}

	private void PrepareTabs()
	{
		Caption = Language.Locations.Name[(int)LocationType.Wonder].Value;

		_tabs = new TabControl();
		AddChild(_tabs);
		
		var tab = _tabs.AddTab(IoCSetup.Resolve<WonderInfoTabContent>(), TabButtonIcons.Info);
		tab.Text = Language.PlaceOfPower_Title_Dialog.Tab_Info;

		// The troops tab is added only when the user and the location's owner belong to alliances
		// with the same id.
		if (HasMilitaryTab)
		{
			tab = _tabs.AddTab(new EmbassyContent(_tabs, true), TabButtonIcons.Reinforcements);
			tab.Text = Language.PlaceOfPower_Title_Dialog.Tab_Troops;
		}

		tab = _tabs.AddTab(IoCSetup.Resolve<WonderDignityContent>(), TabButtonIcons.Dignities);
		tab.Text = Language.PlaceOfPower_Title_Dialog.Tab_Title;

		// With showDignityTab set, the last tab, which is the dignity tab, is selected; otherwise
		// the info tab is.
		_tabs.SetSelectedIndex(Data.Get<bool>("showDignityTab") ? _tabs.TabsCount - 1 : 0, false);
	}

	private bool HasMilitaryTab
	{
		get
		{
			// WorldLocation is read without a null check; PrepareTabs, the only caller, runs after
			// it is set.
			return Data.User != null && Data.User.Alliance != null 
				&& Data.WorldLocation.Data.User != null && Data.WorldLocation.Data.User.Alliance != null
				&& Data.WorldLocation.Data.User.Alliance.Id == Data.User.Alliance.Id;
		}
	}

}
