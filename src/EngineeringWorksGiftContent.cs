/*
 * Shows up to three maintenance gifts and reveals them one after another. CreateControls fills the
 * texts from the gift data and starts AnimateItems on CoreBase.Game, keeping the enumerator so
 * Clean can stop it. AnimateItems builds a centred layout, one shared hint and the item controls,
 * updates the panel, then enables each item's effect with a pause in between. Clean stops an
 * unfinished animation and cleans the hint.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class EngineeringWorksGiftContent : DynamicControl
{
	#region Properties

	private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTextTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateSubtitleTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CloseButtonTextProperty { get { return _privateCloseButtonTextProperty; } }

	public string CloseButtonText
	{
		get
		{
			return CloseButtonTextProperty.GetValue();
		}
		set
		{
			CloseButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TextTextProperty { get { return _privateTextTextProperty; } }

	public string TextText
	{
		get
		{
			return TextTextProperty.GetValue();
		}
		set
		{
			TextTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> SubtitleTextProperty { get { return _privateSubtitleTextProperty; } }

	public string SubtitleText
	{
		get
		{
			return SubtitleTextProperty.GetValue();
		}
		set
		{
			SubtitleTextProperty.SetValue(value);
		}
	}

	#endregion

	/// <summary>
	/// Shared by all present items; AnimateItems creates it before them because AddPresentItem
	/// passes it to each one.
	/// </summary>
	protected HintControl _hint;
	private Transform _contentTransform;
	private EngineeringWorksGiftData _engineeringWorksGiftData;
	private IEnumerator _animateItemsCoroutine;

	public EngineeringWorksGiftContent(EngineeringWorksGiftData engineeringWorksGiftData) : base("EngineeringWorksGiftContent")
	{
		_engineeringWorksGiftData = engineeringWorksGiftData;
	}

	public override Transform ContentTransform
	{
		get
		{
			// Found once under the instance's transform and cached; while Find returns null, later
			// reads search again.
			return _contentTransform ?? (_contentTransform = Instance.transform.Find("ControlSection/content"));
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CloseButtonText = Language.Common.Take;
		TextText = GetGiftDescription(_engineeringWorksGiftData.Descriptions);
		SubtitleText = Language.GameMaintenance.YourGift;

		// The enumerator is stored as the coroutine starts so Clean can stop it at any point.
		CoreBase.Game.StartCoroutine(_animateItemsCoroutine = AnimateItems());
	}

	/// <summary>
	/// Same lookup as the dialog's caption: the first description in the current language,
	/// otherwise an empty string.
	/// </summary>
	public string GetGiftDescription(Data.ArrayData<CaptionData2> captions)
	{
		if (captions == null)
			return string.Empty;
		foreach (var caption in captions.List)
			if (caption.Language == LanguageInitializer.currentLang)
				return caption.Caption;
		return string.Empty;
	}

	private IEnumerator AnimateItems()
	{
		var layout = new HorizontalLayout(HorizontalAnchor.Center);
		AddChild(layout);
		_hint = IoCSetup.Resolve<HintControl>(layout.Instance);
		var presentDatas = _engineeringWorksGiftData.Presents.List;
		var items = new List<ChestPresentItem>(presentDatas.Count);
		// Only the first three presents become items; for example, five presents give three items.
		for (var i = 0; i < presentDatas.Count && i < 3; i++)
		{
			var item = AddPresentItem(presentDatas[i]);
			layout.AddChild(item);
			items.Add(item);
		}
		// Updates the parent panel and waits one frame before any effect is enabled.
		ParentPanel.Update();
		yield return null;

		for (var i = 0; i < items.Count; i++)
		{
			items[i].EnableEffect();
			// 0.45 s between effects, so three items finish revealing about 0.9 s after the first
			// one.
			yield return new WaitForSeconds(.45f);
		}
		// Clearing the field marks the animation as finished, so Clean skips StopCoroutine.
		_animateItemsCoroutine = null;
	}

	protected virtual ChestPresentItem AddPresentItem(PresentData presentData)
	{
		return IoCSetup.Resolve<ChestPresentItem>(presentData, _hint, false);
	}

	/// <summary>
	/// Stops the animation only if it is still running, then cleans the hint the items were given
	/// and clears the field.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		if (_animateItemsCoroutine != null)
			CoreBase.Game.StopCoroutine(_animateItemsCoroutine);
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}
	}

	public void CloseButtonClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Close(ParentPanel);
	}
}
