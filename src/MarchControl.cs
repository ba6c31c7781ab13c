/*
 * The base control for views of a single march or of all marches. It holds an optional
 * MarchBaseData, which can be the player's own MarchData or a ForeignMarchData, subscribes to the
 * march manager's queue and foreign-march events from its constructor, and forwards events to the
 * overridable MarchChanged and ForeignMarchChanged hooks. With a march set, only events naming its
 * key reach the hooks; with none, every key in the event list is forwarded. The _subscribed flag
 * keeps repeated Subscribe or Unsubscribe calls from adding or removing handlers twice.
 */
using System.Collections.Generic;
using Data;

public abstract class MarchControl : DynamicControl
{
	private bool _subscribed;

	public MarchBaseData MarchBase { get; private set; }

	public MarchData March
	{
		get
		{
			return MarchBase as MarchData;
		}
	}

	public ForeignMarchData ForeignMarch
	{
		get
		{
			return MarchBase as ForeignMarchData;
		}
	}

	public bool IsMyMarch
	{
		get
		{
			return MarchBase is MarchData;
		}
	}

	protected MarchControl(MarchBaseData march = null, string prefabName = "EmptyControlWithBackground")
		: base(prefabName)
	{
		MarchBase = march;
		// This runs before any derived constructor body, so an override of SubscribeInternal
		// cannot rely on fields that a derived constructor sets.
		Subscribe();
	}

	public override void Clean()
	{
		base.Clean();
		Unsubscribe();
	}

	protected void Subscribe()
	{
		if (!_subscribed)
		{
			_subscribed = true;
			SubscribeInternal();
		}
	}

	protected void Unsubscribe()
	{
		if (_subscribed)
		{
			_subscribed = false;
			UnsubscribeInternal();
		}
	}

	protected virtual void SubscribeInternal()
	{
		CoreBase.Game.MarchManager.QueueChanged += QueueChangeHandler;
		CoreBase.Game.MarchManager.ForeignMarchChanged += ForeignMarchChangedHandler;
	}

	protected virtual void UnsubscribeInternal()
	{
		CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;
		CoreBase.Game.MarchManager.ForeignMarchChanged -= ForeignMarchChangedHandler;
	}

	private void QueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
	{
		if (MarchBase != null)
		{
			// For a foreign march, March is null, so queue events never reach MarchChanged; they
			// are also dropped when the city or the key does not match.
			if (March == null || March.CityId != cityId || !list.Contains(March.Key))
			{
				return;
			}
			MarchChanged(type, cityId, March.Key);
		}
		else
		{
			foreach (string item in list)
			{
				MarchChanged(type, cityId, item);
			}
		}
	}

	private void ForeignMarchChangedHandler(UpdateTypes type, List<string> list)
	{
		if (MarchBase != null)
		{
			if (ForeignMarch != null && list.Contains(ForeignMarch.Key))
			{
				// Foreign-march events carry no city, so the player's current city id is passed
				// instead.
				ForeignMarchChanged(type, CoreBase.Game.User.CurrentCityId, ForeignMarch.Key);
			}
			return;
		}
		foreach (string item in list)
		{
			ForeignMarchChanged(type, CoreBase.Game.User.CurrentCityId, item);
		}
	}

	protected virtual void MarchChanged(UpdateTypes type, int cityId, string key)
	{
	}

	protected virtual void ForeignMarchChanged(UpdateTypes type, int cityId, string key)
	{
	}
}
