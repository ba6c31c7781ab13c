/*
 * Provides apply, buy-and-apply and cancel buttons for a massive speedup, holding their texts and
 * visibility in EZData properties. The owner sets Mode, calls UpdateData to show only the matching
 * action button, and subscribes to OnUse, OnBuyAndUse and OnCancel. Each action click raises its
 * own event and then runs the cancel path, so OnCancel also fires after every use.
 */
using UnityEngine.Events;

public class MassiveSpeedupButtonsBlock : DynamicControl
{
	/// <summary>
	/// Read only by UpdateData, so changing it has no visible effect until UpdateData runs again.
	/// </summary>
	public MassiveActionConst.Mode Mode;

	private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateMassiveSpeedupButtonsVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<int> _privatePriceModeProperty = new EZData.Property<int>();

	public event UnityAction OnCancel;

	public event UnityAction OnUse;

	public event UnityAction OnBuyAndUse;

	public EZData.Property<string> UseButtonTextProperty
	{
		get { return _privateUseButtonTextProperty; }
	}

	public string UseButtonText
	{
		get { return UseButtonTextProperty.GetValue(); }

		set { UseButtonTextProperty.SetValue(value); }
	}

	public EZData.Property<string> BuyAndUseButtonTextProperty
	{
		get { return _privateBuyAndUseButtonTextProperty; }
	}

	public string BuyAndUseButtonText
	{
		get { return BuyAndUseButtonTextProperty.GetValue(); }

		set { BuyAndUseButtonTextProperty.SetValue(value); }
	}

	public EZData.Property<string> CancelButtonTextProperty
	{
		get { return _privateCancelButtonTextProperty; }
	}

	public string CancelButtonText
	{
		get { return CancelButtonTextProperty.GetValue(); }

		set { CancelButtonTextProperty.SetValue(value); }
	}

	public EZData.Property<bool> MassiveSpeedupButtonsVisibleProperty
	{
		get { return _privateMassiveSpeedupButtonsVisibleProperty; }
	}

	public bool MassiveSpeedupButtonsVisible
	{
		get { return MassiveSpeedupButtonsVisibleProperty.GetValue(); }

		set { MassiveSpeedupButtonsVisibleProperty.SetValue(value); }
	}

	public EZData.Property<bool> UseButtonVisibleProperty
	{
		get { return _privateUseButtonVisibleProperty; }
	}

	public bool UseButtonVisible
	{
		get { return UseButtonVisibleProperty.GetValue(); }

		set { UseButtonVisibleProperty.SetValue(value); }
	}

	public EZData.Property<bool> BuyAndUseButtonVisibleProperty
	{
		get { return _privateBuyAndUseButtonVisibleProperty; }
	}

	public bool BuyAndUseButtonVisible
	{
		get { return BuyAndUseButtonVisibleProperty.GetValue(); }

		set { BuyAndUseButtonVisibleProperty.SetValue(value); }
	}

	public EZData.Property<int> PriceModeProperty
	{
		get { return _privatePriceModeProperty; }
	}

	public MassiveActionConst.PriceMode PriceMode
	{
		// The value is cast through int, so an int stored in PriceModeProperty comes back as that
		// enum value even if it names no member.
		get { return (MassiveActionConst.PriceMode)PriceModeProperty.GetValue(); }

		set { PriceModeProperty.SetValue((int)value); }
	}

	public MassiveSpeedupButtonsBlock() : base("MassiveSpeedupButtons")
	{
		ExcludeFromLayout = true;
	}

	public void UpdateData()
	{
		// A mode that is neither Use nor BuyAndUse hides both action buttons.
		// MassiveSpeedupButtonsVisible is not changed here.
		UseButtonVisible = Mode == MassiveActionConst.Mode.Use;
		BuyAndUseButtonVisible = Mode == MassiveActionConst.Mode.BuyAndUse;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UseButtonText = Language.Common.Apply;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		CancelButtonText = Language.Common.Cancel;
	}

	public void CancelButtonClick()
	{
		// The null check lets a click with no subscribers do nothing.
		if (this.OnCancel != null)
		{
			this.OnCancel();
		}
	}

	public void UseButtonClick()
	{
		if (this.OnUse != null)
		{
			this.OnUse();
		}
		// Closing goes through CancelButtonClick, so an OnCancel handler runs right after OnUse
		// and must tolerate following it.
		CancelButtonClick();
	}

	public void BuyAndUseButtonClick()
	{
		if (this.OnBuyAndUse != null)
		{
			this.OnBuyAndUse();
		}
		// Same ordering as UseButtonClick: OnBuyAndUse first, then OnCancel.
		CancelButtonClick();
	}
}
