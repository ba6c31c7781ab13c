/*
 * Chest panel for the daily bonus, driven by the data and events of
 * CoreBase.Game.DailyBonusManager. On creation it reads the current bonus and picks a state with
 * CheckState. When the remaining time reaches zero, it asks the server for the bonus and switches
 * to the prize state. Otherwise it shows a countdown that ticks through the ChestUpdate event.
 * When the manager reports added presents, a coroutine lays them out in a centred row and reveals
 * them one by one. Clean detaches every handler, stops a running coroutine and releases the shared
 * hint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using EZData;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ChestBlock : DynamicControl
{
    /// <summary>
    /// Stored as an int in PrizeState so it can be bound. CheckState compares against these values.
    /// </summary>
    protected enum State
    {
        Undefined,
        PrizeState,
        WaitState
    }

    /// <summary>
    /// Backing stores for the bindable properties below. Each public wrapper only forwards to
    /// SetValue and GetValue.
    /// </summary>
    private readonly Property<Texture2D> _privatePrizeIconProperty = new Property<Texture2D>();
    private readonly Property<string> _privatePrizeCountProperty = new Property<string>();
    private readonly Property<int> _privatePrizeStateProperty = new Property<int>();
    private readonly Property<string> _privateTimeProperty = new Property<string>();
    private readonly Property<bool> _privatePrizeEnabledProperty = new Property<bool>();


    public ChestBlock()
        : base("ChestPanel/ChestPanel")
    {
    }

    public Property<Texture2D> PrizeIconProperty
    {
        get { return _privatePrizeIconProperty; }
    }

    public Texture2D PrizeIcon
    {
        set { PrizeIconProperty.SetValue(value); }
        get { return PrizeIconProperty.GetValue(); }
    }
    public Property<string> PrizeCountProperty
    {
        get { return _privatePrizeCountProperty; }
    }

    public string PrizeCount
    {
        set { PrizeCountProperty.SetValue(value); }
        get { return PrizeCountProperty.GetValue(); }
    }
    public Property<int> PrizeStateProperty
    {
        get { return _privatePrizeStateProperty; }
    }

    public int PrizeState
    {
        set { PrizeStateProperty.SetValue(value); }
        get { return PrizeStateProperty.GetValue(); }
    }
    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }

    public string Time
    {
        set { TimeProperty.SetValue(value); }
        get { return TimeProperty.GetValue(); }
    }
    public Property<bool> PrizeEnabledProperty
    {
        get { return _privatePrizeEnabledProperty; }
    }

    public bool PrizeEnabled
    {
        set { PrizeEnabledProperty.SetValue(value); }
        get { return PrizeEnabledProperty.GetValue(); }
    }


    public override void Clean()
    {
        base.Clean();

        // Removing a handler that was never added is a no-op for C# events, so this is correct
        // whether or not the countdown is ticking.
        Ngui.gui.Common.ChestUpdate -= UpdateTime;
        CoreBase.Game.DailyBonusManager.DailyBonusUpdated -= DailyBonusAddHandler;
        CoreBase.Game.DailyBonusManager.DailyBonusAdded -= DailyBonusAddedHandler;

        // AnimateItems resets this field when it finishes, so a non-null value means the reveal is
        // still running.
        if (_animateItemsCoroutine != null)
        {
            CoreBase.Game.StopCoroutine(_animateItemsCoroutine);
        }

        // The hint is shared by all present items, so it is cleaned once here rather than per
        // item.
        if (_hint != null)
        {
            _hint.Clean();
            _hint = null;
        }
    }

    #region Variables

    Data.DailyBonusData _dailyBonusData;
    Data.DailyBonusPresentData _dailyBonusPresentData;

    /// <summary>
    /// True only while UpdateTime is subscribed to ChestUpdate. It prevents adding the handler
    /// twice.
    /// </summary>
    bool _updating;

    #endregion

    public override Transform ContentTransform
    {
        // Looks up the "PrizeState/content" child once and caches it, so children are placed
        // inside the prize area.
        get { return _contentTransform ?? (_contentTransform = Instance.transform.Find("PrizeState/content")); }
    }


    protected override void CreateControls()
    {
        base.CreateControls();

        SetupParticlesSpeed();

        // Must be set before CheckState runs, because CheckState reads RemainingTime from it.
        _dailyBonusData = CoreBase.Game.DailyBonusManager.DailyBonus;
        CoreBase.Game.DailyBonusManager.DailyBonusUpdated += DailyBonusAddHandler;
        CoreBase.Game.DailyBonusManager.DailyBonusAdded += DailyBonusAddedHandler;

        CheckState();
    }

    private void DailyBonusAddHandler(DailyBonusData data)
    {
        _dailyBonusData = data;
    }

    private void DailyBonusAddedHandler(DailyBonusPresentData data)
    {
        // Only the first set of added presents is shown. Later notifications are ignored for the
        // life of this control.
        if (_dailyBonusPresentData != null)
        {
            return;
        }

        _dailyBonusPresentData = data;
        // The enumerator is stored before it starts, so Clean can stop it at any point.
        CoreBase.Game.StartCoroutine(_animateItemsCoroutine = AnimateItems());
    }

	/// <summary>
	/// Called after each item with its index and the total count. The default adds no spacing.
	/// </summary>
	protected virtual void AddItemsSpacing(DynamicControl layout, int index,int count)
	{}

	protected virtual IEnumerator AnimateItems()
	{
		HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center);
		AddChild(layout);

		// One hint instance is resolved for the row and passed to every item.
		_hint = IoCSetup.Resolve<HintControl>(layout.Instance);

		List<Data.PresentData> presentDatas = GetSortedPresents();

		List<ChestPresentItem> items = new List<ChestPresentItem>(presentDatas.Count);
		for (int i = 0; i < presentDatas.Count; i++)
		{
			ChestPresentItem item = IoCSetup.Resolve<ChestPresentItem>(presentDatas[i], _hint);
			layout.AddChild(item);
			items.Add(item);
			AddItemsSpacing(layout, i, presentDatas.Count);
		}

		// Refreshes the panel layout, then waits one frame before the first item's effect starts.
		ParentPanel.Update();
		yield return null;

		for (int i = 0; i < items.Count; i++)
		{
			items[i].EnableEffect();
			// Items appear 0.45 s apart. For example, with three presents the effects start at 0,
			// 0.45 and 0.9 s after that frame.
			yield return new WaitForSeconds(0.45f);
		}

		_animateItemsCoroutine = null;
	}

    #region Buttons

    #region Prize

    protected virtual List<Data.PresentData> GetSortedPresents()
		{
			// Works on a copy, so the order in the present data itself is left untouched.
			List<PresentData> presents = new List<PresentData>(_dailyBonusPresentData.Presents.List);

			List<int> unitsIndexes = new List<int>(presents.Count);
			for (int i = 0; i < presents.Count; i++)
			{
				if (presents[i].Type == PresentType.Unit)
				{
					unitsIndexes.Add(i);
				}
			}

			// Two units go to the ends. For example, with units at 1 and 3 of five, they swap with
			// 0 and 4. One unit goes to the middle slot (Count+1)/2-1, which is 2 of five or 1 of
			// four. Any other unit count keeps the server order.
			switch (unitsIndexes.Count)
			{
				case 2:
					SwipeDatas(presents, 0, unitsIndexes[0]);
					SwipeDatas(presents, presents.Count - 1, unitsIndexes[1]);
					break;
				case 1:
					SwipeDatas(presents, (presents.Count + 1)/2 - 1, unitsIndexes[0]);
					break;
			}

			return presents;
		}

		private static void SwipeDatas(List<PresentData> presentDatas, int first, int second)
		{
			// Plain swap of two slots. Equal indexes leave the list unchanged.
			PresentData swap = presentDatas[first];
			presentDatas[first] = presentDatas[second];
			presentDatas[second] = swap;
		}

    [UsedImplicitly]
    public void GetPrizeClick()
    {
        // Marks the dialog result as success before closing, so whoever reads the result sees the
        // prize as taken.
        Data.DialogSuccessResult = true;
        SoundManager.Instance.PlaySoundByName("pick_up_award");
        PanelManager.Back();
    }

    [UsedImplicitly]
    public void CancelClick()
    {
        PanelManager.Back();
    }

    #endregion

    #endregion

    private void UpdateTime()
    {
        // Refreshes the countdown text from the remaining seconds, then re-checks the state, which
        // may switch to the prize state.
        Time = Helper.SecondsToString(_dailyBonusData.RemainingTime);
        CheckState();

        // Ticks only while waiting. Entering the wait state subscribes to ChestUpdate, and
        // reaching the prize state unsubscribes.
        if (PrizeState == (int)State.WaitState && !_updating)
        {
            Ngui.gui.Common.ChestUpdate += UpdateTime;
            _updating = true;
        }
        else if (PrizeState == (int)State.PrizeState && _updating)
        {
            Ngui.gui.Common.ChestUpdate -= UpdateTime;
            _updating = false;
        }
    }

    private void SetupParticlesSpeed()
    {
        // The true argument also includes particle systems on inactive children.
        var particles = Instance.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particle in particles)
        {
            particle.playbackSpeed = 2.0f;
        }
    }

	#region Attach data

	private Transform _contentTransform;
	private IEnumerator _animateItemsCoroutine;
	private HintControl _hint;


	/// <summary>
	/// Acts only on a state change, so the server request is sent once per move into the prize
	/// state.
	/// </summary>
	protected virtual void CheckState()
	{
		if (_dailyBonusData.RemainingTime <= 0 && PrizeState != (int) State.PrizeState)
		{
			CoreBase.Server.Game.RequestDailyBonus(_dailyBonusData.CityType);
			PrizeState = (int) State.PrizeState;
		}
		else if (_dailyBonusData.RemainingTime > 0 && PrizeState != (int) State.WaitState)
		{
			PrizeState = (int) State.WaitState;
			// UpdateTime calls CheckState again, but the state is already WaitState, so neither
			// branch runs and there is no loop.
			UpdateTime();

			PrizeEnabled = false;
		}
	}

    #endregion
}
