/*
 * Shows one boost type and tracks whether the player has it running. UpdateState runs on create,
 * on UpdateControls and every frame once created. It reads the boost from the user's Boosts,
 * refreshes the time, progress and description while the boost runs, and raises Repositioned only
 * when the active state flips. Click opens the boost shop for this type through the IoC-resolved
 * panel type. Clean drops all Repositioned listeners.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

/// <summary>
/// One kind of boost in the boosts panel: its name, and while one is on, its description and the
/// time left. A tap opens the shop of that boost. When a boost starts or runs out the item tells
/// the list (Repositioned), which sorts the active ones first.
/// </summary>
public class BoostItem : DynamicControl
{
	protected readonly BoostType _type;

	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
	private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
	private readonly Property<float> _privateProgressProperty = new Property<float>();
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	/// <summary>
	/// The cached "Content" child, looked up on the first SetContentVisible and cleared in Clean.
	/// </summary>
	private Transform _content;

	public BoostItem(BoostType type)
		: base("Boosts/BoostItem")
	{
		_type = type;
	}

	/// <summary>
	/// Raised on each change between active and inactive, not on every refresh.
	/// </summary>
	public event ParameterHandler<BoostItem> Repositioned;

	public BoostType Type { get { return _type; } }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
	public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

	public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }
	public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }

	public Property<float> ProgressProperty { get { return _privateProgressProperty; } }
	public float Progress { get { return ProgressProperty.GetValue(); } set { ProgressProperty.SetValue(value); } }

	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
	public Texture2D Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// The boost type's integer value indexes the language tables for both the name and the
		// description.
		Name = (string)Language.Boosts.BoostsName[(int)_type];
		var types = CoreBase.Game.Dictionary.BoostTypes;
		// Types missing from the dictionary get no icon.
		if (types.ContainsKey(_type))
		{
			SetImage(IconProperty, types[_type].IconPath);
		}
		UpdateState();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		UpdateState();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Holds back the per-frame refresh until the controls exist.
		if (IsCreated)
		{
			UpdateState();
		}
	}

	protected virtual Data.TimerData BoostData
	{
		get
		{
			Data.BoostData boost;
			// A boost with zero or less time left counts as inactive even if its entry remains.
			if (CoreBase.Game.User.Boosts.TryGetValue(_type, out boost) && boost.RemainingTime > 0)
			{
				return boost;
			}
			return null;
		}
	}

	private void UpdateState()
	{
		var boost = BoostData;
		var active = boost != null;
		if (active)
		{
			TimeLeft = Helper.SecondsToString((float)boost.RemainingTime, " ");
			// A zero TotalTime gives 0 instead of dividing by zero.
			Progress = boost.TotalTime != 0 ? 1f - (float)(boost.RemainingTime / boost.TotalTime) : 0f;
			Description = (string)Language.Boosts.BoostsDescription[(int)_type];
		}
		// While inactive, the old time, progress and description stay in their properties; only
		// IsActive changes.
		if (active != IsActive)
		{
			IsActive = active;
			if (Repositioned != null)
			{
				Repositioned(this);
			}
		}
	}

	/// <summary>Shows or hides the row's content while it scrolls in or out of view.</summary>
	public void SetContentVisible(bool visible)
	{
		// Does nothing before the prefab instance exists.
		if (!Instance)
		{
			return;
		}
		if (!_content)
		{
			_content = Instance.transform.Find("Content");
		}
		// A prefab without a Content child is left untouched.
		if (_content)
		{
			_content.gameObject.SetActive(visible);
		}
	}

	public virtual void Click()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		data.CityId = CoreBase.Game.User.CurrentCityId;
		data.Set("BoostType", _type);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BoostShopPanel>(), data);
	}

	public override void Clean()
	{
		// Clearing the event releases the list's handlers together with the item.
		Repositioned = null;
		_content = null;
		base.Clean();
	}
}
