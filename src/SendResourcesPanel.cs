/*
 * Lets the player choose how much of four resources to send to a recipient, read from Data under
 * RecipientKey. The constructor creates one amount Property and one maximum Property for each
 * resource in SentResources, and the named properties just index those dictionaries.
 * CreateControls fills each maximum from the city and resets each amount to zero. SendClick clamps
 * the amounts and calls the server's SendSupport.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// Sends resources to a clan member by caravan (Data RecipientKey: a ResourceRecipientData).
/// The player picks how much wood, metal, stone and food, each up to what the city holds.
/// </summary>
public class SendResourcesPanel : CaptionPanel
{
	public const string RecipientKey = "recipient";

	/// <summary>
	/// Both dictionaries get exactly these four keys, and the named properties rely on them.
	/// </summary>
	private static readonly ResourceType[] SentResources = { ResourceType.Wood, ResourceType.Metal, ResourceType.Stone, ResourceType.Food };

	private readonly Dictionary<ResourceType, Property<int>> _amounts = new Dictionary<ResourceType, Property<int>>();
	private readonly Dictionary<ResourceType, Property<int>> _maximums = new Dictionary<ResourceType, Property<int>>();
	private readonly Property<string> _privateRecipientNameProperty = new Property<string>();

	public SendResourcesPanel()
	{
		foreach (var type in SentResources)
		{
			_amounts[type] = new Property<int>();
			_maximums[type] = new Property<int>();
		}
	}

	public ResourceRecipientData Recipient
	{
		get { return Data.Get<ResourceRecipientData>(RecipientKey); }
	}

	public Property<string> RecipientNameProperty { get { return _privateRecipientNameProperty; } }
	public string RecipientName { get { return RecipientNameProperty.GetValue(); } set { RecipientNameProperty.SetValue(value); } }

	public Property<int> WoodProperty { get { return _amounts[ResourceType.Wood]; } }
	public Property<int> MetalProperty { get { return _amounts[ResourceType.Metal]; } }
	public Property<int> StoneProperty { get { return _amounts[ResourceType.Stone]; } }
	public Property<int> FoodProperty { get { return _amounts[ResourceType.Food]; } }
	public Property<int> MaxWoodProperty { get { return _maximums[ResourceType.Wood]; } }
	public Property<int> MaxMetalProperty { get { return _maximums[ResourceType.Metal]; } }
	public Property<int> MaxStoneProperty { get { return _maximums[ResourceType.Stone]; } }
	public Property<int> MaxFoodProperty { get { return _maximums[ResourceType.Food]; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Market_Dialog.HelpClanParticipants;
		var recipient = Recipient;
		RecipientName = recipient != null ? recipient.Name : string.Empty;
		var city = Data.City;
		foreach (var type in SentResources)
		{
			global::Data.CityResourceData resource;
			// The maximum is what the city holds, cast to int; a missing city or resource gives 0.
			_maximums[type].SetValue(city != null && city.Resources.TryGetValue(type, out resource) ? (int)resource.Value : 0);
			_amounts[type].SetValue(0);
		}
	}

	/// <summary>Sends what was chosen; nothing chosen, or no recipient, sends nothing.</summary>
	public void SendClick()
	{
		var recipient = Recipient;
		var resources = new Dictionary<ResourceType, int>();
		foreach (var type in SentResources)
		{
			// Amounts are clamped to the maximum, so choosing 500 wood with 300 in the city sends
			// 300. Zero or negative amounts are left out.
			var amount = System.Math.Min(_amounts[type].GetValue(), _maximums[type].GetValue());
			if (amount > 0)
			{
				resources[type] = amount;
			}
		}
		// The recipient is checked only after the amounts are built. Any failed check returns
		// silently, with no sound and without closing the panel.
		if (recipient == null || !recipient.Initialized || resources.Count == 0)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		// Resources go from the panel's city to the recipient's map point, and then the panel goes
		// back.
		CoreBase.Server.March.SendSupport(Data.CityId, recipient.Point, resources);
		PanelManager.Back();
	}
}
