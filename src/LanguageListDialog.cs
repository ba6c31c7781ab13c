/*
 * Abstract language picker that lists each known language as a tile in a scroll, with the current
 * language marked as selected. Subclasses supply the background and the scroll's top and bottom
 * spacing. Clicking a different language starts loading its text asset. The load handler briefly
 * swaps in the new language's string table to read the caption, description and restart label,
 * then restores the old table. It then opens LanguageApplyDialog with those strings and the chosen
 * language.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public abstract class LanguageListDialog : CaptionPanel
{
	protected LanguageListDialog()
	{
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		base.PanelCaption = Language.Settings_Dialog.ChangeLanguage_WinName;
		DynamicControl dynamicControl = this.CreateBackground();
		Scroll scroll = dynamicControl.AddChild<Scroll>();
		this.ScrollTopSpacing(scroll);
		string[] knownLanguages = Parameters.KnownLanguages;
		string currentLang = LanguageInitializer.currentLang;
		this._tiles = new List<LanguageListItem>();
		for (int i = 0; i < knownLanguages.Length; i++)
		{
			LanguageListItem languageListItem = new LanguageListItem(knownLanguages[i], knownLanguages[i] == currentLang);
			languageListItem.OnClickEvent += new LanguageListItem.OnClick(this.OnClick);
			scroll.AddChild<LanguageListItem>(languageListItem);
			this._tiles.Add(languageListItem);
		}
		this.ScrollBottomSpacing(scroll);
		base.Update();
	}
	protected abstract DynamicControl CreateBackground();
	protected abstract void ScrollTopSpacing(DynamicControl control);
	protected abstract void ScrollBottomSpacing(DynamicControl control);
	private void OnClick(string language)
	{
		// A non-empty _loadLanguage means a load is in flight, so clicks are ignored until the
		// handler clears it.
		if (PanelManager.Instance.IsPanelOpening || !string.IsNullOrEmpty(this._loadLanguage))
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
		foreach (LanguageListItem current in this._tiles)
		{
			// Selection is reset to the active language, so a click never leaves the clicked tile
			// marked until the language actually changes.
			current.Selected = (current.Language == LanguageInitializer.currentLang);
		}
		if (LanguageInitializer.currentLang == language)
		{
			return;
		}
		this._loadLanguage = language;
		LanguageInitializer.LoadLanguage(this._loadLanguage, new Action<TextAsset>(this.LoadLanguageHandler));
	}
	private void LoadLanguageHandler(TextAsset langAsset)
	{
		PanelData panelData = new PanelData();
		panelData.Set("currentLanguage", this._loadLanguage);
		JSONNode listId = Language.listId;
		// The swap lets the apply dialog show its texts in the newly chosen language while the
		// rest of the app keeps the old table restored at the line below.
		Language.listId = JSON.Parse(langAsset.text);
		panelData.Set("caption", Language.Settings_Dialog.ChangeLanguage_WinName);
		panelData.Set("description", Language.Settings_Dialog.SettingsToTakeEffectRestartApplication);
		panelData.Set("button", Language.Common.Restart);
		Language.listId = listId;
		PanelManager.Instance.OpenPanel(typeof(LanguageApplyDialog), panelData);
		// Clearing this re-enables clicks on the list.
		this._loadLanguage = null;
	}
	private List<LanguageListItem> _tiles;
	private string _loadLanguage;
}
