/*
 * Body of the peace-treaty deactivation prompt. It shows the "text" from Data, a fixed warning
 * line, the time left on the user's PeaceTreaty boost, the boost icon, and Yes/No buttons.
 * CreateControls fills the bound properties and shows the No button, with Yes moved left, only
 * when Data holds a "noAction". It then starts a coroutine on PanelManager that refreshes the time
 * once a second, and Clean stops it. The click handlers run the "yesAction" or "noAction" from
 * Data, and DefaultClick only goes back.
 */
using System;
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DeactivateDefenceElements : DynamicControl
{
	public DeactivateDefenceElements() : base("DeactivateDefence/DeactivateDefence")
	{
	}

	/// <summary>
	/// Backs InformationText.
	/// </summary>
	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string InformationText
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> InformationTextLocalPositionProperty
	{
		get
		{
			return this._privateInformationTextLocalPositionProperty;
		}
	}

	public Vector3 InformationTextLocalPosition
	{
		get
		{
			return this.InformationTextLocalPositionProperty.GetValue();
		}
		set
		{
			this.InformationTextLocalPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> InformationText2Property
	{
		get
		{
			return this._privateInformationText2Property;
		}
	}

	public string InformationText2
	{
		get
		{
			return this.InformationText2Property.GetValue();
		}
		set
		{
			this.InformationText2Property.SetValue(value);
		}
	}

	public EZData.Property<string> YesButtonTextProperty
	{
		get
		{
			return this._privateYesButtonTextProperty;
		}
	}

	public string YesButtonText
	{
		get
		{
			return this.YesButtonTextProperty.GetValue();
		}
		set
		{
			this.YesButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NoButtonTextProperty
	{
		get
		{
			return this._privateNoButtonTextProperty;
		}
	}

	public string NoButtonText
	{
		get
		{
			return this.NoButtonTextProperty.GetValue();
		}
		set
		{
			this.NoButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> NoButtonVisibleProperty
	{
		get
		{
			return this._privateNoButtonVisibleProperty;
		}
	}

	public bool NoButtonVisible
	{
		get
		{
			return this.NoButtonVisibleProperty.GetValue();
		}
		set
		{
			this.NoButtonVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> YesButtonPositionProperty
	{
		get
		{
			return this._privateYesButtonPositionProperty;
		}
	}

	public Vector3 YesButtonPosition
	{
		get
		{
			return this.YesButtonPositionProperty.GetValue();
		}
		set
		{
			this.YesButtonPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeToEndTextProperty
	{
		get
		{
			return this._privateTimeToEndTextProperty;
		}
	}

	public string TimeToEndText
	{
		get
		{
			return this.TimeToEndTextProperty.GetValue();
		}
		set
		{
			this.TimeToEndTextProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Without a "yesAction" in Data the click plays no sound and does nothing.
	/// </summary>
	public void YesClick()
	{
		Action action = base.Data.Get<Action>("yesAction");
		if (action != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
			action();
		}
	}

	/// <summary>
	/// Without a "noAction" the click does nothing, though the No button is then hidden anyway.
	/// </summary>
	public void NoClick()
	{
		Action action = base.Data.Get<Action>("noAction");
		if (action != null)
		{
			SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
			action();
		}
	}

	/// <summary>
	/// Yes button offset used when the No button is also shown; subclasses may override it.
	/// </summary>
	protected virtual Vector3 YesButtonPositionLeft
	{
		get
		{
			return new Vector3(-125f, -5f, 0f);
		}
	}

	/// <summary>
	/// Yes button offset used when it is the only button.
	/// </summary>
	protected virtual Vector3 YesButtonPositionCenter
	{
		get
		{
			return new Vector3(0f, -5f, 0f);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Data.BoostData boostData;
		// TryGetValue leaves boostData null when the user has no PeaceTreaty boost; TimeText then
		// stays unset until the coroutine finds one.
		CoreBase.Game.User.Boosts.TryGetValue(BoostType.PeaceTreaty, out boostData);
		this.InformationText = base.Data.Get<string>("text");
		this.InformationText2 = Language.Message.IfYouWillSpyOrAttackEffectOfPeaceTreatyWillEndYouSureYouWantToContinue;
		if (boostData != null)
		{
			this.TimeText = Helper.SecondsToString(boostData.RemainingTime, " ");
		}
		this.TimeToEndText = Language.Message.TimeOfOperationOfPeaceTreaty;
		this.YesButtonText = base.Data.Get<string>("yesText");
		// A "noAction" in Data decides the layout: with it both buttons show, without it Yes is
		// centred alone.
		Action action = base.Data.Get<Action>("noAction");
		if (action != null)
		{
			this.NoButtonVisible = true;
			this.NoButtonText = base.Data.Get<string>("noText");
			// An empty "noText" falls back to Language.Common.Bank as the No caption.
			this.NoButtonText = ((!string.IsNullOrEmpty(this.NoButtonText)) ? this.NoButtonText : Language.Common.Bank);
			this.YesButtonPosition = this.YesButtonPositionLeft;
		}
		else
		{
			this.NoButtonVisible = false;
			this.YesButtonPosition = this.YesButtonPositionCenter;
		}
		string iconPath = CoreBase.Game.Dictionary.BoostTypes[BoostType.PeaceTreaty].IconPath;
		this.SetImage(this.ImageProperty, iconPath, false);
		// The IEnumerator is kept so Clean can stop this exact coroutine, which runs on
		// PanelManager.Instance rather than on this control.
		this._updateCoroutine = this.UpdateCoroutine();
		PanelManager.Instance.StartCoroutine(this._updateCoroutine);
	}

	public override void Clean()
	{
		base.Clean();
		if (this._updateCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(this._updateCoroutine);
		}
		// Cleared so a later Clean does not try to stop it again.
		this._updateCoroutine = null;
	}

	private IEnumerator UpdateCoroutine()
	{
		// Waits one frame before the first refresh, then calls UpdateData every second until
		// stopped.
		yield return null;
		for (;;)
		{
			this.UpdateData();
			yield return new WaitForSeconds(1f);
		}
	}

	protected virtual void UpdateData()
	{
		Data.BoostData boostData;
		// If the boost is gone, the last TimeText stays on screen.
		if (!CoreBase.Game.User.Boosts.TryGetValue(BoostType.PeaceTreaty, out boostData))
		{
			return;
		}
		Debug.Log(boostData.Time.ToString());
		this.TimeText = Helper.SecondsToString(boostData.RemainingTime, " ");
	}

	/// <summary>
	/// Called by DeactivateDefenceDialog when its caption close fires.
	/// </summary>
	public void DefaultClick()
	{
		PanelManager.Back();
	}

	private IEnumerator _updateCoroutine;

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<Vector3> _privateInformationTextLocalPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<string> _privateInformationText2Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateYesButtonTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateNoButtonTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateNoButtonVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<Vector3> _privateYesButtonPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimeToEndTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
}
