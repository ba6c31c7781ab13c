/*
 * Shows the daily login reward as two award entries, each with an icon, a "+N" count and a
 * localized name, plus a title built from the award index. Each shown value lives in an EZData
 * Property, and the plain string and texture properties only get and set through it, so bound
 * widgets follow every change. CreateControls fills all of them once from the game dictionary,
 * using the award picked by the daily bonus manager's current id. Click claims the bonus, plays
 * the pickup sound and returns from the panel.
 */
using EZData;
using UnityEngine;

public class DailyLoginBonusBlock : DynamicControl
{
	/// <summary>
	/// Key into LoginAwards, kept after any fallback in CreateControls; it is also the number
	/// formatted into the days title.
	/// </summary>
	private int _id;

	/// <summary>
	/// Backing stores exposed to data binding through the matching *Property getters; the same
	/// pattern repeats for each texture, count, name and title value below.
	/// </summary>
	private readonly Property<string> _privateFirstBonusCountProperty = new Property<string>();
	private readonly Property<string> _privateSecondBonusCountProperty = new Property<string>();
	private readonly Property<Texture2D> _privateFirstTextureProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateSecondTextureProperty = new Property<Texture2D>();
	private readonly Property<string> _privateDaysCountTitleProperty = new Property<string>();
	private readonly Property<string> _privateSecondBonusNameProperty = new Property<string>();
	private readonly Property<string> _privateFirstBonusNameProperty = new Property<string>();

	public DailyLoginBonusBlock()
		: base("DailyLoginBonusPanel/DailyLoginBonusPanel")
	{
	}

	public Property<string> FirstBonusCountProperty
	{
		get
		{
			return _privateFirstBonusCountProperty;
		}
	}

	public string FirstBonusCount
	{
		get
		{
			return FirstBonusCountProperty.GetValue();
		}

		set
		{
			FirstBonusCountProperty.SetValue(value);
		}
	}

	public Property<string> SecondBonusCountProperty
	{
		get
		{
			return _privateSecondBonusCountProperty;
		}
	}

	public string SecondBonusCount
	{
		get
		{
			return SecondBonusCountProperty.GetValue();
		}

		set
		{
			SecondBonusCountProperty.SetValue(value);
		}
	}

	public Property<Texture2D> FirstTextureProperty
	{
		get
		{
			return _privateFirstTextureProperty;
		}
	}

	public Texture2D FirstTexture
	{
		get
		{
			return FirstTextureProperty.GetValue();
		}

		set
		{
			FirstTextureProperty.SetValue(value);
		}
	}

	public Property<Texture2D> SecondTextureProperty
	{
		get
		{
			return _privateSecondTextureProperty;
		}
	}

	public Texture2D SecondTexture
	{
		get
		{
			return SecondTextureProperty.GetValue();
		}

		set
		{
			SecondTextureProperty.SetValue(value);
		}
	}

	public Property<string> DaysCountTitleProperty
	{
		get
		{
			return _privateDaysCountTitleProperty;
		}
	}

	public string DaysCountTitle
	{
		get
		{
			return DaysCountTitleProperty.GetValue();
		}

		set
		{
			DaysCountTitleProperty.SetValue(value);
		}
	}

	public Property<string> SecondBonusNameProperty
	{
		get
		{
			return _privateSecondBonusNameProperty;
		}
	}

	public string SecondBonusName
	{
		get
		{
			return SecondBonusNameProperty.GetValue();
		}

		set
		{
			SecondBonusNameProperty.SetValue(value);
		}
	}

	public Property<string> FirstBonusNameProperty
	{
		get
		{
			return _privateFirstBonusNameProperty;
		}
	}

	public string FirstBonusName
	{
		get
		{
			return FirstBonusNameProperty.GetValue();
		}

		set
		{
			FirstBonusNameProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The claim goes through the daily bonus manager first; the sound and PanelManager.Back
	/// follow, so the panel is left only after the claim call returns.
	/// </summary>
	public void Click()
	{
		CoreBase.Game.DailyBonusManager.GetDailyLoginBonus();

		SoundManager.Instance.PlaySoundByName("pick_up_award");
		
		PanelManager.Back();
	}

	protected override void CreateControls()
	{
		// Base controls are built first, so the particle lookup below searches the children that
		// now exist.
		base.CreateControls();

		SetupParticlesSpeed();
		// Starts from the manager's current bonus id; the check below replaces it when the
		// dictionary has no such award.
		_id = CoreBase.Game.DailyBonusManager.DailyLoginBonusID;

		if (!CoreBase.Game.Dictionary.LoginAwards.ContainsKey(_id))
		{
			// Falls back to Count - 1, e.g. with 7 awards and an id of 9 the id becomes 6; this is
			// a valid key only when the awards are keyed 0 to Count - 1.
			_id = CoreBase.Game.Dictionary.LoginAwards.Count - 1;
		}

		DictionaryInfo.LoginAward dailyReward = CoreBase.Game.Dictionary.LoginAwards[_id];
		// Only the first two entries of the award's List are shown; any further entries are
		// ignored.
		DictionaryInfo.AwardBase firstAward = dailyReward.List[0];
		DictionaryInfo.AwardBase secondAward = dailyReward.List[1];

		SetImage(FirstTextureProperty, firstAward.GetIconPath());
		SetImage(SecondTextureProperty, secondAward.GetIconPath());
		// The cast drops any fractional part, so a Value of 2.9 would show as "+2".
		FirstBonusCount = "+" + (int)firstAward.Value;
		SecondBonusCount = "+" + (int)secondAward.Value;
		FirstBonusName = firstAward.GetLocalizedDescription();
		SecondBonusName = secondAward.GetLocalizedDescription();
		// The title uses _id after the fallback, so it can differ from the manager's own bonus id.
		DaysCountTitle = string.Format(Language.RewardForDailyEntranceToGame_Dialog.RewardForDaysInTheGame, _id);
	}

	/// <summary>
	/// Sets playback to 1.5 times normal speed on each ParticleSystem under the instance; the
	/// default GetComponentsInChildren call skips inactive objects.
	/// </summary>
	private void SetupParticlesSpeed()
	{
		ParticleSystem[] particleSystems = Instance.GetComponentsInChildren<ParticleSystem>();

		foreach (ParticleSystem particleSystem in particleSystems)
		{
			particleSystem.playbackSpeed = 1.5f;
		}
	}
}
